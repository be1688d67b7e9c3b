/*
 * A gauntlet that switches between fire and ice. Each mode shows its own effect object and
 * rewrites the inherited msBetweenShots, bulletObjRef and muzzle light colour, so the base firing
 * loop picks up that mode's cadence and bullet.
 */
using UnityEngine;

public class WeaponGauntletGlove : WeaponBase
{
    public GameObject fireObject;
    public GameObject iceObject;
    public GameObject fireBullet;
    public GameObject iceBullet;
    public float fireCadency = 0.2f;
    public float iceCadency = 1f;

    public bool onFireMode = true;
    public Light muzzleLight;
    public Color muzzleLightFire;
    public Color muzzleLightIce;
    #region Utility
    void OnEnable()
    {
        ApplyWeaponEffects();
    }

    public void SwapFireIce()
    {
        onFireMode = !onFireMode;
        ApplyWeaponEffects();
    }

    /// <summary>
    /// Runs on enable and on every swap. bulletObjRef only matters when poolableBulletRef is unset,
    /// because MakeBullet prefers the pool.
    /// </summary>
    private void ApplyWeaponEffects()
    {
        fireObject.SetActive(onFireMode);
        iceObject.SetActive(!onFireMode);
        if (onFireMode)
        {
            msBetweenShots = fireCadency;
            bulletObjRef = fireBullet;
            muzzleLight.color = muzzleLightFire;
        }
        else
        {
            msBetweenShots = iceCadency;
            bulletObjRef = iceBullet;
            muzzleLight.color = muzzleLightIce;
        }
    }

    #endregion

}
