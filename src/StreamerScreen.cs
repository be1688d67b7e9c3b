/*
 * Runs the streamer overlay that frames the player's view at game over, during elevator and shop
 * breaks, and during cutscenes. It switches the window, render-to-texture camera, alive or dead
 * site visuals, mascot speech and retry UI. Only the first instance is kept in the static field;
 * later copies disable themselves. The state field decides what Update does: game over runs the
 * kiosk timeout, and both game over and elevator play a speech queued in nextSpeech. A retry
 * without a checkpoint is a handshake. InitRetryOperation clears three flags, outside calls set
 * them through the Flag methods, and UpdateRestartOps signals MainPlayer once all three are set.
 */
using UnityEngine;
using TMPro;
using InControl;
using UnityEngine.UI;
using UnityEngine.Video;

public class StreamerScreen : MonoBehaviour
{
	public static StreamerScreen instance;

	public GameObject staticEffect;
	public GameObject retryButton;
	public GameObject retryButtonEndlessVer;
	public GameObject mainStreamerGameObject;
	public Image[] coloredSiteImages;
	public Graphic[] coloredSiteElements;
	public GameObject lifeExpectancyWarning;
	public Text debugText;
	public Color colorDead = Color.red;
	public Color colorAlive = Color.green;
	private bool forceStreamerMode;
	/// <summary>
	/// Text key queued for endless mode; Update speaks it once the mascot finishes talking and then
	/// empties it. An empty string means nothing is queued.
	/// </summary>
	private string nextSpeech = "";

	/// <summary>
	/// ShowStreamerScreen returns early when the screen is already in the requested state.
	/// </summary>
	internal void ForceStreamerMode(bool forceStreamerMode)
	{
		this.forceStreamerMode = forceStreamerMode;
		ShowStreamerScreen(forceStreamerMode);
	}

	public Animator cardioAnimator;
	public MascotSys mascotSys;
	public GameObject[] aliveObjects;
	public GameObject[] deadObjects;

	public IngameShop ingameShop;
	public TextMeshProUGUI timerText;
	public ParticleSystem lotsOfLikes;
	public Image loadbar;
	private float loadbarMaxWid;

	/// <summary>
	/// A second instance returns here before touching its own buttons, so it cannot hide the retry
	/// UI owned by the kept instance.
	/// </summary>
	private void Awake()
	{
		if (!instance)
			instance = this;
		else
		{
			enabled = false;
			return;
		}
		retryButton.SetActive(false);
		if (retryButtonEndlessVer)
		{
			retryButtonEndlessVer.SetActive(false);
		}
		SetSiteColorsToDead(false);
		debugText.text = "";
		InitLoadBar();
	}

    /// <summary>
    /// Records the bar width and hides the bar's parent. Without a loadbar nothing happens, and
    /// ShowLoadbar(float) checks for it too.
    /// </summary>
    private void InitLoadBar()
    {
        if (loadbar)
        {
            loadbarMaxWid = loadbar.rectTransform.sizeDelta.x;
            ShowLoadbar(false);
        }
    }

    /// <summary>
    /// Toggles the bar's parent object rather than the bar, so any frame around it shows and hides
    /// with it. Callers check loadbar first.
    /// </summary>
    private void ShowLoadbar(bool show) {loadbar.transform.parent.gameObject.SetActive(show);}
    /// <summary>
    /// A negative ratio hides the bar. Example: 0.4 shows it with fillAmount 0.4. Nothing happens
    /// while the GameDataHelper switch is off.
    /// </summary>
    public void ShowLoadbar(float ratio)
    {
        if(!GameDataHelper.i.showLoadBarAtStreamerScreen || !loadbar)
            return;

        if(ratio >= 0) {
            ShowLoadbar(true);
            loadbar.fillAmount = ratio;
        } else 
            ShowLoadbar(false);
    }

