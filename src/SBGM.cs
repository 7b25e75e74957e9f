public class SBGM : SBase
{
    public SBGM(bool isRun) : base(isRun) { }
}
