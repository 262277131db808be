// Stand-in for the Unity engine: the player loop. It keeps the scene's objects, sends the messages by
// name (Awake, OnEnable, Start, Update, ...), runs coroutines, Invoke and Destroy, loads the registered
// scene placeholders and steps simulated time one frame at a time. The host and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> live = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        static string pendingScene;
        static int suppress;

        public static readonly Dictionary<int, string> BuildList = new Dictionary<int, string>();
        public static string ActiveScene { get; private set; }
        public static bool QuitRequested { get; internal set; }
        internal static bool BuildingAsset;

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        // ---- registration (scene and prefab placeholders) ----

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab)) return prefab;
            Func<GameObject> build;
            if (!prefabBuilders.TryGetValue(path, out build)) return null;
            prefab = BuildAsset(build);
            prefabs[path] = prefab;
            return prefab;
        }

        /// <summary>A prefab asset, outside every scene: what an inspector field that names a prefab holds.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool was = BuildingAsset;
            BuildingAsset = true;
            try { return build(); }
            finally { BuildingAsset = was; }
        }

        /// <summary>Clears every object, scene and setting, as a fresh start of the player does.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear(); live.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            pendingLoads.Clear(); prefabs.Clear();
            pendingScene = null; ActiveScene = null; QuitRequested = false; suppress = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
        }

        // ---- scenes ----

        public static void StartScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("no scene named " + name);
            pendingScene = name;
            LoadPendingScene();
        }

        internal static void RequestScene(string name, AsyncOperation op)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
            if (op != null) pendingLoads.Add(op);
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in roots.ToArray())
                if (!go.keepOnLoad) DestroyNow(go);
            ActiveScene = name;
            BeginBuild();
            try { scenes[name](); }
            finally { EndBuild(); }
            foreach (AsyncOperation op in pendingLoads) op.Complete();
            pendingLoads.Clear();
        }

        /// <summary>Objects built between BeginBuild and EndBuild get their Awake and OnEnable at EndBuild.</summary>
        public static void BeginBuild() { suppress++; }

        public static void EndBuild()
        {
            suppress--;
            if (suppress > 0) return;
            foreach (GameObject go in roots.ToArray())
                if (go.activeInHierarchy) Activate(go);
        }

        // ---- hierarchy bookkeeping ----

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        internal static int RootIndex(GameObject go) { return roots.IndexOf(go); }

        public static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToArray(); }

        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject r in Roots())
                foreach (Transform t in r.transform.SelfAndDescendants(true))
                    yield return t.gameObjectField;
        }

        internal static void ComponentAdded(Component c)
        {
            if (suppress > 0 || c.gameObjectField.isAsset) return;
            if (c.gameObjectField.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed) return;
            Behaviour b = c as Behaviour;
            if (b == null) return;
            if (!b.awoken)
            {
                b.awoken = true;
                live.Add(b);
                if (b is MonoBehaviour mb) Call(mb, "Awake", null);
            }
            if (b.enabledField && !b.onEnabled && !b.IsDead && b.gameObjectField.activeInHierarchy)
            {
                b.onEnabled = true;
                b.Enabled();
                if (b is MonoBehaviour mb) Call(mb, "OnEnable", null);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (suppress > 0 || go.isAsset) return;
            foreach (Transform t in go.transform.SelfAndDescendants(false).ToArray())
                foreach (Component c in t.gameObjectField.components.ToArray())
                    if (t.gameObjectField.activeInHierarchy) Wake(c);
        }

        internal static void Deactivate(GameObject go)
        {
            if (suppress > 0 || go.isAsset) return;
            foreach (Transform t in go.transform.SelfAndDescendants(true).ToArray())
                foreach (Component c in t.gameObjectField.components.ToArray())
                    Disable(c as Behaviour, true);
        }

        static void Disable(Behaviour b, bool stopCoroutines)
        {
            if (b == null) return;
            if (b.onEnabled)
            {
                b.onEnabled = false;
                b.Disabled();
                if (b is MonoBehaviour mb) Call(mb, "OnDisable", null);
            }
            if (stopCoroutines && b is MonoBehaviour m) StopAllCoroutines(m);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suppress > 0 || b.IsDead || b.gameObjectField.isAsset || !b.gameObjectField.activeInHierarchy) return;
            if (b.enabledField) Wake(b);
            else Disable(b, false);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy && !go.isAsset) Deactivate(go);
                foreach (Transform t in go.transform.SelfAndDescendants(true).Reverse().ToArray())
                {
                    foreach (Component c in t.gameObjectField.components.ToArray()) Forget(c);
                    t.gameObjectField.destroyed = true;
                }
                Transform p = go.transform.parentField;
                if (p != null) p.children.Remove(go.transform);
                else roots.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { DestroyNow(comp.gameObjectField); return; }
                Disable(comp as Behaviour, true);
                Forget(comp);
                comp.gameObjectField.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            if (c.destroyed) return;
            Behaviour b = c as Behaviour;
            if (b is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                CancelInvoke(mb);
                if (b.awoken) Call(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        // ---- messages ----

        public static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "::" + name + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount || (found == null && n <= 1)) found = m;
                }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>
        /// Calls a method by name, with arg when it is given and the method takes one; an exception is
        /// printed and the frame goes on, as in Unity.
        /// </summary>
        public static bool Call(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg != null ? 1 : 0);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator e && !target.IsDead) StartCoroutine(target, e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
            }
            return true;
        }

        /// <summary>Sends a message to every live behaviour, e.g. OnApplicationPause or OnApplicationQuit.</summary>
        public static void Broadcast(string name, object arg)
        {
            foreach (Behaviour b in live.ToArray())
                if (b is MonoBehaviour mb && !mb.IsDead && mb.awoken) Call(mb, name, arg);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObjectField.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.wait = null;
            c.waitFrame = 0;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(c);
                    return;
                }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) Finish(c);
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (cur is Coroutine other && other.done) continue;
                c.wait = cur;
                c.waitFrame = Time.frameCount;
                if (cur is WaitForSeconds ws) c.resumeTime = Time.time + ws.seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.resumeTime - 0.0001f;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > c.waitFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.IsDead) { Finish(c); continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine which)
        {
            if (which != null && ReferenceEquals(which.owner, owner)) Finish(which);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (ReferenceEquals(c.owner, owner)) Finish(c);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            // As in Unity, only a method without parameters can be invoked.
            MethodInfo m = FindMethod(owner.GetType(), method, 0);
            if (m == null || m.GetParameters().Length > 0) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called."); return; }
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.OrderBy(x => x.time).ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.time - 0.0001f) continue;
                if (i.owner.IsDead) { invokes.Remove(i); continue; }
                invokes.Remove(i);
                Call(i.owner, i.method, null);
            }
        }

        // ---- the frame ----

        static void RunStarts()
        {
            foreach (Behaviour b in live.ToArray())
            {
                if (b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                if (b is MonoBehaviour mb) Call(mb, "Start", null);
            }
        }

        /// <summary>Calls a message on the behaviours started and active when the pass begins; one switched on during it waits for the next frame.</summary>
        static void Each(string message)
        {
            foreach (Behaviour b in live.Where(x => x.started && x.isActiveAndEnabled).ToArray())
                if (b.isActiveAndEnabled && b is MonoBehaviour mb) Call(mb, message, null);
        }

        /// <summary>Destroys what is due: after the frame's updates, before rendering and the end of the frame, as in Unity.</summary>
        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (Time.time < d.Value - 0.0001f) continue;
                destroys.Remove(d);
                if (!d.Key.destroyed) DestroyNow(d.Key);
            }
        }

        /// <summary>Runs one frame: Start, Update, Invoke, coroutines, animators, LateUpdate, Destroy, OnGUI, end of frame, scene load.</summary>
        public static void Step()
        {
            Time.Advance();
            RunStarts();
            // FixedUpdate runs here exactly once per Step, just before Update; Unity runs it on
            // its own fixed timestep, so it may run zero, one or several times in a frame.
            Each("FixedUpdate");
            Each("Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (Behaviour b in live.ToArray())
                if (b.started && b.isActiveAndEnabled) b.Tick();
            Each("LateUpdate");
            RunDestroys();
            // OnGUI is called once per frame here; Unity calls it once for each GUI event, so at
            // least for layout and repaint, often several times a frame.
            Each("OnGUI");
            RunCoroutines(true);
            RunDestroys();
            live.RemoveAll(b => b.IsDead);
            if (pendingScene != null) LoadPendingScene();
            Input.EndFrame();
        }

        /// <summary>Runs frames until that much simulated time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>What Application.Quit does at the end of the player: OnApplicationQuit to every behaviour.</summary>
        public static void Quit()
        {
            // After OnApplicationQuit, Unity goes on to disable and destroy the scene's objects,
            // sending OnDisable and OnDestroy; this stub only broadcasts OnApplicationQuit and
            // saves the prefs, and leaves every object as it is.
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }
}
