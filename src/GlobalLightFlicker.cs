using UnityEngine;

/// <summary>
/// flickTime is static, so one Flick() call turns on the flicker of every GlobalLightFlicker for
/// one second.
/// </summary>
public class GlobalLightFlicker : MonoBehaviour
{
    public static float flickTime;

    LightFlickerEffect flickEffect;
    bool isflickin = false;

    private void Awake()
    {
        flickEffect = GetComponent<LightFlickerEffect>();
    }

    void Update()
    {
        // flickTime keeps falling below zero. This is harmless, because Flick resets it to 1.
        flickTime -= Time.deltaTime;

        if (!isflickin && flickTime > 0)
        {
            isflickin = true;
            flickEffect.enabled = true;
        }
        else if(isflickin && flickTime <= 0)
        {
            isflickin = false;
            flickEffect.enabled = false;
        }
    }

    public static void Flick()
    {
        flickTime = 1f;
    }
}
