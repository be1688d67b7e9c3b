/*
 * Places a decal at a ray hit after three filters: static-only, the tag test and an excluded-layer
 * mask. The instance comes from PanPoolManager when a poolable prefab is set, from ReRoute when no
 * plain prefab is set either, and from PoolManager otherwise. It is then offset slightly, turned
 * to face the surface normal, activated and detached from its parent.
 */
using UnityEngine;

namespace _000_Game
{
    public class SpawnDecal : MonoBehaviour, ISpawnable
    {
        public bool isdebuggin = false;
        
        [SerializeField] private string hitTag = "Enemy";
        
        [SerializeField] private bool sameAsTag = true;
        
        
        [SerializeField] private Transform decalPrefab;
        
        [SerializeField] private PanPoolable decalPrefabPoolver;
        
        [SerializeField] private Vector2 zFightRandom = new Vector2(0.0001f,0.0003f);

        [SerializeField] private bool onStaticOnly = false;

        public LayerMask layersToAvoid;


        public static bool LayermaskContains(LayerMask mask, int layer)
        {
            // Adding the layer's bit leaves the mask unchanged only if the bit was already set. A
            // mask holding layers 0 and 2 equals 5, so layer 2 gives 5 | 4 = 5, which is true, and
            // layer 1 gives 7, which is false.
            return (mask == (mask | (1 << layer)));
        }
        
        private bool poolver = false;
        public void OnSpawned(RaycastHit hit, Vector3 dir)
        {
            // This is recomputed on every hit, so assigning decalPrefabPoolver at runtime takes
            // effect on the next spawn.
            poolver = decalPrefabPoolver != null;
            
            
            if (onStaticOnly && !hit.transform.gameObject.isStatic)
                return;
            
            if (hit.transform.CompareTag(hitTag) != sameAsTag)
            {
                if(isdebuggin)
                    Debug.Log("return because " + hitTag + " and " + hit.transform.tag + " because " + sameAsTag.ToString());
                
                return;
            }
            
            if (LayermaskContains(layersToAvoid, hit.transform.gameObject.layer))
                return;

            Quaternion rot = Quaternion.FromToRotation(Vector3.forward, hit.normal);
            
            Transform decalInstance;
            if (poolver)
                decalInstance = PanPoolManager.GetObj(decalPrefabPoolver).transform;
            else if (!decalPrefab)
            {   
                decalInstance = ReRoute.GetInvisibleBloodDrops();
                
            }
            else
            {
                decalInstance = Singleton<PoolManager>.Instance.GetInstance(decalPrefab);
            }
            
            //? zFightRandom prevent Z FIGHT AVOIDANCE
            Vector3 pos = transform.TransformDirection(dir) * Random.Range(zFightRandom.x, zFightRandom.y);
            
            decalInstance.position = hit.point + pos;
            decalInstance.rotation = rot;
            decalInstance.gameObject.SetActive(true);
            // Clearing the parent keeps the world position and rotation just set, so the decal
            // stays put if its former parent moves.
            decalInstance.transform.parent = null;
        }

        public void OnSpawned(Transform victim, Vector3 hitpoint, Vector3 dir)
        {
        }
    }
}
