// Stand-in for Unity's asset types (Unity engine): Sprite, Texture, Texture2D, Material, Mesh (blank
// placeholders that Resources makes) and Gizmos (editor drawing; nothing is drawn here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) => _textures[name] = value;
        public Texture GetTexture(string name) => _textures.TryGetValue(name, out var value) ? value : null;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
