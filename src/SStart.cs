//载入结束后的场景：准备逻辑与画布，然后进入标题
public class SStart : SBase
{
    public override void Init()
    {
        base.Init();
        if (OVal.logic == null)
        {
            OVal.logic = new OLogic();
        }
        if (OVal.canvas == null)
        {
            OVal.canvas = new UCanvas();
        }
    }
    public override void update()
    {
        dispose();
        OVal.scene = new STitle(true);
    }
}
