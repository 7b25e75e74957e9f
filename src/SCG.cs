public class SCG : SBase
{
    public SCG(bool isRun) : base(isRun) { }
}
