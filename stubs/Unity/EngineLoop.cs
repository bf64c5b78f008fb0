// Stand-in for the Unity engine's player loop: the frame driver that the example and the tests call.
// Each Frame() advances time, runs Start, Update, coroutines, timers, tweens, delayed messages and
// scene loads, LateUpdate, end-of-frame coroutines and the deferred destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Action>> s_timers = new List<KeyValuePair<float, Action>>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();

        /// <summary>Seconds of game time one frame takes.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>Exceptions thrown by lifecycle methods and coroutines; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static bool BuildingAsset;
        internal static event Action PackageUpdate;
        internal static event Action PackageReset;

        /// <summary>Starts from a clean engine: no objects, time zero, the persistent data in dataPath
        /// (the player's own data folder when null).</summary>
        public static void Reset(string dataPath = null)
        {
            foreach (GameObject go in s_objects) MarkDestroyed(go);
            s_objects.Clear(); s_coroutines.Clear(); s_timers.Clear(); s_destroys.Clear(); Errors.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0; Time.timeScale = 1f;
            Application.persistentDataPath = dataPath;
            // The language and platform are fixed values here, while Unity reports the real system
            // language and the platform the player runs on.
            Application.systemLanguage = SystemLanguage.English;
            Application.platform = RuntimePlatform.Android;
            PlayerPrefs.Reload();
            Resources.Reset();
            Input.Reset();
            SceneManager.s_loads.Clear();
            SceneManager.SetActive("");
            Debug.Lines.Clear();
            PackageReset?.Invoke();
        }

        /// <summary>Loads a scene the way Unity does: the objects made in build get their serialized
        /// fields first (EngineLoop.SetField), then Awake and OnEnable run, then Start on the next frame.</summary>
        public static void LoadScene(string name, Action build)
        {
            var made = new List<GameObject>();
            BuildAsset(() => { s_building = made; build(); });
            foreach (GameObject go in made) { go.m_isAsset = false; Register(go); }
            SceneManager.SetActive(name);
            foreach (GameObject go in made.Where(g => g.transform.parent == null)) Activate(go);
        }
        static List<GameObject> s_building;

        /// <summary>Sets a serialized field, as the scene or prefab file would.</summary>
        public static void SetField(object target, string field, object value)
        {
            var f = Object.AllFields(target.GetType()).First(x => x.Name == field);
            f.SetValue(target, value);
        }

        /// <summary>Builds a prefab asset: objects made inside build are not in the scene (even while a
        /// scene is built) and get no lifecycle calls until they are instantiated.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            GameObject go = null;
            BuildAsset(() => { go = new GameObject(name); build(go); });
            return go;
        }
        internal static void BuildAsset(Action build)
        {
            bool was = BuildingAsset;
            List<GameObject> scene = s_building;
            BuildingAsset = true;
            s_building = null;
            try { build(); } finally { BuildingAsset = was; s_building = scene; }
        }

        /// <summary>Runs the action once the given seconds of real time have passed (device answers).</summary>
        public static void After(float seconds, Action action)
        {
            s_timers.Add(new KeyValuePair<float, Action>(Time.unscaledTime + seconds, action));
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void RunSeconds(float seconds) { float end = Time.unscaledTime + seconds; while (Time.unscaledTime < end - 1e-4f) Frame(); }
        public static bool RunUntil(Func<bool> done, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++) { if (done()) return true; Frame(); }
            return done();
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly FrameTime of unscaled time. Unity instead measures the
            // real time between frames, so its deltaTime varies from frame to frame.
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            Input.NextFrame();

            foreach (Behaviour b in Behaviours())
            {
                if (!b.m_started && b.m_awoken && b.isActiveAndEnabled && !b.m_destroyed)
                {
                    b.m_started = true;
                    if (CallMessage(b, "Start") is IEnumerator routine) ((MonoBehaviour)b).StartCoroutine(routine);
                }
            }
            foreach (Behaviour b in Behaviours())
                if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) CallMessage(b, "Update");

            ResumeCoroutines(false);

            foreach (var timer in s_timers.Where(t => t.Key <= Time.unscaledTime + 1e-4f).ToList())
            {
                s_timers.Remove(timer);
                timer.Value();
            }
            PackageUpdate?.Invoke();

            foreach (AsyncOperation op in SceneManager.s_loads.ToList())
            {
                if (--op.m_framesLeft > 0) continue;
                SceneManager.s_loads.Remove(op);
                op.m_onDone();
                op.isDone = true;
            }

            foreach (Behaviour b in Behaviours())
                if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) CallMessage(b, "LateUpdate");

            ResumeCoroutines(true);

            foreach (var d in s_destroys.Where(d => d.Value <= Time.time + 1e-4f).ToList())
            {
                s_destroys.Remove(d);
                if (d.Key) DestroyNow(d.Key);
            }
        }

        static List<Behaviour> Behaviours()
        {
            return s_objects.ToList().SelectMany(g => g.m_components.OfType<Behaviour>()).ToList();
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToList())
            {
                if (co.m_done) { s_coroutines.Remove(co); continue; }
                if (co.m_stepFrame == Time.frameCount && !endOfFrame) continue;
                if (!co.Ready(endOfFrame)) continue;
                co.m_stepFrame = Time.frameCount;
                Guard(co.Step);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void StartCoroutine(Coroutine co)
        {
            s_coroutines.Add(co);
            co.m_stepFrame = Time.frameCount;
            co.Step();
        }

        // ---- objects and their lifecycle
        internal static void Register(GameObject go)
        {
            if (!go.m_isAsset) s_objects.Add(go);
            else if (s_building != null) s_building.Add(go);
        }
        internal static IEnumerable<GameObject> SceneObjects() { return s_objects.Where(g => !g.m_destroyed).ToList(); }

        internal static void Activate(GameObject go)
        {
            if (!go.m_activeSelf || go.m_destroyed) return;
            foreach (Behaviour b in go.m_components.OfType<Behaviour>().ToList())
            {
                if (!go.activeInHierarchy) return;
                if (!b.m_awoken) { b.m_awoken = true; CallMessage(b, "Awake"); }
                if (b.enabled && !b.m_onEnableCalled && go.activeInHierarchy) Enable(b);
            }
            foreach (Transform child in go.transform) Activate(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.m_awoken) return;
            b.m_awoken = true;
            CallMessage(b, "Awake");
            if (b.enabled && c.gameObject.activeInHierarchy && !b.m_destroyed) Enable(b);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.m_activeSelf) return;
            foreach (Behaviour b in go.m_components.OfType<Behaviour>().ToList())
            {
                if (b.m_onEnableCalled) Disable(b);
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform) Deactivate(child.gameObject);
        }

        internal static void Enable(Behaviour b) { b.m_onEnableCalled = true; CallMessage(b, "OnEnable"); }
        internal static void Disable(Behaviour b) { b.m_onEnableCalled = false; CallMessage(b, "OnDisable"); }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Component c in go.m_components.ToList()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.m_children.Remove(go.transform);
                go.m_destroyed = true;
                s_objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // A Transform is skipped silently here. Unity refuses to destroy a Transform
                // component and logs an error saying to destroy the GameObject instead.
                if (c is Transform) return;
                if (c is Behaviour b && b.m_onEnableCalled) Disable(b);
                DestroyComponent(c);
                c.gameObject.m_components.Remove(c);
            }
            else if (obj != null)
            {
                CallMessage(obj, "OnDestroy");
                obj.m_destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (c is Behaviour b && b.m_awoken) CallMessage(b, "OnDestroy");
            c.m_destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components) c.m_destroyed = true;
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in s_objects.Where(g => g.transform.parent == null && !g.m_dontDestroyOnLoad).ToList())
                DestroyNow(go);
        }

        /// <summary>Calls a Unity message (Awake, Start, Update, ...) declared anywhere in the type's
        /// hierarchy, private or not; an exception is logged, as Unity does.</summary>
        internal static object CallMessage(object target, string message)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + message;
            if (!s_messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_messages[key] = method;
            }
            if (method == null) return null;
            object result = null;
            Guard(() => result = method.Invoke(target, null));
            return result;
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Errors.Add(inner);
                Debug.LogException(inner);
            }
        }
    }
}
