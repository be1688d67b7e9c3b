/*
 * Keeps one PanPool per prefab and serves pooled instances through one static instance. The first
 * GetObject call for a prefab gets a pool index from GetPoolListIndex and stores it on the prefab
 * through InitPoolable. That call also creates a hidden holder object for the pool's idle items.
 * Indices match positions in the pools list, because both grow by one for each new prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanPoolManager : MonoBehaviour {
    int poolCount;
    List<PanPool> pools = new List<PanPool>();
    Dictionary<int, int> instanceIdToPoolId = new Dictionary<int, int>();
    public PanPoolable[] bakeAtBoot;
    public static PanPoolManager instance;
    void Awake() {
        // A second manager disables its own GameObject and leaves the first one as instance.
        if (instance) {
            gameObject.SetActive(false);
        } else {
            instance = this;
            for (int i = 0, length = bakeAtBoot.Length; i < length; i++) {
                PanPoolable obj = bakeAtBoot[i];
                if (obj) {
                    var item = GetObject(obj);
                    item.gameObject.SetActive(false);
                    // Each prefab in bakeAtBoot yields one instance here plus 256 more made
                    // through its pool.
                    pools[item.GetListIndex()].PopulateList(256);
                }
            }
        }
    }
    public static PanPoolable GetObj(PanPoolable prefab) {
        return instance.GetObject(prefab);
    }
    public PanPoolable GetObject(PanPoolable prefab) {
        int index = prefab.GetListIndex();

        // if first time creating the prefab
        if (index == -1) {
            // The index is stored on the prefab object itself, which is how later calls skip this
            // branch.
            prefab.InitPoolable(GetPoolListIndex(prefab));
            GameObject go = new GameObject("_" + prefab.name);
            go.transform.parent = transform;
            // The holder is inactive, so items parented under it while idle stay hidden.
            go.SetActive(false);
            var newPool = new PanPool(prefab, go.transform);
            pools.Add(newPool);
        }

        index = prefab.GetListIndex();
        return pools[index].GetObject();
    }

    /// <summary>
    /// The same prefab instance ID always maps to the same index, and a new ID gets the next count;
    /// for example, the third new prefab gets 2.
    /// </summary>
    int GetPoolListIndex(PanPoolable prefab) {
        int id = prefab.GetInstanceID();
        int poolID;
        if (!instanceIdToPoolId.TryGetValue(id, out poolID)) {
            poolID = poolCount;
            instanceIdToPoolId.Add(id, poolID);
            poolCount += 1;
        }

        return poolID;
    }
}
