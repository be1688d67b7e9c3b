/*
 * Turns any attack, whether raycast or collider, into a health loss equal to the attacker's
 * Attack.Damage, applied through the IHealth on the same object.
 */
using UnityEngine;

namespace _000_Game
{
    public class AttackableTakeDamage : MonoBehaviour, IAttackable
    {
        IHealth _health;
        IDestructible[] _destructibles;

        private void Awake()
        {
            var destructibles = GetComponents<IDestructible>();
            var health = GetComponent<IHealth>();
            _destructibles = destructibles;
            _health = health;
        }

        public void OnAttacked(GameObject attacker, RaycastHit hit, Vector3 dir, Bullet b)
        {
            TakeDamage(attacker);
        }

        public void OnAttacked(GameObject attacker, Collider collider, Vector3 dir, Bullet bullet)
        {
            TakeDamage(attacker);
        }

        private void TakeDamage(GameObject attacker)
        {
            // The attacker must carry an IAttacker. Damage is negated, so a Damage of 10 becomes
            // AdjustHealth(-10). With no IHealth, the null-conditional skips the whole call,
            // argument included.
            _health?.AdjustHealth(attacker, -attacker.GetComponent<IAttacker>().Attack.Damage);
        }
    }
}
