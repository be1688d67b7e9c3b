// Stand-in for Unity's Texture, Texture2D, RenderTexture and ScreenCapture (UnityEngine): sizes are stored; nothing is
// drawn, so a screen capture is a blank texture of the screen's size, and its PNG (StbImageWriteSharp) is blank.
using System.IO;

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

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(new byte[width * height * 4], width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }

    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture()
        {
            return new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false, false);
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
