/*
 * On destruction, instantiates the weapon pickup at this object's position plus a fixed offset,
 * with this object's rotation, and lets the pickup apply its spawn force.
 */
using UnityEngine;

namespace _000_Game
{
    public class DestructibleSpawnWeaponItem : MonoBehaviour, IDestructible
    {
        [SerializeField] Vector3 spawnPositionFix;
        [SerializeField] GameObject weaponItemPrefab;

        public void OnDestroyed(GameObject destroyer)
        {
            if (!weaponItemPrefab) return;

            var thisTransform = transform;
            var weaponSpawn = Instantiate(weaponItemPrefab, thisTransform.position + spawnPositionFix,
                thisTransform.rotation);
            // The prefab must carry WeaponItem_PickUp, or the next call fails.
            var weaponItem = weaponSpawn.GetComponent<WeaponItem_PickUp>();
            weaponItem.AddForceOnSpawn();
        }
    }
}
