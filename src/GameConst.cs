/*
 * Gathers fixed gameplay tuning numbers, platform identifiers and an ad timing interval in one
 * class that holds only constants.
 */
using UnityEngine;

public class GameConst
{
    public const int BOSS_ANGRY_CONTINUOUS_WASTE_NOODLE_NUM = 3;
    /// <summary>
    /// XGameModel gives the combo mood bonus once this many full bowls come in a row.
    /// </summary>
    public const int COMBO_ACHIEVED_NUM = 2;
    public const int PRE_COMBO_ADD_MOOD = 10;
    public const int EMPTY_BOWL_SUB_MOOD = 10;
    public const float TAG_WAIT_TIME_SEC = 12f;
    public const string GAME_CENTER_LEADER_BOARD_ID = "com.talnonia.xiaomian.best_score";
    public const string APPSTORE_APPID = "YOUR_APPSTORE_APP_ID";
    public const float AD_SHOW_TIME_INTERVAL = 60f;

}
