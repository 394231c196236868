// Stand-in for Unity's renderers (Unity engine): Renderer, MeshRenderer, SkinnedMeshRenderer,
// SpriteRenderer, LineRenderer and MeshFilter. Nothing is drawn: they hold the values set on them.
// Renderer.material gives this renderer its own copy of its material on first use, as Unity does.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        [NonSerialized] bool instanced;
        public bool enabled = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); instanced = false; }
        }
        // a renderer the view gave no material gets a blank one (missing art)
        public Material material
        {
            get
            {
                if (shared.Length == 0 || shared[0] == null) sharedMaterial = new Material { name = "Default-Material" };
                Instance();
                return shared[0];
            }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])shared.Clone(); }
            set { sharedMaterials = value; }
        }
        void Instance()
        {
            if (instanced) return;
            for (int i = 0; i < shared.Length; i++)
                if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
            instanced = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public float startWidth = 1f, endWidth = 1f;
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length) Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] bool instanced;
        // the filter's own copy of its mesh, made on first use, as Unity does
        public Mesh mesh
        {
            get
            {
                if (!instanced && sharedMesh != null) { sharedMesh = Object.Instantiate(sharedMesh); instanced = true; }
                return sharedMesh;
            }
            set { sharedMesh = value; instanced = false; }
        }
    }
}
