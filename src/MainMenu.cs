/*
 * Controls a menu window that acts as the title screen when quitGameButton is assigned and as the
 * pause menu otherwise. On enable it chooses the demo or full-game button set and hides the
 * OhMyGoshi button until player data has loaded. It may show a one-time unlock notice in place of
 * the menu, and on the title screen it skips the logo animation once the logo has passed. Update
 * closes the pause version when the game is no longer paused. It also maps Cancel to quitting on
 * the title screen and to unpausing otherwise. Difficulty cycles through three values and is shown
 * as text.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : BaseWindowUI
{
    public string openingSceneName = "OPENING";
    public GameObject continueButton;
    public GameObject newGameWindow;
    public GameObject quitGameButton;
    public GameObject quitGameButtonDEMO;


    private bool isTitleScreen;
    private UnityEngine.UI.Selectable[] buttonSetSaved;
    public UnityEngine.UI.Selectable[] buttonSetDemo;
    public UnityEngine.UI.Selectable[] buttonSetFullGame;
    private bool booted;
    private bool dirtyLogoPass;
    private List<Vector3> spl = new List<Vector3>();

    public GameObject windowPermadeathUnlocked;
    public GameObject windowOhMyGoshiUnlocked;
    public GameObject ohMyGoshiButton;
    public GameObject demoBuyButton;

    private bool dumbgoshcheck;
    public UnityEngine.UI.Text difficultText;

    public void SkipLogoAnimation()
    {
        NextCutscene.logoHasPassed = true;
        dirtyLogoPass = true;
    }
    public override void OnEnable()
    {
        bool demoMode = GameDataHelper.IsDemo();
        
        if (demoBuyButton)
        {
            demoBuyButton.SetActive(GameDataHelper.IsDemo());
        }
        if (!booted)
        {
            booted = true;

        }

        // Only menus configured with a demo button set swap sets. The demo set's container is the
        // first button's grandparent, while the full set's container is its parent.
        if (buttonSetDemo.Length > 0)
        {
            if (demoMode)
            {
                buttonSet = buttonSetDemo;
                buttonSetDemo[0].transform.parent.parent.gameObject.SetActive(true);
                buttonSetFullGame[0].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                buttonSet = buttonSetFullGame;
                buttonSetDemo[0].transform.parent.parent.gameObject.SetActive(false);
                buttonSetFullGame[0].transform.parent.gameObject.SetActive(true);
            }
            // buttonSet and firstSelection are chosen here, before base.OnEnable runs further
            // down.
            firstSelection = buttonSet[0];
            if (ohMyGoshiButton)
            {
                ohMyGoshiButton.SetActive(false);
                // The button's real visibility is decided later in Update, after player data and
                // GameDataHelper are available.
                dumbgoshcheck = true; //Need to wait for Game Data to be loaded
            }
        }
        isTitleScreen = quitGameButton != null;
        // When an unlock notice is shown, this menu deactivates itself and returns before the base
        // enable logic or the difficulty refresh run.
        if (ShowWarningWindow())
        {
            gameObject.SetActive(false);
            return;
        }

        base.OnEnable();
        if (newGameWindow)
        {
            newGameWindow.SetActive(false);
        }

        if (isTitleScreen)
        {
            if (NextCutscene.logoHasPassed || dirtyLogoPass)
            {
                GetComponent<Animator>().SetTrigger("NOW");
            }
        }
        RefreshDifficultDisplay();

    }

    /// <summary>
    /// A missing key or 0 means locked, 1 means unlocked but not yet announced (as the unlocks store
    /// it), and 2 means announced, so each notice shows once. At most one notice shows per enable,
    /// with permadeath first.
    /// </summary>
    private bool ShowWarningWindow()
    {

        int permaUnlocked = pan.PlayerPrefs.GetInt("PERMADEATH_UNLOCKED", 0);
        if (permaUnlocked == 1)
        {
            pan.PlayerPrefs.SetInt("PERMADEATH_UNLOCKED", 2);
            windowPermadeathUnlocked.SetActive(true);
            return true;
        }

        permaUnlocked = pan.PlayerPrefs.GetInt("OH_MY_GOCHI_UNLOCKED", 0);
        if (permaUnlocked == 1)
        {
            pan.PlayerPrefs.SetInt("OH_MY_GOCHI_UNLOCKED", 2);
            windowOhMyGoshiUnlocked.SetActive(true);
            return true;
        }
        return false;
    }

    public override void Update()
    {
        if (dumbgoshcheck)
        {
            // Polled every frame until both are ready, then checked exactly once.
            if (MadMulletCopTM.instance.playerDataLoaded && GameDataHelper.i)
            {
                dumbgoshcheck = false;
                ohMyGoshiButton.SetActive(MadMulletCopTM.IsOhMyGochiEnabled());
            }
        }
        // A pause menu closes itself as soon as the game is unpaused elsewhere. base.Update is
        // skipped on that frame.
        if (!isTitleScreen && !MadMulletCopTM.instance.GameIsPaused())
        {
            gameObject.SetActive(false);
            return;
        }

        if (quitGameButton)
        {
            // On the title screen, Cancel presses the quit button that matches the build: the demo
            // one or the full one.
            MenuShortcuts.instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.Cancel, StringMap.getText("SHORTCUT_QUITGAME"));
            if (PlayerInput.GetDefaultPlayer().PressedCancel())
            {
                if (GameDataHelper.IsDemo())
                {
                    PlayerInput.FakeButtonClickAt(quitGameButtonDEMO);
                }
                else {
                    PlayerInput.FakeButtonClickAt(quitGameButton);
                }

            }
        }
        else {
            // The pause menu clears the Cancel label but still unpauses on Cancel.
            MenuShortcuts.instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.Cancel, "");
            if (PlayerInput.GetDefaultPlayer().PressedCancel())
            {
                MadMulletCopTM.UnpauseGame();

            }
        }

        base.Update();
    }
    public void UnpauseGame()
    {
        MadMulletCopTM.UnpauseGame();
    }

    public void QuitGameCall()
    {
        Debug.Log("Quit Game Call");
        Application.Quit();
    }
    public void ShowNewGameMenu()
    {
        newGameWindow.SetActive(true);
    }

    public void ClickedDifficulty() {
        // The enum is stepped as an int and wrapped after 2, so it goes 0→1→2→0. Pressing at 2
        // gives 3, which becomes 0.
        int lastDifficult = (int)MadMulletCopTM.instance.gameDifficulty;
        lastDifficult++;
        if (lastDifficult > 2)
        {
            lastDifficult = 0;
        }
        MadMulletCopTM.instance.gameDifficulty = (MadMulletCopTM.GameDifficulty)lastDifficult;

        RefreshDifficultDisplay();
    }

    private void RefreshDifficultDisplay() {
        if (difficultText && MadMulletCopTM.instance)
        {
            // The enum member name is shown directly as the label.
            difficultText.text = "Difficulty: " + MadMulletCopTM.instance.gameDifficulty.ToString();
        }

    }
}
