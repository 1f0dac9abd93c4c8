// Stand-in for Unity's object model: objects, game objects, components, behaviours, transforms and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string m_name = "";
        internal bool destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public int GetInstanceID() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.DestroyLater(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            // On a child, this stub keeps the whole root hierarchy. Unity applies
            // DontDestroyOnLoad only to root objects and only warns for others.
            if (g) g.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Instantiate(original);
            Transform t = o as Transform ?? (o as GameObject)?.transform ?? (o as Component).transform;
            t.position = position;
            t.rotation = rotation;
            return o;
        }
        // A copy is built afresh from the layout the original came from.
        public static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            // Only objects built from a layout can be copied; any other throws
            // NotSupportedException, whereas Unity clones any object, including ones made in code.
            if (src.layout == null) throw new NotSupportedException("Instantiate needs a prefab: " + src.name);
            GameObject copy = Engine.Build(src.layout, null, src.name + "(Clone)", false);
            Engine.Activate(copy);
            return original is GameObject ? copy : (Object)copy.GetComponent(original.GetType());
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Scene().SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_active = true, keep, template;
        internal string[] layout;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            template = Engine.buildingTemplate;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!template) Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return !template && !destroyed && m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            Engine.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, methodName, value, true);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                GameObject g = Engine.Find(name.TrimStart('/'));
                return g != null && g.activeInHierarchy ? g : null;
            }
            return Engine.Scene().FirstOrDefault(g => g.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        internal bool awoken, started;

        // Built-in components do their engine work here: once on first activation, then every frame.
        protected internal virtual void EngineAwake() { }
        protected internal virtual void EngineTick() { }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Engine.Subtree(transform).Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().ToArray();
        }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            Engine.Resume(c);
            return c;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal float resumeAt;
        internal int resumeFrame;
        internal Coroutine waitFor;
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_localPosition;
        Vector3 m_localScale = Vector3.one;
        Quaternion m_rotation = Quaternion.identity;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 wp = position, ws = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (m_parent != null) m_parent.children.Remove(this);
            m_parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                localScale = p == null ? ws : Div(ws, p.lossyScale);
            }
            Engine.ActivationChanged(gameObject, was);
        }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public void SetAsLastSibling()
        {
            List<Transform> list = m_parent != null ? m_parent.children : null;
            if (list != null) { list.Remove(this); list.Add(this); }
            else { Engine.objects.Remove(gameObject); Engine.objects.Add(gameObject); }
        }
        /// <summary>
        /// A root transform always reports 0 here, whereas Unity gives its position among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return m_parent != null ? m_parent.children.IndexOf(this) : 0; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Mul(m_parent.lossyScale, m_localScale); } }
        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        /// <summary>
        /// Rotation is stored as set and never combined with the parent's, unlike Unity, where it
        /// is the world rotation built up the parent chain.
        /// </summary>
        public Quaternion rotation { get { return m_rotation; } set { m_rotation = value; } }
        /// <summary>
        /// Position, TransformPoint and InverseTransformPoint use only offsets and lossy scale and
        /// ignore rotation. Unity applies rotation too, so the two agree only where every rotation
        /// is identity.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + Mul(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return Div(p - position, lossyScale); }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
        }
    }

    // UI transform: a box of sizeDelta centred on anchoredPosition within its parent.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        Vector2 ParentSize { get { RectTransform p = parent as RectTransform; return p != null ? p.sizeDelta : Vector2.zero; } }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - sizeDelta / 2 + ParentSize / 2; }
            set { SetCorners(value - ParentSize / 2, offsetMax + ParentSize / 2); }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + sizeDelta / 2 - ParentSize / 2; }
            set { SetCorners(offsetMin - ParentSize / 2, value + ParentSize / 2); }
        }
        void SetCorners(Vector2 min, Vector2 max)
        {
            sizeDelta = max - min;
            anchoredPosition = (min + max) / 2;
        }
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

        // Where this object lies on screen, through its outermost Canvas.
        internal Rect GetScreenRect()
        {
            Transform canvas = null;
            for (Transform t = this; t != null; t = t.parent)
                if (t.GetComponent<Canvas>() != null) canvas = t;
            if (canvas == null) return new Rect(0, 0, 0, 0);
            Vector3 s = canvas.lossyScale, rel = position - canvas.position, ls = lossyScale;
            Vector2 size = new Vector2(sizeDelta.x * ls.x / s.x, sizeDelta.y * ls.y / s.y);
            Vector2 centre = new Vector2(rel.x / s.x + Screen.width / 2f, rel.y / s.y + Screen.height / 2f);
            return new Rect(centre.x - size.x / 2, centre.y - size.y / 2, size.x, size.y);
        }
    }
}
