// Stand-in for the Unity engine: renderers, mesh filter, light and particles; they hold what is set and draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        // Unity hands out a copy of the shared material on first access; so does this.
        public Material material
        {
            get
            {
                if (_material == null && sharedMaterial != null) sharedMaterial = _material = new Material(sharedMaterial);
                return _material;
            }
            set { _material = value; sharedMaterial = value; }
        }
        Material _material;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }

    public sealed class Light : Behaviour { }

    public sealed class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1f;
        public void Play() { }
        public void Stop() { }
    }
}
