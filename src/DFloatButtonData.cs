//悬浮按钮
public class DFloatButtonData
{
    public string name, image;

    public DFloatButtonData(OReadData read)
    {
        name = read.ReadString();
        image = read.ReadString();
    }
}
