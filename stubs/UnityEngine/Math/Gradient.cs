// Stand-in for Unity's Gradient (UnityEngine): colour and alpha keys, blended linearly as Unity's Blend mode does.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        /// <summary>
        /// These are plain public arrays, so changing one element of colorKeys or alphaKeys changes
        /// this gradient; Unity's properties hand back copies, so there the whole array must be
        /// assigned back.
        /// </summary>
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            int n = colorKeys.Length;
            if (n > 0)
            {
                c = colorKeys[n - 1].color;
                if (time <= colorKeys[0].time)
                {
                    c = colorKeys[0].color;
                }
                for (int i = 1; i < n; i++)
                {
                    if (time <= colorKeys[i].time && time > colorKeys[i - 1].time)
                    {
                        c = Color.Lerp(colorKeys[i - 1].color, colorKeys[i].color, (time - colorKeys[i - 1].time) / (colorKeys[i].time - colorKeys[i - 1].time));
                        break;
                    }
                }
            }
            c.a = 1f;
            n = alphaKeys.Length;
            if (n > 0)
            {
                c.a = alphaKeys[n - 1].alpha;
                if (time <= alphaKeys[0].time)
                {
                    c.a = alphaKeys[0].alpha;
                }
                for (int i = 1; i < n; i++)
                {
                    if (time <= alphaKeys[i].time && time > alphaKeys[i - 1].time)
                    {
                        c.a = Mathf.Lerp(alphaKeys[i - 1].alpha, alphaKeys[i].alpha, (time - alphaKeys[i - 1].time) / (alphaKeys[i].time - alphaKeys[i - 1].time));
                        break;
                    }
                }
            }
            return c;
        }
    }
}
