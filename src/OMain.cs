/*
 * Runs the game's whole life cycle as one Unity component. A JSON start string from the host app
 * fills the shared OVal settings and chooses the storage paths. Game.bin, the resource index,
 * fonts, mall data and cloud state are then loaded, either in one call (NewDmain) or spread over
 * several frames (CreateDMain). When loading ends, isCanUpdate and isStart let Update run input,
 * the loading screen and then the current scene each frame. Cloud requests are signed by native
 * MD5 calls whose results are gathered in s_MDFiveString. Single-request flags (is_Message,
 * IsHttp, IsTimeHttp, IsMallHttp) keep requests of the same kind from overlapping, and EndGame
 * tears the shared state down so StartGame can run again.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections;
using System;
using System.IO;
using System.Text;
using XUPorterJSON;
using Assets.A.Module.Cloud;
using Assets.A;
using Assets;

public class OMain : MonoBehaviour
{
    public int ver, pos;
    /// <summary>
    /// Frame count and time from the previous SampleFps call. Each sample measures the frames and
    /// seconds since these were stored.
    /// </summary>
    private static float lastTime;
    private static int lastFrameCount;

    /// <summary>
    /// Set to true only when a loader has finished, and cleared by EndGame. Update handles input,
    /// quit requests and scene updates only while it is true.
    /// </summary>
    private bool isStart;
    /// <summary>
    /// Static; true from StartGameByJson until a loader finishes. SceneUpdate feeds bitmap font
    /// batches to UFont only while it is false.
    /// </summary>
    private static bool isInit;
    /// <summary>
    /// The loading screen. SceneUpdate updates it until Finish reports true and then disposes it,
    /// and RotatePic spins its picture each frame meanwhile.
    /// </summary>
    private NewSFL sfl;
    /// <summary>
    /// Set only as the last step of NewDmain and CreateDMain. Until then Update returns at once, so
    /// not even TimeService is ticked.
    /// </summary>
    private bool isCanUpdate = false;
    public OReadData read;

    /// <summary>
    /// RotatePic moves curProgress up by one each frame until it reaches stageProgress, which
    /// CreateDMain raises to 20, 40 and 60 as its stages finish. GetCurProgress exposes the
    /// smoothed value.
    /// </summary>
    int curProgress;//当前进度
    int stageProgress;//当前的阶段进度

    /// <summary>
    /// These entry points bind to symbols linked into the native app through "__Internal". Calling
    /// one whose symbol is not linked throws, which is why SendGameStateToIOS catches exceptions.
    /// </summary>
    [DllImport("__Internal",EntryPoint="iOSPauseUnity")]
    private static extern void iOSPauseUnity();
    [DllImport("__Internal",EntryPoint="UnityFirstStartSendToIOS")]
    private static extern void UnityFirstStartSendToIOS();
    [DllImport("__Internal",EntryPoint="IOSGetUnityCurrentGameState")]
    public static extern void IOSGetUnityCurrentGameState(string state);
    /// <summary>
    /// WaitMDFiveSendMessage calls this twice per request and expects each hash to come back
    /// through md5Success.
    /// </summary>
    [DllImport("__Internal",EntryPoint="U3DToiOSMD5String")]
    public static extern void U3DToiOSMD5String(string s_Str);
	[DllImport("__Internal",EntryPoint="U3DToiOSExceptionString")]
    public static extern void U3DToiOSExceptionString(string str);
	//向iOS发送充值信号   提示资讯
	[DllImport("__Internal",EntryPoint="UnityToiOSCallPay")]
	public static extern void UnityToiOSCallPay (string flower);
	//设置游戏显示字体和标题
	[DllImport("__Internal",EntryPoint="ChangeWithFont")]
	public static extern void ChangeWithFont(string type);
    //提示备注   提示资源
    [DllImport("__Internal",EntryPoint="UnityToiOSCallResTip")]
	public static extern void UnityToiOSCallResTip();
    //刷新广告位
    [DllImport("__Internal", EntryPoint = "UnityToiOSAD")]
    public static extern void UnityToiOSAD();

    /// <summary>
    /// Frames left to wait after OVal.isEnd before unused assets are unloaded. Starting at 2,
    /// Update decrements it to 1 and then 0, and unloads on the third frame while resetting it to
    /// 2.
    /// </summary>
    int endTimer = 2;

    /// <summary>
    /// Native MD5 results, each followed by a comma. After two results the text looks like "a,b,",
    /// and Split(',') gives three parts, the last one empty.
    /// </summary>
    public string s_MDFiveString = string.Empty;
    /// <summary>
    /// "0" or "1", set only by CountLimitFree. CountGetList, GetPost, GetExData and WriteCloudFile
    /// read it to choose between normal and limited-free data.
    /// </summary>
    private string s_Limit = string.Empty;
    /// <summary>
    /// While a WWWGetRequest download runs this is false, and further calls are dropped, not
    /// queued. Their callbacks never fire.
    /// </summary>
    bool IsHttp = true;
    /// <summary>
    /// Shared by every WWWGetHttp call. It drops by one on each completed attempt and goes back to
    /// 3 only on success.
    /// </summary>
    int retryCount = 3;
    /// <summary>
    /// Address of the server time request made by GetServerTime.
    /// </summary>
    string url = "https://www.calranor.com/api/newClient?action=get_server_time&uid=1&token=1";
    /// <summary>
    /// Like IsHttp, but for GetServertime and ShopGetFlowers. Calls made while a request is still
    /// running are ignored.
    /// </summary>
    bool IsTimeHttp = true;
    bool IsMallHttp = true;
    /// <summary>
    /// GetServerTime stores its request here, and GetServerTimeMethod reads the reply text from
    /// this field, not from a parameter. ShopHttp also assigns it.
    /// </summary>
    WWW www;

    public OMain() { }

    //以下是从全局任何地方调用该类中函数的代码
    private static OMain instance = null;
    /// <summary>
    /// Start stores the scene component in instance. Callers before Start get an object built with
    /// new instead.
    /// </summary>
    public static OMain GetInstance()
    {
        if (instance == null)
        {
            instance = new OMain();
        }
        return instance;
    }

    /// <summary>
    /// Sends the state string to the native side. If the call throws, the message is printed and
    /// written to the log file, and the caller is not interrupted.
    /// </summary>
    void SendGameStateToIOS(string state)
    {
        try
        {
            IOSGetUnityCurrentGameState(state);
        }
        catch (Exception e)
        {
            OVal.print(e.Message);
            LogUtils.GetInstance().WriteLog(e.Message);
        }
    }
	private void Awake()
	{
        // Subscribing in Awake catches errors raised during Start and loading as well. OnDestroy
        // removes the handler.
        Application.logMessageReceived += LogCallBack;
     }
		

    public void LogCallBack(string condition, string message, LogType type)
    {
        // Only exceptions and errors are written to the log file; warnings and plain logs are
        // ignored.
        if (type == LogType.Exception || type == LogType.Error)
        {
            string logStr = "logString : " + condition + " stackTrace : " + message;

            LogUtils.GetInstance().WriteLog(logStr);

            // Encoding to UTF-8 and decoding back returns the same text, except that unpaired
            // surrogate characters become replacement characters.
            string str = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(logStr));
            Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxx" + str);
        }
    }

	//充值成功回调
	public void SendPayStatus(string status)
    {
        // status is the number of flowers bought, as a decimal string. For "60", both the start
        // count and the current count grow by 60 and the start count is saved. "0" only sets
        // isPayOrAwarding. Text that is not a number makes Convert.ToInt32 throw.
        OVal.isPaying = false;
        if (!status.Equals("0"))
        {
            OVal.startOwnFlowerNum += Convert.ToInt32(status);
            OVal.curentOwnFlowerNum += Convert.ToInt32(status);
			// The saved value is the start count, not the current count.
			OVal.system.flower.SaveData(OVal.startOwnFlowerNum);
			if (OVal.scene is SMall) {
				SMall mall = OVal.scene as SMall;
				mall.SetLocalFlower(OVal.curentOwnFlowerNum);
			}
            // English uses the "recharge_en" panel and other languages use "recharge". If the
            // panel is missing, the method returns after the flowers have already been added and
            // saved.
            if (LocalLang.curLang != LangType.EN)
            {
                Transform reChargeTransform = GameObject.Find("Canvas").transform.Find("recharge");
                if (reChargeTransform == null)
                    return;
                Recharge recarge = reChargeTransform.GetComponent<Recharge>();
                recarge.Hide();
            }
            else
            {
                Transform reChargeTransform = GameObject.Find("Canvas").transform.Find("recharge_en");
                if (reChargeTransform == null)
                    return;
                Recharge recarge = reChargeTransform.GetComponent<Recharge>();
                recarge.Hide();
            }
        }
        else
        {
            OVal.isPayOrAwarding = true;
        }
    }

    /// <summary>
    /// Passes straight to SendPayStatus, so both names are handled the same way.
    /// </summary>
    public void userPayOverForUnity(string st)
    {
        SendPayStatus(st);
    }

    /// <summary>
    /// Credits flowers like SendPayStatus does, but leaves isPaying and the recharge panel alone.
    /// "0" does nothing here.
    /// </summary>
    public void AddFailFlowers(string status) {
        if (!status.Equals("0"))
        {
            OVal.startOwnFlowerNum += Convert.ToInt32(status);
            OVal.curentOwnFlowerNum += Convert.ToInt32(status);
            OVal.system.flower.SaveData(OVal.startOwnFlowerNum);
            if (OVal.scene is SMall)
            {
                SMall mall = OVal.scene as SMall;
                mall.SetLocalFlower(OVal.curentOwnFlowerNum);
            }
        }
    }

	/// <summary>
	/// Makes this component the shared instance. Only the iPhone player gets its frame-rate cap
	/// here; the loaders set it on the first load for every platform.
	/// </summary>
	void Start () 
	{
		instance = this;
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			Application.targetFrameRate = OVal.FPS;
		}
    }

		/// <summary>
		/// Feeds a fixed start JSON to StartGame. isNewBox "box" selects the normal-game path, and
		/// since it has no android_rootpath key, the paths use whatever androidRootPath already
		/// holds.
		/// </summary>
		public void StartByHand()
		{
			string startData ="{\"flowerNum\":2700,\"uid\":\"10000001\",\"isOrgVip\":\"Vip\",\"gameHeight\":\"960\",\"version\":\"1_1.30.001.0405\",\"gameWidth\":\"540\",\"api_base_rpg\":\"https://www.calranor.com/api/client\",\"fontType\":-1,\"token\":\"YOUR_TOKEN\",\"isFlowerPath\":\"path\",\"isFirst\":\"first\",\"isNewBox\":\"box\",\"gindex\":\"848654\",\"guid\":\"YOUR_GUID\",\"api_base_c\":\"https://c.calranor.com/cloud/v1/index/\"}";
			StartGame(startData);
		}

	void Update () 
	{
        if (!isCanUpdate)
            return;

        if (isStart)
		{
			// InputProcess gets isSkipFrame by reference, so input handling may change which
			// frames update the scene.
			OInput.InputProcess(ref isSkipFrame);

			// A quit request is handled before the scene updates. EndGame tears everything down
			// and the return skips the rest of this frame, including the TimeService tick.
			if (OVal.isQuit)
			{
				OVal.isQuit = false;
				EndGame();
				return;
			}

			// Normally the scene updates on every other frame; below 30 measured FPS it updates on
			// every frame. At 60 FPS, about 30 scene updates run per second; at 25 FPS, all 25
			// run.
			if(!isSkipFrame || OVal.GameFPS < 30)
			{
				SceneUpdate();
			}
			// The flag flips every frame, whether or not the scene updated.
			isSkipFrame = !isSkipFrame;
		}

        // EndGame sets isEnd. Unloading waits for the endTimer countdown, so it happens a few
        // frames after teardown, not inside it.
        if (OVal.isEnd)
        {
            //调用卸载无引用资源
            if (endTimer == 0)         
            {
                endTimer = 2;
                Resources.UnloadUnusedAssets();
                OVal.isEnd = false;
            }
            else
                endTimer--;
        }

        // Runs every frame once isCanUpdate is true, even while isStart is false after EndGame.
        TimeService.Instance.TimeUpdate();
	}

	//是否跳帧
	bool isSkipFrame = false;

	/// <summary>
	/// Has two phases. While the loading screen is unfinished, only it and the font batches are
	/// updated. After that it runs the scene, audio, canvas fade and the animated image list.
	/// </summary>
	void SceneUpdate()
	{
        if (sfl != null && !sfl.Finish())
        {
            if (!UFont.BitmapFontReady && !isInit)
            {
                UFont.ProcessNextFonts(35);
            }
            sfl.update();
        }
        else
        {
            // Runs once, on the first frame after loading finishes: the loading screen is dropped,
            // SStart becomes the scene and Android is told about the ad and the load result. The
            // return means SStart gets its first update on the next call. EndGame resets
            // is_despose_loading.
            if (!is_despose_loading)
            {
                is_despose_loading = true;
                sfl.dispose();
                sfl = null;
                OVal.scene = new SStart();
                UnityToAndroidADTip();
                UnityToAndroidLoadSuccessTip();
                return;
            }
            if (OVal.scene != null)
            {
                OVal.scene.update();
                // The flag is cleared right after the capture coroutine starts, so each request
                // gives one screenshot.
                if (OVal.bOpenCapturePic)
                {                    
                    StartCoroutine(DSaveFile.CaptureScreenshot(
                        new Rect(0, 0, Screen.width, Screen.height)));
                    OVal.bOpenCapturePic = false;
                }
            }

            OAudio.Update();

            if (UCanvas.isFade)
            {
                UCanvas.FadeUpdate();
            }

            /*选择全局图片对象处理*/
            if (OVal.UpdatePicList != null && OVal.UpdatePicList.Count > 0)
            {
                // Walking backwards lets finished entries be removed without skipping the next
                // one. While bIsNeedPicPause is true, every entry is skipped and none is removed.
                for (int iCountUpdatePic = OVal.UpdatePicList.Count - 1; iCountUpdatePic >= 0; iCountUpdatePic--)
                {
                    if (OVal.bIsNeedPicPause)
                    {
                        continue;
                    }
                    if (OVal.UpdatePicList[iCountUpdatePic].isFade)
                        OVal.UpdatePicList[iCountUpdatePic].UpdateFade();
                    if (OVal.UpdatePicList[iCountUpdatePic].isMove)
                        OVal.UpdatePicList[iCountUpdatePic].UpdateMove();
                    if (OVal.UpdatePicList[iCountUpdatePic].isZoom)
                        OVal.UpdatePicList[iCountUpdatePic].UpdateZoom();
                    if (OVal.UpdatePicList[iCountUpdatePic].isDynamic)
                        OVal.UpdatePicList[iCountUpdatePic].UpdateAnimalis();
                    if (OVal.UpdatePicList[iCountUpdatePic].isRotation)
                        OVal.UpdatePicList[iCountUpdatePic].UpdateRotate();

                    // An image leaves the list only once all five animation flags are false, that
                    // is, after its last fade, move, zoom, frame animation or rotation has ended.
                    if (!OVal.UpdatePicList[iCountUpdatePic].isFade &&
                        !OVal.UpdatePicList[iCountUpdatePic].isMove &&
                        !OVal.UpdatePicList[iCountUpdatePic].isZoom &&
                        !OVal.UpdatePicList[iCountUpdatePic].isDynamic &&
                        !OVal.UpdatePicList[iCountUpdatePic].isRotation)
                    {
                        OVal.UpdatePicList.Remove(OVal.UpdatePicList[iCountUpdatePic]);
                    }
                    else
                    { }
                }
            }
        }
    }

    /// <summary>
    /// Starts a full-screen capture coroutine in DSaveFile. Unlike the OVal.bOpenCapturePic path,
    /// it is called directly.
    /// </summary>
    public void ScreenShot()
    {
        StartCoroutine(DSaveFile.CaptureCloudScreenShot(new Rect(0, 0, Screen.width, Screen.height)));
    }

    public void makerTopixelRatio()
    {
        // 1 / 54 gives about 0.0185 as the conversion ratio stored for OVal.RatioMatch.
        float tempWidth = 54f;
        OVal.glTopixelRatio = 1.0f / tempWidth;
    }

    public void makerZoomRatio()
    {
        // 540 / 1000 gives 0.54.
        OVal.glZoomRatio = 540f / 1000f;
    }

    IEnumerator GameFPSRunner()
    {
        // Waits one frame, then samples FPS once per second forever. The loaders start this only
        // on the first load, so only one runs.
        yield return 0;
        while (true)
        {
            OMain.SampleFps();
            yield return new WaitForSeconds(1);
        }
    }
    public static void SampleFps()
    {
        // Average FPS since the last sample. For example, 58 frames in 1.0 s gives 58 and FpsRadio
        // 0.967, while 75 frames is capped to 60 and FpsRadio 1.0. The first call measures from
        // startup, because both stored values begin at zero.
        int frames = Time.frameCount;
        float now = Time.time;
        OVal.GameFPS = (int)((frames - lastFrameCount) / (now - lastTime));
        if (OVal.GameFPS >= 60)
            OVal.GameFPS = 60;
        OVal.FpsRadio = OVal.GameFPS / 60.0f;

        lastTime = now;
        lastFrameCount = frames;
    }

	//判断当前系统获取游戏路径
	void SetAllPath(string gameIndex, string userId) {
        // Both branches use Android layouts. A normal game (isNewBox "box") uses a folder per game
        // under androidRootPath; any other start uses files packed inside the application archive.
        if (OVal.isNormalGame)
        {
            SetAndroidPath(gameIndex, userId);
        }
        else
        {
            SetDuLiBaoPathAndroid(gameIndex, userId);
        }
	}

    //点糖存储路径
	public void SetDianTangPath(string gameIndex, string userId){
		// Puts every file under persistentDataPath/<gameIndex>. saveFilePath is the sibling folder
		// "<gameIndex>+savebackup/"; for gameIndex "12" that is ".../12+savebackup/".
		OVal.cloudJsonPath = Application.persistentDataPath + "/" + gameIndex + "/"+ userId +".json";
		OVal.cloudNormalEXJsonPath = Application.persistentDataPath + "/" + gameIndex + "/"+ userId +"normalex.json";
		OVal.cloudFreeEXJsonPath = Application.persistentDataPath + "/" + gameIndex + "/"+ userId +"freeex.json";
		OVal.localSaveJsonPath = Application.persistentDataPath + "/" + gameIndex + "/"+ userId +"freejson.json";
		OVal.dynamicPicPath = Application.persistentDataPath + "/" + gameIndex + "/"+ "graphic/";
		OVal.strGameBinFile = Application.persistentDataPath + "/" + gameIndex + "/"+ "Game.bin";
		OVal.ResourcesPath = Application.persistentDataPath + "/" + gameIndex +  "/"+ "Resources.oge";
		OVal.ExVarPath = Application.persistentDataPath + "/" + gameIndex+ "/huge.oge";
		OVal.bgmcgPath = Application.persistentDataPath + "/" + gameIndex +"/bgmcg.oge";
		OVal.iniPath = Application.persistentDataPath + "/" + gameIndex +"/Setting.ini";
		OVal.strIapPath = Application.persistentDataPath + "/" + gameIndex +"/iapitem.dll";
		OVal.strFontFilePath = Application.persistentDataPath + "/" + gameIndex +"/";
		OVal.saveFilePath = Application.persistentDataPath + "/" + gameIndex +"+savebackup/";
		
		OVal.logDirectort = Application.persistentDataPath + "/" + gameIndex;
		OVal.audioPath = gameIndex+ "/Audio/";
		OVal.curretItemPath =  Application.persistentDataPath + "/" + gameIndex+ "/item.oge";
		OVal.XML_PATH = Application.persistentDataPath + "/" + gameIndex+ "/Config.xml";
		OVal.userIDPath = Application.persistentDataPath + "/" + gameIndex+ "/userinfo.oge";
		OVal.varsExPath = Application.persistentDataPath + "/" + gameIndex+ "/varsEx.oge";
        OVal.loadFileStatusPath = Application.persistentDataPath + "/" + gameIndex + "/";
        OVal.ResourcesPathBase = Application.persistentDataPath + "/" + gameIndex + "/";
        OVal.logPath = Application.persistentDataPath + "/" + gameIndex + "/log.txt";
        OVal.MallPath = Application.persistentDataPath + "/" + gameIndex + "/mall.bin";
        OVal.OafsMapPath = Application.persistentDataPath + "/" + gameIndex + "/OafsMap.bin";
	}

    /// <summary>
    /// 单机包的路径
    /// </summary>
    /// <param name="gameIndex"></param>
    /// <param name="userId"></param>
    public void SetDuLiBaoPath(string gameIndex,string userId){
		// Read-only game files come from dataPath/Raw and writable files go straight under
		// persistentDataPath. The gameIndex and userId arguments play no part in any path.
		OVal.strGameBinFile = Application.dataPath + "/Raw/Game.bin";
		OVal.ResourcesPath = Application.dataPath + "/Raw/Resources.oge";
		OVal.ExVarPath =  Application.persistentDataPath+"/huge.oge";
		OVal.bgmcgPath = Application.persistentDataPath +"/bgmcg.oge";
		OVal.iniPath = Application.persistentDataPath+"/Setting.ini";
		OVal.strIapPath = Application.dataPath + "/Raw/iapitem.dll";
		OVal.strFontFilePath = Application.dataPath + "/Raw/" ;
		OVal.saveFilePath = Application.persistentDataPath+"/";
		OVal.flowerPath = Application.persistentDataPath+"/flower.oge";
        OVal.videoPath = Application.persistentDataPath + "/";
		OVal.XML_PATH = Application.persistentDataPath+"/Config.xml";
		OVal.varsExPath = Application.persistentDataPath+ "/varsEx.oge";
		OVal.logPath = Application.persistentDataPath+ "/log.txt";
		OVal.logDirectort = Application.persistentDataPath+"/";
        OVal.MallPath = Application.dataPath + "/Raw/mall.bin";
		OVal.userIDPath = Application.persistentDataPath+"/userinfo.oge";
		OVal.dynamicPicPath =  Application.persistentDataPath+"/graphic/";
        OVal.loadFileStatusPath = Application.persistentDataPath + "/";
        OVal.ResourcesPathBase = Application.persistentDataPath + "/";
        OVal.OafsMapPath =  Application.persistentDataPath+"/OafsMap.bin";
    }

	//单机Android包路径(读取对应路径的单机包内容)
	void SetAndroidPath(string gameIndex, string userId) {
		// androidRootPath is joined directly with gameIndex, so it must end with a separator. With
		// root "/r/" and gameIndex "12", Game.bin becomes "/r/12/Game.bin".
		OVal.userId = userId;

		OVal.cloudJsonPath = OVal.androidRootPath + gameIndex + "/"+ userId +".json";
		OVal.cloudNormalEXJsonPath = OVal.androidRootPath + gameIndex + "/"+ userId +"normalex.json";
		OVal.cloudFreeEXJsonPath = OVal.androidRootPath + gameIndex + "/"+ userId +"freeex.json";
		OVal.localSaveJsonPath = OVal.androidRootPath + gameIndex + "/"+ userId +"freejson.json";
		OVal.dynamicPicPath = OVal.androidRootPath + gameIndex + "/"+ "graphic/";
		OVal.strGameBinFile = OVal.androidRootPath + gameIndex + "/"+ "Game.bin";
		OVal.ResourcesPath = OVal.androidRootPath + gameIndex +  "/"+ "Resources.oge";
		OVal.ExVarPath = OVal.androidRootPath + gameIndex+ "/huge.oge";
		OVal.bgmcgPath = OVal.androidRootPath + gameIndex +"/bgmcg.oge";
		OVal.iniPath = OVal.androidRootPath+ gameIndex +"/Setting.ini";
		OVal.strIapPath = OVal.androidRootPath + gameIndex +"/iapitem.dll";
		OVal.strFontFilePath = OVal.androidRootPath + gameIndex +"/";
		// Non-free users save into the game folder itself, for example "/r/12"; free users get a
		// subfolder per user, for example "/r/12/7". StartGameByJson assigns isFreeUser from
		// isOrgVip only after its last SetAllPath call, so this check sees the value set before
		// that point.
		if (!OVal.isFreeUser){
	        OVal.saveFilePath = OVal.androidRootPath + gameIndex;
        }
        else {
	        OVal.saveFilePath = OVal.androidRootPath + gameIndex+"/"+userId;   
        }
		
        OVal.logDirectort = OVal.androidRootPath + gameIndex;
		OVal.audioPath = gameIndex + "/Audio/";
		OVal.XML_PATH = OVal.androidRootPath + gameIndex + "/Config.xml";
		OVal.userIDPath = OVal.androidRootPath + gameIndex + "/userinfo.oge";
		OVal.varsExPath = OVal.androidRootPath + gameIndex + "/varsEx.oge";
        OVal.loadFileStatusPath = OVal.androidRootPath + gameIndex + "/";
        OVal.ResourcesPathBase = OVal.androidRootPath + gameIndex + "/";
        OVal.logPath = OVal.androidRootPath + gameIndex + "/log.txt";
        OVal.OafsMapPath = OVal.androidRootPath + gameIndex + "/OafsMap.bin";
        OVal.MallPath = OVal.androidRootPath + gameIndex + "/mall.bin";
	}

	/// <summary>
	/// 读取02中的单机包内容
	/// </summary>
	/// <param name="gameIndex">Game index.</param>
	/// <param name="userId">User identifier.</param>
	public void SetDuLiBaoPathAndroid(string gameIndex,string userId){
		OVal.strGameBinFile =  Application.dataPath+ "!/assets/Game.bin";
        OVal.ResourcesPath = OVal.androidResourcePath;
        Debug.Log("Resource的路径是" + OVal.ResourcesPath);
        Debug.Log("Game.bin的路径是" + OVal.strGameBinFile);
        OVal.ExVarPath = OVal.androidRootPath + "/huge.oge";
        OVal.bgmcgPath = OVal.androidRootPath + "/bgmcg.oge";
        OVal.iniPath = OVal.androidRootPath + "/Setting.ini";
        OVal.strIapPath =  Application.dataPath+"/assets/iapitem.dll";
		OVal.strFontFilePath = Application.dataPath + "!/assets/" ;
        OVal.saveFilePath = OVal.androidRootPath + "/";
        OVal.flowerPath = OVal.androidRootPath + "/flower.oge";
		OVal.videoPath = OVal.androidRootPath + "/";
        OVal.XML_PATH = OVal.androidRootPath + "/Config.xml";
        OVal.varsExPath = OVal.androidRootPath + "/varsEx.oge";
        OVal.logPath = OVal.androidRootPath + "/log.txt";
        OVal.logDirectort = OVal.androidRootPath + "/";
        OVal.userIDPath = OVal.androidRootPath + "/userinfo.oge";
		OVal.dynamicPicPath =  Application.dataPath+"!/assets/";
        OVal.loadFileStatusPath = OVal.androidRootPath + "/";
        OVal.ResourcesPathBase = OVal.androidRootPath + "/";
        OVal.OafsMapPath = Application.dataPath + "!/assets/OafsMap.bin";
        OVal.MallPath = Application.dataPath + "!/assets/mall.bin";
    Debug.Log("3333"+ OVal.OafsMapPath);
    }
   
	public void  md5Success(string s_Str)
	{
		// Each native hash result is appended with a trailing comma. WaitMDFiveSendMessage counts
		// the parts to know when both hashes have arrived.
		s_MDFiveString += s_Str  + ",";
		Debug.Log(s_MDFiveString);
	}
	//c# to java 解析广告
	public void UnityToAndroidADTip()
	{
        // androidObj is set only in StartGameByJson, so these Android calls need a started game.
        androidObj.Call("UnityToAndRoidAD");
	}
	//c# to java  花朵提示
	public void UnityToAndroidShareTip(string num)
	{
        androidObj.Call("UnityToAndRoidShare",num);
	}
	//c# to java 游戏开始进度条开始 LoadStart
	public void UnityToAndroidLoadStartTip()
	{
        androidObj.Call("UnityToAndroidLoadStart");
	}
	//c# to java 游戏开始进度条结束请求广告  LoadSuccess
	public void UnityToAndroidLoadSuccessTip()
	{
        androidObj.Call("UnityToAndroidLoadSuccess");
	}

    AndroidJavaObject androidObj;

	public void ClearMDFiveString()
	{
		s_MDFiveString = string.Empty;
	}

	public string GetMDFiveString()
	{
		return s_MDFiveString;
	}
 
	public void SendMessage(string post_Type, int i_Index = 1)
	{
		// The slot index is stored even when another request is running. A cloud_save that arrives
		// while busy still changes the slot used later by the running request's GetPost.
		if (post_Type == "cloud_save")
		{
			i_PointIndex = i_Index;
		}

		// Only one signed request runs at a time. While one is running, ex loads and saves are
		// retried after 0.3 s through OperationCloud, at most one pending of each kind, and any
		// other type is dropped with a log line.
		if (!is_Message)
		{
			if (post_Type == "cloud_save")
			{
				// A snapshot of the current frame is taken now. GetPost serializes this snapshot
				// later, after the MD5 round trip.
				saveCurrentFrame = DSaveFile.GetCurrentFrameInfo();
                // With no queued unsent slots, the save screen closes right away, before the
                // upload is sent.
                if (!OperationCloud.GetInstance().HaveCloudDataUnAdd)
				{
					if (OVal.scene is SFile)
					{
						SFile file = OVal.scene as SFile;
						file.SaveBackClose();
					}
				}
			}
			StartCoroutine(WaitMDFiveSendMessage(post_Type));
			// StartCoroutine runs the coroutine up to its first yield before returning. The first
			// hash has already been requested when is_Message becomes true.
			is_Message = true;
		}
		else
		{
			if (post_Type == "cloud_load_ex" && !isWaitLoadEx)
			{
				StartCoroutine(WaitSendLoadEx(post_Type));
				isWaitLoadEx = true;
			}
			if (post_Type == "cloud_save_ex" && !isWaitSaveEx)
			{
                StartCoroutine(WaitSendSaveEx(post_Type));
                //延时0.3秒，防止Ex的强制存储
				isWaitSaveEx = true;
			}

			Debug.Log("当前正在进行消息操作！" + post_Type);
		}
	}

    /// <summary>
    /// Each flag allows one pending delayed ex request; its coroutine clears the flag after it
    /// hands the work to OperationCloud.
    /// </summary>
    private bool isWaitSaveEx = false;
    private bool isWaitLoadEx = false;

	IEnumerator WaitSendLoadEx(string post_Type)
	{
		yield return new WaitForSeconds (0.3f);
		Assets.A.Module.Cloud.OperationCloud.GetInstance().DownLoadSaveExInfo();
        isWaitLoadEx = false;
	}

	IEnumerator WaitSendSaveEx(string post_Type)
	{ 
		yield return new WaitForSeconds (0.3f);
		Assets.A.Module.Cloud.OperationCloud.GetInstance().UpLoadSaveExInfo();
        isWaitSaveEx = false;
	}

	bool is_Message = false;
	bool is_despose_loading = false;
    private Coroutine createDMain;
	int i_PointIndex = 1;
	FrameInfo saveCurrentFrame;

	/// <summary>
	/// Mds.
	/// 接收Unity传输的字符串生成的md5字符串
	/// </summary>
	/// <param name="post_Type">提交类型.</param>
	IEnumerator WaitMDFiveSendMessage(string post_Type)
	{
		// Clearing first means only this request's two hash results are counted by the wait below.
		ClearMDFiveString();
        string Mark_Url = OperationCloud.urlBase + post_Type + "?";
        string Mark_CheckUrl = CombinationCheckUrl(post_Type);

		List<string> list_Get = CountGetList(post_Type);
		string s_Trans = string.Empty;
		// The hashed value is the timestamp item with its "ts=" prefix removed. A plain list has
		// five items ending in ts; a list with varsType has six, and ts is second to last. For
		// example, "ts=12345" becomes "12345".
		if (list_Get.Count <= 5)
		{
			s_Trans = list_Get[list_Get.Count - 1].Remove(0, 3);
		}
		else
		{
			s_Trans = list_Get[list_Get.Count - 2].Remove(0, 3);
		}
        U3DToiOSMD5String(s_Trans);

		Debug.Log("Md5");
		yield return new WaitForSeconds(0.1f);
		//第二个Md5
		string Mark_GetList = CombinationUrl(list_Get);
		string Mark_Sign = string.Empty;
		string Mark_Trans = string.Empty;


		// The second hash input is every query item joined by "&", with a fixed constant appended.
		// This is the same text CountSign builds for its reference sign.
		for (int i = 0; i < list_Get.Count; i++)
		{
			Mark_Trans += list_Get[i];
			if (i < list_Get.Count - 1)
				Mark_Trans += "&";
		}
		Mark_Trans += "YOUR_SIGN_SALT";
		U3DToiOSMD5String(Mark_Trans);
		// The loop below has no time limit. Until both results arrive, is_Message stays true and
		// SendMessage accepts only the delayed ex requests.
		Debug.Log("Md5");
		//等两个 md5 都回来
		while (s_MDFiveString.Split(',').Length < 3) yield return null;

		string[] s_MDFiveArray = s_MDFiveString.Split(',');

		// The first result is taken to be the timestamp hash, so the native side must answer in
		// order. Characters 1 to 3 (a hash starting "a1b2…" gives "1b2") become {"r":"1b2"}, which
		// is Base64-encoded and then URL-escaped for the auth field.
		string Mark_Auth = s_MDFiveArray[0];
		string jsonAuth = s_MDFiveArray[0].Substring(1, 3);
		Debug.Log("Auth-------------" + jsonAuth);

		Dictionary<string, string> jsonObject = new Dictionary<string, string>();
		jsonObject.Add("r", jsonAuth);
		jsonAuth = MiniJSON.jsonEncode(jsonObject);
		Debug.Log("Auth-------------" + jsonAuth);
		Mark_Auth = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonAuth));
		Mark_Auth = WWW.EscapeURL(Mark_Auth);

		// The second result becomes the sign query item appended to the URL.
		Mark_Sign = "sign=" + s_MDFiveArray[1];
		Mark_Url = Mark_Url + Mark_GetList + "&" + Mark_Sign;

		Dictionary<string, string> dic_PostList = GetPost(post_Type, Mark_Auth, i_PointIndex);

		Debug.Log("Auth-------------" + Mark_Auth);
		// p tells SendCloudMessage the request kind: 10 for cloud_flag or any unknown type, 11
		// save, 12 load, 13 save_ex, 14 load_ex, 15 cloud_down_tex.
		int p = 10;
		switch (post_Type)
		{
			case "cloud_down_tex":
				p = 15;
				break;
			case "cloud_flag":
				p = 10;
				break;
			case "cloud_load":
				p = 12;
				break;
			/////备份存档/////
			case "cloud_save":
				p = 11;
				break;
			//////
			case "cloud_load_ex":
				p = 14;
				break;
			//////备份EX/////
			case "cloud_save_ex":
				p = 13;
				break;
		}
        
		SendCloudMessage.SendToServer(p, Mark_Url, dic_PostList);
		// The busy flag is cleared as soon as the request is handed over, without waiting for the
		// server's reply.
		is_Message = false;

		ClearMDFiveString();
    }

    string CombinationCheckUrl(string post_Type)
    {
        // Always starts with uid; every type except cloud_flag adds guid, content and varsEx. For
        // cloud_flag with uid "7" the result is "uid=7".
        List<string> cc_get = new List<string>();
        string mark_get = string.Empty;

        cc_get.Add("uid=" + OVal.userId);

        if(post_Type!="cloud_flag"){
        cc_get.Add("guid=" + OVal.guid);
        cc_get.Add("content=iPhone");
        cc_get.Add("varsEx=iPhone");
        }

        for (int i = 0; i < cc_get.Count; i++)
        {
            mark_get += cc_get[i];
            if (i < cc_get.Count - 1)
                mark_get += "&";
        }

        return mark_get;
    }
    //充值提供API
    public void SendFlower(int flower=1)
    {
        // In a normal game on an SCUI scene this sets the interpreter's IsEnd. In test mode it
        // also gives 5 flowers through OrgMenuGetFlower, which replaces uflowerNum and does not
        // add to it.
        Debug.Log("xxxxxxxxxxxxxxxxxxxxxxSendFlower" + flower);

		if (OVal.isNormalGame && OVal.scene is SCUI) {
            OVal.logic.IsEnd = true;
		}
		else
        {
            
        }
        if (OFreeLimit.isTest)
        {
            OrgMenuGetFlower("5");
		}
    }

	List<string> CountGetList(string post_Type = "")
	{
		// Item order matters. WaitMDFiveSendMessage finds the timestamp by position, and the sign
		// hashes the items in this order. CountLimitFree refreshes s_Limit before the varsType
		// choice below.
		List<string> mark_get = new List<string>();
		mark_get.Add("client_type=" + 1);
        mark_get.Add("cur_ver=" + OVal.version);
		mark_get.Add("gindex=" + OVal.gindex);
		CountLimitFree();
		mark_get.Add("token=" + OVal.token);

		long unixTime = FunctionTools.DateTimeToUnixTime(System.DateTime.Now);

		string Mark_UnixTime = "ts=" + unixTime;
		mark_get.Add(Mark_UnixTime);
		if (post_Type == "cloud_load_ex" || post_Type == "cloud_save_ex")
		{
			// With limit "0", ex loads ask for "normal" unless OperationCloud.isLoadFreeEx is set,
			// and ex saves always ask for "normal". With limit "1", both ask for "limitfree".
			if (s_Limit.Equals("0"))
			{
				if (post_Type == "cloud_load_ex")
				{
					if (!OperationCloud.GetInstance().isLoadFreeEx)
						mark_get.Add("varsType=normal");
					else
						mark_get.Add("varsType=limitfree");
				}
				else
				{
					mark_get.Add("varsType=normal");
				}
			}
			else
				mark_get.Add("varsType=limitfree");
		}

		return mark_get;
	}

	Dictionary<string, string> GetPost(string post_Type, string Mark_Auth, int i_Index = 1)
	{
		Dictionary<string, string> mark_post = new Dictionary<string, string>();

		// Every request carries auth, uid, guid and gindex; the switch adds fields for each type.
		mark_post.Add("auth", Mark_Auth);
		mark_post.Add("uid", OVal.userId);
		mark_post.Add("guid", OVal.guid);
		mark_post.Add("gindex", OVal.gindex);
		switch (post_Type)
		{
			case "cloud_load":
				break;
			/////备份存档/////
			case "cloud_save":
				// For a manual save with no free-load slot pending, the snapshot is serialized
				// under a 1-based key and parsed back into LocalClouds at the 0-based index. With
				// i_Index 2, the key is "3" and LocalClouds[2] is replaced.
				if (!OperationCloud.GetInstance().CloudAutoSave)
				{
                    if (OperationCloud.GetInstance().FreeLoadSaveIndex == -1)
					{
						saveCurrentFrame.index = i_Index + 1;
						OperationFrame operation = new OperationFrame();
						string allCloudDate = operation.ParaseFrameInfo(saveCurrentFrame, i_Index + 1);
						Debug.Log(allCloudDate);
						mark_post.Add("content", allCloudDate);
						Hashtable hashTable = MiniJsonExtensions.hashtableFromJson(allCloudDate);

						Hashtable table = hashTable[(i_Index + 1).ToString()] as Hashtable;

						FrameInfo info = operation.DeParseFrameInfo(i_Index + 1, table);
                        OperationCloud.GetInstance().JustSaveIndex = i_Index;
                        OperationCloud.GetInstance().LocalClouds[i_Index] = info;
					}
					else
					{
                        // When a free-load slot is pending, every other limited-free slot becomes
                        // normal, has 1000 added to its numeric SaveTime and is queued. The
                        // pending slot itself is queued unchanged. A SaveTime that is not a number
                        // makes long.Parse throw.
                        object[] clouds = OperationCloud.GetInstance().LocalClouds;
						if (clouds != null)
						{
							for (int i = 0; i < clouds.Length; i++)
							{
                                FrameInfo mark = (FrameInfo)OperationCloud.GetInstance().LocalClouds[i];
								if (mark != null)
								{
                                    if (i != OperationCloud.GetInstance().FreeLoadSaveIndex)
									{

										if (mark.Header.IsFreeLimit)
										{
											mark.Header.IsFreeLimit = false;
											mark.Header.SaveTime = (long.Parse(mark.Header.SaveTime) + 1000).ToString();
                                            OperationCloud.GetInstance().CloudUnAddArray.Add(i);
										}
									}
									else {
                                        OperationCloud.GetInstance().CloudUnAddArray.Add(i);
									}
								}
							}
						}

						// Queued slots are sent as one JSON object keyed by 1-based slot number; a
						// queue of [0, 2] gives {"1":…,"3":…}. A non-empty queue turns on
						// HaveCloudDataUnAdd and CloudAutoSave, and the pending free-load index is
						// reset to -1.
						string _requestContent = "{";
                        List<int> CloudUnAddArray = OperationCloud.GetInstance().CloudUnAddArray;
						if (CloudUnAddArray.Count != 0)
						{
							OperationCloud.GetInstance().HaveCloudDataUnAdd = true;
							OperationCloud.GetInstance().CloudAutoSave = true;
						}
						for (int i = 0; i < CloudUnAddArray.Count; i++)
						{
							FrameInfo currentFrame = (FrameInfo)OperationCloud.GetInstance().LocalClouds[CloudUnAddArray[i]];

							OperationFrame parseOperation = new OperationFrame();
							string checkContent = parseOperation.ParaseNormalFrameInfo(currentFrame);

							_requestContent = _requestContent + '\"' + (CloudUnAddArray[i] + 1) + '\"' + ':' + checkContent;
							if (i < CloudUnAddArray.Count - 1)
								_requestContent += ',';
						}
						_requestContent += '}';
						mark_post.Add("content", _requestContent);
                        OperationCloud.GetInstance().FreeLoadSaveIndex = -1;
					}
				}else {
					// During auto-save, the queued slots are only sent again; no new slot is
					// added.
					string _requestContent = "{";
                    List<int> CloudUnAddArray = OperationCloud.GetInstance().CloudUnAddArray;
					for (int i = 0; i < CloudUnAddArray.Count; i++)
					{
                        FrameInfo currentFrame = (FrameInfo)OperationCloud.GetInstance().LocalClouds[CloudUnAddArray[i]];

						OperationFrame parseOperation = new OperationFrame();
						string checkContent = parseOperation.ParaseNormalFrameInfo(currentFrame);

						_requestContent = _requestContent + '\"' + (CloudUnAddArray[i] + 1) + '\"' + ':' + checkContent;
						if (i < CloudUnAddArray.Count - 1)
							_requestContent += ',';
					}
					_requestContent += '}';
					mark_post.Add("content", _requestContent);
				}
				break;
			/////
			case "cloud_load_ex":
				CountLimitFree();
				// With limit "1", the request asks for "limitfree" if the free ex download
				// succeeded or its step is still 0, and for "normal" otherwise. The limitfree
				// field carries s_Limit either way.
				if (s_Limit.Equals("0"))
				{
                    if (!OperationCloud.GetInstance().isLoadFreeEx)
						mark_post.Add("varsType", "normal");
					else
						mark_post.Add("varsType", "limitfree");
                }else if (OperationCloud.GetInstance().FreeDownExISOk)
                {
                    mark_post.Add("varsType", "limitfree");
                }else if (OperationCloud.GetInstance().FreeDownStep == 0)
                {
                    mark_post.Add("varsType", "limitfree");
                }else
                {
					mark_post.Add("varsType", "normal");
                }
                mark_post.Add("limitfree", s_Limit);
				break;
			/////备份EX/////
			case "cloud_save_ex":
				CountLimitFree();
				// The ex text is stored in OperationCloud.ExString and in the local normal or
				// limited EX copy, chosen by s_Limit. The posted varsEx value keeps its "varsEx="
				// prefix.
				string s_Ex = GetExData();
				string s_Var = "varsEx=" + s_Ex;
                OperationCloud.GetInstance().ExString = s_Ex;
				mark_post.Add("varsEx", s_Var);
				if (post_Type == "cloud_save_ex")
				{
					if (s_Limit.Equals("0"))
					{
						mark_post.Add("varsType", "normal");
                        OperationCloud.GetInstance().SaveLocalEX(s_Ex, true);
					}
					else
					{
						mark_post.Add("varsType", "limitfree");
                        OperationCloud.GetInstance().SaveLocalEX(s_Ex, false);
					}
					mark_post.Add("limitfree", s_Limit);
				}
				break;
			/////
			case "cloud_flag":
				break;
		}
		return mark_post;
	}


	public string GetExData()
	{
		// Adds tagged fields to the variable dump. For example, "data" becomes
		// "data#time=12345#limit=0#new=true#platform=IPhone".
		CountLimitFree();
		string s_Ex = OVal.system.varsEx.SaveCloudExdata();
		string sTimestamp = FunctionTools.DateTimeToUnixTimeTen(System.DateTime.Now).ToString();
		s_Ex = s_Ex + "#time=" + sTimestamp;

		s_Ex = s_Ex + "#limit=" + s_Limit;
		s_Ex += "#new=true";
		s_Ex += "#platform=IPhone";
		return s_Ex;
	}

	public string CountLimitFree()
	{
        // isOpenLock takes priority: with both flags set the result is "0". Only time-limited-free
        // without the lock gives "1".
        if (OperationCloud.GetInstance().isOpenLock)
		{
			s_Limit = "0";
        }else  if (OperationCloud.GetInstance().isTimeLimitFree)
		{
			s_Limit = "1";
		} else
		{
			s_Limit = "0";
		}
		return s_Limit;
	}

	/// <summary>
	/// Combinations the URL.
	/// 为了拼接出完整的URL
	/// </summary>
	/// <returns>The URL.</returns>
	/// <param name="list_frameInfo">List frame info.</param>
	string CombinationUrl(List<string> list_frameInfo)
	{
		string mark_get = string.Empty;
		// Joins the items with "&" and no trailing separator; an empty list gives an empty string.
		for (int i = 0; i < list_frameInfo.Count; i++)
		{
			mark_get += list_frameInfo[i];
			if (i < list_frameInfo.Count - 1)
				mark_get += "&";
		}

		return mark_get;
	}

    //<-注意！！此段Sign生存是在Android/iOS的MD5原生插件内进行，此处代码只用做参考！！->
	string CountSign(List<string> Mark_UrlClipArray)
	{
		// Builds the same joined text plus constant as the second native hash, hashes it in
		// managed code and prefixes "sign=". It is not called from this class.
		string Mark_SignClip = string.Empty;
		string mark_url = string.Empty;
		for (int i = 0; i < Mark_UrlClipArray.Count; i++)
		{
			mark_url += Mark_UrlClipArray[i];
			if (i < Mark_UrlClipArray.Count - 1)
			{
				mark_url += "&";
			}
		}
		mark_url += "YOUR_SIGN_SALT";
		Mark_SignClip = EncryptFile.MDFiveEncryptNormal(mark_url);

		Debug.Log(Mark_SignClip);
		return "sign=" + Mark_SignClip;
	}
    //<-注意！！此段Auth生存是在Android/iOS的MD5原生插件内进行，此处代码只用做参考！！->
	string CountAuth(string Mark_UnixTime)
	{
		// Strips "ts=", hashes the digits, keeps characters 1 to 3 and wraps them as {"r":…} in
		// Base64 and URL escaping, matching the native auth steps. On an exception, the value
		// reached so far is returned, usually the bare digits.
		string Mark_AuthClip = Mark_UnixTime.Remove(0, 3);
		try
		{
			string md5 = EncryptFile.MDFiveEncryptNormal(Mark_AuthClip, System.Text.Encoding.UTF8);
			string str = md5.Substring(1, 3);

			Dictionary<string, string> tempHashAuthTable = new Dictionary<string, string>();
			tempHashAuthTable.Add("r", str);
			string jsonAuth = MiniJSON.jsonEncode(tempHashAuthTable);
			Mark_AuthClip = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(jsonAuth));
			Mark_AuthClip = WWW.EscapeURL(Mark_AuthClip);
		} catch
		{
			Debug.Log("Exception");
		}
		return Mark_AuthClip;
	}


	//------开始执行游戏入口方法-----------
	public void StartGame(string gameIndex){
		// The string parameter holds the whole start JSON, not a game index; it is passed
		// unchanged through StartGame2 to StartGameByJson.
		StartGame2(gameIndex);
	}

	/// <summary>
	/// Starts the game2.
	/// 开始游戏部分理清逻辑，用JSON解析，方便传参，便于ios与sk通信
	/// </summary>
	/// <param name="gameIndex">Game index.</param>
	void StartGame2(string gameIndex){
		StartGameByJson (gameIndex);
	}

	//------开始执行游戏main函数-----------

	/// <summary>
	/// Starts the game2.
	/// 开始游戏部分理清逻辑，用JSON解析，方便传参，便于ios与sk通信
	/// </summary>
	/// <param name="gameIndex">Game index.</param>
	void StartGameByJson(string gameIndex){
        
        // Every UnityToAndroid call and NewDmain's read of Game.bin go through the activity stored
        // here.
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); //指定使用UnityPlayer命名空间下的UnityPlayer类
        androidObj = ajc.GetStatic<AndroidJavaObject>("currentActivity"); //获取当前Activity   //获取当前acticity的方法(2)
		isInit = true;
		OVal.isEnd = false;
		OVal.isFirstLoadData = true;

        // If parsing gives null, none of the settings below are applied, yet the loading screen
        // and a loader still start with the OVal values already present.
        Hashtable startJson = MiniJsonExtensions.hashtableFromJson(gameIndex);
		if (startJson != null)
		{
            if (startJson.ContainsKey("isNewBox"))
			{
                // Only "box" makes a normal game, which uses SetAndroidPath and the synchronous
                // NewDmain. Anything else uses the archive layout and the CreateDMain coroutine.
                OVal.isNormalGame = startJson["isNewBox"].ToString().Equals("box");
			}
			if (startJson.ContainsKey("uid"))
			{
				OVal.uid = startJson["uid"].ToString();
			}

			if (startJson.ContainsKey("guid"))
			{
				OVal.guid = startJson["guid"].ToString();
			}
            // Only the value "0" turns off Unity's logger; other values, or no key, leave it as it
            // was.
            if (startJson.ContainsKey("isLogOpen") && startJson["isLogOpen"].ToString() == "0")
            {
                Debug.logger.logEnabled = false;
            }

			// Every path field set here is set again by the later SetAllPath call, which runs
			// after android_rootpath is read, so the later call decides the final paths.
			SetAllPath(OVal.guid, OVal.uid);
			int fontType = -1;
			if (startJson.ContainsKey("fontType"))
			{
				// fontType stays -1 when the key is missing. Any other value also adds the
				// ReplayText prefab further down.
				fontType = Convert.ToInt32(startJson["fontType"].ToString());
			}
            if (!OVal.isNormalGame)
            {
                // These settings apply only outside normal games. fontType 0 selects CN, 1 selects
                // TW, 2 selects EN, and anything else (including a missing key) selects NONE, for
                // both the current and previous language.
                if (startJson.ContainsKey("flowerNum"))
                {
                    OVal.startOwnFlowerNum = Convert.ToInt32(startJson["flowerNum"].ToString());
                }
                if (startJson.ContainsKey("haveOrgMenu"))
                {
                    OVal.haveOrgMenu = Convert.ToInt32(startJson["haveOrgMenu"].ToString());
                }
                if (startJson.ContainsKey("haveJianFanMenu"))
                {
                    OVal.haveJianFanMenu = Convert.ToInt32(startJson["haveJianFanMenu"].ToString());
                }
                if (startJson.ContainsKey("price"))
                {
                    OVal.price = startJson["price"].ToString();
                }

                if (fontType == 1)
                {
                    LangType curLangtype = LangType.TW;
                    LocalLang.curLang = curLangtype;
                    LocalLang.preLang = curLangtype;
                }
                else if (fontType == 0)
                {
                    LangType curLangtype = LangType.CN;
                    LocalLang.curLang = curLangtype;
                    LocalLang.preLang = curLangtype;


                }
                else if (fontType == 2)
                {
                    LangType curLangtype = LangType.EN;
                    LocalLang.curLang = curLangtype;
                    LocalLang.preLang = curLangtype;
                }
                else
                {
                    LangType curLangtype = LangType.NONE;
                    LocalLang.curLang = curLangtype;
                    LocalLang.preLang = curLangtype;
                }
            }
            else
            {
                if (startJson.ContainsKey("flowerNum"))
                {
                    // A normal game takes flowerNum only while uflowerNum is not positive, so a
                    // count already given, for example by OrgStartGameGetFlower, is kept.
                    if (OVal.uflowerNum <= 0)
                        OVal.uflowerNum = Convert.ToInt32(startJson["flowerNum"].ToString());
                }
            }
			if (startJson.ContainsKey("isFlowerPath"))
			{
				// Only the exact value "path" sets isDianTangGame.
				OVal.isDianTangGame = startJson["isFlowerPath"].ToString().Equals("path");
            }

				if (startJson.ContainsKey("uid"))
				{
					OVal.userId = startJson["uid"].ToString();
				}

				if (startJson.ContainsKey("version"))
				{
					OVal.version = startJson["version"].ToString();
				}

				if(startJson.ContainsKey("gameWidth")){
					OVal.iosToUnityGameWidth = Convert.ToInt32(startJson["gameWidth"].ToString());
				}

				if(startJson.ContainsKey("gameHeight")){
					OVal.iosToUnityGameHeight = Convert.ToInt32(startJson["gameHeight"].ToString());
				}

				// A missing token or gindex becomes an empty string, so later query strings carry
				// "token=" or "gindex=" with no value.
				if (startJson.ContainsKey("token"))
				{
					OVal.token = startJson["token"].ToString();
				} else
				{
					OVal.token = string.Empty;
				}

				if (startJson.ContainsKey("gindex"))
				{
					OVal.gindex = startJson["gindex"].ToString();
				} else
				{
					OVal.gindex = string.Empty;
				}

			// The Android root and resource paths are read before the second SetAllPath call so
			// that call uses them.
			if (startJson.ContainsKey("android_rootpath"))
			{
				OVal.androidRootPath = startJson["android_rootpath"].ToString();
			}
            if (startJson.ContainsKey("android_resource_path"))
            {
                OVal.androidResourcePath = startJson["android_resource_path"].ToString();
            }

		    SetAllPath(OVal.gindex,OVal.userId);

			// "Vip" makes a free user, which turns on cloud features and copies files through
			// OVal.FileCopy. Any other value or a missing key turns cloud features off.
			if (startJson.ContainsKey("isOrgVip"))
			{
				OVal.isFreeUser = startJson["isOrgVip"].ToString().Equals("Vip");
			} else
			{
				OVal.isFreeUser = false;
			}
			if (startJson.ContainsKey("api_base_rpg"))
			{
				OVal.wwwUrl = startJson["api_base_rpg"].ToString();
			}
			if (startJson.ContainsKey("api_base_c"))
			{
				OVal.cUrl = startJson["api_base_c"].ToString();
			}

            if (!OVal.isFreeUser)
            {
                LogUtils.GetInstance().WriteLog("&&&&&&&&&&是游客");
                OVal.CloseCloud = true;
            }
            else
            {
                LogUtils.GetInstance().WriteLog("&&&&&&&&&&不是游客");
                OVal.CloseCloud = false;
                if (OVal.CloseCloud==false)
                {
                    OVal.FileCopy();
                }
            }

            // Only exact matches of "Release", "Test" and "Debug" change the environment; other
            // text keeps the previous value before SetBaseUrl.
            if (startJson.ContainsKey("environment"))
			{
                OVal.print(startJson["environment"].ToString());
                string test = startJson["environment"].ToString();
				if (test.Equals("Release"))
				{
					OVal.environment = _environment.Release;
                }
                if (test.Equals("Test"))
                {
                    OVal.environment = _environment.Test;
                }
                if (test.Equals("Debug"))
                {
                    OVal.environment = _environment.Debug;
                }
			}
			SetBaseUrl();
            OVal.print("uflowerNum = "+OVal.uflowerNum+"  isDianTang"+OVal.isDianTangGame);
            LogUtils.GetInstance().WriteLog("uflowerNum = "+OVal.uflowerNum+"  isDianTang"+OVal.isDianTangGame);
            LogUtils.GetInstance().WriteLog("userId = " + OVal.userId + " version = " + OVal.version);
            LogUtils.GetInstance().WriteLog("guid = " + OVal.guid);
            LogUtils.GetInstance().WriteLog("gameindex的所有值是： " + OVal.gindex);
			OVal.print ("gameindex的所有值是： " + OVal.gindex);
            
			OVal.print (">>> OMain : Start 1. 创建 DMain ————————————————————————");
            LogUtils.GetInstance().WriteLog(">>> OMain : Start 1. 创建 DMain ————————————————————————");
            GameObject UIObject;
            UCanvas.UIAwake();
            // The replay text prefab is added only when fontType was given in the start JSON.
            if (fontType != -1)
            {
                UIObject = Instantiate(Resources.Load("Prefab/ReplayText")) as GameObject;
                UIObject.transform.SetParent(UCanvas.viewContent.transform);
                UIObject.transform.localPosition = Vector3.zero;
                UIObject.transform.localScale = Vector3.one;
            }
		}

		Debug.Log("start");
		// Android is told that loading has started before the loading screen exists.
		UnityToAndroidLoadStartTip();
		Debug.Log("hahaha");
		sfl = new NewSFL();
        if (OVal.isNormalGame)
		{
			NewDmain();
		}
		else if (createDMain == null)
		{
			// A normal game loads synchronously in this call. Otherwise the coroutine starts only
			// if none is recorded; StopAllYield clears the record so a later start can load again.
			createDMain = StartCoroutine(CreateDMain());
		}
		
        StartCoroutine(RotatePic());
	}

    IEnumerator RotatePic()
    {
        // Ends when the loading screen finishes or is dropped. With stageProgress 20 and
        // curProgress 0, the bar reaches 20 after 20 frames. NewDmain never changes stageProgress,
        // so on that path the value does not move.
        while (sfl != null && !sfl.Finish())
        {
            sfl.RotatePic();
            if (curProgress < stageProgress)
            {
                curProgress++;
            }
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    public int GetCurProgress()
    {
        return curProgress;
    }

    void SetBaseUrl(){
        // Maps the environment to one of three base hosts. Any other value falls back to the
        // Release host.
        switch (OVal.environment)
        {
            case _environment.Release:
                OVal.BaseUrl = "https://www.calranor.com";
                break;
            case _environment.Debug:
                OVal.BaseUrl = "https://debug-www.calranor.com";
                break;
            case _environment.Test:
                OVal.BaseUrl = "https://test-www.calranor.com";
                break;
            default:
                OVal.BaseUrl = "https://www.calranor.com";
                break;
        }
    }

    public void OrgStartGameGetFlower(string flowerNum){
        // A value of 0 or less is ignored. A positive value fills uflowerNum only when it is still
        // 0 or less: "30" with uflowerNum 0 gives 30, while uflowerNum 10 stays 10. Text that is
        // not a number throws.
        int flowerCount = Convert.ToInt32(flowerNum);
        if (flowerCount <= 0){
            return;
        }
        if (OVal.uflowerNum <= 0)
            OVal.uflowerNum = flowerCount;
    }
	private void NewDmain()
	{
        // Loads everything in one call. Game.bin comes through the Java asset reader and the
        // resource index from the file system. Any exception in this block is logged and returns
        // early, leaving isStart and isCanUpdate false so Update stays idle.
        OVal.data = new DMain();
		OVal.print(">>> DMain：1. 加载Game.bin游戏配置文件 <" + OVal.strGameBinFile + ">, \n读取文件头，创建DHeader");
		LogUtils.GetInstance().WriteLog(">>> DMain：1. 加载Game.bin游戏配置文件 <" + OVal.strGameBinFile + ">, \n读取文件头，创建DHeader");
        try
		{
                OVal.print("OVal.strGameBinFile: "+OVal.strGameBinFile);
                byte[] binData = androidObj.Call<byte[]>("getDataFromAsset", OVal.strGameBinFile);
                read = new OReadData(binData);

				string magic = read.ReadMs();
				// A wrong file tag also returns quietly, with the same idle result as an
				// exception.
				if(magic != "ORGDAT"){
					return;
				}
				OVal.data.header = new DHeader(read);
				OVal.data.GWidth =OVal.data.header.GWidth;
				OVal.data.GHeight = OVal.data.header.GHeight;

			OVal.print(">>> DMain：2. 加载Resources.org游戏资源文件 <" + OVal.ResourcesPath + ">");
			LogUtils.GetInstance().WriteLog(">>> DMain：2. 加载Resources.org游戏资源文件 <" + OVal.ResourcesPath + ">");
			// The resource file begins with two ints, the entry count and the index size. A second
			// reader takes exactly the index block from offset 8.
			OVal.read = new OReadData(OVal.ResourcesPath, 0, 8);
			int iResourceNum = OVal.read.ReadInt();

			OVal.print(">>> DMain：iResourceNum = " + iResourceNum);
			LogUtils.GetInstance().WriteLog(">>> DMain：iResourceNum = " + iResourceNum);

			int iIndexSize = OVal.read.ReadInt();
			OVal.print(">>> DMain：iIndexSize = " + iIndexSize);
			LogUtils.GetInstance().WriteLog(">>> DMain：iIndexSize = " + iIndexSize);

			OVal.read = new OReadData(OVal.ResourcesPath, 8, iIndexSize);

			OVal.hashResources = new Hashtable();
			for (int i = 0; i < iResourceNum; i++)
			{
				// Names are lowercased before they become keys. Two names differing only in case
				// make Hashtable.Add throw, which ends the load through the catch below.
				string strFileName = OVal.read.ReadString().ToLower();
				int[] iIndex = new int[3];
				iIndex[0] = OVal.read.ReadInt();
				iIndex[1] = OVal.read.ReadInt();
				OVal.hashResources.Add(strFileName, iIndex);
				// The array is stored by reference, so setting the third slot after Add still
				// changes the stored entry to -1.
				iIndex[2] = -1;
			}

            OVal.data.GetUpdateFiles();
            OVal.data.LoadUpdateFiles(OVal.data.updateFiles);


            // The stream stays open in OVal for later resource reads and is not closed in this
            // method.
            OVal.fileResources = new FileStream(OVal.ResourcesPath, FileMode.Open, FileAccess.Read, FileShare.Read);

			OVal.print(">>> DMain : 3 创建 DSystem");
			LogUtils.GetInstance().WriteLog(">>> DMain : 3 创建 DSystem");
			// Reading goes on from where DHeader stopped in Game.bin. DSystem, one skipped int,
			// the project name and the stories must follow in exactly this order.
			OVal.data.system = new DSystem(read);
			read.ReadInt();
			OVal.data.ProjectName = read.ReadString();
			int story_num = read.ReadInt();
			OVal.print(">>> DMain : 4. 创建 DStory, Story Num = " + story_num);
			OVal.data.Stories = new DStory[story_num];
			for (int i = 0; i < story_num; i++)
			{
				// Each story is a length-prefixed block. Only its name and id are read here, and
				// the raw block is stored by id; a repeated id keeps the first block. The Stories
				// array is sized but left empty.
				int stotyLeanth = read.ReadInt();
				byte[] StotyByte = read.ReadByte(stotyLeanth);
				OReadData mark = new OReadData(StotyByte);
				string name = mark.ReadString();

				int id = mark.ReadInt();
				if (!OVal.data.StoriesInfo.ContainsKey(id))
				{
					OVal.data.StoriesInfo.Add(id, StotyByte);
				}
			}
			OVal.print(">>> DMain : 5 获取付费项目信息");
			LogUtils.GetInstance().WriteLog(">>> DMain : 5 获取付费项目信息");
			OVal.GetPayItemInfo();
			////第五版////
			if (OVal.DataVersion >= 104)
			{
				OVal.print(">>> DMain : 6 获取悬浮组件信息");
				LogUtils.GetInstance().WriteLog(">>> DMain : 6 获取悬浮组件信息");

				// Data versions below 104 have no floating-button section, so this read is skipped
				// for them.
				int floatNum = read.ReadInt();
				OVal.data.flaotButtonDatas = new DFloatButtonData[floatNum];
				for (int i = 0; i < floatNum; i++)
				{
					OVal.data.flaotButtonDatas[i] = new DFloatButtonData(read);
				}
			}
			read = null;
		} catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
			return;
		}
        	
		
		OVal.print(">>> OMain : Start 2. 分辨率适配 ————————————————————————");
		LogUtils.GetInstance().WriteLog(">>> OMain : Start 2. 分辨率适配 ————————————————————————");
		// Both ratios must be set before RatioMatch reads them.
		makerTopixelRatio();
		makerZoomRatio();
		OVal.RatioMatch();
		OVal.print(">>> OMain : Start 3. 创建DGameSystem（系统参数控制类） ————————————————————————");
		LogUtils.GetInstance().WriteLog(">>> OMain : Start 3. 创建DGameSystem（系统参数控制类） ————————————————————————");

		try
		{
			// If DGameSystem throws, the error is only logged and OVal.system keeps its earlier
			// value.
			OVal.system = new DGameSystem();
		} catch (Exception e)
		{
			LogUtils.GetInstance().WriteLog("****************DGameSystem*******************");
			LogUtils.GetInstance().WriteLog(e.Message);
		}

		OVal.print(">>> OMain : Start 4. 创建图片管理集合  ————————————————————————");
		LogUtils.GetInstance().WriteLog(">>> OMain : Start 4. 创建图片管理集合  ————————————————————————");
		OVal.UpdatePicList = new List<ULayerImage>();
		OVal.print(">>> OMain : Start 5. UI唤醒与初始化  ————————————————————————");
		LogUtils.GetInstance().WriteLog(">>> OMain : Start 5. UI唤醒与初始化  ————————————————————————");
		OVal.print(">>> OMain : Start 6. 位图字体加载与字体初始化  ————————————————————————");
		LogUtils.GetInstance().WriteLog(">>> OMain : Start 6. 位图字体加载与字体初始化  ————————————————————————");
		try
		{
			UFont.loadXFIlist();
		} catch (Exception e)
		{
			LogUtils.GetInstance().WriteLog("****************weituziti*******************");
			LogUtils.GetInstance().WriteLog(e.Message);
		}

		OVal.print(">>> OMain : Start 7. 初始化Unity加载音频资源的控件  ————————————————————————");
		LogUtils.GetInstance().WriteLog(">>> OMain : Start 7. 初始化Unity加载音频资源的控件  ————————————————————————");
		// Audio sources are created only on the first load of the app's lifetime, because isFirst
		// is cleared below.
		if (OVal.isFirst)
		{
			OAudio.InitAudioSource();
		}
 		OVal.print(">>> OMain : Start 8. 创建加載遊戲界面  ————————————————————————");
		LogUtils.GetInstance().WriteLog(">>> OMain : Start 8. 创建加載遊戲界面  ————————————————————————");
		// A missing Config.xml marks the save data as old-format.
		OVal.IsOldSaveData = File.Exists(OVal.XML_PATH) ? false : true;

		OVal.print(">>> OMain : Start 10. SStart函数结束  ————————————————————————");
		LogUtils.GetInstance().WriteLog(">>> OMain : Start 10. SStart函数结束  ————————————————————————");

		// The first load sets the frame cap and starts the once-per-second FPS sampler; later
		// loads unload unused assets instead.
		if (OVal.isFirst)
		{
			Application.targetFrameRate = OVal.FPS;
			StartCoroutine(GameFPSRunner());
			OVal.isFirst = false;
		} else
		{
			Resources.UnloadUnusedAssets();
		}
		isStart = true;
		isInit = false;
        DSaveFile.LoadVarsEx();
        LogUtils.GetInstance().WriteLog("&&&&&&&&&&读取本地二周目成功");
        OVal.isFirstLoadData = false;

        GameExtension.Instance.GetGameExtension();
        // Mall data loads only if mall.bin exists; otherwise OVal.mall keeps its value, which is
        // null after EndGame.
        if (File.Exists(OVal.MallPath))
        {
            read = new OReadData(OVal.MallPath);
            OVal.mall = new DMall(read);
        }

        OFreeLimit.instance.GetFreeLeftTime();

        // Cloud state and the OAFS map come last, and isCanUpdate is set after them so Update
        // starts only on a fully loaded game. This path does not ask for the server time, unlike
        // CreateDMain.
        GetCloudData();
        MapOafs();
        isCanUpdate = true;
	}

    IEnumerator CreateDMain()
    {
        string tempPath = "jar:file://";
        yield return null;
        OVal.data = new DMain();
        OVal.print(">>> DMain：1. 加载Game.bin游戏配置文件 <" + OVal.strGameBinFile + ">, \n读取文件头，创建DHeader");
        LogUtils.GetInstance().WriteLog(">>> DMain：1. 加载Game.bin游戏配置文件 <" + OVal.strGameBinFile + ">, \n读取文件头，创建DHeader");
        Debug.Log("4444" + tempPath + OVal.strGameBinFile);
        WWW www = new WWW(tempPath + OVal.strGameBinFile);
        yield return www;
        if(www.error == null)
        {
            read = new OReadData(www.bytes);
        }else
        {
            Debug.LogError("Load GameBin Errror:"+ www.error);
            yield break;
        }
        string magic = read.ReadMs();
        if (magic != "ORGDAT")
        {
            yield break;
        }
        OVal.data.header = new DHeader(read);
        OVal.data.GWidth = OVal.data.header.GWidth;
        OVal.data.GHeight = OVal.data.header.GHeight;
        OVal.print(">>> DMain：2. 加载Resources.org游戏资源文件 <" + OVal.ResourcesPath + ">");
        LogUtils.GetInstance().WriteLog(">>> DMain：2. 加载Resources.org游戏资源文件 <" + OVal.ResourcesPath + ">");
        Debug.Log("5555" + "file://" + OVal.ResourcesPath);
        // The whole resource file is read into memory in OVal.ResBytes, not kept as a stream. The
        // two header ints are read first, which places the reader at the index entries.
        www = new WWW("file://"+OVal.ResourcesPath);
        yield return www;
        if (www.error == null)
        {
            OVal.ResBytes = www.bytes;
            OVal.read = new OReadData(OVal.ResBytes);
        }
        else
        {
            Debug.LogError("Load Resources.org Errror:" + www.error);
            yield break;
        }
        
        // Each stageProgress step lets RotatePic advance the bar toward it one unit per frame.
        stageProgress = 20;
        int iResourceNum = OVal.read.ReadInt();

        OVal.print(">>> DMain：iResourceNum = " + iResourceNum);
        LogUtils.GetInstance().WriteLog(">>> DMain：iResourceNum = " + iResourceNum);
        int iIndexSize = OVal.read.ReadInt();
        OVal.print(">>> DMain：iIndexSize = " + iIndexSize);
        LogUtils.GetInstance().WriteLog(">>> DMain：iIndexSize = " + iIndexSize);
        yield return null;

        OVal.hashResources = new Hashtable();
        for (int i = 0; i < iResourceNum; i++)
        {
            string strFileName = OVal.read.ReadString().ToLower();
            int[] iIndex = new int[3];
            iIndex[0] = OVal.read.ReadInt();
            iIndex[1] = OVal.read.ReadInt();
            OVal.hashResources.Add(strFileName, iIndex);
            iIndex[2] = -1;
        }
        OVal.data.GetUpdateFiles();
        yield return null;
        OVal.data.LoadUpdateFiles(OVal.data.updateFiles);

        yield return null;
        stageProgress = 40;
        OVal.print(">>> DMain : 3 创建 DSystem");
        LogUtils.GetInstance().WriteLog(">>> DMain : 3 创建 DSystem");
        OVal.data.system = new DSystem(read);
        // A DCharacter is read right after DSystem. NewDmain has no such read, so the two loaders
        // expect different Game.bin layouts from this point on.
        OVal.data.chatCharacter = new DCharacter(read);
        read.ReadInt();
        yield return null;
        OVal.data.ProjectName = read.ReadString();
        int story_num = read.ReadInt();

        OVal.print(">>> DMain : 4. 创建 DStory, Story Num = " + story_num);
        OVal.data.Stories = new DStory[story_num];

        for (int i = 0; i < story_num; i++)
        {
            int stotyLeanth = read.ReadInt();
            byte[] StotyByte = read.ReadByte(stotyLeanth);
            OReadData mark = new OReadData(StotyByte);
            string name = mark.ReadString();

            int id = mark.ReadInt();
            // No duplicate check here. A repeated story id makes Add throw, which ends the
            // coroutine before isCanUpdate is set.
            OVal.data.StoriesInfo.Add(id, StotyByte);
        }

        OVal.print(">>> DMain : 5 获取付费项目信息");
        LogUtils.GetInstance().WriteLog(">>> DMain : 5 获取付费项目信息");
        OVal.GetPayItemInfo();
        ////第五版////
        if (OVal.DataVersion >= 104)
        {
            OVal.print(">>> DMain : 6 获取悬浮组件信息");
            LogUtils.GetInstance().WriteLog(">>> DMain : 6 获取悬浮组件信息");
            int floatNum = read.ReadInt();
            OVal.data.flaotButtonDatas = new DFloatButtonData[floatNum];
            //此处卡顿
            yield return null;
            for (int i = 0; i < floatNum; i++)
            {
                OVal.data.flaotButtonDatas[i] = new DFloatButtonData(read);
            }
        }
        read = null;

        // A missing or failed OafsMap.bin leaves the dictionary empty. Otherwise each JSON key
        // maps to its value as text.
        OVal.OafsDic.Clear();
        Debug.Log("6666" + tempPath + OVal.OafsMapPath);
        www = new WWW(tempPath + OVal.OafsMapPath);
        yield return www;
        if (www.error == null)
        {
            read = new OReadData(www.bytes);
            string result = read.ReadString();
            Hashtable jsonFileMap = MiniJsonExtensions.hashtableFromJson(result);
            foreach (string key in jsonFileMap.Keys)
            {
                OVal.OafsDic.Add(key, jsonFileMap[key].ToString());
            }
        }
        // Cloud state is requested here only when cloud features are on.
        if (OVal.CloseCloud == false)
		{
            CloudStatic.Cloud_Is_Login = true;
			GetCloudState();
		}
        OVal.print(">>> OMain : Start 2. 分辨率适配 ————————————————————————");
        LogUtils.GetInstance().WriteLog(">>> OMain : Start 2. 分辨率适配 ————————————————————————");
        makerTopixelRatio();
        makerZoomRatio();
        OVal.RatioMatch();
        OVal.print(">>> OMain : Start 3. 创建DGameSystem（系统参数控制类） ————————————————————————");
        LogUtils.GetInstance().WriteLog(">>> OMain : Start 3. 创建DGameSystem（系统参数控制类） ————————————————————————");
        
        try
        {
            OVal.system = new DGameSystem();
        }
        catch (Exception e)
        {
            LogUtils.GetInstance().WriteLog("****************DGameSystem*******************");
            LogUtils.GetInstance().WriteLog(e.Message);
        }
        stageProgress = 60;
        OVal.print(">>> OMain : Start 4. 创建图片管理集合  ————————————————————————");
        LogUtils.GetInstance().WriteLog(">>> OMain : Start 4. 创建图片管理集合  ————————————————————————");
        OVal.UpdatePicList = new List<ULayerImage>();
        OVal.print(">>> OMain : Start 5. UI唤醒与初始化  ————————————————————————");
        LogUtils.GetInstance().WriteLog(">>> OMain : Start 5. UI唤醒与初始化  ————————————————————————");
        OVal.print(">>> OMain : Start 6. 位图字体加载与字体初始化  ————————————————————————");
        LogUtils.GetInstance().WriteLog(">>> OMain : Start 6. 位图字体加载与字体初始化  ————————————————————————");
        byte[] fontListByte = null;
        byte[] fontXfiByte = null;
        // A failed download passes null bytes to UFont, and any exception is only logged. The .xfi
        // name comes from what loadFontlist set up: font name "song" at size 24 gives
        // "song$24.xfi".
        string fontlistUrl = tempPath + OVal.strFontFilePath + "font.list";
        www = new WWW(fontlistUrl);
        yield return www;
        if (www.error == null)
        {
            fontListByte = www.bytes;
        }
        else
        {
            Debug.LogError("Load font.list Errror:" + www.error);
        }
        try
        {
            UFont.loadFontlist(fontListByte);
        }
        catch (Exception e)
        {
            LogUtils.GetInstance().WriteLog("****************weituziti*******************");
            LogUtils.GetInstance().WriteLog(e.Message);
        }

        string fontxfiUrl = tempPath + OVal.strFontFilePath + UFont.BitmapFontName + "$" + UFont.BitmapFontSize + ".xfi";
        www = new WWW(fontxfiUrl);
        yield return www;
        if (www.error == null)
        {
            fontXfiByte = www.bytes;
        }
        else
        {
            Debug.LogError("Load loadXFIlist2 Errror:" + www.error);
        }
        try
        {
            UFont.loadXFIlist(fontXfiByte);
        }
        catch (Exception e)
        {
            LogUtils.GetInstance().WriteLog("****************weituziti*******************");
            LogUtils.GetInstance().WriteLog(e.Message);
        }
        OVal.print(">>> OMain : Start 7. 初始化Unity加载音频资源的控件  ————————————————————————");
        LogUtils.GetInstance().WriteLog(">>> OMain : Start 7. 初始化Unity加载音频资源的控件  ————————————————————————");

        if (OVal.isFirst)
        {
            OAudio.InitAudioSource();
        }
        OVal.print(">>> OMain : Start 8. 创建加載遊戲界面  ————————————————————————");
        LogUtils.GetInstance().WriteLog(">>> OMain : Start 8. 创建加載遊戲界面  ————————————————————————");
        OVal.IsOldSaveData = File.Exists(OVal.XML_PATH) ? false : true;
        OVal.print(">>> OMain : Start 10. SStart函数结束  ————————————————————————");
        LogUtils.GetInstance().WriteLog(">>> OMain : Start 10. SStart函数结束  ————————————————————————");
        if (OVal.isFirst)
        {
            Application.targetFrameRate = OVal.FPS;
            StartCoroutine(GameFPSRunner());
            OVal.isFirst = false;
        }
        else
        {
            Resources.UnloadUnusedAssets();
        }
        isStart = true;
        isInit = false;
        DSaveFile.LoadVarsEx();
        LogUtils.GetInstance().WriteLog("&&&&&&&&&&读取本地二周目成功");
        OVal.isFirstLoadData = false;

        GameExtension.Instance.GetGameExtension();
        Debug.Log("7777" + tempPath + OVal.MallPath);
        // A failed mall download is logged and OVal.mall keeps its value.
        www = new WWW(tempPath + OVal.MallPath);
        yield return www;
        if (www.error == null)
        {
            read = new OReadData(www.bytes);
            OVal.mall = new DMall(read);
        }
        else 
        {
            Debug.LogError("Load mall.bin Errror:"+www.error);
        }

        // The server time request starts before isCanUpdate turns on Update.
        GetServertime();
        isCanUpdate = true;
	}

	public void UnityToiOSADTip()
	{
		if (OVal.isNormalGame)
			return;
	}

    public void StartAutoSaveEx()
	{
		// The loop starts only when cloud features are on. Each call starts its own chain, and
		// StopAllCoroutines ends every chain.
		if (OVal.CloseCloud == false)
			StartCoroutine(AutoSaveEx());
	}

	public void GetCloudState()
	{
        // The local EX is loaded before the cloud state check. The listener for notification 10 is
        // removed before it is added again, so repeated calls can replace one registration rather
        // than add another.
        OperationCloud.GetInstance().LoadLocalEX();
        OperationCloud.GetInstance().GetFlowers();
        OperationCloud.GetInstance().CheckCloudState();
		NotifySystem.RemoveListening(10, GetCloud);
		NotifySystem.Listening(10, GetCloud);
	}

	void GetCloud(object notify)
	{
        // Flowers are refreshed only when cloud use is on, shown by canCloud equal to 1.
        if (OperationCloud.GetInstance().canCloud == 1)
		{
            OperationCloud.GetInstance().GetFlowers();
		}
	}

	public void EndGame()
	{
		// Ex variables and cloud files are saved first, while OVal.system and OperationCloud still
		// hold data. Then coroutines stop and the scene, interpreter, canvas and data are
		// disposed. The flags reset at the end let the next StartGame run the full loading path
		// again.
		OVal.print("开始调用EndGame");
        
        DSaveFile.SaveIVarsEx();
		if (OVal.CloseCloud == false)
			WriteCloudFile();
        StopAllYield();
        OVal.lockItemid = -1;
		OVal.IsLockStory = false ;
        OVal.isEnd = true;

		OVal.scene.dispose();
		OVal.scene = null;
        OVal.logic.EndInterpreter();
        OVal.logic = null;

		OVal.canvas.Dispose();
		OVal.canvas = null;
        
        OVal.data.Dispose();
        OVal.data = null;

		if(OVal.uhplosetip != null)
		{
			OVal.uhplosetip.AutoDestroy();
			OVal.uhplosetip = null;
		}
        if (!OVal.CloseCloud)
		{
			OperationCloud.GetInstance().Dispose();
		}
        OVal.mall = null;
        OFreeLimit.instance.Clear();
        GlobleTime.instance.Clear();
		UFont.dispose();
		OAudio.AudioStop();
		OVal.print("游戏结束");
		isStart = false;
		is_Message = false;
		is_despose_loading = false ;
		// The time and WWW request guards are reset so the next session can send requests again.
		IsTimeHttp = true;
        IsHttp = true;
        OVal.uflowerNum = 0;
        OVal.isOpenSeverTime = false;

		OVal.print("call by self");
        // Assets are unloaded here, and Update's isEnd countdown unloads again a few frames later.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
	}

    public void OrgMenuClose()
    {
        OVal.isOrgClick = true;
    }

	IEnumerator AutoSaveEx()
	{
		// After each period, if the ex variables are unchanged but a free-load slot is pending,
		// that slot is uploaded. If they changed and no signed request is running, the ex data is
		// uploaded and the change markers are cleared. If they changed while busy, the next period
		// tries again.
		yield return new WaitForSeconds(OperationCloud.AutoSaveExTime);
		if (!OVal.system.varsEx.HaveChange)
		{
			if (OperationCloud.GetInstance().FreeLoadSaveIndex != -1)
			{
                OperationCloud.GetInstance().UpLoadSaveInfo(OperationCloud.GetInstance().FreeLoadSaveIndex);
			}
		}else if (!is_Message)
		{
			Debug.Log("自动存档");
            OperationCloud.GetInstance().UpLoadSaveExInfo();
			OVal.system.varsEx.HaveChange = false;
			OVal.system.varsEx.EXVarChangeCount = 0;
		}
		// The loop continues by starting a fresh coroutine, not by looping inside this one.
		StartCoroutine(AutoSaveEx());
	}

    public void StopAllYield()
    {
        // StopAllCoroutines also stops a running CreateDMain, RotatePic and AutoSaveEx. Clearing
        // createDMain lets StartGameByJson start a new loader later.
        StopAllCoroutines();
        if (!OVal.isNormalGame)
        {
            StopCoroutine(createDMain);
            if (createDMain != null)
            {
                createDMain = null;
            }
        }
    }

	/// <summary>
	/// Writes the cloud file.
	/// </summary>
	public void WriteCloudFile()
	{
		try
		{
			// Each slot uses the game cloud entry if present, otherwise the local one, serialized
			// with its 1-based index and ended with "&%@\n", followed by a comma list of the
			// indices. Slots 0 and 2 give "…&%@\n…&%@\n1,3". LocalClouds must be at least as long
			// as GameClouds.
			string content = string.Empty;
			List<string> frame_Array = new List<string>();
            List<object> gameClouds = OperationCloud.GetInstance().GameClouds;
            object[] normalClouds = OperationCloud.GetInstance().LocalClouds;

			if (gameClouds != null)
			{
				for (int i = 0; i < gameClouds.Count; i++)
				{
					if (gameClouds[i] != null)
					{
						int index = i + 1;
						frame_Array.Add(index.ToString());
						CloudSaveFile saveFile = new CloudSaveFile();
						content += saveFile.GetFrameInfo((FrameInfo)gameClouds[i], index) + "&%@\n";
					}else if (normalClouds[i] != null)
					{
						int index = i + 1;
						frame_Array.Add(index.ToString());
						CloudSaveFile saveFile = new CloudSaveFile();
						content += saveFile.GetFrameInfo((FrameInfo)normalClouds[i], index) + "&%@\n";
					}
				}
				string frame_Index = string.Empty;
				for (int i = 0; i < frame_Array.Count; i++)
				{
					frame_Index += frame_Array[i];
					if (i < frame_Array.Count - 1)
						frame_Index += ",";
				}
				content += frame_Index;
                CloudJsonFile.WriteCloundFile(content, 1);
			}


			string[] str_SaveFileArray = OperationCloud.GetInstance().LocalFreeLimitArray;
			string s_SaveFile = string.Empty;
			// Joins the limited-free entries with commas; an empty array writes an empty string.
			for (int i = 0; i < str_SaveFileArray.Length; i++)
			{
				if (i < str_SaveFileArray.Length - 1)
					s_SaveFile += str_SaveFileArray[i] + ",";

				else
					s_SaveFile += str_SaveFileArray[i];
			}
			CloudJsonFile.WriteSaveFile(s_SaveFile);

			// The ex data goes to the normal or limited file according to s_Limit. Any exception
			// above is logged, and the writes after it are skipped.
			CountLimitFree();
			string s_NormalEx = GetExData();
			if (s_Limit.Equals("0"))
			{
				CloudJsonFile.WriteCloundEXFile(s_NormalEx, true);
                OperationCloud.GetInstance().SaveLocalEX(s_NormalEx, true);
			}
			else
			{
				CloudJsonFile.WriteCloundEXFile(s_NormalEx, false);
				OperationCloud.GetInstance().SaveLocalEX(s_NormalEx, false);
			}
		} catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

    public void WWWGetRequest(string url, SHpLock.WWWCallBack callback, bool isdelay = false, bool retry = false)
	{
        Debug.Log("xxxxxxxxxxxxxxxxxxxx"+url);
		// A call made while a download runs is dropped, and its callback is never invoked.
		if (IsHttp)
		{
			
			StartCoroutine(WWWGetHttp(url, callback, isdelay, retry));
			IsHttp = false;
		}
	}

    IEnumerator WWWGetHttp(string url, SHpLock.WWWCallBack callback, bool isdelay, bool retry)
    {
        // isdelay waits 2 s before each attempt, retries included.
        if (isdelay)
        {
            yield return new WaitForSeconds(2);
        }
        WWW www = new WWW(url);

        yield return www;
        // IsHttp is cleared before the retry so the nested WWWGetRequest call is accepted.
        IsHttp = true;
        // Starting from 3, failed attempts leave 2, 1 and 0, each of which retries; the fourth
        // failure leaves -1 and reports the error. So there are four attempts at most, and the
        // callback gets code 1 with the error text or code 2 with the body.
        retryCount--;
        if (www.error != null)
        {
            if (retry && retryCount > -1)
            {
                WWWGetRequest(url, callback, isdelay, retry);
            }
            else
            {
                callback(www.error,1);
            }
        }
        else
        {
            callback(www.text,2);
            retryCount = 3;
        }
        www.Dispose();
    }
	public void GetCloudData()
	{
        // Cloud state is fetched only when cloud features are on. SHpLock's start URL is built in
        // every case.
        Debug.Log("xxxxxxxxxxxxxxxxGetCloudData");
		if (OVal.CloseCloud == false)
		{
            CloudStatic.Cloud_Is_Login = true;
			GetCloudState();
		}
		SHpLock.CreatInitUrl();
	}
    public void OrgMenuGetFlower(string flowerNum) {
        // The given count replaces uflowerNum and is not added to it. Text that is not a number
        // throws before any refresh.
        OVal.uflowerNum = Convert.ToInt32(flowerNum);
        if (!OVal.CloseCloud && OperationCloud.GetInstance ().canCloud == 1)
        {
            OperationCloud.GetInstance ().GetFlowers ();
        }
        OFreeLimit.instance.FreshFlower();
        if (OVal.scene is SMall)
        {
            SMall mall = OVal.scene as SMall;
            mall.UpdateFlower();
        }
    }

    public void OnDestroy(){
		// Cloud files and ex variables are saved when the component is destroyed, and the log
		// handler added in Awake is removed.
		if (OVal.CloseCloud == false)
		{
			WriteCloudFile();
		}
		DSaveFile.SaveIVarsEx();
		Application.logMessageReceived -= LogCallBack;
	}

    IEnumerator GetServerTime()
    {
        // The reply stays in the www field for GetServerTimeMethod. Any error, or a non-"1" status
        // there, marks TimeService with an error code.
        www = new WWW(url);
        yield return www;
        IsTimeHttp = true;
        if (www.error != null)
        {
			TimeService.Instance.SetErrorCode();
            
        }
        else
        {
			GetServerTimeMethod();
        }
    }
    public void GetServertime()
    {
        // Only one time request runs at a time; calls while one is running are ignored.
        if (IsTimeHttp)
        {
            StartCoroutine(GetServerTime());
            IsTimeHttp = false;
        }
    }
    void GetServerTimeMethod()
    {
        //{"status":1,"error":"正常请求"，"data":{"year"2016,"month":1,"week":1,"day":1,"hour":1,"minute":1,"second":1}}
		Hashtable tempTable = MiniJsonExtensions.hashtableFromJson(www.text);
        // tempTable must contain "status", and a successful reply also needs "data" with all eight
        // fields, including "timestramp". A missing key returns null from the Hashtable and throws
        // on ToString.
        string status = tempTable["status"].ToString();
        if (status.Equals("1"))
        {
			System.Collections.Hashtable TimeTable = tempTable["data"] as System.Collections.Hashtable;

			int year = System.Convert.ToInt32(TimeTable["year"].ToString());
			int month = System.Convert.ToInt32(TimeTable["month"].ToString());
			int day = System.Convert.ToInt32(TimeTable["day"].ToString());
			int week = System.Convert.ToInt32(TimeTable["week"].ToString());
			int hour = System.Convert.ToInt32(TimeTable["hour"].ToString());
			int minute = System.Convert.ToInt32(TimeTable["minute"].ToString());
			int second = System.Convert.ToInt32(TimeTable["second"].ToString());
			int timestramp = System.Convert.ToInt32(TimeTable["timestramp"].ToString());
			Debug.Log("==========="+year+"  "+month+" "+day+" "+week+" "+hour+" "+minute+ " "+second+ " "+ timestramp);
			TimeService.Instance.VerifyWithServer(year, month, day, hour, minute, second, timestramp);
        }
        else {
			TimeService.Instance.SetErrorCode();
        }
    }

    public void ShopGetFlowers(string url, SMall.MallCallBack callback)
    {
        // Only one shop request runs at a time. The callback gets code 1 with the error text or
        // code 2 with the body, and may be null.
        if (IsMallHttp)
        {
            StartCoroutine(ShopHttp(url, callback));
            IsMallHttp = false;
        }
    }

    IEnumerator ShopHttp(string url,SMall.MallCallBack callback)
    {
        www = new WWW(url);
        yield return www;
        IsMallHttp = true;
        if (callback != null)
        {
            if (www.error != null)
            {
                callback(www.error, 1);
            }
            else {
                callback(www.text, 2);
            }
        }
    }

    public void MapOafs()
    {
        // The old map is cleared first, so a missing OafsMap.bin leaves it empty. The file holds
        // one string of JSON whose values are copied as text.
        OVal.OafsDic.Clear();
        if (File.Exists(OVal.OafsMapPath))
        {
            OReadData read = new OReadData(OVal.OafsMapPath);
            string result = read.ReadString();
            Hashtable jsonFileMap = MiniJsonExtensions.hashtableFromJson(result);
            foreach (string key in jsonFileMap.Keys)
            {
                OVal.OafsDic.Add(key, jsonFileMap[key].ToString());
            }
        }
    }
    void OnApplicationPause(bool isPause)
    {
        // On resume, the server time is fetched again only if isOpenSeverTime is set; EndGame
        // clears that flag.
        if (!isPause)
        {
            if (OVal.isOpenSeverTime)
            {
                GetServertime();
            }
        }
    }
}
