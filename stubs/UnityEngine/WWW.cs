// Unity 引擎的替身（stand-in），不是 Unity：WWW 在后台任务里真的做 HTTP（HttpClient）与文件读取。
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : IDisposable
    {
        static HttpClient http = new HttpClient();
        volatile bool done;
        string err;
        byte[] data = new byte[0];

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            Task.Run(() => Fetch(url, form));
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://")) data = File.ReadAllBytes(url.Substring(7));
                else if (url.StartsWith("jar:file://")) data = ReadJar(url.Substring(11));
                else
                {
                    // 重定向设置：把 http(s) 的协议、主机、端口换成本机的服务器替身
                    if (!string.IsNullOrEmpty(Player.serverRedirect))
                        url = Player.serverRedirect.TrimEnd('/') + new Uri(url).PathAndQuery;
                    HttpResponseMessage r = form == null ? await http.GetAsync(url)
                        : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    data = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                err = (e.InnerException ?? e).Message;
            }
            done = true;
        }

        // A!/B：A 是文件夹或 zip（apk），B 是其中的文件
        static byte[] ReadJar(string path)
        {
            int i = path.IndexOf("!/");
            if (i < 0) return File.ReadAllBytes(path);
            string a = path.Substring(0, i), b = path.Substring(i + 2);
            if (Directory.Exists(a)) return File.ReadAllBytes(Path.Combine(a, b));
            using (ZipArchive zip = ZipFile.OpenRead(a))
            {
                MemoryStream ms = new MemoryStream();
                using (Stream s = zip.GetEntry(b).Open()) s.CopyTo(ms);
                return ms.ToArray();
            }
        }

        public bool isDone { get { return done; } }
        public string error { get { return err; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }
}
