/*
 * On destruction, takes a pooled instance of prefab, places it at spawnPosition (or at this object
 * when none is set) and activates it. Without a prefab it does nothing.
 */
using UnityEngine;

namespace _000_Game
{
    public class DestructibleSpawnPrefab : MonoBehaviour, IDestructible
    {
        [SerializeField] private Transform prefab;
        [SerializeField] private Transform spawnPosition;

        public void OnDestroyed(GameObject destroyer)
        {
            if (!prefab) return;
            var thisT = transform;
            if (spawnPosition) thisT = spawnPosition;
            var newObject = Singleton<PoolManager>.Instance.GetInstance(prefab);
            // Only position is copied; the pooled instance keeps its own rotation.
            newObject.position = thisT.position;
            newObject.gameObject.SetActive(true);
        }
    }
}
