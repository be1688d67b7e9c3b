/*
 * Each frame, tints every listed graphic green when there is no phone HUD, or while the player is
 * in fatality mode or alive but locked; otherwise it uses the phone's current color. It
 * deactivates itself once the player is missing, dead or in elevator mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraTutorialClock : MonoBehaviour
{
    public Graphic[] images;

    private void Update()
    {
        foreach (var item in images)
        {
            if (HudPhone.instance != null)
            {
                if (MainPlayer.instance && (MainPlayer.instance.IsOnFatalityMode() || (MainPlayer.instance.IsAlive() && MainPlayer.instance.MovementsLocked())))
                {
                    item.color = Color.green;
                }
                else
                {
                    item.color = HudPhone.instance.GetCurrentColor();
                }
            }
            else
            {
                item.color = Color.green;
            }
        }

        if (!MainPlayer.instance || !MainPlayer.instance.IsAlive() || MainPlayer.instance.IsOnElevatorMode())
        {
            this.gameObject.SetActive(false);
        }
    }
}
