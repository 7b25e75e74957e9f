using System;
using System.Collections;
using System.Collections.Generic;
using XUPorterJSON;

namespace Assets.A.Module.Cloud
{
    //存档信息与 json 互转
    public class OperationFrame
    {
        public string ParaseFrameInfo(FrameInfo f, int i)
        {
            return "{\"" + i + "\":" + ParaseNormalFrameInfo(f) + "}";
        }

        public string ParaseNormalFrameInfo(FrameInfo f)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("IsFreeLimit", f.Header.IsFreeLimit);
            d.Add("SaveTime", f.Header.SaveTime);
            d.Add("StoryId", f.Header.StoryId);
            d.Add("StoryName", f.Header.StoryName);
            return MiniJSON.jsonEncode(d);
        }

        public FrameInfo DeParseFrameInfo(int i, Hashtable table)
        {
            FrameInfo f = new FrameInfo();
            f.index = i;
            f.Header.IsFreeLimit = Convert.ToBoolean(table["IsFreeLimit"]);
            f.Header.SaveTime = Convert.ToString(table["SaveTime"]);
            f.Header.StoryId = Convert.ToInt32(table["StoryId"]);
            f.Header.StoryName = Convert.ToString(table["StoryName"]);
            return f;
        }
    }
}
