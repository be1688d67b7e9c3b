/*
 * Lets the player pick a game difficulty, or an endless variant on endless menus, from a row of
 * disquete objects, then routes the choice onward. Clicks or gamepad left/right go through
 * ClickedDifficulty into UpdateDiff. UpdateDiff stores the index in
 * MadMulletCopTM.instance.gameDifficulty or in endlessIndex and shows the matching slide. Update
 * slides the row and LateUpdate animates the selected disquete. EngageOnNewGame locks the choice
 * through decisionMade and InitGame opens the detail window for that index. Its confirm continues
 * to the chapter screen, a new game or the next window, and its cancel unlocks and resets the
 * selection.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using FMODUnity;
using TMPro;

public class WindowDifficultSelect : BaseWindowUI
{
    public GameObject nextWindow;
    public GameObject nextWindowIngame;


    public GameObject[] difficultyOptions;
    public GameObject[] buttons;
    public GameObject[] mainMenuButtons;
    public GameObject[] ingameButtons;

    public BaseButton buttonConfirm;
    public BaseButton buttonCancel;

    public ScreenChapterSelect chapterSelectScreen;

    public bool new10or15Model;

    public GameObject permadeathModeObj;
    public GameObject omygochiModeObj;

    public GameObject[] detailWindows;

    //endless
    public bool isEndlessMenu;
    /// <summary>
    /// When this is false on an endless menu, OnEnable skips the selection screen and confirms
    /// endless mode at once with index 0.
    /// </summary>
    public bool newEndlessMenuIsOn;
    public GameObject buttonSniperRush;
    /// <summary>
    /// Selected endless variant, used instead of gameDifficulty when isEndlessMenu is set; OnEnable
    /// resets it to 0.
    /// </summary>
    int endlessIndex=0;
    int endlessLength = 3;
    /// <summary>
    /// Set by EngageOnNewGame; while true, selection clicks and Update's input are ignored, and
    /// both confirm handlers only proceed when it is true.
    /// </summary>
    bool decisionMade;
    int minLen;
    int maxLen;

    /// <summary>
    /// Index LateUpdate last applied to the disquete animators; -1 forces the next LateUpdate to
    /// refresh them.
    /// </summary>
    int selectedButton= -1;
    public string openingSceneName = "OPENING";

    public void ClickedConfirmEndlessMode()
    {
        if (!decisionMade)
            return;
        ShowDetailWindow(-1);
        this.gameObject.SetActive(false);
        MadMulletCopTM.instance.InitEndlessGameData(false, endlessIndex);
    }

    public void CliquedConfirmOnDetailWindow()
    {
        Debug.Log("ConfirmDetailWindow" + MadMulletCopTM.instance.gameDifficulty.ToString());
        if (!decisionMade)
            return;


        // Oh My Goshi starts its own game directly, leaving the detail window as it is and
        // skipping the routing below.
        if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.OhMyGoshi)
        {
            MadMulletCopTM.instance.InitOhMyGoshGame();
            return;
        }
        else
        {
            ShowDetailWindow(-1);
        }

        // Routing order: an open chapter select screen takes the choice first, then the
        // quick-new-game shortcut, then the title-screen or in-game follow-up windows.
        if (chapterSelectScreen.gameObject.activeSelf)
        {
            chapterSelectScreen.ProcceedWithDifficultySelect();
        }
        else
        {
            if (GameDataHelper.i.AvoidChapterSelectScreen())
            {
                MadMulletCopTM.instance.InitQuickNewGame();
            }
            else
            {
                if (MadMulletCopTM.instance.IsOnTitleScreen())
                {
                    if (nextWindow == null)
                    {
                        EnterOpeningScene();
                    }
                    else
                    {
                        this.gameObject.SetActive(false);
                        nextWindow.SetActive(true);
                    }
                }
                else
                {
                    this.gameObject.SetActive(false);
                    nextWindowIngame.SetActive(true);
                }
            }
        }
    }

    public void ClickedCancelOnDetailWindow()
    {
        ShowDetailWindow(-1);
        decisionMade = false;
        // Re-runs the enable logic by hand to reset endlessIndex, the default difficulty, the
        // index bounds and the displayed selection.
        OnEnable();
        UpdateButtons(true);
    }

    void ShowDetailWindow(int index)
    {
        Debug.Log("Show detail window: " + index);
        // Exactly one window is shown when index is in range; -1 or any out-of-range index hides
        // them all.
        for(int i=0;i<detailWindows.Length;i++)
        {
            detailWindows[i].SetActive(i == index);
        }
    }

    public GameObject[] disquetes;
    public GameObject centerRef;
    Transform disquetesParent;

    void Awake()
    {
        // Records disquete start positions once, before Update reads them.
        Setup();
    }

    public int selectedIndex;
    public GameObject[] difficultySlides;

    public GameObject windowBackTitlescreen;
    public GameObject windowBackTitlescreenDemo;
    public GameObject windowBackGamescreen;

    public override void OnEnable()
    {
        endlessIndex = 0;
        if(SpeedrunTimerSys.instance)
        SpeedrunTimerSys.instance.ShowTimer(false);
        // An endless menu without the new layout deactivates and confirms immediately;
        // decisionMade is forced true so ClickedConfirmEndlessMode does not bail out.
        if (isEndlessMenu && newEndlessMenuIsOn == false)
        {
            this.gameObject.SetActive(false);
            decisionMade = true;
            ClickedConfirmEndlessMode();
            return;
        }

        if (isEndlessMenu)
        {
            // Endless variants 1 to 3 appear only when shoe 5 is unlocked or everything is
            // unlocked.
            if(!GameDataHelper.ShoeIsUnlocked(5) && !GameDataHelper.UnlockAll())
            {
                disquetes[1].SetActive(false);
                disquetes[2].SetActive(false);
                disquetes[3].SetActive(false);
            }else
            {
                disquetes[1].SetActive(true);
                disquetes[2].SetActive(true);
                disquetes[3].SetActive(true);
            }
        }

        decisionMade = false;
        selectedButton = -1;
        if(isEndlessMenu)
        {
            selectedIndex = 0;
            firstSelection = disquetes[0].GetComponent<Selectable>();
        }
        base.OnEnable();
        // UpdateDiff below reads gameDifficulty, so the screen opens on whatever difficulty this
        // sets.
        MadMulletCopTM.SetDefaultDifficulty();

        if (permadeathModeObj)
        {
            bool on = MadMulletCopTM.IsPermadeathEnabled();
            permadeathModeObj.gameObject.SetActive(on);
        }

        if (omygochiModeObj)
        {
            omygochiModeObj.gameObject.SetActive(MadMulletCopTM.IsOhMyGochiEnabled() && !chapterSelectScreen.gameObject.activeSelf);
        }

        // Endless mode spans 0 to buttonSet's length; otherwise the bounds are the first and last
        // active disquetes, for example 1 and 3 when only disquetes 1 to 3 are active. Both stay
        // -1 if none is active.
        minLen = -1;
        maxLen = -1;
        if(isEndlessMenu)
        {
            minLen = 0;
            maxLen = buttonSet.Length;
        }else
        {
            for (int i = 0; i < disquetes.Length; i++)
            {
                if (minLen == -1 && disquetes[i].gameObject.activeSelf)
                    minLen = i;
            }
            for (int i = disquetes.Length - 1; i >= 0; i--)
            {
                if (maxLen == -1 && disquetes[i].gameObject.activeSelf)
                    maxLen = i;
            }
        }

        UpdateDiff();
        UpdateButtons(true);
    }

    List<Vector3> starterp = new List<Vector3>();

    void Setup()
    {
        disquetesParent = disquetes[0].transform.parent;
        foreach (GameObject go in disquetes)
            starterp.Add(go.transform.position);
    }

    public override void Update()
    {
        if (centerRef)
        {
            // Only the horizontal offset between centerRef and the selected disquete's recorded
            // start is kept, so the parent eases along x toward centerRef plus that offset, at a
            // rate of five times the frame time.
            Vector3 off = (centerRef.transform.position - starterp[selectedIndex]);
            off.y = 0;
            off.z = 0;
            disquetesParent.position = Vector3.Lerp(disquetesParent.position, centerRef.transform.position + off, Time.deltaTime * 5.0f);

            // Once a choice is locked, the row keeps scrolling but no base input or navigation is
            // processed.
            if (decisionMade)
                return;

            base.Update();

            if (PlayerInput.IsGamepad())
            {
                if(PlayerInput.GetDefaultPlayer().NavigateLeftPressed())
                {
                    SwapDifficulty(false);
                    return;
                }
                if (PlayerInput.GetDefaultPlayer().NavigateRightPressed())
                {
                    SwapDifficulty(true);
                    return;
                }

                if (PlayerInput.GetDefaultPlayer().PressedCancel())
                {
                    return;
                }

                if (PlayerInput.GetDefaultPlayer().PressedConfirm())
                {
                    return;
                }
            }

        }
        else
        {
            base.Update();
        }
    }

    void LateUpdate()
    {
        // Runs only when the selection changed: it marks the new disquete selected on its
        // animator, calls its OnSelect and makes it firstSelection; inactive disquetes are
        // skipped.
        if(selectedButton!= selectedIndex)
        {
            selectedButton = selectedIndex;
            Debug.Log("------select " + selectedIndex);
            for (int i = 0; i < disquetes.Length; i++)
            {
                if (disquetes[i].activeSelf)
                {
                    disquetes[i].GetComponent<Animator>().SetBool("selected", i == selectedIndex);
                    if (i == selectedIndex)
                    {
                        disquetes[i].GetComponent<BaseButton>().OnSelect(null);
                        firstSelection = disquetes[i].GetComponent<Selectable>();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the generic buttons, shows the title-only or in-game-only sets depending on
    /// IsOnTitleScreen, and relabels confirm and cancel with the matching localized strings.
    /// </summary>
    void UpdateButtons(bool showIt=true)
    {
        Debug.Log(" diff update buttons: " + showIt);
        foreach (GameObject obj in buttons)
        {
            if (obj)
                obj.SetActive(showIt);
        }
        foreach (GameObject obj in mainMenuButtons)
        {
            if (obj)
                obj.SetActive(MadMulletCopTM.instance.IsOnTitleScreen());
        }
        foreach (GameObject obj in ingameButtons)
        {
            if (obj)
                obj.SetActive(!MadMulletCopTM.instance.IsOnTitleScreen());
        }
        if(buttonConfirm)
        {
            if(MadMulletCopTM.instance.IsOnTitleScreen())
            {
                buttonConfirm.titles[0].text = StringMap.getText("BT_PLAY");
            }
            else
            {
                buttonConfirm.titles[0].text = StringMap.getText("SL_ON");
            }
        }
        if (buttonCancel)
        {
            if (MadMulletCopTM.instance.IsOnTitleScreen())
            {
                buttonCancel.titles[0].text = StringMap.getText("BT_BACK");
            }
            else
            {
                buttonCancel.titles[0].text = StringMap.getText("SL_OFF");
            }
        }

    }

    public void ShowAsVersionA()
    {
        {
            this.gameObject.SetActive(true);
        }
    }
    
    public void ShowAsVersionB()
    {
        this.gameObject.SetActive(true);
    }


    public int GetDifficultyIndex()
    {
        if(isEndlessMenu)
        {
            return endlessIndex;
        }
        return (int)MadMulletCopTM.instance.gameDifficulty;
    }

    /// <summary>
    /// Syncs selectedIndex with the stored choice, pushes non-endless values through
    /// ChangeGameDifficulty and leaves only the matching difficulty slide active.
    /// </summary>
    void UpdateDiff()
    {
        int i = GetDifficultyIndex();
        selectedIndex = i;
        if(!isEndlessMenu)
            MadMulletCopTM.instance.ChangeGameDifficulty((MadMulletCopTM.GameDifficulty)i);

        for(int ii=0;ii< difficultySlides.Length;ii++)
        {
            difficultySlides[ii].SetActive(ii==selectedIndex);
        }
    }

    public void SwapDifficulty(bool next)
    {
        int i = GetDifficultyIndex();

        if (next)
            i++;
        else
            i--;

        // Wraps at the bounds set in OnEnable: with minLen 0 and maxLen 3, stepping right from 3
        // gives 0 and stepping left from 0 gives 3.
        if (i > maxLen)
            i = minLen;
        if (i < minLen)
            i = maxLen;
        ClickedDifficulty(i);
    }
    
    public void EnterOpeningScene()
    {
        this.gameObject.SetActive(false);
        MadMulletCopTM.instance.ProceedToLoadOpeningSceneAfterSelectingGame();
    }

    public void ClickedOnDifficultyButton(GameObject clicked)
    {
        if (decisionMade)
            return;

        // Maps the clicked object to its disquete index; an object not in disquetes does nothing.
        for(int i = 0; i < disquetes.Length; i++)
        {
            if (disquetes[i].gameObject == clicked)
            {
                ClickedDifficulty(i);
                break;
            }
        }
    }

    public void ClickedOnDifficultyButton(int id)
    {
        if (decisionMade)
            return;
        ClickedDifficulty(id);
    }

    public void ClickedDifficulty(int newDiff)
    {
        // Indices at or past the limit become 0. The limit is the enum's member count normally and
        // maxLen on endless menus, so there an index equal to maxLen also becomes 0.
        int len = Enum.GetNames(typeof(MadMulletCopTM.GameDifficulty)).Length;
        if (isEndlessMenu)
        {
            len = maxLen;
        }

        if (newDiff >= len)
        {
            newDiff = 0;
        }

        if (isEndlessMenu)
        {
            endlessIndex = newDiff;
        }
        else
        {
            MadMulletCopTM.instance.gameDifficulty = (MadMulletCopTM.GameDifficulty)newDiff;
        }
        UpdateDiff();
    }

    /// <summary>
    /// Locks the current choice, hides the buttons and fires the SetPulp trigger on the selected
    /// disquete, or on the selected slide when there is no centerRef.
    /// </summary>
    public void EngageOnNewGame()
    {
        if (decisionMade)
            return;
        decisionMade = true;
        UpdateButtons(false);

        if (centerRef)
        {
            disquetes[selectedIndex].GetComponent<Animator>().SetTrigger("SetPulp");
        }
        else
        {
            difficultySlides[selectedIndex].GetComponent<Animator>().SetTrigger("SetPulp");
        }
    }


    /// <summary>
    /// Hides the buttons and opens the detail window whose index matches the current selection.
    /// </summary>
    public void InitGame()
    {
        UpdateButtons(false);
        int i = GetDifficultyIndex();
        ShowDetailWindow(i);
    }

    /// <summary>
    /// Back leads to the chapter select screen when it is open, else to the demo or full title
    /// window on the title screen, else to the in-game window.
    /// </summary>
    public void ClickedBackButton()
    {
        if(chapterSelectScreen.gameObject.activeSelf)
        {
            chapterSelectScreen.ReturnFromDifficultySelect();
        }else
        if(MadMulletCopTM.instance.IsOnTitleScreen())
        {
            this.gameObject.SetActive(false);
            if (GameDataHelper.IsDemo())
            {
                windowBackTitlescreenDemo.SetActive(true);
            }
            else
            {
                windowBackTitlescreen.SetActive(true);
            }
        }else
        {
            this.gameObject.SetActive(false);
            windowBackGamescreen.SetActive(true);
        }
    }

}
