/*
 * Keeps the score, mood, combo and waste counters for one game and turns bowl and waste results
 * into changes to them. The constructor builds the per-bowl score table and the mood bands for the
 * warning speed. bowlCheck updates combo and mood, noodleWasteNum lowers mood, and
 * noodle_into_bowl adds points. Each change that passes through scoreChanged announces a score
 * change on the injected dispatcher, and also GAME_OVER if mood has reached zero or less.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using talteren.game.model.vo;
using System.Collections.Generic;


namespace talteren.game.model
{
    public class XGameModel
    {
        public const string GAME_SCORE_CHANGE = "game_score_change";
        public const string COMBO_CHANGED_EVENT = "combo_changed_event";
        public const string GAME_OVER = "model_game_over";

        private int _noodle_num = 0;
        private int _droped_noodle_num = 0;
       

        /// <summary>
        /// Each bowlCheck call appends a {bowl type, raw noodle count} pair here; the list is
        /// created on first use.
        /// </summary>
        private List<int[]> bowl_history;
        private int _totleScore = 0;
        /// <summary>
        /// Mood starts at 100. Combos raise it up to a cap of 200, waste and empty bowls lower it,
        /// and a value of zero or less ends the game.
        /// </summary>
        private int _moodScore = 100;
        /// <summary>
        /// Count of full bowls in a row; any partial or empty bowl resets it to 0.
        /// </summary>
        private int _combo = 0;

        /// <summary>
        /// Raised by noodleWasteNum and reset by noodle_into_bowl.
        /// </summary>
        private int _continuous_waste_noodle_num = 0;
        private Dictionary<int, ScoreConfigVo> _scoreConfig;
        int[,] _warning_anim_cfg;

        public XGameModel()
        {
            _scoreConfig = new Dictionary<int, ScoreConfigVo>();
            //可装载容量    一次 	二次	三次
            int[,] score_cfg = new int[,] { { 3, 5, 10, 15 }, { 2, 5, 10, 0 }, { 1, 5, 0, 0 } };

            //心情、警报动画速度配置   心情值上限、心情值下限、警报速度
            _warning_anim_cfg = new int[,] { { 35, 30, 1 }, { 30, 20, 1 }, { 20, 10, 2 }, { 10, 0, 2 } };

            // Each row becomes a ScoreConfigVo keyed by its capacity, so bowl types 1, 2 and 3 are
            // the capacities; a duplicate capacity would make Add throw.
            for (int i = score_cfg.GetLowerBound(0); i <= score_cfg.GetUpperBound(0); i++)
            {
                ScoreConfigVo vo = new ScoreConfigVo();
                vo.bowl_capacity = (int)score_cfg.GetValue(i, 0);
                vo.attack_once_score = (int)score_cfg.GetValue(i, 1);
                vo.attack_twice_score = (int)score_cfg.GetValue(i, 2);
                vo.attack_three_times_score = (int)score_cfg.GetValue(i, 3);
                _scoreConfig.Add(vo.bowl_capacity, vo);
            }
        }

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        /// <summary>
        /// 连击数
        /// </summary>
        public int combo
        {
            get
            {
                // Counts only combos past the threshold: with the threshold at 2, a _combo of 1
                // gives 0 and a _combo of 3 gives 2.
                return Mathf.Max(0, _combo - GameConst.COMBO_ACHIEVED_NUM + 1);
            }
        }


        /// <summary>
        /// 碗是否装到下限
        /// </summary>
        /// <param name="bowl_type">碗大小类型</param>
        /// <param name="noodle_num">放进碗里面的面条数</param>
        /// <returns></returns>
        public bool isFull(int bowl_type, int noodle_num)
        {
            // Indexes the table directly, so an unknown bowl type throws KeyNotFoundException
            // here.
            return noodle_num >= _scoreConfig[bowl_type].bowl_capacity;
        }

        /// <summary>
        /// 剩余面条数量
        /// </summary>
        public int noodleNum
        {
            get
            {
                return _noodle_num;
            }
            set
            {
                _noodle_num = value;
            }
        }

        /// <summary>
        /// 面条流失
        /// </summary>
        /// <param name="num">流失数量</param>
        public void noodleWasteNum(int num)
        {
            _droped_noodle_num += num;
            _totleScore -= num * 0;
            // Each lost noodle costs 5 mood: starting from 100, losing 20 noodles reaches 0, and
            // scoreChanged then dispatches GAME_OVER.
            _moodScore -= num * 5;
            _totleScore = Mathf.Max(0, _totleScore);
            _continuous_waste_noodle_num += num;
            scoreChanged();
        }
        /// <summary>
        /// 面条连续流失计数
        /// </summary>
        public int noodleContinuousWasteNum
        {
            get
            {
                return _continuous_waste_noodle_num;
            }
        }
        
        /// <summary>
        /// 心情警报动画速度配置
        /// </summary>
        /// <returns></returns>
        public float getWarningAnimSpeed()
        {
            int speed = 0;
            // Negative mood is treated as 0, so it still falls in the lowest band.
            int mood = Mathf.Max(0, _moodScore);
            for (int i = _warning_anim_cfg.GetLowerBound(0); i <= _warning_anim_cfg.GetUpperBound(0); i++)
            {
                int mood_upper = (int)_warning_anim_cfg.GetValue(i, 0);
                int mood_lower = (int)_warning_anim_cfg.GetValue(i, 1);
                // Each band includes its lower bound and excludes its upper one: mood 15 gives
                // speed 2, mood 30 gives 1, and mood 35 or above matches no band and returns 0.
                if (mood >= mood_lower && mood < mood_upper)
                {
                    speed = (int)_warning_anim_cfg.GetValue(i, 2);
                    break;
                }
            }
            return speed;
        }




        /// <summary>
        /// 流失数量
        /// </summary>
        public int dropedNoodleNum
        {
            get
            {
                return _droped_noodle_num;
            }
        }

        /// <summary>
        /// 总分数
        /// </summary>
        public int totleScore
        {
            get
            {
                return _totleScore;
            }
        }

        /// <summary>
        /// 节操/心情
        /// </summary>
        public int moodScore
        {           
            get
            {
                return _moodScore;
            }
        }

        /// <summary>
        /// 面条入碗
        /// </summary>
        /// <param name="bowlType">碗类型,1，2，3类型</param>
        /// <param name="noodle_num">碗内面条数量(击中面条数量)</param>
        /// <returns>返回加钱的数量</returns>
        public int noodle_into_bowl(int bowlType, int noodle_num)
        {
            if (!_scoreConfig.ContainsKey(bowlType))
            {
                throw new UnityException("没有此类型的碗：" + bowlType);
            }
            ScoreConfigVo scoreVo = _scoreConfig[bowlType];
            //根据配置和质量
            int addmoney = 0;
            // Only hit counts 1 to 3 score. Bowl 3 with 3 hits earns 15, while bowl 2 with 3 hits,
            // or any bowl with more than 3, earns 0.
            switch (noodle_num)
            {
                case 1:
                    addmoney = scoreVo.attack_once_score;

                    break;
                case 2:
                    addmoney = scoreVo.attack_twice_score;
                    break;
                case 3:
                    addmoney = scoreVo.attack_three_times_score;
                    break;
            }
            // Any bowl entry ends a run of wasted noodles, even one that earns nothing.
            _continuous_waste_noodle_num = 0;

            // Zero earnings leave the score unchanged and send no event.
            if (addmoney > 0)
            {
                _totleScore += addmoney;
                scoreChanged();
            }
            return addmoney;
        }



        private void scoreChanged()
        {
            dispatcher.Dispatch(GAME_SCORE_CHANGE);

            // Checked after the score event, so listeners see the score change before the
            // game-over event.
            if (_moodScore <= 0)
            {
                dispatcher.Dispatch(GAME_OVER);
            }
        }
        /// <summary>
        /// 碗检测
        /// </summary>
        /// <param name="bowl_type">碗类型</param>
        /// <param name="noodle_num">碗内面条数量</param>
        public void bowlCheck(int bowlType, int noodle_num)
        {
            if (bowl_history == null)
            {
                bowl_history = new List<int[]>();
            }
            if (!_scoreConfig.ContainsKey(bowlType))
            {
                throw new UnityException("没有此类型的碗：" + bowlType);
            }
            ScoreConfigVo scoreVo = _scoreConfig[bowlType];
            
            // The raw count is stored before it is clamped to the capacity.
            bowl_history.Add(new int[] { bowlType, noodle_num });

            //碗里面最多可装面条数量：超出的不要了
            noodle_num = Mathf.Min(scoreVo.bowl_capacity, noodle_num);
            //如果已经打到底，代表有效
            if (noodle_num > 0)
            {
                bool showcombo = false;
                //根据可装载面条数量，判断连击数计算  
                if (this.isFull(bowlType, noodle_num))
                {
                    // Example: bowl 3 holding 5 noodles is clamped to 3, which counts as full and
                    // extends the run.
                    _combo++;
                }
                else
                {
                    _combo = 0;
                }
                if (_combo >= GameConst.COMBO_ACHIEVED_NUM)
                {
                    // From the second full bowl in a row onward, each further full bowl adds 10
                    // mood, capped at 200.
                    _moodScore += GameConst.PRE_COMBO_ADD_MOOD;
                    _moodScore = Mathf.Min(200, _moodScore);
                    showcombo = true;
                }
                // The payload tells listeners whether this bowl earned the combo bonus.
                dispatcher.Dispatch(COMBO_CHANGED_EVENT, showcombo);
            }
            else
            {
                _combo = 0;
                // An empty bowl costs 10 mood and breaks the combo.
                _moodScore -= GameConst.EMPTY_BOWL_SUB_MOOD;
                _totleScore = Mathf.Max(0, _totleScore);
            }
            // Runs for both empty and filled bowls, so an empty bowl that drops mood to zero ends
            // the game here.
            scoreChanged();
        }
    }
}
