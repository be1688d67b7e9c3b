/*
 * Persistent singleton that runs the game's top-level flow. A per-frame state machine goes from
 * boot (wait for a logged-in platform user, load save files and prefs, reapply every stored
 * option) to the title screen and then into gameplay, where it handles pause, the tab inventory
 * pause, time scale and mouse lock. Options are floats in PlayerPrefs keyed by PropertyType name
 * and mirrored in configData; a debounced timer restarted by FlagPrefsChange writes them to disk.
 * New, quick, endless and loaded games build or select CurrentSaveData, set difficulty and endless
 * flags, ask MMC for a scene name, then call LoadScene and hide the menus.
 */
using FMODUnity;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TwitchIntegration;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PlayerPrefs = pan.PlayerPrefs;

/// <summary>
/// Only the first instance survives Awake. Most static helpers dereference instance, so they must
/// not run before Awake.
/// </summary>
public class MadMulletCopTM : MonoBehaviour
{
	public static MadMulletCopTM instance;

	/// <summary>
	/// Scene loaded after a game is chosen or the new-game cutscene ends.
	/// </summary>
	public string openingSceneName = "OPENING";

	/// <summary>
	/// Scene name compared in LoadScene to decide whether the load is a return to the main menu.
	/// </summary>
	public string mainmenuSceneName = "TITLE";

	/// <summary>
	/// Debug toggle (O key): while set, in-game time scale is a fixed 0.125 instead of the computed
	/// value.
	/// </summary>
	public bool debugSlowdownMode;

	public GameDifficulty gameDifficulty = GameDifficulty.Normal;

	/// <summary>
	/// Serialized option list. GetConfig searches it linearly, and each entry's value is the
	/// default used when PlayerPrefs has no stored key.
	/// </summary>
	public ConfigData[] configData;

	public MainMenu mainMenuRef;

	public MainMenu mainMenuTitleScreenVer;

	public GameObject widescreenBlackbars;

	public GameObject pauseScreenBg;

	/// <summary>
	/// State machine value: -1 until Start runs, then st_boot (0, the field default),
	/// st_titleScreen (1) or st_game (5). The first change from -1 directly to st_game creates
	/// default save data.
	/// </summary>
	public int state = -1;

	private int st_titleScreen = 1;

	private int st_game = 5;

	/// <summary>
	/// Boot sub-state: -1 waits for a logged-in user, 0 waits for platform file operations to
	/// finish, 1 means boot completed.
	/// </summary>
	private int bootState = -1;

	public const string OH_MY_GOCHI_UNLOCKED = "OH_MY_GOCHI_UNLOCKED";

	public const string PERMADEATH_UNLOCKED = "PERMADEATH_UNLOCKED";

	/// <summary>
	/// Toggled together by EnableGraphicRaycasters. While they are disabled, UpdateMouseLock always
	/// locks the mouse.
	/// </summary>
	public UnityEngine.UI.GraphicRaycaster[] graphicRaycasters;

	private bool graphicRaycastersEnabled = true;

	/// <summary>
	/// Follows the inventory button while the game is not paused. GameIsPaused counts it as paused
	/// and time is frozen, but the pause menu is not shown.
	/// </summary>
	private bool gameIsTabPaused;

	/// <summary>
	/// When set, the mouse is kept unlocked even during play.
	/// </summary>
	private bool extraKeeperFlag;
	/// <summary>
	/// One-shot: consumed by the next chapter start, and only honoured when forceCheatsInBuild is
	/// on.
	/// </summary>
	internal bool goToBossNextCheat = false;
	/// <summary>
	/// Reset to true on every SetEndless call.
	/// </summary>
	internal bool endlessFirstElevator = true;

	/// <summary>
	/// 0 standard, 1 weapon roulette, 2 sniper only, 3 kick only, as read by the IsEndess* helpers.
	/// </summary>
	public int endlessMode = 0;

	/// <summary>
	/// Static so the static pause helpers can read it; PauseGame is the only method that flips it.
	/// </summary>
	private static bool gameIsPaused = false;

	public static int currentGameIndex = 0;

	public const int minimunFramecapValue = 24;

	public const int maxFramecapValue = 245;

	private float lastcap = -1f;

	private int framecapValue = -144;

	/// <summary>
	/// Localisation keys indexed by the integer value of GameDifficulty, so this array and the enum
	/// must stay in the same order.
	/// </summary>
	public static string[] diffids = new string[8]
	{
		"MN_DIFF_EASIEST",
		"MN_DIFF_EASY",
		"MN_DIFF_NORMAL",
		"MN_DIFF_CHALLENGE",
		"MN_DIFF_HARD",
		"MN_DIFF_PERMA",
		"MN_DIFF_GOSHI",
		"MN_DIFF_INSANE"
	};

	/// <summary>
	/// SetLanguage scales the stored 0..1 option by this count to get an index; indices run 0..11.
	/// </summary>
	public const int numLanguages = 12;

	/// <summary>
	/// Incremented on every SetLanguage call so other code can notice a language change by
	/// comparing counters.
	/// </summary>
	public static int lastLanguageUpdate = -1;

	/// <summary>
	/// Pending language as index/11 in the 0..1 range, or -1 when none is pending.
	/// SetOptionProperty consumes it for languageText, and TheGameIsClearToGo applies it if it is
	/// still set.
	/// </summary>
	public static float languageToLoadOnBoot = -1f;
	/// <summary>
	/// Seconds of unscaled time left before PlayerPrefs are written; zero or less means no save is
	/// pending.
	/// </summary>
	private float prefsChangeTimer;
	/// <summary>
	/// 0 for a normal game, 1 for endless, 2 for ultimate endless. SetGameValues resets it to 0.
	/// </summary>
	private int isEndlessGame;

	private bool showStageName;

	private bool vhsFilterForcedOff;

	private bool playerIsPlayable;

	/// <summary>
	/// Set when a gamepad is lost; cleared when a new input is assigned.
	/// </summary>
	private static bool withoutGamepadLock;
	/// <summary>
	/// Only used to log when the computed mouse lock changes.
	/// </summary>
	private static bool oldMouseLock;

	public static bool forceTabscreenDisabled;
	/// <summary>
	/// Next achievement id to test in Update; -666 means the sweep is idle.
	/// </summary>
	private int trophyCheck = -666;

	/// <summary>
	/// Delay before the first test is 0.1 s; each later test waits 0.5 s.
	/// </summary>
	private float trophyCheckInterval = 0.1f;

	/// <summary>
	/// Left at 0, so boot is state 0.
	/// </summary>
	private int st_boot;

	public static bool HiStreetBackGuyNiceToMeetYa;
	public Text debugText;

	private bool debugTextOn;
	internal bool playerDataLoaded;

	private string[] cheatcode_a = new string[5] { "i", "d", "k", "f", "a" };

	private int cheat_a_i;

	/// <summary>
	/// Set whenever a PlayerPrefs or game save is requested.
	/// </summary>
	private bool madeSaveCall;

	/// <summary>
	/// True while the current LoadScene call targets mainmenuSceneName.
	/// </summary>
	private bool isLoadingMainMenu;

	/// <summary>
	/// Displayed load-bar fraction, eased toward targetValue.
	/// </summary>
	private float currentValue;

	private float targetValue;


	/// <summary>
	/// Kept in step with the static lazyass by SetChapterCompleteScreen.
	/// </summary>
	internal bool onChapterCompleteScreen;

	/// <summary>
	/// Static copy of the chapter-complete flag, read by OnCCScreen.
	/// </summary>
	private static bool lazyass;

	/// <summary>
	/// Base game time scale; multiplied by currentExtraGameTimeScale and capped by
	/// currentMaxTimescale every gameplay frame.
	/// </summary>
	private float currentGameTimeScale = 1f;

	/// <summary>
	/// Short-lived extra slowdown that Update eases back to 1.
	/// </summary>
	private float currentExtraGameTimeScale = 1f;

	private float currentSurrealTimeScale = 1f;

	/// <summary>
	/// Upper bound on Time.timeScale during play; reset to 1 before scene loads.
	/// </summary>
	private float currentMaxTimescale = 1f;

	/// <summary>
	/// Load-bar easing speed in fractions per second, so a full bar takes at least 1 second at 1.
	/// </summary>
	private float progressAnimationMultiplier = 1f;

	/// <summary>
	/// Every entry's UpdateK runs on any key press, whether or not cheats are allowed.
	/// </summary>
	public CheatData[] cheats;
	/// <summary>
	/// Compares difficulty indices after clamping everything above Permadeath (OhMyGoshi, Insane)
	/// down to 5. For example, Insane (7) becomes 5: against Hard (4) it returns true, against
	/// Permadeath (5) it returns false.
	/// </summary>
	internal static bool IsMaxAllowedDifficulty(GameDifficulty maxDifficultyAllowed)
	{
		int difficulty = (int)instance.gameDifficulty;
        int maxDifficulty = (int)maxDifficultyAllowed;
        if (difficulty > 5)
		{
			difficulty = 5;
		}
		return difficulty > maxDifficulty;
	}

	/// <summary>
	/// The flag only goes from 0 to 1. Saving is deferred through FlagPrefsChange.
	/// </summary>
	internal static void UnlockOhMyGoshi()
	{
		Debug.Log("UNLOCKING OH MY GOSHIIIIIIIIII!!!!!");
		if (PlayerPrefs.GetInt(OH_MY_GOCHI_UNLOCKED, 0) == 0)
		{
			PlayerPrefs.SetInt(OH_MY_GOCHI_UNLOCKED, 1);
		}
		instance.FlagPrefsChange();
	}

	internal static void UnlockPermadeath()
	{
		Debug.Log("UNLOCKING PERMADETH!!!!!");
		if (PlayerPrefs.GetInt(PERMADEATH_UNLOCKED, 0) == 0)
		{
			PlayerPrefs.SetInt(PERMADEATH_UNLOCKED, 1);
		}
		Debug.Log("Permadeath unlocked: " + IsPermadeathEnabled());
		instance.FlagPrefsChange();
	}

