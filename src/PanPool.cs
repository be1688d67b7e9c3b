/*
 * Holds idle instances of one prefab and hands them out. GetObject reuses the oldest stored
 * instance first and instantiates a new one only when the list is empty. GetItemToPool puts
 * objects back and reparents them under the pool's holder transform. GotOutOfPool links each
 * handed-out object back to this pool.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PanPool {
    public int poolableID = -1;
    PanPoolable prefab;
    Transform transform;
    List<PanPoolable> pool = new List<PanPoolable>();
    public PanPool(PanPoolable prefab, Transform transform) {
        this.prefab = prefab;
        this.transform = transform;
    }
    internal void GetItemToPool(PanPoolable panPoolable) {
        pool.Add(panPoolable);
        panPoolable.transform.parent = transform;
    }

    internal PanPoolable GetObject() {
        PanPoolable go;
        if (pool.Count > 0) {
            go = pool[0];
            pool.RemoveAt(0);
        } else {
            go = Object.Instantiate(prefab).GetComponent<PanPoolable>();
        }
        go.GotOutOfPool(this);
        return go;
    }

    /// <summary>
    /// All v objects are taken before any is deactivated, so no object is reused within the loop
    /// and v new instances are made.
    /// </summary>
    internal void PopulateList(int v) {
        List<PanPoolable> temp = new List<PanPoolable>();
        for (int i = 0; i < v; i++) {
            temp.Add(GetObject());
        }

        foreach (var item in temp) {
            item.gameObject.SetActive(false);
        }
    }
}