    /// <summary>
    /// Holds one of the st_ values below, which serve as constants; st_waitingForCutscene uses 666
    /// so it cannot clash with the small ones.
    /// </summary>
    private int state = 0;
    private int st_restMode = 0;
    private int st_gameover = 1;
    private int st_waitingForCutscene = 666;
    private int st_elevator = 2;
    /// <summary>
    /// Ultimate endless mode only resets the mascot with empty strings. In other endless modes the
    /// retry line is picked and then replaced by an endless start line.
    /// </summary>
    public void ShowRetryText()
    {
        if (MadMulletCopTM.IsUltimateEndlessGame())
        {
            instance.mascotSys.TalkAgain("", ""); 
            return;
        }

        string subtitleCode = "";
        string audioCode = "";
        string txt = StringMap.GetRandomText("MC_RETRY_1", out subtitleCode, out audioCode);
        if (MadMulletCopTM.IsEndlessGame())
        {
            txt = StringMap.GetRandomText("MC_ENDLESS_START_1", out subtitleCode, out audioCode);
        }
        mascotSys.TalkTextAndAudio(txt, subtitleCode, audioCode);
        mascotSys.TheresMoreToSkip(false);
    }

    
    private void ShowTimerText(bool showTimerText)
    {
        timerText.transform.parent.gameObject.SetActive(showTimerText);
    }
    
    /// <summary>
    /// Static, so it works on instance. nextSpeech is emptied first so a stale queued line cannot
    /// play after this one.
    /// </summary>
    private static void ShowGameoverText()
    {
        string subtitleCode = "";
        string audioCode = "";
        instance.nextSpeech = ""; //pre set a null next speech

        string txt = StringMap.GetRandomText("MC_GAMEOVER_1", out subtitleCode, out audioCode);
        // Endless games other than sniper-only announce the lost upgrades and queue
        // MC_ENDLESS_GAMEOVER_1, which Update plays after this line ends.
        if(MadMulletCopTM.IsEndlessGame() && !MadMulletCopTM.IsEndessSniperOnly()) 
        {
                txt = StringMap.GetRandomText("MC_ENDLESS_LOSTUPGRADES_1", out subtitleCode, out audioCode);
                instance.nextSpeech = "MC_ENDLESS_GAMEOVER_1";
        }
        else if (pelderen.Utils.Random(0, 1f) < 0.3f)
        {
            int lineNumber = pelderen.Utils.Random(4, 11);
            audioCode = "MC_ENDLESS_GAMEOVER_" + lineNumber.ToString();
            txt = StringMap.GetText(audioCode, out subtitleCode);
        }
        instance.mascotSys.TalkTextAndAudio(txt, subtitleCode, audioCode);
        instance.mascotSys.TheresMoreToSkip(false);

    }

