/*
 * On a ray hit whose tag passes, casts a second ray from the hit point along direction, rotated by
 * this object's transform, up to distance on behindLayer. If that second hit passes its own tag
 * test, a pooled decal is placed there, just short of the hit point. The decal is turned about the
 * vertical axis to face the surface normal and can be mirrored along z.
 */
using UnityEngine;

namespace _000_Game
{
    public class SpawnDecalBehindHit : MonoBehaviour, ISpawnable
    {
        [SerializeField] private Vector3 direction = new Vector3(0, 1, 0);
        
        [SerializeField] private float distance;

        [SerializeField] private bool flip = true;
        
        [SerializeField] private bool useRandom = true;
        
        [SerializeField] private Transform[] arrDecalPrefab;

        [Header("Scale settings")]
        [SerializeField] private float perUnitMultiplier = 1;
        
        [Header("FIRST hit settings")]
        [SerializeField] private string firstHit = "Enemy";
        [SerializeField] private bool firstSameAsTag = true;

        [Header("BEHIND hit settings")]
        [SerializeField] private string behindHit = "Enemy";
        [SerializeField] private bool behindSameAsTag;
        [SerializeField] private LayerMask behindLayer;
        
        private int _index;

        public void OnSpawned(RaycastHit hit, Vector3 dir)
        {
            if (hit.transform.CompareTag(firstHit) != firstSameAsTag)
            {
                return;
            }
            GenerateRaycast(hit.point);
        }
        
        private void  GenerateRaycast(Vector3 pos)
        {
            Ray ray = new Ray(pos, transform.TransformDirection(direction) * distance);
            
            Debug.DrawRay(pos, transform.TransformDirection(direction) * distance, Color.blue, 10);
            
            if (Physics.Raycast(ray, out RaycastHit newHit, distance, behindLayer))
            {
                OnCollideBehind(newHit, pos);
            }
        }

        /// <summary>
        /// dist holds the first hit point, where the second ray started.
        /// </summary>
        public void OnCollideBehind(RaycastHit hit, Vector3 dist)
        {
            if (hit.transform.CompareTag(behindHit) != behindSameAsTag)
            {
                return;
            }
            
            Debug.DrawLine(hit.point,hit.point + hit.normal * 2, Color.red, 10);
            
            // Sequential mode uses _index before advancing it, so picks run 0, 1, 2, 0. _index
            // still advances when useRandom is on.
            Transform prefab =  useRandom  ? arrDecalPrefab[Random.Range(0, arrDecalPrefab.Length)] : arrDecalPrefab[_index];
            
            var instance = Singleton<PoolManager>.Instance.GetInstance(prefab);
            
            Vector3 pos = transform.TransformDirection(direction) * Random.Range(0.0001f, 0.0003f);
            instance.position = hit.point - pos;

            // Only the horizontal part of the normal sets the yaw. A normal of (1,0,0) gives 90
            // degrees and (0,0,1) gives 0, so the decal's forward axis follows the normal.
            float angle = Mathf.Atan2(hit.normal.x,hit.normal.z) * Mathf.Rad2Deg;
            instance.rotation = Quaternion.Euler(0, angle, 0); 
            
            if (flip)
            {
                // Negating the z scale mirrors the decal along its forward axis.
                Vector3 x = instance.localScale;
                x.z *= -1;
                instance.localScale = x;
            }

            var currentDistance = Vector3.Distance(dist, hit.point);

            _ = perUnitMultiplier;

            
            _index++;
            if (_index >= arrDecalPrefab.Length)
            {
                _index = 0;
            }
            
            instance.gameObject.SetActive(true);
        }
        
        public void OnSpawned(Transform victim, Vector3 hitpoint, Vector3 dir)
        {
        }
    }
}
