/*
 * Holds one leaderboard entry (rank, user id and score) behind the IXScore interface.
 * Leaderboard_IOS fills one per platform score it loads, and the setters store values unchecked.
 */
using UnityEngine;
using com.talnonia.srank.api;
using com.talnonia.srank.vo;

namespace com.talnonia.srank.vo
{
    public class XScore_IOS: IXScore
    {
        private int _rank;

        private string _userID;

        private long _score;

        public XScore_IOS()
        {
        }

        #region IXScore implementation

        public int rank {
            get {
                return this._rank;
            }
            set {
                _rank = value;
            }
        }

        public string userID {
            get {
                return this._userID;
            }
            set {
                _userID = value;
            }
        }

        public long score {
            get {
                return this._score;
            }
            set {
                _score = value;
            }
        }

        #endregion

        /// <summary>
        /// Lists all three values for logging.
        /// </summary>
        public override string ToString()
        {
            return string.Format ("[XScore_IOS: rank={0}, userID={1}, score={2}]", rank, userID, score);
        }

    }
}
