/*
 * Spawns a pooled prefab on destruction, optionally gated on the animator's BodyDeathType float.
 * The instance appears at spawnPosition or at this object and is activated.
 */
using UnityEngine;

namespace _000_Game
{
    public class DestructibleSpawnPrefabBodyType : MonoBehaviour, IDestructible
    {
        [SerializeField] private Transform prefab;
        [SerializeField] private Transform spawnPosition;
        [SerializeField] private float bodyDeathType=-1f;

        private static readonly int BodyDeathType = Animator.StringToHash("BodyDeathType");

        public void OnDestroyed(GameObject destroyer)
        {
            if (!prefab) return;

            // A negative bodyDeathType, -1 by default, turns the gate off. Otherwise an Animator
            // on this object is required, and the float must equal the setting exactly, so 1
            // spawns only when the animator holds 1.
            if(bodyDeathType >= 0)
            {
                if (GetComponent<Animator>().GetFloat(BodyDeathType) != bodyDeathType)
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
