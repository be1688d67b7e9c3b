/*
 * Serializable shop entry holding a base, upgrade and powerup version of one weapon. GetWeapon
 * picks a version by upgrade level, tags its ShopButtonWeapon with index values and returns it.
 */
using UnityEngine;

[System.Serializable]
public class WeaponShopItem
{
    public GameObject weaponForSale;
    public GameObject weaponUpgrade;
    public GameObject weaponPowerup;
    public string purchaseKey = "";
    public float baseChance = 1f;

    internal string weaponIndex = "00";
    internal string weaponUpgradeIndex = "00";
    internal string weaponPowerupIndex = "00";

    internal GameObject GetWeapon(int indexHelp, int upgradeIndex)
    {
        if(upgradeIndex < 0)
        {
            // Make sure cleansing does not set something weird
            upgradeIndex = 0;
        }

        GameObject secondLane = null;
        // Level 1 picks the upgrade and 2 the powerup; anything else, such as 0 or 3, falls back
        // to weaponForSale.
        if(upgradeIndex == 1)
        {
            secondLane = weaponUpgrade;
        }
        else if(upgradeIndex == 2)
        {
            secondLane = weaponPowerup;
        }
        else
        {
            secondLane = weaponForSale;
        }

        // If the chosen slot is unassigned, nothing is tagged and null is returned.
        if(secondLane)
        {
            // Example: indexHelp 3 and upgradeIndex 1 give "31"; the two numbers are joined with
            // no separator.
            secondLane.GetComponent<ShopButtonWeapon>().weaponIndex = indexHelp.ToString() + upgradeIndex.ToString();
            secondLane.GetComponent<ShopButtonWeapon>().SetWeaponIndex(indexHelp);
        }
        return secondLane;
    }
}
