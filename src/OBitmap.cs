using System;
using System.IO;
using UnityEngine;

//图片：游戏资源（Resources.oge 或更新散文件），否则 Unity Resources
public static class OBitmap
{
    public static Texture2D LoadBitmap(string name)
    {
        byte[] b = LoadBytes(name);
        if (b == null)
        {
            return Resources.Load(Path.ChangeExtension(name, null)) as Texture2D;
        }
        Texture2D t = new Texture2D(2, 2);
        t.LoadImage(b);
        t.name = name;
        return t;
    }
    //游戏资源的字节：更新散文件、内存或 Resources.oge；没有则 null
    public static byte[] LoadBytes(string name)
    {
        int[] idx = (int[])OVal.hashResources[name.ToLower()];
        if (idx == null)
        {
            return null;
        }
        if (idx[2] >= 0)
        {
            return File.ReadAllBytes(OVal.data.updateFiles[idx[2]]);
        }
        byte[] b = new byte[idx[1]];
        if (OVal.ResBytes != null)
        {
            Array.Copy(OVal.ResBytes, idx[0], b, 0, idx[1]);
        }
        else
        {
            OVal.fileResources.Seek(idx[0], SeekOrigin.Begin);
            OVal.fileResources.Read(b, 0, idx[1]);
        }
        return b;
    }
}