    /// <summary>
    /// Picks the mascot line for arriving at the elevator shop. The final boss shop has a fixed
    /// line, and a checkpoint plays the chapter cutscene instead of a line.
    /// </summary>
    private void ShowShopIntroText()
        {
            string subtitleCode = "";
            string audioCode = "";
            nextSpeech = "";   //pre set a null next speech
           
            if (MMC.instance.IsFinalbossShop())
            {
                audioCode = "MC_TUTCALT_6";
                string txt = StringMap.GetText(audioCode, out subtitleCode);
                instance.mascotSys.TalkTextAndAudio(txt, subtitleCode, audioCode);
                mascotSys.TheresMoreToSkip(false);
                return;
            }
            if (!MainPlayer.instance.IsOnCheckpoint())
            {
                string txt = "";
                float rnd = pelderen.Utils.Random(0f, 1f);
                // Talks only when the roll is at or above the no-talk chance. With a chance of
                // 0.3, a roll of 0.2 leaves audioCode empty, so nothing is spoken below.
                if (GameDataHelper.i.streamerNoTalkChanceOnShop <= rnd)
                {
                    if (pelderen.Utils.headOrTails())
                    {
                        txt = StringMap.GetRandomText("MC_PRESHOP_1", out subtitleCode, out audioCode);
                    }
                    else
                    {
                        int lineNumber = pelderen.Utils.Random(4, 11);
                        audioCode = "MC_ENDLESS_GAMEOVER_" + lineNumber.ToString();
                        txt = StringMap.GetText(audioCode, out subtitleCode);
                    }
                }

                if (MadMulletCopTM.IsEndlessGame())
                {
                    // In endless mode a second roll, at or below the no-talk chance, replaces
                    // whatever line was chosen above.
                    if (pelderen.Utils.Random(0f, 1f) <= GameDataHelper.i.streamerNoTalkChanceOnShop)
                    {
                        // Floor 0 gets the welcome line; later floors get a pre-shop line, or the
                        // won line when EndlessTimeDecreaseNextFloor is true.
                        if (MMC.instance.GetCurrFloorNumber() > 0)
                        {
                            if (!MainPlayer.instance.EndlessTimeDecreaseNextFloor())
                            {
                                if (pelderen.Utils.headOrTails())
                                {
                                    txt = StringMap.GetRandomText("MC_PRESHOP_1", out subtitleCode, out audioCode);
                                }
                                else
                                {
                                    txt = StringMap.GetRandomText("MC_PRESHOP_1", out subtitleCode, out audioCode);
                                }
                            }
                            else
                            {
                                txt = StringMap.GetRandomText("MC_ENDLESS_WON_1", out subtitleCode, out audioCode);
                            }
                        }
                        else
                        {
                            audioCode = "MC_ENDLESS_WELCOME";
                            txt = StringMap.GetText(audioCode, out subtitleCode);
                        }
                    }

                    nextSpeech = "";

                }

                // An empty audioCode means no line was picked. The mascot stays silent, but the
                // skip marker is still cleared.
                if (audioCode != "")
                    instance.mascotSys.TalkTextAndAudio(txt, subtitleCode, audioCode);

                mascotSys.TheresMoreToSkip(false);
            }
            else
            {
                ShowCheckpointCutscene();
            }
        }

    /// <summary>
    /// The chapter index is capped at the last entry. With 5 entries, chapter 7 uses index 4. An
    /// empty key skips the cutscene and reports completion at once, so the upgrades flow still
    /// continues.
    /// </summary>
    public void ShowCheckpointCutscene()
    {
        int chapterIndex = MMC.GetCurrentChapterIndex();
        if (chapterIndex >= postTutorialCutscenes.Length)
            chapterIndex = postTutorialCutscenes.Length - 1;

        string key = instance.postTutorialCutscenes[chapterIndex];

        Debug.Log("CHeckpoint chat data: " + chapterIndex + " key: " + key);
        if (key != "")
        {
            ShowCutscene(key);
        }
        else {
          FlagElevatorCutsceneComplete(); 
        }
    }

    public string[] postTutorialCutscenes;

    public IngameCutscene lastTutorialCutscene;
    public Transform tutorialCutsceneParent;
    /// <summary>
    /// Lets an active cutscene finish before destroying it. The field is set to null even when the
    /// object is already gone.
    /// </summary>
    private void ClearExistingCutscene()
    {
        if (lastTutorialCutscene)
        {
            Debug.Log("DESTROY "+lastTutorialCutscene+" obj");
            lastTutorialCutscene.FinishIfActive();
            Destroy(lastTutorialCutscene.gameObject);
        }
        lastTutorialCutscene = null;
    }

    /// <summary>
    /// The key must name a prefab under Resources/elevatorcutscenes that carries an IngameCutscene
    /// component. Setting state to waiting stops the game-over and elevator branches in Update
    /// until another state is set.
    /// </summary>
    private void ShowCutscene(string key)
    {
        ClearExistingCutscene();
        GameObject go = Instantiate(Resources.Load("elevatorcutscenes/" + key), tutorialCutsceneParent) as GameObject;

        lastTutorialCutscene = go.GetComponent<IngameCutscene>();
        lastTutorialCutscene.InitCutscene(0);

        instance.state = instance.st_waitingForCutscene;
    }

    /// <summary>
    /// Hands control back to MainPlayer to close the upgrades screen.
    /// </summary>
    public void FlagElevatorCutsceneComplete()
    {
        MainPlayer.instance.NewUpgradesScreenFinished();
    }

