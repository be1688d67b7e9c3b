/*
 * Fires the ranged weapons in slots 0 and 1, each with its own configuration, fire-rate wait,
 * button flag and coroutine. TryAttack starts a coroutine that fires once and then, for hold-fire
 * weapons, keeps firing at the weapon's rate while the animator reports attacking and the button
 * stays down. Each shot spawns pooled projectiles, spends one round and, on an empty magazine,
 * asks for a reload. Reload only sets animator values; ShotgunAddAmmo, marked as an animation
 * event, and RefillAllAmmo move rounds from reserve into the magazine. A slot can fire only after
 * WeaponSwitch has filled its configuration and wait.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace _000_Game
{
    public class PlayerAttackRanged : MonoBehaviour
    {
        private WeaponRangedConfiguration[] _ranged = new WeaponRangedConfiguration[2];

        /// <summary>
        /// Set by TryAttack, cleared by AttackMouseUp and read by the hold-fire loop.
        /// </summary>
        private bool[] _arrIsMouseDown = new bool[2];
        
        [SerializeField] private bool holdADS = true;

        //ATTACK
        private Attack _attack;
        [SerializeField] private Transform bulletSpawnPosition;
        
        private Coroutine _attackCoroutine;
        private Coroutine _attackCoroutineLeftHand;

        /// <summary>
        /// One wait per slot, rebuilt by WeaponSwitch from that weapon's atkRate.
        /// </summary>
        private WaitForSeconds[] _weaponAttackRate = new WaitForSeconds[2];

        //ANIMATION
        private static readonly int IsReloadingBool = Animator.StringToHash("IsReloading");
        private static readonly int IsAttackingBool = Animator.StringToHash("IsAttacking");
        private static readonly int IsAimViewingBool = Animator.StringToHash("IsAimViewing");
        private static readonly int AttackTrigger = Animator.StringToHash("Attack");
        private static readonly int ReloadTrigger = Animator.StringToHash("Reload");
        private static readonly int PickUpTrigger = Animator.StringToHash("PickUp");
        private static readonly int AimViewTrigger = Animator.StringToHash("AimView");
        private static readonly int QntBulletsInt = Animator.StringToHash("QntBullets");
        private static readonly int AimFloat = Animator.StringToHash("Aim");

        //EFFECTS
        [SerializeField] private SetLight lightFlare;

        //GUI
        [SerializeField] private TextMeshProUGUI magText;


        private void Awake()
        {
            _attack = Attack.NewAttack();
            
            // The arrays are replaced only when shorter than two.
            if (_weaponAttackRate.Length < 2) _weaponAttackRate = new WaitForSeconds[2];
            if (_ranged.Length < 2) _ranged = new WeaponRangedConfiguration[2];
        }

        public void ViewAim()
        {
            // In hold mode the aim flag follows the button, set on press and cleared in ViewAimUp;
            // otherwise each press toggles it and release does nothing.
            if (holdADS)
            {
                _ranged[0].anim.SetBool(IsAimViewingBool, true);
            }
            else
            {
                _ranged[0].anim.SetBool(IsAimViewingBool, !_ranged[0].anim.GetBool(IsAimViewingBool));
            }
            _ranged[0].anim.SetTrigger(AimViewTrigger);
        }
        public void ViewAimUp()
        {
            if (!holdADS) return;
            
            _ranged[0].anim.SetBool(IsAimViewingBool, false);
            _ranged[0].anim.SetTrigger(AimViewTrigger);
        }

        /// <summary>
        /// Only slot 0's animator gets the aim value.
        /// </summary>
        public void SetAimViewValues(float aimValue)
        {
            _ranged[0].anim.SetFloat(AimFloat, aimValue);
        }

        public void TryAttack(int index)
        {
            // The press is recorded before any check, so a release later matches it even when no
            // shot fires.
            _arrIsMouseDown[index] = true;
            
            if (!_ranged[index]) return;

            var animatorRanged = _ranged[index].anim;
            // A shot needs the animator not already attacking, layer 0 in the Idle state, a round
            // in the magazine and no running coroutine for this slot.
            if (animatorRanged.GetBool(IsAttackingBool)) return;
            if (!animatorRanged.GetCurrentAnimatorStateInfo(0).IsName("Idle")) return;
            if (_ranged[index].mag <= 0) return;
            
            // Separate handles let the two slots fire on their own schedules.
            if (index == 0 ? _attackCoroutine != null : _attackCoroutineLeftHand != null) return;

            if (index == 0) _attackCoroutine = StartCoroutine(SingleAttack(index));
            else _attackCoroutineLeftHand = StartCoroutine(SingleAttack(index));

            animatorRanged.SetTrigger(AttackTrigger);
            animatorRanged.SetBool(IsAttackingBool, true);

            // Hold-fire weapons shake continuously until SingleAttack ends or the magazine
            // empties; others shake once.
            if (_ranged[index].weapon.canHoldFire)
                CameraAnimationController.I.StartShaking();
            else
                CameraAnimationController.I.SingleShake();
        }

        public void AttackMouseUp(int index)
        {
            _arrIsMouseDown[index] = false;
            
            if (!_ranged[index]) return;
            
            // Only hold-fire weapons clear IsAttacking on release; single-shot weapons wait for
            // OnWeaponAnimationEndShooting.
            if (_ranged[index].weapon.canHoldFire)
                _ranged[index].anim.SetBool(IsAttackingBool, false);
        }

        //Animation event
        public void OnWeaponAnimationEndShooting(int index)
        {
            if (!_ranged[index]) return;

            var animatorRanged = _ranged[index].anim;
            animatorRanged.SetBool(IsAttackingBool, false);
        }


        private IEnumerator SingleAttack(int index)
        {
            GenerateAttack(index);

            // The first wait happens even for a single shot, so the handle stays set one fire
            // interval: with atkRate 0.2 the slot accepts its next TryAttack 0.2 s later at the
            // earliest.
            yield return _weaponAttackRate[index];

            while (_ranged[index].weapon.canHoldFire && _ranged[index].anim.GetBool(IsAttackingBool) && _arrIsMouseDown[index])
            {
                // With an empty magazine the loop keeps waiting without firing until the button is
                // released or IsAttacking is cleared.
                if (_ranged[index].mag > 0)
                {
                    CameraAnimationController.I.CheckIfIsShaking();

                    GenerateAttack(index);
                }

                yield return _weaponAttackRate[index];
            }

            // Reached by every weapon when its coroutine ends, including single-shot ones.
            CameraAnimationController.I.StopShaking();

            if (index == 0)
                _attackCoroutine = null;
            else
                _attackCoroutineLeftHand = null;
        }


        private void GenerateAttack(int index)
        {
            // Each projectile spawns separately, but only one round is spent: eight pellets per
            // shot cost one round.
            for (var i = 0; i < _ranged[index].weapon.projectilesPerShot; i++)
            {
                BulletSpawn(index);
            }

            // Infinite ammo returns before the round is spent, so no event, reload or text update
            // follows.
            if (_ranged[index].weapon.infiniteAmmo)
                return;

            _ranged[index].mag--;


            EventManager.TriggerEvent("OnUpdateMag");


            // On an empty magazine shaking stops and Reload runs, which checks both slots.
            if (_ranged[index].mag <= 0)
            {
                CameraAnimationController.I.StopShaking();
                Reload();
            }

            TemporaryUpdateGUI();
        }


        private void BulletSpawn(int index)
        {
            if (_ranged[index].weapon.bulletPrefab)
            {
                // Both slots spawn from the same point.
                var _bullet = Singleton<PoolManager>.Instance.GetInstance(_ranged[index].weapon.bulletPrefab);
                _bullet.position = bulletSpawnPosition.position;
                _bullet.rotation = bulletSpawnPosition.rotation;
                
                var xRandomSpread = Random.Range(-_ranged[index].weapon.xSpread, _ranged[index].weapon.xSpread);
                var yRandomSpread = Random.Range(-_ranged[index].weapon.ySpread, _ranged[index].weapon.ySpread);
                var spread = new Vector3(xRandomSpread, yRandomSpread, 0);

                // Transform.Rotate takes Euler angles in degrees about local axes: an xSpread of 3
                // tilts each projectile by a random pitch between -3 and 3 degrees, and ySpread
                // sets yaw the same way.
                _bullet.Rotate(spread);
                
                _bullet.GetComponent<ProjectileMovement>().Init();
                
                // The one Attack object gets this slot's damage and death type before going to the
                // projectile.
                _attack.Damage = _ranged[index].weapon.damage;
                _attack.WeaponDeathType = _ranged[index].weapon.enemyDeathTypeFloat;
                
                _bullet.GetComponent<DamageDealer>().SetAttack(_attack);
            }
            
            // Shell and flare effects play even when the weapon has no bullet prefab.
            if (_ranged[index].bulletShell)
                _ranged[index].bulletShell.Play();

            if (_ranged[index].muzzleFlare)
                _ranged[index].muzzleFlare.Play();

            ShowMuzzleLightLight();
        }

        private void ShowMuzzleLightLight()
        {
            // The muzzle light flashes only when the game allows screen blinking.
            if(!MadMulletCopTM.instance.IsScreenBlinkAllowed()) return;

            if (lightFlare)
                lightFlare.SetLightOn();
        }


        public void WeaponSwitch(int handIndex)
        {
            if (!PlayerAttackController.I) return;
            // A melee weapon leaves this slot's ranged config and wait as they were; the slot must
            // not be empty.
            if (PlayerAttackController.I.arrWeapons[handIndex].Weapon().isMelee) return;

            _ranged[handIndex] = PlayerAttackController.I.arrWeapons[handIndex].RangedConfig();
            _weaponAttackRate[handIndex] = new WaitForSeconds(_ranged[handIndex].weapon.atkRate);
        }


        public void Reload()
        {
            // Both slots are checked on every reload request.
            for (var i = 0; i < 2; i++)
            {
                if (!_ranged[i]) continue;

                // A hand that cannot reload is skipped; the other hand may still reload.
                if (_ranged[i].totalAmmo <= 0 || _ranged[i].mag >= _ranged[i].weapon.magSize ||
                    _ranged[i].weapon.isMelee) continue;

                var animator = _ranged[i].anim;
                animator.SetTrigger(ReloadTrigger);
                // QntBullets gets the number of rounds missing: magSize 6 with mag 2 gives 4.
                animator.SetInteger(QntBulletsInt, _ranged[i].weapon.magSize - _ranged[i].mag);
            }
        }


        public void RefillAllAmmo(int index)
        {
            // Example: magSize 30, mag 10, reserve 50 gives a full magazine and reserve 30; with
            // reserve 15 the magazine ends at 25 and the reserve at 0.
            var neededAmmo = _ranged[index].weapon.magSize - _ranged[index].mag;

            if (_ranged[index].totalAmmo > neededAmmo)
            {
                _ranged[index].totalAmmo -= neededAmmo;
                _ranged[index].mag = _ranged[index].weapon.magSize;
            }
            else
            {
                _ranged[index].mag += _ranged[index].totalAmmo;
                _ranged[index].totalAmmo = 0;
            }

            EventManager.TriggerEvent("OnUpdateMag");

            TemporaryUpdateGUI();
        }

        //Animation event
        public void ShotgunAddAmmo()
        {
            Debug.Log("Shotgun add ammo");
            // Adds one round per call to slot 0 only; when the reserve is empty it ends the
            // reloading state instead.
            if (_ranged[0].totalAmmo > 0)
            {
                _ranged[0].totalAmmo--;
                _ranged[0].mag++;

                EventManager.TriggerEvent("OnUpdateMag");
            }
            else
            {
                _ranged[0].anim.SetBool(IsReloadingBool, false);
            }

            TemporaryUpdateGUI();

            // Afterwards QntBullets is the count still missing: magSize 6 with mag 5 gives 1.
            _ranged[0].anim.SetInteger(QntBulletsInt, _ranged[0].weapon.magSize - _ranged[0].mag);
        }

        /// <summary>
        /// ReloadEnd and ReloadStart only set the IsReloading bool for a slot; no ammo moves here.
        /// </summary>
        public void ReloadEnd(int index)
        {
            Debug.Log("Reload ended");
            _ranged[index].anim.SetBool(IsReloadingBool, false);
        }

        public void ReloadStart(int index)
        {
            Debug.Log("Reload started");
            _ranged[index].anim.SetBool(IsReloadingBool, true);
        }

        /// <summary>
        /// Clears any AimView or PickUp trigger still pending so it cannot fire in a later state.
        /// </summary>
        public void ResetAnimationParameters(int index)
        {
            if (!_ranged[index]) return;
            
            var animator = _ranged[index].anim;
            animator.ResetTrigger(AimViewTrigger);
            animator.ResetTrigger(PickUpTrigger);
        }

        /// <summary>
        /// Shows only the right hand's ammo as mag/reserve; without a right-hand gun it shows
        /// nothing.
        /// </summary>
        public void TemporaryUpdateGUI()
        {
            if (magText == null || !_ranged[0]) return;
            
            var infiniteAmmo = _ranged[0].weapon.infiniteAmmo;
            // Example: mag 7 with reserve 21 shows 7/21.
            magText.text = infiniteAmmo ? "∞/∞" : $"{_ranged[0].mag}/{_ranged[0].totalAmmo}";
        }
    }
}
