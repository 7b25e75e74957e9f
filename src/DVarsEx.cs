using System.Collections.Generic;

//二周目变量
public class DVarsEx
{
    public List<int> vars = new List<int>();
    public bool HaveChange;
    public int EXVarChangeCount;

    public string SaveCloudExdata()
    {
        return string.Join(",", vars);
    }
}