	/// <summary>
	/// Turns every listed raycaster on or off and then recomputes the mouse lock, since disabled
	/// raycasters force the lock on.
	/// </summary>
	public void EnableGraphicRaycasters(bool enableIt)
	{
		Debug.Log("<color=magenta> Enable graphic raycasters " + enableIt + "</color>");
		UnityEngine.UI.GraphicRaycaster[] array = graphicRaycasters;
		for (int i = 0; i < array.Length; i++)
		{
			array[i].enabled = enableIt;
		}
		graphicRaycastersEnabled = enableIt;
		UpdateMouseLock();
	}

	internal static bool IsOhMyGochiEnabled()
	{
		// Unlocked either by the stored pref or by the GameDataHelper default flag.
		return PlayerPrefs.GetInt(OH_MY_GOCHI_UNLOCKED, 0) != 0 || GameDataHelper.i.ohMyGochiUnlockedByDefault;
	}

	internal static bool IsPermadeathEnabled()
	{
		Debug.Log("BOBOTA " + (PlayerPrefs.GetInt(PERMADEATH_UNLOCKED, 0) != 0) + "||" + GameDataHelper.i.ohMyGochiUnlockedByDefault + " || " + GameDataHelper.i.permadeathDebugMode);
		// Also true when either the OhMyGoshi default unlock or the permadeath debug flag is on.
		return PlayerPrefs.GetInt(PERMADEATH_UNLOCKED, 0) != 0 || GameDataHelper.i.ohMyGochiUnlockedByDefault || GameDataHelper.i.permadeathDebugMode;
	}

	/// <summary>
	/// Goes through ChangeGameDifficulty, so SetGameValues also runs and the endless flag is reset
	/// to 0.
	/// </summary>
	internal static void SetDefaultDifficulty()
	{
		instance.ChangeGameDifficulty(GameDifficulty.Normal);
		Debug.Log("Set default diff as " + instance.gameDifficulty);
	}

	/// <summary>
	/// Negative slots clamp to 0; the default slot is 2. For example, slot 3 gives "savedata_3" and
	/// GetGameFileName turns it into "savedata_3.mmcsav".
	/// </summary>
	private static string GetFilenameBase(int saveNumber = 2)
	{
		if (saveNumber < 0)
		{
			saveNumber = 0;
		}
		return "savedata_" + saveNumber;
	}

	public static string GetGameFileName(int saveNumber = 2)
	{
		return GetFilenameBase(saveNumber) + ".mmcsav";
	}

	public void ProceedToLoadOpeningSceneAfterSelectingGame()
	{
		instance.LoadScene(openingSceneName);
		HideMenuScreens();
	}

	public void ProceedToLoadOhMyGoshGame()
	{
		instance.LoadScene(MMC.instance.ohmygoshIntroScene.GetSceneName());
		HideMenuScreens();
	}

	public void ProceedToLoadUnboxing()
	{
		instance.LoadScene(MMC.instance.unboxingScene.GetSceneName());
		HideMenuScreens();
	}

	/// <summary>
	/// Quick start always uses slot 3. A chapter of 0 or less, including the -1 returned when the
	/// key is absent, goes to the opening scene. Otherwise MMC is primed with the chapter and its
	/// first floor before the chapter scene is chosen.
	/// </summary>
	public void InitQuickNewGame()
	{
		SetEmptySaveFile(GetGameFileName(3));
		int chapter = CurrentSaveData.GetInt("chapter", -1);
		int someFloorToInit = MMC.instance.GetFloorNumberForChapter(chapter);
		// Reapplies the current difficulty so SetGameValues refreshes the voice-time parameter and
		// the endless flag.
		ChangeGameDifficulty(gameDifficulty);
		if (chapter <= 0)
		{
			instance.ProceedToLoadOpeningSceneAfterSelectingGame();
			return;
		}
		MMC.SetSomeData(chapter, someFloorToInit);
		if (IsPermadeathGame())
		{
			// Permadeath runs reset the HC chapter counter to 0.
			MMC.SetCurrentChapterHC(0);
		}
		ProceeedToChapterSceneAfterSelectChapter();
	}

	public void InitOhMyGoshGame()
	{
		ProceedToLoadOhMyGoshGame();
	}

	public void InitUnboxing()
	{
		HideMenuScreens();
		ProceedToLoadUnboxing();
	}

	/// <summary>
	/// Returns the current difficulty index raised to at least minD. For example, SuperEasy (0)
	/// with minD 1 gives 1.
	/// </summary>
	public static int GetDifficultIndex(int minD = 0)
	{
		int num = (int)instance.gameDifficulty;
		if (num < minD)
		{
			num = minD;
		}
		return num;
	}

	public static int GetDifficultIndex(GameDifficulty difficulty)
	{
		return (int)difficulty;
	}

	/// <summary>
	/// Only indices at or above the table length fall back to "---".
	/// </summary>
	public static string GetDifficultTitle(GameDifficulty gd)
	{
		int num = (int)gd;
		if (num >= diffids.Length)
		{
			return "---";
		}
		return StringMap.getText(diffids[num]);
	}

	public static string GetDifficultTitle(int index)
	{
		if (index >= diffids.Length)
		{
			return "---";
		}
		return StringMap.getText(diffids[index]);
	}

	/// <summary>
	/// The boss-skip cheat is consumed here. Without it MMC queues the tutorial level next.
	/// Permadeath then overrides whatever chapter was set back to chapter 0 and its first floor,
	/// before MMC picks the scene name.
	/// </summary>
	public void ProceeedToChapterSceneAfterSelectChapter()
	{
		bool goToBoss = false;
		if(GameDataHelper.i.forceCheatsInBuild && goToBossNextCheat)
		{
			goToBossNextCheat = false;
			goToBoss = true;
        }
		Debug.Log("VAI PRO BOSS: " + goToBoss);
		if (!goToBoss)
		{
			MMC.SetTutorialLevelNext();
		}
		else
		{
			MMC.instance.SetBossNext();
		}
		if (gameDifficulty == GameDifficulty.Permadeath)
		{
			Debug.Log("PErmadeath FORCE mode");
			int chapter = 0;
			int someFloorToInit = MMC.instance.GetFloorNumberForChapter(chapter);
			MMC.SetSomeData(chapter, someFloorToInit);
			MMC.SetCurrentChapterHC(0);
		}
		string sceneNameToLoad = MMC.GetSceneNameToLoad();
		Debug.Log("Loading game. MMC decided that scene " + sceneNameToLoad + " is a good one to go");
		instance.LoadScene(sceneNameToLoad);
		HideMenuScreens();
	}

	/// <summary>
	/// The string parameter is not read. Writes an empty save to the default slot 2.
	/// </summary>
	internal void InitNewGame(string viadodaporra)
	{
		SetGameValues();
		Debug.Log("-=Init new game file and all=-");
		SetEmptySaveFile(GetGameFileName());
		ProceedToLoadOpeningSceneAfterSelectingGame();
	}

	public void InitEndlessGameDefault(bool isEndgame = false)
	{
		InitEndlessGameData(isEndgame, 0);
	}

	/// <summary>
	/// The order matters. SetGameValues and ChangeGameDifficulty both reset the endless flag, so
	/// SetEndless runs only after them. It is set before SetEmptySaveFile so IsEndlessGame is true
	/// there and floor 0 gets written. It is set again afterwards because SetEmptySaveFile calls
	/// LoadCurrentFileValues, which runs SetGameValues and resets it to 0.
	/// </summary>
	public void InitEndlessGameData(bool isEndgame = false, int endlessMode = 0)
	{
		SetGameValues();
		Debug.Log("-=Init ENDLESS game file and all=-");
		ChangeGameDifficulty(GameDifficulty.Normal);
		int endlessValue = 1;
		// Ultimate endless (value 2) is chosen for the endgame entry, or when the game has been
		// cleared while sneakers 1 are still locked. Otherwise achievement counter 36 is flagged.
		bool clearedWithoutShoe = PlayerClearedGame() && !GameDataHelper.ShoeIsUnlocked(1);
		if (isEndgame || clearedWithoutShoe)
		{
			endlessValue = 2;
		}
		else
		{
			GameDataHelper.FlagAchievCount(36);
		}
		SetEndless(endlessValue);
		SetEmptySaveFile("permadeathdummy");
		SetEndless(endlessValue);
		// The parameter shadows the field, so the explicit this is needed to store the mode.
		this.endlessMode = endlessMode;
		string sceneName = MMC.GetEndlessIntroScene(isEndgame);
		// Sniper-only mode replaces the intro scene; this check depends on the endless flag
		// restored just above.
		if (IsEndessSniperOnly())
		{
			sceneName = MMC.GetEndlessSniperScene();
		}
		Debug.Log("Loading endless game. MMC decided that scene " + sceneName + " is a good one to go. CurrentFloor: " + CurrentSaveData.GetInt("floor", -666));
		instance.LoadScene(sceneName);
		HideMenuScreens();
	}

	/// <summary>
	/// Same setup sequence as InitEndlessGameData, including the double SetEndless, but without the
	/// mode, the achievement or the scene load.
	/// </summary>
	public void SetUltimateEndlessData(bool isEndgame = false)
	{
		SetGameValues();
		Debug.Log("-=Init ENDLESS game file and all=-");
		ChangeGameDifficulty(GameDifficulty.Normal);
		int newVal = 1;
		if (isEndgame)
		{
			newVal = 2;
		}
		SetEndless(newVal);
		SetEmptySaveFile("permadeathdummy");
		SetEndless(newVal);
	}

