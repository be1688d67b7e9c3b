/*
 * Pairs an element type with a ratio, 1 by default, as serialized data.
 */
using System;
using UnityEngine;

[Serializable]
public class ElementalData
{
    public PoolManager.ElementType elementType;

    public float ratio = 1f;
}
