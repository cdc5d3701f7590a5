/*
 * Contract for initialising and showing spot and video content; canShow says whether a spot may be
 * shown now.
 */
using UnityEngine;

namespace talteren.main.interfaces
{
	public interface IYoumi
	{
		void initSpot(string app_id, string secretId);
		void showSpot();
		void hasVideo();
		void showVideo(); 
        bool canShow { get; }
        
	}
}
