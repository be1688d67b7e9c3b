/*
 * Keeps the player's view on lookPosRef for timer seconds, smoothing if useSmoothLook is set. It
 * then snaps to the target unsmoothed and either deactivates the object or disables only this
 * component.
 */
using UnityEngine;

public class CS_LookAt : CS_Base
{
    public float timer = 2f;

    float trutimer = 1f;
    public Transform lookPosRef;

    public bool disableAtEnd = true;

    public bool useSmoothLook;

    private void OnEnable()
    {
        trutimer = timer;
        // Re-enables the component, since an earlier run with disableAtEnd false leaves it
        // disabled.
        enabled = true;
        // A timer of 0 or less finishes on the enabling frame.
        if(trutimer <= 0f)
        {
            Update();
        }
    }

    private void Update()
    {
        trutimer -= Time.deltaTime;
        MainPlayer.instance.LookAt(lookPosRef.position, true, useSmoothLook);
        if (trutimer < 0f)
        {
            MainPlayer.instance.LookAt(lookPosRef.position, true, false);
            if (disableAtEnd)
            {
                gameObject.SetActive(false);
            }
            else
            {
                enabled = false;
            }
        }
    }

    public override void SkipAtOnce()
    {
        MainPlayer.instance.LookAt(lookPosRef.position, true, useSmoothLook);
        base.SkipAtOnce();
    }

}
