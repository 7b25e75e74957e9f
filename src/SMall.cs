using UnityEngine;

//商城
public class SMall : SBase
{
    public delegate void MallCallBack(string info, int error);
    public UButton payfaile;
    public int flower;

    //付费失败框，付费失败时显示，点一下隐藏
    public override void Init()
    {
        base.Init();
        payfaile = new UButton(UCanvas.UIRoot);
        payfaile.SetBtnBG(new Texture2D[] { new Texture2D(300, 200) });
        payfaile.SetBtnLocation((OVal.data.GWidth - 300) / 2, (OVal.data.GHeight - 200) / 2);
        payfaile.gameObject.SetActive(false);
    }
    public override void dispose()
    {
        payfaile.DestroyBtn();
    }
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
