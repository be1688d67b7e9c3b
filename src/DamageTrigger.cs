/*
 * When something enters this trigger, it finds the CharacterBasic behind the collider and kills
 * it, unless that character is the main player.
 */
using UnityEngine;

public class DamageTrigger : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        ProcessCollision(other);
    }

    private void ProcessCollision(Collider other, float r = 1)
    {
        if (!MainPlayer.IsMainPlayer(other.gameObject))
        {
            CharacterBasic cb;
            // A collider on a child of a rigidbody still resolves to the character component on
            // the body.
            if (other.attachedRigidbody)
            {
                cb = other.attachedRigidbody.GetComponent<CharacterBasic>();
            }
            else
            {
                cb = other.GetComponent<CharacterBasic>();
            }
            if (cb != null)
            {
                // The object check above can miss the player's body, so the character's
                // isMainPlayer flag is checked as well.
                if (cb.isMainPlayer)
                {
                    return;
                }

                cb.PleaseDie();
            }
        }
    }

}
