namespace Assets.A.Module.Cloud
{
    //一个存档位的信息，index 从 1 开始
    public class FrameInfo
    {
        public int index;
        public FrameHeader Header = new FrameHeader();
    }
}
