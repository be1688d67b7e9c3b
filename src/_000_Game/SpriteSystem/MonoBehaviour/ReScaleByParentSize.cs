/*
 * Editor helper that sets this RectTransform's sizeDelta to the parent's sizeDelta, scaled per
 * axis by percentage.
 */
using UnityEngine;

namespace _000_Game.SpriteSystem.MonoBehaviour
{
    public class ReScaleByParentSize : UnityEngine.MonoBehaviour
    {
        public bool    refresh    = true;
        public Vector2 percentage = new Vector2(1, 1);

        private void OnValidate()
        {
            // refresh works as a one-shot button. OnValidate runs after inspector edits, resizes
            // once if refresh is ticked, and clears it.
            if (!refresh) return;
            refresh = false;
            UpdateSize();
        }

        private void UpdateSize()
        {
            RectTransform parent = transform.parent.GetComponent<RectTransform>();
            RectTransform rectT  = GetComponent<RectTransform>();

            Vector2 parentSize = parent.sizeDelta;
            // Example: a parent of 200 by 100 with percentage (0.5, 1) gives 100 by 100.
            rectT.sizeDelta = new Vector2(parentSize.x * percentage.x, parentSize.y * percentage.y);
        }
    }
}