    /// <summary>
    /// Picks the mascot line for leaving the shop. A checkpoint uses its own line only if that
    /// audio event exists.
    /// </summary>
    private void ShowShopOutroText()
        {
            string subtitleCode = "";
            string audioCode = "";
            string txt = StringMap.GetRandomText("MC_AFTER_PURCHASE_1", out subtitleCode, out audioCode);

            if (MainPlayer.instance.IsOnCheckpoint() && AudioManager.instance.ContainsAudioEvent("MC_AFTER_PURCHASE_CHECKPOINT_1"))
            {
                txt = StringMap.GetRandomText("MC_AFTER_PURCHASE_CHECKPOINT_1", out subtitleCode, out audioCode);
                Debug.Log("is new chapter lets show the audio for new chapter arrival: " + txt);
            }
            else
            {
                if (MadMulletCopTM.IsEndlessGame())
                {
                    if (MainPlayer.instance.EndlessTimeDecreaseNextFloor())
                    {
                        // Example: a next-floor maximum time of 30 gives "MC_ENDLESS_SECS_30". The
                        // life expectancy warning stays on until Clear or ResetToMainMenu hides
                        // it.
                        audioCode = "MC_ENDLESS_SECS_" + MainPlayer.instance.GetNextFloorMaxTime().ToString();
                        txt = StringMap.GetText(audioCode, out subtitleCode);
                        lifeExpectancyWarning.SetActive(true);
                    }
                    else if (GameDataHelper.i.streamerNoTalkChanceOnShop > pelderen.Utils.Random(0, 1f))
                    {
                        txt = audioCode = "";
                    } else if (pelderen.Utils.headOrTails())
                    {
                        txt = StringMap.GetRandomText("MC_ENDLESS_START_1", out subtitleCode, out audioCode);
                    }
                    else {
                        int lineNumber = pelderen.Utils.Random(2, 4);
                        audioCode = "MC_AFTER_PURCHASE_" + lineNumber.ToString();
                        txt = StringMap.GetText(audioCode, out subtitleCode);
                    }
                }
                else if (GameDataHelper.i.streamerNoTalkChanceOnShop > pelderen.Utils.Random(0, 1f))
                {
                    txt = audioCode = "";
                }
            }

            if (audioCode != "")
                instance.mascotSys.TalkTextAndAudio(txt, subtitleCode, audioCode);

            mascotSys.TheresMoreToSkip(false);
        }

    /// <summary>
    /// Only the kept instance runs this. Without a MainPlayer the screen is hidden for good. Since
    /// streamerscreenon is still false, ShowStreamerScreen(false) returns at once, and Clear does
    /// the actual teardown.
    /// </summary>
    void Start()
        {
            if (instance == this)
            {
                state = st_restMode;
                if (!MainPlayer.instance)
                {
                    HoldYourHorsesThisIsOffGame();
                    return;
                }
                ShowStreamerScreen(false);
                SetSiteColorsToDead(false);
                Clear();
            }
        }
    public static bool IsOnStreamerMode()
    {
        if (!instance) return false;
        return instance.streamerscreenon;
    }

    /// <summary>
    /// Clears only the on-screen flag and the window; the camera render target is left unchanged.
    /// </summary>
    private void HoldYourHorsesThisIsOffGame()
    {
        streamerscreenon = false;
        EnableStreamerWindowObject(false);
    }

    public RenderTexture playerScreenRenderTexture;

    public RawImage playerScreen;
    public Animator heartbeatAnimator;
    public Animator screenAnimator;

    public AnimatedImage[] hearts;

    public RenderTexture GetRenderTexture()
    {
        return playerScreenRenderTexture;
    }

    /// <summary>
    /// Loops the heart animations from frame 0.
    /// </summary>
    private void SetHeartsBeating()
    {
        foreach (AnimatedImage img in hearts)
        {
            img.SetLooping(true);
            img.ForcePlayZero();
        }
    }

    /// <summary>
    /// Restarts the hearts from frame 0 without looping, so they play one last beat and stop.
    /// </summary>
    private void SetHeartsLastBeatin()
    {
        foreach (AnimatedImage img in hearts)
        {
            img.SetLooping(false);
            img.ForcePlayZero();
        }
    }

