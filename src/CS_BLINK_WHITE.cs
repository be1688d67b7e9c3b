/*
 * On enable, starts a white screen fade of fadeTime seconds. After that time it deactivates itself
 * and, if resetFadeAtEnd is set, clears the white overlay.
 */
using UnityEngine;

public class CS_BLINK_WHITE : MonoBehaviour
{
    public float fadeTime = 1f;

    public bool resetFadeAtEnd = true;

    private float timeLeft;

    public bool fadeout;


    void OnEnable()
    {
        PlayerCameraControl.instance.screenblinkcontrol.ShowWhiteFade(fadeTime, fadeout);
        timeLeft = fadeTime;
    }

    private void Update()
    {
        timeLeft -= Time.deltaTime;

        if(timeLeft < 0)
        {
            gameObject.SetActive(false);

            if(resetFadeAtEnd)
            {
                PlayerCameraControl.instance.screenblinkcontrol.ResetWhite();
            }
        }
    }
}
