// Stand-in for the Unity engine: cameras, materials, textures, sprites, particles, animation,
// audio, colliders, IMGUI and asset bundles. They keep their values and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { }
        /// <summary>
        /// Does nothing here, where Unity's SetPixel writes the pixel and Apply uploads the
        /// texture.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }
    public class Sprite : Object
    {
        Sprite() { }
        /// <summary>
        /// Returns a blank sprite and ignores texture, rect and pivot; Unity builds the sprite from
        /// them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }
    public class AudioClip : Object { }
    public class Animation : Behaviour { }
    public class Animator : Behaviour { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        internal Material() { }
        public Material(Material source) { m_Colors = new Dictionary<string, Color>(source.m_Colors); name = source.name; }
        /// <summary>
        /// Unity answers from the material's shader. Here _Color and _TintColor always exist, any
        /// color once set counts, and GetColor gives white for a color never set.
        /// </summary>
        public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_TintColor" || m_Colors.ContainsKey(propertyName); }
        public Color GetColor(string propertyName) { return m_Colors.TryGetValue(propertyName, out var c) ? c : Color.white; }
        public void SetColor(string propertyName, Color value) { m_Colors[propertyName] = value; }
    }

    public enum RenderTextureFormat { ARGB32 = 0, RGB565 = 4 }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { }
        public bool Create() { return true; }
        public void DiscardContents() { }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials { get; set; } = new Material[0];
        Material[] m_Materials;
        // The first read gives this renderer its own copies of the shared materials.
        public Material[] materials
        {
            get { return m_Materials ?? (m_Materials = System.Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m))); }
        }
    }
    public class ParticleRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    /// <summary>A particle system that keeps its settings and emits nothing.</summary>
    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
        public bool enableEmission { get; set; } = true;
    }

    /// <summary>The legacy particle emitter: keeps its setting, emits nothing.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    /// <summary>An audio source that keeps its settings and plays silently.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    /// <summary>A camera that keeps its settings; an orthographic view maps screen pixels to world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }
        float? m_Aspect;
        public float aspect
        {
            get { float h = rect.height * Screen.height; return m_Aspect ?? (h == 0f ? 1f : rect.width * Screen.width / h); }
            set { m_Aspect = value; }
        }
        /// <summary>
        /// Renders nothing, where Unity draws the camera's view.
        /// </summary>
        public void Render() { }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Always maps as an orthographic camera, whereas Unity's ScreenToWorldPoint also
            // handles perspective cameras.
            float vx = (p.x - rect.x * Screen.width) / (rect.width * Screen.width);
            float vy = (p.y - rect.y * Screen.height) / (rect.height * Screen.height);
            float h = orthographicSize * 2f;
            return transform.TransformPoint(new Vector3((vx - 0.5f) * h * aspect, (vy - 0.5f) * h, p.z));
        }
    }

    public sealed class GUILayoutOption { }

    /// <summary>Immediate-mode GUI: draws nothing.</summary>
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
    }
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
    }

    public struct Hash128
    {
        public override string ToString() { return "00000000000000000000000000000000"; }
    }

    /// <summary>An asset bundle with nothing in it: loads answer blank placeholders as Resources does.</summary>
    public class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object { return (T)Resources.Placeholder(name, typeof(T)); }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
        public Hash128 GetAssetBundleHash(string assetBundleName) { return new Hash128(); }
    }
}
