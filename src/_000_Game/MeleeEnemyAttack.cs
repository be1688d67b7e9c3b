/*
 * Runs an enemy attack on a timer through the animator. After attackDelay it fires the
 * AttackRanged trigger, then waits a fixed 0.15 seconds plus attackRate, holding IsAttacking true
 * for the whole span. Only one attack runs at a time, and disabling the component cancels it and
 * clears the bool. The attack distance comes from the attack asset.
 */
using System.Collections;
using UnityEngine;

namespace _000_Game
{
    public class MeleeEnemyAttack : EnemyAttackAbstract
    {
        [SerializeField] AttackScriptable attack;
        [SerializeField] float attackDelay;
        [SerializeField] float attackRate;
        Attack _attack;

        Animator _animator;
        const string StateInfoName = "Attack Ranged";
        private static readonly int AttackTrigger = Animator.StringToHash("AttackRanged");
        private static readonly int AttackBool = Animator.StringToHash("IsAttacking");

        WaitForSeconds _waitDelayToAttack;
        WaitForSeconds _waitAttackRate;

        private Coroutine _attackCoroutine;

        /// <summary>
        /// Setup happens here, so Attack depends on the cached animator and must not be called
        /// before Start.
        /// </summary>
        void Start()
        {
            _attack = attack.ThisAttack();
            _animator = GetComponent<Animator>();
            _waitDelayToAttack = new WaitForSeconds(attackDelay);
            _waitAttackRate = new WaitForSeconds(attackRate);

            distance = attack.distance;
        }

        public override void Attack()
        {
            // No new attack starts while the base layer is in the attack state or a previous
            // coroutine is still running.
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName(StateInfoName)) return;
            if (_attackCoroutine != null) return;
            _attackCoroutine = StartCoroutine(Attacking());
        }

        public override float GetAttackDistance()
        {
            // Reads the asset directly, so the result is right even before Start copies it into
            // distance.
            return attack.distance;
        }

        IEnumerator Attacking()
        {
            _animator.SetBool(AttackBool, true);
            // With a delay of 0.5 and a rate of 1, the trigger fires at 0.5 s and the bool clears
            // at 1.65 s.
            yield return _waitDelayToAttack;
            _animator.SetTrigger(AttackTrigger);
            yield return new WaitForSeconds(0.15f);

            yield return _waitAttackRate;
            _animator.SetBool(AttackBool, false);
            _attackCoroutine = null;
        }

        public void CancelAttack()
        {
            if (_attackCoroutine != null)
            {
                StopCoroutine(_attackCoroutine);
                if (_animator != null) _animator.SetBool(AttackBool, false);
            }
            // Cleared in every case, so both a stopped attack and a finished one let the next
            // attack start.
            _attackCoroutine = null;
        }

        private void OnDisable()
        {
            CancelAttack();
        }
    }
}
