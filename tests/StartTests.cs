using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.A.Module.Cloud;
using UnityEngine;
using Xunit;

public class StartTests
{
    static Texture2D Bmp(int i)
    {
        return OBitmap.LoadBitmap("Game/Graphics/Button/b" + i + ".png");
    }

    static List<string> Hear(Action a)
    {
        List<string> said = new List<string>();
        Application.LogCallback h = (c, s, t) => said.Add(c);
        Application.logMessageReceived += h;
        a();
        Application.logMessageReceived -= h;
        return said;
    }

    [Fact]
    public void BoxStartLoadsGameDataAndReachesTitle()
    {
        string g = null;
        // A 100x40 b1.png in Update/ is written before start; it must replace the packed 200-wide
        // one.
        List<string> said = Hear(() => g = TestGame.Start(true, before: r => File.WriteAllBytes(Directory.CreateDirectory(r + "848654/Update/Game/Graphics/Button").FullName + "/b1.png", GameData.Png(100, 40, false))) + "848654");
        Assert.IsType<STitle>(OVal.scene);
        DMain d = OVal.data;
        Assert.Equal(new[] { 104, 540, 960 }, new[] { d.header.DataVersion, d.GWidth, d.GHeight });
        DTitle t = d.system.Title;
        Assert.True(t.showLogo);
        // Button 5 sits at y = 300 + 70 * 5 = 650.
        Assert.Equal(new[] { 5, 170, 650 }, new[] { t.buttons[5].iIndex, t.buttons[5].x, t.buttons[5].y });
        Assert.Equal(new[] { "title.png", "bgm.ogg", "b3.png", "测试游戏", "第2章", "item1", "float.png" }, new[] { t.titleImage.strName, t.bgm.FileName.strName,
            d.system.Buttons[3].images[0], d.ProjectName, new DStory(new OReadData(d.StoriesInfo[2])).name, OVal.PayItems[0], d.flaotButtonDatas[0].image });
        DMall.ShopItem m = OVal.mall.ShopItemList[0];
        // b1 由 Update/ 的散文件顶替
        Assert.Equal(new[] { 80, 6, 1, 3, 1, 30, 8, 200, 100 }, new[] { t.bgm.Volume, d.system.Buttons.Length, d.system.StartStoryId,
            m.type, m.ItemState, m.itemPrice, OVal.hashResources.Count, Bmp(0).width, Bmp(1).width });
        // Texture rows count from the bottom, so (0, 79) is the top-left pixel of the transparent
        // corner.
        Assert.Equal(0f, Bmp(0).GetPixel(0, 79).a);
        Assert.Equal("version=104;float=1;chat=False;pay=1;update=1", GameExtension.Instance.extension);
        Assert.Equal("b.png", OVal.OafsDic["a.png"]);
        Assert.Equal(new[] { g + "/Game.bin", g + "/Resources.oge", g + "/mall.bin", g + "/OafsMap.bin", g + "/log.txt", g },
            new[] { OVal.strGameBinFile, OVal.ResourcesPath, OVal.MallPath, OVal.OafsMapPath, OVal.logPath, OVal.saveFilePath });
        Assert.True(OVal.CloseCloud && UFont.BitmapFontReady && UFont.BitmapFontName == "hei" && m.IsLimit);
        // 手机 App 收到载入开始、成功与广告
        int start = said.IndexOf("[Android] UnityToAndroidLoadStart");
        Assert.InRange(start, 0, said.IndexOf("[Android] UnityToAndroidLoadSuccess"));
        Assert.Contains("[Android] UnityToAndRoidAD", said);
        // The log file must show that start ran to its last step.
        Assert.Contains(">>> OMain : Start 10. SStart函数结束", File.ReadAllText(OVal.logPath));
        // 没有 OafsMap.bin
        File.Delete(OVal.OafsMapPath);
        Host.Send("MapOafs", "");
        Player.Frame();
        // Without OafsMap.bin the map becomes empty, not left as it was.
        Assert.Empty(OVal.OafsDic);
        TestGame.End();
    }

