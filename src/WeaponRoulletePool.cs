/*
 * Holds the weapon prefabs for the roulette. The first instance to wake becomes the static
 * instance, and later ones only disable themselves.
 */
using UnityEngine;

public class WeaponRoulletePool : MonoBehaviour
{
    public GameObject[] weaponsForRoullete;
    public static WeaponRoulletePool instance;

    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            this.enabled = false;
        }
    }

    public static GameObject GetRoulleteWeapon(Vector3 p, int weaponIndex)
    {
        // Indexes past the end fall back to the first prefab.
        if (weaponIndex >= instance.weaponsForRoullete.Length)
        {
            weaponIndex = 0;
        }
        GameObject master = instance.weaponsForRoullete[weaponIndex];
        GameObject instanc = Instantiate(master);
        // Copying the name drops the (Clone) suffix that Instantiate adds.
        instanc.name = master.name;
        instanc.transform.position = p;
        return instanc;
    }
}
