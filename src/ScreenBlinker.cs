/*
 * Singleton wrapper that lets any code fire the retry blink trigger on its Animator; only the
 * first instance registers.
 */
using UnityEngine;

public class ScreenBlinker : MonoBehaviour
{
    public Animator blinkerAnimator;


    public static ScreenBlinker instance;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
    }
    

    public static void BlinkRetryGame()
    {
        instance.blinkerAnimator.SetTrigger("SetRetryBlink");
    }

    void Update()
    {
    }
}
