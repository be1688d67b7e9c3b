/*
 * Reuses instantiated objects per prefab, grouped either by prefab Transform or by Resources path.
 * A request returns the first inactive pooled object, dropping destroyed ones on the way, and
 * instantiates only when none is free. Objects stay in their list while in use, and callers return
 * them by deactivating them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _000_Game 
{
    public class PoolManager : Singleton<PoolManager>
    {
        private Dictionary<Transform, List<GameObject>> _dic = new Dictionary<Transform, List<GameObject>>();

        private Dictionary<string, List<GameObject>> _dicString = new Dictionary<string, List<GameObject>>();

        protected override void OnAwake()
        {
            _dic = new Dictionary<Transform, List<GameObject>>();
        }

        public Transform GetInstance(Transform prefabKey)
        {
            if (!_dic.ContainsKey(prefabKey))
            {
                _dic.Add(prefabKey, new List<GameObject>());
            }
            var items = _dic[prefabKey];

            for (int i = 0; i < items.Count; i++)
            {
                // Destroyed objects test as false; stepping i back after the removal keeps the
                // next element from being skipped.
                if (!items[i])
                {
                    items.RemoveAt(i);
                    i--;
                }
                else if (!items[i].activeInHierarchy)
                {
                    // Comes back still inactive, so until the caller activates it, the next
                    // request returns this same object.
                    return items[i].transform;
                }
            }
            // New objects spawn at the manager's position with no rotation.
            var item = Instantiate(prefabKey, transform.position, Quaternion.identity);
            items.Add(item.gameObject);

            return item;
        }

        internal void FillPool(Transform prefabKey, int num)
        {
            if (!_dic.ContainsKey(prefabKey))
            {
                _dic.Add(prefabKey, new List<GameObject>());
            }
            var items = _dic[prefabKey];
            // Destroyed entries still count here, since this method does no pruning.
            if (items.Count >= num) return;
            while (items.Count < num)
            {
                var item = Instantiate(prefabKey, transform.position, Quaternion.identity);
                items.Add(item.gameObject);
            }
        }

        public Transform GetInstance(string prefabKey)
        {
            if (!_dicString.ContainsKey(prefabKey))
            {
                _dicString.Add(prefabKey, new List<GameObject>());
            }
            var items = _dicString[prefabKey];

            for (int i = 0; i < items.Count; i++)
            {
                if (!items[i])
                {
                    items.RemoveAt(i);
                    i--;
                }
                else if (!items[i].activeInHierarchy)
                {
                    return items[i].transform;
                }
            }
            // Loads the prefab from Resources on each miss; the new instance keeps the prefab's
            // own position and rotation.
            var item = Instantiate(Resources.Load<Transform>(prefabKey));

            if (item == null) return null;
            items.Add(item.gameObject);

            return item;
        }
        /// <summary>
        /// Destroys every pooled object for this prefab, active ones included, then forgets the
        /// key.
        /// </summary>
        public void RemoveFromDic (Transform prefabKey)
        {
            if (!_dic.ContainsKey(prefabKey)) return;
            foreach (var g in _dic[prefabKey])
            {
                if(g)
                    Destroy(g.gameObject);
            }
            _dic.Remove(prefabKey);
        }
    }
}
