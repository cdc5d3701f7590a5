/* Stand-in for the iOS native functions (WeChat, Youmi ads, alert, App Store) the game imports from "__Internal". */
#include <stdio.h>

#define LOG(...) (printf("[ios] " __VA_ARGS__), printf("\n"), fflush(stdout))
#define S(s) ((s) ? (s) : "(null)")

int WxApiInit(const char *app_id) { LOG("WxApiInit(%s)", S(app_id)); return 1; }
int isWXInstalled(void) { LOG("isWXInstalled()"); return 1; }
void sendTextWXMessage(const char *content, int scene) { LOG("sendTextWXMessage(%s, %d)", S(content), scene); }
void sendAppWxMessage(const char *title, const char *context, const char *url, int scene)
{ LOG("sendAppWxMessage(%s, %s, %s, %d)", S(title), S(context), S(url), scene); }
void _initSpot(const char *app_id, const char *secret) { LOG("_initSpot(%s, %s)", S(app_id), S(secret)); }
void _showSpot(void) { LOG("_showSpot()"); }
void _hasVideo(void) { LOG("_hasVideo()"); }
void _showVideo(void) { LOG("_showVideo()"); }
void _alert(const char *title, const char *message, const char *ok) { LOG("_alert(%s, %s, %s)", S(title), S(message), S(ok)); }
void _openAppStore(const char *app_id) { LOG("_openAppStore(%s)", S(app_id)); }
