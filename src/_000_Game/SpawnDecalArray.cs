/*
 * Places a pooled decal just short of a ray hit along the incoming direction, facing the surface
 * normal. It cycles through arrDecalPrefab or picks from it at random. A failed tag test or an
 * empty array skips the spawn.
 */
using UnityEngine;

namespace _000_Game
{
    public class SpawnDecalArray : MonoBehaviour, ISpawnable
    {
        [SerializeField] private string hitTag = "Enemy";
        [SerializeField] private bool sameAsTag = true;
        
        
        [SerializeField] private bool useRandom = false;
        [SerializeField] private Transform[] arrDecalPrefab;

        private int _index = 0;

        public void OnSpawned(RaycastHit hit, Vector3 dir)
        {
            if (arrDecalPrefab.Length == 0)
            {
                return;
            }
            
            if (hit.transform.CompareTag(hitTag) != sameAsTag)
            {
                return;
            }
            
            Quaternion rot = Quaternion.FromToRotation(Vector3.forward, hit.normal);
            Vector3 pos = transform.TransformDirection(dir) * Random.Range(0.0001f, 0.0003f);
            pos = hit.point - pos;

            // Sequential mode increments before use, so three prefabs are picked as 1, 2, 0, 1.
            // The integer Random.Range excludes its upper bound, giving 0 to Length - 1.
            _index = useRandom ? Random.Range(0, arrDecalPrefab.Length) : _index + 1;
            if (_index >= arrDecalPrefab.Length)
            {
                _index = 0;
            }
            var decalInstance = Singleton<PoolManager>.Instance.GetInstance(arrDecalPrefab[_index]);
            
            decalInstance.position = pos;
            decalInstance.rotation = rot;
            decalInstance.gameObject.SetActive(true);
        }
        
        public void OnSpawned(Transform victim, Vector3 hitpoint, Vector3 dir)
        {
        }
    }
}
