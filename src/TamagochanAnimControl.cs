/*
 * Runs a virtual-pet minigame or, when not standalone, a scripted chapter scene. In standalone
 * mode Start calls RetryGame, which shows the intro chat and leaves Update idle until InitGameplay
 * moves the pet to stage 1. Survival then raises a random need every few seconds, and SurvivalWin
 * checks the player's choice; an unanswered need kills the pet and the round restarts. Reaching
 * finalStage starts the outro, and GameFinished or ReturnToMainMenu freeze the screen. Otherwise
 * OnEnable runs SetupChapterData, which opens a chat picked by build section and reports
 * completion to permanentModifiersWindow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TamagochanAnimControl : MonoBehaviour
{
    public const string GOSHI_GAME_COMPLETED = "GOSHI_ZEROED";

    public Animator tamagoshiAnimator;
    // food - pet - cure
    // selecion state: highlighted -> selected -> clicked
    [SerializeField] private Button btnFood;
    [SerializeField] private Button btnPet;
    [SerializeField] private Button btnCure;
    /// <summary>
    /// SurvivalWin indexes this list with value - 1, so entry 0 must belong to need 1, entry 1 to
    /// need 2 and entry 2 to need 3.
    /// </summary>
    [SerializeField] private List<GameObject> selectableButtons;


    [Space]
    [SerializeField] private Text totalTimer;
    [SerializeField] private Text survivalTimer;
    [SerializeField] private GameObject survivalTimerBar;
    /// <summary>
    /// deathTimer counts up from 0 while a need is pending, and DIE runs once it exceeds this many
    /// seconds.
    /// </summary>
    [SerializeField] private float secondsOnSurvivalIssueToDie = 30;
    /// <summary>
    /// Example with totalSurvivalWin 1 and finalStage 2: InitGameplay moves to stage 1, the first
    /// correct answer moves to stage 2, and NextEvolution then calls InitEnding.
    /// </summary>
    [SerializeField] private int finalStage = 2;
    [SerializeField] private float deathTimer;
    [Space]
    public float eggTimer = 10;
    /// <summary>
    /// x is the shortest and y the longest wait, in seconds, before Survival raises the next need.
    /// </summary>
    public Vector2 timerSurvivalRandomRange = new Vector2(2.5f, 5); // in seconds duh
    /// <summary>
    /// Correct answers needed in one stage before NextEvolution advances; InitGameplay and the egg
    /// timer preload this count so the pet evolves at once.
    /// </summary>
    public int totalSurvivalWin = 1;
    [Space]
    [Header("Stats (read only)")]
    [SerializeField] private float totalgameTime;
    [SerializeField] private float currTimer;
    [SerializeField] private float currTimerSurvival;
    [SerializeField] private int currStage;
    [SerializeField] private int currSurvivalPoints;
    [Space]
    [SerializeField] private bool inSurvivalIssue;
    [SerializeField] private bool inDeath;
    [SerializeField] private bool inIntro;
    [SerializeField] private bool inEnding;

    public bool isStandalone = true;
    private PermanentModifiersWindow permanentModifiersWindow;
    internal float GetTotalTime() { return totalgameTime; }

    /// <summary>
    /// Sections 0, 1, 3, 4, 5 and 6 give true; 2 and every other value give false.
    /// </summary>
    internal static bool TheresOhMyGoshiTime()
    {
        int v = MMC.instance.GetBuildSection();
        
        return (v == 0 || v == 1 || v == 3 || v == 4 || v == 5 || v == 6);
    }

    /// <summary>
    /// Must run before SetupChapterData reaches ChapterChatCompleted, which uses this reference
    /// without a null check; when the chapter has no chat, that happens inside OnEnable itself.
    /// </summary>
    internal void GetPermsWindowRef(PermanentModifiersWindow permanentModifiersWindow)
    {
        this.permanentModifiersWindow = permanentModifiersWindow;
    }

    /// <summary>
    /// Stays 0 until Survival picks a need, then holds 1, 2 or 3; SurvivalWin compares the pressed
    /// button with it, and DIE picks its message from it.
    /// </summary>
    [SerializeField] private int randomSurvivalAct;
    public GameObject windowEvolving;
    public Text baloonText;
    /// <summary>
    /// Counted down by UpdateExtras, which hides the balloon when it reaches zero; a value at or
    /// below zero means no timed hide is pending.
    /// </summary>
    private float baloonTextTime = 0;
    public ChatSystem introChat;
    public ChatSystem outroChat;
    public GameObject bigBaloon;
    public CanvasGroup mrDopamine;
    private MascotSys mascotSys;
    public GameObject scoreSubmitObj;

    public ChatSystem[] chatsForChapters;

    public bool playMusicAtStart;
    private ChatSystem chat;

    private void Start()
    {
        if (playMusicAtStart)
        {
            MusicPlayer.instance.PlayUnbox();
        }
        // Cached here because the death branch of Update asks this component whether the player
        // may skip.
        mascotSys = mrDopamine.GetComponent<MascotSys>();
        if (isStandalone)
        {
            RetryGame();
        }
    }
    private void OnEnable()
    {
        
        // OnEnable runs on every activation, so a non-standalone instance sets up its chapter
        // scene again each time it is shown.
        if (!isStandalone)
        {
            SetupChapterData();

        }
    }

    private void SetupChapterData()
    {
        // Every chapter chat is hidden first so that only the one chosen below can end up active.
        foreach (var item in chatsForChapters)
        {
            if(item != null)
            item.gameObject.SetActive(false);
        }
        baloonText.transform.parent.gameObject.SetActive(false);
        int chapter = MMC.instance.GetBuildSection();
        Debug.Log("OhMyGoshi Chapter value: " + chapter);
        currTimerSurvival = 5;

        EnableButtons(false);

        totalgameTime = 0;

        inSurvivalIssue = false;
        inDeath = false;
        windowEvolving.SetActive(false);
        currStage = 0;
        inIntro = false;
        ShowBigBaloon(true);
        chat = null;
        // A chapter index past the end of the list leaves chat null, and the scene then completes
        // at once.
        if (chapter < chatsForChapters.Length)
            chat = chatsForChapters[chapter];

        float delay = 0;
        bool hideCanvasGroup = false;
        // chapter 1 - começa do zero e chocando
        if (chapter == 0)
        {
            tamagoshiAnimator.SetTrigger("SetEggFull");
            hideCanvasGroup = true;
            delay = 3.75f;
        }
        else if (chapter == 1)
        {
            hideCanvasGroup = true;
            tamagoshiAnimator.SetTrigger("SetStage2");
        }
        else if(chapter == 4)
        {
            hideCanvasGroup = false;
        }
        else if(chapter == 6)
        {
            hideCanvasGroup = true;
            tamagoshiAnimator.SetTrigger("SetDead");

        }


        if(chat != null)
        {
            Invoke(nameof(LateChptChat), delay);
        }
        else
        {
            ChapterChatCompleted();
            Debug.LogError("SEM CHAT OHMYGOSHI NA LISTA!!!");
        }
       
        
        tamagoshiAnimator.gameObject.SetActive(true);

        // Overrides the zero alpha that ShowBigBaloon just set: chapters 0, 1 and 6 keep the
        // mascot hidden, and every other chapter shows it.
        mrDopamine.alpha = hideCanvasGroup ? 0 : 1;

        (mrDopamine.GetComponent<MascotSys>()).LockSkipIcon(true);
        mrDopamine.GetComponent<MascotSys>().TheresMoreToSkip(false);
    }
    public void LateChptChat()
    {
        chat.ResetChat();
        chat.gameObject.SetActive(true);
    }

    public void ChapterChatCompleted()
    {
        Debug.Log("FLAG OHMYGOSH COMPLETE!!!!");

        if (chat)
        {
            chat.gameObject.SetActive(false);
        }
        permanentModifiersWindow.OhMyGoshiScreenFinished();

    }

    private void RetryGame()
    {
        // Turning the animator's object off and on again restarts its state machine from the
        // default state before a new round.
        tamagoshiAnimator.gameObject.SetActive(false);
        tamagoshiAnimator.gameObject.SetActive(true);

        currTimer = eggTimer;
        currTimerSurvival = UnityEngine.Random.Range(timerSurvivalRandomRange.x, timerSurvivalRandomRange.y);

        EnableButtons(false);

        totalgameTime = 0;

        inSurvivalIssue = false;
        inDeath = false;
        currStage = 0;
        baloonText.transform.parent.gameObject.SetActive(false);
        windowEvolving.SetActive(false);
        // inIntro makes Update return early, so nothing counts down until InitGameplay clears it.
        inIntro = true;
        ShowBigBaloon(true);
        introChat.ResetChat();
        introChat.gameObject.SetActive(true);
    }

    private void InitEnding()
    {
        inEnding = true;
    }

    /// <summary>
    /// The big balloon and the total-timer panel are shown alternately. The mascot is hidden except
    /// during the ending or once the game is frozen; then it stays visible and the survival bar is
    /// hidden.
    /// </summary>
    private void ShowBigBaloon(bool showIt)
    {
        bigBaloon.SetActive(showIt);
        mrDopamine.alpha = 0;

        if (totalTimer)
            totalTimer.transform.parent.gameObject.SetActive(!showIt);

        if (inEnding || dumbF)
        {
            mrDopamine.alpha = 1;
            SetButtsActive(false);
            if (survivalTimerBar) survivalTimerBar.gameObject.SetActive(false);

        }
    }

    public void InitGameplay()
    {
        tamagoshiAnimator.SetTrigger("StartGame");
        Debug.Log("jogo iniciado!");
        inIntro = false;
        ShowBigBaloon(false);
        // Preloading the win count lets NextEvolution advance straight from stage 0 to 1, and
        // because currStage is still 0 the evolving window is not opened.
        currSurvivalPoints = totalSurvivalWin;
        NextEvolution();
    }

    private void EnableButtons(bool v)
    {
        buttonsEnabled = v;
        btnFood.interactable = v;
        btnCure.interactable = v;
        btnPet.interactable = v;
    }

    public void GameFinished()
    {
        dumbF = true;
        inEnding = false;
        ShowBigBaloon(false);
        // Reads, increments and writes back the completion counter, so each call adds one to the
        // value already stored.
        int x = pan.PlayerPrefs.GetInt(GOSHI_GAME_COMPLETED, 0);
        x++;
        pan.PlayerPrefs.SetInt(GOSHI_GAME_COMPLETED, x);

        MadMulletCopTM.instance.FlagPrefsChange();

        // manda pra tela de leaderboards.
        if (scoreSubmitObj)
        {
            scoreSubmitObj.SetActive(true);
            scoreSubmitObj.GetComponentInChildren<EndlessResultsScreen>().InitUploadProcess();
        }
    }

    public void ReturnToMainMenu()
    {
        dumbF = true;
        inEnding = false;
        ShowBigBaloon(false);
    }
    private bool visible = true;

    private bool buttonsEnabled = false;
    private bool dumbF = false;

    private float blinkTimer = 0;
    private float evolvingScreenTime = 0;

    private bool dumbButtsEnabled = false;

    private void Update()
    {
        // Runs before any early return so the evolving window and speech balloon still close on
        // time in every mode.
        UpdateExtras();


        if (!isStandalone)
        {
            UpdateAfterChapterGame();
            return;
        }
        if (dumbButtsEnabled)
            if (PlayerInput.IsGamepad() && !MadMulletCopTM.IsGamePaused())
            {
                PlayerInput.UpdateFocusOnButtons(selectableButtons);
            }

        // Once frozen, Update does nothing else; nothing in this class clears dumbF again.
        if (dumbF)
        {
            blinkTimer -= Time.deltaTime;
            if (blinkTimer < 0)
            {
                // Toggles every 1/8 s, so the timer blinks four full times per second. Adding to blinkTimer
                // keeps the leftover time, so the rate doesn't drift.
                blinkTimer += 1 / 8f;
                visible = !visible;
                if (totalTimer)
                    if (visible)
                    {
                        totalTimer.text = HudPhone.FormatTimeWithHours2(totalgameTime);
                    }
                    else
                    {
                        totalTimer.text = "";
                    }
            }
            return;
        }

        if (inEnding)
        {
            // Waits until the evolving window, which UpdateExtras closes after 2 s, and the big
            // balloon are both gone. Showing the big balloon here keeps this block from running
            // twice.
            if (!bigBaloon.activeSelf && !windowEvolving.activeSelf)
            {
                ShowBigBaloon(true);
                outroChat.gameObject.SetActive(true);
                btnFood.transform.parent.gameObject.SetActive(false);

            }
            return;
        }

        if (inIntro)
        {
            return;
        }

        if (inDeath)
        {
            // Checked every frame: the round restarts as soon as the mascot reports it can be
            // skipped, and until then the mascot keeps being told there is more to skip.
            if (mascotSys.ReadyToSkip())
            {
                RetryGame();
            }
            else
            {
                mascotSys.TheresMoreToSkip(true);
            }

            return;
        }

        totalgameTime += Time.deltaTime;

        TotalGameTimerGUI();

        if (currStage == 0)
        {
            currTimer -= Time.deltaTime;

            if (currTimer <= 0)
            {
                currSurvivalPoints = totalSurvivalWin;
                NextEvolution();
            }
        }

        // The countdown to the next need pauses while one is pending.
        if (currStage > 0 && !inSurvivalIssue)
        {
            Survival();
        }

        // CHECA QUANTO TEMPO FALTA PRA MORRER
        if (inSurvivalIssue)
        {
            deathTimer += Time.deltaTime;

            if (deathTimer > secondsOnSurvivalIssueToDie)
            {
                DIE();
            }
            else if (!baloonText.transform.parent.gameObject.activeSelf)
            {
                ShowBaloonText(StringMap.getText("OMG_HELP"), 66666);
            }
        }

    }

    private void UpdateAfterChapterGame()
    {
    }

    private void DIE()
    {
        EnableButtons(false);
        inDeath = true;
        tamagoshiAnimator.SetTrigger("SetDead");
        Debug.Log("Morreu. Motivo numero: " + randomSurvivalAct);

        // Hides the small balloon and sets its timer to -1 so UpdateExtras stops counting it.
        ShowBaloonText("", -1, true);
        ShowBigBaloon(true);
        if (randomSurvivalAct == 1)
        {
            mrDopamine.GetComponent<MascotSys>().TalkAgain(StringMap.getText("OMG_DETH_STARVATION"));
        }
        else if (randomSurvivalAct == 2)
        {
            mrDopamine.GetComponent<MascotSys>().TalkAgain(StringMap.getText("OMG_DETH_SADNESS"));
        }
        else if (randomSurvivalAct == 3)
        {
            mrDopamine.GetComponent<MascotSys>().TalkAgain(StringMap.getText("OMG_DETH_DISEASE"));
        }
    }

    private void UpdateExtras()
    {
        // evolving screen logic

        if (evolvingScreenTime > 0)
        {
            // Both timers count only while positive, and the frame that brings one to zero or
            // below closes its element; for example, evolvingScreenTime 2 closes the window after
            // about two seconds.
            evolvingScreenTime -= Time.deltaTime;
            if (evolvingScreenTime <= 0)
            {
                windowEvolving.SetActive(false);
            }
        }

        if (baloonTextTime > 0)
        {
            baloonTextTime -= Time.deltaTime;
            if (baloonTextTime <= 0)
            {
                baloonText.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    private void ShowBaloonText(string txt, float time, bool hide = false)
    {

        if (hide)
        {
            baloonText.transform.parent.gameObject.SetActive(false);
            baloonTextTime = -1;


        }
        else
        {
            baloonText.text = txt;
            baloonTextTime = time;
            baloonText.transform.parent.gameObject.SetActive(true);
        }
    }

    public void SurvivalWin(int value)
    {
        // Button presses are ignored while dead, and the pending need is left as it is.
        if (inDeath)
        {
            return;
        }

        // Example: with need 2 pending, value 2 clears it, adds a point, resets the animator's
        // survival state and toggles the buttons off; any other value only shows feedback and lets
        // deathTimer keep running.
        if (value == randomSurvivalAct)
        {
            inSurvivalIssue = false;
            currSurvivalPoints++;
            tamagoshiAnimator.SetTrigger("next");
            tamagoshiAnimator.SetInteger("SurvivalState", 0);
            NextEvolution();
            SurvivalButtonInteractive();
            ShowBaloonText(StringMap.getText("OMG_REPLY_GOOD"), 3);
        }
        else
        {
            ShowBaloonText(StringMap.getText("OMG_REPLY_WRONG"), 3);

            int id = value - 1;

            // value must be at least 1 so that id is a valid index.
            if (selectableButtons.Count > 0 && id < selectableButtons.Count)
            {
                Animator animator = selectableButtons[id].GetComponent<Animator>();
                animator.ResetTrigger("Highlighted");
                animator.ResetTrigger("Pressed");
                animator.ResetTrigger("Selected");
                animator.SetTrigger("Fail");
            }
        }
    }

    private void Survival()
    {
        currTimerSurvival -= Time.deltaTime;
        TotalSurvivalTimerGUI();
        if (currTimerSurvival <= 0)
        {
            currTimerSurvival = UnityEngine.Random.Range(timerSurvivalRandomRange.x, timerSurvivalRandomRange.y);
            // The int overload excludes its upper bound, so the need is 1, 2 or 3.
            randomSurvivalAct = UnityEngine.Random.Range(1, 4);
            tamagoshiAnimator.SetInteger("SurvivalState", randomSurvivalAct);
            // The buttons are off while no need is pending, so this toggle turns them on.
            SurvivalButtonInteractive();
            inSurvivalIssue = true;

            ShowBaloonText(StringMap.getText("OMG_HELP"), 66666);
            deathTimer = 0;
        }
    }

    private void TotalSurvivalTimerGUI()
    {
        // Clamping first keeps the display at 00:00 instead of going negative; for example, 4.7 s
        // gives minutes 0 and seconds 4, shown as 00:04.
        if (currTimerSurvival < 0) currTimerSurvival = 0;
        int minutes = Mathf.FloorToInt(currTimerSurvival / 60);
        int seconds = Mathf.FloorToInt(currTimerSurvival - minutes * 60);
        survivalTimer.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    private void TotalGameTimerGUI()
    {
        if (totalTimer)
            totalTimer.text = HudPhone.FormatTimeWithHours2(totalgameTime);
    }

    private void NextEvolution()
    {
        if (currSurvivalPoints >= totalSurvivalWin)
        {
            // The evolving window is skipped for the first advance out of the egg stage.
            if (currStage != 0)
            {
                windowEvolving.SetActive(true);
            }


            currStage++;
            tamagoshiAnimator.SetInteger("EvoStage", currStage);
            currSurvivalPoints = 0;
            evolvingScreenTime = 2; // in seconds duh

            // Reaching finalStage only sets inEnding; Update then waits for the windows to close
            // before the outro starts.
            if (currStage >= finalStage)
            {
                InitEnding();
            }
        }
    }


    private void SetButtsActive(bool actIt)
    {
        // The survival bar is visible exactly when this flag is off, that is, while no need is
        // pending.
        dumbButtsEnabled = actIt;

        if (survivalTimerBar)
            survivalTimerBar.gameObject.SetActive(!actIt);
    }

    private void SurvivalButtonInteractive()
    {
        // The toggle is based on btnPet alone, so all three buttons must always share one
        // interactable state; EnableButtons and this method keep them in step.
        SetButtsActive(!btnPet.interactable);


        if (btnPet.interactable)
        {
            btnFood.interactable = false;
            btnCure.interactable = false;
            btnPet.interactable = false;


        }
        else
        {
            btnFood.interactable = true;
            btnCure.interactable = true;
            btnPet.interactable = true;



        }
    }
}
