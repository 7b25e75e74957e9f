//自定义界面的一项
public class DCustomUiItem
{
    public int x, y;
    public string image;
}