    [Fact]
    public void PhoneAppNotesAndLoggedErrorsReachTheirPlaces()
    {
        TestGame.Start(true);
        List<string> said = Hear(() =>
        {
            Host.Send("UnityToAndroidShareTip", "3");
            Host.Send("SendGameStateToIOS", "title");
            Player.Frame();
        });
        Debug.LogError("boom");
        Debug.LogException(new InvalidOperationException("bang"));
        Debug.Log("calm");
        Assert.Contains("[Android] UnityToAndRoidShare 3", said);
        Assert.Contains("[iOS] IOSGetUnityCurrentGameState title", said);
        string log = File.ReadAllText(OVal.logPath);
        // Errors and exceptions go to the log file with their stack trace; plain Log lines never
        // do.
        Assert.Contains("logString : boom stackTrace : ", log);
        Assert.Contains("logString : InvalidOperationException: bang", log);
        Assert.DoesNotContain("calm", log);
        TestGame.End();
    }

    [Fact]
    public void StandaloneVipStartReadsByWWWWithCloudAndServerTime()
    {
        // The start with font 2 switches the language to EN; both values are put back in finally.
        LangType lang = LocalLang.curLang, pre = LocalLang.preLang;
        TimeService.Instance.SetErrorCode();
        try
        {
            TestServer.Run(5301, new GameServer("10000001", "YOUR_TOKEN", 0, 0, 10, 700), s =>
            {
                string root = TestGame.Start(false, true, font: 2);
                Assert.IsType<STitle>(OVal.scene);
                DMain d = OVal.data;
                Assert.Equal(new[] { "chat", "chat.png", "float", "b.png" }, new[] { d.chatCharacter.name, d.chatCharacter.image, d.flaotButtonDatas[0].name, OVal.OafsDic["a.png"] });
                Assert.Equal(new[] { 2, 1, 1, 24, 2700, 200 }, new[] { d.StoriesInfo.Count, OVal.PayItems.Count, OVal.mall.ShopItemList.Count,
                    UFont.BitmapFontSize, OVal.startOwnFlowerNum, Bmp(2).width });
                Assert.True(LocalLang.curLang == LangType.EN && LocalLang.preLang == LangType.EN);
                Assert.Equal(new[] { Application.dataPath + "!/assets/Game.bin", root + "Resources.oge", root + "/log.txt", root + "/flower.oge", root + "848654/10000001" },
                    new[] { OVal.strGameBinFile, OVal.ResourcesPath, OVal.logPath, OVal.flowerPath, OVal.saveFilePath });
                Assert.True(!OVal.CloseCloud && CloudStatic.Cloud_Is_Login);
                Assert.True(TestHost.FramesUntil(() => OperationCloud.GetInstance().GameClouds != null && TimeService.Instance.GetErrorCode() == 0));
                // The server stamp must stay within 5 s of the real clock.
                Assert.InRange(TimeService.Instance.GetTimeStamp() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -5, 5);
            });
        }
        finally
        {
            LocalLang.curLang = lang;
            LocalLang.preLang = pre;
        }
    }

    [Fact]
    public void WrongMarkOrMissingDataStopsLoading()
    {
        // 盒子与独立包：文件头不对、Game.bin 或 Resources.oge 读不到，载入停在那一步，不带着半份数据往下走
        foreach (bool box in new[] { true, false })
            foreach (string missing in new[] { null, "Game.bin", "Resources.oge" })
            {
                // The case with nothing missing uses a wrong mark instead.
                TestGame.Start(box, wrongMark: missing == null, stops: true, before: r =>
                {
                    // In a box everything sits under 848654/; standalone keeps Game.bin under
                    // assets/ and Resources.oge at the root.
                    if (missing != null) File.Delete(r + (box ? "848654/" : missing == "Game.bin" ? "assets/" : "") + missing);
                });
                Assert.IsType<NewSFL>(OVal.scene);
                string log = File.ReadAllText(OVal.logPath);
                Assert.Contains(">>> DMain：1.", log);
                if (missing == null)
                    Assert.Null(OVal.data.header);
                Assert.DoesNotContain("iResourceNum", log);
                Assert.DoesNotContain("Start 2.", log);
                if (!box)
                    Assert.DoesNotContain("Exception", log);
                TestGame.End();
                new UCanvas().Dispose(); // EndGame 停在 OVal.logic（null）处，画布还在
            }
    }

