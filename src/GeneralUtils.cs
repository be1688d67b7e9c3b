/*
 * Helpers for UI events: one returns to the main menu, and the other hides the crosshair and flags
 * the player as not playable.
 */
using UnityEngine;

public class GeneralUtils : MonoBehaviour
{
    public void ReturnToMainMenu()
    {
        MadMulletCopTM.instance.ReturnToMainMenu();
    }

    public void DisablePlayerCrosshair()
    {
        PlayerCameraControl.instance.ShowCrosshair(false);
        MadMulletCopTM.FlagPlayerIsPlayable(false);
    }
}
