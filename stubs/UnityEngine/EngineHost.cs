// Stand-in for Unity's player loop: build list, scene loads, lifecycle messages, coroutines, delayed destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static Action<string> Output = s => Console.WriteLine(s);
        public static bool QuitRequested { get; internal set; }
        public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static List<GameObject> built;
        static int active = -1, frame, loadIndex = -1;
        static AsyncOperation loadOp;

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        public static string ActiveSceneName => active < 0 ? "" : scenes[active].name;
        internal static int ActiveSceneIndex => active;
        public static IEnumerable<GameObject> RootObjects => roots.Where(r => !r.ddol).Concat(roots.Where(r => r.ddol)).ToList();
        public static void PressKey(KeyCode key) => keysNext.Add(key);

        public static GameObject NewPrefab(string name)
        {
            var g = new GameObject(name);
            roots.Remove(g);
            g.prefab = true;
            return g;
        }

        public static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings"); return; }
            foreach (var r in roots.Where(r => !r.ddol).ToList()) DestroyNow(r);
            active = index;
            var list = built = new List<GameObject>();
            try { scenes[index].build(); } finally { built = null; }
            foreach (var g in list) foreach (var c in g.comps.ToArray()) if (c is Behaviour b) Sync(b);
        }

        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();
            // A requested load happens at the start of the next frame, whose Start and Update then run.
            if (loadIndex >= 0 && (loadOp == null || loadOp.allowSceneActivation))
            {
                int index = loadIndex;
                var op = loadOp;
                loadIndex = -1;
                loadOp = null;
                LoadScene(index);
                if (op != null) { op.isDone = true; op.progress = 1f; }
            }
            foreach (var b in Live()) if (b is MonoBehaviour && b.live && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (var b in Live()) if (b.live && b.started) Send(b, "Update");
            foreach (var co in routines.ToArray().Reverse()) if (!co.done && co.frame != frame && Ready(co)) Step(co);
            routines.RemoveAll(co => co.done);
            foreach (var b in Live()) if (b.live && b.started) Send(b, "LateUpdate");
            // Animators tick after LateUpdate here, whereas Unity updates animation between Update
            // and LateUpdate, so clip-end messages reach scripts only after their LateUpdate has
            // run.
            foreach (var b in Live()) if (b is Animator a && a.live) a.Tick(Time.deltaTime);
            var due = doomed.Where(d => d.at <= Time.time).ToList();
            doomed.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
            keysDown.Clear();
        }

        public static void RunRealTime(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double last = 0;
            while (clock.Elapsed.TotalSeconds < seconds && !QuitRequested)
            {
                double wait = last + 1 / 60.0 - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                double now = clock.Elapsed.TotalSeconds;
                Frame((float)(now - last));
                last = now;
            }
        }

        public static void Reset()
        {
            foreach (var r in roots.ToList()) DestroyNow(r);
            roots.Clear(); scenes.Clear(); routines.Clear(); doomed.Clear(); keysDown.Clear(); keysNext.Clear();
            active = loadIndex = -1;
            loadOp = null;
            built = null;
            frame = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            QuitRequested = false;
            PlayerPrefs.Drop();
        }

        internal static void Print(string tag, object message) =>
            Output(tag + " " + (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", "\\n"));

        internal static void Created(GameObject g)
        {
            roots.Add(g);
            built?.Add(g);
        }

        static List<Behaviour> Live()
        {
            var found = new List<Behaviour>();
            foreach (var r in roots) Gather(r, found);
            return found;
        }

        static void Gather(GameObject g, List<Behaviour> found)
        {
            if (!g.active) return;
            foreach (var c in g.comps) if (c is Behaviour b && b.live) found.Add(b);
            foreach (var t in g.transform.children) Gather(t.gameObject, found);
        }

        internal static void Sync(Behaviour b)
        {
            var g = b.gameObject;
            if (built != null || b.destroyed || !g.Live) return;
            bool act = g.activeInHierarchy;
            if (act && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                act = g.activeInHierarchy && !b.destroyed;
            }
            bool want = act && b.on;
            if (want != b.live)
            {
                b.live = want;
                if (want) { b.Enabled(); Send(b, "OnEnable"); }
                else Send(b, "OnDisable");
            }
            if (!act && b is MonoBehaviour m) StopCoroutines(m);
        }

        internal static void SyncTree(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (c is Behaviour b) Sync(b);
            foreach (var t in g.transform.children.ToArray()) SyncTree(t.gameObject);
        }

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(t.p, parent)) return;
            var world = t.rotation;
            bool prefab = t.gameObject.Root.prefab;
            Detach(t);
            t.p = parent;
            if (parent is null) { roots.Add(t.gameObject); t.gameObject.prefab = prefab; }
            else parent.children.Add(t);
            // Only the world rotation is kept when worldPositionStays is true; position and scale
            // stay local, unlike Unity, which also keeps world position and scale.
            if (worldPositionStays) t.rotation = world;
            SyncTree(t.gameObject);
        }

        static void Detach(Transform t)
        {
            if (t.p is null) roots.Remove(t.gameObject);
            else t.p.children.Remove(t);
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (g.GetComponent(rc.m_Type0) == null) AddComponent(g, rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = g;
            g.comps.Add(c);
            if (c is Behaviour b) Sync(b);
            return c;
        }

        internal static Object Instantiate(Object original)
        {
            if (original is Component oc)
                return ((GameObject)Instantiate(oc.gameObject)).comps[oc.gameObject.comps.IndexOf(oc)];
            if (original is not GameObject src)
            {
                var o = original.Copy();
                o.name = original.name + "(Clone)";
                o.Cloned();
                return o;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = Clone(src, map);
            copy._name = src._name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            SyncTree(copy);
            return copy;
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src._name) { active = src.active };
            var t = (RectTransform)g.transform;
            var st = (RectTransform)src.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale; t.pivot = st.pivot;
            map[src] = g;
            map[st] = t;
            foreach (var c in src.comps.Skip(1))
            {
                var n = (Component)c.Copy();
                n.gameObject = g;
                if (n is Behaviour b) b.awoken = b.live = b.started = false;
                n.Cloned();
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (var child in st.children)
            {
                var cg = Clone(child.gameObject, map);
                roots.Remove(cg);
                cg.transform.p = t;
                t.children.Add(cg.transform);
            }
            return g;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only fields holding a single Object or an Object array are redirected to the clones;
            // references inside lists or other containers still point at the original, unlike
            // Unity, which remaps serialized lists too.
            for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                    else if (v is Object[] array)
                    {
                        var a = (Object[])array.Clone();
                        for (int i = 0; i < a.Length; i++) if (a[i] is not null && map.TryGetValue(a[i], out var m)) a[i] = m;
                        f.SetValue(c, a);
                    }
                }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) doomed.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                var all = new List<GameObject>();
                Subtree(g, all);
                Retire(all.SelectMany(x => x.comps).ToList());
                Detach(g.transform);
                foreach (var x in all) x.destroyed = true;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, while Unity logs an error for
                // it.
                if (c is Transform) return;
                c.gameObject.comps.Remove(c);
                Retire(new List<Component> { c });
            }
            else obj.destroyed = true;
        }

        static void Subtree(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (var t in g.transform.children) Subtree(t.gameObject, all);
        }

        static void Retire(List<Component> comps)
        {
            var bs = comps.OfType<Behaviour>().ToList();
            foreach (var b in bs) if (b.live) { b.live = false; Send(b, "OnDisable"); }
            foreach (var b in bs) if (b.awoken) Send(b, "OnDestroy");
            foreach (var c in comps) c.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g) g.Root.ddol = true;
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        static bool Send(Behaviour b, string name, int argc = 0, object arg = null)
        {
            if (b is not MonoBehaviour mb || Find(b.GetType(), name, argc) is not MethodInfo m) return false;
            try
            {
                if (m.Invoke(b, argc == 0 ? null : new[] { arg }) is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
            return true;
        }

        internal static void SendMessage(GameObject g, string name, bool hasArg, object arg)
        {
            if (!g.activeInHierarchy) return;
            bool received = false;
            foreach (var b in g.comps.OfType<MonoBehaviour>().ToList())
                received |= hasArg && Send(b, name, 1, arg) || Send(b, name);
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy || !owner.gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in routines) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return false; }
            return co.wait switch
            {
                WaitForSeconds _ => Time.time >= co.until,
                AsyncOperation op => op.isDone,
                Coroutine inner => inner.done,
                _ => true
            };
        }

        static void Step(Coroutine co)
        {
            co.frame = frame;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { co.done = true; Debug.LogException(e); return; }
            var wait = co.routine.Current;
            if (wait is IEnumerator nested) wait = co.owner.StartCoroutine(nested);
            co.wait = wait;
            if (wait is WaitForSeconds w) co.until = Time.time + w.seconds;
        }

        internal static AsyncOperation RequestLoad(int index, object label, bool async)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            loadIndex = index;
            // An async load reports 0.9 progress at once and completes at the start of a later
            // frame, whereas Unity's progress climbs from zero while the scene loads.
            loadOp = async ? new AsyncOperation { progress = 0.9f } : null;
            return loadOp;
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only buildIndex and name exist here; Unity's Scene also carries members such as path,
    /// isLoaded and GetRootGameObjects.
    /// </summary>
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = EngineHost.ActiveSceneIndex, name = EngineHost.ActiveSceneName };
        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(sceneBuildIndex, sceneBuildIndex, false);
        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(EngineHost.SceneIndex(sceneName), sceneName, false);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => EngineHost.RequestLoad(sceneBuildIndex, sceneBuildIndex, true);
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.RequestLoad(EngineHost.SceneIndex(sceneName), sceneName, true);
    }
}
