/*
 * Fires the animator's Hit trigger when the object is attacked, but only while an ILive on the
 * same object reports it alive. Both OnAttacked overloads ignore their arguments and go through
 * the same parameterless check, so raycast and collider hits behave alike.
 */
using UnityEngine;

namespace _000_Game
{
    public class AttackablePlayAnimation : MonoBehaviour, IAttackable
    {
        private static readonly int HitTrigger = Animator.StringToHash("Hit");
        private static readonly int WeaponDeathTypeFloat = Animator.StringToHash("WeaponDeathType");
        Animator _animator;
        private ILive _life;
        private void Awake()
        {
            _life = GetComponent<ILive>();
            _animator = GetComponent<Animator>();
        }

        public void OnAttacked(GameObject attacker, RaycastHit hit, Vector3 dir, Bullet b)
        {
            OnAttacked();
        }

        public void OnAttacked(GameObject attacker, Collider collider, Vector3 dir, Bullet bullet)
        {
            OnAttacked();
        }

        void OnAttacked()
        {
            // If there is no ILive component on the object, no hit animation ever plays.
            if (_life != null)
            {
                if (_life.IsAlive)
                {
                    _animator.SetTrigger(HitTrigger);
                }
            }
        }
    }
}
