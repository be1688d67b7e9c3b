/*
 * Serializable data for a timed pickup: a charge amount, an object reference, a hero upgrade type
 * defaulting to Shuriken, and a discharge time defaulting to 10.
 */
using System;
using System.Runtime.CompilerServices;

using SaveBool = System.Boolean;
using SaveInt = System.Int32;
using S8 = System.SByte;
using S16 = System.Int16;
using S32 = System.Int32;
using S64 = System.Int64;
using U8 = System.Byte;
using U16 = System.UInt16;
using U32 = System.UInt32;
using U64 = System.UInt64;
using F32 = System.Single;
using F64 = System.Double;
using V2I = UnityEngine.Vector2Int;
using V3I = UnityEngine.Vector3Int;
using V2 = UnityEngine.Vector2;
using V3 = UnityEngine.Vector3;
using V4 = UnityEngine.Vector4;
using Quaternion = UnityEngine.Quaternion;
[System.Serializable]
public class TimedPickupData {
    public float chargeAmount;
    public UnityEngine.GameObject objRef;
    /// <summary>
    /// Clears only the charge; the object reference, upgrade type and discharge time keep their
    /// values.
    /// </summary>
    internal void Reset() {
        chargeAmount = 0f;
    }
    public HeroUpgradeGeneral.HeroUpgradeType upgradeType = HeroUpgradeGeneral.HeroUpgradeType.Shuriken;
    public float timeToDischarge = 10f;
}
