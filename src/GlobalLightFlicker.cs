using UnityEngine;

/// <summary>
/// flickTime (when the flicker ends) is static, so one Flick() call turns on the flicker of every
/// GlobalLightFlicker for one second.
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
        if (!isflickin && flickTime > Time.time)
        {
            isflickin = true;
            flickEffect.enabled = true;
        }
        else if(isflickin && flickTime <= Time.time)
        {
            isflickin = false;
            flickEffect.enabled = false;
        }
    }

    public static void Flick()
    {
        flickTime = Time.time + 1f;
    }
}
