/*
 * Each frame, drives the animator's "speed" parameter and the text roller's multiplier with
 * skipSpeed while skip is held, and with 1 otherwise. After ShowShortcut(true) it also shows the
 * dash effect while skipping and requests the dash-confirm option every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CS_SkipHelper : MonoBehaviour
{

    public Animator animatorToSpeed;
    public TextRectRoller textRoller;

    public float skipSpeed = 12f;
    bool IAmTriggered = false;

    public GameObject dashScreenEffect;

    public void ShowShortcut(bool showIt)
    {
        IAmTriggered = showIt;
    }

    private void Update()
    {
        float val = 1f;
        bool skippin = false;
        if (PlayerInput.player.PressingSkip())
        {
            val = skipSpeed;
            skippin = true;
        }
        if (dashScreenEffect)
        {
            dashScreenEffect.SetActive(IAmTriggered & skippin);
        }
        if (animatorToSpeed)
        {
            animatorToSpeed.SetFloat("speed", val);
        }

        if (textRoller)
        {
            textRoller.SetSpeedMultiplier(val);
        }

        if (IAmTriggered)
        {
            MenuShortcuts.ShowDashConfirmOption();
        }

    }
}
