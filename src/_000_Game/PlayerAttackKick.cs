/*
 * Performs a kick on request: it triggers the kick animation, sphere-casts forward for one hit and
 * hands that hit to the target's IAttackable and IPushable components and to this object's
 * ISpawnable, then blocks further kicks for a cooldown. The coroutine handle holds the cooldown:
 * TryAttack ignores calls while it is set, and the coroutine clears it after the wait.
 */
using System.Collections;
using UnityEngine;

namespace _000_Game
{
    public class PlayerAttackKick : MonoBehaviour, IAttacker
    {
        [SerializeField] private float cooldownToKick = 2f;

        //ATTACK
        [SerializeField] private Animator animator;
        [SerializeField] private float attackRadius = 1f;
        [SerializeField] private float attackDistance = 1f;
        [SerializeField] private Vector3 attackOffsetPosition;
        [SerializeField] private LayerMask attackLayer;

        private Attack _attack;
        private static readonly int KickTrigger = Animator.StringToHash("Kick");

        private Coroutine _attackCoroutine;

        /// <summary>
        /// Built in Awake from cooldownToKick, so later inspector changes leave the cooldown
        /// unchanged.
        /// </summary>
        private WaitForSeconds _waitToKick;
        private Transform _transform;
        private GameObject _gameObject;

        /// <summary>
        /// One slot, so the cast records at most one hit.
        /// </summary>
        private RaycastHit[] _buffer;
        private ISpawnable[] _spawnables;

        public Attack Attack => _attack;

        private void Awake()
        {
            _attack = Attack.NewAttack();
            _attack.PushBackTime = 9f;
            
            _transform = transform;
            _gameObject = gameObject;
            
            _buffer = new RaycastHit[1];
            _spawnables = GetComponents<ISpawnable>();
            
            _waitToKick = new WaitForSeconds(cooldownToKick);
        }

        public void TryAttack()
        {
            if (_attackCoroutine != null) return;
            _attackCoroutine = StartCoroutine(AttackCoroutine());
        }

        private IEnumerator AttackCoroutine()
        {
            animator.SetTrigger(KickTrigger);

            // The hit is resolved in the same frame as the trigger, not timed to the animation.
            GenerateAttack();

            yield return _waitToKick;

            _attackCoroutine = null;
        }

        private void GenerateAttack()
        {
            var attackPos = _transform.position + attackOffsetPosition;

            var qnt = Physics.SphereCastNonAlloc(attackPos, attackRadius, _transform.forward, _buffer, attackDistance, attackLayer);
            // With no hit the buffer may still hold an earlier result, so returning here keeps old
            // targets from being struck again.
            if(qnt <= 0) return;
            
            for (var i = 0; i < _buffer.Length; i++)
            {
                Attackables(i);
                Pushables(i);
                this.SpawnBlood(i);
            }
        }
        
        private void Attackables(int i)
        {
            // Every IAttackable on the hit transform is told, with this object as attacker,
            // forward as direction and no bullet.
            foreach (var a in _buffer[i].transform.GetComponents<IAttackable>()) a.OnAttacked(_gameObject, _buffer[i], _transform.forward, null);
        }
        
        private void Pushables(int i)
        {
            _buffer[i].transform.GetComponent<IPushable>()?.OnHit(_buffer[0], _attack);
        }
        
        private void SpawnBlood(int i)
        {
            // The hit index also picks the ISpawnable; with a one-slot buffer that is the first
            // one on this object.
            _spawnables[i].OnSpawned(_buffer[i], Vector3.zero);
        }
    }
}
