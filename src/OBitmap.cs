using System;
using System.IO;
using UnityEngine;

//图片：游戏资源（Resources.oge 或更新散文件），否则 Unity Resources
public static class OBitmap
{
    public static Texture2D LoadBitmap(string name)
    {
        int[] idx = (int[])OVal.hashResources[name.ToLower()];
        if (idx == null)
        {
            return Resources.Load(Path.ChangeExtension(name, null)) as Texture2D;
        }
        byte[] b;
        if (idx[2] >= 0)
        {
            b = File.ReadAllBytes(OVal.data.updateFiles[idx[2]]);
        }
        else if (OVal.ResBytes != null)
        {
            b = new byte[idx[1]];
            Array.Copy(OVal.ResBytes, idx[0], b, 0, idx[1]);
        }
        else
        {
            b = new byte[idx[1]];
            OVal.fileResources.Seek(idx[0], SeekOrigin.Begin);
            OVal.fileResources.Read(b, 0, idx[1]);
        }
        Texture2D t = new Texture2D(2, 2);
        t.LoadImage(b);
        t.name = name;
        return t;
    }
}