    public void SetHeartBeating(bool beatin)
        {
            if (beatin)
                SetHeartsBeating();
            else
                SetHeartsLastBeatin();
        }

        /// <summary>
        /// true gives the dead look: IsAliver false, colorDead, a final heartbeat, alive objects
        /// off and dead objects on. false gives the reverse.
        /// </summary>
        public void SetSiteColorsToDead(bool paintItRed = true)
        {
            cardioAnimator.SetBool("IsAliver", !paintItRed);

            if (paintItRed)
                PaintSite(colorDead);
            else
                PaintSite(colorAlive);
            SetHeartBeating(!paintItRed);

            foreach (GameObject obj in aliveObjects)
                obj.SetActive(!paintItRed);

            foreach (GameObject obj in deadObjects)
                obj.SetActive(paintItRed);

        }

        private void PaintSite(Color c)
        {
            foreach (Graphic img in coloredSiteElements)
                img.color = c;
        }

        public void ExitAnimationCompleted()
        {
            Clear();
        }

        public void IntroAnimationStarted()
        {
        }

        /// <summary>
        /// Hides the static. At game over it shows the retry UI. In endless mode it uses the
        /// endless panel and starts its upload; without that panel it registers high scores on the
        /// standard panel first.
        /// </summary>
        public void IntroAnimationComplete()
        {
            instance.staticEffect.SetActive(false);
            if (state == st_gameover)
            {
                if (MadMulletCopTM.IsEndlessGame())
                {
                    if (retryButtonEndlessVer)
                    {
                        retryButtonEndlessVer.SetActive(true);
                        retryButtonEndlessVer.GetComponentInChildren<EndlessResultsScreen>().InitUploadProcess();
                    }
                    else
                    {
                        retryButton.GetComponent<RetryPanel>().RegisterHighScores();
                        retryButton.SetActive(true);
                    }

                }
                else
                    retryButton.SetActive(true);
            }
        }

    private void ReturnToMainMenu()
    {
        MadMulletCopTM.instance.ReturnToMainMenu();
        ResetToMainMenu();
    }

        /// <summary>
        /// Kiosk builds count restarts under DEMODEATHS. Example: with a limit of 3 and a stored
        /// count of 2, the count becomes 3 and the player goes to the main menu instead of
        /// retrying. A limit of 0 or less turns this off.
        /// </summary>
        public void ClickedRestartOnGameover()
        {
            Debug.Log("--clicked on restart-- state: " + state);
            if (GameDataHelper.i.isKiosk)
            {
                int currentr =  CurrentSaveData.GetInt("DEMODEATHS", 0);
                currentr++;
                CurrentSaveData.AddInt("DEMODEATHS", currentr);
                if(GameDataHelper.i.demoMaxDeathsPerSession > 0 && currentr >= GameDataHelper.i.demoMaxDeathsPerSession)
                {
                    ReturnToMainMenu();
                    return;
                }
            }

            state = st_gameover;
            // The large negative value keeps the kiosk timeout in Update from firing while the
            // restart is under way.
            gameoverTimer = -666666f;
            ClearExistingCutscene();
            

            ScreenBlinker.BlinkRetryGame();
            // A checkpoint restart happens at once and returns to rest mode. Otherwise the restart
            // handshake begins.
            if (MainPlayer.HasCheckpoint())
            {
                MainPlayer.RestartOnCheckpoint();
                state = st_restMode;
            }
            else
            {
                InitRetryOperation();
            }
            SetSiteColorsToDead(false);

            retryButton.SetActive(false);
            if (retryButtonEndlessVer)
            {
                retryButtonEndlessVer.SetActive(false);
            }

        }

        /// <summary>
        /// Returns false when there is no instance as well as during a restart.
        /// </summary>
        public static bool IsNotOnRestart()
        {
            if (!instance) return false;
            return instance.onRestartOperation == -1;
        }

        /// <summary>
        /// -1 means idle and 1 means a retry handshake is in progress.
        /// </summary>
        private int onRestartOperation = -1;

