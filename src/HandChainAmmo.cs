/*
 * Shows the chain-ammo animation that matches the main player's current weapon: it uses that
 * weapon's chainAmmoCode as an index into chainAmmoTypes and hides every other entry. Only the
 * first enabled instance becomes the static current and refreshes. If MainPlayer isn't ready yet,
 * Update keeps polling until it is.
 */
using UnityEngine;

public class HandChainAmmo : MonoBehaviour
{
    public AnimatedImage[] chainAmmoTypes;
    AnimatedImage currentAnimation;
    public static HandChainAmmo current;

    bool delayRefresh = false;

    void OnEnable()
    {
        // Unity's bool conversion is false for a destroyed object, so a new instance takes over
        // once the old one is gone.
        if (!current)
        {
            current = this;
            UpdateAmmo();
        }
        else if (current == this)
        { 
            UpdateAmmo(); 
        }
    }

    void UpdateAmmo()
    {
        foreach (var a in chainAmmoTypes)
        { a.gameObject.SetActive(false); }

        currentAnimation = null;

        if (!MainPlayer.instance)
        {// when chapter gets loaded, MainPlayer may not be ready yet
            delayRefresh = true;
            return;
        }
        Refresh();
    }

    void Update()
    {
        if (delayRefresh)
        {
            if (MainPlayer.instance)
            {
                delayRefresh = false;
                Refresh();
            }
        }
    }

    void Refresh()
    {
        if (!MainPlayer.instance.IsWeaponLoadedAndActive())
        {
            // -1 means no animation, so every image stays hidden.
            chainAmmoCode = -1;
        }
        else
        {
            WeaponBase w = MainPlayer.instance.GetCurrentWeapon();
            if (w != null)
            { chainAmmoCode = w.chainAmmoCode; }
            else
            { chainAmmoCode = -1; }
        }

        if (chainAmmoCode >= 0)
        {
            // The weapon's code indexes chainAmmoTypes directly, so codes must stay below its
            // length.
            currentAnimation = chainAmmoTypes[chainAmmoCode];
        }

        if (currentAnimation != null)
        { currentAnimation.gameObject.SetActive(true); }
    }

    static int chainAmmoCode = -1;
    /// <summary>
    /// Raises HudPhone.FlagSecondHandOff only when the code actually changes; the next Refresh
    /// overwrites this static with the weapon's own code.
    /// </summary>
    public static void ChangeAmmoCode(int newc)
    {
        if (newc != chainAmmoCode)
            HudPhone.FlagSecondHandOff();
        chainAmmoCode = newc;
    }

    public static void PlayAnimation()
    {
        if (current != null)
            if (current.currentAnimation != null)
                current.currentAnimation.ForcePlayZero();
    }

}
