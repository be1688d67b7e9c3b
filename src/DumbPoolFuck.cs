/*
 * Hands out objects from two fixed 64-slot rings, one for normal and one for small variants. Each
 * empty slot is filled on demand with an instance of a prefab picked by Random.Range from the
 * matching list, and once the cursor wraps, the oldest objects are handed out again.
 */
using System;
using UnityEngine;

[Serializable]
public class DumbPoolFuck
{
    public GameObject[] elementRefs;

    public GameObject[] elementRefsSmall;

    private int index;

    private int indexSmall;

    private GameObject[] pool = new GameObject[64];

    private GameObject[] poolSmall = new GameObject[64];

    public DumbPoolFuck(GameObject[] lista, GameObject[] listasmall)
    {
        elementRefs = lista;
        elementRefsSmall = listasmall;
    }

    public GameObject GetPooledObj()
    {
        GameObject gameObject = null;
        // Unity's == treats a destroyed object as null, so a destroyed slot is refilled with a
        // fresh instance; the prefab list needs at least one entry.
        if (pool[index] == null)
        {
            int refIndex = UnityEngine.Random.Range(0, elementRefs.Length);
            gameObject = UnityEngine.Object.Instantiate(elementRefs[refIndex]);
            pool[index] = gameObject;
        }
        else
        {
            gameObject = pool[index];
        }

        // After 64 calls the cursor is back at slot 0, so the 65th call returns the same object as
        // the first.
        index++;
        if (index >= pool.Length)
        {
            index = 0;
        }

        return gameObject;
    }

    public GameObject GetPooledObjSmall()
    {
        GameObject gameObject = null;
        if (poolSmall[indexSmall] == null)
        {
            int refIndex = UnityEngine.Random.Range(0, elementRefsSmall.Length);
            gameObject = UnityEngine.Object.Instantiate(elementRefsSmall[refIndex]);
            poolSmall[indexSmall] = gameObject;
        }
        else
        {
            gameObject = poolSmall[indexSmall];
        }

        indexSmall++;
        if (indexSmall >= poolSmall.Length)
        {
            indexSmall = 0;
        }

        return gameObject;
    }
}
