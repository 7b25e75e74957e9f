using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Assets.A.Module.Cloud;
using UnityEngine;
using Xunit;

public class CloudTests
{
    static OperationCloud C { get { return OperationCloud.GetInstance(); } }
    static OMain M { get { return OMain.GetInstance(); } }

    /// <summary>
    /// The last argument is the free time the server reports: 0 for none, while 700 still leaves
    /// time free at start.
    /// </summary>
    static void Run(int free, Action<GameServer> body)
    {
        TestServer.Run(5601, new GameServer("10000001", "YOUR_TOKEN", 7, 0, 10, free), body);
    }

    static string Md5(string s)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
    }

    static string[] Sent(GameServer s, string action)
    {
        // Requests is locked because the server adds to it while the test runs frames.
        lock (s.Requests) return s.Requests.Where(r => r.Contains("/" + action + "?")).ToArray();
    }

    // 等到第 n 个该类请求到达服务器，返回它的表单
    static System.Collections.Specialized.NameValueCollection Wait(GameServer s, string action, int n)
    {
        Assert.True(TestHost.FramesUntil(() => Sent(s, action).Length >= n));
        // A stored request is "method url form", split into at most three parts so that spaces in
        // the form survive.
        return HttpUtility.ParseQueryString(Sent(s, action)[n - 1].Split(' ', 3)[2]);
    }

    static void Ready()
    {
        Assert.True(TestHost.FramesUntil(() => C.GameClouds != null));
    }

    [Fact]
    public void VipStartSyncsFlowersAndSignedSlotSaveComesBack()
    {
        Run(0, s =>
        {
            TestGame.Start(true, true);
            Ready();
            Assert.Equal(1, C.canCloud);
            Assert.True(TestHost.FramesUntil(() => OVal.uflowerNum == 7));
            OVal.logic.JumpStory(2);
            M.SendMessage("cloud_save", 2);
            var f = Wait(s, "cloud_save", 1);
            string url = Sent(s, "cloud_save")[0].Split(' ')[1], q = url.Substring(url.IndexOf('?') + 1);
            // The sign is the MD5 of everything before "&sign=" plus the salt; k + 6 skips the six
            // characters of "&sign=".
            int k = q.LastIndexOf("&sign=");
            Assert.Equal(Md5(q.Substring(0, k) + "YOUR_SIGN_SALT"), q.Substring(k + 6));
            string ts = HttpUtility.ParseQueryString(q)["ts"];
            // auth is URL-escaped Base64 of JSON whose r field is characters 1 to 3 of the MD5 of
            // ts.
            Assert.Equal("{\"r\":\"" + Md5(ts).Substring(1, 3) + "\"}", Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(f["auth"]))));
            // Slot 2 goes up under key "3": the saved index is the slot plus one.
            Assert.StartsWith("{\"3\":{", f["content"]);
            Assert.True(TestHost.FramesUntil(() => C.GameClouds[2] != null));
            // GameClouds is cleared so that Ready waits for the reload and not for the old list.
            C.GameClouds = null;
            M.SendMessage("cloud_load");
            Ready();
            FrameInfo fi = (FrameInfo)C.GameClouds[2];
            Assert.Equal(3, fi.index);
            Assert.Equal("第2章", fi.Header.StoryName);
            Assert.Null(C.GameClouds[1]);
            // 云端答 flag 后通知 10 再取花；答失败则 canCloud 0、不取花
            s.fresh = 9;
            C.CheckCloudState();
            Assert.True(TestHost.FramesUntil(() => OVal.uflowerNum == 9));
            Wait(s, "cloud_load", 3); // 忙时 cloud_flag 会被丢下
            // A uid the server does not know makes the flag answer fail.
            s.uid = "x";
            s.fresh = 11;
            C.CheckCloudState();
            Assert.True(TestHost.FramesUntil(() => C.canCloud == 0));
            // Sixty quiet frames with the count still at 9 show that no flowers were fetched after
            // the failure.
            Host.Frames(60);
            Assert.Equal(9, OVal.uflowerNum);
            // 手机答 md5 晚了：等答来再发
            int n = Sent(s, "cloud_flag").Length;
            M.SendMessage("cloud_flag");
            string late = "";
            // Whatever lands in s_MDFiveString over 40 frames is held back, so the flag request
            // cannot go out until the answer is put back.
            for (int i = 0; i < 40; i++) { Player.Frame(); late += M.s_MDFiveString; M.s_MDFiveString = ""; }
            M.s_MDFiveString = late;
            Wait(s, "cloud_flag", n + 1);
        });
    }

    [Fact]
    public void ExSavesByLimitStateWaitsWhenBusyAndComesBack()
    {
        Run(700, s =>
        {
            TestGame.Start(true, true);
            Ready();
            Assert.True(TestHost.FramesUntil(() => OFreeLimit.instance.IsFreeLimit));
            OVal.system.varsEx.vars.AddRange(new int[] { 5, 6 });
            Assert.Equal("1", M.CountLimitFree());
            // The format is the vars joined by commas, then "#time=" with ten-digit seconds, then
            // limit, new and platform.
            Assert.Matches(@"^5,6#time=\d{10}#limit=1#new=true#platform=IPhone$", M.GetExData());
            M.SendMessage("cloud_save_ex");
            Host.Frames(3);
            // The second save is asked while the first is still under way; it must wait and still
            // arrive as request 2.
            M.SendMessage("cloud_save_ex");
            var f = Wait(s, "cloud_save_ex", 1);
            Assert.Equal("limitfree", f["varsType"]);
            Assert.Equal("1", f["limitfree"]);
            Assert.StartsWith("varsEx=5,6#time=", f["varsEx"]);
            f = Wait(s, "cloud_save_ex", 2);
            // Substring(7) drops "varsEx=", so the rest must equal the local free copy.
            Assert.Equal(f["varsEx"].Substring(7), File.ReadAllText(OVal.cloudFreeEXJsonPath));
            // 解锁后按普通存
            C.isOpenLock = true;
            Assert.Equal("0", M.CountLimitFree());
            OVal.system.varsEx.vars.Add(8);
            M.SendMessage("cloud_save_ex");
            f = Wait(s, "cloud_save_ex", 3);
            Assert.Equal("normal", f["varsType"]);
            Assert.Contains("#limit=0#", f["varsEx"]);
            Assert.Equal(f["varsEx"].Substring(7), File.ReadAllText(OVal.cloudNormalEXJsonPath));
            C.isOpenLock = false;
            // ExString is emptied so the wait can only end on the loaded value.
            C.ExString = "";
            M.SendMessage("cloud_load_ex");
            Assert.True(TestHost.FramesUntil(() => C.ExString != ""));
            Assert.StartsWith("5,6#time", C.ExString);
            Assert.True(C.FreeDownExISOk);
            // 自动存：有改动才传
            OperationCloud.AutoSaveExTime = 0.2f;
            try
            {
                M.StartAutoSaveEx();
                Host.Frames(60);
                // With nothing changed since the last save, 60 frames of auto-save send nothing
                // more.
                Assert.Equal(3, Sent(s, "cloud_save_ex").Length);
                OVal.system.varsEx.HaveChange = true;
                OVal.system.varsEx.EXVarChangeCount = 2;
                Wait(s, "cloud_save_ex", 4);
                Assert.False(OVal.system.varsEx.HaveChange);
                Assert.Equal(0, OVal.system.varsEx.EXVarChangeCount);
            }
            finally
            {
                OperationCloud.AutoSaveExTime = 60f;
            }
        });
    }

    [Fact]
    public void EndGameSavesCloudFilesReleasesAllAndStartsAgain()
    {
        Run(0, s =>
        {
            string root = TestGame.Start(true, true);
            Ready();
            OVal.logic.JumpStory(1);
            M.SendMessage("cloud_save", 4);
            Assert.True(TestHost.FramesUntil(() => C.GameClouds[4] != null));
            OVal.system.varsEx.vars.Add(4);
            GlobleTime.instance.AddTimeKey("t", 100, () => { });
            OFreeLimit fl = OFreeLimit.instance;
            OVal.isQuit = true;
            // Setting isQuit and running one frame performs the whole shutdown.
            Player.Frame();
            Assert.Equal("4", File.ReadAllText(OVal.varsExPath));
            // The cloud file holds JSON and a second value, separated by "&%@\n"; slot 4 sits
            // under key "5".
            string[] c = File.ReadAllText(OVal.cloudJsonPath).Split("&%@\n");
            Assert.Equal("5", c[1]);
            Assert.StartsWith("{\"5\":{", c[0]);
            Assert.Contains("\"StoryId\":1", c[0]);
            Assert.Equal("", File.ReadAllText(OVal.localSaveJsonPath));
            Assert.StartsWith("4#time=", File.ReadAllText(OVal.cloudNormalEXJsonPath));
            Assert.Null(OVal.scene);
            Assert.Null(OVal.logic);
            Assert.Null(OVal.canvas);
            Assert.Null(OVal.data);
            Assert.Null(OVal.mall);
            Assert.Equal(0, GameObject.Find("Canvas").transform.childCount);
            Assert.NotSame(fl, OFreeLimit.instance);
            Assert.Equal(0, GlobleTime.instance.GetTimeValue("t"));
            Assert.False(UFont.BitmapFontReady);
            Assert.Null(C.GameClouds);
            Assert.False(CloudStatic.Cloud_Is_Login);
            Host.Send("StartGame", Host.StartJson(root, "848654", true, true));
            Assert.True(TestHost.FramesUntil(() => OVal.scene is STitle));
            Assert.Equal(new int[] { 4 }, OVal.system.varsEx.vars);
            Assert.Equal(1, ((FrameInfo)C.LocalClouds[4]).Header.StoryId);
            Assert.StartsWith("4#time=", C.ExString);
            Ready();
            // Each start sends one cloud_flag, so two starts give two.
            Assert.Equal(2, Sent(s, "cloud_flag").Length);
        });
    }
}
