// 游戏服务器的替身（stand-in），不是真的服务器
// dotnet run --project stubs/GameServer -- --port 5123 --uid 10000001 --token T --fresh 0 --wild 0 --unlock 10 --free 700
using System;
using System.Collections.Generic;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        Dictionary<string, string> a = new Dictionary<string, string>();
        for (int i = 0; i + 1 < args.Length; i += 2)
            a[args[i].TrimStart('-')] = args[i + 1];
        GameServer s = new GameServer(Arg(a, "uid", "10000001"), Arg(a, "token", "YOUR_TOKEN"), int.Parse(Arg(a, "fresh", "0")),
            int.Parse(Arg(a, "wild", "0")), int.Parse(Arg(a, "unlock", "10")), int.Parse(Arg(a, "free", "0")));
        int port = int.Parse(Arg(a, "port", "5123"));
        s.Start(port);
        Console.WriteLine("GameServer stand-in on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    static string Arg(Dictionary<string, string> a, string k, string def)
    {
        return a.ContainsKey(k) ? a[k] : def;
    }
}
