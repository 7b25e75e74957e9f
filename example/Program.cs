// 宿主程序：example <gameRoot> [--standalone] [--vip] [--gindex G] [--size WxH]；标准输入读命令
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string root = Path.GetFullPath(args[0]), gindex = "848654";
        bool standalone = false, vip = false;
        int w = 540, h = 960;
        for (int i = 1; i < args.Length; i++)
        {
            if (args[i] == "--standalone") standalone = true;
            else if (args[i] == "--vip") vip = true;
            else if (args[i] == "--gindex") gindex = args[++i];
            else if (args[i] == "--size")
            {
                string[] s = args[++i].Split('x');
                w = int.Parse(s[0]);
                h = int.Parse(s[1]);
            }
        }
        Host.Setup(Path.Combine(Path.GetTempPath(), "story-player"), root, w, h);
        Host.Send("StartGame", Host.StartJson(root + "/", gindex, !standalone, vip));

        // 读线程只排队；帧和命令在同一循环里轮流跑
        ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                commands.Enqueue(line);
            commands.Enqueue("quit");
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double next = 0;
        bool paused = false;
        while (true)
        {
            string c;
            while (commands.TryDequeue(out c))
            {
                string[] p = c.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 0) continue;
                switch (p[0])
                {
                    case "frames": if (p.Length > 1 && int.TryParse(p[1], out int n)) Host.Frames(n); else goto default; break;
                    case "touch": if (p.Length > 2 && float.TryParse(p[1], out float x) && float.TryParse(p[2], out float y)) Host.Touch(x, y); else goto default; break;
                    case "send": if (p.Length > 1) Host.Send(p[1], p.Length > 2 ? p[2] : ""); else goto default; break;
                    case "pause": paused = true; Player.Pause(true); break;
                    case "resume": paused = false; Player.Pause(false); break;
                    case "quit": return;
                    default: Console.WriteLine("? " + c); break;
                }
            }
            if (!paused)
                Player.Frame();
            next = Math.Max(next + 1000.0 / 60, clock.Elapsed.TotalMilliseconds);
            int wait = (int)(next - clock.Elapsed.TotalMilliseconds);
            if (wait > 0)
                Thread.Sleep(wait);
        }
    }
}
