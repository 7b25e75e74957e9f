// 游戏服务器的替身（stand-in），不是真的服务器：只按自己内存里的状态回答游戏会请求的网址
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public class GameServer
{
    public string uid, token;
    public int fresh, wild, unlock;
    public DateTime freeEnd;
    public List<string> Requests = new List<string>();
    public List<string> Stats = new List<string>();
    Dictionary<string, JsonObject> saves = new Dictionary<string, JsonObject>(); // uid/gindex -> 各存档位
    Dictionary<string, string> exs = new Dictionary<string, string>(); // uid/gindex/varsType -> EX
    HttpListener listener;

    public GameServer(string uid, string token, int fresh, int wild, int unlock, int freeSeconds)
    {
        this.uid = uid;
        this.token = token;
        this.fresh = fresh;
        this.wild = wild;
        this.unlock = unlock;
        freeEnd = DateTime.Now.AddSeconds(freeSeconds);
    }

    public void Start(int port)
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Loop) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext c;
            try { c = listener.GetContext(); } catch { return; }
            string body = new StreamReader(c.Request.InputStream).ReadToEnd();
            string line = c.Request.HttpMethod + " " + c.Request.RawUrl + (body == "" ? "" : " " + body);
            lock (Requests) Requests.Add(line);
            Console.WriteLine(line);
            string path = c.Request.Url.AbsolutePath;
            string answer;
            try
            {
                answer = Answer(c.Request.QueryString["action"] ?? path.Substring(path.LastIndexOf('/') + 1),
                    c.Request.QueryString, HttpUtility.ParseQueryString(body), c.Request.RawUrl);
            }
            catch (Exception e)
            {
                answer = Fail(); // 缺参数或格式不对的请求
                Console.WriteLine(e.Message);
            }
            byte[] b = Encoding.UTF8.GetBytes(answer ?? "{\"status\":0}");
            try
            {
                if (answer == null)
                    c.Response.StatusCode = 404;
                c.Response.ContentType = "application/json; charset=utf-8";
                c.Response.OutputStream.Write(b, 0, b.Length);
                c.Response.Close();
            }
            catch (Exception) { } // Stop() 之后答复已作废
        }
    }

    string Answer(string action, NameValueCollection q, NameValueCollection f, string raw)
    {
        bool user = q["token"] == token;
        bool sign = q["sign"] == Md5(token).Substring(4, 6); // SMall.makeAuth(token, 4, 9)
        switch (action)
        {
            case "get_flower":
                return user ? Ok(new JsonObject { ["fresh_flower_num"] = fresh, ["wild_flower_num"] = wild }) : Fail();
            case "get_game_info":
                return user ? Ok(new JsonObject { [q["gindex"]] = new JsonObject { ["flower_unlock_num"] = unlock } }) : Fail();
            case "getLimitFreeTime":
            case "getOldLimitFreeTime":
                long left = (long)(freeEnd - DateTime.Now).TotalSeconds;
                if (!user || !sign || left <= 0)
                    return Fail();
                return Ok(new JsonObject { ["expire_time"] = left, ["md5"] = Md5(uid + Md5(left + q["gindex"])) });
            case "get_server_time":
                DateTime n = DateTime.Now;
                return Ok(new JsonObject { ["year"] = n.Year, ["month"] = n.Month, ["week"] = (int)n.DayOfWeek, ["day"] = n.Day,
                    ["hour"] = n.Hour, ["minute"] = n.Minute, ["second"] = n.Second, ["timestramp"] = new DateTimeOffset(n).ToUnixTimeSeconds() });
            case "game_stat":
                if (f["token"] != token)
                    return Fail();
                lock (Stats) Stats.Add(f["gindex"] + ":" + f["type"]);
                return Ok(null);
            case "getHpLockInit":
                return user && sign ? Ok(new JsonObject { ["gindex"] = q["gindex"], ["fresh_flower_num"] = fresh, ["flower_unlock_num"] = unlock }) : Fail();
        }
        return action.StartsWith("cloud_") ? Cloud(action, q, f, raw) : null;
    }

    string Cloud(string action, NameValueCollection q, NameValueCollection f, string raw)
    {
        // sign = md5(问号后、&sign= 前的参数 + 盐)；auth = base64({"r": md5(ts) 的第 1..3 个字符})
        string qs = raw.Substring(raw.IndexOf('?') + 1);
        int i = qs.LastIndexOf("&sign=");
        JsonNode auth = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(WebUtility.UrlDecode(f["auth"]))));
        if (q["token"] != token || f["uid"] != uid || Md5(qs.Substring(0, i) + "YOUR_SIGN_SALT") != qs.Substring(i + 6)
            || (string)auth["r"] != Md5(q["ts"]).Substring(1, 3))
            return Fail();
        string key = f["uid"] + "/" + f["gindex"];
        if (!saves.ContainsKey(key))
            saves[key] = new JsonObject();
        JsonObject slots = saves[key];
        switch (action)
        {
            case "cloud_flag":
                return Ok(new JsonObject { ["flag"] = 1 });
            case "cloud_save":
                foreach (KeyValuePair<string, JsonNode> kv in JsonNode.Parse(f["content"]).AsObject())
                    slots[kv.Key] = kv.Value.DeepClone();
                return Ok(slots.DeepClone());
            case "cloud_save_ex":
                exs[key + "/" + f["varsType"]] = f["varsEx"].Substring("varsEx=".Length);
                return Ok(null);
            case "cloud_load_ex":
                string ex;
                exs.TryGetValue(key + "/" + f["varsType"], out ex);
                return Ok(new JsonObject { ["varsEx"] = ex ?? "", ["varsType"] = f["varsType"] });
        }
        return Ok(slots.DeepClone()); // cloud_load, cloud_down_tex
    }

    static string Ok(JsonNode data)
    {
        JsonObject o = new JsonObject { ["status"] = 1 };
        if (data != null)
            o["data"] = data;
        return o.ToJsonString();
    }

    static string Fail()
    {
        return "{\"status\":0}";
    }

    static string Md5(string s)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
    }
}
