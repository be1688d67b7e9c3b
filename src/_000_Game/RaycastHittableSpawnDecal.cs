/*
 * On a ray hit, places an instance of prefab at the hit point, turned so its forward axis follows
 * the surface normal. The instance is either a new child of this object or one taken from
 * PoolManager.
 */
using UnityEngine;

namespace _000_Game
{
    public class RaycastHittableSpawnDecal : MonoBehaviour, ISpawnable
    {
        [SerializeField] private Transform prefab;
        
        [SerializeField] private bool spawnAsChild = true;


        public void OnSpawned(RaycastHit hit, Vector3 dir)
        {
            Quaternion rot = Quaternion.FromToRotation(Vector3.forward, hit.normal);
            Vector3 pos = hit.point;
            
            var instance = spawnAsChild ? Instantiate(prefab, transform) : Singleton<PoolManager>.Instance.GetInstance(prefab);
            instance.position = pos;
            instance.rotation = rot;
            instance.gameObject.SetActive(true);
        }
        
        public void OnSpawned(Transform victim, Vector3 hitpoint, Vector3 dir)
        {
        }
    }
}
