// Stand-in for the Unity engine (UnityEngine): Time, Input, Camera, Application, Debug, Animator, coroutine yields and HideFlags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta;
        internal static bool inFixed;
        public static float time { get; internal set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static bool down, up;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 ever reports a press or release here. In Unity, buttons 1 and 2 work too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public RenderTexture targetTexture;
        float Aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.GetComponents<Camera>()) if (c.enabled) return c;
                return null;
            }
        }

        /// <summary>
        /// This does nothing in the stub, while Unity renders the camera's view into its target.
        /// </summary>
        public void Render() { }

        /// <summary>
        /// The stub always maps orthographically, reading only the camera's position and ignoring
        /// its rotation and the orthographic flag. Unity uses a perspective projection when
        /// orthographic is false.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var c = transform.position;
            return new Vector3(c.x + (s.x / Screen.width - 0.5f) * 2 * orthographicSize * Aspect,
                c.y + (s.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3(((w.x - c.x) / (2 * orthographicSize * Aspect) + 0.5f) * Screen.width,
                ((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            var w = ScreenToWorldPoint(s);
            return new Ray(new Vector3(w.x, w.y, transform.position.z), Vector3.forward);
        }
    }

    public static class Application
    {
        static string dataPath;
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
        public static string identifier => "com.example.bowling";

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath ??= Path.Combine(Path.GetTempPath(), "bowling-data")); return dataPath; }
            set => dataPath = value;
        }

        /// <summary>
        /// The stub only prints the URL, while Unity hands it to the platform to open.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("[url] opened " + url);
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger logger { get; } = new Logger();
        public static void Log(object message) { if (logger.logEnabled) Engine.Print("[log] " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public class Animator : Behaviour
    {
        internal int epoch;
        readonly Dictionary<string, List<(float, string)>> events = new Dictionary<string, List<(float, string)>>();
        readonly Dictionary<string, float> hidingEnds = new Dictionary<string, float>();
        public float speed = 1;
        public List<string> Triggers = new List<string>();

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            if (isActiveAndEnabled && events.TryGetValue(name, out var list))
                foreach (var (seconds, method) in list) Engine.AnimationEvent(this, seconds, method);
            if (isActiveAndEnabled && hidingEnds.TryGetValue(name, out float end)) Engine.AnimationEvent(this, end, null);
        }

        /// <summary>
        /// Unlike Unity, this does not unset the trigger, so names stay in Triggers.
        /// </summary>
        public void ResetTrigger(string name) { }

        public void AddEvents(string trigger, params (float seconds, string method)[] list)
        {
            if (!events.TryGetValue(trigger, out var l)) events[trigger] = l = new List<(float, string)>();
            l.AddRange(list);
        }

        // A clip that ends with its object out of reach, as a clip that animates it away does; activating it again shows it.
        public void AddHidingEnd(string trigger, float seconds) => hidingEnds[trigger] = seconds;

        // Disabling or deactivating restarts the animator, dropping its pending events.
        void OnDisable() => epoch++;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }
    public class WaitForFixedUpdate { }

    public sealed class Coroutine
    {
        internal const int Next = 0, Seconds = 1, Fixed = 2, EndOfFrame = 3, Waiting = 4;
        internal MonoBehaviour owner;
        internal IEnumerator it;
        internal string name;
        internal int kind, ready;
        internal float until;
        internal Coroutine waitFor;
        internal bool done;
    }

    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }
}
