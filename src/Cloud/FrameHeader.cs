namespace Assets.A.Module.Cloud
{
    //存档头：是否限免期间存的、存档时间（unix 毫秒）、所在剧情
    public class FrameHeader
    {
        public bool IsFreeLimit;
        public string SaveTime;
        public int StoryId;
        public string StoryName;
    }
}
