/*
 * Holds a ranged weapon's magazine and reserve ammo, taken from its WeaponScriptable.
 * Animation-state callbacks are forwarded to the scene's PlayerAttackRanged, most of them tagged
 * with currentHand. OnValidate and Awake seed the ammo, Start finds PlayerAttackRanged, and after
 * that the forwarders start acting. FlipThisWeaponSide mirrors chosen transforms for the other
 * hand.
 */
using UnityEngine;

namespace _000_Game
{
    public class WeaponRangedConfiguration : MonoBehaviour, IWeapon
    {
        /// <summary>
        /// These defaults are overwritten from weapon.magSize and weapon.magHolder in OnValidate
        /// and Awake.
        /// </summary>
        public                   int                mag       = 7,
                                     totalAmmo = 30;
        public                   WeaponScriptable   weapon;
        public ParticleSystem              muzzleFlare;
        public ParticleSystem              bulletShell;
        [HideInInspector] public Animator   anim;
        [SerializeField] private Transform[] objectsToFlip;
        /// <summary>
        /// Passed along with most forwarded calls. It starts at 0 unless set in the inspector, and
        /// FlipThisWeaponSide sets it to 1.
        /// </summary>
        public                   int         currentHand;
        private PlayerAttackRanged _playerAttackRanged;

        private void OnValidate()
        {
            // Only edits made outside play mode are applied.
            if (Application.isPlaying) return;
            // An empty array, but not a null one, becomes one entry holding this object's own
            // transform, so by default a flip mirrors the weapon itself.
            if (objectsToFlip != null && objectsToFlip.Length == 0)
            {
                objectsToFlip    = new Transform[1];
                objectsToFlip[0] = transform;
            }

            mag       = weapon.magSize;
            totalAmmo = weapon.magHolder;
        }

        private void Awake()
        {
            // Every new instance starts with a full magazine and reserve, whatever the inspector
            // shows.
            mag       = weapon.magSize;
            totalAmmo = weapon.magHolder;
            anim      = GetComponent<Animator>();
        }

        private void Start()
        {
            // Runs after every Awake in the scene. If no PlayerAttackRanged is active, the
            // reference stays null and the forwarders do nothing.
            _playerAttackRanged = FindObjectOfType<PlayerAttackRanged>();
        }

        /// <summary>
        /// Each forwarder below returns without doing anything until Start has found the PlayerAttackRanged.
        /// </summary>
        public void RefillAllAmmo()
        {
            if (!_playerAttackRanged) return;
            _playerAttackRanged.RefillAllAmmo(currentHand);
        }

        public bool AddAmmoOnItemPickUp()
        {
            // At or above MaxAmmo, returns false and changes nothing.
            if (totalAmmo >= weapon.MaxAmmo) return false;
            
            totalAmmo += weapon.itemAddedAmmo;
            // Example: MaxAmmo 60, totalAmmo 55, itemAddedAmmo 10 gives 65, which is cut to 60,
            // and the method returns true.
            if (totalAmmo > weapon.MaxAmmo)
                totalAmmo = weapon.MaxAmmo;
            // The ammo changes even without PlayerAttackRanged; only the GUI refresh needs it.
            if (_playerAttackRanged)
                _playerAttackRanged.TemporaryUpdateGUI();
            return true;
        }

        public void ShotgunAddAmmo()
        {
            if (!_playerAttackRanged) return;
            // The only forwarder called without currentHand.
            _playerAttackRanged.ShotgunAddAmmo();
        }

        public void ReloadEnd()
        {
            if (!_playerAttackRanged) return;
            _playerAttackRanged.ReloadEnd(currentHand);
        }

        public void ReloadStart()
        {
            if (!_playerAttackRanged) return;
            _playerAttackRanged.ReloadStart(currentHand);
        }

        public void OnWeaponAnimationEndShooting()
        {
            if (!_playerAttackRanged) return;
            _playerAttackRanged.OnWeaponAnimationEndShooting(currentHand);
        }

        public void ResetAnimationParameters()
        {
            if (!_playerAttackRanged) return;
            _playerAttackRanged.ResetAnimationParameters(currentHand);
        }

        public void FlipThisWeaponSide()
        {
            // Negating local x position and x scale mirrors each object across its parent's x
            // axis. Example: position (0.3, 0.1, 0) becomes (-0.3, 0.1, 0) and scale (1, 1, 1)
            // becomes (-1, 1, 1).
            for (var i = 0; i < objectsToFlip.Length; i++)
            {
                Transform temp = objectsToFlip[i];
                Vector3   pos  = temp.localPosition;
                pos          = new Vector3(pos.x                * -1, pos.y, pos.z);
                temp.localPosition = pos;
                Vector3 scale = temp.localScale;
                scale        = new Vector3(scale.x             * -1, scale.y, scale.z);
                temp.localScale = scale;
            }

            // Set to 1 on every call. A second call mirrors the objects back but leaves it at 1.
            currentHand = 1;
        }

        public void SetAimViewValues(float aimValue)
        {
            if (!_playerAttackRanged) return;
            _playerAttackRanged.SetAimViewValues(aimValue);
        }

        public WeaponScriptable     Weapon()            => weapon;
        public GameObject           ThisGameObject()    => gameObject;
        /// <summary>
        /// The reverse of the melee class: RangedConfig returns this and MeleeConfig returns null.
        /// </summary>
        public WeaponRangedConfiguration RangedConfig() => this;
        public WeaponMeleeConfiguration  MeleeConfig()  => null;
    }
}