	/// <summary>
	/// True if any of five sources reports a cutscene: streamer mode, HUD wide blockers, the
	/// cutscene skipper, the HUD cutscene system, or a current in-game cutscene that is active and
	/// shows widebars.
	/// </summary>
	internal static bool IsCurrentlyOnCutsceneOfAnyKind()
	{
		bool onStreamerMode = StreamerScreen.IsOnStreamerMode();
		bool needsWideBlockers = InGameHud.NeedsWideBlockers();
		bool isOnCutscene = CutsceneSkipper.isOnCutscene;
		bool cutscenePlaying = InGameHud.instance.cutsceneSys.IsPlaying();
		bool widebarCutsceneActive = (bool)IngameCutscene.currentCutscene && IngameCutscene.currentCutscene.showWidebars && IngameCutscene.currentCutscene.IsActive();
		return (onStreamerMode || needsWideBlockers || isOnCutscene || cutscenePlaying || widebarCutsceneActive) ? true : false;
	}

	internal void InitNewGameData(int saveSlot = 2)
	{
		SetGameValues();
		Debug.Log("-=Init new game file and all=-");
		SetEmptySaveFile(GetGameFileName(saveSlot));
	}

	internal bool IsStreamerMuted()
	{
		return (GetPropertyBool(PropertyType.streamerMuted));
	}

	/// <summary>
	/// Creates a fresh save, records the current difficulty and tutorial setting, and adds floor 0
	/// only for endless games. It then reloads values from the new file and resets MMC's floor to
	/// 0. The LoadCurrentFileValues call resets the endless flag as a side effect.
	/// </summary>
	private void SetEmptySaveFile(string filename)
	{
		Debug.Log("SaveGame - Set Empty File as "+ filename);
		CurrentSaveData.CreateEmptySaveData(filename);
		int difficulty = (int)instance.gameDifficulty;
		CurrentSaveData.AddInt("difficulty", difficulty);
		CurrentSaveData.AddInt("tutorialEnabled", (GameDataHelper.i.tutorialEnabled) ? 1 : 0);
        if (IsEndlessGame())
		{
			CurrentSaveData.AddInt("floor", 0);
		}
		LoadCurrentFileValues();
		MMC.instance.SetFloorNumber(0);
	}

	/// <summary>
	/// Increments the persistent clear counter and marks the chapter-complete screen.
	/// PlayerClearedGame is true once the counter is above 0.
	/// </summary>
	internal static void FlagPlayerClearedGame()
	{
		int clearCount = PlayerPrefs.GetInt("NUM_CLRDGM", 0);
		SetChapterCompleteScreen(true);
		clearCount++;
		PlayerPrefs.SetInt("NUM_CLRDGM", clearCount);
		Debug.Log("Registrando num de clear: " + clearCount + " armazenado: " + PlayerPrefs.GetInt("NUM_CLRDGM", 0));
		instance.FlagPrefsChange();
	}

	public static bool PlayerClearedGame()
	{
		return PlayerPrefs.GetInt("NUM_CLRDGM", 0) > 0;
	}

