/*
 * Keeps named timers in a dictionary, each one a TimeTick component on its own new GameObject, and
 * exposes them through the static instance set in Awake. Reads return 0 or an empty string for an
 * unknown key. A value can be formatted as seconds, minutes:seconds or hours:minutes:seconds.
 * Removing one key, or all of them, destroys the owning GameObjects along with the entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobleTime : MonoBehaviour
{

    /// <summary>
    /// Holds whichever component ran Awake last, and stays null until one has.
    /// </summary>
    public static GlobleTime instance;

    Dictionary<string, TimeTick> timeDic = new Dictionary<string, TimeTick>();

    void Awake()
    {
        instance = this;
    }

    //添加计时key
    public void AddTimeKey(string key, int value, System.Action action = null)
    {
        // Clearing first destroys any timer already stored under this key and keeps Dictionary.Add
        // from throwing on a duplicate.
        ClearKey(key);
        GameObject tempGo = new GameObject();
        TimeTick temp = tempGo.AddComponent<TimeTick>();
        if (temp != null)
        {
            temp.SetTimeValue(value);
            if (action != null)
            {
                temp.SetTimeAction(action);
            }
        }
        timeDic.Add(key, temp);
    }

    //获取计时value
    public int GetTimeValue(string key)
    {
        if (timeDic.ContainsKey(key))
        {
            TimeTick temp = timeDic[key];
            // A Unity object destroyed elsewhere compares equal to null, so it reads as 0 here.
            if (temp != null)
            {
                return temp.GetTimeValue();
            }
            return 0;
        }
        else
        {
            return 0;
        }
    }

    //根据类型type获得对应的时间格式字符串
    public string GetTimeValueByType(string key, int type)
    {
        if (timeDic.ContainsKey(key))
        {
            TimeTick temp = timeDic[key];
            int value = 0;
            if (temp != null)
            {
                value = temp.GetTimeValue();
            }
            return GetTimeStringType(value, type);
        }
        return string.Empty;
    }

    //根据int秒
    public string GetTimeStringType(int temp, int type)
    {
        // Example: 3725 seconds gives "05" for type 1, "02:05" for type 2 (hours dropped) and
        // "01:02:05" for type 3; any other type gives an empty string.
        System.TimeSpan span = new System.TimeSpan(0, 0, temp);

        if (type == 1)
        {
            return string.Format("{0:D2}", span.Seconds);
        }
        else if (type == 2)
        {
            return string.Format("{0:D2}", span.Minutes) + ":" + string.Format("{0:D2}", span.Seconds);
        }
        else if (type == 3)
        {
            return string.Format("{0:D2}", (int)span.TotalHours) + ":" + string.Format("{0:D2}", span.Minutes) + ":" + string.Format("{0:D2}", span.Seconds);
        }
        else
        {
            return string.Empty;
        }
    }

    //删除计时key
    public void ClearKey(string key)
    {
        if (timeDic.ContainsKey(key))
        {
            TimeTick temp = timeDic[key];
            if (temp != null)
            {
                Destroy(temp.gameObject);
            }
            timeDic.Remove(key);

        }

    }

    public void Clear()
    {
        foreach (string key in timeDic.Keys)
        {
            TimeTick temp = timeDic[key];
            if (temp != null)
            {
                Destroy(temp.gameObject);
            }
        }

        // Entries are removed only after the loop, because changing the dictionary while
        // enumerating its keys would throw.
        timeDic.Clear();
    }
}
