/*
 * Shows hint panels with a loading image and a continue button, and counts retry deaths toward an
 * optional too-hard popup. ShowHint(bool) builds the hint list on first use, hides everything,
 * picks an index from the progress saved under HINTSINDX, then shows that hint. ShowContinueButton
 * hides the loading image and reveals the button. ContinueButtonPressed hides the button and,
 * after a short Invoke delay, LatePlayerAwake hides the hints and notifies StreamerScreen. With
 * JustHowToPlay set, the object stays active, shows a hint whenever it is enabled and goes back in
 * the window history on cancel.
 */
using System.Collections.Generic;
using pelderen;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;
using InControl;

public class HintsManager : MonoBehaviour {
    List<GameObject> hints = new List<GameObject>();
    List<GameObject> hintsFirst = new List<GameObject>();

    public GameObject emptyDefaultHint;
    public GameObject continueButton;
    public GameObject loadingImg;
    public EventReference buttonClick;

    int currentHint;

    public Transform firstTuts;
    public Transform[] skipElements;

    /// <summary>
    /// Holds the number of firstTuts children. Boot adds them first, so they take hints indices 0
    /// to numObrigatoryHints - 1.
    /// </summary>
    int numObrigatoryHints = 0;

    public GameObject tooHardPopup;
    bool showTooHardFlag = true;

    bool initiated;

    public bool JustHowToPlay;
    public bool pauseMenuVer = false;
    bool onRetry;

    bool continueButtonAvailable = false;
    public GameObject[] hideOnHardPopup;

