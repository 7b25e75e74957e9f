using System.Collections.Generic;

//自定义界面：每项一个按钮
public class SCUI : SBase
{
    DCustomUiItem[] items;
    List<UButton> buttons;

    public SCUI(DCustomUiItem[] items) : base(items) { }
    public override void build(object o)
    {
        items = (DCustomUiItem[])o;
    }
    public override void Init()
    {
        base.Init();
        buttons = new List<UButton>();
        foreach (DCustomUiItem it in items)
        {
            UButton b = new UButton(UCanvas.UIRoot);
            b.SetBtnBG(new UnityEngine.Texture2D[] { OBitmap.LoadBitmap("Game/Graphics/Button/" + it.image) });
            b.SetBtnLocation(it.x, it.y);
            buttons.Add(b);
        }
    }
    public DCustomUiItem[] GetScuiItems()
    {
        return items;
    }
    public List<UButton> GetScuiButtons()
    {
        return buttons;
    }
    //按下后结束等待，回到剧情
    public void cmdButton(UButton b)
    {
        OVal.print(">>> SCUI : 选择 " + buttons.IndexOf(b));
        OVal.logic.IsEnd = true;
        dispose();
        OVal.scene = new SGame();
    }
    public override void dispose()
    {
        foreach (UButton b in buttons)
        {
            b.DestroyBtn();
        }
    }
}
