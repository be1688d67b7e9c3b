/*
 * Base class for option buttons driven by next and previous input. ClickNext and ClickPrev invoke
 * their events, then flag the first persistent listener's Selectable, if it has one, as clicked by
 * gamepad. Start registers the button with an optional ButtonSliderC.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptBtBase : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent onNext;
    public UnityEngine.Events.UnityEvent onPrev;

    public  virtual void ClickNext()
    {
        onNext.Invoke();
        ShowPressedEffect(onNext);
        Debug.Log("clicked next");
    }

    private void ShowPressedEffect(UnityEngine.Events.UnityEvent onNext)
    {
        Debug.Log("click!"+ onNext.GetPersistentEventCount());
        // Only listeners set up persistently in the inspector are counted. A target that is not a
        // MonoBehaviour becomes null after the cast and is ignored.
        if (onNext.GetPersistentEventCount() > 0 && onNext.GetPersistentTarget(0) != null)
        {
            MonoBehaviour buttonClicked = onNext.GetPersistentTarget(0) as MonoBehaviour;
            Debug.Log("click!" + buttonClicked + " e " + onNext.GetPersistentTarget(0));
            if (buttonClicked)
            {
                Selectable s = buttonClicked.GetComponent<Selectable>();
                if (s)
                {
                    PlayerInput.FlagButtonAsGamepadClick(s);
                }
            }
        }

    }

    public  virtual void ClickPrev()
    {
        onPrev.Invoke();
        ShowPressedEffect(onPrev);
        Debug.Log("clicked prev");
    }
    public ButtonSliderC buttonSliderC;
    private void Start()
    {
        if (buttonSliderC)
        {
            buttonSliderC.optbuttRef = this;
        }
    }

}
