// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, Sprite, Bounds, Texture, Texture2D,
// Material, Shader and Gizmos. Nothing is drawn: art is a blank placeholder; a sprite is its size in
// world units (view key "size", with "pixelsPerUnit" 100 and "border" in pixels), which is all the
// code reads from it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Vector2 size;
        public float pixelsPerUnit = 100;
        public Vector4 border;
        [SerializeField] Texture2D m_Texture;

        public Bounds bounds => new Bounds(Vector3.zero, size);
        public Rect rect => new Rect(0, 0, size.x * pixelsPerUnit, size.y * pixelsPerUnit);
        public Rect textureRect => rect;

        // A blank texture just big enough for the sprite, unless the view names one.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                    m_Texture = new Texture2D((int)rect.width, (int)rect.height) { name = name };
                return m_Texture;
            }
            set { m_Texture = value; }
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // Gizmos are drawn only in the editor's scene view, which does not exist here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
