/*
 * Shows and hides cutscene objects from the cutscenes array, picking each one by its GameObject
 * name, and runs an optional callback when a cutscene ends. A cutscene counts as ended when Update
 * finds the current one deactivated while isPlaying is still true. Starting or hiding a cutscene
 * first invokes any callback still pending. Every change to the playing state asks
 * MadMulletCopTM.instance to refresh its wide black bars.
 */
using UnityEngine;

public class CutsceneSys : MonoBehaviour
{
    public GameObject[] cutscenes;
    public string debugShowOnStart = "";
    GameObject currentCutscene;
    System.Action lastCall;
    bool isPlaying = false;

    void Awake()
    {
        // All cutscenes start inactive, so only ShowCutscene or the editor debug name can make one
        // visible.
        foreach (var item in cutscenes)
        {
            item.SetActive(false);
        }
    }
    private void Start()
    {
        if (Application.isEditor && debugShowOnStart != "")
        {
            ShowCutscene(debugShowOnStart);
        }
    }

    private void Update()
    {
        // Whatever deactivates the current cutscene ends it here: the cutscene itself,
        // HideCutscene or ForceHide.
        if (isPlaying && currentCutscene && !currentCutscene.activeSelf)
        {
            SetPlayinAsFalse();
            // The callback is copied and cleared before it runs. A callback that calls
            // ShowCutscene can then store its own follow-up, and that follow-up is not invoked
            // again at once.
            System.Action call = lastCall;
            lastCall = null;
            if (call != null)
            {
                call();
            }
        }
    }

    public GameObject ShowCutscene(string cutsceneToShow, System.Action callWhenFinished = null)
    {
        if (lastCall != null)
        {
            lastCall();
        }
        lastCall = callWhenFinished;

        // If several entries share the name, the last match wins. If none match, currentCutscene
        // keeps its previous value.
        foreach (var item in cutscenes)
        {
            if (item.name == cutsceneToShow)
            {
                currentCutscene = item;
            }
        }
        if (currentCutscene)
        {
            currentCutscene.SetActive(true);
            isPlaying = true;
            MadMulletCopTM.instance.RefreshWideBlackBars();
        }
        return currentCutscene;
    }

    /// <summary>
    /// Does the same name lookup as ShowCutscene but activates nothing and changes no state. It
    /// returns null when no name matches.
    /// </summary>
    public GameObject GetCutsceneOnly(string cutsceneToShow)
    {
        GameObject finded = null;
        foreach (var item in cutscenes)
        {
            if (item.name == cutsceneToShow)
            {
                finded = item;
            }
        }
        return finded;
    }

    public void HideCutscene(string cutsceneToShow)
    {
        // The pending callback fires immediately here. isPlaying is left true, so the next Update
        // clears it; lastCall is already null by then, so the callback does not run twice.
        if (lastCall != null)
        {
            lastCall();
        }
        lastCall = null;

        foreach (var item in cutscenes)
        {
            if (item.name == cutsceneToShow)
            {
                currentCutscene = item;
            }
        }
        if (currentCutscene)
        {
            currentCutscene.SetActive(false);
        }
    }

    internal void CloseCurrentCutscene()
    {
        if (currentCutscene)
        {
            currentCutscene.SetActive(false);
            currentCutscene = null;
        }

        SetPlayinAsFalse();
    }
    public void ResetGeneral()
    {
        CloseCurrentCutscene();
        // Deactivates every child of this transform, not only the objects listed in cutscenes.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        lastCall = null;
    }

    void SetPlayinAsFalse()
    {
        isPlaying = false;
        MadMulletCopTM.instance.RefreshWideBlackBars();
    }

    internal void ShowOnTop()
    {
        FadeControl.ReparentMee(transform);
    }

    internal void ForceHide()
    {
        // Leaves isPlaying and currentCutscene alone, so if a cutscene was playing, the next
        // Update treats it as finished and fires its callback.
        foreach (var item in cutscenes)
        {
            item.SetActive(false);
        }
    }

    internal bool IsOnCutsceneAndNeedsWideBlockers()
    {
        // Only the entry at index 1 needs the wide blockers, so the array must hold at least two
        // entries.
        return isPlaying && currentCutscene == cutscenes[1];
    }

    public bool IsPlaying()
    {
        return isPlaying;
    }
}
