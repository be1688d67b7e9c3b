// Stand-in for Unity's ColorUtility (UnityEngine): colours as HTML hex strings.
namespace UnityEngine
{
    public static class ColorUtility
    {
        public static string ToHtmlStringRGBA(Color color)
        {
            return Hex(color.r) + Hex(color.g) + Hex(color.b) + Hex(color.a);
        }

        private static string Hex(float channel)
        {
            return ((int)System.Math.Round(Mathf.Clamp01(channel) * 255f)).ToString("X2");
        }
    }
}
