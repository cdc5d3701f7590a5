/*
 * Holds fixed string keys for video messages: play complete, break, legal and not legal, plus
 * three status keys that differ only in the digit after the colon.
 */
using UnityEngine;

public class NativeMsgKeys
{
    //Player  
    public const string YM_VIDEO_PLAY_COMPLETE = "ym_video_play_complete";
    public const string YM_VIDEO_BREAK = "ym_video_break";
    public const string YM_VIDEO_IS_LEGAL = "ym_video_is_legal";
    public const string YM_VIDEO_NO_LEGAL = "ym_video_no_legal";
    public const string YM_VIDEO_STATUE_0 = "ym_video_statue:0";
    public const string YM_VIDEO_STATUE_1 = "ym_video_statue:1";
    public const string YM_VIDEO_STATUE_2 = "ym_video_statue:2";
}
