/*
 * Shows the current weapon's name, sprite and ammo on the HUD and creates inventory slot objects.
 * It reacts to OnWeaponChange, OnAddNewSlot, OnRemoveSlot and OnUpdateMag events while enabled. A
 * weapon change reads the weapon from PlayerAttackController and stores it, and later magazine
 * updates read that stored weapon's ranged config. Melee and infinite-ammo weapons show a fixed
 * infinite sprite instead of a shell gauge.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _000_Game
{
    public class PlayerWeaponHud : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI name;
        [SerializeField] private TextMeshProUGUI mag;
        [SerializeField] private Image sprite;
        
        [Header("Ammo")]
        [SerializeField] private Image hudAmmoInactive;
        [SerializeField] private Image hudAmmoActive;
        [SerializeField] private Sprite hudAmmoInfiniteSprite;
        
        [Header("Inventory")]
        [SerializeField] private List<GameObject> listWeaponInventory;
        [SerializeField] private Transform slotsHolder;
        [SerializeField] private Transform weaponSlotPrefab;
        
        
        //WEAPON WHEEL
        [SerializeField] private Vector2 radialMenuPos;
        private bool _isMelee;
        private IWeapon _currentWeapon;
        
        
      #region Metodos
      
        private void OnEnable()
        {
            EventManager.StartListening("OnWeaponChange", SetNewWeapon);
            EventManager.StartListening("OnAddNewSlot", AddNewSlot);
            EventManager.StartListening("OnRemoveSlot", RemoveSlot);
            EventManager.StartListening("OnUpdateMag", UpdateMag);
            
            // The child count is read once before the loop. Destroy takes effect only at the end
            // of the frame, so child indexes stay stable while every existing slot is removed.
            for (int i = slotsHolder.childCount, j = 0; j < i; j++)
            {
                Destroy(slotsHolder.GetChild(j).gameObject);
            }
        }
        
        private void OnDisable()
        {
            EventManager.StopListening("OnWeaponChange", SetNewWeapon);
            EventManager.StopListening("OnAddNewSlot", AddNewSlot);
            EventManager.StopListening("OnRemoveSlot", RemoveSlot);
            EventManager.StopListening("OnUpdateMag", UpdateMag);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.B))
            {
                Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
            }

            Input.GetKeyDown(KeyCode.N);
        }

        public void SetNewWeapon()
        {
            _currentWeapon = PlayerAttackController.I.GetCurrentIWeapon();
            WeaponScriptable weapon = _currentWeapon.Weapon();
            
            _isMelee = weapon.isMelee;
            sprite.sprite = weapon.hudSprite;
            name.text = weapon.hudName;

            mag.enabled = !_isMelee || !weapon.infiniteAmmo;
            
            // A weapon with no active shell sprite is handled like infinite ammo. In these cases
            // UpdateMag is not run, so the counter text keeps whatever it showed before.
            if (weapon.isMelee || weapon.infiniteAmmo || weapon.hudShellsActive == null)
            {
                hudAmmoInactive.sprite = hudAmmoInfiniteSprite;
                hudAmmoActive.sprite = hudAmmoInfiniteSprite;
                return;
            }
            
            hudAmmoInactive.sprite = weapon.hudShellsInactive;
            hudAmmoActive.sprite = weapon.hudShellsActive;
            
            UpdateMag();
        }

        private void AddNewSlot()
        {
            // With worldPositionStays false, the prefab keeps its local layout under the slot
            // holder.
            Instantiate(weaponSlotPrefab, slotsHolder, false);
        }
        
        private void RemoveSlot()
        {
            
        }

        private void UpdateMag()
        {
            // Skips melee weapons, a missing weapon and weapons with no ranged config.
            if (_isMelee || _currentWeapon?.RangedConfig() == null) return;
            
            int mag = _currentWeapon.RangedConfig().mag;
            int total = _currentWeapon.RangedConfig().totalAmmo;
            
            this.mag.text = $"{mag}/{total}";
            // The float cast avoids integer division: 6 rounds in a 12-round magazine fills half
            // the bar, where int division would give 0.
            hudAmmoActive.fillAmount = mag / (float) _currentWeapon.Weapon().magSize;
        }

      #endregion
    }
}
