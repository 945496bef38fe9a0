// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        public HideFlags hideFlags;

        public string name
        {
            get => this is Component c ? c.gameObject?.name : objectName;
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj) { if (!(obj is null)) Engine.Destroy(obj); }
        /// <summary>
        /// This does nothing here, unlike Unity, which keeps the object alive when a new scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : class
        {
            foreach (var go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is T t) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject g) return (T)(Object)Clone(g, null, out _);
            if (original is Component c) { Clone(c.gameObject, null, out var map); return (T)map[c]; }
            var o = (T)original.MemberwiseClone();
            o.name = original.name + "(Clone)";
            return o;
        }

        public static GameObject Instantiate(GameObject original, Transform parent) => Clone(original, parent, out _);

        static GameObject Clone(GameObject original, Transform parent, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(GameObject from, GameObject to)>();
            CloneObjects(original, map, pairs);
            var comps = new List<(Component from, Component to)>();
            foreach (var (from, to) in pairs)
                foreach (var c in from.components)
                {
                    var n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                    map[c] = n;
                    comps.Add((c, n));
                    to.components.Add(n);
                    if (n is Transform t) to.transform = t;
                    if (n is Behaviour b) Engine.behaviours.Add(b);
                }
            foreach (var (from, to) in comps)
            {
                // The stub copies every instance field, private and non-serialized ones included.
                // Unity's Instantiate carries over only serialized fields and leaves the rest at
                // their defaults.
                CopyFields(from, to, from.GetType(), typeof(Object), map);
                to.hideFlags = from.hideFlags;
                if (to is Behaviour b) b.awake = b.started = b.on = false;
                // The clone gets its own Material copy here. Unity lets instantiated renderers
                // share the original's material until one is changed.
                if (to is Renderer r && r.sharedMaterial != null) r.material = new Material(r.sharedMaterial);
            }
            var root = pairs[0].to;
            root.name = original.name + "(Clone)";
            var rt = root.transform;
            rt.parentT = null;
            if (parent is null) { rt.localPosition = original.transform.position; rt.localRotation = original.transform.rotation; }
            else { rt.parentT = parent; parent.children.Add(rt); }
            Engine.Wake(root);
            return root;
        }

        static void CloneObjects(GameObject o, Dictionary<object, object> map, List<(GameObject, GameObject)> pairs)
        {
            var g = new GameObject(true) { name = o.name, tag = o.tag, hideFlags = o.hideFlags, activeSelf = o.activeSelf };
            map[o] = g;
            pairs.Add((o, g));
            foreach (var t in o.transform.children) CloneObjects(t.gameObject, map, pairs);
        }

        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<object, object> map)
        {
            for (var t = type; t != stop && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Copy(f.GetValue(from), map));
        }

        // Re-points references into the cloned tree; lists, arrays and plain non-System objects are copied, others shared.
        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            var t = v.GetType();
            if (v is Object || t.IsValueType || v is string || v is MemberInfo) return v;
            if (v is Delegate d)
                return d.Target != null && d.GetInvocationList().Length == 1 && map.TryGetValue(d.Target, out var nt)
                    ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d;
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                map[v] = n;
                if (!t.GetElementType().IsValueType)
                    for (int i = 0; i < n.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
                return n;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System") && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return v;
            var c = RuntimeHelpers.GetUninitializedObject(t);
            map[v] = c;
            CopyFields(v, c, t, typeof(object), map);
            return c;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        internal GameObject(bool bare) { Engine.objects.Add(this); }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = new Transform { gameObject = this };
            this.components.Add(transform);
            live = true;
            foreach (var t in components) AddComponent(t);
        }

        public bool activeSelf { get => active; internal set => active = value; }
        public bool activeInHierarchy => active && !destroyed && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Engine.Wake(this); else Engine.Sleep(this);
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) return transform as RectTransform ?? Transform.MakeRect(this);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Only an exact name is matched here. Unity's Find also accepts a path such as
        /// "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Engine.Call(b, methodName, value, value == null ? 0 : 1);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awake, started, on;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (value) Engine.Enable(this); else Engine.Disable(this);
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var (m, one) = Engine.Method(GetType(), methodName, value == null ? 0 : 1);
            // An unknown method or an inactive object gives null here without a message, while
            // Unity logs an error in both cases.
            if (m == null || !gameObject.activeInHierarchy) return null;
            IEnumerator it;
            try { it = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, one ? new[] { value } : null, null) as IEnumerator; }
            catch (Exception e) { Engine.ReportException(e); return null; }
            return Engine.StartCoroutine(this, it, methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.owner == this && c.name == methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(c => c.owner == this && c.it == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(c => c == routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }
}
