/*
 * Settable profile holder with id, user name and a Texture2D image; authenticate and getUsers fill
 * it through FillVo. Nothing here loads the image, so it stays null unless other code assigns it.
 */
using System;
using SimpleJson;
using UnityEngine;

namespace com.talnonia.srank.vo{
	using XUserProfiles = com.talnonia.srank.api.IXUserProfile;
	public class XUserProfile_Android:XUserProfiles{
		private String _id;
		private String _userName;
		private Texture2D _image;
		public String id{
			get{ return _id;}
			set{_id = value;}
		}
		public String userName {
			get{ return _userName;}
			set{_userName = value;}
		}
		public Texture2D image {
			get{ return _image;}
			set{ _image = value;}
		}
		public override string ToString ()
		{
			return string.Format ("[XUserProfile_Android: id={0}, userName={1}, image={2}]", id, userName, image);
		}
	}
}
