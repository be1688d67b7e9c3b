/*
 * Drives the HUD icons for perks. Awake pairs each child of the perkMoms containers with the
 * PerkHudMessage value whose name it matches, ignoring case, and wraps each pair in a
 * PerkHudElement. ShowMessage and ShowMessageTimer then switch or time every element of a given
 * perk. Update hides all elements while there is no live player or the player is in elevator mode,
 * and runs each element's own Update every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerksHud : MonoBehaviour
{
    public enum PerkHudMessage
    {
        BerserkSoda,
        PlotArmor,
        KickShot,
        FirstShot,
        HeadshotBonus,
        ExplosionBonus,
        KatanaBonus,
        Enviromentalist,
        Critical,
        ToxicSmell,
        Acid,
        Shuriken,
        DoubleJump,
        DashReload,
        Butcher,
        CumulativeShot,
        Roulette,
        DroneKicker,
        LavaBoots,
        DrinkWhisky,
        DrinkJap,
        Bulldozer,
        GrapplingHook,
        IceGrenade,
        MineHack,
        SodaGrenade,
        FastSlide,
        DesperateSamurai,
        BulletDeflect,
        RifleGrenade,
        NutShot,
        GoreLover,
        LaserTrap,
        WeaponBuyer,
        ArtOfWar,
        BiggerExplosion,
        FastThrow,
        NinjaReload,
        SafeSpace,
        NinjaDemon,
        GrenadeEnemies,
        FrostShot,
        AnimeSoda,
        MetalArmor,
        StrongKicks
    }

    /// <summary>
    /// Containers whose direct children are the perk icons; deeper descendants are not searched.
    /// </summary>
    public Transform[] perkMoms;

    private PerkHudElement[] perkEls;
    void Awake()
    {
        List<PerkHudElement> perkListAux = new();
        foreach (Transform t in perkMoms)
        {
            int childCount = t.childCount;

            //Get childs
            for (int i = 0; i < childCount; i++)
            {
                foreach (PerkHudMessage perkType in System.Enum.GetValues(typeof(PerkHudMessage)))
                {
                    GameObject go = t.GetChild(i).gameObject;
                    // Names are compared in upper case, so a child named "berserksoda" matches
                    // BerserkSoda. A child that matches no value gets no element.
                    if (go.name.ToUpper() == (perkType.ToString() + "").ToUpper())
                    {
                        // A perk can get several elements, one for each matching child across the
                        // containers.
                        perkListAux.Add(new PerkHudElement(go, perkType));
                    }
                }
            }
        }
        perkEls = new PerkHudElement[perkListAux.Count];
        for (int i = 0; i < perkListAux.Count; i++)
        {
            perkEls[i] = perkListAux[i];
        }

    }

    private void Reset()
    {
        for (int i = 0; i < perkEls.Length; i++)
        {
            perkEls[i].EnableIt(false);
        }
    }

    public void ShowMessage(PerkHudMessage perkName, bool v)
    {
        // Before Awake has built the array there is nothing to show.
        if (perkEls == null)
        {
            return;
        }
        //Get childs
        for (int i = 0; i < perkEls.Length; i++)
        {
            if (perkEls[i] != null && perkEls[i].messageType == perkName)
            {
                perkEls[i].EnableIt(v);
            }
        }
    }
    
    public GameObject itemFinishMessage;
    public void ShowMessageTimer(PerkHudMessage perkName, float time = 1, bool resetIt = false)
    {
        //Get childs
        for (int i = 0; i < perkEls.Length; i++)
        {
            // Every element of the perk is timed, not only the first.
            if (perkEls[i] != null && perkEls[i].messageType == perkName)
            {
                perkEls[i].ShowItTime(time, resetIt);
            }
        }
    }


    private void Update()
    {
        bool hasToHideAll = false;
        if (MainPlayer.instance)
        {
            if (!MainPlayer.instance.IsAlive() || MainPlayer.instance.IsOnElevatorMode())
            {
                hasToHideAll = true;
            }
        }
        else if (!MainPlayer.instance)
        {
            hasToHideAll = true;
        }
        foreach (PerkHudElement elm in perkEls)
        {
            // Hiding runs before the element's own Update, on each frame the condition holds.
            if (hasToHideAll)
            {
                elm.EnableIt(false);
            }
            elm.Update();
        }
    }

}
