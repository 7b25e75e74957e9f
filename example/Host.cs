// 宿主的工作（example 和测试共用）
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using XUPorterJSON;

public static class Host
{
    public static void Setup(string persistentDataPath, string dataPath, int width = 540, int height = 960)
    {
        Screen.width = width;
        Screen.height = height;
        Application.persistentDataPath = persistentDataPath;
        Application.dataPath = dataPath;
        DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(d.FullName, "src", "Resources")))
            d = d.Parent;
        Player.resourcesFolder = Path.Combine(d.FullName, "src", "Resources");
        PhoneApp.Install(typeof(OMain).Assembly);
        if (GameObject.Find("OMain") != null)
            return;
        new GameObject("Canvas");
        GameObject main = new GameObject("OMain");
        main.AddComponent<OMain>();
        main.AddComponent<GlobleTime>();
        Player.Frame(); // 第一帧：Start 先于 App 的消息
    }

    // 与 OMain.StartByHand 同样的键；独立包另给 android_resource_path
    public static string StartJson(string androidRootPath, string gindex, bool box, bool vip,
        string uid = "10000001", string token = "YOUR_TOKEN", int flowerNum = 2700, int fontType = -1, string resourcePath = null)
    {
        Hashtable j = new Hashtable();
        j["flowerNum"] = flowerNum;
        j["uid"] = uid;
        if (vip)
            j["isOrgVip"] = "Vip";
        j["gameHeight"] = Screen.height.ToString();
        j["gameWidth"] = Screen.width.ToString();
        j["version"] = "1_1.30.001.0405";
        j["api_base_rpg"] = "https://www.calranor.com/api/client";
        j["api_base_c"] = "https://c.calranor.com/cloud/v1/index/";
        j["fontType"] = fontType;
        j["token"] = token;
        j["isFlowerPath"] = "path";
        j["isFirst"] = "first";
        if (box)
            j["isNewBox"] = "box";
        else
            j["android_resource_path"] = resourcePath ?? androidRootPath + "Resources.oge";
        j["gindex"] = gindex;
        j["guid"] = "YOUR_GUID";
        j["android_rootpath"] = androidRootPath;
        return MiniJSON.jsonEncode(j);
    }

    public static void Send(string method, string arg)
    {
        Player.UnitySendMessage("OMain", method, arg);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Player.Frame();
    }

    // 本帧按下 (x, y)（屏幕像素，左上为原点），下一帧抬起
    public static void Touch(float x, float y)
    {
        Player.Touch(x, y, true);
        Player.Frame();
        Player.Touch(x, y, false);
        Player.Frame();
    }
}
