/*
 * Each time this object is disabled, spawns a copy of the prefab at the spawn point's position and
 * rotation.
 */
using UnityEngine;

namespace _000_Game.OnDisable
{
    public class OnDisableSpawnPrefab : MonoBehaviour
    {
        [SerializeField]  private Transform prefab;
        [SerializeField]  private Transform spawnPosition;


        private void OnDisable()
        {
            // Falls back to this object's own transform and stores it, so later disables reuse it.
            if (spawnPosition == null)
                spawnPosition = transform;
            
            // Unity also calls OnDisable when the object is destroyed, so destroying it spawns a
            // copy too.
            Instantiate(prefab, spawnPosition.position, spawnPosition.rotation);
        }
    }
}
