/*
 * Weapon for the hand game. On equip it registers itself in the static instance and hides every
 * choice image. The static stubTrigger mirrors its trigger state and is cleared on equip, unequip
 * and disable. The Flag methods report the jan and po steps to ArcadeJoKenPo.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponJoKenPo : WeaponBase
{
    public static WeaponJoKenPo instance;
    public static bool stubTrigger;
    public Image[] gameOptions;

    internal override void EquipIt(PlayerControl playerControl, PlayerCameraControl playerCameraControl)
    {
        base.EquipIt(playerControl, playerCameraControl);
        instance = this;
        ShowPlayerChoice(-1);
        stubTrigger = false;
    }
    private void OnDisable()
    {
        stubTrigger = false;
    }
    internal override void UnequipIt()
    {
        base.UnequipIt();
        stubTrigger = false;
    }

    public override void SetTriggerDown(bool newTriggerState)
    {
        base.SetTriggerDown(newTriggerState);
        stubTrigger = newTriggerState;
    }

    /// <summary>
    /// Empty override, so the base per-frame weapon update does not run for this weapon.
    /// </summary>
    internal override void UpdateWeaponInners()
    {
    }


    public void FlagJanKenStart()
    {
        ArcadeJoKenPo.instance.PlayerMadeJan();
    }
    public void FlagPoState()
    {
        ArcadeJoKenPo.instance.PlayerMadePo();
    }

    internal void ShowPlayerChoice(int playerChoice)
    {
        // A negative choice, such as -1, hides every image without playing the ShowChoice
        // animation.
        if (playerChoice >= 0)
        {
            griBase.animator.SetTrigger("ShowChoice");
        }
        for (int i = 0; i < gameOptions.Length; i++)
        {
            gameOptions[i].enabled = i == playerChoice;
        }
    }
}
