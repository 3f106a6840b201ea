// Stand-in for the Unity engine's art assets (UnityEngine): sprites, textures and materials are blank placeholders with their plain state, no pixels.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        protected int m_width;
        protected int m_height;

        public int width { get { return m_width; } }
        public int height { get { return m_height; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_width = width;
            m_height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Nothing is rendered, so there are no pixels to copy.
        }

        public void Apply()
        {
            // No pixels to upload.
        }

        public byte[] EncodeToJPG()
        {
            // No pixels: a JPEG of its frame header alone (start, baseline frame with the size, end).
            return new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0x00, 0x0B, 0x08, (byte)(m_height >> 8), (byte)m_height, (byte)(m_width >> 8), (byte)m_width, 0x01, 0x01, 0x11, 0x00, 0xFF, 0xD9 };
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            m_width = width;
            m_height = height;
        }
    }

    public class Material : Object
    {
        private const string MAIN_COLOR = "_Color";

        private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        // The renderer whose own copy this is (see Renderer.material).
        internal Renderer m_owner;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            m_colors = new Dictionary<string, Color>(source.m_colors);
        }

        public Color color
        {
            get
            {
                Color color;
                return m_colors.TryGetValue(MAIN_COLOR, out color) ? color : Color.white;
            }
            set
            {
                SetColor(MAIN_COLOR, value);
            }
        }

        public void SetColor(string name, Color color)
        {
            m_colors[name] = color;
        }
    }
}
