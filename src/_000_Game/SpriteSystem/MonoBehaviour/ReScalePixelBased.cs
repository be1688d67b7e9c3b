/*
 * Editor helper that, when refresh is ticked, sizes this RectTransform to the pixel width and
 * height of its Image's main texture.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _000_Game.SpriteSystem.MonoBehaviour
{
    public class ReScalePixelBased : UnityEngine.MonoBehaviour
    {
        public bool refresh = true;

        private void OnValidate()
        {
            if (!refresh) return;
            // Clearing the flag makes the resize happen once per tick, not on every inspector
            // edit.
            refresh = false;
            UpdateSize();
        }

        private void UpdateSize()
        {
            RectTransform t   = GetComponent<RectTransform>();
            Texture       tex = GetComponent<Image>().mainTexture;
            t.sizeDelta = new Vector2(tex.width, tex.height);
        }
    }
}
