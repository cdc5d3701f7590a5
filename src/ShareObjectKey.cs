/*
 * Holds storage key names; CookMediator reads and writes the guide flag through PlayerPrefs under
 * GuideStatusKey.
 */
using UnityEngine;

public class ShareObjectKey
{
    public const string ScoreLocationSaveKey = "b_score";
    public const string GuideStatusKey = "guide_status";
    public const string GlobalMute = "global_mute";
}
