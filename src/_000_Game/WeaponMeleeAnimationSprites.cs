/*
 * Drives the melee weapon view's sprites and animator. OnWeaponSwitch stores the weapon asset and
 * blood flag, sets the animator speed and the Hands and Fingers blend floats, and shows the first
 * idle frame. The methods marked as animation events then swap the sprite for idle, hit, blur or
 * special-hit frames. They pick blood variants only when both the asset and this instance have
 * blood enabled. Other public methods fire pick-up and weapon-off triggers, and a static field
 * exposes the most recently awakened instance.
 */
using UnityEngine;

namespace _000_Game
{
    public class WeaponMeleeAnimationSprites : MonoBehaviour
    {
        static readonly int PickUpTrigger         = Animator.StringToHash("PickUp");
        static readonly int WeaponOffTrigger      = Animator.StringToHash("WeaponOff");
        static readonly int PickUpFloorTrigger      = Animator.StringToHash("PickUpFloor");
        static readonly int PickUpFromEnemyTrigger = Animator.StringToHash("PickUpFromEnemy");
        static readonly int HandsFloat         = Animator.StringToHash("Hands");
        static readonly int FingersFloat         = Animator.StringToHash("Fingers");

        public bool refresh;
        /// <summary>
        /// Assigned in Awake; with several instances, the last one to awake wins.
        /// </summary>
        public static WeaponMeleeAnimationSprites I;

        [SerializeField] private bool hasBlood;
        [SerializeField] private WeaponScriptable weapon;
        [SerializeField] private SpriteRenderer sprite;
        [SerializeField] private SpriteRenderer throwRenderer;
        [SerializeField] private SpriteRenderer pickUpFromEnemyRenderer;

        private WeaponMeleeConfiguration _meleeConfig;
        private Animator _animator;
		private void OnValidate()
		{
            // Inspector hook: ticking refresh reapplies the serialized weapon without blood, then
            // unticks itself.
            if (refresh)
            {
                refresh = false;
                // Fetched here as well, because OnValidate can run in the editor before Awake has.
                if (_animator == null)
                {
                    _animator = GetComponent(typeof(Animator)) as Animator;
                }
                OnWeaponSwitch(weapon, false);
            }
		}
		private void Awake()
		{
            I = this;
            _animator = GetComponent(typeof(Animator)) as Animator;
		}
        public void OnWeaponSwitch(WeaponScriptable w, bool blood)
        {
            // Stored before the checks, so a non-melee weapon still becomes the source for later
            // animation events while the other settings keep their old values.
            weapon = w;
            if (weapon == null)
            {
                return;
            }
            if (!weapon.isMelee)
            {
                return;
            }
            hasBlood = blood;
            _animator.speed = weapon.animationSpeed;
            // idle must hold at least one sprite; the throw renderer starts with the same frame.
            sprite.sprite = weapon.idle[0];
            throwRenderer.sprite = sprite.sprite;

            // Hands is 1 for two-handed weapons, while Fingers is inverted: 0 when useFingers is
            // true.
            _animator.SetFloat(HandsFloat, w.isTwoHands ? 1 : 0);
            _animator.SetFloat(FingersFloat, w.useFingers ? 0 : 1);
        }

        public void OnWeaponOff()
        {
            // Skips the trigger while layer 0 is already in the Disabled state, so no trigger is
            // left pending.
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Disabled"))
            {
                return;
            }
            _animator.SetTrigger(WeaponOffTrigger);
        }
        public void OnWeaponPickUp()
        {
            _animator.SetTrigger(PickUpTrigger);
        }
        public void OnWeaponPickUpFromEnemy(Sprite s)
        {
            // The sprite is set before the trigger, so the pick-up animation shows it from its
            // start.
            pickUpFromEnemyRenderer.sprite = s;
            _animator.SetTrigger(PickUpFromEnemyTrigger);
        }
        public void OnWeaponPickUpFloor()
        {
            _animator.SetTrigger(PickUpFloorTrigger);
        }

        public void SetBlood(bool b)
        {
            hasBlood = b;
        }
        public void MeleeState(bool b)
        {
            // Toggles the whole GameObject; while it is inactive, none of the animation events
            // run.
            gameObject.SetActive(b);
        }

        //// ANIMATION EVENT
        public void OnAnimSetIdle(int index)
        {
            if (weapon == null)
            {
                return;
            }
            // Only idle is checked for emptiness; index comes from the event and must be valid for
            // idle, or for idleBlood when blood applies.
            if (weapon.idle.Length == 0)
            {
                return;
            }
            // Blood frames need both flags: an asset with hasBlood true but an instance flag of
            // false uses idle[index].
            SetSprite(weapon.hasBlood && hasBlood ? weapon.idleBlood[index] :  weapon.idle[index] );
        }
        //// ANIMATION EVENT
        void OnAnimSetHit()
        {
            if (weapon == null)
            {
                return;
            }
            SetSprite(weapon.hasBlood && hasBlood ? weapon.hitBlood : weapon.hit);
        }
        //// ANIMATION EVENT
        void OnAnimSetBlur()
        {
            if (weapon == null)
            {
                return;
            }
            SetSprite(weapon.hasBlood && hasBlood ? weapon.blurBlood : weapon.blur);
        }
        //// ANIMATION EVENT
        void OnAnimSetSpecialHit()
        {
            if (weapon == null)
            {
                return;
            }
            SetSprite(weapon.hasBlood && hasBlood ? weapon.specialHitBlood : weapon.specialHit);
        }
        void SetSprite(Sprite s)
        {
            sprite.sprite = s;
        }
        // ANIMATION EVENT
        void OnAnimSetPickUpRotation()
        {
        }
    }
}
