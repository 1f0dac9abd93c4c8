// The player loop of the engine stand-in, its layout loader, and the few members (not in Unity) that the host and the tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static string scenesFolder = Path.Combine(AppContext.BaseDirectory, "Scenes");
        public static readonly List<string> printed = new List<string>();
        public static string currentScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool buildingTemplate;
        static readonly List<Object> pendingDestroy = new List<Object>();
        internal static string pendingScene;
        static double clock;

        public static void Print(string line)
        {
            Console.WriteLine(line);
            printed.Add(line);
        }
        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
            Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + at);
        }

        // ---------- host and test controls ----------
        public static void Step()
        {
            Time.frameCount++;
            clock += FrameTime;
            Time.deltaTime = FrameTime;
            Time.time = (float)clock;
            Input.BeginFrame();
            List<MonoBehaviour> behaviours = Scene().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            RunCoroutines(false);
            foreach (Component c in Scene().SelectMany(g => g.components).ToList())
            {
                if (c.destroyed || (c is Behaviour bh && !bh.enabled)) continue;
                try { c.EngineTick(); } catch (Exception e) { LogException(e); }
            }
            Physics2D.Step();
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            RunCoroutines(true);
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Step();
        }

        public static void Mouse(bool pressed, Vector2 position)
        {
            Input.nextHeld = pressed;
            Input.nextPosition = position;
        }

        public static void Touch(params Vector2[] fingers)
        {
            Input.nextTouches = fingers.ToList();
        }

        static bool InputLocked()
        {
            if (EventSystem.current != null && !EventSystem.current.enabled)
            {
                Print("Input is locked");
                return true;
            }
            return false;
        }

        // Clicks a button, flips a toggle, clicks another UI object, or taps a world object where it is on screen; then runs a frame.
        public static void Click(GameObject go)
        {
            if (!go.activeInHierarchy) Print(go.name + " is not active");
            if (InputLocked() || !go.activeInHierarchy) { Step(); return; }
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            try
            {
                if (button != null) { if (button.interactable && button.enabled) button.onClick.Invoke(); }
                else if (toggle != null) toggle.isOn = !toggle.isOn;
                else if (go.transform is RectTransform rt)
                    Send<IPointerClickHandler>(go, h => h.OnPointerClick(new PointerEventData(EventSystem.current) { position = rt.GetScreenRect().center }));
                else
                {
                    Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
                    Mouse(true, p);
                    Step();
                    Mouse(false, p);
                }
            }
            catch (Exception e) { LogException(e); }
            Step();
        }

        // Drags a UI object from where it is on screen to the point: begin, ten drag steps, end.
        public static void Drag(GameObject go, Vector2 to)
        {
            if (InputLocked()) return;
            RectTransform rt = go.transform as RectTransform;
            Vector2 from = rt != null ? rt.GetScreenRect().center : (Vector2)Camera.main.WorldToScreenPoint(go.transform.position);
            PointerEventData data = new PointerEventData(EventSystem.current) { position = from };
            Mouse(true, from);
            Step();
            Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            for (int i = 1; i <= 10; i++)
            {
                Vector2 p = Vector2.Lerp(from, to, i / 10f);
                data.position = p;
                Mouse(true, p);
                Send<IDragHandler>(go, h => h.OnDrag(data));
                Step();
            }
            Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
            Mouse(false, to);
            Step();
        }

        static void Send<T>(GameObject go, Action<T> call)
        {
            foreach (T h in go.GetComponents<T>())
            {
                if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                try { call(h); } catch (Exception e) { LogException(e); }
            }
        }

        // Any object by its path from a root, inactive ones too.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            GameObject root = objects.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0]);
            if (root == null || parts.Length == 1) return root;
            Transform t = root.transform.Find(parts[1]);
            return t != null ? t.gameObject : null;
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            printed.Clear();
            PlayerPrefs.DeleteAll();
            Input.nextHeld = false;
            Input.nextTouches.Clear();
            Input.BeginFrame();
            Input.BeginFrame();
            AudioListener.volume = 1;
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            string file = Path.Combine(scenesFolder, name + ".scene");
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            currentScene = name;
            List<GameObject> roots = BuildAll(File.ReadAllLines(file), null, null, false);
            foreach (GameObject g in roots) Activate(g);
        }

        // ---------- objects and messages ----------
        internal static IEnumerable<GameObject> Subtree(Transform t)
        {
            yield return t.gameObject;
            foreach (Transform c in t.children.ToList())
                foreach (GameObject g in Subtree(c)) yield return g;
        }

        // Active objects in hierarchy order.
        internal static IEnumerable<GameObject> Scene()
        {
            return objects.Where(g => g.transform.parent == null).ToList()
                .SelectMany(g => Subtree(g.transform)).Where(g => g.activeInHierarchy);
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            string key = type.FullName + "." + name + withArg;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] all = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                found = all.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? all.FirstOrDefault();
            }
            return methods[key] = found;
        }

        internal static object Call(Component c, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(c.GetType(), name, withArg && arg != null);
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            try { c.EngineAwake(); } catch (Exception e) { LogException(e); }
            if (c is MonoBehaviour) Call(c, "Awake");
            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        internal static void Activate(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList())
            {
                if (!g.activeInHierarchy) return;
                if (!c.awoken) Wake(c);
                else if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
            }
            foreach (Transform t in g.transform.children.ToList())
                if (t.gameObject.activeSelf) Activate(t.gameObject);
        }

        static void Disable(GameObject g, bool root)
        {
            if (!root && !g.activeSelf) return;
            foreach (Component c in g.components.ToList())
                if (c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
            foreach (Transform t in g.transform.children.ToList()) Disable(t.gameObject, false);
        }

        internal static void ActivationChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (!was && now) Activate(g);
            else if (was && !now) Disable(g, true);
        }

        internal static void DestroyLater(Object o)
        {
            pendingDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Disable(g, true);
                foreach (GameObject sub in Subtree(g.transform).ToList())
                {
                    foreach (Component c in sub.components.ToList())
                    {
                        if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
                        c.destroyed = true;
                    }
                    sub.destroyed = true;
                    objects.Remove(sub);
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
                if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---------- coroutines ----------
        internal static void Resume(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                c.resumeFrame = Time.frameCount + 1;
                c.resumeAt = 0;
                c.waitFor = null;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame) c.endOfFrame = true;
                else if (y is Coroutine other) c.waitFor = other;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (endOfFrame != c.endOfFrame) continue;
                if (endOfFrame) { c.endOfFrame = false; Resume(c); continue; }
                if (c.waitFor != null && !c.waitFor.done) continue;
                if (Time.frameCount >= c.resumeFrame && Time.time >= c.resumeAt - 0.0001f) Resume(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------- layout loader ----------
        internal static GameObject Build(string[] lines, Transform parent, string rootName, bool template)
        {
            return BuildAll(lines, parent, rootName, template)[0];
        }

        internal static List<GameObject> BuildAll(string[] lines, Transform parent, string rootName, bool template)
        {
            bool wasTemplate = buildingTemplate;
            buildingTemplate = template;
            Dictionary<string, GameObject> map = new Dictionary<string, GameObject>();
            List<GameObject> roots = new List<GameObject>();
            List<KeyValuePair<GameObject, List<string>>> entries = new List<KeyValuePair<GameObject, List<string>>>();
            string firstRoot = null;
            try
            {
                foreach (string raw in lines)
                {
                    string line = raw.Split('#')[0].Trim();
                    int colon = line.IndexOf(':');
                    if (colon < 0) continue;
                    string path = line.Substring(0, colon).Trim();
                    List<string> tokens = Tokenize(line.Substring(colon + 1));
                    if (firstRoot == null) firstRoot = path.Split('/')[0];
                    List<string> members = tokens.Where(t => t.Contains('=')).ToList();
                    string prefab = members.Where(m => m.StartsWith("prefab=")).Select(m => m.Substring(7)).FirstOrDefault();
                    GameObject go = Make(path, tokens.Contains("RectTransform"), prefab, map, roots, parent, firstRoot, rootName);
                    foreach (string typeName in tokens.Where(t => !t.Contains('=') && t != "Transform" && t != "RectTransform"))
                    {
                        Type type = FindType(typeName);
                        if (type == null) throw new Exception("Unknown component " + typeName + " in line: " + line);
                        Component c = (Component)Activator.CreateInstance(type);
                        c.gameObject = go;
                        go.components.Add(c);
                    }
                    entries.Add(new KeyValuePair<GameObject, List<string>>(go, members));
                }
                foreach (var e in entries) foreach (string m in e.Value) SetMember(e.Key, m, map, firstRoot, false);
                foreach (var e in entries) foreach (string m in e.Value) SetMember(e.Key, m, map, firstRoot, true);
            }
            finally { buildingTemplate = wasTemplate; }
            if (template) roots[0].layout = lines;
            return roots;
        }

        static GameObject Make(string path, bool rect, string prefab, Dictionary<string, GameObject> map, List<GameObject> roots,
            Transform attachTo, string firstRoot, string rootName)
        {
            if (map.TryGetValue(path, out GameObject existing)) return existing;
            int slash = path.LastIndexOf('/');
            Transform parent = slash < 0 ? attachTo : Make(path.Substring(0, slash), false, null, map, roots, attachTo, firstRoot, rootName).transform;
            string name = path.Substring(slash + 1);
            if (slash < 0 && rootName != null && name == firstRoot) name = rootName;
            GameObject go;
            if (prefab != null)
            {
                GameObject source = Resources.Load<GameObject>(prefab);
                if (source == null) throw new Exception("Missing prefab " + prefab);
                go = Build(source.layout, parent, name, buildingTemplate);
            }
            else
            {
                go = new GameObject(name, rect);
                if (parent != null) go.transform.SetParent(parent, false);
            }
            map[path] = go;
            if (slash < 0) roots.Add(go);
            return go;
        }

        static List<string> Tokenize(string s)
        {
            List<string> tokens = new List<string>();
            string cur = "";
            bool quoted = false;
            foreach (char ch in s + " ")
            {
                if (ch == '"') quoted = !quoted;
                else if (char.IsWhiteSpace(ch) && !quoted) { if (cur.Length > 0) tokens.Add(cur); cur = ""; }
                else cur += ch;
            }
            return tokens;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            return types[name] = t;
        }

        static bool IsA(Type t, string name)
        {
            for (; t != null; t = t.BaseType) if (t.Name == name) return true;
            return false;
        }

        static void SetMember(GameObject go, string token, Dictionary<string, GameObject> map, string firstRoot, bool wiring)
        {
            int eq = token.IndexOf('=');
            string key = token.Substring(0, eq), value = token.Substring(eq + 1);
            if (key == "layer" || key == "active" || key == "prefab")
            {
                if (wiring) return;
                if (key == "layer") go.layer = int.TryParse(value, out int l) ? l : LayerMask.NameToLayer(value);
                if (key == "active") go.m_active = bool.Parse(value);
                return;
            }
            string typeName = key.Contains('.') ? key.Substring(0, key.LastIndexOf('.')) : null;
            string memberName = key.Substring(key.LastIndexOf('.') + 1);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (Component c in go.components)
            {
                if (typeName != null && !IsA(c.GetType(), typeName)) continue;
                MemberInfo member = c.GetType().GetField(memberName, flags) ?? (MemberInfo)c.GetType().GetProperty(memberName, flags);
                if (member == null) continue;
                Type memberType = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                bool isEvent = typeof(UnityEventBase).IsAssignableFrom(memberType);
                if (isEvent != wiring) return;
                if (isEvent) Wire(c, member, memberType, value, go, map, firstRoot);
                else if (member is FieldInfo fi) fi.SetValue(c, Convert(value, memberType, map, firstRoot));
                else ((PropertyInfo)member).SetValue(c, Convert(value, memberType, map, firstRoot));
                return;
            }
            throw new Exception("No member " + key + " on " + go.name);
        }

        // Inspector-style wiring: the handler is called with the component that fired.
        static void Wire(Component owner, MemberInfo member, Type type, string value, GameObject go, Dictionary<string, GameObject> map, string firstRoot)
        {
            UnityEventBase evt = (UnityEventBase)(member is FieldInfo f ? f.GetValue(owner) : ((PropertyInfo)member).GetValue(owner));
            if (evt == null)
            {
                evt = (UnityEventBase)Activator.CreateInstance(type);
                if (member is FieldInfo fi) fi.SetValue(owner, evt); else ((PropertyInfo)member).SetValue(owner, evt);
            }
            evt.owner = owner;
            GameObject targetObject = go;
            if (value.StartsWith("@"))
            {
                int colon = value.IndexOf(':');
                targetObject = Resolve(value.Substring(1, colon - 1), map, firstRoot);
                value = value.Substring(colon + 1);
            }
            string typeName = value.Substring(0, value.LastIndexOf('.')), methodName = value.Substring(value.LastIndexOf('.') + 1);
            Component target = null;
            for (Transform t = targetObject.transform; t != null && target == null; t = t.parent)
                target = t.gameObject.components.FirstOrDefault(c => IsA(c.GetType(), typeName));
            if (target == null) throw new Exception("No " + typeName + " for " + go.name);
            MethodInfo m = FindMethod(target.GetType(), methodName, true);
            if (m == null) throw new Exception("No method " + value);
            evt.persistent.Add(sender => m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { sender } : null));
        }

        static GameObject Resolve(string path, Dictionary<string, GameObject> map, string firstRoot)
        {
            if (map.TryGetValue(path, out GameObject g) || map.TryGetValue(firstRoot + "/" + path, out g)) return g;
            return Find(path) ?? throw new Exception("No object " + path);
        }

        static object Convert(string v, Type t, Dictionary<string, GameObject> map, string firstRoot)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            float[] n = t.IsValueType && !t.IsPrimitive && !t.IsEnum ? v.Split(',').Select(x => float.Parse(x, ci)).ToArray() : null;
            if (t == typeof(string)) return v;
            if (t == typeof(int)) return int.Parse(v, ci);
            if (t == typeof(float)) return float.Parse(v, ci);
            if (t == typeof(bool)) return bool.Parse(v);
            if (t.IsEnum) return Enum.Parse(t, v);
            if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (t == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
            if (t.IsArray)
            {
                string[] parts = v.Split(';');
                Array a = Array.CreateInstance(t.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++) a.SetValue(Convert(parts[i], t.GetElementType(), map, firstRoot), i);
                return a;
            }
            if (v == "null") return null;
            if (v.StartsWith("res:")) return Resources.Load(v.Substring(4), t);
            if (v.StartsWith("@"))
            {
                GameObject g = Resolve(v.Substring(1), map, firstRoot);
                return t == typeof(GameObject) ? g : (object)g.GetComponent(t);
            }
            throw new Exception("Can't read " + v + " as " + t.Name);
        }
    }
}
