/*
 * Serializable pairing of a MadMulletCopTM property type with a float defaulting to 1.
 */
using UnityEngine;

[System.Serializable]
public class ConfigData
{
    public MadMulletCopTM.PropertyType property;
    public float value = 1;
}
