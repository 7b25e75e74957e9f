public class DFileName
{
    public string strName;

    public DFileName(OReadData read)
    {
        strName = read.ReadString();
    }
    public bool IsNull()
    {
        return strName.Length == 0;
    }
}