	/// <summary>
	/// Exact-name match against the platform's file list; GetChaptersFilename is the same name as
	/// the slot's game file.
	/// </summary>
	internal static bool IsThereSaveForSlot(int saveSlot)
	{
		string chaptersFilename = GetChaptersFilename(saveSlot);
        string[] allFilenames = pan.PlatformManager.GetAllFilenames();
        foreach (string text in allFilenames)
		{
			if (text == chaptersFilename)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Parses the slot's file without selecting it as the current save.
	/// </summary>
	internal static SaveDataHelper GetSaveForSlot(int saveSlot)
	{
		return SetSaveFile(pan.PlatformManager.GetLoadFile(GetGameFileName(saveSlot)));
	}

	public void SetPermadeathGame(bool setIt)
	{
		SetGameValues();
	}

	/// <summary>
	/// Besides storing the difficulty, this resets the endless flag to 0 and refreshes the FMOD
	/// voice-time parameter through SetGameValues.
	/// </summary>
	internal void ChangeGameDifficulty(GameDifficulty newDifficulty)
	{
		instance.gameDifficulty = newDifficulty;
		Debug.Log("SetDifficulty: " + newDifficulty);
		SetGameValues();
	}

	public bool UsesRedBloodSetting()
	{
		return GetPropertyFloat(PropertyType.redBlood) == 1f;
	}

	public static bool IsBigScreenMessagesAllowedOnHud()
	{
		return IsGameHudViewOn();
	}

	public static bool IsGameHudViewOn()
	{
		return instance.GetPropertyBool(PropertyType.gameHudView);
	}

	/// <summary>
	/// Values above the limit are first divided by 10, then clamped. With limit 1: 5 becomes 0.5,
	/// while 50 becomes 5 and is then clamped to 1. Values at or below the limit pass unchanged.
	/// </summary>
	private float FixVal(float val, float limit)
	{
		if (val > limit)
		{
			val /= 10f;
		}
		if (val > limit)
		{
			val = limit;
		}
		return val;
	}

	/// <summary>
	/// Normalises the value, applies the option's side effect, updates configData and PlayerPrefs,
	/// then flags a deferred prefs save. Fullscreen is the exception: it only toggles the window
	/// and returns, so it is never written to PlayerPrefs here.
	/// </summary>
	internal void SetOptionProperty(PropertyType property, float val)
	{
		if (property == PropertyType.volumeMaster || property == PropertyType.volumeMusic || property == PropertyType.volumeSFX || property == PropertyType.volumeVoice || property == PropertyType.screenSaturation)
		{
			val = FixVal(val, 1f);
		}
		else if (property == PropertyType.mouseSensivity)
		{
			val = FixVal(val, 2f);
		}
		else if (property == PropertyType.screenshake)
		{
			val = FixVal(val, 1f);
		}
		else if (property == PropertyType.effectBlink)
		{
			val = FixVal(val, 1f);
		}
		else if (property == PropertyType.subtitleSize)
		{
			val = FixVal(val, 1f);
		}
		else if (property == PropertyType.streamerMode)
		{
			val = FixVal(val, 1f);
		}
		else if (property == PropertyType.screenFlashes)
		{
			val = FixVal(val, 1f);
		}
		// A pending boot language overrides the passed value and is consumed. SetLanguage then
		// re-enters this method for languageAudio.
		if (property == PropertyType.languageText)
		{
			if (languageToLoadOnBoot >= 0f)
			{
				val = languageToLoadOnBoot;
				languageToLoadOnBoot = -1f;
			}
			SetLanguage(val);
		}
		if (property == PropertyType.fullscreen)
		{
			Debug.Log("toggle fullscreen: " + (val >= 1f));
			ResolutionManager.Instance.ToggleFullscreen(val >= 1f);
			return;
		}
		if (property == PropertyType.languageAudio)
		{
			// Without Brazilian voice acting the audio language is forced to 0. The FMOD locale
			// parameter is 0 for values up to 0 and 1 above.
			if(!GameDataHelper.i.usesBrazilianVA)
				val = 0f;
			FMOD.Studio.System studioSystem = RuntimeManager.StudioSystem;
			studioSystem.setParameterByName("voiceover_locale", val <= 0f ? 0 : 1);
		}
		if (property == PropertyType.screenGamma)
		{
			MotherCamera.SetGamma(val);
		}
		if (property == PropertyType.screenSaturation)
		{
			MotherCamera.SetSaturation(val);
		}
		// With vSync off the frame rate is capped at 144. With it on, targetFrameRate is left as
		// it was.
		if (property == PropertyType.vSync)
		{
			bool vSyncOn = val >= 1f;
			QualitySettings.vSyncCount = (vSyncOn ? 1 : 0);
			if (!vSyncOn)
			{
				Application.targetFrameRate = 144;
			}
			Debug.Log("Frame Cap: " + Application.targetFrameRate + " vsync: " + QualitySettings.vSyncCount);
		}
		// Every matching entry is updated, not just the first.
		foreach (ConfigData config in configData)
		{
			if (config.property == property)
			{
				config.value = val;
			}
		}
		if (property == PropertyType.redBlood)
		{
			BloodSwitcher.SetBlood(val == 1f);
		}
		string propertyName = GetPropertyName(property);
		Debug.Log("set property " + propertyName + " to " + val);
		PlayerPrefs.SetFloat(propertyName, val);
		// Any of the four volume properties pushes all four volumes to FMOD again.
		switch (property)
		{
		case PropertyType.volumeMaster:
		case PropertyType.volumeMusic:
		case PropertyType.volumeSFX:
		case PropertyType.volumeVoice:
			RefreshVolumeProperties();
			break;
		}
		if (property == PropertyType.streamerMuted && (bool)StreamerScreen.instance)
		{
			StreamerScreen.instance.UpdateMuteStreamer();
		}
		if (property == PropertyType.FOV && (bool)PlayerCameraControl.instance)
		{
			PlayerCameraControl.instance.SetDefaultFov(val);
		}
		if (property == PropertyType.gamepadVibrator && val >= 1f)
		{
			PlayerInput.FlagShake();
		}
		FlagPrefsChange();
	}

	public void ApplyCamFov()
	{
		PlayerCameraControl.instance.SetDefaultFov(GetConfig(PropertyType.FOV).value);
	}

	/// <summary>
	/// Stores the language as s/11, so index 11 maps to 1.0. SetLanguage scales it back by 12 and
	/// floors. For example, 3/11 ≈ 0.273 × 12 = 3.27 gives 3, and 10/11 × 12 = 10.9 gives 10. When
	/// StringMap and the instance exist, the option and the StringMap language are applied at once.
	/// The pending value is stored either way.
	/// </summary>
	public static void SetLanguageToLoadOnBoot(int s)
	{
		if ((bool)StringMap.instance)
		{
			if ((bool)instance)
			{
				instance.SetOptionProperty(PropertyType.languageText, (float)s / 11f);
			}
			if (s == 0)
			{
				StringMap.SetLanguage(Language.English);
			}
			else if (s == 1)
			{
				StringMap.SetLanguage(Language.Portuguese);
			}
			else if (s == 2)
			{
				StringMap.SetLanguage(Language.Japanese);
			}
			else if (s == 3)
			{
				StringMap.SetLanguage(Language.Spanish);
			}
			else if (s == 4)
			{
				StringMap.SetLanguage(Language.Korean);
			}
			else if (s == 5)
			{
				StringMap.SetLanguage(Language.Russian);
			}
			else if (s == 6)
			{
				StringMap.SetLanguage(Language.Ukraine);
			}
			else if (s == 7)
			{
				StringMap.SetLanguage(Language.Polish);
			}
			else if (s == 8)
			{
				StringMap.SetLanguage(Language.ChineseSimplified);
			}
			else if (s == 9)
			{
				StringMap.SetLanguage(Language.ChineseTraditional);
			}
			else if (s == 10)
			{
				StringMap.SetLanguage(Language.French);
			}
			else if (s == 11)
			{
				StringMap.SetLanguage(Language.Italian);
			}
		}
		languageToLoadOnBoot = (float)s / 11f;
	}

	/// <summary>
	/// Negative values become 0 (English). The 0..1 value is multiplied by 12 and floored, then
	/// capped at 11; for example, 1.0 gives 12, which becomes 11 (Italian). Only Portuguese
	/// requests voice language 1; every other language writes 0 to languageAudio.
	/// </summary>
	private void SetLanguage(float val)
	{
		if (val < 0f)
		{
			val = 0f;
			Debug.Log("eh aqui que vamos perguntar system language!");
		}
		val = Mathf.Floor(val * numLanguages);
		bool setBrVa = false;
		if (val >= numLanguages)
		{
			val = 11f;
		}
        Debug.Log("Change language to: " + val);
		if (val == 0f)
		{
			StringMap.SetLanguage(Language.English);
		}
		else if (val == 1f)
		{
			StringMap.SetLanguage(Language.Portuguese);
			setBrVa = true;
		}
		else if (val == 2f)
		{
			StringMap.SetLanguage(Language.Japanese);
		}
		else if (val == 3f)
		{
			StringMap.SetLanguage(Language.Spanish);
		}
		else if (val == 4f)
		{
			StringMap.SetLanguage(Language.Korean);
		}
		else if (val == 5f)
		{
			StringMap.SetLanguage(Language.Russian);
		}
		else if (val == 6f)
		{
			StringMap.SetLanguage(Language.Ukraine);
		}
		else if (val == 7f)
		{
			StringMap.SetLanguage(Language.Polish);
		}
		else if (val == 8f)
		{
			StringMap.SetLanguage(Language.ChineseSimplified);
		}
		else if (val == 9f)
		{
			StringMap.SetLanguage(Language.ChineseTraditional);
		}
		else if (val == 10f)
		{
			StringMap.SetLanguage(Language.French);
		}
		else if (val == 11f)
		{
			StringMap.SetLanguage(Language.Italian);
		}
		SetOptionProperty(PropertyType.languageAudio, (setBrVa ? 1 : 0));
		lastLanguageUpdate++;
	}

	/// <summary>
	/// Inverse of the SetLanguage mapping; any unlisted language gives 0.
	/// </summary>
	public int GetLanguageIndex()
	{
		if ((int)StringMap.GetLanguage() == 0)
		{
			return 0;
		}
		if (StringMap.GetLanguage() == Language.Portuguese)
		{
			return 1;
		}
		if (StringMap.GetLanguage() == Language.Japanese)
		{
			return 2;
		}
		if (StringMap.GetLanguage() == Language.Spanish)
		{
			return 3;
		}
		if (StringMap.GetLanguage() == Language.Korean)
		{
			return 4;
		}
		if (StringMap.GetLanguage() == Language.Russian)
		{
			return 5;
		}
		if (StringMap.GetLanguage() == Language.Ukraine)
		{
			return 6;
		}
		if (StringMap.GetLanguage() == Language.Polish)
		{
			return 7;
		}
		if (StringMap.GetLanguage() == Language.ChineseSimplified)
		{
			return 8;
		}
		if (StringMap.GetLanguage() == Language.ChineseTraditional)
		{
			return 9;
		}
		if (StringMap.GetLanguage() == Language.French)
		{
			return 10;
		}
		if (StringMap.GetLanguage() == Language.Italian)
		{
			return 11;
		}
		return 0;
	}

	/// <summary>
	/// Short labels for the same 0..11 indices; anything else gives "ENG".
	/// </summary>
	public string GetLanguageSubName(int i)
	{
		if (i == 0)
		{
			return "ENG";
		}
		if (i == 1)
		{
			return "PT-BR";
		}
		if (i == 2)
		{
			return "JPN";
		}
		if (i == 3)
		{
			return "SPA";
		}
		if (i == 4)
		{
			return "KOR";
		}
		if (i == 5)
		{
			return "RUS";
		}
		if (i == 6)
		{
			return "UKR";
		}
		if (i == 7)
		{
			return "POL";
		}
		if (i == 8)
		{
			return "CHN-S";
		}
		if (i == 9)
		{
			return "CHN-T";
		}
		if (i == 10)
		{
			return "FRA";
		}
		if (i == 11)
		{
			return "ITA";
		}
		return "ENG";
	}

	/// <summary>
	/// Restarts a 2-second countdown. Repeated calls within that window give a single disk write
	/// from Update.
	/// </summary>
	internal void FlagPrefsChange()
	{
		prefsChangeTimer = 2f;
	}

	/// <summary>
	/// Parses every file whose name contains ".mmcsav". The first one in platform listing order
	/// becomes the current save. Returns whether any was found.
	/// </summary>
	internal bool HaveAGameToContinue()
	{
		List<SaveDataHelper> list = new List<SaveDataHelper>();
        string[] allFilenames = pan.PlatformManager.GetAllFilenames();
        foreach (string text in allFilenames)
		{
			// Only save files are listed; the first one becomes the current save.
			if (text.Contains(".mmcsav"))
			{
				SaveDataHelper saveDataHelper = SetSaveFile(pan.PlatformManager.GetLoadFile(text));
				saveDataHelper.AddString("filename", text);
				saveDataHelper.filename = text;
				list.Add(saveDataHelper);
			}
		}
		if (list.Count > 0)
		{
			CurrentSaveData.SelectCurrentData(list[0]);
		}
		return list.Count > 0;
	}

	/// <summary>
	/// The prologue cutscene's completion callback loads the opening scene.
	/// </summary>
	internal void ShowNewGameCutscene()
	{
		InGameHud.instance.cutsceneSys.ShowCutscene("NewGamePrologue", InitNewGameFinally);
	}

	public void InitNewGameFinally()
	{
		Debug.Log("INIT GAME FINALLY");
		instance.LoadScene(openingSceneName);
		HideMenuScreens();
	}

	/// <summary>
	/// Resets game values and pushes the saved chapter and floor into MMC. When the chapter select
	/// screen is avoided, any chapter above 1 is reduced to 1.
	/// </summary>
	internal void LoadCurrentFileValues()
	{
		SetGameValues();
		int chapter = CurrentSaveData.GetInt("chapter", -1);
		if (GameDataHelper.i.AvoidChapterSelectScreen() && chapter > 1)
		{
			chapter = 1;
		}
		MMC.SetSomeData(chapter, CurrentSaveData.GetInt("floor", -1));
	}

	internal void LoadCurrentGamefile()
	{
		LoadCurrentFileValues();
		// The difficulty comes from the save file and defaults to Easy (1) when missing. It is
		// applied after LoadCurrentFileValues, so the endless flag ends at 0.
		ChangeGameDifficulty((GameDifficulty)CurrentSaveData.GetInt("difficulty", 1));
		string sceneNameToLoad = MMC.GetSceneNameToLoad();
		Debug.Log("Loading game. MMC decided that scene " + sceneNameToLoad + " is a good one to go");
		instance.LoadScene(sceneNameToLoad);
		HideMenuScreens();
	}

	internal void GameIsWithoutGamepad()
	{
		withoutGamepadLock = true;
		// Pauses only when not already paused and in gameplay state.
		if (!(gameIsPaused | !OnGameMode()))
		{
			PauseGame();
		}
		if ((bool)MenuShortcuts.instance)
		{
			MenuShortcuts.ShowNoGamepad(v: true);
		}
	}

	internal void ANewInputWasAssigned()
	{
		Debug.Log("new input assigned!" + withoutGamepadLock);
		if (withoutGamepadLock)
		{
			withoutGamepadLock = false;
			MenuShortcuts.ShowNoGamepad(v: false);
		}
	}

	/// <summary>
	/// Null-safe unlike the other endless helpers, which dereference instance directly.
	/// </summary>
	public static bool IsEndlessGame()
	{
		if ((bool)instance)
		{
			return instance.isEndlessGame > 0;
		}
		return false;
	}

	public static bool IsUltimateEndlessGame()
	{
		return instance.isEndlessGame == 2;
	}

	public static bool IsEndessStandardMode()
	{
		return IsEndlessGame() && instance.endlessMode == 0;
	}

	public static bool IsEndessWeaponRoulette()
	{
		return IsEndlessGame() && instance.endlessMode == 1;
	}

	public static bool IsEndessSniperOnly()
	{
		return IsEndlessGame() && instance.endlessMode == 2;
	}

	public static bool IsEndessKickOnly()
	{
		return IsEndlessGame() && instance.endlessMode == 3;
	}

	public static int GetEndlessModeIndex()
	{
		return instance.endlessMode;
	}

	public static bool IsLeisureMode()
	{
		return instance.gameDifficulty == GameDifficulty.SuperEasy;
	}

	public void ReturnToMainMenu()
	{
		UpgradePollSystem.FinishPollIfRunning();
		HideMenuScreens();
		LoadScene(mainmenuSceneName);
	}

	private void SetGameValues()
	{
		float value = ((!Is10SecondsGame()) ? 0f : 1f);
		RuntimeManager.StudioSystem.setParameterByName("par_voice_time", value);
		SetEndless(0);
	}

	private void SetEndless(int v)
	{
		isEndlessGame = v;
		Debug.Log("<color=cyan>endless value set to: " + v + "</color>");
		endlessFirstElevator = true;
	}

	/// <summary>
	/// True for every difficulty except Easy; SetGameValues feeds this into the FMOD voice-time
	/// parameter as 1 or 0.
	/// </summary>
	public bool Is10SecondsGame()
	{
		return gameDifficulty != GameDifficulty.Easy;
	}

	public static bool IsHardMode()
	{
		return instance.gameDifficulty == GameDifficulty.Challenge || instance.gameDifficulty == GameDifficulty.Hard || instance.gameDifficulty == GameDifficulty.Permadeath || instance.gameDifficulty == GameDifficulty.Insane;
	}

	public static bool IsVERYHardMode()
	{
		return instance.gameDifficulty == GameDifficulty.Hard || instance.gameDifficulty == GameDifficulty.Insane;
	}

	/// <summary>
	/// Hard difficulty or any endless game.
	/// </summary>
	public static bool NoSodaMachines()
	{
		return instance.gameDifficulty == GameDifficulty.Hard || IsEndlessGame();
	}

	public bool IsPermadeathGame()
	{
		return instance.gameDifficulty == GameDifficulty.Permadeath;
	}

	/// <summary>
	/// The second string parameter is not read. When the named file exists it becomes the current
	/// save, then MMC is set to the saved chapter's first floor with the tutorial level next. The
	/// save's stored difficulty is overwritten with the currently selected one before the scene
	/// loads. Returns false and loads nothing when the name is not listed.
	/// </summary>
	internal bool LoadGamefile(string desiredFilename, string suamae)
	{
		List<SaveDataHelper> list = new List<SaveDataHelper>();
		string[] allFilenames = pan.PlatformManager.GetAllFilenames();
		bool found = false;
		foreach (string text in allFilenames)
		{
			if (text == desiredFilename)
			{
				SaveDataHelper saveDataHelper = SetSaveFile(pan.PlatformManager.GetLoadFile(text));
				saveDataHelper.AddString("filename", text);
				saveDataHelper.filename = text;
				CurrentSaveData.SelectCurrentData(saveDataHelper);
				found = true;
			}
		}
		if (!found)
		{
			Debug.LogError("tried to load " + desiredFilename + " but filename was not found");
			return false;
		}
		int chapter = CurrentSaveData.GetInt("chapter", -1);
		int someFloorToInit = MMC.instance.GetFloorNumberForChapter(chapter);
		MMC.SetSomeData(chapter, someFloorToInit);
		MMC.SetTutorialLevelNext();
		int difficulty = (int)instance.gameDifficulty;
		CurrentSaveData.AddInt("difficulty", difficulty);
		string sceneNameToLoad = MMC.GetSceneNameToLoad();
		Debug.Log("Loading game: " + desiredFilename + ". MMC decided that scene " + sceneNameToLoad + " is a good one to go");
		instance.LoadScene(sceneNameToLoad);
		HideMenuScreens();
		return true;
	}

	/// <summary>
	/// Selects the slot's file and loads its values without loading a scene, leaving that to the
	/// caller. Like the string version, it writes the current difficulty into the save.
	/// </summary>
	internal bool LoadGamefile(int slotIndex)
	{
		string gameFileName = GetGameFileName(slotIndex);
		new List<SaveDataHelper>();
        string[] allFilenames = pan.PlatformManager.GetAllFilenames();
        bool found = false;
		foreach (string text in allFilenames)
		{
			if (text == gameFileName)
			{
				SaveDataHelper saveDataHelper = SetSaveFile(pan.PlatformManager.GetLoadFile(text));
				saveDataHelper.AddString("filename", text);
				saveDataHelper.filename = text;
				CurrentSaveData.SelectCurrentData(saveDataHelper);
				found = true;
			}
		}
		if (!found)
		{
			Debug.LogError("tried to load " + gameFileName + " but filename was not found");
			return false;
		}
		LoadCurrentFileValues();
		MMC.SetTutorialLevelNext();
		int difficulty = (int)instance.gameDifficulty;
		CurrentSaveData.AddInt("difficulty", difficulty);
		return true;
	}

	private void AfterFileLoad()
	{
		string sceneNameToLoad = MMC.GetSceneNameToLoad();
		instance.LoadScene(sceneNameToLoad);
		HideMenuScreens();
	}

	/// <summary>
	/// Losing focus pauses only during gameplay, when not already paused, and never in the editor.
	/// </summary>
	private void OnApplicationFocus(bool hasFocus)
	{
		if (!hasFocus && OnGameMode() && !IsGamePaused() && !Application.isEditor)
		{
			PauseGame();
		}
	}

	internal static void HideMenuScreens()
	{
		instance.mainMenuRef.gameObject.SetActive(false);
		instance.mainMenuTitleScreenVer.gameObject.SetActive(false);
		BaseWindowUI.DisableAllOpenedWindows();
	}

	/// <summary>
	/// The first instance persists across scene loads and starts with both menus hidden; later
	/// copies destroy their own GameObject. The debug text is hidden in both cases.
	/// </summary>
	private void Awake()
	{
		if (!instance)
		{
            Debug.Log("MMJ Awaken. Version " + Application.version);
            Object.DontDestroyOnLoad(base.gameObject);
			instance = this;
            mainMenuRef.gameObject.SetActive(false);
            mainMenuTitleScreenVer.gameObject.SetActive(false);
        }
		else
		{
			Object.Destroy(base.gameObject);
		}
		debugText.gameObject.SetActive(false);
		debugTextOn = false;
	}

	/// <summary>
	/// Always off on consoles; otherwise reads the stored option.
	/// </summary>
	internal bool UsesVHSFilter()
	{
        if (pan.PlatformManager.IsConsole())
            return false;

        return GetPropertyBool(PropertyType.effectVHS);
    }

	/// <summary>
	/// Any nonzero stored float counts as true. The default is the config entry's value, or 1
	/// (true) when the property has no entry.
	/// </summary>
	public bool GetPropertyBool(PropertyType property)
	{
		ConfigData config = GetConfig(property);
		if (config != null)
		{
			return !(PlayerPrefs.GetFloat(GetPropertyName(property), config.value) == 0f);
		}
		return !(PlayerPrefs.GetFloat(GetPropertyName(property), 1f) == 0f);
	}

	/// <summary>
	/// Stores 1 or 0 in both configData and PlayerPrefs and defers the save. Unlike
	/// SetOptionProperty, it applies no side effects.
	/// </summary>
	public void SetPropertyBool(PropertyType property, bool val)
	{
		ConfigData config = GetConfig(property);
		float value = 1f;
		if (!val)
		{
			value = 0f;
		}
		if (config != null)
		{
			config.value = value;
		}
		PlayerPrefs.SetFloat(GetPropertyName(property), value);
		FlagPrefsChange();
	}

	/// <summary>
	/// Fullscreen is read live from ResolutionManager rather than from PlayerPrefs. Other
	/// properties fall back to the config default, or to 1 with no entry.
	/// </summary>
	public float GetPropertyFloat(PropertyType property)
	{
		if (property == PropertyType.fullscreen)
		{
			if (ResolutionManager.Instance.IsFullscreen())
			{
				return 1f;
			}
			return 0f;
		}
		ConfigData config = GetConfig(property);
		if (config != null)
		{
			return PlayerPrefs.GetFloat(GetPropertyName(property), config.value);
		}
		return PlayerPrefs.GetFloat(GetPropertyName(property), 1f);
	}

	/// <summary>
	/// Mathf.RoundToInt rounds halves to even, so 0.5 gives 0 and 1.5 gives 2.
	/// </summary>
	public int GetPropertyInt(PropertyType property)
	{
		return Mathf.RoundToInt(GetPropertyFloat(property));
	}

	public void SetPropertyFloat(PropertyType property, float val)
	{
		ConfigData config = GetConfig(property);
		if (config != null)
		{
			config.value = val;
		}
		PlayerPrefs.SetFloat(GetPropertyName(property), val);
		FlagPrefsChange();
	}

	private ConfigData GetConfig(PropertyType property)
	{
		foreach (ConfigData config in configData)
		{
			if (config.property == property)
			{
				return config;
			}
		}
		return null;
	}

	internal bool IsOnBoot()
	{
		return state == st_boot;
	}

	public void ForceDisableVHSFilter(bool forceDisable)
	{
		vhsFilterForcedOff = forceDisable;
	}

	public bool IsVhsForcedOff()
	{
		return vhsFilterForcedOff;
	}

	/// <summary>
	/// The argument is not read: the stored VHS setting is inverted, forced off on consoles, and
	/// saved.
	/// </summary>
	internal void SwitchesVHSFilter(bool turnItOn)
	{
		bool vhsOn = GetPropertyBool(PropertyType.effectVHS);
		vhsOn = !vhsOn;
        if (pan.PlatformManager.IsConsole())
            vhsOn = false;

        SetPropertyBool(PropertyType.effectVHS, vhsOn);
	}

	/// <summary>
	/// Resets values, then skips boot when a player or GameFlag already exists in the scene, so a
	/// level can be started directly.
	/// </summary>
	private void Start()
	{
		SetGameValues();
		if (MainPlayer.instance != null || GameFlag.instance != null)
		{
			ChangeState(st_game);
		}
		else
		{
			ChangeState(st_boot);
		}
	}

	internal void PleaseShowTheMainMenu(bool activeIt = true)
	{
		mainMenuTitleScreenVer.gameObject.SetActive(activeIt);
	}

	/// <summary>
	/// Becoming playable also switches to gameplay state. Becoming unplayable resets instruction
	/// tutorials when they exist.
	/// </summary>
	public static void FlagPlayerIsPlayable(bool playerIsPlayable)
	{
		instance.playerIsPlayable = playerIsPlayable;
		Debug.Log("Mouse check ppable " + playerIsPlayable);
		if (playerIsPlayable)
		{
			instance.ChangeState(instance.st_game);
		}
		UpdateMouseLock();
		if (!playerIsPlayable && (bool)InstructionTexts.instance)
		{
			InstructionTexts.instance.ResetTuts();
		}
	}

	public static void FlagIsPlayable()
	{
		instance.ChangeState(instance.st_game);
	}

	public void SetExtraKeeperFlag(bool newset)
	{
		extraKeeperFlag = newset;
		UpdateMouseLock();
	}

	/// <summary>
	/// Locks the mouse only when the player is playable and nothing pauses or holds it. Disabled
	/// graphic raycasters force the lock on regardless.
	/// </summary>
	private static void UpdateMouseLock()
	{
		bool lockMouse = instance.playerIsPlayable && !gameIsPaused && !instance.gameIsTabPaused && !instance.extraKeeperFlag;
		if (!instance.graphicRaycastersEnabled)
		{
			lockMouse = true;
		}
		if (oldMouseLock != lockMouse)
		{
			Debug.Log("instance.playerIsPlayable: " + instance.playerIsPlayable + " - game is paused: " + gameIsPaused + " mouselock: " + lockMouse);
		}
		oldMouseLock = lockMouse;
		InGameHud.SetMouseLock(lockMouse);
	}

	/// <summary>
	/// The second check is always true once the early return is passed. The debug text's active
	/// state is only changed when debugTextOn changes.
	/// </summary>
	private void UpdateDebugHud()
	{
		if (!showStageName)
		{
			if (debugTextOn)
			{
				debugText.gameObject.SetActive(false);
			}
			debugTextOn = false;
			return;
		}
		if (showStageName)
		{
			if (!debugTextOn)
			{
				debugText.gameObject.SetActive(true);
			}
			debugTextOn = true;
			Scene activeScene = SceneManager.GetActiveScene();
			debugText.text = "Level: " + activeScene.path + " Chapter: " + MMC.GetCurrentChapterIndex() + " Floor " + MMC.instance.GetCurrentFloorNumber() + "gamever: " + Application.version + " difficulty: " + gameDifficulty + "\nlevel time: " + HudPhone.FormatTimeFull(MainPlayer.GetStageTime()) + " Speedrun time: " + HudPhone.FormatTimeFull(MainPlayer.GetGameSessionTime());
		}
	}
	/// <summary>
	/// Runs the achievement sweep, cheats, debug HUD and the state machine, then the deferred prefs
	/// save.
	/// </summary>
	private void Update()
	{
		// After MakeGeneralThrophyCheck sets 0, ids 0 through 52 are tested one per interval: 53
		// tests, about 26 seconds. The sweep then goes idle and achievements are counted.
		if (trophyCheck != -666)
		{
			trophyCheckInterval -= Time.unscaledDeltaTime;
			if (trophyCheckInterval < 0f)
			{
				GameDataHelper.TestForAchievUnlock(trophyCheck);
				trophyCheck++;
				if (trophyCheck > 52)
				{
					trophyCheck = -666;
					GameDataHelper.i.TestCountAchievs();
				}
                trophyCheckInterval = 0.5f;
            }
		}
		UpdateCheats();
		UpdateDebugHud();
		// Boot waits for a logged-in user and starts loading (bootState 0). Once platform file
		// operations are idle, options are applied and the title screen state begins.
		if (state == st_boot)
		{
			if (bootState == -1)
			{
				if (pan.PlatformManager.UserIsLogged())
				{
					ProceedWithNewPlayerAccount();
				}
			}
			else if (bootState == 0 && !pan.PlatformManager.IsFileOpsBusy())
			{
				TheGameIsClearToGo();
			}
		}
		else if (state == st_titleScreen)
		{
			// Logging off from the title screen restarts the boot sequence.
			if (!pan.PlatformManager.UserIsLogged())
			{
				Debug.Log("The user was logged off - returning to main menu state");
				ChangeState(st_boot);
			}
			UpdateTitleScreenProcedures();
		}
		else if (state == st_game)
		{
			UpdateInGameProcedures();
		}
		// Counts down with unscaled time so pause does not stall saving.
		if (!(prefsChangeTimer > 0f))
		{
			return;
		}
		prefsChangeTimer -= Time.unscaledDeltaTime;
		if (!(prefsChangeTimer <= 0f))
		{
			return;
		}
		// During standard play, while the player blocks prefs saves, the write is retried every
		// second instead of dropped.
		if (OnGameMode() && (bool)MainPlayer.instance && MainPlayer.instance.IsOnStandardMode() && MainPlayer.instance.IsPlayerPrefsSaveBlocked())
		{
			prefsChangeTimer = 1f;
			return;
		}
		PlayerPrefs.SaveData();
		AskedToSaveSomething();
	}
	/// <summary>
	/// The PlayerPrefs key is the enum member name, so renaming a member orphans its stored value.
	/// On platforms that need extra prefs, vSync uses a separate key.
	/// </summary>
	private string GetPropertyName(PropertyType property)
	{
		string text = property.ToString();
		if(pan.PlatformManager.CurrentPlatformNeedsExtraPlayerPrefs())
		{
			if (property == PropertyType.vSync)
			{
				text += "_extra";
			}
		}
		return text;
	}

	/// <summary>
	/// Every stored option (fullscreen as the engine kept it) is reapplied through SetOptionProperty
	/// so side effects such as audio, gamma and language take effect at boot. These calls also flag
	/// a prefs save.
	/// </summary>
	private void TheGameIsClearToGo()
	{
		foreach (ConfigData config in configData)
		{
			config.value = GetPropertyFloat(config.property);
			SetOptionProperty(config.property, config.value);
		}
		if (languageToLoadOnBoot != -1f)
		{
			SetOptionProperty(PropertyType.languageText, languageToLoadOnBoot);
		}
		playerDataLoaded = true;
		// Input bindings are restored from PlayerPrefs, with an empty string when none are stored.
		PlayerData.SetInputData(PlayerPrefs.GetString("InputBinds", ""));
		RefreshVolumeProperties();
		RetrieveMasterData();
		// Marks boot complete so Update stops calling this.
		bootState = 1;
		ChangeState(st_titleScreen);
		MakeGeneralThrophyCheck();
	}

	private void RetrieveMasterData()
	{
	}

	private void RefreshVolumeProperties()
	{
		float sfxVolume = GetPropertyFloat(PropertyType.volumeSFX);
		float musicVolume = GetPropertyFloat(PropertyType.volumeMusic);
		float voiceVolume = GetPropertyFloat(PropertyType.volumeVoice);
		float masterVolume = GetPropertyFloat(PropertyType.volumeMaster);
		RuntimeManager.StudioSystem.setParameterByName("par_volume_sfx", sfxVolume);
		RuntimeManager.StudioSystem.setParameterByName("par_volume_voice", voiceVolume);
		RuntimeManager.StudioSystem.setParameterByName("par_volume_music", musicVolume);
		RuntimeManager.StudioSystem.setParameterByName("par_volume_global", masterVolume);
	}

	/// <summary>
	/// Marks player data unloaded until TheGameIsClearToGo runs. The shared PlayerPrefs file is
	/// loaded only once.
	/// </summary>
	private void ProceedWithNewPlayerAccount()
	{
		playerDataLoaded = false;
		bootState = 0;
        pan.PlatformManager.LoadAllSaveDataFiles();
		if (!PlayerPrefs.fileLoadedAlready)
		{
			PlayerPrefs.LoadData();
		}
	}

	/// <summary>
	/// Re-derives sneaker unlocks from stored progress each boot, then starts the timed achievement
	/// sweep in Update. An Insane clear unlocks both challenge and hard sneakers.
	/// </summary>
	private void MakeGeneralThrophyCheck()
	{
		Debug.Log("-=General Throphy System: start=-");
		// The stored flag is cleared before unlocking sneakers 1, so this conversion runs only
		// once.
		if (PlayerPrefs.GetInt("SNEKRS_UNLOCKED", 0) != 0)
		{
			Debug.Log("-=legacy sneakers data fix=-");
			PlayerPrefs.SetInt("SNEKRS_UNLOCKED", 0);
			GameDataHelper.UnlockNewSneakers(1);
		}
		Debug.Log("-=General Throphy System: gold=-");
		EndlessResultsScreen.YellowSneakersUnlocked(0);
		Debug.Log("-=General Throphy System: roulette=-");
		EndlessResultsScreen.YellowSneakersUnlocked(1);
		Debug.Log("-=General Throphy System: kick=-");
		EndlessResultsScreen.YellowSneakersUnlocked(3);
		Debug.Log("-=General Throphy System: boomer=-");
		if (MMC.instance.GameClearedOn(GameDifficulty.SuperEasy))
		{
			GameDataHelper.UnlockNewSneakers(4);
			GameDataHelper.FlagAchievCount(50);
		}
		Debug.Log("-=General Throphy System: challenge=-");
		if (MMC.instance.GameClearedOn(GameDifficulty.Challenge))
		{
			MMC.UnlockChallengeSneakers();
		}
		Debug.Log("-=General Throphy System: hard=-");
		if (MMC.instance.GameClearedOn(GameDifficulty.Hard))
		{
			MMC.UnlockHardSneakers();
		}
		Debug.Log("-=General Throphy System: hard=-");
		if (MMC.instance.GameClearedOn(GameDifficulty.Insane))
		{
			MMC.UnlockChallengeSneakers();
			MMC.UnlockHardSneakers();
		}
		Debug.Log("-=General Throphy System: perma=-");
		if (MMC.instance.GameClearedOn(GameDifficulty.Permadeath))
		{
			GameDataHelper.UnlockNewSneakers(6);
		}
		Debug.Log("-=General Throphy System: extra=-");
		GameDataHelper.MakeExtraSneakersCheck();
		trophyCheck = 0;
	}

	/// <summary>
	/// Demo builds outside the editor never allow cheats, even with forceCheatsInBuild set.
	/// </summary>
	internal static bool IsCheatsPossible()
	{
		if (GameDataHelper.IsDemo() && !Application.isEditor)
		{
			return false;
		}
		return Application.isEditor || GameDataHelper.i.forceCheatsInBuild || Debug.isDebugBuild;
	}

	public void SwapShowDebugInfo()
	{
		showStageName = !showStageName;
	}

	/// <summary>
	/// G and U need only IsCheatsPossible. The remaining keys also need the editor or a debug
	/// build, and gameplay state.
	/// </summary>
	private void UpdateCheats()
	{
		if (Input.anyKeyDown)
		{
			CheatData[] array = cheats;
			for (int i = 0; i < array.Length; i++)
			{
				array[i].UpdateK();
			}
		}
		if (!IsCheatsPossible())
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.G))
		{
			MMC.instance.CheatFlagCompletedChapters();
		}
		if (OnGameMode() && Input.GetKeyDown(KeyCode.U))
		{
			SwapShowDebugInfo();
		}
		if (!Application.isEditor && !Debug.isDebugBuild)
		{
			return;
		}
		if (OnGameMode())
		{
            if (Input.GetKeyDown(KeyCode.P) && (bool)MainPlayer.instance)
            {
                MainPlayer.instance.SwitchInvencibility();
            }
                if (Input.GetKeyDown(KeyCode.O))
			{
				debugSlowdownMode = !debugSlowdownMode;
			}
			if (Input.GetKeyDown(KeyCode.I) && (bool)MainPlayer.instance)
			{
				MainPlayer.instance.SwitchBerserk();
			}
			if (Input.GetKeyDown(KeyCode.M) && (bool)MainPlayer.instance)
			{
				MainPlayer.instance.SelectNextWeapon();
			}
			// GetKey rather than GetKeyDown, so this fires every frame the key is held.
			if (Input.GetKey(KeyCode.L) && (bool)MainPlayer.instance)
			{
                MainPlayer.instance.BlastFlashbang();
            }
			if (Input.GetKeyDown(KeyCode.Numlock) && (bool)MainPlayer.instance && (bool)ElevatorBox.currentEndLevelElevator)
			{
				MainPlayer.instance.SetPosition(ElevatorBox.currentEndLevelElevator.playerStopPointRef.position);
			}
			// Queues the boss, restores the phone and normal vulnerability, then moves the player
			// to the end-level elevator's stop point.
			if (Input.GetKeyDown(KeyCode.PageUp) && (bool)MainPlayer.instance && (bool)ElevatorBox.currentEndLevelElevator)
			{
				MMC.instance.SetBossNext();
				MainPlayer.instance.CellphoneHasReturned();
				HudPhone.instance.ChangePhoneMode(HudPhone.PhoneMode.Phone);
				MainPlayer.instance.EnablePseudoInvencibility(false);
				HudPhone.instance.ResetPhoneAnimation();
				if ((bool)ElevatorBox.currentEndLevelElevator)
				{
					MainPlayer.instance.SetPosition(ElevatorBox.currentEndLevelElevator.playerStopPointRef.position);
				}
			}
		}
	}

