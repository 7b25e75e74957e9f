using System;
using System.IO;
using System.Threading;
using UnityEngine;

// 测试用：一个进程里只建一次宿主；HTTP 在后台线程，按帧等到条件成立
public static class TestHost
{
    public static string Root = Path.Combine(Path.GetTempPath(), "player-tests-" + Environment.ProcessId);

    public static void Setup()
    {
        Host.Setup(Root + "/persist", Root + "/app");
    }

    public static bool FramesUntil(Func<bool> done, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Player.Frame();
            Thread.Sleep(1);
        }
        return done();
    }
}
