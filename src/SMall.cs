using UnityEngine;

//商城
public class SMall : SBase
{
    public delegate void MallCallBack(string info, int error);
    public UButton payfaile;
    public int flower;

    public void SetLocalFlower(int n)
    {
        flower = n;
        Debug.Log("商城鲜花 " + n);
    }
    public void UpdateFlower()
    {
        SetLocalFlower(OVal.uflowerNum);
    }
    //token 的 md5 取第 a 到 b 个字符
    public static string makeAuth(string token, int a, int b)
    {
        return EncryptFile.MDFiveEncryptNormal(token).Substring(a, b - a + 1);
    }
}
