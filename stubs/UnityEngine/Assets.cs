// Stand-in for the Unity engine (UnityEngine): Screen, GUI, enums, attributes, renderers, materials, textures, sprites and audio.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Unity reports the device display in read-only properties. Here they start at fixed
        /// values and the host can set them.
        /// </summary>
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
        public static float dpi { get; set; } = 326;
    }

    public static class GUI
    {
        public static Vector2? PendingClick;
        public static bool ClickUsed;
        /// <summary>
        /// Draws nothing, unlike Unity. It gives true only to the first button whose rect holds the
        /// pending click, which that call uses up.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            if (PendingClick == null || !position.Contains(PendingClick.Value)) return false;
            PendingClick = null;
            ClickUsed = true;
            return true;
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0 }

    public class RangeAttribute : Attribute { public float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public class HideInInspectorAttribute : Attribute { }
    public class SpaceAttribute : Attribute { public float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    public class HeaderAttribute : Attribute { public string header; public HeaderAttribute(string header) { this.header = header; } }

    public class Renderer : Component
    {
        Material own;
        public Material sharedMaterial;
        public bool enabled = true;
        // First access gives this renderer its own copy, as Unity does.
        public Material material
        {
            get
            {
                if (own == null) sharedMaterial = own = sharedMaterial != null ? new Material(sharedMaterial) : new Material(gameObject != null ? gameObject.name : "");
                return own;
            }
            set { own = sharedMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, Math.Max(0, value)); }
        public void SetPositions(Vector3[] p) => Array.Copy(p, positions, Math.Min(p.Length, positions.Length));
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name; mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset; color = source.color;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// ReadPixels and Apply do nothing here, while Unity copies pixels from the active render
        /// target and uploads them, so no pixels are ever read.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public bool useMipMap;
        public int antiAliasing = 1;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || mute || AudioListener.pause || AudioListener.volume == 0) return;
            Engine.Print("[sound] " + clip.name);
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1;
    }
}