	public bool IsOnTitleScreen()
	{
		return state == st_titleScreen;
	}

	/// <summary>
	/// Default save data is created only on the very first transition, from -1 straight into
	/// gameplay. Entering boot resets the boot sub-state to waiting for a user, and every change
	/// refreshes the black bars.
	/// </summary>
	private void ChangeState(int newState)
	{
		Debug.Log(" GAME MASTER STATE: " + newState);
		if (state == -1 && newState == st_game)
		{
			ApplySaveDataSettings();
		}
		state = newState;
		if (state == st_boot)
		{
			bootState = -1;
		}
		Debug.Log("---------new state: " + newState);
		RefreshWideBlackBars();
	}

	private void ApplySaveDataSettings()
	{
		if (CurrentSaveData.currentData == null)
		{
			CurrentSaveData.CreateEmptySaveData("default");
		}
	}

	/// <summary>
	/// Stores player values, raises the saved chapter only when MMC's chapter is higher, and
	/// records floor and difficulty. The file is written and the HUD save indicator shown only when
	/// save/load is allowed; otherwise the changes stay in memory.
	/// </summary>
	public static void SaveCurrentGame()
	{
        Debug.Log("SaveGame - SaveCurrentGame(): " + CurrentSaveData.GetString("filename", "no_filename"));
        PlayerDataHelper.instance.StoreSaveValues();
		if (CurrentSaveData.GetInt("chapter", -1) < MMC.GetCurrentChapterIndex())
		{
			CurrentSaveData.AddString("chapter", MMC.GetCurrentChapterIndex().ToString() ?? "");
		}
		CurrentSaveData.AddString("floor", MMC.instance.GetCurrentFloorNumber() ?? "");
		int difficulty = (int)instance.gameDifficulty;
		CurrentSaveData.AddInt("difficulty", difficulty);
		if (GameDataHelper.IsSaveLoadAllowed())
		{
			CurrentSaveData.Save();
			instance.AskedToSaveSomething();
		}
	}

