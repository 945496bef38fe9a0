// Stand-in for the Unity engine (UnityEngine): the host-driven frame loop, message dispatch, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static List<string> Printed = new List<string>();
        public static List<Exception> Errors = new List<Exception>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Inv> invokes = new List<Inv>();
        static readonly List<(float at, Animator a, int epoch, string method)> animEvents = new List<(float, Animator, int, string)>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string, int), (MethodInfo, bool)> methods = new Dictionary<(Type, string, int), (MethodInfo, bool)>();
        static Vector3 pointer;
        static bool pressed, wasPressed;
        static float fixedAcc;
        static int fixedSteps;

        class Inv { public MonoBehaviour b; public string name; public float at, rate; }

        static partial void ResetPlugins();

        public static IEnumerable<GameObject> AllObjects => objects.ToArray();

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); animEvents.Clear(); doomed.Clear();
            Physics2D.touching.Clear();
            Time.time = Time.frameDelta = Time.unscaledDeltaTime = 0; Time.frameCount = 0; Time.inFixed = false;
            Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; fixedAcc = 0; fixedSteps = 0;
            pointer = Vector3.zero; pressed = wasPressed = false;
            Input.mousePosition = Vector3.zero; Input.down = Input.up = false;
            Screen.width = 640; Screen.height = 1136; Screen.dpi = 326;
            Application.internetReachability = NetworkReachability.NotReachable;
            AudioListener.pause = false; AudioListener.volume = 1;
            GUI.PendingClick = null; GUI.ClickUsed = false;
            EventSystem.current = null;
            lock (Printed) Printed.Clear();
            Errors.Clear();
            Debug.logger.logEnabled = true;
            LeanTween.HostReset();
            ResetPlugins();
        }

        public static void Frame()
        {
            FlushDestroyed();
            Time.frameCount++;
            // Each frame here advances by exactly 1/60 second scaled by Time.timeScale, whatever
            // real time passes. Unity measures the real time between frames.
            Time.unscaledDeltaTime = FrameTime;
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.time += Time.frameDelta;
            Input.mousePosition = pointer;
            Input.down = pressed && !wasPressed; Input.up = !pressed && wasPressed;
            wasPressed = pressed;
            foreach (var b in behaviours.ToArray())
                if (b.on && !b.started) { b.started = true; Call(b, "Start"); }
            fixedAcc += Time.frameDelta;
            for (int n = 0; Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime; n++)
            {
                // Unity limits catch-up with Time.maximumDeltaTime. This stub instead stops after
                // 50 fixed steps in one frame and throws away the leftover time.
                if (n == 50) { fixedAcc = 0; break; }
                fixedAcc -= Time.fixedDeltaTime;
                Time.inFixed = true;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                fixedSteps++;
                Resume(c => c.kind == Coroutine.Fixed && c.ready <= fixedSteps);
                Time.inFixed = false;
            }
            // No LateUpdate is ever sent here, unlike Unity, which calls it on enabled behaviours
            // after Update and the coroutine resumes of each frame.
            Broadcast("Update");
            Resume(c => c.ready <= Time.frameCount && (c.kind == Coroutine.Next || c.kind == Coroutine.Seconds && Time.time >= c.until));
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.at) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                Call(i.b, i.name);
            }
            LeanTween.HostUpdate();
            foreach (var e in animEvents.ToArray())
            {
                if (Time.time < e.at) continue;
                animEvents.Remove(e);
                if (e.a.destroyed || e.a.epoch != e.epoch) continue;
                if (e.method == null) e.a.gameObject.SetActive(false); // a hiding clip's end
                else e.a.gameObject.SendMessage(e.method);
            }
            // OnGUI is sent once per frame here. Unity can call it several times a frame, once for
            // each GUI event such as layout, repaint and input.
            Broadcast("OnGUI");
            Resume(c => c.kind == Coroutine.EndOfFrame && c.ready <= Time.frameCount);
            Input.down = Input.up = false;
            FlushDestroyed();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Frame();
        }

        public static void Pointer(Vector3 screenPos, bool pressed) { pointer = screenPos; Engine.pressed = pressed; }

        public static string Click(Vector2 screenPos)
        {
            GUI.PendingClick = new Vector2(screenPos.x, Screen.height - screenPos.y);
            GUI.ClickUsed = false;
            Frame();
            bool used = GUI.ClickUsed;
            GUI.PendingClick = null; GUI.ClickUsed = false;
            if (used) return "gui";
            Button hit = null;
            if (EventSystem.current != null)
            {
                var results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = screenPos }, results);
                if (results.Count > 0) hit = results[results.Count - 1].gameObject.GetComponent<Button>();
            }
            else
                foreach (var go in objects)
                    foreach (var b in go.GetComponents<Button>())
                        if (go.activeInHierarchy && b.enabled && b.interactable && go.transform is RectTransform rt && rt.screenRect.Contains(screenPos)) hit = b;
            if (hit == null) return null;
            try { hit.onClick.Invoke(); } catch (Exception e) { ReportException(e); }
            return hit.gameObject.name;
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (var b in behaviours.ToArray()) if (b.on) Call(b, "OnApplicationPause", paused, 1);
        }

        public static void Print(string line)
        {
            Console.WriteLine(line);
            lock (Printed) Printed.Add(line);
        }

        public static void ReportException(Exception e)
        {
            Console.Error.WriteLine(e);
            lock (Errors) Errors.Add(e);
        }

        static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToArray()) if (b.on && b.started) Call(b, message);
        }

        // Finds an instance method by name on the type or its bases, preferring argc parameters (0 or 1).
        internal static (MethodInfo m, bool oneArg) Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var found)) return found;
            MethodInfo best = null;
            for (var t = type; t != null && best == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.Name == name && !m.IsGenericMethodDefinition ? m.GetParameters().Length : 9;
                    if (n == argc) { best = m; break; }
                    if (n <= 1 && best == null) best = m;
                }
            return methods[(type, name, argc)] = (best, best != null && best.GetParameters().Length == 1);
        }

        internal static bool Call(object target, string name, object arg = null, int argc = 0)
        {
            var (m, one) = Method(target.GetType(), name, argc);
            if (m == null) return false;
            try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, one ? new[] { arg } : null, null); }
            catch (Exception e) { ReportException(e); }
            return true;
        }

        internal static void Wake(GameObject go)
        {
            if (go.destroyed || go.live || !go.activeInHierarchy) return;
            go.live = true;
            foreach (var c in go.components.ToArray())
            {
                if (!go.live) return;
                if (c is Behaviour b && !b.destroyed)
                {
                    if (!b.awake) { b.awake = true; Call(b, "Awake"); }
                    Enable(b);
                }
            }
            foreach (var t in go.transform.children.ToArray()) { if (!go.live) return; Wake(t.gameObject); }
        }

        internal static void Sleep(GameObject go)
        {
            if (!go.live) return;
            go.live = false;
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b is MonoBehaviour mb) StopCoroutines(x => x.owner == mb);
                }
            foreach (var t in go.transform.children.ToArray()) Sleep(t.gameObject);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.on || !b.awake || !b.enabled || !b.gameObject.live || b.destroyed) return;
            b.on = true;
            Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.on) return;
            b.on = false;
            Call(b, "OnDisable");
        }

        internal static void Added(Component c)
        {
            if (c is Behaviour b)
            {
                behaviours.Add(b);
                if (b.gameObject.live) { b.awake = true; Call(b, "Awake"); Enable(b); }
            }
        }

        /// <summary>
        /// Unity finishes a Destroy after the current Update loop and before rendering. Here the
        /// object lives on until the next flush, at the end of this frame or the start of the next,
        /// so a behaviour destroyed during Update still gets OnGUI.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (!o.destroyed && !doomed.Contains(o)) doomed.Add(o);
        }

        static void FlushDestroyed()
        {
            while (doomed.Count > 0)
            {
                var o = doomed[0];
                doomed.RemoveAt(0);
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c && !(c is Transform)) DestroyNow(c);
                else if (!(o is Transform)) o.destroyed = true;
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            Sleep(go);
            foreach (var t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
            foreach (var c in go.components.ToArray()) DestroyNow(c);
            go.destroyed = true;
            go.transform.destroyed = true;
            go.transform.parentT?.children.Remove(go.transform);
            objects.Remove(go);
        }

        static void DestroyNow(Component c)
        {
            if (c.destroyed || c is Transform) return;
            if (c is Behaviour b)
            {
                Disable(b);
                if (b.awake) Call(b, "OnDestroy");
                behaviours.Remove(b);
                if (b is MonoBehaviour mb) { StopCoroutines(x => x.owner == mb); invokes.RemoveAll(i => i.b == mb); }
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it, string name)
        {
            // Unity logs an error when a coroutine is started on an inactive object. Here a null
            // iterator, a destroyed owner or an inactive object just gives null, with nothing
            // logged.
            if (it == null || owner.destroyed || !owner.gameObject.activeInHierarchy) return null;
            var c = new Coroutine { owner = owner, it = it, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try { more = c.it.MoveNext(); }
            catch (Exception e) { ReportException(e); more = false; }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                foreach (var w in coroutines.ToArray()) if (w.kind == Coroutine.Waiting && w.waitFor == c) Step(w);
                return;
            }
            object y = c.it.Current;
            c.kind = Coroutine.Next;
            c.ready = Time.frameCount + 1;
            if (y is WaitForSeconds s) { c.kind = Coroutine.Seconds; c.until = Time.time + s.seconds; }
            else if (y is WaitForFixedUpdate) { c.kind = Coroutine.Fixed; c.ready = fixedSteps + 1; }
            else if (y is WaitForEndOfFrame) { c.kind = Coroutine.EndOfFrame; c.ready = Time.frameCount; }
            else if (y is IEnumerator || y is Coroutine)
            {
                var inner = y as Coroutine ?? StartCoroutine(c.owner, (IEnumerator)y, null);
                if (inner != null && !inner.done) { c.kind = Coroutine.Waiting; c.waitFor = inner; }
            }
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (var c in coroutines.ToArray()) if (!c.done && due(c)) Step(c);
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines) if (which(c)) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour b, string name, float delay, float rate) =>
            invokes.Add(new Inv { b = b, name = name, at = Time.time + delay, rate = rate });

        internal static void CancelInvoke(MonoBehaviour b, string name) =>
            invokes.RemoveAll(i => i.b == b && (name == null || i.name == name));

        internal static void AnimationEvent(Animator a, float seconds, string method) =>
            animEvents.Add((Time.time + seconds, a, a.epoch, method));
    }
}
