/*
 * Adds the on-screen blood effect when a ray hit passes the tag test and this object is within
 * distance of the main player.
 */
using UnityEngine;

namespace _000_Game
{
    public class SpawnBloodOnPlayer : MonoBehaviour, ISpawnable
    {
        [SerializeField] private float distance = 5;
        [SerializeField] private string hitTag = "Enemy";
        [SerializeField] private bool sameAsTag = true;

        public void OnSpawned(RaycastHit hit, Vector3 dir)
        {
            if (hit.transform.CompareTag(hitTag) != sameAsTag)
            {
                return;
            }
            
            // The distance measured is this object's, not the hit's. With the default of 5, this
            // object standing 6 units from the player adds nothing, while at 4 it adds blood.
            if (Vector3.Distance(transform.position, MainPlayer.instance.transform.position) >
                distance)
                return;
            
            PlayerBloodOnScreen.I.NewBlood();
        }
        
        public void OnSpawned(Transform victim, Vector3 hitpoint, Vector3 dir)
        {
        }
    }
}
