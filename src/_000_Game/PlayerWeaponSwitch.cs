/*
 * Keeps two parallel weapon lists, right hand and left hand, padded on enable to one slot per id
 * from WeaponIdManager, and shows their contents in a text field. Selecting a slot fills it if
 * empty and, with usingGangsta, may add a left-hand weapon. It then hands the slot's weapons to
 * PlayerAttackController as hand 0 and hand 1, behind a shared delay that drops switches requested
 * too soon. Pickups go into the first free slot unless the same weapon is already carried, in
 * which case a ranged duplicate may be taken as ammo.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;
namespace _000_Game {
    public class PlayerWeaponSwitch : MonoBehaviour {
        [SerializeField] 
        private TextMeshProUGUI inventory;

        [SerializeField] 
        private float switchDelayTimer = 1f;
        
        [SerializeField]
        private bool usingGangsta;

        private PlayerAttackController _playerAttackController;

        /// <summary>
        /// The index is the slot. Both lists must stay the same length, since UpdateInventory reads
        /// the left list with the right list's count.
        /// </summary>
        private List<IWeapon> _listWeapons = new List<IWeapon>();
        private List<IWeapon> _listWeaponsLeftHand = new List<IWeapon>();
        
        private Coroutine _delayCoroutine;
        private WaitForSeconds _wait;

        private int _temporaryIndex;
        
        private void Awake() {
            _playerAttackController = GetComponent<PlayerAttackController>();
            _wait = new WaitForSeconds(switchDelayTimer);
            _listWeapons = new List<IWeapon>();
            
            _listWeaponsLeftHand = new List<IWeapon>();

        }

        private void OnEnable() {
            // Pads with nulls up to the id count. The lists are never shrunk, so re-enabling only
            // adds missing slots.
            while (_listWeapons.Count < Singleton<WeaponIdManager>.Instance.IdListLenght()) {
                _listWeapons.Add(null);
            }
            
            while (_listWeaponsLeftHand.Count < Singleton<WeaponIdManager>.Instance.IdListLenght()) {
                _listWeaponsLeftHand.Add(null);
            }
        }

        private void Start() {
            // Tries to equip slot 0 as soon as the object starts.
            TemporaryWeaponOnHotkey(0);
        }

        private void OnDisable() {
        }

        /// <summary>
        /// Wraps in both directions. With 5 ids, index 4 plus 1 becomes 0, and index 0 minus 1
        /// becomes 4.
        /// </summary>
        private void TemporaryNextWeapon(int add) {
            _temporaryIndex += add;
            if (_temporaryIndex >= Singleton<WeaponIdManager>.Instance.IdListLenght()) {
                _temporaryIndex = 0;
            }

            if (_temporaryIndex < 0) {
                _temporaryIndex = Singleton<WeaponIdManager>.Instance.IdListLenght()-1;
            }
            TemporaryWeaponOnHotkey(_temporaryIndex);
        }

        private void TemporaryWeaponOnHotkey(int slot) {
            if (_listWeapons[slot] == null) {
                IWeapon w = GetWeaponConfiguration(slot);
                
                if (w == null) {
                    return;
                }
                _listWeapons[slot] = w;
            }
            else if (_listWeaponsLeftHand[slot] == null && usingGangsta) {
                IWeapon w = GetWeaponConfiguration(slot);

                // A weapon that cannot be used as the second one has its object destroyed and is
                // not stored.
                if (w != null && !w.RangedConfig().weapon.canUseGangsta) {
                    Destroy(w.RangedConfig().gameObject);
                    w = null;
                }

                if (w != null) {
                    _listWeaponsLeftHand[slot] = w;
                    // The right-hand weapon is flipped once a left-hand one joins it.
                    _listWeapons[slot].RangedConfig().FlipThisWeaponSide();
                }
            }
            SwitchWeaponSlot(slot);
        }


        private IWeapon GetWeaponConfiguration(int slot) => null;
        
        private void SwitchWeaponSlot(int slot) {
            // Requests made within switchDelayTimer of the last accepted switch are dropped, not
            // queued.
            if (_delayCoroutine != null) {
                return;
            }
            // Started by name, which Unity resolves to the SwitchDelay method on this component.
            _delayCoroutine = StartCoroutine(nameof(SwitchDelay));
            if (_listWeapons[slot] != null) {
                var wc1 = _listWeapons[slot].RangedConfig();
                wc1?.anim.gameObject.SetActive(true);
                _playerAttackController.WeaponSwitch(_listWeapons[slot], 0);
                
                // Hand 1 is cleared when this slot has no left-hand weapon, so a previous slot's
                // second weapon does not remain.
                if (_listWeaponsLeftHand[slot] == null) {
                    _playerAttackController.WeaponSwitch(null, 1);
                }
            }
            
            if (_listWeaponsLeftHand[slot] != null && usingGangsta) {
                var wc2 = _listWeaponsLeftHand[slot].RangedConfig();
                wc2?.anim.gameObject.SetActive(true);
                _playerAttackController.WeaponSwitch(_listWeaponsLeftHand[slot], 1);
            }
        }

        private IWeapon InstantiateNewWeapon(WeaponScriptable weapon) {
            if (weapon == null) {
                return null;
            }
            
            // Resources.Load uses the weapon's prefab path. A failed load logs an error and
            // returns null.
            if (!Resources.Load<Transform>(weapon.thisPrefab)) {
                Debug.LogError($"Prefab not found! Please check if there's any at the <color=green>{weapon.thisPrefab}</color> path");
                return null;
            }
            
            return null;
        }
        
        public void PickUpWeaponItem(WeaponItem_PickUp pickUp, bool shouldDestroy, bool equipOnPickUp) {
           Debug.Log($"START PlayerWeaponSwitch {pickUp.weapon.name}");
            var index = -1;
            // Takes the first slot whose weapon has neither melee nor ranged config as a free
            // slot; null slots count as free too.
            for (int i = 0; i < _listWeapons.Count; i++) {
                // search for a blank list space
                if (_listWeapons[i] == null) {
                    if (index<0) {
                        index = i;
                    }
                    continue;
                }
                if (_listWeapons[i] != null) {
                    if (_listWeapons[i].MeleeConfig() == null && _listWeapons[i].RangedConfig() == null) {
                        if (index<0) {
                            index = i;
                        }
                    }
                    else {
                        // does he have this weapon?
                        if (pickUp.weapon.isMelee) {
                            // A melee weapon already carried ends the pickup here and leaves the
                            // item untouched.
                            if (_listWeapons[i].MeleeConfig() != null && _listWeapons[i].MeleeConfig().weapon == pickUp.weapon) {
                                return;
                            }    
                        }
                        else {
                            // AddAmmoOnItemPickUp is called only for a matching ranged weapon. A
                            // false result ends the pickup with the item left in place.
                            if (_listWeapons[i].RangedConfig() != null && _listWeapons[i].RangedConfig().weapon == pickUp.weapon
                            && !_listWeapons[i].RangedConfig().AddAmmoOnItemPickUp()) {
                                return;
                            }
                        }

                        if (_listWeapons[i].RangedConfig() != null && _listWeapons[i].RangedConfig().weapon == pickUp.weapon) {
                            // Items not on the ground trigger OnWeaponPickUpFromEnemy with the
                            // weapon's blur value.
                            if (!pickUp.IsOnGround()) {
                                WeaponMeleeAnimationSprites.I.OnWeaponPickUpFromEnemy(pickUp.weapon.blur);
                                Debug.Log("Picked weapon from enemy");
                            }
                            // Reached for a ranged duplicate whose ammo was added, which
                            // ends the whole search there.
                            StartCoroutine(DestroyObj(pickUp.gameObject));
                            return;
                        }
                    }
                }
            }

            // With no free slot the pickup is ignored and the item stays.
            if (index < 0) {
                return;
            }
            
            Debug.Log($"Slots PlayerWeaponSwitch {pickUp.weapon.name}");
            // The chosen slot may be one holding a weapon with neither config; that weapon is
            // overwritten.
            _listWeapons[index] = InstantiateNewWeapon(pickUp.weapon);
            
            if (pickUp.weapon.isMelee) {
                WeaponMeleeAnimationSprites.I.OnWeaponPickUpFloor();
            }
            if (equipOnPickUp) {
                SwitchWeaponSlot(index);
            }
            
            // Destroyed immediately here, unlike the 0.1 s delay used for an ammo pickup.
            if (shouldDestroy) {
                Destroy(pickUp.gameObject);
            }
            UpdateInventory();
        }
        
        private System.Collections.IEnumerator DestroyObj(GameObject go) {
            yield return new WaitForSeconds(.1f);
            Destroy(go.gameObject);
        }
        
        /// <summary>
        /// Holds _delayCoroutine for switchDelayTimer seconds, then clears it so SwitchWeaponSlot
        /// accepts switches again.
        /// </summary>
        private System.Collections.IEnumerator SwitchDelay() {
            yield return _wait;
            _delayCoroutine = null;
        }


        /// <summary>
        /// Each slot adds its left-hand weapon, then its right-hand one, then the index. For two
        /// slots where only slot 0 holds a weapon printing as Pistol, the text is "Pistol :0 :1".
        /// </summary>
        private void UpdateInventory() {
            var s = "";
            for (var i = 0; i < _listWeapons.Count; i++) {
                if (_listWeaponsLeftHand[i] != null && _listWeaponsLeftHand[i].Weapon() != null) {
                    s += $"{_listWeaponsLeftHand[i].Weapon()}";
                }

                if (_listWeapons[i] != null && _listWeapons[i].Weapon() != null) {
                    s += $"{_listWeapons[i].Weapon()}";
                }

                s += $" :{i}";
            }

            inventory.text = s;
        }
    }
}
