/*
 * Looks up weapon data and Resources load paths by numeric id in one serialized list, using a
 * linear search.
 */
using UnityEngine;

namespace _000_Game
{
    public class WeaponIdManager : Singleton<WeaponIdManager>
    {
        [SerializeField] private WeaponIDListScriptable idList;

        /// <summary>
        /// The first entry with a matching id wins; an unknown id returns null.
        /// </summary>
        public WeaponScriptable GetWeaponScriptable(int id)
        {
            for (int i = 0; i < idList.weaponId.Count; i++)
            {
                if (id == idList.weaponId[i].id)
                    return idList.weaponId[i].weapon;
            }
            return null;
        }
        
        public string WeaponResourcesLoadPath(int id)
        {
            for (int i = 0; i < idList.weaponId.Count; i++)
            {
                if (id == idList.weaponId[i].id)
                    return idList.weaponId[i].loadPath;
            }
            return null;
        }
        
        /// <summary>
        /// Counts entries, not ids, so it says nothing about which ids are in use.
        /// </summary>
        public int IdListLenght()
        {
            return idList.weaponId.Count;
        }
    }
}
