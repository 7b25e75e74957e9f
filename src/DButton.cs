using UnityEngine;

//按钮的各状态图
public class DButton
{
    public string[] images;

    public DButton(OReadData read)
    {
        images = new string[read.ReadInt()];
        for (int i = 0; i < images.Length; i++)
        {
            images[i] = read.ReadString();
        }
    }
    public Texture2D[] LoadAllImage()
    {
        Texture2D[] t = new Texture2D[images.Length];
        for (int i = 0; i < images.Length; i++)
        {
            t[i] = OBitmap.LoadBitmap("Game/Graphics/Button/" + images[i]);
        }
        return t;
    }
    public bool IsNull()
    {
        return images.Length == 0 || images[0].Length == 0;
    }
}
