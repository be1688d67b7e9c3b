/*
 * Runs a three-step melee combo. Each accepted Attack advances a counter that is passed to the
 * animator, opens the child box collider for a short damage window, and then blocks new attacks
 * for the weapon's attack rate. A separate timer resets the counter when no accepted attack
 * arrives in time. CancelAttack clears the counter and stops any running swing.
 */
using System.Collections;
using UnityEngine;

namespace _000_Game
{
    public class ComboPlayerAttack : PlayerAttackAbstract
    {
        [SerializeField] WeaponScriptable weapon;
        [SerializeField] float timeToCombo = .5f;

        private Coroutine _attackCoroutine;
        private Coroutine _comboCoroutine;
        private WaitForSeconds _weaponAttackRate;

        /// <summary>
        /// The damage window is fixed at 0.1 seconds, whatever the weapon.
        /// </summary>
        private WaitForSeconds _damageTimer;
        private WaitForSeconds _comboTimer;

        private Animator _animator;

        private static readonly int ComboInt = Animator.StringToHash("Combo");
        private int _combo;

        private BoxCollider _weaponCollider;

        void Awake()
        {
            _animator = GetComponent<Animator>();
            _weaponAttackRate = new WaitForSeconds(weapon.atkRate);
            _damageTimer = new WaitForSeconds(0.1f);
            // The combo stays open timeToCombo after an attack ends (damage window plus rate).
            _comboTimer = new WaitForSeconds(0.1f + weapon.atkRate + timeToCombo);
            _weaponCollider = GetComponentInChildren<BoxCollider>();
        }

        public override void Attack()
        {
            // A press during a swing or its cooldown is ignored and does not refresh the combo
            // timer.
            if (_attackCoroutine != null) return;
            _attackCoroutine = StartCoroutine(AttackCoroutine());

            // Restarts the reset timer on each accepted attack. For example, atkRate 0.4 and
            // timeToCombo 0.5 leave 1.0 second from the press before the counter drops to 0.
            if (_comboCoroutine != null) StopCoroutine(_comboCoroutine);
            _comboCoroutine = StartCoroutine(ComboCoroutine());
        }

        IEnumerator ComboCoroutine()
        {
            yield return _comboTimer;
            _combo = 0;
            _comboCoroutine = null;
        }

        IEnumerator AttackCoroutine()
        {
            // The counter wraps after the third hit (1, 2, 3, 1), and after a reset it starts
            // again at 1.
            _combo++;
            if (_combo > 3) _combo = 1;
            _animator.SetInteger(ComboInt, _combo);
            // GetComponentInChildren takes the first BoxCollider found, which may be one on this
            // object itself.
            _weaponCollider.enabled = true;
            yield return _damageTimer;
            _weaponCollider.enabled = false;
            yield return _weaponAttackRate;
            _attackCoroutine = null;
        }

        public override void CancelAttack()
        {
            _combo = 0;
            // Closes the damage window at once in case the swing is stopped mid-hit.
            _weaponCollider.enabled = false;

            if (_attackCoroutine != null)
            {
                StopCoroutine(_attackCoroutine);
                _attackCoroutine = null;
            }
        }

        void GenerateAttack()
        {
        }
    }
}
