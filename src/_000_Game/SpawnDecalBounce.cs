/*
 * Places a pooled decal just short of a ray hit and turns it about the vertical axis toward the
 * direction in which the incoming ray would bounce off the surface.
 */
using UnityEngine;

namespace _000_Game
{
    public class SpawnDecalBounce : MonoBehaviour, ISpawnable
    {
        [SerializeField] private string hitTag = "Enemy";
        [SerializeField] private bool sameAsTag = true;
        
        
        [SerializeField] private Transform decalPrefab;
        
        public void OnSpawned(RaycastHit hit, Vector3 dir)
        {
            if (hit.transform.CompareTag(hitTag) != sameAsTag)
            {
                return;
            }

            var decalInstance = Singleton<PoolManager>.Instance.GetInstance(decalPrefab);
            
            Vector3 pos = transform.TransformDirection(dir) * Random.Range(0.0001f,0.0003f);
            decalInstance.position = hit.point - pos;
            
            Vector3 reflectDir = Vector3.Reflect(dir,  hit.normal);

            // Turns the reflected x and z heading into Unity's yaw, which is measured from +z
            // toward +x. A reflectDir of (1,0,0) gives atan2 0 and so 90 degrees, while (0,0,1)
            // gives 90 and so 0.
            float angle = 90 - Mathf.Atan2(reflectDir.z,reflectDir.x) * Mathf.Rad2Deg ;
            decalInstance.eulerAngles = new Vector3(0, angle , 0);
            decalInstance.gameObject.SetActive(true);
        }
        
        public void OnSpawned(Transform victim, Vector3 hitpoint, Vector3 dir)
        {
        }
    }
}
