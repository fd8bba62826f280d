// Stand-in for the Unity engine: art and sound assets as blank placeholders that hold what is set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class Texture2D : Texture { }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; set; }
    }

    public sealed class Shader : Object
    {
        public static int globalMaximumLOD { get; set; }
        /// <summary>
        /// Find never returns null here: any name gives a new Shader, where Unity returns null for
        /// a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            mainTexture = source.mainTexture; mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Vector2 mainTextureOffset { get; set; }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out var c) ? c : Color.white;
    }

    public sealed class Font : Object { }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public void MarkDynamic() { }
        /// <summary>
        /// RecalculateNormals does nothing here; Unity computes normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    // A clip has no samples here, so whatever plays it ends at once.
    public sealed class AudioClip : Object
    {

    public sealed class AnimationClip : Object { }
        public float length => 0f;
    }
}
