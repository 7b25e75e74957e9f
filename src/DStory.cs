//剧情：名字与编号
public class DStory
{
    public string name;
    public int id;

    public DStory(OReadData read)
    {
        name = read.ReadString();
        id = read.ReadInt();
    }
}
