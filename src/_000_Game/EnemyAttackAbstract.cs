/*
 * Base for enemy attacks: Attack does nothing by default, and GetAttackDistance returns the
 * distance field that subclasses fill.
 */
using UnityEngine;

namespace _000_Game
{
    public abstract class EnemyAttackAbstract : MonoBehaviour
    {
        [HideInInspector] public float distance;
        
        public virtual void Attack()
        {
        }

        public virtual float GetAttackDistance()
        {
            return distance;
        }
    }
}
