using System.Collections;
using UnityEngine;

namespace Assets
{
    //体力锁
    public class SHpLock : SBase
    {
        public delegate void WWWCallBack(string info, int error);
        public static string initInfo;

        public static void CreatInitUrl()
        {
            string url = OVal.BaseUrl + "/PropShop/engine/v1/game/getHpLockInit?gindex=" + OVal.gindex + "&token=" + OVal.token
                + "&pmode=0&sign=" + SMall.makeAuth(OVal.token, 4, 9);
            OMain.GetInstance().StartCoroutine(Get(new WWW(url)));
        }
        static IEnumerator Get(WWW www)
        {
            yield return www;
            if (www.error == null)
            {
                initInfo = www.text;
            }
            OVal.print("HpLockInit: " + (www.error ?? www.text));
            www.Dispose();
        }
    }
}
