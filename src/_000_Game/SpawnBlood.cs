/*
 * Handles ray hits as an ISpawnable. It lets a hit go on to the blood spawn step only when the hit
 * object's tag test agrees with sameAsTag.
 */
using UnityEngine;

namespace _000_Game
{
    public class SpawnBlood : MonoBehaviour, ISpawnable
    {
        [SerializeField] private string hitTag = "Enemy";
        [SerializeField] private bool sameAsTag = true;
        [SerializeField] private Transform[] arrBloodPrefabs;
        [SerializeField] private LayerMask floorLayer;
        
        private static int effectIdx;
        
        public GameObject[] BloodFX;
        
        public Vector3 direction;

        private float GetFloorHeight(Vector3 pos)
        {
            if (Physics.Raycast(new Ray(pos,transform.TransformDirection(Vector3.down) * 10), out RaycastHit hit, 16, LayerData.instance.layerFloor))
            {
                Debug.DrawLine(pos, hit.point, Color.green, 5);
                Debug.DrawLine(hit.point, hit.point + Vector3.up, Color.green, 10);
                return hit.point.y;
            }
            
            return -1.6f;
        }

        //ISpawnable
        public void OnSpawned(RaycastHit hit, Vector3 dir)
        {
            
            // With the defaults, only hits on objects tagged Enemy pass. Setting sameAsTag to
            // false inverts this, so every tag except hitTag passes.
            if (hit.transform.CompareTag(hitTag) != sameAsTag)
            {
                return;
            }

            KriptoBloodSpawn(hit);
        }

        private void KriptoBloodSpawn(RaycastHit hit)
        {
            _ = GameDataHelper.i.useKriptoFXBlood;
        }
        
        private Transform GetNearestObject(Transform hit, Vector3 hitPos)
        {
            
            float dist = 100;
            Transform result = null;

            var children = hit.GetComponentsInChildren<Transform>();

            for (int i = 0; i < children.Length; i++)
            {
                var temp = Vector3.Distance(children[i].position, hitPos);
                if (temp < dist)
                {
                    dist = temp;
                    result = children[i];
                }
            }

            var tempDist = Vector3.Distance(hit.position, hitPos);
            
            if (tempDist < dist)
            {
                dist = tempDist;
                result = hit;
            }
            
            return result;
        }

        public void OnSpawned(Transform victim, Vector3 hitpoint, Vector3 dir)
        {
        }
    }
}
