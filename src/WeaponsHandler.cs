/*
 * Owns a table of weapon handlers indexed by weapon and upgrade, and loads them into weaponsParent
 * on demand. GetCurrentWeapon loads a handler the first time it is asked for.
 * ForceHideWeaponInstantly only deactivates loaded weapon objects without unloading them, and
 * ClearUnusedWeaponsData fully releases every handler except the chosen one.
 */
using UnityEngine;
using UnityEngine.U2D;
using FMODUnity;

public class WeaponsHandler : MonoBehaviour
{
    public Transform weaponsParent;
    public WeaponData[] weaponsData;

    internal void ForceHideWeaponInstantly()
    {
        foreach (WeaponData item in weaponsData)
        {
            if (item != null)
            {
                foreach (WeaponDataHandler item2 in item.weaponsDt)
                {
                    if (item2.IsActive())
                    {
                        item2.EnableObject(false);
                    }
                }
            }
        }
    }

    public bool IsWeaponLoadedAndActive(int currentWeaponIndex, int upgradeIndex)
    {
        // Both indexes must be in range, as they are used directly.
        WeaponDataHandler handler = weaponsData[currentWeaponIndex].weaponsDt[upgradeIndex];
        if (handler != null && handler.IsActive())
        {
            return true;
        }
        return false;
    }

    internal WeaponBase GetCurrentWeapon(int currentWeaponIndex, int upgradeIndex)
    {
        WeaponDataHandler handler = weaponsData[currentWeaponIndex].weaponsDt[upgradeIndex];
        if (handler != null)
        {
            if (!handler.IsActive())
            {
                // LoadWeapon also drops the previously loaded handler's weapon object, keeping its
                // atlas only if the atlas names match.
                handler.LoadWeapon(weaponsParent);
            }
            return handler.weaponBase;
        }
        return null;
    }

    internal void EnableWeaponsLayer(bool v)
    {
    }

    /// <summary>
    /// Clears every handler but the one at the weapon and upgrade index given.
    /// </summary>
    internal void ClearUnusedWeaponsData(int wepindex, int upgradeindex)
    {
        Debug.Log("----==WEPHANDLR: REALLY Init Unused Weapons Data Clear()==----");
        for (int i = 0; i < weaponsData.Length; i++)
        {
            for (int j = 0; j < weaponsData[i].weaponsDt.Length; j++)
            {
                // The kept pair stays loaded, while every other handler also has its atlas asset
                // released.
                if (i != wepindex || j != upgradeindex)
                {
                    weaponsData[i].weaponsDt[j].ReallyUnloadAtlas();
                }
            }
        }
    }

}
