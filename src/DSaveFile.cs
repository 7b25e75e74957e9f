using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Assets.A.Module.Cloud;

//存档相关
public static class DSaveFile
{
    public static void LoadVarsEx()
    {
        DVarsEx ex = OVal.system.varsEx;
        ex.vars.Clear();
        if (File.Exists(OVal.varsExPath))
        {
            foreach (string s in File.ReadAllText(OVal.varsExPath).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                ex.vars.Add(int.Parse(s));
            }
        }
    }
    //游戏没开始过就没有可存的
    public static void SaveIVarsEx()
    {
        if (OVal.system != null)
        {
            File.WriteAllText(OVal.varsExPath, OVal.system.varsEx.SaveCloudExdata());
        }
    }
    //当前进度的存档头
    public static FrameInfo GetCurrentFrameInfo()
    {
        FrameInfo f = new FrameInfo();
        f.Header.IsFreeLimit = OFreeLimit.instance.IsFreeLimit;
        f.Header.SaveTime = FunctionTools.DateTimeToUnixTime(DateTime.Now).ToString();
        f.Header.StoryId = OVal.logic.story.id;
        f.Header.StoryName = OVal.logic.story.name;
        return f;
    }
    public static IEnumerator CaptureScreenshot(Rect rect)
    {
        return Capture(rect, "screen.png");
    }
    public static IEnumerator CaptureCloudScreenShot(Rect rect)
    {
        return Capture(rect, "cloud.png");
    }
    static IEnumerator Capture(Rect rect, string file)
    {
        yield return new WaitForEndOfFrame();
        Texture2D t = new Texture2D((int)rect.width, (int)rect.height);
        t.ReadPixels(rect, 0, 0);
        t.Apply();
        Directory.CreateDirectory(OVal.saveFilePath);
        File.WriteAllBytes(Path.Combine(OVal.saveFilePath, file), t.EncodeToPNG());
        UnityEngine.Object.Destroy(t);
    }
}
