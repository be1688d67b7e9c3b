/*
 * Pressing Q spawns the weapon item prefab at this object's position plus a world-space offset,
 * using this object's rotation. It then calls AddForceOnSpawn on the prefab's WeaponItem_PickUp,
 * which the prefab must have.
 */
using UnityEngine;

namespace _000_Game
{
    public class __TestSpawnWeapon : MonoBehaviour
    {
        [SerializeField] private Vector3       spawnPositionFix;
        [SerializeField] private Transform     weaponItemPrefab;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                Transform tr = transform;
                var       wp = Instantiate(weaponItemPrefab, tr.position + spawnPositionFix, tr.rotation);
                wp.GetComponent<WeaponItem_PickUp>().AddForceOnSpawn();
            }
        }
    }
}
