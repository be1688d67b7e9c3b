/*
 * Loads one weapon prefab from Resources under playerWeapons, parents it under a given transform
 * and tracks its sprite atlas. A static lastLoaded, shared by every handler, remembers the most
 * recent load. The next LoadWeapon uses it to keep that atlas when the name matches or to unload
 * the previous handler otherwise. UnloadAtlas only destroys the weapon object, while
 * ReallyUnloadAtlas also releases the atlas asset.
 */
using UnityEngine;
using UnityEngine.U2D;
[System.Serializable]
public class WeaponDataHandler
{
    internal bool isLoaded;
    public string atlasName = "";
    public string resourcesName = "";

    UnityEngine.U2D.SpriteAtlas currentAtlas;
    internal GameObject weaponObj;
    internal WeaponBase weaponBase;
    GameObject prefabRef;

    static WeaponDataHandler lastLoaded;

    public void LoadWeapon(Transform parentTo)
    {
        if (isLoaded)
        {
            return;
        }

        bool loadAtlas = true;

        //keep the atlas
        if (lastLoaded != null)
        {
            // Keeping the atlas requires the same atlas name and the previous handler still being
            // loaded. When the atlas is kept, this handler's own currentAtlas is not assigned
            // here.
            if (lastLoaded.atlasName == atlasName && lastLoaded.isLoaded)
            {
                Debug.Log("WEPHANDLR: Keep the atlas" + lastLoaded.atlasName);
                loadAtlas = false;
            }
            else
            {
                Debug.Log("WEPHANDLR: UNLOAD the atlas" + lastLoaded.atlasName);
                lastLoaded.UnloadAtlas();
            }
        }



        // An empty atlasName means there is no atlas, so nothing is loaded for it.
        if (HasAtlas() && loadAtlas)
        {
            currentAtlas = AtlasHelper.LoadAtlas(atlasName);
            Debug.Log("atlas loaded: " + currentAtlas);
        }


        // loadAtlas is only false when lastLoaded is set, so lastLoaded is not null here. The
        // previous weapon object is destroyed unless it is this handler's own object.
        if (!loadAtlas && lastLoaded.weaponObj)
        {
            if (lastLoaded.weaponObj != weaponObj)
            {
                //destroy the weapon
                lastLoaded.DestroyObj();
            }
        }

        Debug.Log("WEPHANDLR: Has weapon obj already: " + weaponObj + " ");

        // An object kept from an earlier load and hidden by EnableObject(false) is reactivated
        // instead of being instantiated again.
        if (!weaponObj)
        {
            GameObject loadWeapon = Resources.Load("playerWeapons/" + resourcesName) as GameObject;
            weaponObj = GameObject.Instantiate(loadWeapon);
            Debug.Log("WEPHANDLR: INSTANTIATE weapon" + resourcesName + " ");

            weaponObj.transform.parent = parentTo;
            // Copies the prefab's local transform so the weapon sits under parentTo as it was
            // authored in the prefab.
            weaponObj.transform.localPosition = loadWeapon.transform.localPosition;
            weaponObj.transform.localRotation = loadWeapon.transform.localRotation;
            weaponObj.transform.localScale = loadWeapon.transform.localScale;
        }
        else
        {
            EnableObject(true);
        }


        weaponBase = weaponObj.GetComponent<WeaponBase>();
        isLoaded = true;
        lastLoaded = this;
    }
    private void DestroyObj()
    {
        weaponBase = null;
        if (weaponObj)
        {
            GameObject.Destroy(weaponObj);
        }
        weaponObj = null;
        isLoaded = false;
        prefabRef = null;
    }

    bool HasAtlas()
    {
        return atlasName != "";
    }
    /// <summary>
    /// Destroys the weapon object and marks the handler unloaded, leaving the atlas asset loaded.
    /// Does nothing if the handler is not loaded.
    /// </summary>
    public void UnloadAtlas(bool skipAtlasUnload = false)
    {
        Debug.Log("WEPHANDLR: unload atlas call. loaded: " + isLoaded);
        if (!isLoaded)
        {
            return;
        }

        DestroyObj();
        Debug.Log("WEPHANDLR: unloaded " + resourcesName + " tldr");
        isLoaded = false;
        return;
    }

    public void ReallyUnloadAtlas()
    {
        DestroyObj();

        // Releases the atlas asset with Resources.UnloadAsset after the object is gone.
        if (HasAtlas())
        {
            if (currentAtlas != null)
            {
                Resources.UnloadAsset(currentAtlas);
                Debug.Log("----atlas " + atlasName + " unloaded? ->" + currentAtlas);
            }
        }
        isLoaded = false;

    }

    internal bool IsActive()
    {
        return isLoaded;
    }

    public void EnableObject(bool enableIt)
    {
        if (weaponObj)
        {
            weaponObj.SetActive(enableIt);
        }
    }

    internal void DisableWeapon()
    {
        UnloadAtlas();
    }
}
