using System.Collections.Generic;
using System.IO;

//游戏数据
public class DMain
{
    public DHeader header;
    public int GWidth, GHeight;
    public DSystem system;
    public DCharacter chatCharacter;
    public string ProjectName;
    public DStory[] Stories;
    public Dictionary<int, byte[]> StoriesInfo = new Dictionary<int, byte[]>();
    public DFloatButtonData[] flaotButtonDatas;
    public List<string> updateFiles = new List<string>();

    string UpdateDir
    {
        get { return OVal.ResourcesPathBase + "Update/"; }
    }
    //更新目录下的散文件
    public void GetUpdateFiles()
    {
        updateFiles = new List<string>();
        if (Directory.Exists(UpdateDir))
        {
            updateFiles.AddRange(Directory.GetFiles(UpdateDir, "*", SearchOption.AllDirectories));
        }
    }
    //散文件顶替 Resources.oge 中的同名资源：iIndex[2] 为其在 updateFiles 中的序号
    public void LoadUpdateFiles(List<string> files)
    {
        for (int i = 0; i < files.Count; i++)
        {
            string name = Path.GetRelativePath(UpdateDir, files[i]).Replace('\\', '/').ToLower();
            OVal.hashResources[name] = new int[] { 0, (int)new FileInfo(files[i]).Length, i };
        }
    }
    public void Dispose()
    {
        if (OVal.fileResources != null)
        {
            OVal.fileResources.Close();
            OVal.fileResources = null;
        }
        OVal.ResBytes = null;
    }
}
