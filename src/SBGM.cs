public class SBGM : SBase
{
    public SBGM(bool isRun) : base(isRun)
    {
        OVal.print(">>> SBGM : 音乐鉴赏界面");
    }
}
