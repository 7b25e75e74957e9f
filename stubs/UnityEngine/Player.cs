// Unity 引擎的替身（stand-in），不是 Unity：宿主驱动的帧循环（Player 是替身自己的 API，供宿主与测试），
// 以及 Time、Input、Screen、Application、Debug。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public static string resourcesFolder = "Resources";
        public static string serverRedirect = Environment.GetEnvironmentVariable("UNITY_SERVER_REDIRECT");
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<string[]> messages = new List<string[]>();
        static bool endOfFrame, hostDown;

        public static void UnitySendMessage(string objectName, string method, string arg)
        {
            lock (messages) messages.Add(new[] { objectName, method, arg });
        }

        public static void Touch(float x, float yFromTop, bool down)
        {
            Input.mousePosition = new Vector3(x, Screen.height - yFromTop, 0);
            hostDown = down;
        }

        public static void Pause(bool isPause)
        {
            foreach (MonoBehaviour m in behaviours.ToArray()) if (!m.destroyed) Call(m, "OnApplicationPause", isPause);
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time = Time.realtimeSinceStartup = Time.frameCount / 60f;
            Input.prev = Input.cur;
            Input.cur = hostDown;
            string[][] msgs;
            lock (messages) { msgs = messages.ToArray(); messages.Clear(); }
            foreach (string[] m in msgs) Deliver(m[0], m[1], m[2]);
            behaviours.RemoveAll(b => b.destroyed);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                Call(b, "Update");
            }
            Resume(false);
            EventSystems.EventSystem.current.Process();
            endOfFrame = true;
            Resume(true);
            endOfFrame = false;
            coroutines.RemoveAll(c => c.done);
        }

        static void Resume(bool eof)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || (c.owner.destroyed) || (c.wait is WaitForEndOfFrame) != eof || Time.frameCount < c.readyFrame) continue;
                if (c.wait is WWW w && !w.isDone) continue;
                if (c.wait is Coroutine inner && !inner.done) continue;
                Step(c);
            }
        }

        // 协程执行到下一个 yield
        internal static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.wait = c.routine.Current;
            c.readyFrame = Time.frameCount + 1;
            if (c.wait is WaitForSeconds s) c.readyFrame = Time.frameCount + Math.Max(1, (int)Math.Round(s.seconds * 60));
            if (c.wait is WaitForEndOfFrame && !endOfFrame) c.readyFrame = Time.frameCount;
        }

        static void Deliver(string objectName, string method, string arg)
        {
            GameObject g = GameObject.all.Find(o => o.name == objectName);
            if (g == null) return;
            foreach (Component c in g.comps.ToArray())
            {
                MethodInfo mi = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (mi == null) continue;
                ParameterInfo[] ps = mi.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    Type t = ps[i].ParameterType;
                    args[i] = i == 0 && !string.IsNullOrEmpty(arg) ? Convert.ChangeType(arg, t) : ps[i].HasDefaultValue ? ps[i].DefaultValue : (t.IsValueType ? Activator.CreateInstance(t) : null);
                }
                Invoke(c, mi, args);
            }
        }

        internal static void Call(MonoBehaviour m, string method, params object[] args)
        {
            MethodInfo mi = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (mi != null) Invoke(m, mi, mi.GetParameters().Length == 0 ? null : args);
        }

        static void Invoke(object target, MethodInfo mi, object[] args)
        {
            try
            {
                object r = mi.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour m) m.StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static int frameCount;
        public static float time, realtimeSinceStartup;
        public static float deltaTime = 1 / 60f;
    }

    public static class Input
    {
        internal static bool cur, prev;
        public static Vector3 mousePosition;
        public static bool GetMouseButtonDown(int button) { return cur && !prev; }
        public static bool GetMouseButtonUp(int button) { return !cur && prev; }
        public static bool GetMouseButton(int button) { return cur; }
        public static int touchCount { get { return cur ? 1 : 0; } }
    }

    public static class Screen
    {
        public static int width = 540, height = 960;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static string dataPath = "", persistentDataPath = "";
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate;

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger logger = new Logger();
        public static void Log(object message)
        {
            if (logger.logEnabled) Application.Log(message + "", "", LogType.Log);
        }
        public static void LogError(object message) { Application.Log(message + "", "", LogType.Error); }
        public static void LogException(Exception e) { Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
    }
}
