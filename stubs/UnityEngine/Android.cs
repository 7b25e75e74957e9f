// Unity 引擎的替身（stand-in），不是 Unity：AndroidJavaObject 把调用按方法名转给宿主登记的 C# 对象（手机应用替身的 Activity）。
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        static Dictionary<string, object> registered = new Dictionary<string, object>();
        internal object target;

        public static void Register(string className, string field, object target)
        {
            registered[className + "." + field] = target;
        }

        internal static object Lookup(string key)
        {
            object o;
            registered.TryGetValue(key, out o);
            return o;
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

        object Invoke(string methodName, object[] args)
        {
            return target.GetType().GetMethod(methodName).Invoke(target, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject { target = Lookup(className + "." + fieldName) };
        }
    }
}
