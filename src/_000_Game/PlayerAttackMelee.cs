/*
 * Swings the melee weapon taken from slot 0 in a combo of up to four hits. Each accepted TryAttack
 * sweeps a sphere forward, passes the hit to the target's attack, push, spawn and blood handlers,
 * shakes the camera and raises the Combo animator value. A coroutine counts down a combo window
 * that each press refills; when it runs out, the combo resets and attacking is locked for one
 * second. WeaponSwitch copies the weapon's stats into the shared Attack.
 */
using System.Collections;
using UnityEngine;

namespace _000_Game
{
    public class PlayerAttackMelee : MonoBehaviour, IAttacker
    {
        /// <summary>
        /// Scales the window countdown; at 1 it runs in plain game seconds.
        /// </summary>
        private const float UnfilteredDelta = 1f;
        
        [SerializeField] private float attackRadius = 1f;
        [SerializeField] private float attackDistance = 1f;
        [SerializeField] private Animator meleeAnim;
        [SerializeField] private float timeToCombo = .5f;

        [SerializeField] private WeaponMeleeConfiguration meleeWeapon;

        [SerializeField] private Vector3 attackOffsetPosition;
        [SerializeField] private LayerMask attackLayer;
        [SerializeField] private WeaponMeleeAnimationSprites weaponMeleeAnimationSprites;

        private Attack _attack;
        private PlayerWeaponThrow _throw;

        /// <summary>
        /// Cleared for 0.3 s after each swing and for the lockout after a combo ends.
        /// </summary>
        private bool _canAttack = true;

        private int _combo;
        private static readonly int ComboInt = Animator.StringToHash("Combo");

        /// <summary>
        /// Time left in the combo window, refilled to timeToCombo by each press that gets past the
        /// combo cap.
        /// </summary>
        private float _tempTimeToCombo;
        private bool _blockAttack;

        private Coroutine _attackCoroutine;

        private Transform _transform;
        private GameObject _gameObject;
        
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
            // Searched from the parent, so the throw component can sit on a sibling; this object
            // needs a parent.
            _throw = transform.parent.GetComponentInChildren(typeof(PlayerWeaponThrow)) as PlayerWeaponThrow;
            _spawnables = GetComponents<ISpawnable>();
        }

        public void TryAttack()
        {
            if (meleeWeapon == null) return;
            // After the fourth swing (combo 4) presses are ignored and no longer refill the
            // window, so the combo ends timeToCombo after the last accepted press.
            if (_combo > 3) return;

            // The window is refilled before the cooldown check, so presses during the 0.3 s gap
            // still keep the combo alive.
            _tempTimeToCombo = timeToCombo;
            
            // Example: with timeToCombo 0.5 and presses every 0.35 s, combo goes 1, 2, 3, 4; a
            // press 0.2 s after a swing refills the window but deals no hit.
            if (!_canAttack) return;
            
            _canAttack = false;
            Invoke(nameof(ResetCanAttack), .3f);

            _combo++;
            meleeAnim.SetInteger(ComboInt, _combo);

            GenerateAttack();
            CameraAnimationController.I.SingleShake();

            // One coroutine serves the whole combo; later swings only refill its window.
            if (_attackCoroutine != null) return;

            _attackCoroutine = StartCoroutine(AttackCoroutine());
        }

        private void ResetCanAttack()
        {
            // Keeps the pending 0.3 s Invoke from reopening attacks during the lockout.
            if(_blockAttack) return;
            
            _canAttack = true;
        }

        private IEnumerator AttackCoroutine()
        {
            // Runs until no press has refilled the window for timeToCombo seconds.
            while (_tempTimeToCombo > 0f)
            {
                _tempTimeToCombo -= UnfilteredDelta * Time.deltaTime;
                yield return null;
            }

            // Lockout: the block flag and the cleared attack flag together stop swings for the
            // next second.
            _blockAttack = true;
            _canAttack = false;

            _combo = 0;
            meleeAnim.SetInteger(ComboInt, _combo);

            yield return new WaitForSeconds(1);

            _blockAttack = false;
            // Reopens attacking once the lockout is over, now that the block flag is cleared.
            ResetCanAttack();

            _attackCoroutine = null;
        }