        /// <summary>
        /// A call made while a retry is already running returns without starting another. The three
        /// flags are cleared before the load is requested, so flags from an earlier retry cannot
        /// complete this one at once.
        /// </summary>
        private void InitRetryOperation()
        {
            if (onRestartOperation == 1)
            {
                Debug.Log("NULLREF trying to call atention BUG");
                return;
                 
            }
            onRestartOperation = 1;
            levelLoadCompleted = false;
            playerRestartRefFound = false;
            playerClickedRestartButton = false;

            if (MadMulletCopTM.IsEndlessGame() && EndlessResultsScreen.instance && EndlessResultsScreen.instance.ShowLeaderboards())
            {
                Debug.Log("---init retry - endless mode");
                InGameHud.instance.ShowLeaderboards(true);
            }
            else
            {
                Debug.Log("---init retry - standard mode");
                InGameHud.instance.hintsManager.Reset();
                InGameHud.instance.ShowHint(true, true);
            }
            staticEffect.SetActive(true);
            // Ultimate endless mode loads its outro instead of retrying the level.
            if (MadMulletCopTM.IsUltimateEndlessGame())
            {
                MMC.LoadUltimateEndlessOutro();
                Debug.Log("---init retry - endless end");
            }
            else
            {
                Debug.Log("---init retry - retry level");
                MMC.RetryCurrentLevel();
            }

        }

    internal bool levelLoadCompleted = false;
    internal bool playerRestartRefFound = false;
    internal bool playerClickedRestartButton = false;

    internal void FlagClickedRestart()
    {
        Debug.Log("-=Player clicked Restart=-");
        playerClickedRestartButton = true;
    }
    /// <summary>
    /// Also marks the level as loaded, so FlagLevelLoaded does not have to arrive separately.
    /// </summary>
    internal void FlagPlayerRestartFound()
    {
        playerRestartRefFound = true;
        levelLoadCompleted = true;
    }

    internal void FlagLevelLoaded()
    {
        levelLoadCompleted = true;
    }

    /// <summary>
    /// Called every frame from Update. The three flags may arrive in any order, and
    /// FlagRestartReady fires only once because the operation returns to -1.
    /// </summary>
    private void UpdateRestartOps()
    {
        if (onRestartOperation == 1)
        {
            bool finishedRetrySituation = false;
            if (levelLoadCompleted && playerRestartRefFound && playerClickedRestartButton)
            {
                finishedRetrySituation = true;
            }
            if (finishedRetrySituation)
            {
                onRestartOperation = -1;
                MainPlayer.instance.FlagRestartReady();
            }
        }
    }

    public void LateLevelLoadRequest()
    {
        MMC.RetryCurrentLevel();
    }

    /// <summary>
    /// Does nothing without an instance. Starts the kiosk timer at 0 and shows the screen in the
    /// game-over state.
    /// </summary>
    public static void ShowGameoverScreen()
        {
        if (!instance)
            return;
        instance.ShowTimerText(true);

            instance.gameoverTimer = 0;
            instance.state = instance.st_gameover;

            instance.staticEffect.SetActive(true);
            // Evaluates the animator with zero elapsed time so its current state is applied before
            // ShowStreamerScreen sets the enter trigger.
            instance.screenAnimator.Update(0);
            instance.ShowStreamerScreen(true);

            if (FirstDeathCondition())
            {
                instance.ShowCutscene(instance.cutsceneFirstDeath);
                instance.state = instance.st_waitingForCutscene;
                CurrentSaveData.AddInt("TUT_DEAD1", 1);
            }
            else
            {
                ShowGameoverText();
            }

            instance.SetSiteColorsToDead(true);
            HudPhone.ShowDeathHand();

        }
    public string cutsceneFirstDeath;

