using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches between blank and "00:00" every 0.2 s, for a full cycle of 0.4 s.
/// </summary>
public class LazyTextBlinker : MonoBehaviour
{
    public Text text;
    float fu = 0f;
    bool b = true;
    void Update()
    {
        fu -= Time.deltaTime;
        if (fu < 0f)
        {
            // Adding rather than resetting keeps the rhythm steady when frame times vary.
            fu += 0.2f;
            b = !b;
            if (b)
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
