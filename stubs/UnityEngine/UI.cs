// Unity 引擎的替身（stand-in），不是 Unity：UI 的 Button、RawImage 与 EventSystem 的点击测试。
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class RawImage : Component
    {
        public Texture2D texture;
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;

        /// <summary>
        /// Here a point counts when it falls inside the rectangle of any active Button or RawImage,
        /// unlike Unity, which asks the scene's raycasters.
        /// </summary>
        public bool IsPointerOverGameObject() { return Hit(false) != null; }

        // 按下记住被按的对象；松开时最上层（层级顺序最后）的按钮收到 onClick
        internal void Process()
        {
            if (Input.GetMouseButtonDown(0)) currentSelectedGameObject = Hit(false);
            if (Input.GetMouseButtonUp(0))
            {
                GameObject g = Hit(true);
                if (g != null) g.GetComponent<Button>().onClick.Invoke();
            }
        }

        GameObject Hit(bool buttonOnly)
        {
            float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
            GameObject hit = null;
            List<GameObject> order = new List<GameObject>();
            foreach (GameObject g in GameObject.all) if (g.transform.parent == null) Walk(g.transform, order);
            foreach (GameObject g in order)
            {
                if (!g.activeInHierarchy || g.GetComponent<Button>() == null && (buttonOnly || g.GetComponent<RawImage>() == null)) continue;
                RectTransform r = (RectTransform)g.transform;
                float left = r.anchoredPosition.x, top = -r.anchoredPosition.y;
                if (x >= left && x < left + r.sizeDelta.x && y >= top && y < top + r.sizeDelta.y) hit = g;
            }
            return hit;
        }

        static void Walk(Transform t, List<GameObject> order)
        {
            order.Add(t.gameObject);
            foreach (Transform c in t.children) Walk(c, order);
        }
    }
}
