/*
 * Holds one row of the bowl score table: a bowl's capacity and the points for one, two or three
 * noodles landing in it.
 */
using UnityEngine;

namespace talteren.game.model.vo
{
    public class ScoreConfigVo
    {
        /// <summary>
        /// 碗可装载的面条数量
        /// </summary>
	    public int bowl_capacity;
        /// <summary>
        /// 碗容量1时的得分
        /// </summary>
        public int attack_once_score;
        /// <summary>
        /// 碗容量2时的得分
        /// </summary>
        public int attack_twice_score;
        /// <summary>
        /// 碗容量3时的得分
        /// </summary>
        public int attack_three_times_score;
        
        /// <summary>
        /// The text includes only the capacity and the one-hit score.
        /// </summary>
        public override string ToString()
        {
            return "[ScoreConfigVo] bowl_capacity:" + bowl_capacity + ",attack_once_score:" + attack_once_score;
        }
    }
}
