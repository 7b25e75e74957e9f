//标题界面设置
public class DTitle
{
    public bool showLogo;
    public DFileName logoImage, titleImage;
    public TitleButton[] buttons;
    public Bgm bgm;

    public DTitle(OReadData read)
    {
        showLogo = read.ReadInt() != 0;
        logoImage = new DFileName(read);
        titleImage = new DFileName(read);
        buttons = new TitleButton[read.ReadInt()];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = new TitleButton(read);
        }
        bgm = new Bgm(read);
    }

    public class TitleButton
    {
        public int iIndex, x, y;

        public TitleButton(OReadData read)
        {
            iIndex = read.ReadInt();
            x = read.ReadInt();
            y = read.ReadInt();
        }
    }

    public class Bgm
    {
        public DFileName FileName;
        public int Volume;

        public Bgm(OReadData read)
        {
            FileName = new DFileName(read);
            Volume = read.ReadInt();
        }
    }
}
