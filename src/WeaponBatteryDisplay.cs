/*
 * Shows a weapon's powering-up ratio as a row of battery bars and dims the whole battery while the
 * camera is in scope mode.
 */
using UnityEngine;

public class WeaponBatteryDisplay : MonoBehaviour
{
    public WeaponBase weaponRef;
    public SpriteRenderer[] batteryBars;
    public SpriteRenderer batteryBody;
    float starterRatio;
    float lastr = 1;

    private void OnEnable()
    {
        starterRatio = weaponRef.GetPoweringUpRatio();   
    }

    void Update()
    {
        float ratio = weaponRef.GetPoweringUpRatio();
        // Example: 5 bars at a ratio of 0.5 gives RoundToInt(2.5), which rounds to the even number
        // 2. Bars whose index is below the rounded count are shown.
        int barsEnabled = Mathf.RoundToInt(batteryBars.Length * ratio);
        for (int i = 0; i < batteryBars.Length; i++)
        {
            batteryBars[i].enabled = i < barsEnabled; 
        }

        if(!PlayerCameraControl.instance.OnScopeMode())
        {
            // Out of scope, the bars take the body's color at full opacity. In scope, the body and
            // bars all turn white at 0.4 alpha.
            Color c = batteryBody.color;
            c.a = 1;
            batteryBody.color = c;
            foreach (SpriteRenderer item in batteryBars)
            {
                item.color = c;
            }
        }
        else
        {
            Color c = Color.white;
            c.a = 0.4f;
            batteryBody.color = c;
            foreach (SpriteRenderer item in batteryBars)
            {
                item.color = c;
            }
        }
    }
}
