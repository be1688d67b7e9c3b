/*
 * Picks a footstep sound code from the tag of the collider the player last stood on: water gives
 * 2, metal gives 1, and anything else or no collider gives 0. It then asks PlayerSoundHelper to
 * play that code.
 */
using UnityEngine;

public class PlayerFootstepSoundHelper : MonoBehaviour
{
    public void PlayFootstepSound()
    {
        var soundCode = 0;
        if (MainPlayer.instance.lastIsGroundedCollider != null)
        {
            if (MainPlayer.instance.lastIsGroundedCollider.tag == "water")
            {
                soundCode = 2;
            }
            else if (MainPlayer.instance.lastIsGroundedCollider.tag == "metal")
            {
                soundCode = 1;
            }
        }
        PlayerSoundHelper.PlayFootstepSound(soundCode);
    }
}
