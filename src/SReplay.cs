using UnityEngine;

//回放界面
public class SReplay : SBase
{
    public UButton BtnClose;
    object back;

    public SReplay(object back) : base(back) { }
    public override void build(object o)
    {
        back = o;
    }
    public override void Init()
    {
        base.Init();
        BtnClose = new UButton(UCanvas.UIRoot);
        BtnClose.SetBtnBG(new Texture2D[] { new Texture2D(64, 64) });
        BtnClose.SetBtnLocation(OVal.data.GWidth - 64, 0);
    }
    public void CloseBtnClick()
    {
        BtnClose.DestroyBtn();
        if (back is SBase)
        {
            ((SBase)back).Init();
        }
        else
        {
            OVal.scene = new STitle(false);
        }
    }
}
