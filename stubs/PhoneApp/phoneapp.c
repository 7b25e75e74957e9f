/* 手机 App 的替身（stand-in）：iOS 原生函数，每个都把 (名字, 参数或 "") 交给 C# 设的处理函数 */
typedef void (*handler_t)(const char *name, const char *arg);
static handler_t handler;

void set_handler(handler_t h) { handler = h; }

#define F0(n) void n(void) { handler(#n, ""); }
#define F1(n) void n(const char *s) { handler(#n, s ? s : ""); }

F0(iOSAlertEndMes)
F0(iOSPauseUnity)
F0(UnityFirstStartSendToIOS)
F1(IOSGetUnityCurrentGameState)
F1(U3DToiOSMD5String)
F1(U3DToiOSExceptionString)
F1(UnityToiOSCallPay)
F1(ChangeWithFont)
F0(UnityToiOSCallResTip)
F0(UnityToiOSAD)
