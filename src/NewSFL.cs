using UnityEngine;
using UnityEngine.UI;

//载入界面
public class NewSFL : SBase
{
    GameObject pic;
    int progress = -1;

    public override void Init()
    {
        base.Init();
        pic = new GameObject("LoadingPic");
        pic.transform.SetParent(UCanvas.UIRoot.transform, false);
        pic.AddComponent<RawImage>().texture = new Texture2D(64, 64);
    }
    public void RotatePic()
    {
        pic.transform.localEulerAngles = new Vector3(0, 0, (pic.transform.localEulerAngles.z - 6) % 360);
    }
    public override void update()
    {
        int p = OMain.GetInstance().GetCurProgress();
        if (p != progress)
        {
            progress = p;
            Debug.Log("载入进度 " + p + "%");
        }
    }
    public bool Finish()
    {
        return UFont.BitmapFontReady;
    }
    public override void dispose()
    {
        Object.Destroy(pic);
    }
}
