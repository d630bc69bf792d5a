// Stand-in for the Unity engine: renderers, materials, sprites, cameras, canvases and particles. Nothing is drawn;
// what the game sets is kept and readable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int p_Width, int p_Height) { width = p_Width; height = p_Height; }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float p_X, float p_Y, float p_Width, float p_Height) { x = p_X; y = p_Y; width = p_Width; height = p_Height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D p_Texture, Rect p_Rect, Vector2 p_Pivot)
        {
            // The rect and pivot are dropped here, while Unity's sprite keeps them in its rect and
            // pivot.
            return new Sprite { texture = p_Texture, name = "Sprite" };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public void SetTexture(string p_Name, Texture p_Value) { textures[p_Name] = p_Value; }
        public Texture GetTexture(string p_Name) { return textures.TryGetValue(p_Name, out Texture value) ? value : null; }
        public void SetVector(string p_Name, Vector4 p_Value) { vectors[p_Name] = p_Value; }
        public Vector4 GetVector(string p_Name) { return vectors.TryGetValue(p_Name, out Vector4 value) ? value : new Vector4(0f, 0f); }
    }

    public class Renderer : Component
    {
        [NonSerialized] private Material materialField;

        /// <summary>This renderer's own material.</summary>
        public Material material { get { return materialField ?? (materialField = new Material { name = "Material (Instance)" }); } set { materialField = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public string sortingLayerName = "Default";
    }

    public class ParticleSystem : Component
    {
        private float durationField = 1f;
        [NonSerialized] private float playEnd = float.NegativeInfinity;

        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system.durationField; } set { system.durationField = value; } }
        }

        public MainModule main { get { return new MainModule { system = this }; } }

        /// <summary>True from Play until Stop or until its duration has passed.</summary>
        public bool isPlaying { get { return gameObject.activeInHierarchy && Time.time < playEnd; } }

        /// <summary>
        /// Playing ends once the duration passes, 1 second by default. In Unity the duration
        /// defaults to 5, playback loops by default, and a non-looping system keeps playing until
        /// its last particle dies.
        /// </summary>
        public void Play() { playEnd = Time.time + durationField; }
        public void Stop() { playEnd = float.NegativeInfinity; }
    }
}
