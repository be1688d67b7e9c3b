/*
 * Chapter picker with a sliding row of buttons. SetChapterIndex clamps the selection to the
 * highest unlocked chapter. Each change refreshes the cleared-difficulty markers, the medal and
 * the button highlights. Choosing a chapter locks the row and opens the difficulty window;
 * GoToSelectedChapter then loads the opening scene for chapter 0, or the chapter scene otherwise.
 * Update fades in the cleared markers and eases the button row toward the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenChapterSelect : BaseWindowUI
{
    /// <summary>
    /// Each button's starting position, recorded in Start and used by Update for the slide target.
    /// </summary>
    readonly List<Vector3> starterp = new List<Vector3>();
    public ChapterButton[] chapterButtons = null;
    private int currentChapter = 0;
    Transform buttons;

    public Transform centerRef;

    public GameObject[] buttonsToHideOnDifficultySelect;
    public GameObject difficultySelectWindow;
    bool initialized;
    public GameObject[] clearedDifficultObjs;

    public GameObject[] medalObjs;
    /// <summary>
    /// True while the difficulty window is open; chapter clicks, arrows and
    /// ProceedToChapterSelection are then ignored, and GoToSelectedChapter requires it.
    /// </summary>
    bool chapterWasSelected;

    public CanvasGroup difficultyClearedCanvasGroup;
    /// <summary>
    /// A negative start delays the fade-in: rising 3 per second, the markers appear after about
    /// 0.67 s and are opaque after 1 s.
    /// </summary>
    float difficultyClearedAlpha = -2;
    bool provenFinishedChapter;

    public override void OnEnable()
    {
        if (!initialized)
        {
            initialized = true;
            centerRef.transform.position = chapterButtons[0].transform.position;
        }

        base.OnEnable();
        // With the flag on, the saved chapter is reselected; otherwise the huge value is clamped
        // down to the highest chapter allowed.
        if (GameDataHelper.i.demoAllChaptersUnlocked)
        {
            SetChapterIndex(CurrentSaveData.GetInt("chapter", 0));
        }
        else
        {
            SetChapterIndex(999999); //set all chapters unlocked.
        }

        EnableChapterSelection(true);
        RefreshChapterDisplay();
        base.SetEnable();
    }

    void Start()
    {
        buttons = chapterButtons[0].transform.parent;
        foreach (var t in chapterButtons)
        {
            starterp.Add(t.transform.position);
        }

        RefreshChapterDisplay();
    }

    public void ClickedOnChapterButton(GameObject clickedBt)
    {
        if (chapterWasSelected) return;
        for (var i = 0; i < chapterButtons.Length; i++)
        {
            if (chapterButtons[i].gameObject == clickedBt && currentChapter != i)
            {
                SetChapterIndex(i);
                RefreshChapterDisplay();
            }
        }
    }

    public void ProceedToChapterSelection()
    {
        if (chapterWasSelected) return;
        EnableChapterSelection(false);
        MadMulletCopTM.SetDefaultDifficulty();

        // Chapter data is set here and again in GoToSelectedChapter, once the difficulty has been
        // chosen.
        MMC.SetSomeData(currentChapter, MMC.instance.GetFloorNumberForChapter(currentChapter) - 1);

        difficultySelectWindow.SetActive(true);
        chapterButtons[currentChapter].SetSelected();
    }

    void EnableChapterSelection(bool enableIt)
    {
        Debug.Log("ENABLE CHAP SELECT: " + enableIt);
        chapterWasSelected = !enableIt;
        foreach (var g in buttonsToHideOnDifficultySelect)
        {
            if (g)
            {
                g.SetActive(enableIt);
            }
        }
    }

    public void ReturnFromDifficultySelect()
    {
        Debug.Log("voltando. " + difficultySelectWindow);
        difficultySelectWindow.SetActive(false);
        EnableChapterSelection(true);
    }

    public void ProcceedWithDifficultySelect()
    {
        GoToSelectedChapter();
    } 
    
    public void GoToSelectedChapter()
    {
        if (!chapterWasSelected)
        {
            return;
        }
        MMC.SetSomeData(currentChapter, MMC.instance.GetFloorNumberForChapter(currentChapter) - 1);
        Debug.Log("iniciar capitulo pelo chapt select screen" + currentChapter);

        if (currentChapter <= 0)
        {
            MadMulletCopTM.instance.ProceedToLoadOpeningSceneAfterSelectingGame();
        }
        else
        {
            MadMulletCopTM.instance.ProceeedToChapterSceneAfterSelectChapter();
        }
    }

    public void ClickedArrow(bool goForward)
    {
        if (chapterWasSelected) return;
        if (goForward)
        {
            currentChapter++;
        }
        else
        {
            currentChapter--;
        }

        SetChapterIndex(currentChapter);
        RefreshChapterDisplay();
    }

    /// <summary>
    /// The limit is the last button unless the flag is off or this is the demo. A demo without
    /// saving then allows only 0; otherwise the saved chapter is the limit, raised by one, capped
    /// at the last button, once the game is cleared and the save reaches the second-to-last index.
    /// E.g. 10 buttons, saved 8 and cleared gives 9.
    /// </summary>
    void SetChapterIndex(int newValue)
    {
        int maxIndex = chapterButtons.Length - 1;
        if (!GameDataHelper.i.demoAllChaptersUnlocked || GameDataHelper.IsDemo())
        {
            if (GameDataHelper.IsDemo() && (!GameDataHelper.IsSaveLoadAllowed()))
            {
                maxIndex = 0;
            }
            else
            {
                maxIndex = CurrentSaveData.GetInt("chapter", 0);
                if (MadMulletCopTM.PlayerClearedGame())
                {
                    if (maxIndex >= (chapterButtons.Length - 2))
                    {
                        maxIndex = Mathf.Min(maxIndex + 1, chapterButtons.Length - 1);
                    }
                }
            }
        }

        // Clamping also undoes arrow presses past either end.
        currentChapter = Mathf.Clamp(newValue, 0, maxIndex);
        Debug.Log("selectedChapter: " + currentChapter);
    }

    void RefreshChapterDisplay()
    {
        difficultyClearedAlpha = -2;
        provenFinishedChapter = false;
        for (var i = 0; i < clearedDifficultObjs.Length; i++)
        {
            int useIndex = i;
            // Marker 6 reads slot 7, so chapter 2's marker 6 uses key CHPCLR:2!7 and slot 6 is
            // never read.
            if (useIndex == 6)
            {
                useIndex = 7; //skip the sniper save.
            }

            var key = "CHPCLR:" + currentChapter + "!" + useIndex;
            Debug.Log("***key: " + key + " result: " + pan.PlayerPrefs.GetInt(key, 0));
            var isClrd = (pan.PlayerPrefs.GetInt(key, 0) != 0);
            clearedDifficultObjs[i].SetActive(isClrd);
            if (isClrd)
            {
                provenFinishedChapter = true;
            }
        }

        var mdlIndex = ScreenStats.GetGlobalMedalIndex(currentChapter);

        for (var i = 0; i < medalObjs.Length; i++)
        {
            // Only the medal matching the chapter's medal index is shown; an index outside the
            // array shows none.
            medalObjs[i].SetActive(i == mdlIndex);
        }

        for (int i = 0; i < chapterButtons.Length; i++)
        {
            var selectedIndex = (i == currentChapter);
            chapterButtons[i].Reset();
            chapterButtons[i].SetSelected(selectedIndex);

            if (selectedIndex)
            {
                if (currentChapter != i)
                {
                    currentChapter = i;
                }
            }

            if (chapterButtons[i].titleName)
            {
                // Title IDs are 1-based: button 0 uses ID_CHAPTER_TITLE_1.
                chapterButtons[i].titleName.text = StringMap.getText("ID_CHAPTER_TITLE_" + (i + 1)); //the +1 skips the 0 chapter
            }
        }
    }

    public override void Update()
    {
        if (difficultyClearedCanvasGroup)
        {
            // Without any cleared marker the alpha is held at -2, so no fade starts.
            if (!provenFinishedChapter) difficultyClearedAlpha = -2;
            difficultyClearedCanvasGroup.alpha = difficultyClearedAlpha;
            difficultyClearedAlpha += Time.unscaledDeltaTime * 3;
        }

        // The row eases toward centerRef offset by the gap between centerRef and the selected
        // button's starting position; scaled deltaTime means it holds still while the time scale
        // is zero.
        var diff = (centerRef.transform.position - starterp[currentChapter]);
        buttons.transform.position = Vector3.Lerp(buttons.transform.position,
            (centerRef.transform.position + diff), Time.deltaTime * 5f);
    }
}
