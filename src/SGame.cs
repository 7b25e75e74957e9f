using System.Collections;
using UnityEngine;

//剧情场景
public class SGame : SBase
{
    public override void Init()
    {
        base.Init();
        OVal.print(">>> SGame : 剧情界面");
    }
    //统计上报，不等结果
    public static void PostURL(int type)
    {
        WWWForm form = new WWWForm();
        form.AddField("type", type);
        form.AddField("gindex", OVal.gindex);
        form.AddField("token", OVal.token);
        OMain.GetInstance().StartCoroutine(Post(new WWW(OVal.wwwUrl + "?action=game_stat", form)));
    }
    static IEnumerator Post(WWW www)
    {
        yield return www;
        OVal.print("game_stat: " + (www.error ?? www.text));
        www.Dispose();
    }
}
