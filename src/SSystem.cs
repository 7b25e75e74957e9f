public class SSystem : SBase
{
    public SSystem(bool isRun) : base(isRun) { }
}
