using System;
using System.IO;

//日志写到 OVal.logPath
public class LogUtils
{
    static LogUtils instance;
    public static LogUtils GetInstance()
    {
        if (instance == null)
        {
            instance = new LogUtils();
        }
        return instance;
    }
    //路径未定（游戏未开始）时不写
    public void WriteLog(string s)
    {
        if (OVal.logPath == null)
        {
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(OVal.logPath));
        File.AppendAllText(OVal.logPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + s + "\n");
    }
}