	private void AskedToSaveSomething()
	{
		instance.madeSaveCall = true;
		InGameHud.instance.FlagSavingData();
	}

	public static string GetChaptersFilename(int chapterIndex)
	{
		return GetGameFileName(chapterIndex);
	}

	/// <summary>
	/// Bars show outside gameplay, while paused, or during any cutscene; the same value is copied
	/// to the static HiStreetBackGuyNiceToMeetYa.
	/// </summary>
	public void RefreshWideBlackBars()
	{
		bool showBars = state != st_game || gameIsPaused || IsCurrentlyOnCutsceneOfAnyKind();
		HiStreetBackGuyNiceToMeetYa = showBars;
		widescreenBlackbars.SetActive(showBars);
	}

	public static void DisableTabScreen(bool disableIt)
	{
		forceTabscreenDisabled = disableIt;
	}

	/// <summary>
	/// Escape or the pause input toggles pause unless MenuShortcuts locks it. The inventory view
	/// follows the held button. While not paused, the time scale is recomputed every frame.
	/// </summary>
	private void UpdateInGameProcedures()
	{
		if (Input.GetKeyDown(KeyCode.Escape) || PlayerInput.PressedPause())
		{
			Debug.Log("pressed pause. can pause? " + MenuShortcuts.NoPauseLock());
			if (MenuShortcuts.NoPauseLock())
			{
				if (gameIsPaused)
				{
					UnpauseGame();
				}
				else
				{
					PauseGame();
				}
			}
		}
		ShowCardsInventory(PlayerInput.PressedInventoryUpgrades() && PlayerIsPresentAndSorfOfPlayable());
		if (!GameIsPaused())
		{
			// min(game × extra, max). For example, game 1 and extra 0.5 with max 1 gives 0.5. The
			// debug slowdown ignores both factors but is still capped.
			float timeScale = ((!debugSlowdownMode) ? (currentGameTimeScale * currentExtraGameTimeScale) : 0.125f);
			if (timeScale > currentMaxTimescale)
			{
				timeScale = currentMaxTimescale;
			}
			Time.timeScale = timeScale;
			if (currentExtraGameTimeScale < 1f)
			{
				// Recovers at 5 per unscaled second, so an extra scale of 0.2 returns to 1 in 0.16
				// s.
				currentExtraGameTimeScale += Time.unscaledDeltaTime * 5f;
				if (currentExtraGameTimeScale > 1f)
				{
					currentExtraGameTimeScale = 1f;
				}
			}
		}
	}

