/*
 * Drives photon cannons from the trigger. While the trigger is held, the main cannon starts an
 * attack and raises OnFireEvent only when it is not already firing, and each extra cannon gets
 * InitAttack on every update. Equipping passes the new owner on to all the cannons.
 */
using UnityEngine;

public class WeaponPhotonCannonAM : WeaponBase
{
    public AM_PhotonCannon pc;
    public AM_PhotonCannon[] extraCannons;

    internal override void UpdateWeaponInners()
    {
        if (IsTriggerDown())
        {
            if (pc && !pc.IsFiring())
            {                
                pc.InitAttack(MainPlayer.instance);
                if (OnFireEvent != null)
                {
                    OnFireEvent();
                }
            }

            foreach (AM_PhotonCannon item in extraCannons)
            {
                item.InitAttack(MainPlayer.instance);
            }
        }

    }

    public override void SetTriggerDown(bool newTriggerState)
    {
        base.SetTriggerDown(newTriggerState);
    }

    internal override void GotEquippedBy(CharacterBasic character)
    {
        base.GotEquippedBy(character);
        if (pc)
        {
            pc.GotEquippedBy(character);
        }
        foreach (AM_PhotonCannon item in extraCannons)
        {
            item.GotEquippedBy(character);
        }
    }

}
