/*
 * Routes mouse buttons each frame to the melee or ranged attack component, depending on whether
 * the weapon in the matching slot is melee. Slots 0 and 1 are the two hands. WeaponSwitch is how a
 * weapon enters a slot: it plays WeaponOff on the old weapon's animators and PickUp on the new
 * one's, tells both attack components to read the slots again, and raises OnWeaponChange. Those
 * components read the slots through the static I.
 */
using UnityEngine;

namespace _000_Game
{
    public class PlayerAttackController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it points to the most recently woken instance.
        /// </summary>
        public static PlayerAttackController I;
        
        public IWeapon[] arrWeapons = new IWeapon[2];

        private bool[] _arrIsMouseDown = new bool[2];

        private static readonly int IsRightHandBool = Animator.StringToHash("IsRightHand");
        private static readonly int PickUpTrigger = Animator.StringToHash("PickUp");
        private static readonly int WeaponOffTrigger = Animator.StringToHash("WeaponOff");
        private static readonly int GangstaFloat = Animator.StringToHash("Gangsta");

        private PlayerAttackMelee _melee;
        private PlayerAttackRanged _ranged;
        
        
        private void Awake()
        {
            I = this;
            // Replaced in Awake, so slots start empty whatever was set before.
            arrWeapons = new IWeapon[2];

            _melee = GetComponentInChildren(typeof(PlayerAttackMelee)) as PlayerAttackMelee;
            _ranged = GetComponentInChildren(typeof(PlayerAttackRanged)) as PlayerAttackRanged;
        }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        private void Update()
        {
            // Mouse button 0 is slot 0, button 1 slot 1.
            for (var i = 0; i < arrWeapons.Length; i++)
            {
                if (Input.GetMouseButtonDown(i)) Attack(i);
                if (Input.GetMouseButtonUp(i)) AttackMouseUp(i);
            }
        }

        /// <summary>
        /// Aiming applies only with a ranged weapon in slot 0 and slot 1 empty.
        /// </summary>
        private void ViewAim()
        {
            if (arrWeapons[0] == null || arrWeapons[1] != null) return;
            
            if (arrWeapons[0].Weapon().isMelee) return;
            _ranged.ViewAim();
        }

        private void ViewAimUp()
        {
            if (arrWeapons[0] == null || arrWeapons[1] != null) return;
            
            if (arrWeapons[0].Weapon().isMelee) return;
            _ranged.ViewAimUp();
        }

        private void Attack(int index)
        {
            // The right button first asks the melee component to throw, before slot 1 is checked;
            // that component only takes its weapon from slot 0.
            if (index == 1)
            {
                _melee.ThrowWeapon();
            }

            if (arrWeapons[index] == null) return;

            // The melee path ignores the index; the ranged path uses it to choose the hand.
            if (arrWeapons[index].Weapon().isMelee) _melee.TryAttack();
            else _ranged.TryAttack(index);
        }


        public void AttackMouseUp(int index)
        {
            _arrIsMouseDown[index] = false;
            
            if (arrWeapons[index] == null) return;
            
            if (!arrWeapons[index].Weapon().isMelee) _ranged.AttackMouseUp(index);
        }


        public void WeaponSwitch(IWeapon config, int handIndex)
        {
            if (arrWeapons == null) return;

            if (arrWeapons[handIndex] != null)
            {
                // Equipping the same instance again does nothing, so no WeaponOff or PickUp
                // trigger plays.
                if (ReferenceEquals(arrWeapons[handIndex], config)) return;

                // Each config and animator is checked by Unity's null test before the old weapon's
                // animator gets WeaponOff.
                if (arrWeapons[handIndex].RangedConfig() && arrWeapons[handIndex].RangedConfig().anim)
                    arrWeapons[handIndex].RangedConfig().anim.SetTrigger(WeaponOffTrigger);

                if (arrWeapons[handIndex].MeleeConfig() && arrWeapons[handIndex].MeleeConfig().anim)
                    arrWeapons[handIndex].MeleeConfig().anim.SetTrigger(WeaponOffTrigger);
            }

            arrWeapons[handIndex] = config;

            // Clearing a slot returns here, so neither attack component is told and OnWeaponChange
            // is not raised.
            if (arrWeapons[handIndex] == null) return;

            // With both hands full, Gangsta is set to 1 on both animators; both weapons must then
            // have ranged configs.
            if (arrWeapons[0] != null && arrWeapons[1] != null)
            {
                arrWeapons[0].RangedConfig().anim.SetFloat(GangstaFloat, 1f);
                arrWeapons[1].RangedConfig().anim.SetFloat(GangstaFloat, 1f);
            }

            arrWeapons[handIndex].RangedConfig()?.anim.SetTrigger(PickUpTrigger);
            
            // IsRightHand is true for slot 1 and false for slot 0, and a ranged weapon arriving
            // with an empty magazine starts reloading at once.
            if (!arrWeapons[handIndex].Weapon().isMelee)
            {
                arrWeapons[handIndex].RangedConfig().anim.SetBool(IsRightHandBool, handIndex != 0);
                if (arrWeapons[handIndex].RangedConfig().mag <= 0) Reload();
            }

            _melee.WeaponSwitch();
            _ranged.WeaponSwitch(handIndex);

            EventManager.TriggerEvent("OnWeaponChange");
        }


        /// <summary>
        /// Only slot 0 counts as the current weapon.
        /// </summary>
        public IWeapon GetCurrentIWeapon()
        {
            return arrWeapons[0];
        }

        private void Reload()
        {
            _ranged.Reload();
        }

        public void TemporaryUpdateGUI() => _ranged.TemporaryUpdateGUI();
    }
}
