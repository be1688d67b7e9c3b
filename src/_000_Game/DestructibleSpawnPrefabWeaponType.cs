/*
 * Spawns a pooled prefab on destruction, optionally gated on the animator's WeaponDeathType float.
 * The instance appears at spawnPosition or at this object and is activated.
 */
using UnityEngine;

namespace _000_Game
{
    public class DestructibleSpawnPrefabWeaponType : MonoBehaviour, IDestructible
    {
        [SerializeField] private Transform prefab;
        [SerializeField] private Transform spawnPosition;
        [SerializeField] private float weaponDeathType=-1f;

        private static readonly int WeaponDeathTypeFloat = Animator.StringToHash("WeaponDeathType");

        public void OnDestroyed(GameObject destroyer)
        {
            if (!prefab) return;

            // A negative weaponDeathType, -1 by default, turns the gate off. Otherwise an Animator
            // on this object is required, and its float must match exactly. Several such
            // components with different values let one death pick one prefab.
            if(weaponDeathType >= 0)
            {
                if (GetComponent<Animator>().GetFloat(WeaponDeathTypeFloat) != weaponDeathType)
                {
                    return;
                }
            }

            var thisT = transform;
            if (spawnPosition) thisT = spawnPosition;
            var newObject = Singleton<PoolManager>.Instance.GetInstance(prefab);
            newObject.position = thisT.position;
            newObject.gameObject.SetActive(true);
        }
    }
}
