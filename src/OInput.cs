using UnityEngine;
using System.Collections.Generic;
using System;

public class OInput
{
    #if UNITY_IOS
    [System.Runtime.InteropServices.DllImport("__Internal")]
    public static extern void IsValidClick ();
    #endif

    public static void SendValidClickToIOS()
    {
        try
        {
#if UNITY_IOS
            IsValidClick();
#endif
        }
        catch (System.Exception e)
        {
            OVal.print(e.Message);
        }
    }

    //触摸事件开始的时间信息是否已经恢复
    private static bool isFirst = true;
    //启动时间记录
    private static int startTime;

    /// <summary>
    /// 优化事件发送给iPhone
    /// </summary>
    public static void SendValidClickToIOSInterval()
    {
        try
        {
#if UNITY_IOS
            if (isFirst)
            {
                startTime = (int)Time.realtimeSinceStartup;
                isFirst = false;
                IsValidClick();
            }
            else
            {
                int currentTime = (int)Time.realtimeSinceStartup;
                if (currentTime - startTime >= 20)
                {
                    startTime = currentTime;
                    IsValidClick();
                }
            }
#endif
        }
        catch (System.Exception e)
        {
            OVal.print(e.Message);
        }
    }

    public static bool OnPressing = false;
    public static bool OnTouchDown = false;
    public static bool OnTouchLong = false;
    public static bool OnEnter = false;
    public static bool OnLeft = false;
    public static bool OnRight = false;
    public static bool OnTouchMove = false;
    public static bool OnTouchUp = false;
    public static bool OnEsc = false;
    public static float TouchX = 0;
    public static float TouchLDX = 0;
    public static float TouchRDX = 0;
    public static float TouchY = 0;
    public static float TouchDY = 0;
    public static bool BackButton = false;
    public static bool HomeButton = false;
    public static bool MenuButton = false;
    public static int mouseHoldDownFrame;
    
    public static int iTouchNum = 0;
    public static int iSliceDistance = 150;
    private static float StartTouchX;
    private static float StartTouchY;
    public static bool OnChatTouchLong = false;

    public static bool OnTouchClick()
    {
        if (OnTouchUp==true)
        {
            TouchX = -1;
            TouchY = -1;
            OnTouchUp = false;
            return true;
        }
        return false;
    }

    public static bool OnEnterClick()
    {
        if (OnEnter == true)
        {
            OnEnter = false;
            return true;
        }
        return false;
    }

    public static bool OnLeftClick()
    {
        if (OnLeft == true)
        {
            OnLeft = false;
            return true;
        }
        return false;
    }
    public static bool OnRightClick()
    {
        if (OnRight == true)
        {
            OnRight = false;
            return true;
        }
        return false;
    }

    public static bool OnEscClick()
    {
        if (OnEsc == true)
        {
            OnEsc = false;
            return true;
        }
        return false;
    }

    public static void InputProcess(ref bool isSkipFrame)
    {
        //计算按钮缩放
        float zoom = OVal.GameCavasZoom;
        float mx = Input.mousePosition.x / zoom;
        float my = (Screen.height - Input.mousePosition.y - OVal.marginTB2) / zoom;
        TouchX = mx;
        TouchY = my;
        OnTouchUp = false;
        if (Input.GetMouseButtonDown(0))
        {
            StartTouchX = mx;
            StartTouchY = my;
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() == true)
            {
                GameObject go = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                if (go != null && go.tag.Equals("ChatMsg"))
                {
                    return;
                }
            }
            isSkipFrame = false;
            OnTouchUp = false;
            OnTouchDown = true;
            TouchX = TouchRDX = TouchLDX = mx;
            TouchY = TouchDY = my;
            OnTouchMove = true;
            if (Application.platform != RuntimePlatform.Android)
            {
                iTouchNum = 1;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() == true)
            {
                GameObject go = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                if (go != null && go.tag.Equals("ChatMsg"))
                {
                    OnTouchLong = false;
                    OnChatTouchLong = false;
                    mouseHoldDownFrame = 0;
                    return;
                }
            }
            isSkipFrame = false;
            OnTouchUp = true;
            OnTouchDown = false;
            OnTouchMove = false;
            isFirst = true;
            mouseHoldDownFrame = 0;
            OnPressing = false;
            if (Application.platform != RuntimePlatform.Android)
            {
                iTouchNum = 0;
            }
            if (OnTouchLong && OVal.bStartEventRecord)
            {
                OVal.bStartEventRecord = false;
                OVal.SaveEventTimeRecord();
            }
            OnTouchLong = false;
            OnChatTouchLong = false;
            //在这里添加鼠标点击事件
            if (OVal.scene != null)
            {
                if (OVal.scene is SCUI)
                {
                    SCUI scene = OVal.scene as SCUI;
                    DCustomUiItem[] items = scene.GetScuiItems();
                    if (items.Length > 0)
                    {
                        List<UButton> buttons = scene.GetScuiButtons();
                        for (int b = buttons.Count - 1; b >= 0; b--)
                        {
                            if (buttons[b].isInRange())
                            {
                                scene.cmdButton(buttons[b]);
                                break;
                            }
                        }
                    }
                }
                else if (OVal.scene is SFile)
                {
                    SFile scene = OVal.scene as SFile;
                    if (scene.BtnClose.isInRange())
                    {
                        scene.CloseBtnClick();
                    }
                }
                else if (OVal.scene is SReplay)
                {
                    SReplay scene = OVal.scene as SReplay;
                    if (scene.BtnClose.isInRange())
                    {
                        scene.CloseBtnClick();
                    }
                }
                else if (OVal.scene is SMall)
                {
                    SMall scene = OVal.scene as SMall;
                    if (scene.payfaile != null && scene.payfaile.isInRange() && scene.payfaile.gameObject.activeInHierarchy)
                    {
                        scene.payfaile.gameObject.SetActive(false);
                    }
                }
            }
        }

        //判断触摸点数是否发生变化并获取触摸点数
        if (Application.platform == RuntimePlatform.Android)
        {
            int iTouchNumtemp = iTouchNum;
            iTouchNum = Input.touchCount;
            if (iTouchNumtemp != iTouchNum&&iTouchNumtemp!=0&&iTouchNum!=0)
            { 
                TouchLDX = 0;
            }
        }

        if (Input.GetMouseButton(0))
        {
            isSkipFrame = false;
            ////测试点击时间
            mouseHoldDownFrame++;
            if (mouseHoldDownFrame > OVal.GameFPS * 0.1f)
            {
                OnPressing = true;
            }
            if (mouseHoldDownFrame > OVal.GameFPS * 0.8f)
            {
                OnTouchLong = true;
            }
            float distance = (StartTouchX - TouchX) * (StartTouchX - TouchX) + (StartTouchY - TouchY) * (StartTouchY - TouchY);
            if (mouseHoldDownFrame > OVal.GameFPS * 0.8f && (int)distance < 225)
            {
                OnChatTouchLong = true;
            }
            else
            {
                OnChatTouchLong = false;
            }
        }
    }
}
