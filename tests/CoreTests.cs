using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreTests
{
    [Fact]
    public void ParseHelpersFallBackToZeroAndCutCloudTime()
    {
        Assert.Equal(42, CommonTool.ParseInt("42"));
        Assert.Equal(0, CommonTool.ParseInt("4x"));
        Assert.Equal(0L, CommonTool.ParseLong(""));
        Assert.True(CommonTool.ParseBool("True"));
        Assert.False(CommonTool.ParseBool("yes"));
        // Cloud time comes in milliseconds; the last three digits are cut to give seconds.
        Assert.Equal(1733900000L, CommonTool.ParseCloudTime("1733900000123"));
        Assert.Equal(0L, CommonTool.ParseCloudTime("abc"));
    }

    [Fact]
    public void NamedTimerCountsDownOnceASecondAndClears()
    {
        TestHost.Setup();
        GlobleTime gt = GlobleTime.instance;
        int calls = 0;
        gt.AddTimeKey("k", 3725, () => calls++);
        Host.Frames(62);
        // 3725 s is 1 h 2 min 5 s; after one second it is 3724, shown as 04, 02:04 or 01:02:04 for
        // types 1 to 3.
        Assert.Equal(3724, gt.GetTimeValue("k"));
        Assert.Equal(1, calls);
        Assert.Equal("04", gt.GetTimeValueByType("k", 1));
        Assert.Equal("02:04", gt.GetTimeValueByType("k", 2));
        Assert.Equal("01:02:04", gt.GetTimeValueByType("k", 3));
        Assert.Equal("", gt.GetTimeValueByType("k", 9));
        gt.ClearKey("k");
        Host.Frames(60);
        Assert.Equal(1, calls);
        Assert.Equal(0, gt.GetTimeValue("k"));
        Assert.Equal("", gt.GetTimeValueByType("k", 3));
        gt.AddTimeKey("z", 1, () => calls++);
        Host.Frames(180);
        Assert.Equal(0, gt.GetTimeValue("z"));
        // "z" started at 1, so it reaches 0 and runs its callback only once.
        Assert.Equal(2, calls);
        gt.Clear();
    }

    [Fact]
    public void ClockFollowsServerTimeUntilError()
    {
        TimeService ts = TimeService.Instance;
        int ticks = 0;
        Action<float> onTimer = d => ticks++;
        TimeService.OnTimer += onTimer;
        ts.TimeUpdate();
        ts.VerifyWithServer(2026, 12, 11, 10, 0, 0, 1000);
        for (int i = 0; i < 125; i++) { Player.Frame(); ts.TimeUpdate(); }
        // At 60 frames a second, 125 frames move the clock about 2 s: the stamp goes 1000 to 1002
        // with two OnTimer ticks.
        Assert.InRange((ts.GetNowTime() - new DateTime(2026, 12, 11, 10, 0, 0)).TotalSeconds, 2.0, 2.1);
        Assert.Equal(2, ticks);
        Assert.Equal(1002, ts.GetTimeStamp());
        ts.SetErrorCode();
        for (int i = 0; i < 65; i++) { Player.Frame(); ts.TimeUpdate(); }
        // After an error the stamp stays put, yet OnTimer keeps ticking.
        Assert.Equal(1002, ts.GetTimeStamp());
        Assert.Equal(3, ticks);
        // 卡了 3.5 秒，再走半秒：余数不丢
        ts.VerifyWithServer(2026, 12, 11, 10, 0, 0, 2000);
        Time.frameCount += 210;
        for (int i = 0; i < 31; i++) { Player.Frame(); ts.TimeUpdate(); }
        // 210 skipped frames are 3.5 s and 31 more give 4 s, so 2000 becomes 2004.
        Assert.Equal(2004, ts.GetTimeStamp());
        TimeService.OnTimer -= onTimer;
    }
}
