/*
 * Platform bridge contract: initialise with an app id, check installation, then send text or
 * titled link messages to a share scene.
 */
using talteren.main.events;
public interface IWeixin
{
    bool initApi(string app_id);

    bool hasInstalled();

    void sendTextMessage(string content_txt, WxShareSceneEnum sceneType = WxShareSceneEnum.WXSceneSession);

    void sendAppMessage(string title, string context, string url, WxShareSceneEnum sceneType = WxShareSceneEnum.WXSceneSession);
}
public enum WxShareSceneEnum 
{
    WXSceneSession = 0,
    WXSceneTimeline = 1,
    WXSceneFavorite = 2
}
