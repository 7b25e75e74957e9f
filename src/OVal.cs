using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 全局变量
/// </summary>
public static class OVal
{
    public const int FPS = 60;
    public static int DataVersion;
    public static int GameFPS = FPS;
    public static float FpsRadio = 1f;
    public static float glTopixelRatio, glZoomRatio;
    public static float GameCavasZoom = 1f;
    public static float marginTB2;
    public static int iosToUnityGameWidth, iosToUnityGameHeight;

    //启动参数
    public static string uid = string.Empty, userId = string.Empty, guid = string.Empty, token = string.Empty;
    public static string gindex = string.Empty, version = string.Empty, price = string.Empty;
    public static string wwwUrl = string.Empty, cUrl = string.Empty, BaseUrl = string.Empty;
    public static _environment environment = _environment.Release;
    public static int haveOrgMenu, haveJianFanMenu;
    public static int startOwnFlowerNum, curentOwnFlowerNum, uflowerNum;
    public static int lockItemid = -1;

    //状态
    public static bool isNormalGame, isDianTangGame, isFreeUser, CloseCloud = true;
    public static bool isFirst = true, isFirstLoadData, isEnd, isQuit, IsOldSaveData, IsLockStory;
    public static bool isPaying, isPayOrAwarding, isOrgClick, isOpenSeverTime;
    public static bool bOpenCapturePic, bIsNeedPicPause, bStartEventRecord;

    //路径
    public static string androidRootPath = string.Empty, androidResourcePath = string.Empty;
    public static string cloudJsonPath, cloudNormalEXJsonPath, cloudFreeEXJsonPath, localSaveJsonPath;
    public static string dynamicPicPath, strGameBinFile, ResourcesPath, ResourcesPathBase, ExVarPath, bgmcgPath;
    public static string iniPath, strIapPath, strFontFilePath, saveFilePath, flowerPath, videoPath;
    public static string logDirectort, logPath, audioPath, curretItemPath, XML_PATH, userIDPath, varsExPath;
    public static string loadFileStatusPath, MallPath, OafsMapPath;

    //运行对象
    public static SBase scene;
    public static UCanvas canvas;
    public static DMain data;
    public static DGameSystem system;
    public static OLogic logic;
    public static DMall mall;
    public static UHpLoseTip uhplosetip;
    public static OReadData read;
    public static Hashtable hashResources;
    public static FileStream fileResources;
    public static byte[] ResBytes;
    public static List<ULayerImage> UpdatePicList;
    public static Dictionary<string, string> OafsDic = new Dictionary<string, string>();
    public static List<string> PayItems = new List<string>();

    public static void print(string s)
    {
        Debug.Log(s);
    }

    //按游戏尺寸适配屏幕
    public static void RatioMatch()
    {
        GameCavasZoom = System.Math.Min((float)Screen.width / data.GWidth, (float)Screen.height / data.GHeight);
        marginTB2 = (Screen.height - data.GHeight * GameCavasZoom) / 2;
    }

    //登录用户使用自己的存档目录，首次把游客存档复制过去
    public static void FileCopy()
    {
        string guest = androidRootPath + gindex;
        string own = guest + "/" + userId;
        if (!Directory.Exists(own) || Directory.GetFiles(own).Length == 0)
        {
            Directory.CreateDirectory(own);
            if (Directory.Exists(guest))
            {
                foreach (string f in Directory.GetFiles(guest, "*.png"))
                {
                    File.Copy(f, own + "/" + Path.GetFileName(f), true);
                }
            }
        }
        saveFilePath = own;
    }

    //付费项目：int 个数，然后每项一个字符串
    public static void GetPayItemInfo()
    {
        OReadData read = OMain.GetInstance().read;
        PayItems.Clear();
        int n = read.ReadInt();
        for (int i = 0; i < n; i++)
        {
            PayItems.Add(read.ReadString());
        }
    }

    public static void SaveEventTimeRecord()
    {
        LogUtils.GetInstance().WriteLog("long press end at " + Time.realtimeSinceStartup);
    }
}
