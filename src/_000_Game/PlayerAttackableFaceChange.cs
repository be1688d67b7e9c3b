/*
 * An IAttackable for the player whose two hit handlers do nothing; at Start it looks up a direct
 * child named xRotation when that field is unset.
 */
using UnityEngine;

namespace _000_Game
{
    public class PlayerAttackableFaceChange : MonoBehaviour, IAttackable
    {
        [SerializeField] private Transform xRotation;


        private void Start()
        {
            if( xRotation == null ) xRotation = transform.Find("xRotation");
        }

        public void OnAttacked(GameObject attacker, RaycastHit hit, Vector3 dir, Bullet b)
        {
        }

        public void OnAttacked(GameObject attacker, Collider collider, Vector3 dir, Bullet bullet)
        {
        }
    }
}
