// Unity 引擎的替身（stand-in），不是 Unity：对象模型，只有本项目调用的部分。
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        // 预制体：按类型新建组件；其它对象原样返回
        public static Object Instantiate(Object o)
        {
            GameObject g = o as GameObject;
            if (g == null) return o;
            GameObject copy = new GameObject(g.name + "(Clone)");
            foreach (Type t in g.prefabTypes) copy.AddComponent(t);
            return copy;
        }

        public static void Destroy(Object o)
        {
            if (o is Component c && !(o is Transform))
            {
                c.gameObject.comps.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour cm) Player.Call(cm, "OnDestroy");
                return;
            }
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            if (g == null || g.destroyed) return;
            g.transform.SetParent(null);
            g.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = this };
            Player.coroutines.Add(c);
            Player.Step(c);
            return c;
        }
        public void StopCoroutine(Coroutine c)
        {
            if (c != null) c.done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Player.coroutines) if (c.owner == this) c.done = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> comps = new List<Component>();
        internal List<Type> prefabTypes = new List<Type>();
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            comps.Add(transform);
            if (inScene) all.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value) { activeSelf = value; }

        public static GameObject Find(string name)
        {
            return all.Find(g => g.transform.parent == null && g.activeSelf && g.name == name);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t) return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            comps.Add(c);
            if (c is MonoBehaviour m)
            {
                Player.behaviours.Add(m);
                Player.Call(m, "Awake");
            }
            return c;
        }

        internal void Kill()
        {
            destroyed = true;
            all.Remove(this);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
            foreach (Component c in comps)
            {
                c.destroyed = true;
                if (c is MonoBehaviour m) Player.Call(m, "OnDestroy");
            }
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition, localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (parent != null) parent.children.Remove(this);
            parent = p;
            if (p != null) p.children.Add(this);
        }
        public Transform Find(string n) { return children.Find(c => c.gameObject.name == n); }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta;
        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(anchoredPosition.x, anchoredPosition.y, 0); }
            set { anchoredPosition = new Vector2(value.x, value.y); }
        }
    }
}