    [Fact]
    public void HostAnswersBadCommandsAndGoesOn()
    {
        string root = TestHost.Root + "/host/";
        GameData.Write(root, true);
        System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "example.dll"), root })
            { RedirectStandardInput = true, RedirectStandardOutput = true };
        using (System.Diagnostics.Process h = System.Diagnostics.Process.Start(p))
        {
            // "frames" without a count, "touch" with a bad number and "send" without a name are
            // bad; "frames 2" and "quit" are valid.
            h.StandardInput.Write("frames\ntouch 1 x\nsend\nframes 2\nquit\n");
            string said = h.StandardOutput.ReadToEnd();
            h.WaitForExit();
            Assert.Equal(0, h.ExitCode);
            // Each bad line is echoed back after "? " and the host goes on to a clean exit 0.
            Assert.Contains("? frames\n? touch 1 x\n? send\n", said);
        }
    }

    [Fact]
    public void FpsIsSampledCappedAndRatiosSet()
    {
        TestHost.Setup();
        OMain.SampleFps();
        Host.Frames(30);
        Time.time += 1.1f;
        OMain.SampleFps();
        // At 1/60 s a frame, 30 frames plus 1.1 s is 1.6 s; 30 / 1.6 = 18.75 gives 18, and the
        // ratio is fps / 60.
        Assert.Equal(18, OVal.GameFPS);
        Assert.Equal(18 / 60f, OVal.FpsRadio);
        Host.Frames(120);
        OMain.SampleFps();
        // 120 frames in 2 s give 60, which is the ceiling with a ratio of 1.
        Assert.Equal(60, OVal.GameFPS);
        Assert.Equal(1f, OVal.FpsRadio);
        OVal.glTopixelRatio = OVal.glZoomRatio = 0;
        Host.Send("makerTopixelRatio", "");
        Host.Send("makerZoomRatio", "");
        Player.Frame();
        Assert.Equal(1f / 54, OVal.glTopixelRatio);
        Assert.Equal(540f / 1000f, OVal.glZoomRatio);
    }

    [Fact]
    public void SavePathsFollowEachPlatformsLayout()
    {
        TestHost.Setup();
        // The path setters overwrite static strings in OVal that other tests share, so every one
        // is saved here and restored at the end.
        FieldInfo[] fs = Array.FindAll(typeof(OVal).GetFields(), f => f.FieldType == typeof(string));
        object[] was = Array.ConvertAll(fs, f => f.GetValue(null));
        OMain m = OMain.GetInstance();
        string p = Application.persistentDataPath, d = Application.dataPath;
        // Box layout: saves, log and map sit under the gindex folder, with backups in
        // "<gindex>+savebackup/".
        m.SetDianTangPath("7", "u");
        Assert.Equal(new[] { p + "/7/u.json", p + "/7+savebackup/", p + "/7/log.txt", "7/Audio/", p + "/7/OafsMap.bin" },
            new[] { OVal.cloudJsonPath, OVal.saveFilePath, OVal.logPath, OVal.audioPath, OVal.OafsMapPath });
        m.SetDuLiBaoPath("7", "u");
        Assert.Equal(new[] { d + "/Raw/Game.bin", p + "/", p + "/flower.oge", d + "/Raw/mall.bin", p + "/OafsMap.bin" },
            new[] { OVal.strGameBinFile, OVal.saveFilePath, OVal.flowerPath, OVal.MallPath, OVal.OafsMapPath });
        OVal.androidRootPath = "/r";
        OVal.androidResourcePath = "/r/R.oge";
        m.SetDuLiBaoPathAndroid("7", "u");
        // On Android the packed files are read from inside the APK path ("!/assets/"), while saves
        // and the log go to androidRootPath.
        Assert.Equal(new[] { d + "!/assets/Game.bin", "/r/R.oge", d + "!/assets/", "/r/", "/r/log.txt", d + "!/assets/OafsMap.bin" },
            new[] { OVal.strGameBinFile, OVal.ResourcesPath, OVal.strFontFilePath, OVal.saveFilePath, OVal.logPath, OVal.OafsMapPath });
        for (int i = 0; i < fs.Length; i++)
            fs[i].SetValue(null, was[i]);
    }
}
