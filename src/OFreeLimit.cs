using System;
using System.Collections;
using XUPorterJSON;
using UnityEngine;
using UnityEngine.UI;
using SHpLock = Assets.SHpLock;

public class OFreeLimit
{

    /// <summary>
    /// When true, this forces 30 fresh and 30 wild flowers in GetFlowerPayBack, 660 seconds on a
    /// failed new-shop time request, and 0 seconds in CreateNewRequestCallBack.
    /// </summary>
    public static bool isTest = false;//测试
    private static OFreeLimit _instance;
    public static OFreeLimit instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OFreeLimit();
            }
            return _instance;
        }
    }


    private int _leftTime;
    public int LeftTime
    {
        get
        {
            return _leftTime;
        }
        set
        {
            _leftTime = value;

        }
    }


    /// <summary>
    /// Free time counts as active only while the remaining seconds are positive.
    /// </summary>
    public bool IsFreeLimit { get { return LeftTime > 0; } }

    private Action callBack = null;

    private ULeftTimeTip LeftTimeTip;
    private UFreeLimit freelimit;
    private UFreeLimitTip buyTip;
    private int StartTime;
    private int FreshFlowerCount;
    private int WildFlowerCount;
    private int FlowerLockLimit;
    private int showTimeBarType;
    private bool isnotShow;
    private int initTime;
    private Action<int> newRequestCallBack;

    public void GetFreeLeftTime(Action callback = null)
    {
        callBack = callback;
        // This starts a chain: flower counts, then game info, then the free time. callBack fires
        // once, at the end or at the first failure.
        GetFlowers(GetFlowersBack, false);
    }



    ///////////////////////////服务器交互////////////////////////////
    //花接口
    private string newTimeUrl = "/PropShop/engine/v1/game/getLimitFreeTime";

    ///老铃铛 接口
    private string oldTimeUrl = "/PropShop/engine/v1/game/getOldLimitFreeTime";





    //获取花
    public void GetFlowers(SHpLock.WWWCallBack callback, bool isdelay)
    {
        string url = Assets.A.Module.Cloud.OperationCloud.urlFlower + "&gindex=" + OVal.gindex + "&token=" + OVal.token;
        OMain.GetInstance().WWWGetRequest(url, callback, isdelay);
    }

    public void GetFlowersBack(string info, int error)
    {
        if (error == 1)
        {
            FreshFlowerCount = 0;
            WildFlowerCount = 0;
            CallToBack();
            return;
        }
        try
        {
            Hashtable result = MiniJsonExtensions.hashtableFromJson(info);
            string status = result["status"].ToString();

            if (status == "1")
            {
                string data = result["data"].ToString();
                // If data is null, ToString throws and the catch zeroes both counts.
                if (data != string.Empty)
                {
                    Hashtable resultList = result["data"] as Hashtable;
                    // Wild flowers count at 100 to one fresh flower in every comparison below.
                    FreshFlowerCount = Convert.ToInt32(resultList["fresh_flower_num"]);
                    WildFlowerCount = Convert.ToInt32(resultList["wild_flower_num"]);
                    Debug.Log("xxxxxxxxxxxxxxxxxxxxxxx鲜花" + FreshFlowerCount + " " + WildFlowerCount);
                }
                else
                {
                    FreshFlowerCount = 0;
                    WildFlowerCount = 0;
                }
                // CallToBack is not called here because GetGameInfoBack or the time callbacks call
                // it later.
                GetGameInfo();
            }
            else
            {
                FreshFlowerCount = 0;
                WildFlowerCount = 0;
                CallToBack();
            }
        }
        catch
        {
            FreshFlowerCount = 0;
            WildFlowerCount = 0;
            CallToBack();
        }
    }

    public void GetGameInfo()
    {
        string url = Assets.A.Module.Cloud.OperationCloud.urlGameInfo + "&token=" + OVal.token + "&gindex=" + OVal.gindex;
        OMain.GetInstance().WWWGetRequest(url, GetGameInfoBack);
    }

    public void GetFlowerPayBack(string info, int error)
    {
        Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxGetFlowerPayBack");
        if (error == 1)
        {
            FreshFlowerCount = 0;
            WildFlowerCount = 0;
            return;
        }
        try
        {
            Hashtable result = MiniJsonExtensions.hashtableFromJson(info);
            string status = result["status"].ToString();

            if (status == "1")
            {
                string data = result["data"].ToString();
                if (data != string.Empty)
                {
                    Hashtable resultList = result["data"] as Hashtable;
                    FreshFlowerCount = Convert.ToInt32(resultList["fresh_flower_num"]);
                    WildFlowerCount = Convert.ToInt32(resultList["wild_flower_num"]);
                    Debug.Log("xxxxxxxxxxxxxxxxxxxxxxx鲜花" + FreshFlowerCount + " " + WildFlowerCount);

                    showTimeBarType = 1;
                    IsPassLimit();
                }
                else
                {
                    FreshFlowerCount = 0;
                    WildFlowerCount = 0;
                }
                if (isTest)
                {
                    FreshFlowerCount = 30;
                    WildFlowerCount = 30;

                    showTimeBarType = 1;
                    IsPassLimit();

                }
            }
            else
            {
                FreshFlowerCount = 0;
                WildFlowerCount = 0;
            }
        }
        catch
        {
            FreshFlowerCount = 0;
            WildFlowerCount = 0;
        }
    }


    public void GetGameInfoBack(string info, int error)
    {
        Debug.Log("xxxxxxxxxxxxxxxxGetGameInfoBack" + info);
        if (error == 1)
        {
            CallToBack();
            return;
        }
        try
        {

            Hashtable result = MiniJsonExtensions.hashtableFromJson(info);
            string status = result["status"].ToString();
            if (status == "1")
            {
                string data = result["data"].ToString();
                if (data != string.Empty)
                {
                    Hashtable resultList = result["data"] as Hashtable;
                    // The game info data is keyed by gindex, and FlowerLockLimit comes from this
                    // game's entry.
                    Hashtable resultList2 = resultList[OVal.gindex] as Hashtable;
                    FlowerLockLimit = Convert.ToInt32(resultList2["flower_unlock_num"]);
                    Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxFlowerLockLimit=" + FlowerLockLimit);
                }
                IsPassLimit();
                if (IsNewShop())
                {//新铃铛
                    CreatNewTimeUrl(NewTimeCallBack);
                }//老铃铛
                else
                {
                    CreatOldTimeUrl(OldTimeCallBack);
                }
            }
            else
            {
                CallToBack();
            }
        }
        catch
        {
            CallToBack();
        }
    }

    /// <summary>
    /// Clearing after the call means a callback runs at most once per GetFreeLeftTime.
    /// </summary>
    public void CallToBack()
    {
        if (callBack != null)
        {
            callBack();
            callBack = null;
        }
    }

    //老接口
    public void CreatOldTimeUrl(SHpLock.WWWCallBack callback)
    {
        string url = OVal.BaseUrl + oldTimeUrl;
        string sign;
        url += "?gindex=" + OVal.gindex.ToString() + "&token=" + OVal.token + "&pmode=0";
        sign = SMall.makeAuth(OVal.token, 4, 9);
        url += "&sign=" + sign;
        url += "&ios_cur_ver=" + OVal.version;//添加ios版本字段
        OMain.GetInstance().WWWGetRequest(url, callback);
    }


    //设置时间条状态  不传人active  默认就是有新的剩余时间显示出来
    public void SetTimeBar(bool active)
    {
        if (LeftTimeTip == null)
        {
            if (UCanvas.UIRoot == null)
            {
                return;
            }
            // The tip is not looked up until a time has been received (initTime is 0 before that).
            if (initTime == 0)
            {
                return;
            }
            Transform tipTransform = UCanvas.UIRoot.transform.Find("LeftTimeTip");
            GameObject parenTip = tipTransform != null ? tipTransform.gameObject : null;
            if (parenTip != null)
            {
                LeftTimeTip = parenTip.GetComponent<ULeftTimeTip>();
            }
            if (LeftTimeTip != null)
            {
                LeftTimeTip.SetActive(active);
            }
        }
        else
        {
            LeftTimeTip.SetActive(active);
        }
    }

    //老铃铛 获取限免时间回调   新接口
    public void OldTimeCallBack(string info, int error)
    {
        Debug.Log("==========OldTimeCallBack==========" + info + " " + error);
        if (error == 1)
        {
            LeftTime = initTime = 0;
        }
        else
        {
            try
            {

                Hashtable result = MiniJsonExtensions.hashtableFromJson(info);
                string status = result["status"].ToString();
                if (status == "1")
                {
                    // When data is empty, LeftTime and initTime keep whatever they held before;
                    // only error, bad status, md5 mismatch or an exception set them to 0.
                    string data = result["data"].ToString();
                    if (data != string.Empty)
                    {
                        Hashtable resultList = result["data"] as Hashtable;
                        // Convert.ToInt32 throws for a value outside int range, and the catch then
                        // sets the time to 0, so widening to long here does not extend the
                        // accepted range.
                        long expire_time = Convert.ToInt32(resultList["expire_time"]);
                        string md5 = resultList["md5"].ToString();
                        Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxx" + md5);
                        if (md5.Equals(GetMd5(expire_time)))
                        {
                            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
                            LeftTime = initTime = (int)expire_time;
                        }
                        else
                        {
                            LeftTime = initTime = 0;
                        }
                    }
                }
                else
                {
                    Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx" + status);
                    LeftTime = initTime = 0;

                    if (isTest)
                    {
                        LeftTime = initTime = 0;

                    }
                }
            }
            catch
            {
                LeftTime = initTime = 0;
            }
        }
        SetLeftTime(LeftTime);
        if (callBack != null)
        {
            callBack();
            callBack = null;
        }

    }

    public void SetLeftTime(int time)
    {
        LeftTime = time;

        if (LeftTime > 0)
        {//正常进程  不需要弹限免框框
            StartTime = LeftTime;
            IsPassLimit();
            // All countdowns share the "FreeLeftTime" key, and Dispose clears it.
            GlobleTime.instance.AddTimeKey("FreeLeftTime", LeftTime, UpdateTimeValue);
        }
        else
        {
            SetTimeBar(false);
        }
    }

    public void SetInited()
    {
        // The panel opens right away only if the received time is already within the last 600
        // seconds (10 minutes).
        if (StartTime > 0 && StartTime <= 600 && LeftTime > 0)
        {
            SetFreeLimit();
        }
    }

    public void UpdateTimeValue()
    {
        LeftTime = GlobleTime.instance.GetTimeValue("FreeLeftTime");
        if (LeftTime > 0)
        {
            // isrequest allows only one re-query per instance when crossing 600 seconds. Clear
            // drops the instance, so a new one starts at true.
            if (LeftTime <= 600 && isrequest)
            {
                // SetNewLeftTime restarts the countdown with UpdateTimeValue1, which opens the
                // panel at 600 seconds or less instead of only showing the bar.
                CreateNewRequest(SetNewLeftTime);
                isrequest = false;
            }
            SetTimeBar();
        }
        else
        {
            if (freelimit != null)
            {
                freelimit.SetLeftTime(LeftTime);
            }
            if (LeftTimeTip != null)
            {
                string info = "免费结束，可以继续玩";
                LeftTimeTip.SetCloseTime(info, 10);
            }
        }
    }

    public void SetTimeBar()
    {
        string mtime = GlobleTime.instance.GetTimeStringType(LeftTime, 3);
        if (OVal.scene is SGame || OVal.scene is SHpLock || OVal.scene is SLockStory)
        {
            curNeedFlower = GetNeedFlower();
            // A negative need means the flower threshold is already met, so no countdown bar is
            // shown.
            if (curNeedFlower >= 0)
            {
                SetTimeBar(true);
                if (LeftTimeTip != null)
                {
                    mtime = "免费倒计时 " + mtime;
                    LeftTimeTip.SetText(mtime);
                }
            }
        }
        else
        {
            SetTimeBar(false);
        }

    }

    private int curNeedFlower = -1;

    private bool isrequest = true;

    /// <summary>
    /// Without a callback, the request is skipped when enough flowers are already held (need of 0
    /// or less).
    /// </summary>
    public void CreateNewRequest(Action<int> newcall = null)
    {
        if (newcall != null)
        {
            newRequestCallBack = newcall;
        }
        else
        {
            int flower = GetNeedFlower();
            if (flower <= 0)
            {
                return;
            }
            newRequestCallBack = SetNewLeftTime1;
        }

        if (IsNewShop())
        {//新铃铛
            CreatNewTimeUrl(CreateNewRequestCallBack);
        }
        else
        {//老铃铛
            CreatOldTimeUrl(CreateNewRequestCallBack);
        }
    }

    // 用于谈窗和轮询请求剩余时间回调
    public void CreateNewRequestCallBack(string info, int error)
    {
        Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxCreateNewRequestCallBack" + info);
        // time stays 0 on a parse failure, bad status or md5 mismatch. The callbacks treat 0 as
        // "no free time" and dispose.
        int time = 0;
        try
        {
            Hashtable result = MiniJsonExtensions.hashtableFromJson(info);
            string status = result["status"].ToString();

            if (status == "1")
            {
                string data = result["data"].ToString();
                if (data != string.Empty)
                {
                    Hashtable resultList = result["data"] as Hashtable;
                    int expire_time = Convert.ToInt32(resultList["expire_time"]);
                    string md5 = resultList["md5"].ToString();
                    Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxx" + md5);
                    if (md5.Equals(GetMd5(expire_time)))
                    {
                        time = expire_time;
                    }
                }
            }
        }
        catch
        {
        }
        if (isTest)
        {
            time = 0;

        }
        if (newRequestCallBack != null)
        {
            newRequestCallBack(time);
            newRequestCallBack = null;
        }
    }

    public void SetNewLeftTime(int time)
    {
        IsPassLimit();
        if (time > 0)
        {//正常进程  需要再次弹限免框框
            GlobleTime.instance.AddTimeKey("FreeLeftTime", time, UpdateTimeValue1);
        }
        else
        {
            Dispose();
        }
    }

    //用于第一轮闪轮询
    public void SetNewLeftTime1(int time)
    {
        IsPassLimit();
        if (time > 0)
        {//正常进程  需要再次弹限免框框
            GlobleTime.instance.AddTimeKey("FreeLeftTime", time, UpdateTimeValue);
        }
        else
        {
            // isnotShow limits the "enough flowers" tip to once until Clear resets it.
            if (isnotShow == false)
            {//显示提示
                showTimeBarType = 1;
                if (LeftTimeTip != null)
                {
                    SetTimeBar(true);
                    string ss = "送花足够，可以继续玩";
                    LeftTimeTip.SetCloseTime(ss, 10);
                }
                isnotShow = true;
            }
            else
            {
                showTimeBarType = 0;
            }
            Dispose();
        }
    }

    public void UpdateTimeValue1()
    {
        LeftTime = GlobleTime.instance.GetTimeValue("FreeLeftTime");
        if (LeftTime > 0)
        {
            if (LeftTime <= 600)
            {
                SetFreeLimit();
            }
            else
            {
                SetTimeBar();
            }
        }
        else
        {
            if (freelimit != null)
            {
                freelimit.SetLeftTime(0);
            }
            if (LeftTimeTip != null)
            {
                string info = "免费结束，可以继续玩";
                LeftTimeTip.SetCloseTime(info, 10);
            }
        }
    }

    public void SetFreeLimit(GameObject parent = null,string info="",string title="")
    {
        // These scenes never get the free-limit panel.
        if (OVal.scene is NewSFL || OVal.scene is SStart || (OVal.scene is STitle && UCanvas.isFade == true))
        {
            return;
        }
        SetTimeBar(false);
        if (freelimit == null)
        {
            curNeedFlower = GetNeedFlower();
            // Negative need means the threshold is already met, so no panel is created.
            if (curNeedFlower < 0)
            {
                return;
            }

            GameObject parenF;
            // A wider-than-tall game uses the Freelimit prefab, otherwise Freelimit1.
            if (OVal.iosToUnityGameWidth > OVal.iosToUnityGameHeight)
            {
                parenF = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Freelimit")) as GameObject;
            }
            else
            {
                parenF = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Freelimit1")) as GameObject;
            }
            if (parent != null)
            {
                // worldPositionStays false keeps the prefab's local layout. The other branch keeps
                // world position, so position and scale are reset right after.
                parenF.transform.SetParent(parent.transform, false);
            }
            else
            {
                parenF.transform.SetParent(UCanvas.UIRoot.transform);
            }
            parenF.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            parenF.transform.localScale = Vector3.one;
            freelimit = parenF.GetComponent<UFreeLimit>();
            // The current scene is replaced by SFreeLimit. IsPassLimit switches it back to SGame
            // once enough flowers are held.
            OVal.scene.dispose();
            OVal.scene = new SFreeLimit();
        }
        freelimit.SetLeftTime(LeftTime);
    }

    public void FreshFlower()
    {
        // GetFlowerPayBack never calls CallToBack, so a pending GetFreeLeftTime callback is not
        // fired by this refresh.
        GetFlowers(GetFlowerPayBack, true);
    }

    public bool IsCanSaveLocal()
    {
        // With no free time running, saving is always allowed.
        if (LeftTime <= 0)
        {
            return true;
        }
        if (IsNewShop())
        {
            // Example: 5 fresh and 250 wild give 5 + 2 = 7, compared with the big-bag price.
            if (FreshFlowerCount + (WildFlowerCount / 100) >= GetBigBagFlower())
            {
                return true;
            }
        }
        else
        {
            if (FreshFlowerCount + (WildFlowerCount / 100) >= FlowerLockLimit)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsPassLimit()
    {
        if (IsNewShop())
        {
            Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx" + OVal.scene);
            if (FreshFlowerCount + (WildFlowerCount / 100) >= GetBigBagFlower())
            {
                // showTimeBarType 0 suppresses the "enough flowers" tip.
                if (showTimeBarType != 0)
                {
                    SetTimeBar(true);
                    if (LeftTimeTip != null)
                    {
                        string ss = "送花足够，可以继续玩";
                        LeftTimeTip.SetCloseTime(ss, 10);
                    }
                }
                // Dispose sets LeftTime to 0 and clears the shared timer key, so the countdown
                // stops.
                Dispose();
                if (OVal.scene is SFreeLimit)
                {
                    OVal.scene.dispose();
                    OVal.scene = new SGame();
                }
                return true;
            }
        }
        else
        {
            if (FreshFlowerCount + (WildFlowerCount / 100) >= FlowerLockLimit)
            {
                Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx" + OVal.scene);
                if (showTimeBarType != 0)
                {
                    // This branch does not call SetTimeBar(true), so the tip only shows if
                    // LeftTimeTip was already found.
                    if (LeftTimeTip != null)
                    {
                        string ss = "送花足够，可以继续玩";
                        LeftTimeTip.SetCloseTime(ss, 10);
                    }
                }
                Dispose();
                if (OVal.scene is SFreeLimit)
                {
                    OVal.scene.dispose();
                    OVal.scene = new SGame();
                }
                return true;
            }
        }
        return false;
    }



    public void Dispose()
    {
        if (freelimit != null)
        {
            freelimit.dispose();
            freelimit = null;
        }
        // The tip is kept when showTimeBarType is not 0, so its closing message can still display.
        if (showTimeBarType == 0)
        {
            ClearLeftTime();
        }
        if (buyTip != null)
        {
            buyTip.Dispose();
            buyTip = null;
        }
        callBack = null;
        LeftTime = 0;
        StartTime = 0;
        curNeedFlower = -1;
        GlobleTime.instance.ClearKey("FreeLeftTime");
    }

    public void ClearLeftTime()
    {
        if (LeftTimeTip != null)
        {
            LeftTimeTip.dispose();
            LeftTimeTip = null;
            // showTimeBarType is reset only when a tip existed.
            showTimeBarType = 0;
        }
    }

    public void Clear()
    {
        showTimeBarType = 0;
        FreshFlowerCount = 0;
        WildFlowerCount = 0;
        FlowerLockLimit = 0;
        initTime = 0;
        isnotShow = false;
        Dispose();
        // Dropping the singleton makes the next instance access build a fresh object with default
        // fields.
        _instance = null;
    }

    //得到展示所需花
    public int GetNeedFlower()
    {
        int needFlower = 0;
        if (IsNewShop())
        {//新铃铛
            int onebagnum = GetBigBagFlower();
            // Example: a price of 10 with 5 fresh and 250 wild flowers needs 10 - 5 - 2 = 3. Zero
            // or a negative value means the threshold is met.
            needFlower = onebagnum - FreshFlowerCount - (WildFlowerCount / 100);
        }
        else
        {//老铃铛
            needFlower = FlowerLockLimit - FreshFlowerCount - (WildFlowerCount / 100);
        }
        return needFlower;
    }

    //打开购买提示 1 作品 2 存档
    public void GoToBuy(int type = 1)
    {
        int needFlower = GetNeedFlower();
        string title = null;
        string info = null;
        if (type == 1)
        {
            title = "购买作品";
            // type 1 asks for a purchase of the work, type 2 for loading a save made during the
            // free period. Any other type leaves title and info null.
            info = "你只需要打赏" + needFlower + "朵花，就能继续玩";
        }
        else if (type == 2)
        {
            title = "读取存档";
            info = "此存档是限免期保存，你只需要打赏" + needFlower + "朵鲜花，就能读取此存档，继续玩";
        }
        if (buyTip == null)
        {
            // The tip is built once and reused afterward, with only its text updated.
            buyTip = new UFreeLimitTip(null, info, title);
        }
        else
        {
            buyTip.SetActive(true);
            buyTip.SetTitle(title);
            buyTip.SetInfo(info);
        }
    }

    //新接口
    public void CreatNewTimeUrl(SHpLock.WWWCallBack callback)
    {
        string url = OVal.BaseUrl + newTimeUrl;
        string sign;
        url += "?gindex=" + OVal.gindex.ToString() + "&token=" + OVal.token + "&pmode=0";
        sign = SMall.makeAuth(OVal.token, 4, 9);
        url += "&sign=" + sign;
        url += "&ios_cur_ver=" + OVal.version;//添加ios版本字段
        OMain.GetInstance().WWWGetRequest(url, callback);
    }


    //是否开启了新铃铛
    public bool IsNewShop()
    {
        if (OVal.mall != null)
        {
            for (int i = 0; i < OVal.mall.ShopItemList.Count; i++)
            {
                DMall.ShopItem item = OVal.mall.ShopItemList[i];
                // Any single item with IsLimit makes this the new shop.
                if (item.IsLimit)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool IsFreeTime()
    { 
        // This always returns false.
        return false;
    }
    //从新商城里提出来要几朵花
    public int GetBigBagFlower()
    {
        if (OVal.mall != null)
        {
            for (int i = 0; i < OVal.mall.ShopItemList.Count; i++)
            {
                DMall.ShopItem item = OVal.mall.ShopItemList[i];
                // The first item with type 3 and ItemState 1 gives the price. With no mall, or no
                // such item, FlowerLockLimit is used.
                if (item.type == 3 && item.ItemState == 1)
                {
                    return item.itemPrice;
                }
            }
        }
        return FlowerLockLimit;
    }

    //新铃铛 获取限免时间回调   新接口  下一关弹出 获得的时间
    public void NewTimeCallBack(string info, int error)
    {

        Debug.Log("==========NewTimeCallBack==========" + info + " " + error);
        if (error == 1)
        {
            LeftTime = initTime = 0;
        }
        else
        {
            try
            {
                Hashtable result = MiniJsonExtensions.hashtableFromJson(info);
                string status = result["status"].ToString();
                if (status == "1")
                {
                    // When data is empty, LeftTime and initTime keep their previous values, as in
                    // OldTimeCallBack.
                    string data = result["data"].ToString();
                    if (data != string.Empty)
                    {
                        Hashtable resultList = result["data"] as Hashtable;
                        long expire_time = Convert.ToInt32(resultList["expire_time"]);
                        string md5 = resultList["md5"].ToString();
                        Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxx" + md5);
                        if (md5.Equals(GetMd5(expire_time)))
                        {
                            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
                            LeftTime = initTime = (int)expire_time;
                        }
                        else
                        {
                            LeftTime = initTime = 0;
                        }
                    }
                }
                else
                {
                    Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx" + status);
                    LeftTime = initTime = 0;

                    if (isTest)
                    {
                        LeftTime = initTime = 660;

                    }
                }
            }
            catch
            {
                LeftTime = initTime = 0;
                if (isTest)
                {
                    LeftTime = initTime = 660;
                }
            }
        }

        SetLeftTime(LeftTime);
        if (callBack != null)
        {
            callBack();
            callBack = null;
        }
    }

    /// <summary>
    /// The expected value is a two-step MD5: first over the expire_time digits followed by gindex,
    /// then over uid followed by that first hex digest. A server time is accepted only when its md5
    /// field equals this.
    /// </summary>
    public string GetMd5(long expire_time)
    {
        string time=string.Empty+expire_time+OVal.gindex.ToString();

        string zenero = EncryptFile.MDFiveEncryptNormal(time, System.Text.Encoding.UTF8);

        time = OVal.uid + zenero;

        string result = EncryptFile.MDFiveEncryptNormal(time, System.Text.Encoding.UTF8);

        return result;
    }
}
