using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// 限免、服务器时间、HTTP 帮手、充值与送花消息，对着本机 5501 端口的服务器替身
public class FreeLimitTests
{
    List<string> log = new List<string>();

    void Run(string uid, int free, Action<GameServer> body)
    {
        Application.LogCallback cb = (c, t, l) => { lock (log) log.Add(c); };
        Application.logMessageReceived += cb;
        // The log handler is removed in finally so that later tests do not write into this list.
        try { TestServer.Run(5501, new GameServer(uid, "YOUR_TOKEN", 0, 0, 10, free), body); }
        finally { Application.logMessageReceived -= cb; }
    }

    static int Count(GameServer s, string k)
    {
        lock (s.Requests) return s.Requests.FindAll(r => r.Contains(k)).Count;
    }

    bool Logged(string k)
    {
        lock (log) return log.Exists(l => l.Contains(k));
    }

    [Fact]
    public void FreeTimeCountsDownInGameReasksEndsAndFlowersPass()
    {
        Run("10000001", 605, s =>
        {
            TestGame.Start(true, logo: false);
            OFreeLimit fl = OFreeLimit.instance;
            Assert.True(TestHost.FramesUntil(() => fl.LeftTime > 0));
            // The first ask must go out once, carrying gindex, token, pmode and a sign.
            Assert.Equal(1, Count(s, "/getLimitFreeTime?gindex=848654&token=YOUR_TOKEN&pmode=0&sign="));
            ULeftTimeTip bar = UCanvas.UIRoot.transform.Find("LeftTimeTip").GetComponent<ULeftTimeTip>();
            Host.Frames(70);
            Assert.False(bar.gameObject.activeSelf);
            // (250, 330) lies on title button 0, which is 200x80 at (170, 300).
            Assert.True(TestHost.FramesUntil(() => { Host.Touch(250, 330); return OVal.scene is SGame; }, 60));
            s.freeEnd = DateTime.Now.AddSeconds(5);
            // The bar still counts the first answer of about 605 s (00:10:0x); the new end is only
            // seen after the second ask.
            Assert.True(TestHost.FramesUntil(() => bar.text != null && bar.text.StartsWith("免费倒计时 00:10:0"), 120));
            Assert.True(bar.gameObject.activeSelf);
            Assert.False(fl.IsCanSaveLocal());
            fl.GoToBuy(1);
            Assert.True(Logged("FreeLimitTip: 购买作品 你只需要打赏30朵花，就能继续玩"));
            fl.GoToBuy(2);
            Assert.True(Logged("FreeLimitTip: 读取存档 此存档是限免期保存，你只需要打赏30朵鲜花，就能读取此存档，继续玩"));
            // The new end, 5 s away, is learned only when the free time is asked again.
            Assert.True(TestHost.FramesUntil(() => Count(s, "getLimitFreeTime") == 2, 400));
            Assert.True(TestHost.FramesUntil(() => OVal.scene is SFreeLimit, 400));
            Assert.True(TestHost.FramesUntil(() => bar.text == "免费结束，可以继续玩", 400));
            Assert.True(Logged("FreeLimit: 免费结束"));
            Assert.True(fl.IsCanSaveLocal());
            // With fresh at 30 the player has the 30 flowers the tips ask for, so play goes on.
            s.fresh = 30;
            Host.Send("OrgMenuGetFlower", "12");
            Assert.True(TestHost.FramesUntil(() => OVal.scene is SGame, 400));
            Assert.Equal("送花足够，可以继续玩", bar.text);
            Assert.Equal(12, OVal.uflowerNum);
            OVal.logic.IsEnd = false;
            // With an SCUI scene open, SendFlower ends the story.
            new SCUI(new DCustomUiItem[0]);
            Host.Send("SendFlower", "");
            Player.Frame();
            Assert.True(OVal.logic.IsEnd);
        });
    }

    [Fact]
    public void FreeTimeRefusedOnBadMd5AndOldEndpointWithoutLimitItem()
    {
        // Uid "999" fails the MD5 check, and without the limit item the game uses
        // getOldLimitFreeTime only.
        Run("999", 605, s =>
        {
            TestGame.Start(true, newShop: false);
            OFreeLimit fl = OFreeLimit.instance;
            Assert.True(TestHost.FramesUntil(() => Logged("OldTimeCallBack")));
            Assert.Equal(0, Count(s, "getLimitFreeTime"));
            Assert.Equal(0, fl.LeftTime);
            Assert.Equal(10, fl.GetNeedFlower());
            s.uid = "10000001";
            // After the uid is fixed a fresh request succeeds, making two calls to the old
            // endpoint in all.
            fl.CreateNewRequest();
            Assert.True(TestHost.FramesUntil(() => GlobleTime.instance.GetTimeValue("FreeLeftTime") > 600));
            Assert.Equal(2, Count(s, "getOldLimitFreeTime"));
        });
    }

