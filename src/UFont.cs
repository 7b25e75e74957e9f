using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

//位图字体：font.list 与 .xfi 字宽表
public static class UFont
{
    public static string BitmapFontName;
    public static int BitmapFontSize;
    public static bool BitmapFontReady;
    static Dictionary<int, int> widths = new Dictionary<int, int>();
    static OReadData xfi;
    static int left;

    public static void loadFontlist(byte[] bytes)
    {
        string[] lines = Encoding.UTF8.GetString(bytes).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        string[] first = lines[0].Split('$');
        BitmapFontName = first[0];
        BitmapFontSize = int.Parse(first[1]);
    }
    //盒子模式：从字体目录读
    public static void loadXFIlist()
    {
        string dir = OVal.strFontFilePath;
        if (File.Exists(dir + "font.list"))
        {
            loadFontlist(File.ReadAllBytes(dir + "font.list"));
        }
        string file = dir + BitmapFontName + "$" + BitmapFontSize + ".xfi";
        loadXFIlist(File.Exists(file) ? File.ReadAllBytes(file) : null);
    }
    //没有 .xfi 即就绪；否则由 ProcessNextFonts 分批读入
    public static void loadXFIlist(byte[] bytes)
    {
        widths.Clear();
        left = 0;
        if (bytes != null)
        {
            xfi = new OReadData(bytes);
            left = xfi.ReadInt();
        }
        BitmapFontReady = left == 0;
    }
    public static void ProcessNextFonts(int n)
    {
        for (; n > 0 && left > 0; n--, left--)
        {
            int code = xfi.ReadInt();
            widths[code] = xfi.ReadInt();
        }
        BitmapFontReady = left == 0;
    }
    public static void dispose()
    {
        widths.Clear();
        xfi = null;
        left = 0;
        BitmapFontReady = false;
        BitmapFontName = null;
        BitmapFontSize = 0;
    }
}
