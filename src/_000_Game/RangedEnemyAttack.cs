/*
 * Runs an enemy's ranged attack as a coroutine. IsAttacking is turned on, the AttackRanged trigger
 * fires after attackDelay, and 0.15 seconds later the gun light turns on and qntBullets
 * projectiles are spawned with random spread. Each projectile is initialised and handed this
 * component's Attack, so damage takers read this asset's values. After attackRate the bool clears
 * and a new attack may begin; disabling the component cancels the attack.
 */
using System.Collections;
using UnityEngine;

namespace _000_Game
{
    public class RangedEnemyAttack : EnemyAttackAbstract
    {
        [SerializeField] AttackScriptable attack;
        [SerializeField] Transform prefab;
        [SerializeField] Transform spawnPoint;
        [SerializeField] float attackDelay;
        [SerializeField] float attackRate;
        /// <summary>
        /// Maximum spread per axis in degrees; each bullet draws its own X in [-x, x] and Y in [-y,
        /// y].
        /// </summary>
        [SerializeField] Vector2 bulletSpread;
        /// <summary>
        /// Bullets per attack. A value of 0 or less spawns none, but the animation and light still
        /// play.
        /// </summary>
        [SerializeField] private int qntBullets = 1;
        Attack _attack;

        Animator _animator;
        const string StateInfoName = "Attack Ranged";
        private static readonly int AttackTrigger = Animator.StringToHash("AttackRanged");
        private static readonly int AttackBool = Animator.StringToHash("IsAttacking");

        WaitForSeconds _waitDelayToAttack;
        WaitForSeconds _waitAttackRate;

        private Coroutine _attackCoroutine;

        [SerializeField] SetLight gunLight;
        
        void Start()
        {
            // Built once and shared by reference with every bullet this enemy fires.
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
            return attack.distance;
        }

        IEnumerator Attacking()
        {
            _animator.SetBool(AttackBool, true);
            // With a delay of 0.5 and a rate of 1, bullets spawn at 0.65 s and the bool clears at
            // 1.65 s.
            yield return _waitDelayToAttack;
            _animator.SetTrigger(AttackTrigger);
            yield return new WaitForSeconds(0.15f);
            gunLight.SetLightOn();
            //bullet spawn
            for (int i = 0; i < qntBullets; i++)
            {
                var b = Instantiate(prefab, spawnPoint.position, spawnPoint.rotation);
                var rX = Random.Range(-bulletSpread.x, bulletSpread.x);
                var rY = Random.Range(-bulletSpread.y, bulletSpread.y);
                var rot = new Vector3(rX, rY, 0);
                // Rotate works in local space by default, so the spread is applied relative to the
                // spawn point's aim.
                b.Rotate(rot);
                var bullet = b.GetComponent<ProjectileMovement>();
                bullet?.Init();
                var damageDealer = b.GetComponent<DamageDealer>();
                // Replaces the Attack the DamageDealer set up for itself, so this enemy's asset
                // decides Damage and IsDisableable.
                damageDealer?.SetAttack(_attack);   
            }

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
