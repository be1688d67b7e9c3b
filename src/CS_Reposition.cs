/*
 * Moves the player onto this object's position when enabled or skipped, optionally reparenting the
 * player under this object's parent first, and by default then deactivates.
 */
using UnityEngine;

public class CS_Reposition : CS_Base
{
    public bool disableAtStart = true;

    public bool setParentToMyParent = false;

    private void OnEnable()
    {
        DoIt();
    }

    private void DoIt()
    {
        if (setParentToMyParent)
        {
            MainPlayer.instance.transform.parent = transform.parent;
        }
        MainPlayer.instance.SetPosition(transform.position, false);
        if (disableAtStart)
        {
            gameObject.SetActive(false);
        }
        Debug.Log("player repositioned" + name);
    }

    public override void SkipAtOnce()
    {
        DoIt();
        base.SkipAtOnce();
    }
}
