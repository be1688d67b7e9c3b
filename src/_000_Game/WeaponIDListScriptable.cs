/*
 * Weapon entry list asset. On each validation it copies every entry's weapon name and prefab into
 * the entry. When refresh is ticked, it sorts the list by id once and clears the flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Weapon IDs", menuName = "Weapon/Weapon ID List", order = 0)]
    public class WeaponIDListScriptable : ScriptableObject
    {
        public bool refresh;
        public List<WeaponIDConfig> weaponId;

        private void OnValidate()
        {
            if (refresh)
            {
                refresh = false;
                weaponId = weaponId.OrderBy(w => w.id).ToList();
            }

            foreach (var w in weaponId)
            {
                w.nameEditorOnly = w.weapon.name;
                w.loadPath = w.weapon.thisPrefab;
            }
        }
    }
}
