// Stand-in for the rest of the UnityEngine namespace that the game calls: time, input, saved
// settings, logging, audio, animation, rendering components that only hold their values, gizmos
// that record what is drawn, box-collider ray casts, coroutine yields and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public enum KeyCode { Escape, F1, F2, F3, F4, F5, F6, F7, F8, F9 }

    public static class Input
    {
        public static Vector3 acceleration { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
        public static float GetAxis(string axisName) { float v; return Engine.axes.TryGetValue(axisName, out v) ? v : 0f; }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only logs the address, while Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Opening URL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application quit");
            foreach (GameObject go in Engine.objects.ToArray())
                foreach (MonoBehaviour b in go.components.ToArray().OfType<MonoBehaviour>())
                    if (b.live) Engine.Call(b, "OnApplicationQuit");
            Engine.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, unlike Unity, which
        /// stores them on disk between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        static T Get<T>(string key, T fallback) { object v; return saved.TryGetValue(key ?? "", out v) && v is T t ? t : fallback; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { saved[key ?? ""] = value; }
        public static void SetFloat(string key, float value) { saved[key ?? ""] = value; }
        public static void SetString(string key, string value) { saved[key ?? ""] = value; }
        public static void DeleteAll() { saved.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Prefixes "Error: " to the logged text, which Unity does not; the tests match lines that
        /// carry this prefix.
        /// </summary>
        public static void LogError(object message) { Write("Error: " + message); }

        static void Write(string line)
        {
            Engine.log.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour { }
    public class Camera : Behaviour { }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Animator : Behaviour
    {
        public string currentState;

        /// <summary>
        /// Only records the state name: layer and normalizedTime are ignored and nothing plays,
        /// unlike Unity.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { currentState = stateName; }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class TrailRenderer : Renderer { }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        /// <summary>
        /// rect and pivot are ignored, and every sprite made here is named Sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = "Sprite" }; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal string scene;
        internal int framesAtTop;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public class WWW
    {
        public readonly string url;
        public WWW(string url) { this.url = url; }
        /// <summary>
        /// Always reports done, and LoadImageIntoTexture does nothing, so no request is ever made,
        /// unlike Unity's WWW, which downloads the url.
        /// </summary>
        public bool isDone { get { return true; } }
        public void LoadImageIntoTexture(Texture2D texture) { }
    }

    public static class Gizmos
    {
        public class Drawing
        {
            public string kind;
            public Color color;
            public Vector3 a, b;
        }

        public static readonly List<Drawing> drawn = new List<Drawing>();
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        static void Add(string kind, Vector3 a, Vector3 b) { drawn.Add(new Drawing { kind = kind, color = color, a = a, b = b }); }

        public static void DrawLine(Vector3 from, Vector3 to) { Add("Line", matrix.MultiplyPoint(from), matrix.MultiplyPoint(to)); }
        public static void DrawRay(Vector3 from, Vector3 direction) { Add("Ray", matrix.MultiplyPoint(from), matrix.MultiplyVector(direction)); }
        public static void DrawWireSphere(Vector3 center, float radius) { Add("WireSphere", matrix.MultiplyPoint(center), new Vector3(radius, radius, radius)); }
        public static void DrawCube(Vector3 center, Vector3 size) { Add("Cube", matrix.MultiplyPoint(center), matrix.MultiplyVector(size)); }
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public BoxCollider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>
        /// Only BoxColliders are hit, and they are tested as axis-aligned boxes that ignore
        /// rotation and scale, whereas Unity tests every collider type in its rotated, scaled
        /// shape.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (GameObject go in Engine.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !go.activeInHierarchy) continue;
                Vector3 min = go.transform.position + box.center - box.size / 2f, max = min + box.size;
                float near = 0f, far = best;
                bool hit = Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far) && Slab(origin.z, d.z, min.z, max.z, ref near, ref far);
                if (hit && near > 0f && near <= best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = box };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active { get { return active ?? (active = new LocalPlatform()); } set { active = value; } }
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }

        class LocalPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public string userName { get { return ""; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public int order;
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public int order;
        public SpaceAttribute(float height) { }
    }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            Engine.loads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image { get { return GetComponent<Image>(); } }
    }
}

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
