public class SCG : SBase
{
    public SCG(bool isRun) : base(isRun)
    {
        OVal.print(">>> SCG : CG 界面");
    }
}
