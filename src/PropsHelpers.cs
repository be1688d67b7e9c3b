/*
 * Serializable data holders for upgrades, weapon slots and right-hand pickups;
 * IncrementalUpgradeSet turns a level into either a multiplier or a percent check.
 */
using UnityEngine;

[System.Serializable]
public class IncrementalUpgradeSet
{
    public PlayerDataHelper.IncrementalUpgrades upgradeType;
    public int level;
    public int maxLevel = 666;
    public float percentPerLevel = 1f;

    public IncrementalUpgradeSet(PlayerDataHelper.IncrementalUpgrades upgradeType, int level)
    {
        this.upgradeType = upgradeType;
        this.level = level;
    }

    public float GetRatio()
    {
        // Level 5 with percentPerLevel 2 gives 1 + 5 × 0.02 = 1.10.
        return 1 + (level * (this.percentPerLevel * 0.01f));
    }

    internal bool GetChance()
    {
        // Level 10 at 1 percent per level gives a threshold of 10, so a returned value of 7.5
        // passes and 40 does not.
        var genno = u.Range(0.00001f, 100f);
        return (genno <= level * percentPerLevel);
    }

    public void ResetStats()
    {
        level = 0;
    }
}

[System.Serializable]
public class GeneralUpgradeData
{
    public HeroUpgradeGeneral.HeroUpgradeType upgradeType;
    public bool enabled;

    public GeneralUpgradeData(HeroUpgradeGeneral.HeroUpgradeType upgradeType, bool val)
    {
        this.upgradeType = upgradeType;
        this.enabled = val;
    }
}

[System.Serializable]
public class WeaponData
{
    public WeaponDataHandler[] weaponsDt;

    internal void HideWeapon(bool alsoDisableNOW = false)
    {
        // Null and inactive entries are skipped; each active one is unequipped before its object
        // is disabled.
        foreach (var item in this.weaponsDt)
        {
            if (item !=null && item.IsActive())
            {
                item.weaponBase.UnequipIt();
                item.EnableObject(false);
            }
        }
    }
}

[System.Serializable]
public class RighthandPickup
{
    public Pickup.PickupType pickupType;
    public WeaponBase weapon;
}
