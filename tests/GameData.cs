using System;
using System.IO;
using System.Text;
using StbImageWriteSharp;

// 测试用：按 OReadData 注释里的格式写一个小游戏目录（540x960）。
// 盒子：root/gindex/ 下放全部文件；独立包：root/assets/ 下，Resources.oge 在 root/（同 Host.StartJson 的默认）。
// 资源：标题背景 title.png，按钮 b0..b5.png（200x80，左上 20x20 透明；标题按钮 i 在 (170, 300+70i)，上下各叠 10 像素），bgm.ogg（tests/bgm.ogg，0.25 秒 8000Hz 单声道）。
public static class GameData
{
    public static void Write(string root, bool box, string gindex = "848654", bool wrongMark = false,
        bool logo = true, bool newShop = true, int bigBag = 30, int version = 104)
    {
        string dir = Path.Combine(root, box ? gindex : "assets");
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, "Game.bin"), Bin(w =>
        {
            // Six ASCII bytes of mark; wrongMark writes one the reader refuses.
            w.Write(Encoding.ASCII.GetBytes(wrongMark ? "BADDAT" : "ORGDAT"));
            I(w, version, 540, 960, 1, logo ? 1 : 0);
            S(w, "logo.png", "title.png");
            I(w, 6);
            for (int i = 0; i < 6; i++) I(w, i, 170, 300 + 70 * i);
            S(w, "bgm.ogg");
            I(w, 80, 6);
            for (int i = 0; i < 6; i++) { I(w, 1); S(w, "b" + i + ".png"); }
            // Only the standalone layout carries the chat entry.
            if (!box) S(w, "chat", "chat.png");
            I(w, 0);
            S(w, "测试游戏");
            I(w, 2);
            for (int i = 1; i <= 2; i++)
            {
                byte[] s = Bin(x => { S(x, "第" + i + "章"); I(x, i); });
                // Each story is a block led by its byte length.
                I(w, s.Length);
                w.Write(s);
            }
            I(w, 1);
            S(w, "item1");
            // The float button entry exists only from version 104 on.
            if (version >= 104) { I(w, 1); S(w, "float", "float.png"); }
        }));
        string[] names = { "Game/Graphics/Background/title.png", "Audio/BGM/bgm.ogg" };
        byte[][] data = { Png(540, 960, false), File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "bgm.ogg")) };
        // Two named resources plus six buttons make eight entries.
        Array.Resize(ref names, 8);
        Array.Resize(ref data, 8);
        for (int i = 0; i < 6; i++)
        {
            names[i + 2] = "Game/Graphics/Button/b" + i + ".png";
            data[i + 2] = Png(200, 80, true);
        }
        int index = 0;
        // Each table entry takes a 4-byte name length, the name, a 4-byte offset and a 4-byte
        // length: 12 plus the name bytes.
        foreach (string n in names) index += 12 + Encoding.UTF8.GetByteCount(n);
        File.WriteAllBytes(Path.Combine(box ? dir : root, "Resources.oge"), Bin(w =>
        {
            I(w, names.Length, index);
            // Data starts after the 8-byte count and size header and the table.
            int off = 8 + index;
            for (int i = 0; i < names.Length; i++) { S(w, names[i]); I(w, off, data[i].Length); off += data[i].Length; }
            foreach (byte[] d in data) w.Write(d);
        }));
        File.WriteAllBytes(Path.Combine(dir, "mall.bin"), Bin(w => I(w, 1, 3, newShop ? 1 : 0, 1, bigBag)));
        File.WriteAllBytes(Path.Combine(dir, "OafsMap.bin"), Bin(w => S(w, "{\"a.png\":\"b.png\"}")));
        File.WriteAllText(Path.Combine(dir, "font.list"), "hei$24\nsong$20\n");
        File.WriteAllBytes(Path.Combine(dir, "hei$24.xfi"), Bin(w =>
        {
            I(w, 100);
            // 100 entries for code points from 0x4E00, each with 24.
            for (int i = 0; i < 100; i++) I(w, 0x4E00 + i, 24);
        }));
    }

    // 纯色不透明 PNG；corner 时左上 20x20 透明
    public static byte[] Png(int width, int height, bool corner)
    {
        byte[] p = new byte[width * height * 4];
        for (int i = 0; i < p.Length; i += 4)
        {
            int x = i / 4 % width, y = i / 4 / width;
            // Blue is left at 0 from the new array.
            p[i] = 200;
            p[i + 1] = 120;
            p[i + 3] = (byte)(corner && x < 20 && y < 20 ? 0 : 255);
        }
        MemoryStream m = new MemoryStream();
        new ImageWriter().WritePng(p, width, height, ColorComponents.RedGreenBlueAlpha, m);
        return m.ToArray();
    }

    static byte[] Bin(Action<BinaryWriter> f)
    {
        MemoryStream m = new MemoryStream();
        BinaryWriter w = new BinaryWriter(m);
        f(w);
        // Flush before ToArray so that nothing is still held in the writer.
        w.Flush();
        return m.ToArray();
    }
    static void I(BinaryWriter w, params int[] v)
    {
        foreach (int i in v) w.Write(i);
    }
    static void S(BinaryWriter w, params string[] v)
    {
        // Strings are an int32 byte count, then UTF-8, not BinaryWriter's own length prefix.
        foreach (string s in v) { byte[] b = Encoding.UTF8.GetBytes(s); w.Write(b.Length); w.Write(b); }
    }
}