    [Fact]
    public void StandaloneServerTimeHttpHelpersPayAndFlowerMessages()
    {
        Run("10000001", 0, s =>
        {
            // The error code is set first so that the wait can only end once the server time has
            // been fetched.
            TimeService.Instance.SetErrorCode();
            TestGame.Start(false);
            Assert.True(TestHost.FramesUntil(() => TimeService.Instance.GetErrorCode() == 0));
            OMain m = OMain.GetInstance();
            string info = null, flowers = OVal.wwwUrl + "?action=get_flower&gindex=848654&token=YOUR_TOKEN";
            int code = 0;
            m.WWWGetRequest(flowers, (i, e) => { info = i; code = e; });
            // This is sent while the first request is busy; it never reaches the server and its
            // callback is never run.
            m.WWWGetRequest(OVal.wwwUrl + "?action=busy", (i, e) => code = 9);
            Assert.True(TestHost.FramesUntil(() => code != 0));
            Assert.Equal(2, code);
            Assert.Contains("fresh_flower_num", info);
            Assert.Equal(0, Count(s, "busy"));
            code = 0;
            // With these flags a failing request is tried again: one try plus three retries, then
            // code 1 with the 404.
            m.WWWGetRequest(OVal.wwwUrl + "?action=nothing", (i, e) => { info = i; code = e; }, false, true);
            Assert.True(TestHost.FramesUntil(() => code != 0));
            Assert.Equal(1, code);
            Assert.StartsWith("404", info);
            Assert.Equal(4, Count(s, "nothing")); // 重试三次
            code = 0;
            m.ShopGetFlowers(flowers, (i, e) => code = e);
            Assert.True(TestHost.FramesUntil(() => code != 0));
            Assert.Equal(2, code);

            int start = OVal.startOwnFlowerNum;
            SMall mall = new SMall();
            GameObject recharge = GameObject.Find("Canvas").transform.Find("recharge").gameObject;
            recharge.SetActive(true);
            OVal.isPaying = true;
            OVal.isPayOrAwarding = false;
            // Paying 5 adds 5 to the owned flowers and the flower file, closes the recharge panel
            // and clears isPaying.
            Host.Send("SendPayStatus", "5");
            Player.Frame();
            Assert.Equal(start + 5, OVal.startOwnFlowerNum);
            Assert.Equal(OVal.curentOwnFlowerNum, mall.flower);
            Assert.Equal((start + 5).ToString(), File.ReadAllText(OVal.flowerPath));
            Assert.False(recharge.activeSelf);
            Assert.False(OVal.isPaying);
            Host.Send("SendPayStatus", "0");
            // A failed pay followed by 2 returned flowers leaves the file 7 above the start.
            Host.Send("AddFailFlowers", "2");
            Player.Frame();
            Assert.True(OVal.isPayOrAwarding);
            Assert.Equal((start + 7).ToString(), File.ReadAllText(OVal.flowerPath));
            Assert.Equal(OVal.curentOwnFlowerNum, mall.flower);
            OVal.isPayOrAwarding = false;
            OVal.uflowerNum = 0;
            Host.Send("OrgStartGameGetFlower", "7");
            // Two start-flower messages in one frame: only the first, 7, is kept.
            Host.Send("OrgStartGameGetFlower", "9");
            Player.Frame();
            Assert.Equal(7, OVal.uflowerNum);
            Host.Send("OrgMenuGetFlower", "4");
            Host.Send("OrgMenuClose", "");
            Player.Frame();
            Assert.Equal(4, OVal.uflowerNum);
            Assert.Equal(4, mall.flower);
            Assert.True(OVal.isOrgClick);
            OVal.isOrgClick = false;
            Assert.True(TestHost.FramesUntil(() => Count(s, "get_flower") == 3));

            // With the server stopped, a resume that asks for server time must end in error code
            // -1.
            s.Stop();
            OVal.isOpenSeverTime = true;
            Player.Pause(true);
            Player.Pause(false);
            OVal.isOpenSeverTime = false;
            Assert.True(TestHost.FramesUntil(() => TimeService.Instance.GetErrorCode() == -1));
        });
    }
}
