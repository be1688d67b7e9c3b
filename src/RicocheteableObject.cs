/*
 * Decides whether a hit on this object ricochets. It notifies listeners and plays an optional
 * sound when one does, and registers itself with a CharacterZero on the same object when there is
 * one.
 */
using UnityEngine;

public class RicocheteableObject : MonoBehaviour
{
    public GameObject pseudoCollider;

    public bool enabledRicochets = true;

    public System.Action RicochetMade;
    public CharacterZero character;
    bool but;
    bool charmode;
    public MyFmodSoudData ricochetSound;
    public bool usesRicochetSound;
    private void OnEnable()
    {
        CheckBoot();
        if (charmode)
            character.SetRicochet(this);
    }

    /// <summary>
    /// Disabling makes the same SetRicochet(this) call as enabling.
    /// </summary>
    private void OnDisable()
    {
        CheckBoot();
        if (charmode)
            character.SetRicochet(this);

    }

    /// <summary>
    /// Runs its body only once (tracked by but): it finds the CharacterZero when none is assigned
    /// and records whether one exists.
    /// </summary>
    private void CheckBoot()
    {
        if (but == false)
        {
            if (!character)
            {
                character = GetComponent<CharacterZero>();
            }
            charmode = character != null;
            but = true;
        }
    }

    /// <summary>
    /// Calling this has side effects: each call that returns true also invokes RicochetMade and, if
    /// usesRicochetSound is set, plays the sound.
    /// </summary>
    public bool IsRicochet()
    {
        bool available = false;

        if (enabledRicochets == false)
        {
            return false;
        }

        // Unity's bool conversion treats a missing or destroyed pseudoCollider as false. In that
        // case this component's own enabled state decides; otherwise the pseudo-collider's active
        // state decides.
        if (pseudoCollider == false)
        {
            available = enabled;
        }
        else
        {
            available = pseudoCollider.activeSelf;
        }

        if (available)
        {
            RicochetMade?.Invoke();
        }

        if(available && usesRicochetSound)
        {
            ricochetSound.JustPlay();
        }

        return available;
    }

}