    /// <summary>
    /// Runs once, guarded by initiated. It adds the firstTuts children in order, then this object's
    /// direct children except firstTuts, tooHardPopup and any skipElements entry.
    /// </summary>
    void Boot() {
        numObrigatoryHints = 0;
        for (int i = 0; i < firstTuts.childCount; i++) {
            hints.Add(firstTuts.GetChild(i).gameObject);
            numObrigatoryHints++;
        }

        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i) == firstTuts) {
                continue;
            }
            if (tooHardPopup != null)
                if (transform.GetChild(i) == tooHardPopup.transform) {
                    continue;
                }

            bool toSkip = false;
            for (int j = 0; j < skipElements.Length; j++) {
                if (transform.GetChild(i) == skipElements[j]) {
                    toSkip = true;
                }
            }
            if (!toSkip)
                hints.Add(transform.GetChild(i).gameObject);
        }

        if (emptyDefaultHint)
            emptyDefaultHint.SetActive(false);
    }

    /// <summary>
    /// Outside JustHowToPlay this also deactivates the whole object, so a caller that wants it
    /// visible must reactivate it afterwards.
    /// </summary>
    internal void Hide() {
        for (int i = 0; i < hints.Count; i++) {
            hints[i].SetActive(false);
        }
        if (emptyDefaultHint)
            emptyDefaultHint.SetActive(false);
        loadingImg.SetActive(false);

        if (!JustHowToPlay)
            gameObject.SetActive(false);
    }

    void OnEnable() {
        if (JustHowToPlay) {
            ShowHint(false);
        }
    }

    void Update() {
        if (pauseMenuVer && MadMulletCopTM.PauseMenuNomore()) {
            gameObject.SetActive(false);
            return;
        }

        if (JustHowToPlay) {
            MenuShortcuts.ShowReturnOpt();
            PlayerData player = PlayerInput.GetDefaultPlayer();
            if (player.PressedCancel()) {
                GetComponent<BaseWindowUI>().BackToHistory();
            }
        }
    }

    internal void ShowHint(bool retry = false) {
        // ShowTooHard reads tooHardPopup without a check, so it is only called here when the popup
        // is assigned.
        if (tooHardPopup)
            ShowTooHard(false);

        if (!initiated) {
            Boot();
            initiated = true;
        }

        Hide();

        // The button stays visible if ShowContinueButton already ran and ContinueButtonPressed has
        // not cleared the flag since.
        if (!continueButtonAvailable && !JustHowToPlay)
            continueButton.SetActive(false);

        // A random pick is the fallback, and ShowHint(int) wraps any index at or past hints.Count
        // to 0.
        currentHint = Utils.Random(0, hints.Count);

        int indx = CurrentSaveData.GetInt("HINTSINDX", -1);
        indx++;

        // Example with 3 obligatory hints: a fresh save gives -1 + 1 = 0, so hint 0 shows. Once 2
        // is saved, indx 3 still qualifies and shows the first regular hint. Once 3 is saved, indx
        // 4 falls through to the random pick.
        if (indx <= numObrigatoryHints) {
            currentHint = indx;
        }

        onRetry = retry;

        ShowHint(currentHint);
        loadingImg.SetActive(true);
        // This comes last because Hide has just deactivated the object outside JustHowToPlay.
        gameObject.SetActive(true);
    }

    public void ShowNext() {
        ShowNextHint(true);
    }

    public void ShowPrevious() {
        ShowNextHint(false);
    }

    public void ShowNextHint(bool forward) {
        if (forward) {
            currentHint++;
        } else {
            currentHint--;
        }

        // The index wraps both ways: forward from the last hint goes to 0, and backward from 0
        // goes to the last.
        if (currentHint >= hints.Count) {
            currentHint = 0;
        } else if (currentHint < 0) {
            currentHint = hints.Count - 1;
        }

        ShowHint(currentHint);
    }

    void ShowHint(int currentHint) {
        if (currentHint >= hints.Count)
            currentHint = 0;
        // The saved index only rises, so browsing forward past unseen obligatory hints also marks
        // them as seen.
        int indx = CurrentSaveData.GetInt("HINTSINDX", -1);
        if (indx < currentHint) {
            indx = currentHint;
            CurrentSaveData.AddInt("HINTSINDX", indx);
        }

        for (int i = 0; i < hints.Count; i++) {
            hints[i].SetActive(i == currentHint);
        }
        // The parameter shadows the field, so the wrapped value is stored back here.
        this.currentHint = currentHint;
    }

    internal void ShowContinueButton() {
        Debug.Log("=====SHOW CONTINUE button!");
        loadingImg.SetActive(false);
        continueButton.SetActive(true);
        continueButtonAvailable = true;

        // Deaths are counted only for retries outside Permadeath and endless games.
        if (onRetry && (MadMulletCopTM.instance.gameDifficulty != MadMulletCopTM.GameDifficulty.Permadeath) && !MadMulletCopTM.IsEndlessGame()) {
            int demoDeaths = CurrentSaveData.GetInt("DEMODEATHS", 0);
            demoDeaths++;
            CurrentSaveData.AddInt("DEMODEATHS", demoDeaths);
            Debug.Log("retry " + onRetry.ToString() + " deths " + CurrentSaveData.GetInt("DEMODEATHS", 0).ToString() + " max: " + GameDataHelper.i.demoMaxDeathsPerSession);

            // Example with a limit of 3: the third counted retry shows the popup and resets the
            // counter to 0. With a limit of 0 the popup never appears. While showTooHardFlag is
            // false the counter keeps growing.
            if ((GameDataHelper.i.demoMaxDeathsPerSession > 0) && (demoDeaths >= GameDataHelper.i.demoMaxDeathsPerSession) && showTooHardFlag) {
                if (tooHardPopup)
                    ShowTooHard(true);

                CurrentSaveData.AddInt("DEMODEATHS", 0);
            }
        }

        // In ultimate endless games the continue button is pressed automatically.
        if (MadMulletCopTM.IsUltimateEndlessGame()) {
            PlayerInput.ForceButtonClick(continueButton);
        }
    }

    public void DontShowTooHardToMeOrMySonAgain() {
        ShowTooHard(false);
        showTooHardFlag = false;
    }

    private void ShowTooHard(bool showIt) {
        tooHardPopup.SetActive(showIt);
        foreach (var item in hideOnHardPopup) {
            item.SetActive(!showIt);
        }
    }

    public void ContinueButtonPressed() {
        // The flag is cleared below, so only the first press after ShowContinueButton goes
        // through.
        if (!continueButtonAvailable) {
            return;
        }
        AudioManager.instance.PlayAudio(buttonClick);

        Debug.Log("=====clicou em encerrar hint");
        StreamerScreen.instance.ShowRetryText();

        continueButton.SetActive(false);
        ScreenBlinker.BlinkRetryGame();
        continueButtonAvailable = false;
        // LatePlayerAwake is called by name 0.125 seconds after the retry blink starts.
        Invoke("LatePlayerAwake", 0.125f);
    }

    public void LatePlayerAwake() {
        Hide();
        Debug.Log("Late Hintsmanager Player Awake call");
        StreamerScreen.instance.ShowLotsOfLikes();

        StreamerScreen.instance.FlagClickedRestart();
    }

    internal void Reset() {
        continueButtonAvailable = false;
        continueButton.SetActive(false);
    }
}