    /// <summary>
    /// Returns all per-game fields to their starting values so the next game has no queued speech,
    /// leftover restart flags, open cutscene or visible warning.
    /// </summary>
    internal void ResetToMainMenu()
    {
        state = st_restMode;
        screenAnimator.SetTrigger("Reset");
        retryButton.SetActive(false);
        if (retryButtonEndlessVer)
        {
            retryButtonEndlessVer.SetActive(false);
        }
        SetSiteColorsToDead(false);
        HoldYourHorsesThisIsOffGame();
        ClearExistingCutscene();
        onRestartOperation = -1;
        levelLoadCompleted = false;
        playerRestartRefFound = false;
        playerClickedRestartButton = false;
        nextSpeech = "";
        lifeExpectancyWarning.SetActive(false);

        lotsOfLikes.Stop();
    }

        private static bool FirstDeathCondition()
        {
            return false;
        }

        /// <summary>
        /// Unscaled seconds since game over, counted only in kiosk builds.
        /// </summary>
        private float gameoverTimer;
        /// <summary>
        /// Unscaled seconds since the screen was locked on; the gamepad mute shortcut appears after
        /// 4.
        /// </summary>
        private float streamerMuteByButtonDelay;
        /// <summary>
        /// Set after the shop outro to block the gamepad mute shortcut;
        /// ChangeStreamerModeLock(true) clears it.
        /// </summary>
        private bool noMuteFlag;
        private bool streamerscreenon;

        /// <summary>
        /// Flips the stored mute property, then applies it through UpdateMuteSituation.
        /// </summary>
        public void SwapMute()
        {
            bool muted = MadMulletCopTM.instance.IsStreamerMuted();
            muted = !muted;
            MadMulletCopTM.instance.SetPropertyBool(MadMulletCopTM.PropertyType.streamerMuted, muted);
            UpdateMuteSituation();
        }

        public void UpdateMuteStreamer()
        {
            UpdateMuteSituation();
        }

        /// <summary>
        /// The mute icon changes only while the screen is on and a mute object exists; the audio
        /// mute always follows the property.
        /// </summary>
        private void UpdateMuteSituation()
        {
            bool mute = MadMulletCopTM.instance.GetPropertyBool(MadMulletCopTM.PropertyType.streamerMuted);

            if (streamerscreenon && mascotSys && mascotSys.muteObject)
            {
                mascotSys.muteObject.SetActive(mute);
            }

            AudioManager.instance.StreamerSetToMute(mute);
        }

    private void Update()
    {
        if(streamerscreenon && HudPhone.instance) {
            timerText.text = HudPhone.instance.GetTimerTextWithSec(timerText.fontSize);
        }

        if (streamerscreenon)
        {
            streamerMuteByButtonDelay += Time.unscaledDeltaTime;
            // The shortcut needs all of these: not paused, more than 4 seconds on screen, a
            // gamepad, elevator mode and no shop outro yet. The dash button then toggles mute.
            if (!MadMulletCopTM.IsGamePaused() && streamerMuteByButtonDelay > 4 && PlayerInput.IsGamepad() && MainPlayer.instance && MainPlayer.instance.IsOnElevatorMode() && !noMuteFlag)
            {
                MenuShortcuts.ShowMuteOption();
                if (PlayerInput.player.DashButtonWasPressed())
                {
                    SwapMute();
                }
            }
        }

        UpdateRestartOps();
        if (state == st_gameover)
        {if (GameDataHelper.i.isKiosk)
            {
                gameoverTimer += Time.unscaledDeltaTime;
                // After 60 seconds on the game-over screen a kiosk returns to the main menu.
                // Resetting the timer makes this happen only once.
                if (gameoverTimer > 60)
                {
                    gameoverTimer = -666666f;
                    ReturnToMainMenu();
                }
            }
        }
        if (state == st_elevator || state == st_gameover)
        {
            // A queued endless line waits until the mascot finishes talking, then plays once.
            if (MadMulletCopTM.IsEndlessGame() && mascotSys.FinishedTalking() && nextSpeech!="")
            {
                string subtitleCode = "";
                string txt = StringMap.GetText(nextSpeech, out subtitleCode);
                instance.mascotSys.TalkTextAndAudio(txt, subtitleCode, nextSpeech);
                mascotSys.TheresMoreToSkip(false);
                nextSpeech = "";
            }
        }
    }


