// Stand-in for Unity's Texture, Texture2D and RenderTexture (UnityEngine): sizes are stored; nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
        }

        public void LoadRawTextureData(byte[] data)
        {
        }

        public void Apply()
        {
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public class RenderTexture : Texture
    {
    }
}
