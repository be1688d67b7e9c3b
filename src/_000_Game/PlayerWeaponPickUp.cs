using UnityEngine;
namespace _000_Game {
    [RequireComponent(typeof(PlayerWeaponSwitch))]
    public class PlayerWeaponPickUp : MonoBehaviour {
        public static PlayerWeaponPickUp I;

        [SerializeField]
        private bool equipOnPickUp;
        
        private PlayerWeaponSwitch _playerWeaponSwitch;

        private void Awake() {
            I = this;
            _playerWeaponSwitch = GetComponent<PlayerWeaponSwitch>();
        }

        /// <summary>
        /// shouldDestroy is handed on unchanged; equipOnPickUp comes from this component's
        /// inspector setting.
        /// </summary>
        public void OnPickUp(WeaponItem_PickUp weapon, bool shouldDestroy) {
            _playerWeaponSwitch.PickUpWeaponItem(weapon, shouldDestroy, equipOnPickUp);
        }
    }
}
