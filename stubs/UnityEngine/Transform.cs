// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p is null ? scale : Div(scale, p.lossyScale);
            }
            if (gameObject.activeInHierarchy) Engine.Wake(gameObject); else Engine.Sleep(gameObject);
        }

        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition);
            set => localPosition = parentT is null ? value : Div(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale);
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 up
        {
            get => rotation * Vector3.up;
            // Unlike Unity, which sets rotation with FromToRotation from up, this stub turns only
            // about the z axis, drops z, and ignores a value whose x and y are both zero.
            set { if (value.x != 0 || value.y != 0) rotation = Quaternion.AngleAxis(Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg, Vector3.forward); }
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.Find(c => c.gameObject.name == part)) is null) return null;
            return t;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // Replaces the object's Transform with a RectTransform in place (AddComponent<RectTransform>).
        internal static RectTransform MakeRect(GameObject go)
        {
            var old = go.transform;
            var rt = new RectTransform { gameObject = go, parentT = old.parentT, children = old.children,
                localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            if (!(old.parentT is null)) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            foreach (var c in rt.children) c.parentT = rt;
            go.components[go.components.IndexOf(old)] = rt;
            go.transform = rt;
            old.destroyed = true;
            return rt;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta;
        public Rect screenRect;

        /// <summary>
        /// Unlike Unity, which offsets by the pivot and anchors, this stub has no pivot or anchors
        /// and treats the rect as centred on anchoredPosition.
        /// </summary>
        public Vector2 offsetMin
        {
            get => anchoredPosition - sizeDelta * 0.5f;
            set { var max = offsetMax; sizeDelta = max - value; anchoredPosition = (value + max) * 0.5f; }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + sizeDelta * 0.5f;
            set { var min = offsetMin; sizeDelta = value - min; anchoredPosition = (min + value) * 0.5f; }
        }
    }
}
