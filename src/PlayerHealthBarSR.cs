/*
 * Shows health on a SpriteRenderer by moving and scaling it between zeroRef and its starting
 * transform according to the health ratio, and colours it and the optional timeText. Without a
 * colors array, a rise in health turns the bar green and it then fades back to red.
 */
using UnityEngine;
using TMPro;

public class PlayerHealthBarSR : MonoBehaviour
{
    public SpriteRenderer healthBar;
    public Transform zeroRef;
    public TextMeshPro timeText;
    public Color[] colors;
    private Vector3 scale1;
    private Vector3 pos1;
    private bool usesColors;
    private float lastRatio = 1f;
    public bool showHealthPercText;
    private float greenTime;

    private void Start()
    {
        scale1 = healthBar.transform.localScale;
        pos1 = healthBar.transform.localPosition;
        usesColors = colors.Length != 0;
    }

    private void Update()
    {
        var hHarr = HudPhone.GetHealthRatio();
        // Ratio 0 puts the bar at zeroRef's position and scale; ratio 1 puts it at the values
        // captured in Start.
        healthBar.transform.localPosition = Vector3.Lerp(zeroRef.localPosition, pos1, hHarr);
        healthBar.transform.localScale = Vector3.Lerp(zeroRef.localScale, scale1, hHarr);
        if (lastRatio < hHarr)
        {
            if (!usesColors)
            {
                DoGreenThing();
            }
        }
        lastRatio = hHarr;
        Color color = Color.green;
        if (this.usesColors)
        {
            var index = Mathf.FloorToInt(hHarr * (this.colors.Length + 0f));
            index = Mathf.Clamp(index, 0, this.colors.Length - 1);
            color = this.colors[index];
        }
        else
        {
            greenTime -= Time.deltaTime;
            // greenTime starts at 2 after a rise, so the bar stays fully green for one second,
            // then fades to red over the next second; once greenTime falls below zero the bar
            // stays red.
            var prop = Mathf.Clamp01(greenTime);
            color = Color.Lerp(Color.red, Color.green, prop );
        }
        healthBar.color =color;
        if (timeText)
        {
            timeText.color = color;
        }
    }

    private void DoGreenThing()
    {
        greenTime = 2f;
    }
}
