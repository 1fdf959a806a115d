// Stand-in for Unity's player loop and scene bookkeeping (no engine here): Time, Input, KeyCode,
// SceneManager/Scene/LoadSceneMode/AsyncOperation, the life cycle messages (by reflection), Invoke, and
// the end-of-frame destroys. Stand-in-only: PlayerLoop.RunFrame/AfterUpdate/SendApplicationPause, and
// Input.SetKeyDown (the host's input).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Stand-in-only: the host runs the game one frame at a time.</summary>
    public static class PlayerLoop
    {
        /// <summary>Raised each frame after LateUpdate (tweens, timers and HTTP callbacks tick here).</summary>
        public static event Action AfterUpdate;

        /// <summary>
        /// One frame of the given length: Time, pending Start()s, Update(), due invokes, LateUpdate(),
        /// AfterUpdate, a pending scene load, pending destroys, then PlayerPrefs written if changed.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            Time.Advance(seconds);
            Input.BeginFrame();
            SceneState.RunStarts();
            SceneState.RunUpdates(false);
            SceneState.RunInvokes();
            SceneState.RunUpdates(true);
            Action after = AfterUpdate;
            if (after != null)
            {
                foreach (Action a in after.GetInvocationList()) SceneState.Guard((Action)a);
            }
            SceneManager.RunPendingLoad();
            SceneState.RunDestroys();
            // In this stub, changed PlayerPrefs are written at the end of any frame that changed
            // them; Unity writes them on PlayerPrefs.Save or when the application quits.
            PlayerPrefs.FlushIfDirty();
            Input.EndFrame();
        }

        /// <summary>OnApplicationPause(paused) on every active and enabled behaviour.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in SceneState.Behaviours())
            {
                if (b.m_Destroyed || !b.m_EnableSent) continue;
                Messages m = Messages.Of(b.GetType());
                if (m.OnApplicationPause == null) continue;
                SceneState.Send(b, m.OnApplicationPause, m.PauseTakesBool ? new object[] { paused } : null);
            }
        }
    }

    /// <summary>The life cycle methods of a MonoBehaviour class (private too, the nearest declaration up the bases).</summary>
    sealed class Messages
    {
        static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();

        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause;
        public bool PauseTakesBool;

        public static Messages Of(Type t)
        {
            lock (s_Cache)
            {
                Messages m;
                if (s_Cache.TryGetValue(t, out m)) return m;
                m = new Messages();
                m.Awake = Find(t, "Awake", Type.EmptyTypes);
                m.OnEnable = Find(t, "OnEnable", Type.EmptyTypes);
                m.Start = Find(t, "Start", Type.EmptyTypes);
                m.Update = Find(t, "Update", Type.EmptyTypes);
                m.LateUpdate = Find(t, "LateUpdate", Type.EmptyTypes);
                m.OnDisable = Find(t, "OnDisable", Type.EmptyTypes);
                m.OnDestroy = Find(t, "OnDestroy", Type.EmptyTypes);
                m.OnApplicationPause = Find(t, "OnApplicationPause", new[] { typeof(bool) });
                m.PauseTakesBool = m.OnApplicationPause != null;
                if (m.OnApplicationPause == null) m.OnApplicationPause = Find(t, "OnApplicationPause", Type.EmptyTypes);
                s_Cache[t] = m;
                return m;
            }
        }

        internal static MethodInfo Find(Type t, string name, Type[] parameters)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
            {
                MethodInfo m = k.GetMethod(name, flags, null, parameters, null);
                if (m != null && !m.IsGenericMethodDefinition) return m;
            }
            return null;
        }
    }

    /// <summary>The scene's objects and behaviours, the life cycle, invokes and destroys.</summary>
    static class SceneState
    {
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        static bool s_BehavioursDirty;

        sealed class PendingDestroy
        {
            public Object Target;
            public double Due;
        }

        sealed class InvokeCall
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
            public float Rate;
            public bool Cancelled;
        }

        // ---- exceptions ----

        /// <summary>Runs a message/callback; an exception is logged (Debug.LogError) and the loop goes on.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        internal static void Send(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        // ---- scene lists ----

        internal static void RegisterTree(GameObject go)
        {
            if (go.m_IsAsset || go.m_InScene) return;
            if (go.transform.m_Parent == null) s_Roots.Add(go);
            Mark(go);
        }

        static void Mark(GameObject go)
        {
            go.m_InScene = true;
            foreach (Component c in go.m_Components)
            {
                var b = c as MonoBehaviour;
                if (b != null) s_Behaviours.Add(b);
            }
            foreach (Transform child in go.transform.m_Children) Mark(child.m_GameObject);
        }

        /// <summary>An object moved under an asset becomes part of that asset.</summary>
        internal static void MakeAsset(GameObject go)
        {
            s_Roots.Remove(go);
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                GameObject g = t.m_GameObject;
                g.m_IsAsset = true;
                g.m_InScene = false;
                foreach (Component c in g.m_Components)
                {
                    c.m_IsAsset = true;
                    if (c is MonoBehaviour) s_BehavioursDirty = true;
                }
            }
        }

        internal static void AddBehaviour(MonoBehaviour b) { s_Behaviours.Add(b); }

        internal static void AddRoot(GameObject go)
        {
            if (go.m_InScene && !s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

        internal static GameObject[] Roots() { return s_Roots.FindAll(go => !go.m_Destroyed).ToArray(); }

        internal static void MoveRoot(GameObject go, int index)
        {
            if (!s_Roots.Remove(go)) return;
            s_Roots.Insert(Math.Max(0, Math.Min(index, s_Roots.Count)), go);
        }

        /// <summary>Every scene object: the roots in order, each followed by its descendants (depth first).</summary>
        internal static IEnumerable<GameObject> InHierarchyOrder()
        {
            var stack = new Stack<Transform>();
            GameObject[] roots = s_Roots.ToArray();
            for (int r = roots.Length - 1; r >= 0; r--) stack.Push(roots[r].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.m_Destroyed) continue;
                yield return t.m_GameObject;
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
        }

        internal static MonoBehaviour[] Behaviours()
        {
            if (s_BehavioursDirty)
            {
                s_Behaviours.RemoveAll(b => b.m_Destroyed || b.m_GameObject == null || !b.m_GameObject.m_InScene);
                s_BehavioursDirty = false;
            }
            return s_Behaviours.ToArray();
        }

        // ---- life cycle ----

        /// <summary>Sends what the object tree's new active state calls for (Awake, OnEnable, OnDisable).</summary>
        internal static void Refresh(GameObject go)
        {
            if (!go.m_InScene || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b != null) RefreshBehaviour(b);
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) Refresh(child.m_GameObject);
        }

        internal static void RefreshBehaviour(MonoBehaviour b)
        {
            GameObject go = b.m_GameObject;
            if (b.m_Destroyed || go == null || !go.m_InScene || go.m_Destroying) return;
            if (!b.m_Awoken && go.activeInHierarchy)
            {
                b.m_Awoken = true;
                Messages m = Messages.Of(b.GetType());
                if (m.Awake != null) Send(b, m.Awake, null);
                // As on a device, each behaviour hears OnApplicationPause(false) as it starts, after Awake.
                if (m.OnApplicationPause != null && !b.m_Destroyed) Send(b, m.OnApplicationPause, m.PauseTakesBool ? new object[] { false } : null);
            }
            if (b.m_Destroyed || !go.m_InScene || go.m_Destroying || !b.m_Awoken) return;
            bool on = b.enabled && go.activeInHierarchy;
            if (on && !b.m_EnableSent)
            {
                b.m_EnableSent = true;
                Messages m = Messages.Of(b.GetType());
                if (m.OnEnable != null) Send(b, m.OnEnable, null);
            }
            else if (!on && b.m_EnableSent)
            {
                b.m_EnableSent = false;
                Messages m = Messages.Of(b.GetType());
                if (m.OnDisable != null) Send(b, m.OnDisable, null);
            }
        }

        /// <summary>Start() once for each behaviour that is enabled and active and has not started.</summary>
        internal static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in Behaviours())
                {
                    if (b.m_Started || !b.m_EnableSent || b.m_Destroyed) continue;
                    b.m_Started = true;
                    any = true;
                    Messages m = Messages.Of(b.GetType());
                    if (m.Start != null) Send(b, m.Start, null);
                }
                if (!any) return;
            }
        }

        internal static void RunUpdates(bool late)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.m_Started || !b.m_EnableSent || b.m_Destroyed) continue;
                Messages m = Messages.Of(b.GetType());
                MethodInfo method = late ? m.LateUpdate : m.Update;
                if (method != null) Send(b, method, null);
            }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour b, string method, float delay, float rate)
        {
            s_Invokes.Add(new InvokeCall { Target = b, Method = method, Due = Time.s_Time + Math.Max(0f, delay), Rate = rate });
        }

        /// <summary>The invokes due by now, earliest first; a repeating one at most once a frame.</summary>
        internal static void RunInvokes()
        {
            double now = Time.s_Time;
            var due = s_Invokes.FindAll(c => !c.Cancelled && c.Due <= now);
            due.Sort((a, b) => a.Due.CompareTo(b.Due));
            foreach (InvokeCall call in due)
            {
                if (call.Target.m_Destroyed)
                {
                    call.Cancelled = true;
                    continue;
                }
                if (call.Rate > 0f) call.Due += call.Rate;
                else call.Cancelled = true;
                MethodInfo m = Messages.Find(call.Target.GetType(), call.Method, Type.EmptyTypes);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + call.Target.GetType().Name + "." + call.Method + " couldn't be called.");
                    continue;
                }
                Send(call.Target, m, null);
            }
            s_Invokes.RemoveAll(c => c.Cancelled);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            foreach (PendingDestroy p in s_Destroys)
            {
                if (ReferenceEquals(p.Target, obj) && delay <= 0f) { p.Due = Math.Min(p.Due, Time.s_Time); return; }
            }
            s_Destroys.Add(new PendingDestroy { Target = obj, Due = Time.s_Time + Math.Max(0f, delay) });
        }

        /// <summary>The destroys due by now, also those that OnDestroy asks for meanwhile.</summary>
        internal static void RunDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                double now = Time.s_Time;
                List<PendingDestroy> due = s_Destroys.FindAll(p => p.Due <= now);
                if (due.Count == 0) break;
                s_Destroys.RemoveAll(p => p.Due <= now);
                foreach (PendingDestroy p in due) DestroyNow(p.Target);
            }
            if (s_BehavioursDirty) Behaviours();
        }

        /// <summary>OnDisable (if on) and OnDestroy (if awoken) on the object and its descendants, then gone.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.m_Destroying) return;
                Transform[] tree = go.GetComponentsInChildren<Transform>(true);
                foreach (Transform t in tree) t.m_GameObject.m_Destroying = true;
                var behaviours = new List<MonoBehaviour>();
                foreach (Transform t in tree) behaviours.AddRange(t.m_GameObject.GetComponents<MonoBehaviour>());
                foreach (MonoBehaviour b in behaviours) SendDisable(b);
                foreach (MonoBehaviour b in behaviours) SendDestroy(b);
                Transform tr = go.transform;
                if (tr.m_Parent != null) tr.m_Parent.m_Children.Remove(tr);
                else s_Roots.Remove(go);
                foreach (Transform t in tree)
                {
                    GameObject g = t.m_GameObject;
                    g.m_Destroyed = true;
                    g.m_InScene = false;
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                }
                s_BehavioursDirty = true;
                return;
            }
            var comp = obj as Component;
            if (comp != null && comp.m_GameObject != null)
            {
                var b = comp as MonoBehaviour;
                if (b != null)
                {
                    SendDisable(b);
                    SendDestroy(b);
                    s_BehavioursDirty = true;
                }
                comp.m_GameObject.m_Components.Remove(comp);
            }
            obj.m_Destroyed = true;
        }

        static void SendDisable(MonoBehaviour b)
        {
            if (!b.m_EnableSent) return;
            b.m_EnableSent = false;
            Messages m = Messages.Of(b.GetType());
            if (m.OnDisable != null) Send(b, m.OnDisable, null);
        }

        static void SendDestroy(MonoBehaviour b)
        {
            if (!b.m_Awoken || b.m_DestroySent) return;
            b.m_DestroySent = true;
            Messages m = Messages.Of(b.GetType());
            if (m.OnDestroy != null) Send(b, m.OnDestroy, null);
        }

        /// <summary>A scene load: every root not kept by DontDestroyOnLoad goes now.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (!root.m_DontDestroyOnLoad) DestroyNow(root);
            }
            Behaviours();
        }
    }

    /// <summary>Frame times; PlayerLoop.RunFrame advances them.</summary>
    public static class Time
    {
        internal static double s_Time;
        static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float time { get { return (float)s_Time; } }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                // Only negative values are turned away in this stub; Unity also logs this error
                // for values above 100.
                if (value < 0f)
                {
                    Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
                    return;
                }
                s_TimeScale = value;
            }
        }

        internal static void Advance(float seconds)
        {
            // There is no cap here; Unity limits an unscaled frame step to Time.maximumDeltaTime
            // before scaling it.
            deltaTime = seconds * s_TimeScale;
            s_Time += deltaTime;
            frameCount++;
        }
    }

    /// <summary>The keys and pointer position that the host's input gave for this frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        /// <summary>
        /// This property is never set in this stub, so it always reads as the default Vector3;
        /// Unity gives the pointer's current position in pixels.
        /// </summary>
        public static Vector3 mousePosition { get; }

        /// <summary>Stand-in-only: the key goes down (and up) during the next frame.</summary>
        public static void SetKeyDown(KeyCode key)
        {
            lock (s_Pending) s_Pending.Add(key);
        }

        /// <summary>
        /// A stub key press goes down and comes back up within one frame, so this is true in the
        /// same frame the key went down; Unity reports it only in the frame the user releases the
        /// key.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return s_Down.Contains(key); }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        internal static void BeginFrame()
        {
            lock (s_Pending)
            {
                s_Down.Clear();
                s_Down.UnionWith(s_Pending);
                s_Pending.Clear();
            }
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }

    /// <summary>What LoadSceneAsync returns; nothing reads it.</summary>
    public class AsyncOperation
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        /// <summary>
        /// This stub has only Single; Unity also has Additive.
        /// </summary>
        Single = 0,
    }

    public struct Scene
    {
        readonly string m_Name;
        readonly int m_Handle;

        internal Scene(string name, int handle) { m_Name = name; m_Handle = handle; }

        public string name { get { return m_Name; } }

        /// <summary>The scene's root objects in order (those kept by DontDestroyOnLoad belong to no loaded scene).</summary>
        public GameObject[] GetRootGameObjects()
        {
            if (m_Handle != SceneManager.GetActiveScene().m_Handle) return new GameObject[0];
            return Array.FindAll(SceneState.Roots(), go => !go.m_DontDestroyOnLoad);
        }
    }

    public static class SceneManager
    {
        static readonly List<string> s_Pending = new List<string>();
        // The first scene (the one the program starts in) has no name here.
        static Scene s_Active = new Scene("", 1);
        static int s_Handles = 1;

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        /// <summary>Raised after a scene load has unloaded the old scene's objects.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>At the end of this frame: destroys every root object not kept by DontDestroyOnLoad, then sceneLoaded.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Debug.Log("SceneManager: loading scene \"" + sceneName + "\"");
            // Any name is queued here, and after the load the new scene has no objects of its own,
            // only those kept by DontDestroyOnLoad; Unity refuses a scene that is not in the build
            // and loads the scene's saved objects.
            s_Pending.Add(sceneName);
            return new AsyncOperation();
        }

        internal static void RunPendingLoad()
        {
            while (s_Pending.Count > 0)
            {
                string load = s_Pending[0];
                s_Pending.RemoveAt(0);
                SceneState.UnloadScene();
                var scene = new Scene(load, ++s_Handles);
                s_Active = scene;
                Action<Scene, LoadSceneMode> loaded = sceneLoaded;
                if (loaded != null)
                {
                    foreach (Action<Scene, LoadSceneMode> a in loaded.GetInvocationList())
                    {
                        SceneState.Guard(() => a(scene, LoadSceneMode.Single));
                    }
                }
                Debug.Log("SceneManager: scene \"" + load + "\" loaded");
            }
        }
    }
}

namespace UnityEngine.Diagnostics
{
    // src/ imports this namespace and uses nothing from it; a namespace exists in an assembly only
    // while it holds a public type, so here is Unity's own enum of that namespace.
    public enum ForcedCrashCategory
    {
        AccessViolation = 0,
        FatalError = 1,
        Abort = 2,
        PureVirtualFunction = 3,
    }
}
