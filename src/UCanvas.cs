using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//画布：背景、内容层、UI 层，以及场景里原有的充值面板
public class UCanvas
{
    public static GameObject UIRoot, viewContent;
    public static RawImage senceBG;
    public static bool isFade;
    static List<GameObject> fadeList;
    static int fadeStart, fadeEnd, fadeFrames, fadeCount;

    public static void UIAwake()
    {
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas == null)
        {
            canvas = new GameObject("Canvas");
        }
        senceBG = Layer(canvas, "senceBG").AddComponent<RawImage>();
        viewContent = Layer(canvas, "viewContent");
        UIRoot = Layer(canvas, "UIRoot");
        Layer(UIRoot, "LeftTimeTip").AddComponent<ULeftTimeTip>().SetActive(false);
        Layer(canvas, "recharge").AddComponent<Recharge>().Hide();
        Layer(canvas, "recharge_en").AddComponent<Recharge>().Hide();
    }
    static GameObject Layer(GameObject parent, string name)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        return g;
    }
    public static void SetBackground(Texture2D tex)
    {
        senceBG.texture = tex;
        senceBG.GetComponent<RectTransform>().sizeDelta = new Vector2(tex.width, tex.height);
    }
    //透明度 start -> end（0..255），共 frames 帧
    public static void FadeInit(List<GameObject> objects, int start, int end, int frames)
    {
        fadeList = objects;
        fadeStart = start;
        fadeEnd = end;
        fadeFrames = frames;
        fadeCount = 0;
        isFade = true;
        FadeUpdate();
    }
    public static void FadeUpdate()
    {
        float a = (fadeStart + (fadeEnd - fadeStart) * (float)fadeCount / fadeFrames) / 255f;
        foreach (GameObject g in fadeList)
        {
            RawImage img = g.GetComponent<RawImage>();
            img.color = new Color(img.color.r, img.color.g, img.color.b, a);
        }
        isFade = ++fadeCount <= fadeFrames;
    }
    //清掉 UI 层，保留倒计时条
    public static void UIInit()
    {
        Transform t = UIRoot.transform;
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            if (t.GetChild(i).gameObject.name != "LeftTimeTip")
            {
                Object.Destroy(t.GetChild(i).gameObject);
            }
        }
    }
    public void Clear()
    {
        UIInit();
        senceBG.texture = null;
    }
    public void Dispose()
    {
        Transform c = senceBG.transform.parent;
        for (int i = c.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(c.GetChild(i).gameObject);
        }
        UIRoot = viewContent = null;
        senceBG = null;
        isFade = false;
    }
}
