public class DHeadr
{
    public int DataVersion, GWidth, GHeight;

    public DHeadr(OReadData read)
    {
        DataVersion = read.ReadInt();
        OVal.DataVersion = DataVersion;
        GWidth = read.ReadInt();
        GHeight = read.ReadInt();
    }
}
