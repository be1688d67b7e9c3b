/*
 * On enable or skip, turns the player to face lookPosRef, or this object's own transform if unset,
 * optionally locks the player to sniper view, then deactivates.
 */
using UnityEngine;

public class CS_LockView : CS_Base
{
    public bool lockOnSniperView = true;
    public Transform lookPosRef;

    private void OnEnable()
    {
        SkipAtOnce();
    }

    public override void SkipAtOnce()
    {
        if (!lookPosRef)
        {
            lookPosRef = transform;
        }
        MainPlayer.instance.LookAt(lookPosRef.position, true, false);
        base.SkipAtOnce();
        if (lockOnSniperView)
        {
            MainPlayer.instance.LockToSniperOnly(true);
        }
        gameObject.SetActive(false);
    }

}
