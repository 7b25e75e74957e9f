using System.IO;

public class DFlower
{
    //盒子模式没有 flowerPath：不存
    public void SaveData(int n)
    {
        if (OVal.flowerPath != null)
        {
            File.WriteAllText(OVal.flowerPath, n.ToString());
        }
    }
}
