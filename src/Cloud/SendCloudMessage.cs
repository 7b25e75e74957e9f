using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.A.Module.Cloud
{
    //把云存档请求以表单 POST 给服务器，答复连同类型 p 交给 OperationCloud
    public static class SendCloudMessage
    {
        public static void SendToServer(int p, string url, Dictionary<string, string> post)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> kv in post)
                form.AddField(kv.Key, kv.Value);
            OMain.GetInstance().StartCoroutine(Post(p, new WWW(url, form)));
        }

        static IEnumerator Post(int p, WWW www)
        {
            yield return www;
            bool ok = www.error == null;
            OperationCloud.GetInstance().ServerBack(p, ok ? www.text : www.error, ok);
            www.Dispose();
        }
    }
}
