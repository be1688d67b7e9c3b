/*
 * Keeps keyboard or gamepad focus inside one battle menu and moves a pointer and a highlight to
 * whichever of its buttons is selected. OnEnable collects every Selectable under this object and
 * makes them non-interactable. Update counts fuk down and, once 0.25 seconds have passed, makes
 * them interactable again and selects the first one. On every frame, if nothing is selected or the
 * selection is outside this set, focus is pulled back to the first button; otherwise the pointer
 * is lined up with the selected button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RPG_BattleWindow : MonoBehaviour
{
    public RectTransform finger;
    public RectTransform bg;

    public Selectable[] buttonSet;
    private Selectable lastass;
    private bool workin;

    private void Update()
    {
        MenuShortcuts.ShowJustConfirmOption();

        // The null check comes first so that CurrentSelectButtonIsFromThisSet, which reads the
        // selected object's name, is never reached with nothing selected.
        if (EventSystem.current.currentSelectedGameObject == null || CurrentSelectButtonIsFromThisSet() == false)
        {
            SelectAButton();
        }

        

        // fuk is set to 0.25 in OnEnable, so the buttons stay locked for about a quarter second
        // after each activation (around 15 frames at 60 fps), and then this block runs once.
        if(fuk > 0)
        {
            fuk -= Time.deltaTime;
            if(fuk <= 0)
            {
                foreach(Selectable s in buttonSet)
                {
                    s.interactable = true;
                }
                SelectAButton();
            }
        }
    }

    /// <summary>
    /// Matches by name rather than by reference, so any selected object that shares a name with a
    /// button in the set counts as belonging to it. The first match wins.
    /// </summary>
    private bool CurrentSelectButtonIsFromThisSet()
    {
        foreach(Selectable b in buttonSet)
        {
            if(b && b.name == EventSystem.current.currentSelectedGameObject.name)
            {
                if (finger)
                {
                    // Takes the button's anchored position but keeps the pointer's own x, so the
                    // pointer only moves vertically to the button's row. The background does the
                    // same, but only when a pointer is assigned.
                    RectTransform bt = b.transform as RectTransform;
                    Vector2 pos = bt.anchoredPosition;
                    pos.x = finger.anchoredPosition.x;
                    finger.anchoredPosition = pos;
                    if (bg)
                    {
                        pos = bt.anchoredPosition;
                        pos.x = bg.anchoredPosition.x;
                        bg.anchoredPosition = pos;
                    }
                    if (b != lastass)
                    {
                        lastass = b;
                    }
                }
                return true;
            }
        }

        return false;
    }
    private float selectOutTimer = 1f;
    private float fuk = 0.25f;


    private void OnEnable()
    {
        // Rebuilt on every enable, so buttons added or removed while the window was hidden are
        // picked up.
        buttonSet = transform.GetComponentsInChildren<Selectable>();
        workin = false;
        foreach (Selectable s in buttonSet)
        {
            s.interactable = false;
        }
        lastass = null;
        fuk = 0.25f;
    }

    private void SelectAButton()
    {
        if(buttonSet.Length > 0)
        {
            EventSystem.current.SetSelectedGameObject(buttonSet[0].gameObject);
        }

    }
    /// <summary>
    /// Does nothing while this object is inactive, because a coroutine can't be started on an
    /// inactive object.
    /// </summary>
    public void SelectButton(GameObject selectMee)
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(SelectContinueButtonLater(selectMee));
        }
    }
    IEnumerator SelectContinueButtonLater(GameObject selectMee)
    {
        // Waits one frame, then clears the selection before setting it. The Unity EventSystem
        // ignores a request to select the object that is already selected, so clearing first makes
        // the selection fire again.
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(selectMee);
    }
}
