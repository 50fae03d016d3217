// Stand-in for the Unity player loop: what the host (the start, or a test) calls to register and
// load scenes, run frames, press keys and draw gizmos. Not part of Unity's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static string pendingScene;
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly List<Action> answers = new List<Action>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;

        public static readonly List<string> log = new List<string>();
        public static bool quit;
        public static event Action<string> sceneLoaded;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void Load(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.kept) DestroyNow(go);
            loading = true;
            int first = objects.Count;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (GameObject go in objects.Skip(first).ToArray())
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Refresh(b);
            FlushDestroyed();
            if (sceneLoaded != null) sceneLoaded(name);
        }

        public static void Frame()
        {
            // Each frame counts exactly 1/60 s scaled by timeScale, so timeScale 0.5 gives 1/120
            // s; Unity measures real elapsed time instead.
            Time.deltaTime = FrameTime * Time.timeScale;
            down = pressed;
            pressed = new HashSet<KeyCode>();
            MonoBehaviour[] live = Behaviours().Where(b => b.live).ToArray();
            var running = Behaviours().SelectMany(b => b.routines.Select(c => new { b, c })).ToArray();
            foreach (MonoBehaviour b in live)
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in live)
                if (b.live) Call(b, "Update");
            foreach (var r in running)
                if (r.b.routines.Contains(r.c) && !Step(r.c)) r.b.routines.Remove(r.c);
            foreach (MonoBehaviour b in live)
                if (b.live) Call(b, "LateUpdate");
            down = new HashSet<KeyCode>();
            FlushDestroyed();
            foreach (Action answer in answers.ToArray())
            {
                answers.Remove(answer);
                answer();
            }
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Progress climbs 0.3, 0.6, 0.9 and stops there; with framesAtTop reaching 3 the
                // load finishes on the fifth frame, and progress stays 0.9. Unity's progress
                // follows the real load and reaches 1 when done.
                op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && ++op.framesAtTop > 2)
                {
                    loads.Remove(op);
                    op.isDone = true;
                    pendingScene = op.scene;
                }
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime) && !quit; i++) Frame();
        }

        public static void Press(KeyCode key) { pressed.Add(key); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0f, 0f); }

        public static void DrawGizmos()
        {
            Gizmos.drawn.Clear();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.gameObject.activeInHierarchy).ToArray())
            {
                Gizmos.color = Color.white;
                Gizmos.matrix = Matrix4x4.identity;
                Call(b, "OnDrawGizmos");
            }
        }

        public static IEnumerable<KeyValuePair<string, object>> Prefs() { return PlayerPrefs.saved.OrderBy(p => p.Key); }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            toDestroy.Clear();
            loads.Clear();
            answers.Clear();
            pendingScene = null;
            PlayerPrefs.DeleteAll();
            axes.Clear();
            pressed.Clear();
            Input.acceleration = Vector3.zero;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            Social.Active = null;
            log.Clear();
            quit = false;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());
        }

        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !loading && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (!active) b.routines.Clear();
            bool live = active && b.enabled && b.awoken && !b.destroyed;
            if (live == b.live) return;
            b.live = live;
            Call(b, live ? "OnEnable" : "OnDisable");
        }

        internal static void Call(MonoBehaviour b, string message)
        {
            MethodInfo m;
            if (!messages.TryGetValue((b.GetType(), message), out m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(b.GetType(), message)] = m;
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(b, null) is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static bool Step(Coroutine c)
        {
            if (c.wait is WaitForSeconds)
            {
                c.left -= Time.deltaTime;
                if (c.left > 0f) return true;
            }
            else if (c.wait is AsyncOperation op && !op.isDone) return true;
            c.wait = null;
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.left = w.seconds;
            return true;
        }

        static void FlushDestroyed()
        {
            foreach (Object o in toDestroy.ToArray())
            {
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    if (c is MonoBehaviour m) m.routines.Clear();
                }
            }
            toDestroy.Clear();
        }

        static void DestroyNow(GameObject go)
        {
            // No OnDisable or OnDestroy message is sent for destroyed behaviours here, unlike
            // Unity, which sends both.
            if (go.destroyed) return;
            foreach (Transform k in go.transform.kids.ToArray()) DestroyNow(k.gameObject);
            go.transform.SetParent(null, false);
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour m) m.routines.Clear();
            }
            objects.Remove(go);
        }
    }
}
