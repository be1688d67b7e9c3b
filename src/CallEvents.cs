/*
 * Lets other components and inspector-wired callbacks fire nine serialized UnityEvents through
 * public parameterless methods, one method per event. Besides the events, it offers helpers that
 * destroy this GameObject or ask the MusicPlayer singleton to stop the current track or play the
 * chapter-complete music.
 */
using UnityEngine;
using UnityEngine.Events;

public class CallEvents : MonoBehaviour
{
    [SerializeField] private UnityEvent thisEvent;
    [SerializeField] private UnityEvent thisEventSecundary;
    [SerializeField] private UnityEvent thisEvent3;
    [SerializeField] private UnityEvent thisEvent4;
    [SerializeField] private UnityEvent thisEvent5;
    [SerializeField] private UnityEvent thisEvent6;
    [SerializeField] private UnityEvent thisEvent7;
    [SerializeField] private UnityEvent thisEvent8;
    [SerializeField] private UnityEvent thisEvent9;
    /// <summary>
    /// Only the first four trigger methods check this flag; the methods for events 5 to 9 never
    /// log.
    /// </summary>
    public bool doLog;
    public void ActiveEvents()
    {
        // The log line is written after Invoke returns, so it follows any output from the
        // listeners.
        thisEvent.Invoke();
        if (doLog)
        {
            Debug.Log("evt 1");
        }

    }
    public void ActiveEventsSecundary()
    {
        thisEventSecundary.Invoke();
        if (doLog)
        {
            Debug.Log("evt 2");
        }

    }

    public void ActiveEvent3()
    {
        thisEvent3.Invoke();
        if (doLog)
        {
            Debug.Log("evt 3");
        }
    }

    public void ActiveEvent4()
    {
        thisEvent4.Invoke();
        if (doLog)
        {
            Debug.Log("evt 4");
        }
    }

    public void ActiveEvent5()
    {
        thisEvent5.Invoke();

    }
    public void ActiveEvent6()
    {
        thisEvent6.Invoke();

    }
    public void ActiveEvent7()
    {
        thisEvent7.Invoke();

    }
    public void ActiveEvent8()
    {
        thisEvent8.Invoke();

    }
    public void ActiveEvent9()
    {
        thisEvent9.Invoke();

    }

    public void DestroyGameobject()
    {
        // Unity destroys the object at the end of the current frame, so code running later in the
        // same frame still sees it.
        Destroy(gameObject);
    }
    public void HelperFuncStopMusic()
    {
        MusicPlayer.instance.StopCurrentMusic();
    }

    public void HelperFuncPlayChapterComplete()
    {
        MusicPlayer.instance.PlayChapterCompleted();
    }


}
