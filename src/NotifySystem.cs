using System;
using System.Collections.Generic;

//消息通知：按编号监听
public static class NotifySystem
{
    static Dictionary<int, Action<object>> listeners = new Dictionary<int, Action<object>>();

    public static void Listening(int id, Action<object> action)
    {
        Action<object> a;
        listeners.TryGetValue(id, out a);
        listeners[id] = a + action;
    }
    public static void RemoveListening(int id, Action<object> action)
    {
        Action<object> a;
        if (listeners.TryGetValue(id, out a))
        {
            listeners[id] = a - action;
        }
    }
    public static void Notify(int id, object obj)
    {
        Action<object> a;
        if (listeners.TryGetValue(id, out a) && a != null)
        {
            a(obj);
        }
    }
}
