/*
 * Invokes eventToTrigger once per enable and, by default, deactivates itself. Skipping fires the
 * event if it has not fired yet and then always deactivates.
 */
using UnityEngine;
using UnityEngine.Events;

public class CS_Event : CS_Base
{
    public UnityEvent eventToTrigger;

    public bool disableOnCall = true;

    private bool called = false;

    // Use this for initialization
    void OnEnable()
    {
        called = false;

        Call();
    }

    void Call()
    {
        // The called flag stops a second invoke when SkipAtOnce follows an enable while
        // disableOnCall is off.
        if(called)
        {
            return;
        }
        
        eventToTrigger.Invoke();

        if(disableOnCall)
            gameObject.SetActive(false);

        called = true;
    }

    public override void SkipAtOnce()
    {
        base.SkipAtOnce();

        Call();

        gameObject.SetActive(false);
    }

    public void HelpFuncStopGameMusic()
    {
        MusicPlayer.instance.StopCurrentMusic();
    }
}
