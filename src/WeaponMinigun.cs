/*
 * Minigun whose engine loop sound is switched by FlagWeaponEngineStart. UpdateWeaponInners feeds
 * the trigger state to the animator and ramps a 0 to 1 ratio up while the loop plays and down
 * otherwise.
 */
using UnityEngine;

public class WeaponMinigun : WeaponBase
{
    float badass;
    internal override void EquipIt(PlayerControl playerControl, PlayerCameraControl playerCameraControl)
    {
        base.EquipIt(playerControl, playerCameraControl);
        audioLoop = GetComponent<MyFmodAudioLoop>();
    }

    MyFmodAudioLoop audioLoop;

    bool playinAudio;

    private void OnDisable()
    {
        if (playinAudio)
        {
            audioLoop.SetParam(0);
        }
    }

    public void FlagWeaponEngineStart(int start)
    {
        // A value of 0 starts the loop and sets its parameter to 1. Any other value clears the
        // playing flag and sets the parameter to 0.
        if (start == 0 && !playinAudio)
        {
            playinAudio = true;
            audioLoop.PlaySound();
        }
        else if (start != 0 && playinAudio)
        {
            playinAudio = false;
        }
        audioLoop.SetParam(start == 0 ? 1 : 0);
    }

    internal override void UpdateWeaponInners()
    {
        bool triggerDown = GetTrigger();
        griBase.SetAnimatorBool("TriggerIsDown", triggerDown);
        if (playinAudio)
        {
            // At 0.3333 per second, the ratio takes about 3 seconds to go from 0 to 1.
            badass += (Time.deltaTime * 0.3333f);
        }
        else
        {
            badass -= (Time.deltaTime * 0.3333f);
        }
        badass = Mathf.Clamp01(badass);
    }

    public void ShootMinigunBullet()
    {
        ShootBullet();
    }

    internal float GetBadassRatio()
    {
        return badass;
    }
}
