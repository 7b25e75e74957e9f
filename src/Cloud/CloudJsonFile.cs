using System.IO;

namespace Assets.A.Module.Cloud
{
    //云存档的本地文件
    public static class CloudJsonFile
    {
        //n == 1 覆盖写，否则追加
        public static void WriteCloundFile(string content, int n)
        {
            Write(OVal.cloudJsonPath, content, n != 1);
        }

        public static void WriteSaveFile(string s)
        {
            Write(OVal.localSaveJsonPath, s, false);
        }

        public static void WriteCloundEXFile(string ex, bool isNormal)
        {
            Write(isNormal ? OVal.cloudNormalEXJsonPath : OVal.cloudFreeEXJsonPath, ex, false);
        }

        static void Write(string path, string s, bool append)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (append)
                File.AppendAllText(path, s);
            else
                File.WriteAllText(path, s);
        }
    }
}
