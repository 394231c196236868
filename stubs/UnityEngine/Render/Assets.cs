// Stand-in for Unity's art assets (Unity engine): Texture, Texture2D, RenderTexture, Sprite,
// Material, Shader, Mesh, AudioClip, Font. Nothing is drawn or played: they hold the values set on
// them (Mesh.RecalculateNormals does the real math).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width = 1, height = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // the file's bytes when it was read from one (see WWW); nothing is decoded or encoded
        internal byte[] data;
        public byte[] EncodeToPNG() { return data ?? new byte[0]; }
    }
    public class RenderTexture : Texture
    {
        public RenderTexture() { }
        /// <summary>
        /// The depth argument is ignored here, while Unity's RenderTexture keeps it as its depth
        /// buffer's bit count.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public void Release() { }
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect = new Rect(0f, 0f, 100f, 100f);
    }
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader of that name in this stub, unlike Unity, whose Find returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; properties = new Dictionary<string, object>(source.properties); }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetInt(string name, int value) { properties[name] = value; }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { properties[name + "_Offset"] = value; }
        public float GetFloat(string name) { object v; return properties.TryGetValue(name, out v) ? System.Convert.ToSingle(v) : 0f; }
        public int GetInt(string name) { object v; return properties.TryGetValue(name, out v) ? System.Convert.ToInt32(v) : 0; }
    }
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];
        public Vector4[] tangents = new Vector4[0];
        public Vector3[] normals = new Vector3[0];
        // each vertex's normal: the normalized sum of the faces' normals around it
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += face; n[b] += face; n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }
    public class AudioClip : Object
    {
        public float length;
    }
    public class Font : Object { }
}
