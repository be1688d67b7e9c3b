/*
 * Switches two object groups by the tutorial setting: tutorialObjects are active when tutorials
 * are on, and NOTtutorialObjects when they are off. Awake applies the setting once, and Update
 * applies it again whenever the stored value changes.
 */
using UnityEngine;

public class TutorialSwitcher : MonoBehaviour
{
    public GameObject[] tutorialObjects;
    public GameObject[] NOTtutorialObjects;

    private void Awake()
    {
        current = this;
        UpdateTuts(GameDataHelper.i.tutorialEnabled);
    }
    private void Update()
    {
        bool tutorialState = GameDataHelper.i.tutorialEnabled;
        if (tutorialState != lastEnabled)
        {
            UpdateTuts(tutorialState);
        }
    }

    public static TutorialSwitcher current;
    bool lastEnabled;
    void UpdateTuts(bool tutEnabled)
    {
        Debug.Log("Set up tutorial to " + tutEnabled);
        foreach (var item in tutorialObjects)
        {
            item.SetActive(tutEnabled);
        }
        foreach (var item in NOTtutorialObjects)
        {
            item.SetActive(!tutEnabled);
        }
        // Remembering the applied state makes Update react only to a change, not every frame.
        lastEnabled = tutEnabled;
    }
}
