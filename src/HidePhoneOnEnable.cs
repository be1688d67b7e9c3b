/*
 * Counts the shared static timer down each frame and, once it is zero or below, calls
 * HudPhone.FlagSecondHandOff every frame.
 */
using UnityEngine;

public class HidePhoneOnEnable : MonoBehaviour
{
    public static float masterOff;

    private void Update()
    {
        if (masterOff > 0f)
        {
            masterOff -= Time.deltaTime;
        }
        else
        {
            HudPhone.FlagSecondHandOff();
        }
    }
}
