

/// <summary>
/// Holds the stage size, 1334 wide by 750 high, along with application identifier strings and the
/// base path of the score ranking server.
/// </summary>
public class SystemConst
{
    /// <summary>
    /// 舞台宽度
    /// </summary>
    internal const int StageWidth = 1334;

    /// <summary>
    /// 舞台高度
    /// </summary>
    internal const int StageHeight = 750;

    public const string WxAppId = "YOUR_WX_APP_ID";

    public const string YMAppId = "YOUR_YM_APP_ID";

    public const string YMSecretId = "YOUR_YM_SECRET_ID";
    
    
    public const string ScoreRankServerPath = "http://rank.example:80/?/";
}
