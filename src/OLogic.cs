//剧情逻辑
public class OLogic
{
    public bool IsEnd;
    public DStory story;

    public void JumpStory(int id)
    {
        story = new DStory(new OReadData(OVal.data.StoriesInfo[id]));
        IsEnd = false;
        OVal.print(">>> OLogic : 跳转剧情 " + id + " " + story.name);
    }
    public void EndInterpreter()
    {
        story = null;
        IsEnd = true;
    }
}
