using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    const string Bg = "Game/Graphics/Background/title.png";
    static AudioSource Bgm { get { return GameObject.Find("OAudio").GetComponent<AudioSource>(); } }
    static Transform Ui { get { return UCanvas.UIRoot.transform; } }

    [Fact]
    public void TitleShowsBackgroundButtonsAndBgmAfterTheLogo()
    {
        foreach (bool logo in new[] { true, false })
        {
            // 下一个游戏目录的更新散文件顶替 Resources.oge 里的背景
            int n = Directory.Exists(TestHost.Root) ? Directory.GetDirectories(TestHost.Root, "game*").Length : 0;
            string up = TestHost.Root + "/game" + (n + 1) + "/848654/Update/" + Bg;
            Directory.CreateDirectory(Path.GetDirectoryName(up));
            File.WriteAllBytes(up, GameData.Png(100, 960, false));
            TestGame.Start(true, logo: logo);
            // With the logo, the logo texture is shown and the BGM is silent. Without it, the
            // title appears at once.
            Assert.Equal(logo ? "540x960" : Bg, UCanvas.senceBG.texture.name);
            Assert.Equal(!logo, Bgm.isPlaying);
            // Seven children are expected: index 0 plus the six buttons at indices 1 to 6.
            Assert.True(TestHost.FramesUntil(() => Ui.childCount == 7 && !UCanvas.isFade));
            Assert.Equal(Bg, UCanvas.senceBG.texture.name);
            // The 100 px width shows that the update file replaced the packaged background.
            Assert.Equal(100, UCanvas.senceBG.texture.width);
            Assert.Equal(1f, UCanvas.senceBG.color.a);
            for (int i = 0; i < 6; i++)
            {
                RectTransform r = (RectTransform)Ui.GetChild(i + 1);
                // Button i sits 70 px below the previous one: i=0 at -300, i=5 at -650.
                Assert.Equal(new Vector2(170, -300 - 70 * i), r.anchoredPosition);
                Assert.Equal(new Vector2(200, 80), r.sizeDelta);
                Assert.Equal(1f, r.gameObject.GetComponent<RawImage>().color.a);
            }
            Assert.True(Bgm.isPlaying);
            Assert.Equal(0.8f, Bgm.volume);
            // bgm.ogg 解出的采样在 clip 里
            AudioClip c = Bgm.clip;
            float[] d = new float[c.samples];
            c.GetData(d, 0);
            Assert.Equal(new[] { 2000, 1, 8000 }, new[] { c.samples, c.channels, c.frequency });
            Assert.InRange(Array.ConvertAll(d, Math.Abs).Max(), 0.3f, 0.7f);
            // Starting a missing file stops the current BGM.
            OAudio.StartBGM("none.ogg", 50);
            Assert.False(Bgm.isPlaying);
            TestGame.End();
        }
    }

    [Fact]
    public void NewGameThroughATransparentCornerPostsJumpsAndFadesBgm()
    {
        TestServer.Run(5401, new GameServer("10000001", "YOUR_TOKEN", 0, 0, 10, 700), server =>
        {
            TestGame.Start(true, logo: false);
            Host.Touch(175, 305); // 按钮 0 的透明角，下面没有按钮
            Assert.IsType<STitle>(OVal.scene);
            Host.Touch(175, 375); // 按钮 1 的透明角，落到下面的按钮 0
            Assert.IsType<SGame>(OVal.scene);
            Assert.Equal(1, OVal.logic.story.id);
            Assert.True(TestHost.FramesUntil(() => server.Stats.Count > 0 && !Bgm.isPlaying));
            Assert.Equal("848654:4002", server.Stats[0]);
            Assert.Equal(0f, Bgm.volume);
        });
    }

    [Fact]
    public void TitleButtonsOpenTheirScenesAndExitEndsTheGame()
    {
        TestGame.Start(true, logo: false);
        Host.Touch(300, 410);
        Assert.IsType<SFile>(OVal.scene);
        Host.Touch(300, 30);
        Assert.IsType<SFile>(OVal.scene);
        Host.Touch(520, 30); // 关闭按钮
        Assert.IsType<STitle>(OVal.scene);
        Type[] scenes = { typeof(SCG), typeof(SBGM), typeof(SSystem) };
        // The touch y is 340 + 70i, the centre of button i: 410 file, 480 CG, 550 BGM, 620 system,
        // 690 exit.
        for (int i = 2; i < 5; i++)
        {
            Host.Touch(300, 340 + 70 * i);
            Assert.IsType(scenes[i - 2], OVal.scene);
            // Setting the title directly returns to it without going through each scene's close
            // button.
            OVal.scene = new STitle(false);
        }
        Host.Touch(300, 690);
        // Only 10 frames are asked for, but the default minMs still allows up to 15 seconds.
        Assert.True(TestHost.FramesUntil(() => OVal.scene == null, 10));
    }

    [Fact]
    public void TouchStatesLongPressAndSceneButtonsThroughInput()
    {
        TestGame.Start(true, logo: false);
        Player.Touch(100, 100, true);
        // After 4 held frames the touch counts as down and moving, but not yet pressing. After 10
        // it is pressing, and after 60 it is a long press.
        Host.Frames(4);
        Assert.True(OInput.OnTouchDown && OInput.OnTouchMove && !OInput.OnPressing);
        Assert.Equal(100f, OInput.TouchX);
        Assert.Equal(100f, OInput.TouchY);
        Host.Frames(6);
        Assert.True(OInput.OnPressing && !OInput.OnTouchLong);
        Host.Frames(50);
        Assert.True(OInput.OnTouchLong && OInput.OnChatTouchLong);
        // A 50 px move during a long press clears only the chat long-press flag.
        Player.Touch(150, 100, true);
        Player.Frame();
        Assert.True(OInput.OnTouchLong && !OInput.OnChatTouchLong);
        Player.Touch(150, 100, false);
        Player.Frame();
        Assert.True(OInput.OnTouchUp && !OInput.OnTouchDown && !OInput.OnTouchMove && !OInput.OnPressing && !OInput.OnTouchLong);
        // A click can be read once. The second read is false, and the release resets TouchX to -1.
        Assert.True(OInput.OnTouchClick());
        Assert.Equal(-1f, OInput.TouchX);
        Assert.False(OInput.OnTouchClick());

        OVal.scene.dispose();
        OVal.logic.IsEnd = false;
        new SCUI(new[] { new DCustomUiItem { x = 50, y = 600, image = "b0.png" } });
        // This touch is outside the custom item, so the SCUI stays. The touch at x 100 hits the
        // item, ends it and returns to SGame.
        Host.Touch(400, 650);
        Assert.IsType<SCUI>(OVal.scene);
        Host.Touch(100, 650);
        Assert.True(OVal.logic.IsEnd);
        Assert.IsType<SGame>(OVal.scene);

        SMall mall = new SMall();
        GameObject box = mall.payfaile.gameObject;
        box.SetActive(true);
        Host.Touch(50, 50);
        Assert.True(box.activeSelf);
        Host.Touch(270, 480);
        Assert.False(box.activeSelf);
        TestGame.End();
    }

    [Fact]
    public void PictureEffectsScreenshotsAndQuitRunInTheFrameLoop()
    {
        TestGame.Start(true, logo: false);
        ULayerImage p = new ULayerImage(UCanvas.viewContent, new Texture2D(10, 10));
        RectTransform r = (RectTransform)p.gameObject.transform;
        p.isFade = p.isMove = true;
        p.fadeTo = 0.25f;
        p.fadeFrames = 8;
        p.moveTo = new Vector2(100, -40);
        p.moveFrames = 5;
        OVal.UpdatePicList.Add(p);
        // While paused, the effects do not advance, so alpha stays 1 after 20 frames.
        OVal.bIsNeedPicPause = true;
        Host.Frames(20);
        Assert.Equal(1f, p.image.color.a);
        OVal.bIsNeedPicPause = false;
        // The picture leaves the list once both the 8-frame fade and the 5-frame move finish.
        Assert.True(TestHost.FramesUntil(() => OVal.UpdatePicList.Count == 0, 30));
        Assert.Equal(0.25f, p.image.color.a, 4);
        Assert.Equal(100f, r.anchoredPosition.x, 3);
        Assert.Equal(-40f, r.anchoredPosition.y, 3);

        OMain.GetInstance().ScreenShot();
        OVal.bOpenCapturePic = true;
        string[] files = { OVal.saveFilePath + "/cloud.png", OVal.saveFilePath + "/screen.png" };
        Assert.True(TestHost.FramesUntil(() => File.Exists(files[0]) && File.Exists(files[1]), 10));
        Assert.False(OVal.bOpenCapturePic);
        foreach (string f in files)
        {
            Texture2D t = new Texture2D(1, 1);
            t.LoadImage(File.ReadAllBytes(f));
            Assert.Equal(540, t.width);
        }

        OVal.isQuit = true;
        Player.Frame();
        Assert.False(OVal.isQuit);
        Assert.Null(OVal.scene);
    }
}
