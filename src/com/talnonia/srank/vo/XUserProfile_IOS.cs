/*
 * Holds a player's id, name and avatar texture behind IXUserProfile. Leaderboard_IOS creates one
 * for the signed-in user and one for each profile it loads. ToString lists all three for logging.
 */
using UnityEngine;
using com.talnonia.srank.api;
namespace com.talnonia.srank.vo
{
    public class XUserProfile_IOS:IXUserProfile
    {

        private string _id;

        private string _userName;

        /// <summary>
        /// Leaderboard_IOS sets this only in getUsers; the signed-in user's profile built at
        /// authenticate leaves it null.
        /// </summary>
        private Texture2D _image;

        public XUserProfile_IOS()
        {
        }

        #region IXUserProfile implementation

        public string id {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }

        public string userName {
            get {
                return this._userName;
            }
            set {
                this._userName = value;
            }
        }

        public Texture2D image {
            get {
                return this._image;
            }
            set {
                this._image = value;
            }
        }

        #endregion

        public override string ToString ()
        {
            return string.Format("[XUserProfile_IOS: id={0}, userName={1}, image={2}]", id,userName,image);
        }


    }
}
