/*
 * Blinks a text between empty and "00:00", flipping every 0.2 seconds; adding to the timer rather
 * than resetting it keeps the rate steady.
 */
using UnityEngine;
using UnityEngine.UI;

public class LazyTextBlinker : MonoBehaviour
{
    public Text text;
    float blinkTimer = 0f;
    bool blank = true;
    void Update()
    {
        blinkTimer -= Time.deltaTime;
        if (blinkTimer < 0f)
        {
            blinkTimer += 0.2f;
            blank = !blank;
            if (blank)
            {
                text.text = "";
            }
            else
            {
                text.text = "00:00";
            }
        }

    }
}
