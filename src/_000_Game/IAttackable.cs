/*
 * Declares how an object reacts to an attack, given either a raycast hit or a collider.
 */
using UnityEngine;

namespace _000_Game
{
    public interface IAttackable
    {
        public void OnAttacked(GameObject attacker, RaycastHit hit, Vector3 dir, Bullet bullet);
        public void OnAttacked(GameObject attacker, Collider collider, Vector3 dir, Bullet bullet);
    }
}
