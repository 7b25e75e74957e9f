//游戏扩展：本游戏数据用到的扩展功能
public class GameExtension
{
    static GameExtension instance;
    public static GameExtension Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameExtension();
            }
            return instance;
        }
    }
    public string extension;

    public string GetGameExtension()
    {
        DMain d = OVal.data;
        extension = "version=" + OVal.DataVersion
            + ";float=" + (d.flaotButtonDatas == null ? 0 : d.flaotButtonDatas.Length)
            + ";chat=" + (d.chatCharacter != null)
            + ";pay=" + OVal.PayItems.Count
            + ";update=" + d.updateFiles.Count;
        OVal.print(">>> GameExtension : " + extension);
        return extension;
    }
}
