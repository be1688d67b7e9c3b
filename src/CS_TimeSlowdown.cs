/*
 * Counts the game time scale down in unscaled seconds from its value at enable time, ignoring
 * paused frames. Starting from 1 it reaches 0 after one real second, then stays at 0 and the
 * object deactivates.
 */
using UnityEngine;

public class CS_TimeSlowdown : CS_Base
{
    public CS_Order[] orders;

    float currentTime;

    private void OnEnable()
    {
        currentTime = MadMulletCopTM.instance.GetGameTimeScale();
    }

    private void Update()
    {
        if (MadMulletCopTM.IsGamePaused())
        {
            return;
        }
        currentTime -= Time.unscaledDeltaTime;
        if (currentTime < 0f)
        {
            currentTime = 0f;
            gameObject.SetActive(false);
        }
        MadMulletCopTM.instance.SetGameTimeScale(currentTime);
    }
}
