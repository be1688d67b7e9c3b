/*
 * Each frame, sets a UI Image's fill to the health ratio from HudPhone and, when colors is
 * non-empty, tints it from that array.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlayerHealthBar : MonoBehaviour
{
    private UnityEngine.UI.Image image;
    private bool usesColors;
    public Color[] colors;

    void Awake()
    {
        this.image = GetComponent<UnityEngine.UI.Image>();
        usesColors = colors.Length != 0;
    }

    private void Update()
    {
        var ratt = HudPhone.GetHealthRatio();
        if (this.usesColors)
        {
            // With 3 colors, ratio 0.5 gives index 1; ratio 1 gives 3, which the clamp turns into
            // the last color.
            var index = Mathf.FloorToInt(ratt * (this.colors.Length + 0f));
            index = Mathf.Clamp(index, 0, this.colors.Length - 1);
            this.image.color = this.colors[index];
        }
        image.fillAmount = ratt;
    }
}
