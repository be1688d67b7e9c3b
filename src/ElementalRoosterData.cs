/*
 * Per-element settings: large and small prefabs plus collision and destruction sound clips,
 * identified by elementType.
 */
using System;
using UnityEngine;

[Serializable]
public class ElementalRoosterData
{
    public GameObject[] elementRefs;

    public GameObject[] smallElementRefs;

    public PoolManager.ElementType elementType;

    public AudioClip[] sfxCollisions;

    public AudioClip[] sfxDestroy;
}
