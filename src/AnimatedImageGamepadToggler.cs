/*
 * Swaps an AnimatedImage between mouse and gamepad frame sets whenever the input mode changes,
 * restarting at frame zero. Update rechecks only when PlayerInput.lastUpdate moves.
 */
using UnityEngine;
using TMPro;

public class AnimatedImageGamepadToggler : MonoBehaviour
{
    private int lastUpdateIndex = -1;
    public Sprite[] framesPC;
    public Sprite[] framesGamepad;

    /// <summary>
    /// Starts as mouse mode, so frames are first replaced only if gamepad mode is found.
    /// </summary>
    private bool currentlyPC = true;

    private AnimatedImage anim;

    private void Awake()
    {
        anim = GetComponent<AnimatedImage>();
    }

    private void UpdateText()
    {
        if (!PlayerInput.instance)
        {
            // Makes the index differ from lastUpdate, forcing a retry each frame until PlayerInput
            // exists.
            lastUpdateIndex--;
            return;
        }

        if (PlayerInput.IsMouseMode() != currentlyPC)
        {
            currentlyPC = PlayerInput.IsMouseMode();

            if (currentlyPC)
            {
                anim.frames = framesPC;
                anim.ForcePlayZero();
            }
            else
            {
                anim.frames = framesGamepad;
                anim.ForcePlayZero();
            }
        }
    }

    void Update()
    {
        if(lastUpdateIndex != PlayerInput.lastUpdate)
        {
            lastUpdateIndex = PlayerInput.lastUpdate;
            UpdateText();
        }   
    }
}
