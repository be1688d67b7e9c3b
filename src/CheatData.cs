/*
 * Listens for a typed key sequence and, when it is completed, applies one of several cheat effects
 * chosen by cheatType. The effects are game flags, a debug toggle, an achievement wipe, or a warp
 * to the boss elevator. UpdateK must be called once per frame so each new key press can be checked
 * against the next expected character. Progress lives in the private index, which returns to zero
 * on any wrong press and after every completed sequence. Except for nada, each effect ends with a
 * pickup flash on the HUD whose success flag reflects the result.
 */
using UnityEngine;

[System.Serializable]
public class CheatData
{
    public enum CheatType { nada, warpToBossElevator,  enableWeaponShortcuts, jumpToBossNext, decreaseDamageOnPlayer, infinitererolls, showDebugInfo, wipeAchievs }
    public string sequence = "idkfa";
    private int index;
    public CheatType cheatType;
    /// <summary>
    /// Checks only frames where some input went down. Input.anyKeyDown is also true for mouse
    /// buttons, so a click mid-sequence resets progress. Example with "idkfa": pressing i, i, d
    /// gives index 1, then 0 (the second i is not the expected d), then 0 again (d is not i). Only
    /// five exact consecutive presses reach DoCheat.
    /// </summary>
    internal void UpdateK()
    {
        if (Input.anyKeyDown)
        {
            // A space is the fallback expected key when index is past the end. With an empty
            // sequence the guard below fails, so the cheat can never fire.
            string wantedKey = " ";
            if (index < sequence.Length) wantedKey = sequence.Substring(index, 1);
            bool wanted = false;
            // The expected character is lowered so uppercase letters in sequence still match
            // Unity's lowercase key names. Characters that are not valid key names make GetKeyDown
            // throw ArgumentException, which is treated as a miss.
            try
            {
                if (Input.GetKeyDown(wantedKey.ToLower()))
                {
                    wanted = true; 
                }
            }
            catch (System.ArgumentException)
            {
            }
            if (index < sequence.Length &&  wanted)
            {
                index++;
                // Reset after firing so the same sequence can be typed again.
                if (index >= sequence.Length)
                {
                    DoCheat();
                    index = 0;
                }
            }
            else
            {
                index = 0;
            }
        }
    }

    /// <summary>
    /// Applies the effect for cheatType and reports success to the HUD flash. For
    /// enableWeaponShortcuts the flash shows success only when the toggle turns shortcuts on. Any
    /// other type, including nada, returns before the flash.
    /// </summary>
    private void DoCheat()
    {
        Debug.Log("--== CHEAT CALL: " + cheatType + " ==--");
        bool success = true;
        if (cheatType == CheatType.warpToBossElevator)
        {
            success = false;
            GameDataHelper.i.weaponKeyboardShortcuts = true;
            if (MainPlayer.instance && MainPlayer.instance.IsOnStandardMode() && MainPlayer.instance && ElevatorBox.currentEndLevelElevator)
            {
                WarpToBoss();
                success = true;
            }
            else
            {
                MadMulletCopTM.instance.goToBossNextCheat = true;
                success = true;
            }
        }
        else if (cheatType == CheatType.enableWeaponShortcuts)
        {
            GameDataHelper.i.weaponKeyboardShortcuts = !GameDataHelper.i.weaponKeyboardShortcuts;
            success = GameDataHelper.i.weaponKeyboardShortcuts;
        }
        else if (cheatType == CheatType.decreaseDamageOnPlayer)
        {
            GameDataHelper.i.damageOnPlayerDecreased = !GameDataHelper.i.damageOnPlayerDecreased;
            success = true;
        }
        else if (cheatType == CheatType.infinitererolls)
        {
            GameDataHelper.i.infiniteRerolls = true;
            success = true;
        }
        else if (cheatType == CheatType.showDebugInfo)
        {
            MadMulletCopTM.instance.SwapShowDebugInfo();
            success = true;
        }        
        else if (cheatType == CheatType.wipeAchievs)
        {
            pan.PlatformManager.WipeAchievements();
            success = true;
        }
        else if (cheatType == CheatType.jumpToBossNext)
        {
            success = true;
            if (MainPlayer.instance && MainPlayer.instance.IsOnStandardMode() && MainPlayer.instance && ElevatorBox.currentEndLevelElevator)
            {
                WarpToBoss();
                success = true;
            }
            else
            {
                MadMulletCopTM.instance.goToBossNextCheat = true;
                success = true;
            }
        }
        else
        {
            return;
        }
        if (InGameHud.instance)
        {
            InGameHud.ShowPickupFlash(success);
        }
    }

    /// <summary>
    /// Calls SetBossNext on MMC.instance, returns the cellphone, and puts the HUD phone back into
    /// Phone mode with its animation reset. It then turns pseudo-invincibility off and moves the
    /// player to the elevator's stop point, but only if the elevator is still set.
    /// </summary>
    private void WarpToBoss()
    {
        MMC.instance.SetBossNext();
        MainPlayer.instance.CellphoneHasReturned();
        HudPhone.instance.ChangePhoneMode(HudPhone.PhoneMode.Phone);
        MainPlayer.instance.EnablePseudoInvencibility(false);
        HudPhone.instance.ResetPhoneAnimation();
        if (ElevatorBox.currentEndLevelElevator)
        {
            MainPlayer.instance.SetPosition(ElevatorBox.currentEndLevelElevator.playerStopPointRef.position, false);
        }        
    }
}