	private bool PlayerIsPresentAndPlayable()
	{
		if (OnGameMode() && (bool)MainPlayer.instance && MainPlayer.instance.IsOnStandardMode())
		{
			return true;
		}
		return false;
	}

	private bool PlayerIsPresentAndSorfOfPlayable()
	{
		if (OnGameMode() && (bool)MainPlayer.instance && MainPlayer.instance.IsOnPlayableState())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Counts the inventory tab pause as well as the real pause.
	/// </summary>
	public bool GameIsPaused()
	{
		if (!gameIsPaused)
		{
			return gameIsTabPaused;
		}
		return true;
	}

	internal void SetMaxGameTimescale(float code)
	{
		currentMaxTimescale = code;
	}

	internal void SetSurrealTime(float v)
	{
		currentSurrealTimeScale = v;
	}

	public void SetExtraTimeScale(float newval = 1f)
	{
		currentExtraGameTimeScale = newval;
	}

	public void SetGameTimeScale(float newts = 1f)
	{
		currentGameTimeScale = newts;
	}

	public float GetSurrealTimeScale()
	{
		return currentSurrealTimeScale;
	}

	public float GetGameTimeScale()
	{
		return currentGameTimeScale;
	}

	private void UpdateTitleScreenProcedures()
	{
	}

	/// <summary>
	/// PauseGame toggles only when forced, so this path is what unpauses; a plain PauseGame call
	/// can only pause.
	/// </summary>
	internal static void UnpauseGame()
	{
		if (gameIsPaused)
		{
			instance.PauseGame(force: true);
		}
	}

	/// <summary>
	/// Ignored while the real pause is on. Otherwise it sets the tab pause, freezes time if that
	/// pauses the game, and updates the cards menu and mouse lock.
	/// </summary>
	private void ShowCardsInventory(bool showIt)
	{
		if (!gameIsPaused)
		{
			gameIsTabPaused = showIt;
			DoAfterPauseCheck();
			InGameHud.instance.ShowCardsMenu(gameIsTabPaused);
			UpdateMouseLock();
		}
	}

	private void DoAfterPauseCheck()
	{
		if (GameIsPaused() && OnGameMode())
		{
			Time.timeScale = 0f;
		}
	}

	/// <summary>
	/// Blocked while MMC is loading unless forced. The pause background and pause menu only follow
	/// the flag in gameplay; outside it the background is forced off.
	/// </summary>
	private void PauseGame(bool force = false)
	{
		if (force || !MMC.IsLoading())
		{
			if (force || !gameIsPaused)
			{
				gameIsPaused = !gameIsPaused;
				if (OnGameMode())
				{
					pauseScreenBg.SetActive(gameIsPaused);
				}
				else
				{
					pauseScreenBg.SetActive(value: false);
				}
				DoAfterPauseCheck();
				if (OnGameMode())
				{
					instance.mainMenuRef.gameObject.SetActive(gameIsPaused);
				}
				UpdateMouseLock();
				RefreshWideBlackBars();
			}
		}
	}

	internal bool OnGameMode()
	{
		return state == st_game;
	}

	public static bool PauseMenuNomore()
	{
		return instance.OnGameMode() && !IsGamePaused();
	}

	public static bool IsGamePaused()
	{
		return gameIsPaused;
	}

	internal void OpeningFinishedOrSkipped()
	{
		LoadScene(MMC.instance.chapters[0].introLevel.GetSceneName());
	}

	/// <summary>
	/// A second request while MMC is loading is dropped and logged. The main-menu flag is set
	/// before the MMC coroutine starts.
	/// </summary>
	internal void LoadScene(string sceneName)
	{
		StreamerScreen.instance.debugText.text += "ldn...";
		if (MMC.IsLoading())
		{
			StreamerScreen.instance.debugText.text += "dubl cll";
			Debug.Log("-we got a loadscene call during another scene load. new scene requested is " + sceneName);
			return;
		}
		isLoadingMainMenu = sceneName == mainmenuSceneName;
		Debug.Log("Load Scene Call to " + sceneName);
		StartCoroutine(MMC.LoadYourAsyncScene(sceneName));
	}

	public void PostLoadScene()
	{
	}

	/// <summary>
	/// Waits one frame, then uses reflection to set RuntimeManager's private static isQuitting
	/// field to false. It logs a warning when the field does not exist.
	/// </summary>
	protected IEnumerator ClearFmodStuff()
	{
		Debug.Log("attempt to clear fmod stuff.");
		yield return null;
		FieldInfo field = typeof(RuntimeManager).GetField("isQuitting", BindingFlags.Static | BindingFlags.NonPublic);
		if (field != null)
		{
			field.SetValue(null, false);
			Debug.Log("Cleared fmod stuff?");
		}
		else
		{
			Debug.LogWarning("Could not find RuntimeManager.isQuitting");
		}
	}

	public void PrepareForSceneLoad()
	{
		UnpauseGame();
		ResetGameValues();
		pauseScreenBg.SetActive(false);
	}

	/// <summary>
	/// Tears down player, HUD, music and elevator state, then returns to boot state and marks the
	/// player unplayable, which also resets tutorials and the mouse lock.
	/// </summary>
	public void ClearForMainMenuReturn(bool secondwind = false)
	{
		if ((bool)SpeedrunTimerSys.instance)
		{
			SpeedrunTimerSys.instance.ShowTimer(v: false);
		}
		InGameHud.instance.SetupReturnToMainMenu(secondwind);
		FinalbossMastermind.skipFallIntroFlag = false;
		if ((bool)MainPlayer.instance)
		{
			MainPlayer.instance.DisableResetGoodbye();
			MainPlayer.instance.ResetFmodParams(alsoPlayerHealth: true);
			InGameHud.instance.fadeControl.Reset();
			InGameHud.instance.cutsceneSys.ResetGeneral();
			MainPlayer.instance.gameObject.SetActive(value: false);
			MainPlayer.ClearGameSessionTime();
		}
		MusicPlayer.ResetMusicIfAny();
		if ((bool)ElevatorBox.currentElevator)
		{
			Object.Destroy(ElevatorBox.currentElevator.gameObject);
		}
		ChangeState(st_boot);
		FlagPlayerIsPlayable(playerIsPlayable: false);
	}

	/// <summary>
	/// Sets every time-scale factor and Time.timeScale back to 1.
	/// </summary>
	private void ResetGameValues()
	{
		currentSurrealTimeScale = 1f;
		currentMaxTimescale = 1f;
		currentGameTimeScale = 1f;
		currentExtraGameTimeScale = 1f;
		Time.timeScale = 1f;
	}
	public static bool IsLoadingScene()
	{
		return MMC.IsLoading();
	}

	/// <summary>
	/// Time values are reset before loading, so the load bar's scaled deltaTime runs at normal
	/// speed.
	/// </summary>
	private IEnumerator LoadYourAsyncScene(string sceneName)
	{
		ResetGameValues();
		UnpauseGame();
		FlagPlayerIsPlayable(playerIsPlayable: false);
		yield return null;
		if (isLoadingMainMenu)
		{
			SetChapterCompleteScreen(newval: false);
			InGameHud.instance.SetupReturnToMainMenu();
			if ((bool)MainPlayer.instance)
			{
				MainPlayer.instance.ResetFmodParams(alsoPlayerHealth: true);
				MainPlayer.instance.gameObject.SetActive(value: false);
			}
			MusicPlayer.ResetMusicIfAny();
			if ((bool)ElevatorBox.currentElevator)
			{
				Object.Destroy(ElevatorBox.currentElevator.gameObject);
			}
			ChangeState(st_boot);
			FlagPlayerIsPlayable(playerIsPlayable: false);
		}
		ResetGameValues();
		MainLoading.instance.ShowNewLoading();
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
		Debug.Log("loading scene " + sceneName + " is loading mainmenu: " + isLoadingMainMenu);
		// With activation held back, Unity's progress stops at 0.9. Dividing by 0.9 maps it to
		// 0..1, and the scene activates once the eased bar reaches 1.
		asyncLoad.allowSceneActivation = false;
		yield return 0;
		while (!asyncLoad.isDone)
		{
			targetValue = asyncLoad.progress / 0.9f;
			currentValue = Mathf.MoveTowards(currentValue, targetValue, progressAnimationMultiplier * Time.deltaTime);
			if (Mathf.Approximately(currentValue, 1f))
			{
				asyncLoad.allowSceneActivation = true;
			}
			else
			{
				MainLoading.instance.ShowLoadbar(currentValue);
			}
			yield return null;
		}
		// Returning to the main menu destroys the persistent player after the new scene loads.
		if (isLoadingMainMenu && (bool)MainPlayer.instance)
		{
			Object.Destroy(MainPlayer.instance.gameObject);
		}
		MainLoading.instance.gameObject.SetActive(false);
		DynamicGI.UpdateEnvironment();
		MMC.FlagSceneLoadedOtherMeans();
	}

	/// <summary>
	/// Held state for continuous skipping; returns false while paused.
	/// </summary>
	internal bool PressedChatSkipButton()
	{
		if (instance.GameIsPaused())
		{
			return false;
		}
		return Input.GetMouseButton(0) || Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.E) || PlayerInput.GetDefaultPlayer().PressingSkip();
	}

