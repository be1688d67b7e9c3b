/*
 * Editor helper that, when refresh is ticked, sizes this RectTransform to its Image texture's
 * pixel size, scaled per axis by percentage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _000_Game.SpriteSystem.MonoBehaviour
{
    public class ReScalePixelBasedPercentage : UnityEngine.MonoBehaviour
    {
        public bool    refresh    = true;
        public Vector2 percentage = new Vector2(1, 1);

        private void OnValidate()
        {
            if (!refresh) return;
            // Cleared so the resize runs once per tick.
            refresh = false;
            UpdateSize();
        }

        private void UpdateSize()
        {
            RectTransform t   = GetComponent<RectTransform>();
            Texture       tex = GetComponent<Image>().mainTexture;
            // Example: a 64 by 32 texture with percentage (0.5, 2) gives 32 by 64.
            t.sizeDelta = new Vector2(tex.width * percentage.x, tex.height * percentage.y);
        }
    }
}
