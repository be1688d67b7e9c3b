/*
 * Walks the MainPlayer toward walkToPos every frame until it comes within minDesirableDis, then
 * finishes. OnEnable can first turn the player toward dummyToLook, or toward the target if there
 * is no dummyToLook. Update saves the Dis2d distance in lastdis before moving. When useLateFix is
 * on, LateUpdate uses that saved distance to spot a step that moved the player farther away, then
 * snaps the player onto the target. Both paths end in ReachedTarget, which either deactivates the
 * whole object or only disables this component.
 */
using UnityEngine;

using FMODUnity;

public class CS_WalkToPos : MonoBehaviour
{
    private void OnEnable() 
    {
        
        if (this.lookAtDirection) 
        {
            if (this.dummyToLook) 
            {
                MainPlayer.instance.LookAt(this.dummyToLook.position, true, useSmoothLook);
            } 
            else 
            {
                MainPlayer.instance.LookAt(this.walkToPos.position, true, useSmoothLook);
            }
        } 
    }

    private void Update() 
    {

        if (!MainPlayer.instance) 
        {
            return;
        }
        
        // Measured before WalkToPosition so LateUpdate compares against the pre-step distance: for
        // example, 0.5 before and 0.7 after means this frame's step passed the target.
        lastdis = pelderen.Utils.Dis2d(MainPlayer.instance.transform.position, this.walkToPos.position);
        
        MainPlayer.instance.WalkToPosition(this.walkToPos.position, this.walkSpeed);
        PlayerCameraControl.instance.SetWalking(1f, 0f, 1f);
        
        
        if (enableDoorKicking) 
        {
            MainPlayer.instance.KickPossibleDoors();
        }
        
        if (pelderen.Utils.Dis2d(MainPlayer.instance.transform.position, this.walkToPos.position) <= this.minDesirableDis) 
        {
            ReachedTarget();
        } 
        else 
        {
            // While walking, only dummyToLook is re-aimed each frame. Facing walkToPos happens
            // just once, in OnEnable.
            if (this.lookAtDirection && this.dummyToLook) 
            {
                MainPlayer.instance.LookAt(this.dummyToLook.position, true, useSmoothLook);
            } 
        }
    }
    
    private void LateUpdate() 
    {
        if (!useLateFix) 
        {
            return;
        }
        
        if (pelderen.Utils.Dis2d(MainPlayer.instance.transform.position, this.walkToPos.position) > lastdis) 
        {
            Vector3 vFix = walkToPos.position;
            // Keeps the player's own height so only the horizontal position snaps to the target.
            vFix.y = MainPlayer.instance.transform.position.y;
            MainPlayer.instance.SetPosition(vFix, false);
            ReachedTarget();
        }
    }
    
    private void ReachedTarget() 
    {
        // Either branch stops Update from running again. Only this one also stops the camera walk
        // and clears the player's momentum.
        if (this.endOnPosReach) 
        {
            PlayerCameraControl.instance.SetWalking(0f, 0f, 0f);
            MainPlayer.instance.ResetMomentum();
            base.gameObject.SetActive(false);
        } 
        else 
        {
            base.enabled = false;
        }
    }

    public Transform walkToPos;

    public float walkSpeed = 2f;

    public float minDesirableDis = 3f;

    public bool lookAtDirection;

    public bool endOnPosReach = true;

    public Transform dummyToLook;

    public bool useSmoothLook;

    public bool useDash;

    public bool enableDoorKicking;

    private float lastdis;

    public bool useLateFix;
}
