using UnityEngine;

//存读档界面
public class SFile : SBase
{
    public UButton BtnClose;
    object back;

    public SFile(bool isLoad, bool isSave, object back) : base(back)
    {
        OVal.print(">>> SFile : load=" + isLoad + " save=" + isSave);
    }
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
        dispose();
        if (back is SBase)
        {
            ((SBase)back).Init();
        }
        else
        {
            OVal.scene = new STitle(false);
        }
    }
    //存档完成后关闭
    public void SaveBackClose()
    {
        CloseBtnClick();
    }
    public override void dispose()
    {
        BtnClose.DestroyBtn();
    }
}