        public static void ShowElevatorScreen()
        {
            Debug.Log("Streamer Screen: ShowElevatorScreen()");
            instance.chatIndex = -1;
            instance.ShowTimerText(false);
            instance.state = instance.st_elevator;
            instance.ShowStreamerScreen(true);
            // Invoke calls ShowCellphoneWithShop by name after 2 seconds, so renaming that method
            // would silently stop the shop intro.
            instance.Invoke("ShowCellphoneWithShop", 2);
            instance.ShowLotsOfLikes();
        }

        public void ShowShopScreen()
        {
            ShowStreamerScreen(true);
            ingameShop.openOnBegin = true;
            Debug.Log("SHOP STATE: SETTING TO SHOW");
            InGameHud.instance.ShowShop(true);
        }
        public void ShowLotsOfLikes()
        {
            instance.lotsOfLikes.Play();
        }

        public bool IsShopAvailable()
        {
            return ingameShop.IsShopAvailable();
        }

        public void ShowCellphoneWithShop()
        {
            Debug.Log("StreamerScreen: ShowCellphoneWithShop()");
            instance.ShowShopIntroText();
        }

        public static void HideShopScreen(BaseShopButton btt)
        {
            instance.ingameShop.CloseShop(btt);
        }

        private int chatIndex = -1;

        /// <summary>
        /// Shows the outro line and then blocks the gamepad mute shortcut until the screen is
        /// locked on again.
        /// </summary>
        internal static void ShowAftershopScreen()
        {
            instance.ShowTimerText(true);
            instance.ShowShopOutroText();

            instance.noMuteFlag = true;
        }

        public static void ExitRestScreen()
        {
            instance.ShowStreamerScreen(false);
        }

        /// <summary>
        /// No-op when the state is unchanged. Showing resets the mascot, locks streamer mode,
        /// renders the camera to the texture and enables the window. Hiding only sets ShowExit;
        /// streamerscreenon stays true until Clear runs, for example from ExitAnimationCompleted.
        /// </summary>
        private void ShowStreamerScreen(bool showIt)
        {
            if (showIt == streamerscreenon)
                return;
            Debug.Log("----Show it? " + showIt);
            if (showIt)
            {
                instance.mascotSys.TalkAgain("", "");
                ChangeStreamerModeLock(true);
                PlayerCameraControl.instance.RenderToRendertexture(true);
                EnableThisObject(true);
                EnableStreamerWindowObject(true);
                screenAnimator.SetTrigger("ShowEnter");
            }
            else
            {
                screenAnimator.SetTrigger("ShowExit");
            }

        }

        /// <summary>
        /// Restarts the mute-shortcut delay on every change and refreshes the black bars, which
        /// depend on this mode.
        /// </summary>
        internal void ChangeStreamerModeLock(bool newval)
        {
            streamerscreenon = newval;
            streamerMuteByButtonDelay = 0;
            if (newval)
                noMuteFlag = false; //noFlag unset automatically
            MadMulletCopTM.instance.RefreshWideBlackBars();
        }

        private void EnableStreamerWindowObject(bool enableIt)
        {
            mainStreamerGameObject.gameObject.SetActive(enableIt);
        }

        public void EnableThisObject(bool enableIt)
        {
            EnableStreamerWindowObject(enableIt);
        }

        /// <summary>
        /// Static, so an instance must exist. Undoes everything ShowStreamerScreen(true) turned on
        /// and removes any open cutscene.
        /// </summary>
        internal static void Clear()
        {
            PlayerCameraControl.instance.RenderToRendertexture(false);
            instance.ChangeStreamerModeLock(false);
            instance.EnableThisObject(false);
            instance.lifeExpectancyWarning.SetActive(false);
            instance.ClearExistingCutscene();
        }

        /// <summary>
        /// Brings the window and render-to-texture camera back after a checkpoint revival without
        /// changing state.
        /// </summary>
        internal static void PlayerRessurrected()
        {
            instance.staticEffect.SetActive(false);
            instance.EnableStreamerWindowObject(true);
            PlayerCameraControl.instance.RenderToRendertexture(true);
        }
    }
