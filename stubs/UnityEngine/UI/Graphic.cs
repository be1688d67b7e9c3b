// Stand-in for Unity's Graphic, MaskableGraphic, Image and RawImage (UnityEngine.UI): colour, sprite, texture and fill are stored; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public bool preserveAspect;
        float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Null without a sprite; Unity's Image gives the material's texture or a white one.
        /// </summary>
        public Texture mainTexture
        {
            get { return sprite == null ? null : sprite.texture; }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }
}
