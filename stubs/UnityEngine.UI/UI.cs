// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): UI widgets, events and pointer raycasts.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float v, max = 1;
        public float maxValue { get => max; set { max = value; this.value = v; } }
        public float value { get => v; set => v = Mathf.Clamp(value, 0, max); }
    }

    public class Scrollbar : Selectable
    {
        float v;
        public float value { get => v; set => v = Mathf.Clamp01(value); }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float scaleFactor = 1, matchWidthOrHeight;
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing here. Unity recomputes the layout under the given root at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() => current = this;
        void OnDisable() { if (current == this) current = null; }

        /// <summary>
        /// Unity returns every raycast target hit, frontmost first. Here only enabled, interactable
        /// Buttons under the point are added, in object list order.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (var go in Engine.AllObjects)
            {
                if (!go.activeInHierarchy || !(go.transform is RectTransform rt) || !rt.screenRect.Contains(eventData.position)) continue;
                foreach (var b in go.GetComponents<UI.Button>())
                    if (b.enabled && b.interactable) raycastResults.Add(new RaycastResult { gameObject = go });
            }
        }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
