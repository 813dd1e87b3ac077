// Stands in for UnityEngine.Renderer, Material, Texture, Texture2D, Light, RenderSettings,
// ParticleSystem, ParticleEmitter, Gizmos and QualitySettings. Nothing is drawn: each keeps the
// values the game sets and reads back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The size set here stays after LoadImage, whereas Unity resizes the texture to the image
        /// it loads.
        /// </summary>
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>The bytes are not decoded; loading always succeeds.</summary>
        public bool LoadImage(byte[] data) { return true; }

        public void Apply() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material() { color = Color.white; }

        public Color color { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
    }

    public class Renderer : Component
    {
        Material[] list = new Material[0];

        public bool enabled { get; set; } = true;

        /// <summary>The renderer's first material (an empty one if it had none).</summary>
        public Material material
        {
            // This returns the stored material itself, unlike Unity, which gives this renderer its
            // own copy of the shared material on first access.
            get { return Own()[0]; }
            set { Own()[0] = value; }
        }

        /// <summary>A new array of this renderer's materials; setting it takes the given materials as they are.</summary>
        public Material[] materials
        {
            get { return (Material[])Own().Clone(); }
            set { list = (Material[])value.Clone(); }
        }

        Material[] Own()
        {
            if (list.Length == 0) list = new Material[] { new Material() };
            return list;
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float flareStrength { get; set; }
        public static Material skybox { get; set; }
    }

    public class ParticleSystem : Component
    {
        bool playing, paused;

        public bool isPlaying { get { return playing && !paused; } }

        public void Play(bool withChildren = true) { playing = true; paused = false; }
        public void Stop(bool withChildren = true) { playing = paused = false; }
        public void Pause(bool withChildren = true) { if (playing) paused = true; }
        public void Clear(bool withChildren = true) { }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public void Emit() { }
        public void ClearParticles() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class QualitySettings
    {
        static int level = 5;

        public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }
}
