//聊天角色
public class DCharacter
{
    public string name, image;

    public DCharacter(OReadData read)
    {
        name = read.ReadString();
        image = read.ReadString();
    }
}
