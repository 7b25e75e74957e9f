/*
 * Runs the title screen as an SBase scene. Init registers it as OVal.scene and stops background
 * sound and voice. It then either shows a logo splash chosen by screen width or goes straight to
 * the title background and its menu buttons. update drives the sequence frame by frame through
 * waitFrames, toTitle and logEnd: the logo fades in, holds and fades out, and then the menu is
 * built. Each button maps by index to an action name, and DealSelect turns that name into a scene
 * change or, for Exit, a native iOS call.
 */
using System.Collections.Generic ;
using UnityEngine ;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.Runtime.InteropServices;


/// <summary>
/// 标题界面
/// </summary>
public class STitle : SBase
{
	//变量区域
	bool isRun ;
	/// <summary>
	/// toTitle and logEnd both become true when the logo fade-out begins. StartNormal resets only
	/// toTitle, so later updates reach fadeOutLogo, which does nothing once logEnd is set.
	/// </summary>
	bool toTitle;
	bool logEnd;
	int fadeFrames ;
	int waitFrames ;
	DTitle data ;
	UButton[] btns;
	List < GameObject > fadeList;
	string[] types;
	static Dictionary < string , int > db ;

	/// <summary>
	/// 游戏结束
	/// </summary>
	[DllImport("__Internal",EntryPoint="iOSAlertEndMes")]
	extern static private void iOSAlertEndMes();
	
	//函数区域
	public STitle(bool IsRun) : base(IsRun)
	{
		if (IsRun)
		{
			OVal.print(">>> STitle : 标题界面正在运行");
		}
    }
	public override void build(object o)
	{
		isRun = (bool)o;
	}
	public override void Init()
	{
		OVal.print(">>> STitle : 标题界面初始化");
		OVal.scene = this;
		OVal.canvas.Clear();
		data = OVal.data.system.Title;

		OAudio.StopBGS();
        OAudio.StopVoice();
        
		// The logo shows only for a running title with a named logo image, and its fades use 40
		// frames instead of 20.
		if (data.showLogo && data.logoImage.strName.Length>0 && isRun)
		{
			fadeFrames = 40 ;
			StartLogo();
		}
		else
		{
			fadeFrames = 20 ;
			StartNormal();
		}
	}
	private void StartLogo()
	{
		// Picks a splash image matching the reported width, with 1280x720 as the fallback for any
		// other value.
		if(OVal.iosToUnityGameWidth==960){
			
			UCanvas.SetBackground(OBitmap.LoadBitmap("960x540.jpg"));
			
		}else if(OVal.iosToUnityGameWidth==540){
			
			UCanvas.SetBackground(OBitmap.LoadBitmap("540x960.jpg"));
			
		}else if(OVal.iosToUnityGameWidth==800){
			
			UCanvas.SetBackground(OBitmap.LoadBitmap("800x600.jpg"));
			
		}else{
			
			UCanvas.SetBackground(OBitmap.LoadBitmap("1280x720.jpg"));
			
		}
		
		FadeScene(0, 255, fadeFrames);
		// With 40 fade frames, update waits 80 frames before fading the logo out, which covers the
		// 40-frame fade-in plus a 40-frame hold.
		waitFrames = fadeFrames * 2;
	}
	private void StartNormal()
	{
		toTitle = false ;
		UCanvas.SetBackground(OBitmap.LoadBitmap("Game/Graphics/Background/"+data.titleImage.strName));
		//清除原有资源,消除bug
		if(btns != null)
		{
			foreach(UButton b in btns)
			{
				if(b != null)
				{
					b.DestroyBtn() ;
				}
			}
		}

		//判断是否有按钮符合背景尺寸
		bool isAllReady=false;
		var bts = OVal.data.system.Buttons ;
		if(bts != null)
		{
			for( int i=0; i<bts.Length; i++)
			{
				Texture2D[] imgs =  bts[i].LoadAllImage() ;
				// A single system button whose first image is at least 480x270 is enough to switch
				// to the reverse-order build below.
				if(imgs[0].height>=270 && imgs[0].width >= 480)
				{
					isAllReady=true;
					break;
				}
			}
		}


		btns = new UButton[data.buttons.Length];
		// Button h takes action types[h], so index 0 is NewGame and index 5 is Exit.
		types = new string[]{ "NewGame", "LoadGame","CG","BGM", "Setting", "Exit"  };
		if(isAllReady)
		{
			for(int h=btns.Length-1;h>=0;h--)
			{
				DButton db2 = OVal.data.system.Buttons[data.buttons[h].iIndex] ;
				if( db2.IsNull())
					continue ;
				//载入对应的按钮
				UButton uBtn = new UButton(UCanvas.UIRoot);
				uBtn.SetBtnLocation(data.buttons[h].x, data.buttons[h].y);
				uBtn.SetBtnBG(db2.LoadAllImage());
				// Copying into a per-iteration local gives each listener its own action name
				// instead of the shared loop variable.
				string clickType = types[h];
				uBtn.btn.onClick.AddListener (() => {
					buttonClick(uBtn,clickType);
				});
				btns[h] = uBtn;
			}
		}
		else
		{

			for(int h=0;h<btns.Length;h++)
			{
				DButton db2 = OVal.data.system.Buttons[data.buttons[h].iIndex] ;
				if( db2.IsNull())
					continue ;
				//载入对应的按钮
				UButton uBtn = new UButton(UCanvas.UIRoot);
				uBtn.SetBtnLocation(data.buttons[h].x, data.buttons[h].y);
				uBtn.SetBtnBG(db2.LoadAllImage());
				string clickType = types[h];
				uBtn.btn.onClick.AddListener (() => {
					buttonClick(uBtn,clickType);
				});
				btns[h] = uBtn;
			}



		}



		SetBGM();
		FadeScene(0, 255, fadeFrames);
	}
	private void SetBGM()
	{
		if(!data.bgm.FileName.IsNull())
		{
			if(isRun)
			{
				OAudio.StartBGM(data.bgm.FileName.strName,data.bgm.Volume);
			}
		}
		else
		{
			OAudio.StopBGM();
		}
	}
	
