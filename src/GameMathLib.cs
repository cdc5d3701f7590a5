/*
 * Maps a level value _k to round time, speed, bowls per screen, bowl type odds and bowl spacing
 * time.
 */
using UnityEngine;

public class GameMathLib {

	public static float getLevelTime(float _k){
		return 10f + _k * (60f/6);
	}

	public static float getSpeed(float _k){
        return Mathf.Floor(20f + (_k - 1f) * 8f) / 1000f;
	}

	public static float oneScreenBowlNum(float _k){
        return 2f;
	}
	
	public static int randomBowlType(float _k){
		// _roll runs from 0 to 99, so each branch's width is its percent: level 3 gives type 2 at
		// 30%, type 1 at 50% and type 0 at 20%, and levels below 1 give 0.
		int _roll = Random.Range(0,100);
		int _level = Mathf.FloorToInt(_k);
		if(_level == 1){
			return 0;
		}else if(_level == 2){
			if(_roll < 40){
				return 1;
			}else if(_roll >= 40 && _roll <= 100){
				return 0;
			}
		}else if(_level == 3){
			if(_roll < 30){
				return 2;
			}else if(_roll >= 30 && _roll < 80){
				return 1;
			}else if(_roll >= 80){
				return 0;
			}
		}else if(_level == 4){
			if(_roll < 40){
				return 2;
			}else if(_roll >= 40 && _roll < 80){
				return 1;
			}else if(_roll >= 80){
				return 0;
			}
		}else if(_level >= 5){
			if(_roll < 50){
				return 2;
			}else if(_roll >= 50 && _roll < 80){
				return 1;
			}else if(_roll >= 80){
				return 0;
			}
		}

		return 0;
	}

	public static float placeBowlTime(float _k){
        
		// With _k = 1 the speed is 0.02, giving 0.24 / 0.02 / 2 = 6.
		return 0.24f / getSpeed(_k) / oneScreenBowlNum (_k);
	}
}
