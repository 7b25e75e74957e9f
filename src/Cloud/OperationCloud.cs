using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using XUPorterJSON;

namespace Assets.A.Module.Cloud
{
    //云存档：状态、本地文件、与服务器的往来
    public class OperationCloud
    {
        static OperationCloud _instance;
        public static OperationCloud GetInstance()
        {
            if (_instance == null)
                _instance = new OperationCloud();
            return _instance;
        }

        public static string urlBase { get { return OVal.cUrl; } }
        public static string urlFlower { get { return OVal.wwwUrl + "?action=get_flower"; } }
        public static string urlGameInfo { get { return OVal.wwwUrl + "?action=get_game_info"; } }
        public static float AutoSaveExTime = 60f;
        const int SlotCount = 50;

        public int canCloud;
        public List<object> GameClouds;
        public object[] LocalClouds = new object[SlotCount];
        public bool HaveCloudDataUnAdd, CloudAutoSave;
        public int FreeLoadSaveIndex = -1, JustSaveIndex = -1;
        public List<int> CloudUnAddArray = new List<int>();
        public string ExString = string.Empty;
        public bool isLoadFreeEx, FreeDownExISOk, isOpenLock;
        public int FreeDownStep;

        public bool isTimeLimitFree { get { return OFreeLimit.instance.IsFreeLimit; } }

        //限免期间存的本地存档位（从 1 起）
        public string[] LocalFreeLimitArray
        {
            get
            {
                List<string> a = new List<string>();
                for (int i = 0; i < LocalClouds.Length; i++)
                {
                    if (LocalClouds[i] != null && ((FrameInfo)LocalClouds[i]).Header.IsFreeLimit)
                        a.Add((i + 1).ToString());
                }
                return a.ToArray();
            }
        }

        //读本地的 EX 与上次写下的云存档文件
        public void LoadLocalEX()
        {
            string path = OMain.GetInstance().CountLimitFree() == "0" ? OVal.cloudNormalEXJsonPath : OVal.cloudFreeEXJsonPath;
            if (File.Exists(path))
                ExString = File.ReadAllText(path);
            if (File.Exists(OVal.cloudJsonPath))
            {
                string[] lines = File.ReadAllText(OVal.cloudJsonPath).Split(new string[] { "&%@\n" }, StringSplitOptions.None);
                for (int i = 0; i < lines.Length - 1; i++)
                    ReadSlots(lines[i].hashtableFromJson(), LocalClouds);
            }
        }

        public void SaveLocalEX(string ex, bool isNormal)
        {
            ExString = ex;
            CloudJsonFile.WriteCloundEXFile(ex, isNormal);
        }

        public void GetFlowers()
        {
            OMain.GetInstance().StartCoroutine(Flowers(new WWW(urlFlower + "&gindex=" + OVal.gindex + "&token=" + OVal.token)));
        }

        IEnumerator Flowers(WWW www)
        {
            yield return www;
            Hashtable r = www.error == null ? www.text.hashtableFromJson() : null;
            if (r != null && r["status"].ToString() == "1")
            {
                OVal.uflowerNum = Convert.ToInt32(((Hashtable)r["data"])["fresh_flower_num"]);
                if (OVal.scene is SMall)
                    ((SMall)OVal.scene).UpdateFlower();
            }
            www.Dispose();
        }

        public void CheckCloudState()
        {
            OMain.GetInstance().SendMessage("cloud_flag");
        }

        public void UpLoadSaveInfo(int i)
        {
            OMain.GetInstance().SendMessage("cloud_save", i);
        }

        public void UpLoadSaveExInfo()
        {
            OMain.GetInstance().SendMessage("cloud_save_ex");
        }

        public void DownLoadSaveExInfo()
        {
            OMain.GetInstance().SendMessage("cloud_load_ex");
        }

        //SendCloudMessage 交回的答复：p 为请求类型
        public void ServerBack(int p, string info, bool ok)
        {
            Debug.Log("cloud " + p + " <- " + info);
            Hashtable r = ok ? info.hashtableFromJson() : null;
            ok = r != null && r["status"].ToString() == "1";
            Hashtable data = ok ? r["data"] as Hashtable : null;
            switch (p)
            {
                case 10:
                    canCloud = ok ? Convert.ToInt32(data["flag"]) : 0;
                    NotifySystem.Notify(10, canCloud);
                    if (canCloud == 1)
                        OMain.GetInstance().SendMessage("cloud_load");
                    break;
                case 11:
                    if (ok)
                    {
                        SetGameClouds(data);
                        CloudUnAddArray.Clear();
                        HaveCloudDataUnAdd = false;
                        CloudAutoSave = false;
                    }
                    break;
                case 12:
                    if (ok)
                        SetGameClouds(data);
                    break;
                case 14:
                    string ex = ok ? Convert.ToString(data["varsEx"]) : string.Empty;
                    if (ex != string.Empty)
                    {
                        bool isNormal = data["varsType"].ToString() == "normal";
                        SaveLocalEX(ex, isNormal);
                        if (!isNormal)
                            FreeDownExISOk = true;
                    }
                    else if (ok && OMain.GetInstance().CountLimitFree() == "1" && FreeDownStep == 0)
                    {
                        //限免的 EX 云上没有，再取普通的
                        FreeDownStep = 1;
                        DownLoadSaveExInfo();
                    }
                    break;
            }
        }

        void SetGameClouds(Hashtable data)
        {
            object[] a = new object[LocalClouds.Length];
            ReadSlots(data, a);
            GameClouds = new List<object>(a);
        }

        static void ReadSlots(Hashtable h, object[] slots)
        {
            OperationFrame op = new OperationFrame();
            foreach (DictionaryEntry e in h)
            {
                int i = int.Parse(e.Key.ToString());
                slots[i - 1] = op.DeParseFrameInfo(i, (Hashtable)e.Value);
            }
        }

        public void Dispose()
        {
            CloudStatic.Cloud_Is_Login = false;
            _instance = null;
        }
    }
}
