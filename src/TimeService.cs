/*
 * Keeps a game clock that can be aligned to server time. VerifyWithServer sets the current time
 * and a timestamp, and TimeUpdate, called regularly, advances both from Unity's real time since
 * startup. Whole elapsed seconds are reported through the static OnTimer event, and they are added
 * to the timestamp only while errorCode is not -1. ResetTime and SetErrorCode stop the timestamp
 * from advancing until the next server verification.
 */
using System;

public class TimeService
{
    private static TimeService mInstance;

    private float deltaTime;                // 执行缓存
    private DateTime serverTime;            // 用于校正的时间
    private DateTime nowTime;               // 当前服务器时间
    private int timeStamp;                  // 时间戳，相比上面的除了方便计算之外，还能保持不同设备之间的时间一致
    public int totalSeconds;
    private float realTime;

	private int errorCode = -1 ; 			// 默认-1 不进行游戏时间相关计时。     服务器校正过时间后 该值置为 0   检测到游戏处于后台状态时 将其置为 -1

    private bool enableVerify = true;

    public static float VERIFYTIME = 300f;//检查时间,服务器与游戏本地时间差

    public TimeService(){}

    public static TimeService Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new TimeService();
            }
            return mInstance;
        }
    }

    /// <summary>
    ///  每累计满一秒触发，参数为累计的时间
    /// </summary>
    public static event Action<float> OnTimer;

    /// <summary>
    ///  使用服务器下发的时间和时间戳校正游戏内的时间
    /// </summary>
	public void VerifyWithServer(int year, int month, int day, int hour, int min, int sec, int timestate)
    {
        serverTime = new DateTime(year, month, day, hour, min, sec);
		nowTime = serverTime ;
        timeStamp = timestate ;
        deltaTime = 0 ;
		errorCode = 0 ;
    }

    public void ResetTime()
    {
        deltaTime = 0;
        errorCode = -1;
        timeStamp = 0;
    }

	public void SetErrorCode()
	{
		errorCode = -1 ; 
	}

	public int GetErrorCode()
	{
		return errorCode ; 
	}

    //日常时间计算
    public void TimeUpdate()
    {
        float tmpRealTime = UnityEngine.Time.realtimeSinceStartup;
        // realTime starts at 0, so the first call treats all time since startup as one delta.
        float realDeltaTime = tmpRealTime - realTime;
        realTime = tmpRealTime;

        Tick(realDeltaTime);
    }
    //进行时间的更新和赋值
    void Tick(float realDeltaTime)
    {
        // nowTime advances on every tick, whether or not the server has verified it.
        nowTime = nowTime.AddSeconds(realDeltaTime);
        deltaTime += realDeltaTime;
        if (deltaTime >= 1f)
        {
            if (OnTimer != null)
            {
                // Example: 2.4 accumulated seconds raise OnTimer(2.4), add 2 to the timestamp when
                // counting is enabled, and carry 0.4 forward.
                OnTimer.Invoke(deltaTime);
            }
            int seconds = (int)deltaTime;
            deltaTime -= seconds;   // 不满一秒的余数留到下次

            // A timestamp of 0, as ResetTime leaves it, also keeps it from counting.
            if (errorCode != -1 && timeStamp > 0)
            {
                timeStamp += seconds;
            }
        }
    }

    //使用服务器校正过游戏时间之后 ，获取服务器最新的 本地时间
    public DateTime GetNowTime()
    {
        return nowTime;
    }

    //使用服务器校正过游戏时间之后 ，获取服务器最新的 本地时间戳
    public int GetTimeStamp()
    {
        return timeStamp;
    }

    public void EnableVerify(bool enable)
    {
        enableVerify = enable;
    }
}
