public class SSystem : SBase
{
    public SSystem(bool isRun) : base(isRun)
    {
        OVal.print(">>> SSystem : 设置界面");
    }
}
