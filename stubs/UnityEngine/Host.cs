// Stand-in for the Unity player that hosts the game's scripts (no registry serves Unity): the frame
// loop (Awake/OnEnable/Start/Update/coroutines/Invoke/LateUpdate/deferred destroys, in Unity's order),
// Instantiate's copy of a hierarchy, a prefab builder in place of the scenes and prefabs that are not
// written, input in place of a touch screen, and a screen dump in place of rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Invocation
        {
            public readonly MonoBehaviour owner; public readonly string method; public readonly float at;
            public Invocation(MonoBehaviour owner, string method, float at) { this.owner = owner; this.method = method; this.at = at; }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Action> posted = new List<Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        private static int frameCount;

        /// <summary>A new, empty scene: no objects, time 0, no preferences, a fresh data folder.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); posted.Clear();
            prefabs.Clear();
            frameCount = 0; Time.time = 0; Time.deltaTime = 0;
            PlayerPrefs.DeleteAll();
            Input.keys.Clear();
            Screen.SetResolution(1280, 720, true);
            Application.ResetPersistentData();
        }

        /// <summary>Work that arrives from outside (a device, a server) and is handled on the next frame.</summary>
        public static void Post(Action action) { lock (posted) posted.Add(action); }

        /// <summary>Registers a prefab that Resources.Load finds by path.</summary>
        public static void RegisterPrefab(string path, Object prefab) { prefabs[path] = prefab; }

        /// <summary>A key pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.keys.Add(key); }

        /// <summary>A tap on a widget, as NGUI's camera sends it.</summary>
        public static void Click(GameObject go) { go.SendMessage("OnPress", true); go.SendMessage("OnPress", false); go.SendMessage("OnClick"); }

        /// <summary>A drag across a widget, as NGUI's camera sends it.</summary>
        public static void Drag(GameObject go, Vector2 delta) { go.SendMessage("OnPress", true); go.SendMessage("OnDrag", delta); go.SendMessage("OnPress", false); }

        /// <summary>The application gains or loses focus.</summary>
        public static void Focus(bool focus)
        {
            foreach (GameObject go in objects.ToArray()) go.SendMessage("OnApplicationFocus", focus);
        }

        /// <summary>
        /// Unlike Unity's player, a frame here never calls FixedUpdate or OnGUI. Time.deltaTime is
        /// the caller's value, not a measured time.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 30f)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            WWW.WaitPending();
            Action[] actions;
            lock (posted) { actions = posted.ToArray(); posted.Clear(); }
            foreach (Action a in actions) Guard(a);
            foreach (MonoBehaviour mb in Running())
                if (!mb.started && mb.onEnabled)
                {
                    mb.started = true;
                    if (CallByName(mb, "Start", null, true) is IEnumerator routine) StartCoroutine(mb, routine, null);
                }
            foreach (MonoBehaviour mb in Running()) if (mb.started && mb.onEnabled) CallByName(mb, "Update", null, true);
            foreach (Invocation inv in invokes.ToArray())
                if (inv.at <= Time.time + 1e-4f)
                {
                    invokes.Remove(inv);
                    if (inv.owner != null) CallByName(inv.owner, inv.method, null, true);
                }
            foreach (Coroutine c in coroutines.ToArray()) if (Ready(c)) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour mb in Running()) if (mb.started && mb.onEnabled) CallByName(mb, "LateUpdate", null, true);
            Input.keys.Clear();
            foreach (var d in destroys.ToArray())
                if (d.Value <= Time.time + 1e-4f) { destroys.Remove(d); DestroyNow(d.Key); }
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            float end = Time.time + seconds - 1e-4f;
            while (Time.time < end) Frame(deltaTime);
        }

        /// <summary>Runs frames until the condition holds; false if it did not within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        private static IEnumerable<MonoBehaviour> Running()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
        }

        private static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Log(e); }
        }

        /// <summary>Like Unity, the host logs what a script throws and goes on.</summary>
        private static void Log(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Debug.LogException(e);
        }

        // ---- scripts' methods by name ----

        internal static object CallByName(MonoBehaviour target, string name, object value, bool quiet)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                if (!quiet) Debug.LogError("Method " + name + " not found on " + target.GetType().Name);
                return null;
            }
            // A method found with one parameter is called with the given value, which is null for
            // Awake, Start, Update and the other frame calls. Unity does not call those message
            // methods when they take parameters and reports a script error instead.
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Log(e); return null; }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            lock (methods)
            {
                if (methods.TryGetValue(key, out MethodInfo found)) return found;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = found;
                return found;
            }
        }

        // ---- life cycle ----

        internal static Component AttachComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            return c;
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallByName(mb, "Awake", null, true);
            }
            if (mb.enabled && !mb.onEnabled && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                CallByName(mb, "OnEnable", null, true);
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            CallByName(mb, "OnDisable", null, true);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled) Wake(mb); else Disable(mb);
        }

        private static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
            return list;
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            foreach (GameObject g in Tree(go))
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    if (now && g.activeInHierarchy) Wake(mb);
                    else if (!now && mb.onEnabled)
                    {
                        Disable(mb);
                        mb.StopAllCoroutines();
                    }
                }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null)) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go);
                foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) Disable(mb);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb) Disable(mb);
                DestroyComponent(comp);
                comp.go.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) CallByName(mb, "OnDestroy", null, true);
                mb.StopAllCoroutines();
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
            }
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = owner, methodName = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static bool Ready(Coroutine c)
        {
            if (c.done || c.owner == null) { c.done = true; return false; }
            if (c.frame >= frameCount) return false; // never resumed in the frame it yielded
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= c.resumeAt;
                case WWW www: return www.isDone;
                case Coroutine nested: return nested.done;
                default: return true;
            }
        }

        private static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { Log(e); c.done = true; return; }
            object y = c.routine.Current;
            c.waitingOn = y;
            c.frame = frameCount;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator inner) c.waitingOn = StartCoroutine(c.owner, inner, null);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original)
        {
            GameObject srcRoot = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject dstRoot = CloneTree(srcRoot, null, map);
            foreach (var pair in map)
                if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
            dstRoot.isAsset = false;
            ActiveChanged(dstRoot, false);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(parent == null ? src.name + "(Clone)" : src.name);
            if (parent == null) dst.isAsset = true;
            dst.SetActive(src.activeSelf);
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.components)
                if (!(c is Transform)) map[c] = AttachComponent(dst, c.GetType());
            if (parent != null) dst.transform.parent = parent;
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, dst.transform, map);
            return dst;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        yield return f;
        }

        private static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Fields of plain classes, even ones marked Serializable, are not copied to a clone
            // here, so the clone keeps its constructor's values; Unity copies them. Every value
            // type is copied, including structs Unity would skip for lacking Serializable.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, MapValue(f.GetValue(src), map));
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(MapValue(a.GetValue(i), map), i);
                    return arr;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object item in l) list.Add(MapValue(item, map));
                    return list;
                default: return value;
            }
        }

        // ---- prefab builder ----

        /// <summary>
        /// Builds a scene object carrying T, each null public field of a component or GameObject type
        /// filled by a child object named like the field (recursively); lists, arrays and templates that
        /// need a script are the caller's to give, in given.
        /// </summary>
        public static T Build<T>(Action<T> given = null) where T : Component
        {
            return (T)Build(typeof(T), false, c => given?.Invoke((T)c));
        }

        /// <summary>The same, kept out of the scene as a prefab asset for Instantiate.</summary>
        public static T Prefab<T>(Action<T> given = null) where T : Component
        {
            return (T)Build(typeof(T), true, c => given?.Invoke((T)c));
        }

        private static Component Build(Type type, bool asset, Action<Component> given)
        {
            var go = new GameObject(type.Name) { isAsset = true };
            Component c = AttachComponent(go, type);
            given(c);
            Fill(c, new HashSet<Type> { type });
            go.isAsset = asset;
            if (!asset) ActiveChanged(go, false);
            return c;
        }

        private static void Fill(Component owner, HashSet<Type> ancestors)
        {
            foreach (FieldInfo f in SerializedFields(owner.GetType()))
            {
                Type t = f.FieldType;
                bool part = t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
                if (!part || !f.IsPublic || ancestors.Contains(t) || !ReferenceEquals(f.GetValue(owner), null)) continue;
                var child = new GameObject(f.Name);
                child.transform.parent = owner.transform;
                if (t == typeof(GameObject)) { f.SetValue(owner, child); continue; }
                Component c = t == typeof(Transform) ? child.transform : AttachComponent(child, t);
                f.SetValue(owner, c);
                Fill(c, new HashSet<Type>(ancestors) { t });
            }
        }

        // ---- screen dump ----

        /// <summary>The active scene as text: each object, its position, and what its widgets show.</summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in objects)
                if (go.transform.parent == null && go.activeInHierarchy) Dump(go, 0, sb);
            return sb.ToString();
        }

        private static void Dump(GameObject go, int depth, StringBuilder sb)
        {
            Vector3 p = go.transform.localPosition;
            sb.Append(' ', depth * 2).Append(go.name).Append(" (").Append(p.x).Append(", ").Append(p.y).Append(')');
            foreach (Component c in go.components)
            {
                string text = c.Describe();
                if (text != null) sb.Append(' ').Append(text);
            }
            sb.AppendLine();
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) Dump(child.gameObject, depth + 1, sb);
        }
    }
}