        private void GenerateAttack()
        {
            // The sweep runs attackDistance along forward from the offset, ending where the gizmo
            // below draws the sphere.
            var attackPos = _transform.position + attackOffsetPosition;

            var qnt = Physics.SphereCastNonAlloc(attackPos, attackRadius, _transform.forward, _buffer, attackDistance, attackLayer);
            // A miss returns before reading the buffer, which may still hold an earlier hit.
            if(qnt <= 0) return;
            
            for (var i = 0; i < _buffer.Length; i++)
            {
                Attackables(i);
                Pushables(i);
                this.SpawnBlood(i);
                BloodOnWeapon(i);
            }
        }
        
        private void Attackables(int i)
        {
            foreach (var a in _buffer[i].transform.GetComponents<IAttackable>()) a.OnAttacked(_gameObject, _buffer[i], _transform.forward, null);
        }
        
        private void Pushables(int i)
        {
            _buffer[i].transform.GetComponent<IPushable>()?.OnHit(_buffer[0], _attack);
        }
        
        private void SpawnBlood(int i)
        {
            _spawnables[i].OnSpawned(_buffer[i], Vector3.zero);
        }
        
        private void BloodOnWeapon(int i)
        {
            // Wet only when the target has IContainBlood; any other hit passes false to both the
            // sprites and the weapon.
            var isWet = _buffer[i].transform.GetComponent<IContainBlood>() != null;
            
            weaponMeleeAnimationSprites.SetBlood(isWet);
            meleeWeapon.SetBlood(isWet);
        }

        public void WeaponSwitch()
        {
            if (!PlayerAttackController.I) return;

            // Only slot 0 is read; the melee weapon follows that slot alone.
            var iW = PlayerAttackController.I.arrWeapons[0];

            // An empty or non-melee slot 0 hides the melee sprites and lets go of the melee weapon;
            // slot 1 is never read here.
            if (iW == null || !iW.Weapon().isMelee)
            {
                meleeWeapon = null;
                weaponMeleeAnimationSprites.OnWeaponOff();
                return;
            }

            weaponMeleeAnimationSprites.OnWeaponSwitch(iW.Weapon(), iW.MeleeConfig().GetBlood());

            // Taken from slot 0 again after the sprites were switched to it.
            meleeWeapon = PlayerAttackController.I.arrWeapons[0].MeleeConfig();
            if (meleeWeapon == null) return;

            // Damage, death type and the dizzy, push-back and knock-down flags come from the
            // weapon data, and every later swing uses them.
            weaponMeleeAnimationSprites.OnWeaponPickUp();
            //ATTACK STATS
            _attack.Damage = meleeWeapon.weapon.damage;
            _attack.WeaponDeathType = meleeWeapon.weapon.enemyDeathTypeFloat;
            _attack.Dizzy = meleeWeapon.weapon.canDizzy;
            _attack.PushBack = meleeWeapon.weapon.canPushBack;
            _attack.KnockDown = meleeWeapon.weapon.canKnockDown;
        }

        public void ThrowWeapon()
        {
            // Throwing needs a held melee weapon whose data allows it; the throw gets that data
            // and the melee animator.
            if (meleeWeapon != null)
                if (meleeWeapon.weapon.canThrow)
                    _throw.Throw(meleeWeapon.weapon, meleeAnim);
        }
        
        private void OnDrawGizmos()
        {
            UnityEngine.Gizmos.color = Color.red;
            var transform1 = transform;

            var pos = transform1.position;
            var forward = transform1.forward;
            
            UnityEngine.Gizmos.DrawWireSphere(pos + attackOffsetPosition + forward * attackDistance, attackRadius);
        }
    }
}