	/// <summary>
	/// Press-edge version; accepts only left click or the player's skip input.
	/// </summary>
	internal bool PressedChatSkipButtonDown()
	{
		if (instance.GameIsPaused())
		{
			return false;
		}
		return Input.GetMouseButtonDown(0) || PlayerInput.GetDefaultPlayer().PressedSkipDown();
	}

	public static void SetChapterCompleteScreen(bool newval)
	{
		instance.onChapterCompleteScreen = newval;
		lazyass = newval;
	}

	public static bool OnCCScreen()
	{
		return lazyass;
	}

	internal static void FlagPlayTime()
	{
	}

	internal static bool IsDebugMode()
	{
		return Application.isEditor || Debug.isDebugBuild || GameDataHelper.i.forceCheatsInBuild;
	}
	/// <summary>
	/// Parses JSON into SDF_Parent. If parsing yields null, an empty helper is returned. Otherwise
	/// the items, config items and filename are copied and the helper rebuilds from the array.
	/// </summary>
	public static SaveDataHelper SetSaveFile(string s)
	{
		SDF_Parent parsed = JsonUtility.FromJson<SDF_Parent>(s);
		SaveDataHelper saveDataHelper = new SaveDataHelper();
		if (parsed == null)
		{
			Debug.Log("loaded null file: " + s);
			return saveDataHelper;
		}
		saveDataHelper.items = parsed.items;
		saveDataHelper.m_ConfigItemsToSave = parsed.m_ConfigItemsToSave;
		saveDataHelper.filename = parsed.filename;
		saveDataHelper.LoadFromArray();
		return saveDataHelper;
	}

	internal float GetScreenshakeRatio()
	{
		// Reads PlayerPrefs directly with a default of 1, bypassing the configData default.
		return PlayerPrefs.GetFloat(GetPropertyName(PropertyType.screenshake), 1f);
	}

	internal float GetScreenFlashRatio()
	{
		return PlayerPrefs.GetFloat(GetPropertyName(PropertyType.screenFlashes), 1f);
	}

	/// <summary>
	/// Flash-strength thresholds: blinking needs more than 0.55, white fades more than 0.45, so a
	/// value of 0.5 allows fades but not blinks.
	/// </summary>
	internal bool IsScreenBlinkAllowed()
	{
		return GetPropertyFloat(PropertyType.screenFlashes) > 0.55f;
	}

	internal bool IsScreenWhitefadeAllowed()
	{
		return GetPropertyFloat(PropertyType.screenFlashes) > 0.45f;
	}

	/// <summary>
	/// Integer values are saved in files, index diffids and are compared numerically, so the member
	/// order must not change.
	/// </summary>
	public enum GameDifficulty
	{
		SuperEasy,
		Easy,
		Normal,
		Challenge,
		Hard,
		Permadeath,
		OhMyGoshi,
		Insane
	}
	/// <summary>
	/// Member names are the PlayerPrefs keys through GetPropertyName.
	/// </summary>
	public enum PropertyType
    {
        cfgInvertMouseY,
        screenshake,
        effectBlink,
        effectVHS,
        volumeSFX,
        volumeVoice,
        volumeMusic,
        volumeMaster,
        FOV,
        fullscreen,
        mouseSensivity,
        redBlood,
        subtitleSize,
        showSubtitles,
        languageText,
        gamepadVibrator,
        screenGamma,
        streamerMode,
        framecap,
        screenFlashes,
        screenSaturation,
        gameHudView,
        streamerMuted,
        vSync,
		languageAudio
    }
}
