/*
 * Shop button that grants one HeroUpgradeType to the player's upgrade data. Availability first
 * asks the base button, then applies per-upgrade rules. Committing rechecks availability, applies
 * any immediate effect and records the upgrade before the base commit runs. RemoveFromPlayer
 * clears the record and turns the grappling hook off.
 */
using UnityEngine;


public class HeroUpgradeGeneral : BaseShopButton
{
    /// <summary>
    /// Unity serializes this enum field by its integer value, so inserting or reordering
    /// HeroUpgradeType members changes which upgrade existing buttons hold.
    /// </summary>
    public HeroUpgradeType upgradeType = HeroUpgradeType.ExplosiveBonus;

    public override bool IsButtonAvailable()
    {
        if (!base.IsButtonAvailable())
        { return false; }

        // The elevator is offered neither right before a boss level nor in the tutorial; otherwise
        // it falls through to the ownership check.
        if (upgradeType ==HeroUpgradeGeneral.HeroUpgradeType.WorkingElevator)
        { if (MMC.IsBossLevelNext() || MMC.instance.IsLevelTutorial())
            { return false; } }
        else if (upgradeType == HeroUpgradeGeneral.HeroUpgradeType.LeisureLevelHeal)
        {
            // In leisure mode the heal stays available even when already owned.
            if (MadMulletCopTM.IsLeisureMode())
            { return true; }
        }

        return !PlayerDataHelper.instance.HasGeneralUpgrade(upgradeType);
    }

    public override void CommitChoice()
    {
        // Stops a commit for a button that has meanwhile become unavailable.
        if (!IsButtonAvailable())
        { return; }

        AddToPlayer();
        Debug.Log("BUtÃO " + name + " this " + this + " gobj " + gameObject);
        base.CommitChoice();
    }

    public override void RemoveFromPlayer()
    {
        PlayerDataHelper.instance.AddGeneralUpgrade(upgradeType, false);
        if (upgradeType == HeroUpgradeType.GrablingHook)
        {   MainPlayer.instance.EnableGrablingHook(false);  }
    }

    public virtual void AddToPlayer()
    {
        if (upgradeType == HeroUpgradeGeneral.HeroUpgradeType.WorkingElevator)
        {
            // The elevator acts at once by jumping a floor, so it has nothing to undo in
            // RemoveFromPlayer; only the hook does.
            MMC.JumpOneFloor();
        }

        if (upgradeType == HeroUpgradeType.GrablingHook)
        {
            MainPlayer.instance.EnableGrablingHook(true);
        }

        PlayerDataHelper.instance.AddGeneralUpgrade(upgradeType, true);
    }

    public enum HeroUpgradeType
    {
        ExplosiveBonus, HeadshotBonus, KatanaBonus, AcidCure, FirstShot, KicknShoot, KatanaButcher,
        MulletGhost, Enviromentalist, WorkingElevator, ToxicMasculinity, FastSlide, AutomaticDash,
        DoorLocker, BerserkSoda, AntiLaserTech, LavaBoots, ScubaDiving, Bulldozer, GrablingHook, Flashbang,
        Shuriken, M4Grenade, DesperateSamurai, SwordDeflect, ItemMagnet, GoreLovers, BeaconHack, ShopRefresher,
        UpgradeKeeperSimple, WeaponUpgradesLv1, UpgradeKeeperAdvanced, WeaponUpgradesLv2, ShopRefresherLv2, DoubleJump,
        DashReloading, SodaGrenade, WeaponRoulette, EndlevelGPS, PlotArmor, Barrels, Extinguishers, PartyBoy,
        ScannerEnemy, ScannerItems, DroneKicker, LeisureLevelHeal, NutShot, TalkingProtagonist, LaserBonus, WeaponBuyer,
        ArtOfWar, BiggerExplosion, FastThrow, NinjaReload, SafeSpace, NinjaDemon, GrenadeEnemies, FrostShot,
        FourSlotsLv1, FourSlotsLv2, ExplodingEnemies, StrongKicks, AnimeSoda, MetalArmor
    }
}
