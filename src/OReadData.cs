using System;
using System.IO;
using System.Text;

/* 数据文件格式。小端；int = 4 字节；string = int 字节数 + UTF-8；bool 存为 int (0/1)。
   资源名带扩展名（"Game/Graphics/Button/b0.png"），DFileName/DButton 里的图名、音频名也带扩展名。
 Game.bin:
   "ORGDAT" (6 字节 ASCII)
   DHeader:  int DataVersion, int GWidth, int GHeight
   DSystem:  int StartStoryId,
             DTitle: bool showLogo, string logoImage, string titleImage,
                     int n, n x (int iIndex, int x, int y)      标题按钮，iIndex 指 Buttons
                     string bgm, int volume (0..100)
             int n, n x DButton (int m, m x string 图名)        m = 0 为空按钮
   [独立包才有] DCharacter: string name, string image
   int (跳过), string ProjectName
   int n, n x (int length, length 字节: string name, int id, 剧情其余内容)
   int n, n x string                                          付费项目
   [DataVersion >= 104] int n, n x DFloatButtonData (string name, string image)
 Resources.oge:
   int count, int indexSize, 偏移 8 起 count x (string name, int offset, int length)，offset 为文件内绝对位置；
   hashResources[name 小写] = int[3] {offset, length, -1}；
   更新目录 ResourcesPathBase + "Update/" 下的散文件（相对路径即资源名）= {0, 文件长度, 在 data.updateFiles 中的序号}
 mall.bin:   int n, n x ShopItem (int type, bool IsLimit, int ItemState, int itemPrice)
 OafsMap.bin: string（JSON 对象 {"名":"名"}）
 font.list:  UTF-8 文本，每行 "name$size"，第一行是位图字体
 name$size.xfi: int count, count x (int code, int width)
 varsEx.oge: 文本 "v1,v2,..."；flower.oge: 文本花数 */
public class OReadData
{
    byte[] data;
    int pos;

    public OReadData(byte[] bytes)
    {
        data = bytes;
    }
    public OReadData(string path)
    {
        data = File.ReadAllBytes(path);
    }
    public OReadData(string path, int offset, int length)
    {
        data = new byte[length];
        using (FileStream f = File.OpenRead(path))
        {
            f.Seek(offset, SeekOrigin.Begin);
            f.Read(data, 0, length);
        }
    }
    public int ReadInt()
    {
        int v = BitConverter.ToInt32(data, pos);
        pos += 4;
        return v;
    }
    public string ReadString()
    {
        int n = ReadInt();
        string s = Encoding.UTF8.GetString(data, pos, n);
        pos += n;
        return s;
    }
    //文件标记
    public string ReadMs()
    {
        string s = Encoding.ASCII.GetString(data, pos, 6);
        pos += 6;
        return s;
    }
    public byte[] ReadByte(int n)
    {
        byte[] b = new byte[n];
        Array.Copy(data, pos, b, 0, n);
        pos += n;
        return b;
    }
}
