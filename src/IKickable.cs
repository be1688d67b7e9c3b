/*
 * Contract for kickable objects: each reports its position and whether a kick applies for the
 * player's stance, takes a kick's damage, contact point, type and direction and returns an int,
 * and reports two state flags.
 */
using UnityEngine;

public interface IKickable
{
    Vector3 GetPosition();
    bool    IsKickable(bool isPlayerStanding);
    bool    ShowKickAnimation();

    void OnEnableObj(IKickable kickObj);
    void OnDisableObj(IKickable kickObj);
    int  ReceiveKick(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection);
    bool IsFrozen();
    bool IsMayoGlassCase();
}
