/*
 * When the object is enabled, it fires eventToTrigger once and then applies each entry of orders,
 * in array order, to the player, HUD, phone, camera, music and time singletons. Each order's code
 * is read as a flag, index, mode or amount. Afterwards the object deactivates itself, unless
 * disableOnCall is false or a waitTime order has handed that to LateDisable. With instantSkip it
 * also deactivates and asks the parent IngameCutscene to skip its part. SkipAtOnce fires the event
 * if OnEnable has not already done so, and the remaining public methods are one-line wrappers that
 * inspector UnityEvents can call.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One serialized cutscene step: orderType selects the branch in CS_Helper.OnEnable and code is
/// that branch's parameter. CS_Helper reads b1 only for setWeaponByIndex and changeWeaponByIndex.
/// </summary>
[System.Serializable]
public class CS_Order
{
    /// <summary>
    /// Unity stores serialized enums by their integer value, so inserting or reordering names here
    /// would change which order existing scenes load; new values belong at the end.
    /// </summary>
    public enum OrderType
    {
        lockPlayerAttacks, forceStreamMode, setWeaponByIndex, waitTime, setPlayerVulnerable,
        lockPlayerMovement, forceHidePhone, PlayMusic, forceHideWeapons, enableOfflineMode,
        changeWeaponByIndex, equipFlashlight, resetPickup, lockPlayerControls, lockSniperViewForward,
        playWeaponCutsceneA, disablePlayer, resetPhone, setTimeLeft, chapterComplete, showExtraClock,
        showPhoneHandsIntro, phoneStandardMode, setCrouching, enterGameMode, showCrosshair, lockDash,
        lockJump, lockKick, setFade, lockPlayerLookControls, setWeaponUpgradeMed, setMaxTimescale,
        setFalltime, enablePseudoInvencibility, StopMusic, SetDreamworld, ResetUpgrades,
        EnablePhoneFlashlight, ResetHud, setWeaponUpgradeMax
    }

    public OrderType orderType;

    /// <summary>
    /// Most branches treat code as a flag by comparing it with 1 or 0; others round it to an index
    /// or pass it on as seconds or a scale.
    /// </summary>
    public float code;
    public bool b1;
}

public class CS_Helper : CS_Base
{
    public CS_Order[] orders;

    /// <summary>
    /// When false the object stays active after OnEnable; a waitTime order also keeps it active
    /// until its delay ends.
    /// </summary>
    public bool disableOnCall = true;

    public UnityEvent eventToTrigger;

    /// <summary>
    /// Limits eventToTrigger to one call per enable, whichever of OnEnable and SkipAtOnce reaches
    /// CallEvents first.
    /// </summary>
    bool calledEvents = false;

    /// <summary>
    /// When true the object deactivates right after its orders run, and the parent IngameCutscene
    /// has SkipPart called on it.
    /// </summary>
    public bool instantSkip = false;

    private void OnEnable()
    {
        
        // The flag is reset first so that re-enabling the same object fires the event again; the
        // event then runs before any order is applied.
        calledEvents = false;
        CallEvents();
        bool dontDisable = !disableOnCall;

        string theorder = "";
        // Orders apply in array order, so a later order that touches the same setting overrides an
        // earlier one.
        foreach (CS_Order o in orders)
        {
            theorder = theorder + o.orderType.ToString() + ",";
            if (o.orderType == CS_Order.OrderType.lockPlayerAttacks)
            {
                MainPlayer.instance.LockPlayerAttacks(o.code == 1f);
            } 
            else if (o.orderType == CS_Order.OrderType.forceStreamMode)
            {
                StreamerScreen.instance.ForceStreamerMode(o.code == 1f);
            }
            else if (o.orderType == CS_Order.OrderType.setWeaponByIndex)
            {
                // Negative codes go to the static MainPlayer.ForceSelectWeapon; zero and above are
                // rounded to a slot, so 2.4 becomes 2.
                if (o.code < 0)
                {
                    MainPlayer.ForceSelectWeapon(Mathf.RoundToInt(o.code));
                }
                else
                {
                    MainPlayer.instance.GetComponent<PlayerControl>().EquipWeaponWithSlowPickup(Mathf.RoundToInt(o.code), !o.b1);
                    Debug.Log("Equip wep cshelper call from " + name + " parent " + transform.parent);
                }
            }
            //waitTime
            else if (o.orderType == CS_Order.OrderType.waitTime)
            {
                // The object then stays active for code seconds until LateDisable deactivates it,
                // whatever disableOnCall says.
                Invoke("LateDisable", o.code);
                dontDisable = true;
            }
            else if (o.orderType == CS_Order.OrderType.setPlayerVulnerable)
            {
                MainPlayer.instance.SetKilleable(o.code == 1f);
                Debug.Log("SetPlayerVulnerable: " + MainPlayer.instance.isKilleable);
            }
            else if (o.orderType == CS_Order.OrderType.lockPlayerMovement)
            {
                MainPlayer.instance.LockMovement(o.code == 1f);
            }
            else if (o.orderType == CS_Order.OrderType.lockPlayerControls)
            {
                MainPlayer.instance.LockMovementControls(o.code == 1f);
            }
            else if (o.orderType == CS_Order.OrderType.forceHidePhone)
            {
                Debug.Log("0rdered hide phone from " + name + " hide it: " + (o.code == 1f));
                // Only code 1 hides the phone; -7 leaves it unhidden and also shows it slowly.
                MainPlayer.instance.SetForcePhoneToHide(o.code == 1f);
                if (o.code == -7f)
                {
                    HudPhone.instance.ShowPhoneSlowly();
                }
            }
            else if (o.orderType == CS_Order.OrderType.PlayMusic)
            {
                MusicPlayer.instance.PlayStageMusic(true, false);
            }
            else if (o.orderType == CS_Order.OrderType.forceHideWeapons)
            {
                // Code 0 sets the show-weapons flag, 1 and 2 hide weapons instantly with false and
                // true respectively, and any other value does nothing.
                if (o.code == 0f)
                {
                    MainPlayer.instance.GetComponent<PlayerControl>().SetShowWeaponsFlag();
                }
                else if (o.code == 1f)
                {
                    MainPlayer.instance.GetComponent<PlayerControl>().ForceHideWeaponsInstantly(false);
                }
                else if (o.code == 2f)
                {
                    MainPlayer.instance.GetComponent<PlayerControl>().ForceHideWeaponsInstantly(true);
                }
            }
            else if (o.orderType == CS_Order.OrderType.enableOfflineMode)
            {
                // Code 1 or more enables offline mode, a value above 1 such as 2 also flags a
                // nearby boss, and anything below 1 disables it.
                MainPlayer.instance.EnableOfflineMode(o.code >= 1);
                if (o.code > 1f)
                {
                    HudPhone.instance.FlagBossNearby(true);
                }
            }
            else if (o.orderType == CS_Order.OrderType.changeWeaponByIndex)
            {                
                // Same split as setWeaponByIndex, but a slot at zero or above is selected directly
                // with b1, and the stored weapon index is reset to that slot as well.
                if (o.code < 0)
                {
                    MainPlayer.ForceSelectWeapon(Mathf.RoundToInt(o.code));
                }
                else
                {
                    MainPlayer.instance.GetComponent<PlayerControl>().ForceSelectWeapon(Mathf.RoundToInt(o.code), o.b1);
                    PlayerDataHelper.instance.ResetWeaponIndex(Mathf.RoundToInt(o.code));
                }
            }
            else if (o.orderType == CS_Order.OrderType.equipFlashlight)
            {
                // Codes below 1 equip the plain flashlight; higher codes are shifted down by one,
                // so code 3 calls EquipFlashlight(true, 2).
                if (o.code < 1) //normal flashlight
                {
                    MainPlayer.instance.GetComponent<PlayerControl>().EquipFlashlight(false, 0);
                }
                else
                {
                    MainPlayer.instance.GetComponent<PlayerControl>().EquipFlashlight(true, Mathf.RoundToInt(o.code-1));
                }
            }
            else if (o.orderType == CS_Order.OrderType.resetPickup)
            {
                MainPlayer.instance.ResetPickups();
            }  
            else if (o.orderType == CS_Order.OrderType.lockSniperViewForward)
            {
                // Any nonzero code, negative ones included, locks the player to sniper view, and
                // codes above 1 add the car-only lock.
                MainPlayer.instance.LockToSniperOnly(o.code != 0);
                if (o.code > 1)
                {
                    MainPlayer.instance.LockToCarOnly(true);
                }
            }
            else if (o.orderType == CS_Order.OrderType.playWeaponCutsceneA)
            {
                // Assumes the player holds a weapon; the "_cutsceneA" trigger goes to that
                // weapon's griBase animator.
                WeaponBase weapon = MainPlayer.instance.GetCurrentWeapon();
                Debug.Log("Player's current weapon: " + weapon);
                weapon.griBase.SetAnimatorTrigger("_cutsceneA");
            }
            else if (o.orderType == CS_Order.OrderType.disablePlayer)
            {
                // Code 0 enables the player object; any other value disables it.
                MainPlayer.EnableObject(o.code == 0);
            }
            else if (o.orderType == CS_Order.OrderType.resetPhone)
            {
                HudPhone.instance.ResetPhoneAnimation();
            }
            else if (o.orderType == CS_Order.OrderType.setTimeLeft)
            {
                MainPlayer.instance.SetTimeLeft(o.code);
                // A negative code is first stored as it is and then replaced by the player's
                // maximum time, so -1 refills the clock.
                if (o.code < 0)
                {
                    MainPlayer.instance.SetTimeLeft(MainPlayer.instance.GetMaxTime());
                }
            }
            else if (o.orderType == CS_Order.OrderType.chapterComplete)
            {
                // When GameDataHelper.i.isFestival is set, code 666 returns to the main menu and
                // leaves OnEnable at once. Later orders, instantSkip and the self-deactivation are
                // all skipped, and the object stays active.
                if (o.code == 666)
                {
                    if (GameDataHelper.i.isFestival)
                    {
                        MadMulletCopTM.instance.ReturnToMainMenu();
                        return;
                    }
                    else
                    {
                        // Outside festival mode the order's code is overwritten with 0, so this
                        // enable and later ones take the plain path with nextChapterExtra 0.
                        o.code = 0;
                    }
                }
                // The rounded code is stored on MMC before ForceEndOfChapter runs.
                MMC.nextChapterExtra = Mathf.RoundToInt(o.code);
                MainPlayer.instance.ForceEndOfChapter();
            }
            else if (o.orderType == CS_Order.OrderType.showExtraClock)
            {
                // The extra timer shows only for a positive code, on any difficulty except Easy.
                InGameHud.instance.extraScreenTimer.SetActive(o.code > 0f && 
                    MadMulletCopTM.instance.gameDifficulty != MadMulletCopTM.GameDifficulty.Easy);
            }
            else if (o.orderType == CS_Order.OrderType.showPhoneHandsIntro)
            {
                HudPhone.instance.ShowPhoneHandsIntro();
            }
            else if (o.orderType == CS_Order.OrderType.phoneStandardMode)
            {
                // Codes below 2 select Phone mode and 2 or more select Tamagotchi. Standard use is
                // on for any positive code, so 0 gives Phone mode with standard use off.
                if (o.code < 2)
                {
                    HudPhone.instance.ChangePhoneMode(HudPhone.PhoneMode.Phone);
                }
                else
                {
                    HudPhone.instance.ChangePhoneMode(HudPhone.PhoneMode.Tamagotchi);
                }
                
                HudPhone.instance.SetStandardPhoneUse(o.code>0);
                
            }
            else if (o.orderType == CS_Order.OrderType.setCrouching)
            {
                MainPlayer.instance.GetComponent<PlayerControl>().SetForcedCrouch(o.code == 1);
            }
            else if (o.orderType == CS_Order.OrderType.enterGameMode)
            {
                MainPlayer.instance.JustEnterGameplayMode();
            }
            else if (o.orderType == CS_Order.OrderType.showCrosshair)
            {
                PlayerCameraControl.instance.ChangeCrosshair(Mathf.RoundToInt(o.code));
            }
            else if (o.orderType == CS_Order.OrderType.lockDash)
            {
                MainPlayer.instance.GetComponent<PlayerControl>().LockDash(o.code == 1);
            }
            else if (o.orderType == CS_Order.OrderType.lockJump)
            {
                MainPlayer.instance.GetComponent<PlayerControl>().LockJump(o.code == 1);
            }
            else if (o.orderType == CS_Order.OrderType.lockKick)
            {
                MainPlayer.instance.GetComponent<PlayerControl>().LockKick(o.code == 1);
            }
            else if (o.orderType == CS_Order.OrderType.setFade)
            {
                // Code 0 turns the fade off and 1 turns it on, 6667 triggers a blackout, and any
                // other value resets the fade.
                if (o.code == 0)
                {
                    InGameHud.instance.fadeControl.SetFade(false, null, true);
                }
                else if (o.code == 1)
                {
                    InGameHud.instance.fadeControl.SetFade(true, null, true);
                }
                else if (o.code == 6667)
                {
                    InGameHud.instance.fadeControl.Blackout();
                } else
                {
                    InGameHud.instance.fadeControl.ResetFade();
                }
                MainPlayer.instance.GetComponent<PlayerControl>().LockKick(o.code == 1);
            }
            else if (o.orderType == CS_Order.OrderType.lockPlayerLookControls)
            {
                PlayerCameraControl.instance.LockCameraMovement(o.code == 1, true);
            }
            else if (o.orderType == CS_Order.OrderType.setMaxTimescale)
            {
                MadMulletCopTM.instance.SetMaxGameTimescale(o.code);
            }
            else if (o.orderType == CS_Order.OrderType.setWeaponUpgradeMed)
            {
                PlayerDataHelper.instance.SetWeaponUpgradeIndex(Mathf.RoundToInt(o.code), 1);
            }
            else if (o.orderType == CS_Order.OrderType.setWeaponUpgradeMax)
            {
                PlayerDataHelper.instance.SetWeaponUpgradeIndex(Mathf.RoundToInt(o.code), 2);
            }
            else if (o.orderType == CS_Order.OrderType.setFalltime)
            {
                MadMulletCopTM.instance.SetExtraTimeScale(o.code);
            }
            else if (o.orderType == CS_Order.OrderType.enablePseudoInvencibility)
            {
                MainPlayer.instance.EnablePseudoInvencibility(o.code == 1);
            }
            else if (o.orderType == CS_Order.OrderType.StopMusic)
            {
                MusicPlayer.instance.StopCurrentMusic();
            }
            else if (o.orderType == CS_Order.OrderType.SetDreamworld)
            {
                // Any nonzero code turns the dream world on, always with 0 as the second argument.
                MainPlayer.instance.SetDreamworld(o.code != 0, 0f);
            }
            else if (o.orderType == CS_Order.OrderType.ResetUpgrades)
            {
                PlayerDataHelper.instance.ResetUpgrades(true, true, true);
            }
            else if (o.orderType == CS_Order.OrderType.EnablePhoneFlashlight)
            {
                MainPlayer.EnablePhoneFlashlight(o.code > 0);
            }
            else if (o.orderType == CS_Order.OrderType.ResetHud)
            {
                InGameHud.instance.ResetHud();
            }

        }
        Debug.Log("cs helper" + gameObject + " inst.skip: " + instantSkip);
        // The object is deactivated before SkipPart runs, and its parent is expected to carry an
        // IngameCutscene.
        if (instantSkip)
        {
            gameObject.SetActive(false);
            transform.parent.GetComponent<IngameCutscene>().SkipPart();
        }
        // Reached only when disableOnCall is true and no waitTime order ran.
        if (!dontDisable)
        {
            gameObject.SetActive(false);
        }
    }

    private void CallEvents()
    {
        if (calledEvents)
        {
            return;
        }
        eventToTrigger.Invoke();
        calledEvents = true;
    }

    /// <summary>
    /// Lets a skipped step still fire eventToTrigger once before the base skip behaviour runs.
    /// </summary>
    public override void SkipAtOnce()
    {
        CallEvents();
        base.SkipAtOnce();
    }

    private void OnDisable()
    {
        Debug.Log("cs helper " + gameObject + " disabled");
    }

    /// <summary>
    /// The waitTime order schedules this method through Invoke by its name, so renaming it breaks
    /// that delay.
    /// </summary>
    public void LateDisable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// This method and the other Quick methods are public wrappers with at most one argument, so
    /// inspector UnityEvents can trigger music, HUD or scene actions.
    /// </summary>
    public void QuickPlayBossIntro()
    {
        MusicPlayer.instance.PlayBossMusicIntro();
    }

    public void QuickPlayBossBattle()
    {
        MusicPlayer.instance.PlayBossMusic();
    }

    public void QuickPlayStageIntro()
    {
        MusicPlayer.instance.PlayStageMusic(false, true);
    }

    public void QuickPlayChapterComplete()
    {
        MusicPlayer.instance.PlayChapterCompleted();
    }

    public void QuickPlayDreamland()
    {
        MusicPlayer.instance.PlayDreamlandMusic();
    }

    public void QuickSniperBoss()
    {
        MusicPlayer.instance.PlaySniperBoss();
    }

    public void FlagChapterCompleteMusicSilence()
    {
        InGameHud.instance.FlagChapterCompleteMusicSilence();
    }

    /// <summary>
    /// evtAddress is handed unchanged to AudioManager.PlayAudio.
    /// </summary>
    public void QuickPlayAudio(string evtAddress)
    {
        AudioManager.instance.PlayAudio(evtAddress);
    }

    public void QuickReloadScene()
    {
        MMC.instance.ReloadScene();
    }

    public void HelperResetPlayerMovement()
    {
        PlayerCameraControl.instance.SetWalking(0f, 0f, 0f);
        MainPlayer.instance.ResetMomentum();
    }

    /// <summary>
    /// Forces the phone back to plain Phone mode with standard use, clears the forced hide and
    /// shows the phone. It uses JustChangePhoneMode rather than ChangePhoneMode.
    /// </summary>
    public void NukePhoneStats()
    {
        HudPhone.instance.JustChangePhoneMode(HudPhone.PhoneMode.Phone);
        HudPhone.instance.SetStandardPhoneUse(true);
        MainPlayer.instance.SetForcePhoneToHide(false);
        HudPhone.instance.ForceShowPhone();
    }

    public void PlayHindBossMusic(int intensity)
    {
        MusicPlayer.instance.PlayBossHindMusic(intensity);
    }

    public void StopMusic()
    {
        MusicPlayer.instance.StopCurrentMusic();
    }

    public void ShowLikes()
    {
        StreamerScreen.instance.ShowLotsOfLikes();
    }

    public void HelperShowEpilogueTitle()
    {
        // The "NewChapterTitle" cutscene object from the HUD is switched to the epilogue title
        // before it is activated.
        var t = InGameHud.instance.cutsceneSys.GetCutsceneOnly("NewChapterTitle");
        t.GetComponent<NewChapterScreenTitle>().ShowEpilogueTitle();
        t.SetActive(true);
    }

    /// <summary>
    /// Sniper-only endless mode equips slot 5 and kick-only mode switches the player to kick-only
    /// play. Every other mode equips slot 1; both equips use slow pickup with true as the second
    /// flag.
    /// </summary>
    public void EndlessDataStart()
    {
        if (MadMulletCopTM.IsEndessSniperOnly()){
            MainPlayer.instance.GetComponent<PlayerControl>().EquipWeaponWithSlowPickup(5, true);
        }
        else if (MadMulletCopTM.IsEndessKickOnly())
        {
            MainPlayer.instance.SetKickOnlyMode();
        }
        else
        {
            MainPlayer.instance.GetComponent<PlayerControl>().EquipWeaponWithSlowPickup(1, true);
        }
        
    }
    public void DumbStopGameTimeCount()
    {
        // The call is skipped when no MainPlayer instance exists, unlike the other helpers here.
        if (MainPlayer.instance)
        { 
            MainPlayer.instance.DumbQuestionStopTheCount();
        }
    }

    public void SetKickModeOnly()
    {
        MainPlayer.instance.SetKickOnlyMode();
    }

    /// <summary>
    /// Static, so any object can log its Time.time stamp; PlayTimeStamp passes this helper's own
    /// object.
    /// </summary>
    public static void PlayTimeStampe(GameObject gameObject)
    {
        Debug.Log("Timestamp: " + Time.time + " at " + gameObject);
    }
    public void PlayTimeStamp()
    {
        PlayTimeStampe(gameObject);
    }
}
