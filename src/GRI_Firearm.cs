/*
 * Adds gunfire effects to the animated weapon. Each shot request runs the base animation for
 * player weapons, then always plays the shell and muzzle particles and switches the muzzle light
 * on, enemies included. In berserk mode the muzzle particle is cloned under the weapon's parent
 * and moved to the original muzzle position on every update. The clone is destroyed with the
 * weapon when a light flare is assigned.
 */
using UnityEngine;

public class GRI_Firearm : GRI_Base
{
    public ParticleSystem bulletShell;

    public ParticleSystem muzzleFlare;

    public SetLight lightFlare;

    private Transform muzzleRef;

    private bool isBerserk;

    internal override void SetFireAnimation()
    {
        if (!isEnemy)
        {
            base.SetFireAnimation();
        }
        PlayShootingEffects();
    }

    internal override void SetFireAnimationC()
    {
        if (!isEnemy)
        {
            base.SetFireAnimationC();
        }
        PlayShootingEffects();
    }

    public override void PlayShootingEffects()
    {
        if ((bool)bulletShell)
        {
            bulletShell.Play();
        }
        if ((bool)muzzleFlare)
        {
            muzzleFlare.Play();
        }
        ShowMuzzleLightLight();
        base.PlayShootingEffects();
    }

    public void ShowMuzzleLightLight()
    {
        if ((bool)lightFlare)
        {
            lightFlare.SetLightOn();
        }
    }

    public override void SetAsBerserkWeapon()
    {
        // Keeps the original flare's transform as the follow target and swaps muzzleFlare to the
        // clone, so later PlayShootingEffects calls play the clone.
        muzzleRef = muzzleFlare.transform;
        GameObject gameObject = Object.Instantiate(muzzleFlare.gameObject, muzzleFlare.transform.position, muzzleFlare.transform.rotation, muzzleFlare.transform.parent);
        muzzleFlare = gameObject.GetComponent<ParticleSystem>();
        gameObject.transform.parent = base.transform.parent;
        base.SetAsBerserkWeapon();
        isBerserk = true;
    }

    public override void GRIUpdate()
    {
        base.GRIUpdate();
        if (isBerserk)
        {
            muzzleFlare.transform.position = muzzleRef.transform.position;
        }
    }

    private void OnDestroy()
    {
        if (isBerserk && lightFlare != null)
        {
            Object.Destroy(muzzleFlare.gameObject);
        }
    }

    internal override void OwnerWasKilled()
    {
        base.OwnerWasKilled();
        if (isEnemy && (bool)lightFlare)
        {
            lightFlare.gameObject.SetActive(value: false);
        }
    }
}
