public class DHeader
{
    public int DataVersion, GWidth, GHeight;

    public DHeader(OReadData read)
    {
        DataVersion = read.ReadInt();
        OVal.DataVersion = DataVersion;
        GWidth = read.ReadInt();
        GHeight = read.ReadInt();
    }
}
