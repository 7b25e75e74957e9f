using System;
using System.IO;
using System.Threading;
using UnityEngine;

// 测试用：一个进程里只建一次宿主；HTTP 在后台线程，按帧等到条件成立
public static class TestHost
{
    /// <summary>
    /// The process id in the path keeps test processes that run at the same time from sharing one
    /// directory tree.
    /// </summary>
    public static string Root = Path.Combine(Path.GetTempPath(), "player-tests-" + Environment.ProcessId);

    public static void Setup()
    {
        Host.Setup(Root + "/persist", Root + "/app");
    }

    // 机器慢时至少给 minMs（默认 15 秒）
    public static bool FramesUntil(Func<bool> done, int maxFrames = 3000, int minMs = 15000)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        // Gives up only when both the frame cap and the minimum time are used up, and stops early
        // once done holds. With minMs 0 only the frame cap applies.
        for (int i = 0; (i < maxFrames || clock.ElapsedMilliseconds < minMs) && !done(); i++)
        {
            Player.Frame();
            // The 1 ms sleep gives the background HTTP thread time to run between frames.
            Thread.Sleep(1);
        }
        // Checked again so that a condition met on the last frame still returns true.
        return done();
    }
}

public static class TestServer
{
    // 在本机 port 起游戏服务器替身，把 WWW 指过去；结束时收局、停服务器、还原指向
    public static void Run(int port, GameServer s, Action<GameServer> body)
    {
        string old = Player.serverRedirect;
        s.Start(port);
        Player.serverRedirect = "http://127.0.0.1:" + port;
        try { body(s); }
        finally
        {
            TestGame.End();
            s.Stop();
            Player.serverRedirect = old;
        }
    }
}

public static class TestGame
{
    static int count;

    // 写一份游戏数据（before 可再改目录），像新开的 App 那样发 StartGame，跑帧直到标题界面（stops：载入会停下，只跑 200 帧）
    public static string Start(bool box, bool vip = false, bool logo = true, bool newShop = true, int bigBag = 30, bool wrongMark = false,
        int font = -1, Action<string> before = null, bool stops = false)
    {
        TestHost.Setup();
        // Every Start gets a new directory (game1, game2, …). Tests that pre-place files rely on
        // this numbering.
        string root = TestHost.Root + "/game" + (++count) + "/";
        GameData.Write(root, box, "848654", wrongMark, logo, newShop, bigBag);
        if (before != null) before(root);
        Application.dataPath = root.TrimEnd('/');
        OVal.isNormalGame = box; // App 每次是新进程：StartGame 读 JSON 前就用到它们
        OVal.isFreeUser = false;
        Host.Send("StartGame", Host.StartJson(root, "848654", box, vip, fontType: font));
        // The result is not checked. With stops, 200 frames and no minimum time keep a load that
        // halts from waiting 15 seconds.
        TestHost.FramesUntil(() => OVal.scene is STitle, stops ? 200 : 3000, stops ? 0 : 15000);
        return root;
    }

    public static void End()
    {
        // EndGame is sent only while a scene exists. The frame after it lets the host act on it.
        if (OVal.scene != null)
        {
            Host.Send("EndGame", "");
            Player.Frame();
        }
    }
}
