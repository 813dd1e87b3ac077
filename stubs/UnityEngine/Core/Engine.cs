// The runtime driver that plays Unity's part (not a Unity type): it keeps every object, runs the
// messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) in a frame
// loop on a fixed step, destroys at the end of the frame and swaps scenes built by player/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class SceneEntry
        {
            public int index;
            public string name;
            public Action build;
        }

        /// <summary>The messages a component type answers, looked up once per type.</summary>
        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnDestroy, OnGUI;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> comps = new List<Component>();   // all but Transforms, in creation order
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> delayedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<int, SceneEntry> scenes = new Dictionary<int, SceneEntry>();
        static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static SceneEntry pendingLoad;
        static bool loading;
        internal static int defer;   // > 0 while a scene or a copy is being built: Awake/OnEnable wait

        internal static bool inFrame, inFixed;
        internal static int loadedLevel = -1;
        internal static string loadedLevelName = "";
        internal static string persistentPathOverride;

        /// <summary>Before FixedUpdate/Update of a frame (Input rolls its key states here).</summary>
        public static event Action FrameStarted;
        /// <summary>After each FixedUpdate pass (physics checks).</summary>
        public static event Action FixedStepped;
        /// <summary>After LateUpdate.</summary>
        public static event Action FrameEnded;

        /// <summary>Set by Application.Quit; the player ends when it sees it.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Live scene objects (active or not; prefabs and destroyed ones left out).</summary>
        public static IEnumerable<GameObject> AllGameObjects
        {
            get
            {
                List<GameObject> list = new List<GameObject>();
                foreach (GameObject g in objects)
                    if (!g.destroyed && !IsAsset(g)) list.Add(g);
                return list;
            }
        }

        // ---- scenes ----

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new SceneEntry { index = buildIndex, name = name, build = build };
        }

        static SceneEntry FindScene(int index)
        {
            SceneEntry s;
            return scenes.TryGetValue(index, out s) ? s : null;
        }

        static SceneEntry FindScene(string name)
        {
            foreach (SceneEntry s in scenes.Values)
                if (s.name == name) return s;
            return null;
        }

        internal static void LoadLevel(int index, string name)
        {
            string what = name ?? index.ToString();
            Debug.Log("LoadLevel " + what);
            SceneEntry s = name == null ? FindScene(index) : FindScene(name);
            if (s == null)
            {
                Debug.LogError("Level '" + what + "' couldn't be loaded: no scene builder is registered for it");
                return;
            }
            if (inFrame || loading || defer > 0) pendingLoad = s;
            else DoLoad(s);
        }

        internal static AsyncOperation LoadLevelAsync(int index, string name)
        {
            string what = name ?? index.ToString();
            Debug.Log("LoadLevelAsync " + what);
            AsyncOperation op = new AsyncOperation();
            op.scene = name == null ? FindScene(index) : FindScene(name);
            if (op.scene == null)
            {
                Debug.LogError("Level '" + what + "' couldn't be loaded: no scene builder is registered for it");
                op.progress = 1f;
                op.isDone = true;
                return op;
            }
            asyncLoads.Add(op);
            return op;
        }

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad, then builds the scene.</summary>
        static void DoLoad(SceneEntry s)
        {
            loading = true;
            try
            {
                FlushDestroys();
                foreach (GameObject g in objects.ToArray())
                {
                    if (g.destroyed || g.transform.parentTf != null || g.isAsset || g.keepOnLoad) continue;
                    DestroyNow(g);
                }
                loadedLevel = s.index;
                loadedLevelName = s.name;
                Time.levelLoadNow = Time.now;
                // The scene is made by calling the builder Action registered under that index or
                // name, not by reading scene data as Unity does. If the builder throws, Build only
                // logs the exception, and the load still counts as done.
                Build(s.build);
            }
            finally { loading = false; }
        }

        /// <summary>
        /// Runs build with Awake/OnEnable held back until it returns, as a scene load or Instantiate does,
        /// so the builder can set fields as the inspector would before the objects wake.
        /// </summary>
        public static void Build(Action build)
        {
            defer++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { defer--; }
            SyncAll();
        }

        /// <summary>A prefab: an object that never runs and is never found, only copied by Instantiate. Parent children under it before adding their components.</summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject g = new GameObject(name);
            g.isAsset = true;
            return g;
        }

        // ---- registry and activation ----

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static void Register(Component c)
        {
            if (!(c is Transform)) comps.Add(c);
        }

        internal static bool IsAsset(GameObject g) { return g.transform.root.go.isAsset; }

        /// <summary>Takes part in the frame: not destroyed, active in the hierarchy and not a prefab.</summary>
        internal static bool Live(GameObject g)
        {
            if (g == null || g.destroyed) return false;
            for (Transform t = g.transform; ; t = t.parentTf)
            {
                if (!t.go.activeFlag) return false;
                if (t.parentTf == null) return !t.go.isAsset;
            }
        }

        static bool Enabled(Component c)
        {
            Behaviour b = c as Behaviour;
            return b == null || b.isEnabled;
        }

        static void SyncAll()
        {
            if (defer > 0) return;
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parentTf == null) Sync(g);
        }

        /// <summary>Brings the messages of g and its children in line with their state: Awake the first time an object is live, OnEnable/OnDisable as it turns on and off.</summary>
        internal static void Sync(GameObject g)
        {
            if (defer > 0 || g.destroyed || g.dying) return;
            foreach (Component c in g.components.ToArray()) SyncComponent(c);
            foreach (Transform child in g.transform.children.ToArray()) Sync(child.go);
        }

        internal static void SyncComponent(Component c)
        {
            if (defer > 0 || c.destroyed || c.dying || c.go.dying || c is Transform) return;
            bool live = Live(c.go);
            if (live && !c.awoken)
            {
                c.awoken = true;
                Call(c, Get(c).Awake);
                if (c.destroyed) return;
                live = Live(c.go);
            }
            if (live && Enabled(c) && !c.onEnabled)
            {
                c.onEnabled = true;
                if (!c.started && !startQueue.Contains(c)) startQueue.Add(c);
                Call(c, Get(c).OnEnable);
            }
            else if ((!live || !Enabled(c)) && c.onEnabled)
            {
                c.onEnabled = false;
                if (!live) Scheduler.StopAll(c);
                Call(c, Get(c).OnDisable);
            }
        }

        // ---- messages ----

        internal static Messages Get(Component c)
        {
            Type t = c.GetType();
            Messages m;
            if (!messageCache.TryGetValue(t, out m))
            {
                m = new Messages
                {
                    Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0),
                    OnDisable = FindMethod(t, "OnDisable", 0), Start = FindMethod(t, "Start", 0),
                    FixedUpdate = FindMethod(t, "FixedUpdate", 0), Update = FindMethod(t, "Update", 0),
                    LateUpdate = FindMethod(t, "LateUpdate", 0), OnDestroy = FindMethod(t, "OnDestroy", 0),
                    OnGUI = FindMethod(t, "OnGUI", 0),
                };
                messageCache[t] = m;
            }
            return m;
        }

        /// <summary>The most derived method of that name (any access) taking paramCount parameters.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            MethodInfo found;
            if (methodCache.TryGetValue((type, name, paramCount), out found)) return found;
            for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount) { found = m; break; }
                }
            }
            methodCache[(type, name, paramCount)] = found;
            return found;
        }

        /// <summary>Calls a message; an exception it throws is logged and the frame goes on, as in Unity.</summary>
        internal static object Call(Component target, MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        /// <summary>SendMessage: every component of an active object with the method (any access), enabled or not.</summary>
        internal static void Send(GameObject g, string methodName, object value, SendMessageOptions options)
        {
            if (!Live(g)) return;
            bool received = false;
            foreach (Component c in g.components.ToArray())
            {
                if (c.destroyed || c is Transform) continue;
                MethodInfo none = FindMethod(c.GetType(), methodName, 0);
                MethodInfo one = FindMethod(c.GetType(), methodName, 1);
                Type p = one == null ? null : one.GetParameters()[0].ParameterType;
                bool fits = p != null && (value == null ? !p.IsValueType : p.IsInstanceOfType(value));
                if (fits && (value != null || none == null))
                {
                    received = true;
                    Call(c, one, value);
                }
                else if (none != null)
                {
                    received = true;
                    Call(c, none);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>OnApplicationPause(bool) or OnApplicationPause() to every live component, as a phone going to background and back.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (Component c in LiveComponents())
            {
                MethodInfo m = FindMethod(c.GetType(), "OnApplicationPause", 1);
                if (m != null && m.GetParameters()[0].ParameterType == typeof(bool)) Call(c, m, paused);
                else Call(c, FindMethod(c.GetType(), "OnApplicationPause", 0));
            }
        }

        static List<Component> LiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (Component c in comps)
                if (!c.destroyed && c.awoken && Live(c.go)) list.Add(c);
            return list;
        }

        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (Component c in LiveComponents()) Call(c, FindMethod(c.GetType(), "OnApplicationQuit", 0));
            PlayerPrefs.Save();
        }

        internal static Object[] FindObjects(Type type, bool firstOnly, bool inactiveToo = false)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject g in objects.ToArray())
            {
                if (inactiveToo ? g.destroyed : !Live(g)) continue;
                if (type.IsInstanceOfType(g)) found.Add(g);
                else
                {
                    foreach (Component c in g.components)
                        if (type.IsInstanceOfType(c)) found.Add(c);
                }
                if (firstOnly && found.Count > 0) break;
            }
            return found.ToArray();
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.IsAlive(obj)) return;
            if (t > 0f) delayedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        /// <summary>Destroys at once: OnDisable then OnDestroy for each component that woke, children included.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj) || obj.dying) return;
            GameObject g = obj as GameObject;
            if (g != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(g, tree);
                foreach (GameObject x in tree) x.dying = true;
                foreach (GameObject x in tree)
                    foreach (Component c in x.components.ToArray())
                        if (!(c is Transform)) TearDown(c);
                g.transform.AttachTo(null);
                foreach (GameObject x in tree)
                {
                    foreach (Component c in x.components) c.destroyed = true;
                    x.destroyed = true;
                }
                return;
            }
            Component comp = obj as Component;
            if (comp is Transform)
            {
                Debug.LogError("Destroying the Transform of '" + comp.name + "' is not allowed; destroy the GameObject instead");
                return;
            }
            if (comp != null)
            {
                comp.dying = true;
                TearDown(comp);
                comp.go.components.Remove(comp);
                comp.destroyed = true;
                return;
            }
            obj.destroyed = true;
        }

        static void Collect(GameObject g, List<GameObject> tree)
        {
            tree.Add(g);
            foreach (Transform child in g.transform.children) Collect(child.go, tree);
        }

        static void TearDown(Component c)
        {
            if (c.onEnabled)
            {
                c.onEnabled = false;
                Call(c, Get(c).OnDisable);
            }
            Scheduler.StopAll(c);
            if (c.awoken) Call(c, Get(c).OnDestroy);
        }

        static void FlushDestroys()
        {
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
            {
                if (Time.now + 1e-6 >= delayedDestroys[i].Value)
                {
                    Destroy(delayedDestroys[i].Key, 0f);
                    delayedDestroys.RemoveAt(i);
                }
            }
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject g = target as GameObject;
            if (g == null && target is Component) g = ((Component)target).go;
            if (Object.IsAlive(g)) g.transform.root.go.keepOnLoad = true;
        }

        // ---- the frame loop ----

        /// <summary>One frame: input frame start, Start of new behaviours, FixedUpdate(s), Update, Invoke and coroutines, LateUpdate, then the end of frame (destroys, scene loads).</summary>
        public static void Step()
        {
            Time.BeginFrame();
            inFrame = true;
            try
            {
                Raise(FrameStarted);
                RunStarts();
                while (Time.fixedDeltaTime > 0f && Time.fixedNow <= Time.now + 1e-9)
                {
                    Time.fixedNow += Time.fixedDeltaTime;
                    inFixed = true;
                    try { Pass(m => m.FixedUpdate); }
                    finally { inFixed = false; }
                    Raise(FixedStepped);
                }
                RunStarts();
                Pass(m => m.Update);
                Scheduler.Tick();
                Pass(m => m.LateUpdate);
                // OnGUI runs once per frame here, after LateUpdate, for each started and enabled
                // component. Unity instead calls OnGUI once for every GUI event it handles, which
                // is usually several times a frame (layout and repaint at least).
                Pass(m => m.OnGUI);
                Raise(FrameEnded);
                EndOfFrame();
            }
            finally
            {
                inFrame = false;
                inFixed = false;
            }
        }

        /// <summary>Steps frames until seconds of unscaled time have passed (stops early on quit).</summary>
        public static void Run(float seconds)
        {
            int frames = seconds > 0f ? Math.Max(1, (int)Math.Round(seconds / Time.Step)) : 0;
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action a in handlers.GetInvocationList())
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                Component[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (Component c in batch)
                {
                    if (c.destroyed || c.started || !c.onEnabled) continue;
                    c.started = true;
                    IEnumerator routine = Call(c, Get(c).Start) as IEnumerator;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (routine != null && mb != null && !mb.destroyed) Scheduler.StartCoroutine(mb, routine);
                }
            }
        }

        static void Pass(Func<Messages, MethodInfo> message)
        {
            int n = comps.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = comps[i];
                if (c.destroyed || !c.onEnabled || !c.started) continue;
                MethodInfo m = message(Get(c));
                if (m != null) Call(c, m);
            }
        }

        static void EndOfFrame()
        {
            FlushDestroys();
            if (asyncLoads.Count > 0)
            {
                AsyncOperation op = asyncLoads[0];
                if (op.progress < 0.9f)
                {
                    op.steps++;
                    // Progress here is made up. It rises from 0.3 to 0.6 to 0.9 over three ends of
                    // frame and does not follow any real loading work as it does in Unity. Only
                    // the first queued load moves on. Later ones wait until it has activated.
                    op.progress = op.steps >= 3 ? 0.9f : op.steps * 0.3f;
                }
                else if (op.allowSceneActivation)
                {
                    asyncLoads.RemoveAt(0);
                    DoLoad(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (pendingLoad != null)
            {
                SceneEntry s = pendingLoad;
                pendingLoad = null;
                DoLoad(s);
            }
            objects.RemoveAll(g => g.destroyed);
            comps.RemoveAll(c => c.destroyed);
        }

        // ---- reset (tests) ----

        /// <summary>Forgets every object, scene, resource, log handler and time; PlayerPrefs and persistentDataPath then point at persistentDataPath (or the default).</summary>
        public static void Reset(string persistentDataPath = null)
        {
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
            objects.Clear();
            comps.Clear();
            startQueue.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            scenes.Clear();
            asyncLoads.Clear();
            pendingLoad = null;
            loading = false;
            defer = 0;
            inFrame = inFixed = false;
            loadedLevel = -1;
            loadedLevelName = "";
            QuitRequested = false;
            Scheduler.Clear();
            Time.Reset();
            Resources.Clear();
            Application.logHandler = null;
            persistentPathOverride = persistentDataPath;
            PlayerPrefs.Forget();
            ComponentState.Reset();
            Random.seed = Random.DefaultSeed;
        }
    }
}