	//刷新区域
	public override void update()
	{
		if(waitFrames > 0)
		{
			waitFrames--;
			return ;
		}
		if(isRun)
		{
			if(toTitle && logEnd)
			{
				StartNormal();
			}
			else
			{
				fadeOutLogo();
			}
		}
    }

	public void buttonClick(UButton btn,string type)
	{
        if (btn.IsClickEffective ())
        {
			OInput.SendValidClickToIOS();
			DealSelect(type);
        }
        else
        {
            // When the clicked button does not accept the click, the click goes to the nearest
            // lower-indexed button whose isInRange and IsClickEffective both return true.
            for (int i = 0; i < btns.Length; i++)
            {
                if (btns[i] == btn)
                {
                    for (int j = i - 1; j >= 0; j--)
                    {
                        if (btns[j] != null && btns[j].isInRange() && btns[j].IsClickEffective())//找到正确的								
                        {
							OInput.SendValidClickToIOS();
                            DealSelect(types[j]);
                            return;
                        }
                    }
                }
            }
        }

	}

	private void DealSelect(string type)
	{
		switch(type)
		{
        case "NewGame":
            SGame.PostURL(4002);
            OVal.logic.JumpStory(OVal.data.system.StartStoryId);
            // Each scene change disposes this screen's buttons and UI before assigning the new
            // scene.
            dispose();
            OVal.scene = new SGame();
            OAudio.BgmFade(2);
            break;
		case "LoadGame":
            dispose();
			OVal.scene = new SFile(true,false,null);
			break;
		case "CG":
			dispose();
			OVal.scene = new SCG(true);
			break;
		case "BGM":
			dispose();
			OVal.scene = new SBGM(true);
			break;
		case "Setting":
			dispose();
            OVal.scene = new SSystem(true);
			break;
        case "Exit":
            // Exit stays on this screen and only calls the native iOS alert.
            iOSAlertEndMes();
			break;
		}
	}


	public void fadeOutLogo()
	{
		if(data.showLogo && data.logoImage.strName.Length>0 && !logEnd && !toTitle)
		{
			FadeScene(255, 0, fadeFrames);
			// After this fade-out, update waits fadeFrames, then finds toTitle and logEnd set and
			// calls StartNormal.
			waitFrames = fadeFrames ;
			toTitle = true ;
			logEnd = true ;
		}
	}
	public void FadeScene(int start ,int end ,int frames)
	{
		// Collects the background and every button built so far, so that one FadeInit call fades
		// them together.
		fadeList = new List<GameObject>();
		fadeList.Add(UCanvas.senceBG.gameObject);
		if(btns != null)
		{
			foreach(UButton b in btns)
			{
				if(b != null)
				{
					fadeList.Add(b.btn.gameObject);
				}
			}
		}
		UCanvas.FadeInit(fadeList,start ,end ,frames);
	}
	//卸载函数
	public override void dispose()
	{
		if(btns != null)
		{
			foreach(UButton b in btns)
			{
				if(b != null)
				{
					b.DestroyBtn() ;
				}
			}
		}
		UCanvas.UIInit() ;
	}


}
