// Stand-in for the Unity engine (UnityEngine): the player loop. Engine holds the scene table that
// the host fills and the frame driver that the host calls (the only parts with no Unity
// counterpart), plus the host's inputs (keys, axes, app pause) and a reset for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene name to the builder that makes its objects (filled by the host).</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string ActiveScene { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static string DataPath;
        /// <summary>Exceptions thrown by game code inside messages and coroutines.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static bool building;
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> _toDestroy = new List<KeyValuePair<Object, double>>();
        static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> _methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static string _pendingScene;
        static readonly List<AsyncOperation> _pendingOps = new List<AsyncOperation>();
        static double _fixedAcc;

        /// <summary>Forgets every object and all engine state (tests start from here).</summary>
        public static void Reset()
        {
            foreach (Component c in components) c.destroyed = true;
            foreach (GameObject g in roots.SelectMany(Tree).ToList()) g.destroyed = true;
            roots.Clear(); components.Clear(); _coroutines.Clear(); _toDestroy.Clear();
            _keysUp.Clear(); Input.axes.Clear(); _pendingOps.Clear(); Exceptions.Clear();
            _pendingScene = null; ActiveScene = null; QuitRequested = false; building = false; _fixedAcc = 0;
            Time.Reset(); LayerMask.Reset(); Physics2D.Reset(); Camera.Reset();
        }

        /// <summary>Loads the first scene at once, as the player does at start.</summary>
        public static void Start(string scene)
        {
            _pendingScene = scene;
            LoadPending();
        }

        /// <summary>The host releases a key: GetKeyUp is true during the next frame.</summary>
        public static void ReleaseKey(KeyCode key) { _keysUp.Add(key); }
        internal static bool IsKeyUp(KeyCode key) { return _keysUp.Contains(key); }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            RunStarts();
            _fixedAcc += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (_fixedAcc >= Time.fixedDeltaTime - 1e-6)
            {
                _fixedAcc -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                ForBehaviours("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Resume(1);
            }
            Time.deltaTime = frameDelta;
            RunStarts();
            ForBehaviours("Update");
            Resume(2);
            ForBehaviours("LateUpdate");
            Resume(3);
            _keysUp.Clear();
            foreach (var d in _toDestroy.ToArray())
                if (d.Value <= Time.exactTime + 1e-6) { _toDestroy.Remove(d); DestroyNow(d.Key); }
            if (_pendingScene != null) LoadPending();
        }

        public static void RunFrames(float seconds)
        {
            int n = (int)Math.Round(seconds * 60);
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        internal static void RequestLoad(string scene, AsyncOperation op)
        {
            _pendingScene = scene;
            if (op != null) _pendingOps.Add(op);
        }

        static void LoadPending()
        {
            string name = _pendingScene;
            _pendingScene = null;
            Action builder;
            if (!Scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' is not in the scene table");
                return;
            }
            // As in Unity, the old scene is disabled whole before any of it is destroyed.
            List<GameObject> old = roots.Where(r => !r.persistent).ToList();
            foreach (GameObject r in old) if (r.activeInHierarchy) SetActiveTree(r, false);
            foreach (GameObject r in old) DestroyNow(r);
            ActiveScene = name;
            var before = new HashSet<GameObject>(roots);
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (GameObject r in roots.Where(r => !before.Contains(r)).ToList())
                if (r.activeInHierarchy) SetActiveTree(r, true);
            // The number sent is the scene name's position among the Scenes keys, whereas Unity
            // sends the scene's build-settings index.
            SendToAll("OnLevelWasLoaded", Scenes.Keys.ToList().IndexOf(name));
            foreach (AsyncOperation op in _pendingOps) op.isDone = true;
            _pendingOps.Clear();
        }

        static void SendToAll(string message, object arg)
        {
            foreach (GameObject g in Hierarchy().Where(g => g.activeInHierarchy).ToList())
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) Call(c, message, arg);
        }

        // ---- hierarchy ----
        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToArray())
                foreach (GameObject d in Tree(c.gameObject)) yield return d;
        }

        public static IEnumerable<GameObject> Hierarchy() { return roots.ToArray().SelectMany(Tree); }

        internal static void Register(Component c) { components.Add(c); }

        // ---- life cycle ----
        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake", null);
            }
            Behaviour b = c as Behaviour;
            if (!c.destroyed && c.gameObject.activeInHierarchy && (b == null || b.enabled) && !c.enabledCalled) Enable(c);
        }

        internal static void Enable(Component c)
        {
            c.enabledCalled = true;
            if (c is MonoBehaviour) Call(c, "OnEnable", null);
        }

        internal static void Disable(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            if (c is MonoBehaviour) Call(c, "OnDisable", null);
        }

        internal static void SetActiveTree(GameObject root, bool active)
        {
            if (active && building) return;
            foreach (GameObject g in Tree(root).ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (active) Wake(c);
                    else { Disable(c); StopCoroutines(c); }
                }
            }
        }

        static void RunStarts()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m == null || m.started || !m.awoken || !m.isActiveAndEnabled) continue;
                m.started = true;
                Call(m, "Start", null);
            }
        }

        static void ForBehaviours(string message)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && m.started && m.isActiveAndEnabled) Call(m, message, null);
            }
        }

        // ---- messages ----
        static MethodInfo Find(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (_methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            _methods[key] = m;
            return m;
        }

        internal static bool Call(Component c, string method, object arg)
        {
            MethodInfo m = Find(c.GetType(), method);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            if (y is IEnumerator) y = StartCoroutine(c.owner, (IEnumerator)y);
            if (y is WaitForSeconds) c.resumeAt = Time.exactTime + ((WaitForSeconds)y).seconds;
            c.wait = y;
        }

        static bool Ready(Coroutine c, int phase)
        {
            object w = c.wait;
            if (w is WaitForFixedUpdate) return phase == 1;
            if (w is WaitForEndOfFrame) return phase == 3;
            if (phase != 2) return false;
            if (w is WaitForSeconds) return Time.exactTime >= c.resumeAt - 1e-6;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }

        static void Resume(int phase)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c.owner.destroyed) c.done = true;
                if (c.done) { _coroutines.Remove(c); continue; }
                if (Ready(c, phase)) Step(c);
            }
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine c in _coroutines) if (c.owner == owner) c.done = true;
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) _toDestroy.Add(new KeyValuePair<Object, double>(obj, Time.exactTime + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject g = obj as GameObject;
            if (g == null)
            {
                Component c = (Component)obj;
                // Destroying a Transform here destroys its whole GameObject; Unity refuses to
                // destroy a Transform and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                Disable(c);
                StopCoroutines(c);
                if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
                return;
            }
            if (g.activeInHierarchy) SetActiveTree(g, false);
            List<GameObject> tree = Tree(g).ToList();
            foreach (GameObject x in tree)
                foreach (Component c in x.components.ToArray())
                    if (c.awoken && c is MonoBehaviour && !c.destroyed) Call(c, "OnDestroy", null);
            Transform p = g.transform._parent;
            if (p != null) p.children.Remove(g.transform);
            else roots.Remove(g);
            foreach (GameObject x in tree)
            {
                x.destroyed = true;
                foreach (Component c in x.components) { c.destroyed = true; components.Remove(c); }
            }
        }

        // ---- Instantiate: the copy of a tree with its inner references pointed at the copies ----
        internal static Object Copy(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(src, parent, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, typeof(Behaviour), map, 0);
            }
            finally { building = wasBuilding; }
            copy.name = src.name + "(Clone)";
            if (!building && copy.activeInHierarchy) SetActiveTree(copy, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.SetActiveRaw(src.activeSelf);
            map[src] = g;
            map[src.transform] = g.transform;
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
                map[c] = n;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        static readonly object Skip = new object();

        static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != stop && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every field that is not readonly is copied, private ones included, unless it
                    // is marked NonSerialized. Unity's Instantiate copies only public or
                    // SerializeField fields and leaves the others at their initial values.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    object v = CopyValue(f.GetValue(src), f.FieldType, map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static object CopyValue(object v, Type type, Dictionary<object, object> map, int depth)
        {
            if (typeof(Delegate).IsAssignableFrom(type) || depth > 8) return Skip;
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            if (type.IsPrimitive || type.IsEnum || v is string) return v;
            if (type.IsArray)
            {
                Array a = (Array)v, n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), type.GetElementType(), map, depth + 1);
                    n.SetValue(e == Skip ? a.GetValue(i) : e, i);
                }
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v, n = (IList)Activator.CreateInstance(type);
                foreach (object x in l)
                {
                    object e = CopyValue(x, type.GetGenericArguments()[0], map, depth + 1);
                    n.Add(e == Skip ? x : e);
                }
                return n;
            }
            if (v.GetType().Namespace != null && v.GetType().Namespace.StartsWith("System")) return Skip;
            if (!v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v.GetType().IsValueType ? v : Skip;
            object copy = v.GetType().IsValueType ? v : Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, null, map, depth + 1);
            return copy;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static int frameCount { get; private set; }
        static double _time, _unscaled;
        public static float time { get { return (float)_time; } }
        internal static double exactTime { get { return _time; } }
        internal static double exactUnscaledTime { get { return _unscaled; } }

        internal static void BeginFrame()
        {
            frameCount++;
            // Every frame lasts exactly 1/60 s whatever targetFrameRate is or however much real
            // time passed, whereas Unity measures the real time between frames.
            unscaledDeltaTime = 1f / 60f;
            deltaTime = unscaledDeltaTime * timeScale;
            _time += deltaTime;
            _unscaled += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            _time = _unscaled = 0; frameCount = 0; timeScale = 1; deltaTime = 0; unscaledDeltaTime = 0; fixedDeltaTime = 0.02f;
        }
    }

    /// <summary>
    /// Only two keys exist here, unlike Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyUp(KeyCode key) { return Engine.IsKeyUp(key); }
        /// <summary>
        /// An unknown axis name gives 0 here, whereas Unity throws an ArgumentException for an axis
        /// not set up in its Input Manager.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        /// <summary>Host side: the value GetAxis gives for the name.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }
    }

    public static class Application
    {
        public static int targetFrameRate = 60;
        public static string bundleIdentifier = "com.streetracing.game";
        public static string persistentDataPath
        {
            get
            {
                // The path is Engine.DataPath, or a fixed folder under the user's home, and the
                // folder is created on every read. Unity gives a platform folder derived from the
                // player settings.
                string p = Engine.DataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".streetracing");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// This only prints the URL, whereas Unity opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        /// <summary>
        /// This only prints and sets QuitRequested, which RunFrames checks before each frame; Frame
        /// keeps running if called directly. Unity closes the application.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Both draw nothing here, whereas in Unity they draw lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0) { }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields, whereas Unity reports the real screen size through
        /// read-only properties.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.RequestLoad(name, null); }
        /// <summary>
        /// mode is ignored, so Additive also unloads the current scene; Unity keeps the current
        /// scene loaded for Additive.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(name, op);
            return op;
        }
    }
}

namespace UnityEngine.UI
{
    // The files import UnityEngine.UI but use none of its types.
    internal static class Placeholder { }
}
