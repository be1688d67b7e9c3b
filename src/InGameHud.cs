/*
 * Runs the in-game heads-up display from one scene instance: signs, screen flashes, the combo bar,
 * pickup panels, GPS pins, the boss bar, shop and menu windows, and a saving icon. Other code
 * reaches it through the static instance, which Awake sets on the first copy by calling Reset;
 * later copies disable themselves. Reset also publishes the main loading screen, ends any running
 * cutscene skip and clears the fade. Each frame, Update fades the flashes, the roulette text and
 * the saving icon, while LateUpdate hides GPS pins that ShowGPSAt did not claim this frame.
 * ResetHud and SetupReturnToMainMenu close the panels when a run ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using FMODUnity;
using FMOD.Studio;
using InControl;
using pan;

public class InGameHud : MonoBehaviour
{
	/// <summary>
	/// Assigned in Reset. ShowComboMultiBar, ShowDamageFlash, ShowPickupFlash and IsShopActive use
	/// it without a null check, so they need Awake to have run first.
	/// </summary>
	public static InGameHud instance;

	public Animator hudAnimator;

	public GameObject stageGoWindow;

	public GameObject gameShop;

	public GameObject newUpgradesOnChapterWindow;

	public CanvasGroup damageBlink;

	public CanvasGroup pickupBlink;

	public GameObject fulllifeSign;

	public GameObject goodboySign;

	public GameObject youwinSign;

	public GameObject fulllifeSodaSign;

	public GameObject congratulationsSign;

	public GameObject endlessWelcomeSign;

	public GameObject checkpointSign;

	public GameObject doubleTimeSign;

	public GameObject gameoverSign;

	public HintsManager hintsManager;

	public LeaderboardsWindow leaderboardsWindow;

	public MainLoading mainLoading;

	public PerksHud perksHud;

	public BossLifeBar bossLifeBar;

	public IngameSubtitles ingameSubtitles;

	public GameObject enterOfflineWarning;

	public FadeControl fadeControl;

	public GameObject extraScreenTimer;

	public CutsceneSys cutsceneSys;

	public DamageIndicator damageIndicator;

	public GameObject cardsMenu;

	public GameObject itemFinishShortcutMessage;
    public NewWeaponIndicator newWeaponIndicator;
    public HudFinalCountdown finalCountdown;

	public Text rouletteText;

	public GameObject[] gameHudLayer;

	/// <summary>
	/// Each non-empty ShowRouletteText sets this to 0.1 seconds, and Update hides the text when it
	/// runs out. The text therefore stays up only while it is refreshed at least that often.
	/// </summary>
	private float rouletteTextTimer;

	public Image comboBar;

    internal void ShowIngameSubtitles(bool v)
    {
        ingameSubtitles.gameObject.SetActive(v);
    }

    /// <summary>
    /// The ratio goes straight into fillAmount. While the fill is above zero, Update blinks the bar
    /// between the two combo colors.
    /// </summary>
    internal static void ShowComboMultiBar(float r)
    {
		instance.comboBar.fillAmount = r;
    }

    internal static void EnterCutsceneMode(bool enableIt)
    {
		if (!instance)
		{
			return;
		}
		// Hides every HUD layer object while cutscene mode is on and shows them again when it is
		// turned off.
		foreach(GameObject go in instance.gameHudLayer)
        {
			go.SetActive(!enableIt);
        }
    }

    public void ShowRouletteText(string t)
	{
		if ((bool)rouletteText)
		{
			// An empty string hides the parent panel. Update takes this path when the timer
			// expires.
			if (t != "")
			{
				rouletteTextTimer = 0.1f;
				rouletteText.text = t;
				rouletteText.transform.parent.gameObject.SetActive(value: true);
			}
			else
			{
				rouletteText.transform.parent.gameObject.SetActive(value: false);
			}
		}
	}

	public GameObject goodluckSign;

	public StreamerScreen streamerScreen;
	public ScreenTarget gpsPinpoint;
    public Hud_ItemPickup itemPickupHud;
	public Hud_ItemPickup itemPickupFullLife;

    public TimedItemHudData[] timedItemHud;

	public LastCardsSavedHud lastCardsSaved;
	public CutsceneSkipper cutsceneSkipper;

	/// <summary>
	/// Pool of GPS pins cloned from gpsPinpoint. It grows and never shrinks. gpsIndex counts the
	/// pins used in the current frame and gpsessesLen tracks the pool size.
	/// </summary>
	private List<ScreenTarget> gpsesses = new List<ScreenTarget>();

	public float gpsTime = 0.2f;

	private int gpsIndex;
	private int gpsessesLen;

	/// <summary>
	/// Each call in a frame claims the next pin, cloning a new one under the template's parent when
	/// the pool is used up. For example, three calls in one frame use pins 0, 1 and 2; if the next
	/// frame makes one call, LateUpdate hides pins 1 and 2.
	/// </summary>
	internal void ShowGPSAt(Vector3 position)
	{
		if (gpsIndex >= gpsesses.Count)
		{
			GameObject fromSpawner = UnityEngine.Object.Instantiate(gpsPinpoint.gameObject, gpsPinpoint.transform.position, gpsPinpoint.transform.rotation, gpsPinpoint.transform.parent);
			gpsesses.Add(fromSpawner.GetComponent<ScreenTarget>());
			gpsessesLen++;
			
		}
		gpsesses[gpsIndex].gameObject.SetActive(value: true);
		gpsesses[gpsIndex].worldPos = position;
		// Every request restarts the 0.2 second window, so pins stay visible only while they keep
		// being requested.
		this.gpsTime = 0.2f;
		gpsIndex++;
	}

	/// <summary>
	/// Zeroing the timer stops LateUpdate's countdown. gpsIndex is left alone because LateUpdate
	/// resets it every frame.
	/// </summary>
	internal void HideGPS()
	{
		gpsTime = 0;
		for (int i = 0; i < gpsesses.Count; i++)
		{
			gpsesses[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Current alpha of the damage overlay. Update lowers it until it reaches zero.
	/// </summary>
	internal float damageFlashRat;

	internal float pickupFlashRat;

	private bool dbl;

	public Color[] comboColors;
    private float fbl;

	public Image pickupImage;
	internal float pickupFlashSpeed = 3f;
	/// <summary>
	/// Last lock state requested, kept only so a log line is written when the state changes.
	/// </summary>
	private static bool oldml;
    internal bool chapterCompleteSilence;
    /// <summary>
    /// Any ShowShop call sets this to true, whether it opens or closes the shop. FlagShopClosing
    /// clears it, and HasShopPermission reads it.
    /// </summary>
    private bool showShopPermission;

    public CanvasGroup isSavingIcon;
	bool isSaving = false;
	float isSavingTimer = 0;

	private void Awake()
	{
		// Runs before the duplicate check, so even a copy that disables itself hides its own
		// pickup panel.
		itemPickupHud.gameObject.SetActive(false);
		if ((bool)instance)
		{
			base.enabled = false;
			return;
		}

		Reset();
	}

	/// <summary>
	/// Shared setup used by Awake and by SetupReturnToMainMenu. hardReset also turns streamer mode
	/// off. secondwind skips publishing and initialising the main loading screen.
	/// </summary>
	private void Reset(bool hardReset=false, bool secondwind = false)
	{
		comboBar.fillAmount = 0;
        chapterCompleteSilence = false;
        hintsManager.gameObject.SetActive(false);
		leaderboardsWindow.gameObject.SetActive(false);


		instance = this;
		
		// Taking the overlays' current alpha lets Update keep fading from whatever is showing
		// instead of snapping to a value.
		damageFlashRat = this.damageBlink.alpha;
		pickupFlashRat = pickupBlink.alpha;
		gameShop.SetActive(false);
        bossLifeBar.HideIfEnabled();
		HideGPS();
		if (!secondwind)
		{
			MainLoading.instance = mainLoading;
			mainLoading.Init();
		}
        cardsMenu.SetActive(false);
        newWeaponIndicator.HideIt();
		
        cutsceneSys.ForceHide();
		if (hardReset)
		{
			streamerScreen.ForceStreamerMode(false);
		}

        // instance was just set to this, so this block acts on this HUD: it ends a cutscene the
        // skipper reports as running and clears the fade.
        if (instance)
        {
            
            if (instance.cutsceneSkipper && instance.cutsceneSkipper.OnCutscene())
            {
                instance.cutsceneSkipper.EnableCutsceneMode(false, null);
            }
            instance.fadeControl.ResetFade();

        }
		MadMulletCopTM.DisableTabScreen(true);
	}

	/// <summary>
	/// Returns true only when a HUD exists and its cutscene system reports a cutscene that needs
	/// wide blockers.
	/// </summary>
	public static bool NeedsWideBlockers()
	{
        if (instance )
        {
			if(instance.cutsceneSys && instance.cutsceneSys.IsOnCutsceneAndNeedsWideBlockers())
            {
				return true;
            }
		}
		return false;
	}


	internal void ShowBossBar(CharacterZero character, bool playBossMusic=true)
	{
		bossLifeBar.ShowBossBar(character, playBossMusic);
	}
	internal void KillBossBar()
    {
		bossLifeBar.ShowKill();
    }
	internal void RecoverBossBar()
    {
		bossLifeBar.Recover();
    }

    internal void ClearScreenMessages()
    {
		goodluckSign.SetActive(false);

    }

    internal void UpdateFinishTime(float finishHimTimer)
    {
		bossLifeBar.UpdateFinishTime( finishHimTimer);
    }

    /// <summary>
    /// LateUpdate runs after every Update, so gpsIndex holds the number of pins requested this
    /// frame. While the timer runs, pins from that index onward are hidden. gpsIndex then returns
    /// to 0, so the next frame's requests reuse the pool from the start.
    /// </summary>
    private void LateUpdate()
	{
        if (gpsTime>0)
		{
            
            gpsTime -= Time.deltaTime;
			if (gpsTime <= 0)
			{
				HideGPS();
			}
			else
			{
				if(gpsIndex <= gpsessesLen)
                {
					for (int i = gpsIndex; i < gpsessesLen; i++)
					{
						gpsesses[i].gameObject.SetActive(false);
					}
				}

			} 
        }
		gpsIndex = 0;

	}

	private void Update()
	{
		// While the player is dead, the damage flash fades at a third of the speed. A 0.85 flash
		// at 4 per second clears in about 0.21 seconds when alive and about 0.64 seconds when
		// dead.
		float t = Time.deltaTime;
		if (MainPlayer.instance != null)
		{
			if (!MainPlayer.instance.IsAlive())
			{
				t = Time.deltaTime * 0.33f;
			}
			if (comboBar.fillAmount>0)
			{
				// Toggles the color every 0.07 seconds. This indexes comboColors[0] and [1], so
				// the array needs at least two entries.
				fbl -= Time.deltaTime;
				if (fbl < 0f)
				{
					fbl += 0.07f;
					dbl = !dbl;
					comboBar.color = (dbl ? comboColors[0] : comboColors[1]);
				}
			}

		}
		else
        {
			// With no player, the combo bar is emptied.
			comboBar.fillAmount = 0;
        }
		if (damageFlashRat > 0f)
		{
			damageFlashRat -= t * 4f;
			damageBlink.alpha = damageFlashRat;
		}
		if (pickupFlashRat > 0f)
		{
			// Uses real frame time, not t, at the speed ShowPickupFlash chose: 1 per second for
			// health and 3 per second otherwise.
			pickupFlashRat -= Time.deltaTime * pickupFlashSpeed;
			pickupBlink.alpha = pickupFlashRat;
		}
		if (rouletteTextTimer > 0f)
		{
			rouletteTextTimer -= Time.deltaTime;
			if (rouletteTextTimer <= 0f)
			{
				ShowRouletteText("");
			}
		}
		// The icon stays fully shown while PlatformManager reports file operations as busy, then
		// the timer starts at 3. It counts down in unscaled time, so it keeps fading while the
		// game is paused. The timer is written straight to alpha, so the visible fade happens only
		// once it drops below 1.
		if (isSaving)
		{
			if (PlatformManager.IsFileOpsBusy() == false)
			{
				isSaving = false;
				isSavingTimer = 3;
			}
		}else if (isSavingTimer > 0)
		{
			isSavingTimer -= Time.unscaledDeltaTime;
			if (isSavingIcon)
			{
				isSavingIcon.alpha = isSavingTimer;
				if (isSavingTimer <= 0)
				{
					isSavingIcon.gameObject.SetActive(false);
				}
			}
		}
	}

	public void ShowOfflineWarning()
	{
		// Turning it off and then on restarts the object's enable callbacks even if it was already
		// showing.
		enterOfflineWarning.SetActive(false);
		enterOfflineWarning.SetActive(true);
	}

    public static void ShowDamageFlash(float ratio = 0.85f)
    {
		// The flash strength is scaled by the screen flash setting. For example, the default 0.85
		// with a 0.5 setting starts at 0.425 alpha.
		ratio *= MadMulletCopTM.instance.GetScreenFlashRatio();
		instance.damageFlashRat = ratio;
		instance.damageBlink.alpha = instance.damageFlashRat;
		
    }

    /// <summary>
    /// Tints pickupImage green for health, which fades slowly at 1 per second, or yellow otherwise,
    /// which fades at 3 per second. The image's own alpha is kept, so only the hue changes.
    /// </summary>
    public static void ShowPickupFlash(bool isHealth = true)
	{
		instance.pickupFlashRat = 1f * MadMulletCopTM.instance.GetScreenFlashRatio();
		float a = instance.pickupImage.color.a;
        Color clr;
		if (isHealth )
		{
			clr = Color.green;
			instance.pickupFlashSpeed = 1;
		}
		else
		{
			clr =  Color.yellow;
			instance.pickupFlashSpeed = 3;
		}
		clr.a = a;
		instance.pickupImage.color = clr;

		instance.pickupBlink.alpha = instance.pickupFlashRat;
	}



	public void ShowFullLifeSign()
	{
		fulllifeSign.SetActive(true);
	}

	public void ShowGoodBoySign()
	{
		goodboySign.SetActive(false);
		goodboySign.SetActive(true);
	}

	public void ShowYouWinSign()
	{
		youwinSign.SetActive(false);
		youwinSign.SetActive(true);
	}

	public void ShowFullLifeSodaSign()
	{
		fulllifeSodaSign.SetActive(true);
	}
    public void ShowGameoverSign()
    {
		gameoverSign.SetActive(true);
    }

    public void LateHideFulllife()
	{
		fulllifeSign.SetActive(false);
	}

	public void ShowGoodluckSign()
	{
		Debug.Log("good luck show on");
		goodluckSign.SetActive(true);
	}

	public void LateHideGoodluck()
	{
		goodluckSign.SetActive(false);
	}

	public void ShowCongratulationsSign()
	{

		// An endless run on floor 0 or below shows the endless welcome sign instead of
		// congratulations.
		if (MadMulletCopTM.IsEndlessGame() && MMC.instance.GetCurrFloorNumber() <= 0)
        {
			endlessWelcomeSign.SetActive(true);
        }
		else
        {
			congratulationsSign.SetActive(true);
		}
	}

	public void ShowCheckpointSign()
	{
		checkpointSign.SetActive(true);
	}

	public void ShowDoubleTimeSign()
	{
		doubleTimeSign.SetActive(true);
	}

	public void LateHideCongratulations()
	{
		congratulationsSign.SetActive(false);
	}

    /// <summary>
    /// Does nothing when the HUD view is off. Full-life pickups, and every pickup when
    /// showPickupItemsOnPhone is off, go to the full-life panel; the rest go to itemPickupHud.
    /// </summary>
    internal void ShowPickupIcon(Sprite icon, int mode = 0, bool isFullLife = false)
    {
        if (!MadMulletCopTM.IsGameHudViewOn())
        {
            return;
        }
        Hud_ItemPickup hud = itemPickupHud;
        if (isFullLife)
        {
            hud = itemPickupFullLife;
        }
        if (!GameDataHelper.i.showPickupItemsOnPhone)
        {
            hud = itemPickupFullLife;
        }
        hud.gameObject.SetActive(true);
        hud.ShowItem(icon, mode);
	}

	/// <summary>
	/// Locking hides the cursor and locks it; unlocking shows it and frees it. The log line is
	/// written only when the requested state differs from the last call.
	/// </summary>
	public static void SetMouseLock(bool lockMouse)
	{
		if (lockMouse)
		{
			UnityEngine.Cursor.visible = false;
            UnityEngine.Cursor.lockState = CursorLockMode.Locked;

        }
		else
		{
			UnityEngine.Cursor.visible = true;
			UnityEngine.Cursor.lockState= CursorLockMode.None;
		}

		if(lockMouse != oldml)
        {
			UnityEngine.Debug.Log("<color=blue>Mouse set visible: "+((!lockMouse).ToString())+"</color>");
        }

		oldml = lockMouse;
		
	}

    internal void FlagChapterCompleteMusicSilence()
    {
		chapterCompleteSilence = true;
    }
    private void ShowGoScreen(bool showIt)
    {
        stageGoWindow.SetActive(showIt);
    }

    public void ShowShop(bool showIt)
    {
        showShopPermission = true;
        gameShop.SetActive(showIt);
    }

    internal void FlagShopClosing()
    {
		showShopPermission = false;
    }

    public bool HasShopPermission()
    {
        return showShopPermission;
    }

    internal void ShowEquippedPickup(Sprite sprite, Pickup.PickupType pickupType)
    {
        if (!MadMulletCopTM.IsGameHudViewOn())
        {
            return;
        }
        this.ShowEquippedPickup(sprite);
		itemPickupHud.ShowInstructionTextFor(pickupType);
    }

    /// <summary>
    /// A null sprite hides the panel. When phone pickup display is off, the panel is told not to
    /// disappear on its own.
    /// </summary>
    internal void ShowEquippedPickup(Sprite sprite)
    {
        if (!MadMulletCopTM.IsGameHudViewOn())
        {
            return;
        }
        if ((bool)sprite)
		{
			itemPickupHud.gameObject.SetActive(true);
			if (!GameDataHelper.i.showPickupItemsOnPhone)
			{
				itemPickupHud.SetNotDisappear();
			}
			itemPickupHud.ShowItem(sprite, 0);
		}
		else
		{
			itemPickupHud.gameObject.SetActive(false);
		}
	}

	public static bool IsShopActive()
	{
		return instance.gameShop.activeSelf;
	}

    internal void GrantShopCheat()
    {
        gameShop.GetComponent<IngameShop>().GrantShopCheat();
    }

    internal void ShowHint(bool v, bool retry=false)
    {
        if (v)
        {
			hintsManager.ShowHint(retry);
        }
        else
        {
			hintsManager.Hide();
        }
    }
    internal void ShowLeaderboards(bool v)
    {
        leaderboardsWindow.gameObject.SetActive(v);
        if (v)
		{
			leaderboardsWindow.HideContinueButton();
		}
    }

    /// <summary>
    /// The continue button goes on the leaderboards if they are open, otherwise on the hints
    /// manager. Streamer screen is then told a restart was found.
    /// </summary>
    internal void LevelLoadCompleteAndWaiting()
    {
		if( leaderboardsWindow.gameObject.activeSelf )
        {
            Debug.Log("show continue button on leaderboards");
            leaderboardsWindow.ShowContinueButton();
        }
		else
		{
			hintsManager.ShowContinueButton();
			Debug.Log("show continue button on hints manager");

		}

        StreamerScreen.instance.FlagPlayerRestartFound();

    }

    internal void ShowNewUpgradesScreen()
    {
		if (!newUpgradesOnChapterWindow.activeSelf)
		{
			newUpgradesOnChapterWindow.SetActive(true);

		}
    }

    internal void ShowRessurrectedCards(List<BaseShopButton> cardsToRessurrect)
    {
		// Keeper cards are not shown when the player has a checkpoint.
		if (MainPlayer.HasCheckpoint())
		{
			Debug.Log("player has checkpoint, so we're skipping keeper cards");
			return;
		}

        lastCardsSaved.gameObject.SetActive(true);
		lastCardsSaved.ShowLastCards(cardsToRessurrect);
    }

    /// <summary>
    /// Shows the icon at full alpha. Update keeps it there until file operations finish, then fades
    /// it out.
    /// </summary>
    internal void FlagSavingData()
    {
        isSaving = true;
		if (isSavingIcon)
        {
			isSavingIcon.gameObject.SetActive(true);
			isSavingIcon.alpha = 1;
		}
    }

    internal void PlayerEnteredRetry()
    {
        InstructionTexts.instance.ResetTuts();
        bossLifeBar.HideIfEnabled();
    }

    internal void ShowCardsMenu(bool gameIsTabPaused)
    {
		cardsMenu.SetActive(gameIsTabPaused);
    }

    /// <summary>
    /// Hides panels directly without calling Reset, so instance, the loading screen and the
    /// cutscene skipper are left as they are. It also turns off the offline warning, streamer mode
    /// and render-to-texture.
    /// </summary>
    public void ResetHud()
    {

		if (StreamerScreen.instance)
        {
			StreamerScreen.instance.ResetToMainMenu();
        }
		enterOfflineWarning.SetActive(false);
		this.ingameSubtitles.transform.gameObject.SetActive(false);
		itemPickupHud.gameObject.SetActive(false);
		itemPickupFullLife.gameObject.SetActive(false);
		MessageLiveSystem.instance.CleanAll();
		if (finalCountdown)
        {
			finalCountdown.ResetIt();
        }
		hintsManager.gameObject.SetActive(false);
		leaderboardsWindow.gameObject.SetActive(false);
		gameShop.SetActive(false);
		HideGPS();
		cardsMenu.SetActive(false);
		newWeaponIndicator.HideIt();

		streamerScreen.ForceStreamerMode(false);

		PlayerCameraControl.instance.RenderToRendertexture(false);
    }

    /// <summary>
    /// Hides the panels, then runs Reset with hardReset on, passing secondwind through so the
    /// loading screen can be left alone. Finally it stops the building ambience.
    /// </summary>
    internal void SetupReturnToMainMenu(bool secondwind = false)
    {

		if (StreamerScreen.instance)
		{
			StreamerScreen.instance.ResetToMainMenu();
		}
		this.ingameSubtitles.transform.gameObject.SetActive(false);
        itemPickupHud.gameObject.SetActive(false);
        itemPickupFullLife.gameObject.SetActive(false);
        MessageLiveSystem.instance.CleanAll();

        if (finalCountdown)
        {
			finalCountdown.ResetIt();
        }
		Reset(true, secondwind);

		if (PlayerSoundHelper.instance)
		{
			PlayerSoundHelper.instance.PlayBuildingAmbience(false);
		}
	}

	/// <summary>
	/// Forwards the fill to every entry with a matching upgrade type. Duplicate entries are all
	/// updated, and a type with no entry does nothing.
	/// </summary>
	internal void UpdateTimedHud(HeroUpgradeGeneral.HeroUpgradeType upgradeType, float fillAmount)
    {

		foreach(var i in timedItemHud)
        {
            if (i.upgradeType == upgradeType)
            {
				i.timedItemHud.UpdateThing(fillAmount);
            }
        }
    }

}


/// <summary>
/// Inspector-set pair that links a timed HUD element to the upgrade type UpdateTimedHud matches
/// against.
/// </summary>
[Serializable]
public class TimedItemHudData
{
	public TimedItemHud timedItemHud;
	public HeroUpgradeGeneral.HeroUpgradeType upgradeType;
}
