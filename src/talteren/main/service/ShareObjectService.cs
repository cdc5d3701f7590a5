/*
 * Stores the global mute flag in PlayerPrefs as 1 or 0; a missing key means unmuted, and each set
 * is saved at once.
 */
using UnityEngine;
namespace talteren.main.service
{
    public class ShareObjectService
    {
        public ShareObjectService() {
        }

		public bool mute{
			get{
				return PlayerPrefs.HasKey("global_mute")?PlayerPrefs.GetInt("global_mute")>0:false;
			}
			set{
				PlayerPrefs.SetInt("global_mute",value?1:0);
				PlayerPrefs.Save();
			}
		}

    }

}
