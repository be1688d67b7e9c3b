// The TITLE scene, built in code as the editor would have saved it: the game master (MadMulletCopTM with its
// configuration, MMC, audio, text, input, menus and HUD, kept across scene loads), PlatformManager and the title's windows.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using pan;

public static partial class Scenes
{
    public const string Opening = "OPENING";

    // Length of the title logo animation; its animation event shows the title menu.
    public const float TitleLogoSeconds = 1f;

    /// <summary>
    /// A negative value means no logo is pending. BuildTitle stores the load time, and TitleFrame
    /// resets it to -1 after showing the menu once.
    /// </summary>
    static float titleLoaded = -1f;

    static void BuildTitle()
    {
        BuildGameMaster();
        titleLoaded = Time.time;
    }

    // The title logo animation ends with an event that shows the title menu, once the game master is on the title.
    static void TitleFrame()
    {
        // The menu shows only after the logo time has passed and the game master is on the title
        // screen. If the title is built at 10.0, the first frame at 11.0 or later sends the
        // message. Until then the check repeats each frame.
        if (titleLoaded >= 0f && Time.time - titleLoaded >= TitleLogoSeconds && MadMulletCopTM.instance && MadMulletCopTM.instance.IsOnTitleScreen())
        {
            titleLoaded = -1f;
            MadMulletCopTM.instance.SendMessage("PleaseShowTheMainMenu", true);
        }
    }

    public static T Part<T>(Transform parent, string name) where T : Component
    {
        return Node(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// SetParent with false keeps the new object's local position, rotation and scale. The active
    /// flag lets windows and markers start hidden.
    /// </summary>
    public static GameObject Node(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    // A menu button: Button.onClick calls BaseButton.OnClick, whose onClickEvent calls target.method(args).
    static BaseButton MenuButton(Transform parent, string name, GameObject nextWindow, UnityEngine.Object target = null, string method = null, params object[] args)
    {
        // The Button and BaseButton share one object, and a Label text child is stored as the only
        // entry in titles.
        Button button = Part<Button>(parent, name);
        BaseButton baseButton = button.gameObject.AddComponent<BaseButton>();
        baseButton.nextWindow = nextWindow;
        baseButton.onClickEvent = new UnityEvent();
        baseButton.titles = new[] { Part<Text>(button.transform, "Label") };
        // With no target, no listener is added, and the button only opens nextWindow. The check
        // uses Unity's object test, so a destroyed target also counts as absent.
        if (target)
        {
            baseButton.onClickEvent.AddPersistentListener(target, method, args);
        }
        button.onClick.AddPersistentListener(baseButton, "OnClick");
        return baseButton;
    }

    // The label's text is the key its TranslateText looks up.
    static BaseButton Say(BaseButton button, string key)
    {
        // Say works on titles[0], the single label MenuButton creates.
        button.titles[0].text = key;
        button.titles[0].gameObject.AddComponent<TranslateText>();
        return button;
    }

    /// <summary>
    /// Windows start inactive with an empty buttonSet. Callers that need a visible window switch it
    /// back on.
    /// </summary>
    static T Window<T>(Transform parent, string name) where T : BaseWindowUI
    {
        T window = Part<T>(parent, name);
        window.buttonSet = new Selectable[0];
        window.gameObject.SetActive(false);
        return window;
    }

    public static void BuildGameMaster()
    {
        // PlatformManager is its own root object, not a child of GameMaster, and has no stats.
        new GameObject("PlatformManager").AddComponent<PlatformManager>().statsData = new StatData[0];
        GameObject root = new GameObject("GameMaster");
        Transform t = root.transform;
        MadMulletCopTM gm = root.AddComponent<MadMulletCopTM>();
        gm.configData = DefaultConfig();
        // Two typed cheats: one shows debug info, the other lowers damage to the player.
        gm.cheats = new[]
        {
            new CheatData { sequence = "idkfa", cheatType = CheatData.CheatType.showDebugInfo },
            new CheatData { sequence = "iddqd", cheatType = CheatData.CheatType.decreaseDamageOnPlayer },
        };
        gm.debugText = Part<Text>(t, "DebugText");
        gm.widescreenBlackbars = Node(t, "WidescreenBlackbars");
        gm.pauseScreenBg = Node(t, "PauseScreenBg", false);
        Part<GameDataHelper>(t, "GameDataHelper").medalsForChapterTime = true;
        StringMap strings = Part<StringMap>(t, "StringMap");
        strings.fontsData = new FastFontData[0];
        AudioManager audio = Part<AudioManager>(t, "AudioManager");
        audio.gameObject.AddComponent<FMODUnity.StudioListener>();
        EventPaths(audio, "event:/SFX/");
        EventSystem events = Part<EventSystem>(t, "EventSystem");
        // The InControl input module is added to the EventSystem's object and handed to
        // PlayerInput.
        Part<PlayerInput>(t, "PlayerInput").incontrolInputModule = events.gameObject.AddComponent<InControl.InControlInputModule>();
        // One box art sprite, made with no texture and an empty rect.
        Part<IconMap>(t, "IconMap").chaptersBoxArt = new[] { Sprite.Create(null, new Rect(), Vector2.zero, 100f) };
        Part<BloodSwitcher>(t, "BloodSwitcher").spriteMaterials = new Material[0];
        MotherCamera camera = Part<MotherCamera>(t, "MotherCamera");
        camera.gameObject.AddComponent<Camera>();
        camera.saturation = camera.gameObject.AddComponent<CameraFilterPack_Color_BrightContrastSaturation>();
        // MMC is built before the menus and the HUD, all under GameMaster.
        BuildMMC(t);
        GameObject canvas = Node(t, "Menus");
        gm.graphicRaycasters = new[] { canvas.AddComponent<GraphicRaycaster>() };
        BuildMenuShortcuts(canvas.transform);
        BuildMenus(gm, canvas.transform);
        BuildHud(t);
    }

    /// <summary>
    /// Makes one entry per PropertyType value, in the order Enum.GetValues returns them. Properties
    /// not named in the switch keep ConfigData's default value.
    /// </summary>
    static ConfigData[] DefaultConfig()
    {
        Array properties = Enum.GetValues(typeof(MadMulletCopTM.PropertyType));
        ConfigData[] config = new ConfigData[properties.Length];
        for (int i = 0; i < config.Length; i++)
        {
            var property = (MadMulletCopTM.PropertyType)properties.GetValue(i);
            config[i] = new ConfigData { property = property };
            switch (property)
            {
                case MadMulletCopTM.PropertyType.cfgInvertMouseY:
                case MadMulletCopTM.PropertyType.languageText:
                case MadMulletCopTM.PropertyType.languageAudio:
                case MadMulletCopTM.PropertyType.streamerMuted:
                    config[i].value = 0f;
                    break;
                case MadMulletCopTM.PropertyType.FOV:
                    config[i].value = 90f;
                    break;
                case MadMulletCopTM.PropertyType.screenGamma:
                    config[i].value = 50f;
                    break;
                case MadMulletCopTM.PropertyType.volumeMusic:
                    config[i].value = 0.5f;
                    break;
                // On SubtitleSizeHandler's steps of a third: 2/3 is big.
                case MadMulletCopTM.PropertyType.subtitleSize:
                    config[i].value = 2f / 3f;
                    break;
                // The frame cap defaults to 144.
                case MadMulletCopTM.PropertyType.framecap:
                    config[i].value = 144f;
                    break;
            }
        }
        return config;
    }

    static void BuildMMC(Transform parent)
    {
        MMC mmc = Part<MMC>(parent, "MMC");
        // Both chapters use the same stages and differ only by index. Chapter(1) has id "ID_1",
        // startingFloorIndex 1 and buildIndex 1.
        mmc.chapters = new[] { Chapter(0), Chapter(1) };
        // The single endless chapter lists only Stage3 and Stage4, with no intro or last level
        // set.
        mmc.chaptersEndless = new[] { new ChapterData { levels = new[] { Level(Stage3), Level(Stage4) }, id = "ID_ENDLESS" } };
        mmc.endlessIntroScene = mmc.endlessIntroRetryScene = Level(Stage1);
        mmc.gameLevels = mmc.gameLevelsEasy = mmc.gameLevelsDemo = new MMCData[0];
        mmc.floorsBeforeBoss = 3;
        mmc.debugFloorStart = 1;
    }

    static ChapterData Chapter(int index)
    {
        return new ChapterData
        {
            introLevel = Level(Stage1),
            lastLevel = Level(Stage2),
            levels = new[] { Level(Stage3), Level(Stage4) },
            startingFloorIndex = index,
            buildIndex = index,
            id = "ID_" + index,
        };
    }

    /// <summary>
    /// Builds the asset path from the scene name: Stage1 gives "Assets/Scenes/STAGE1.unity".
    /// </summary>
    static MMCData Level(string scene)
    {
        return new MMCData { scene = new SceneReference { ScenePath = "Assets/Scenes/" + scene + ".unity" } };
    }

    static void BuildMenuShortcuts(Transform parent)
    {
        MenuShortcuts shortcuts = Part<MenuShortcuts>(parent, "MenuShortcuts");
        shortcuts.canvasGroup = shortcuts.gameObject.AddComponent<CanvasGroup>();
        shortcuts.fullText = Part<TextMeshProUGUI>(shortcuts.transform, "ShortcutsText");
        shortcuts.backButton = Node(shortcuts.transform, "ShortcutBack").transform;
        shortcuts.windowGamepadDisconnected = Node(shortcuts.transform, "GamepadDisconnected", false);
        // The shortcut bar shows four actions, in this order: confirm, cancel, delete, pause.
        GlobalActionsSet.PlayerActionSetRef[] refs = { GlobalActionsSet.PlayerActionSetRef.Confirm, GlobalActionsSet.PlayerActionSetRef.Cancel, GlobalActionsSet.PlayerActionSetRef.delete, GlobalActionsSet.PlayerActionSetRef.pause };
        shortcuts.currentShortcuts = Array.ConvertAll(refs, r => new ShortcutOrder(r));
    }

    static void BuildMenus(MadMulletCopTM gm, Transform canvas)
    {
        // Window left the title inactive, so it is switched back on here; the pause menu below is
        // as well.
        MainMenu title = Window<MainMenu>(canvas, "TitleMenu");
        title.gameObject.SetActive(true);
        title.gameObject.AddComponent<Animator>();
        title.buttonSetDemo = title.buttonSetFullGame = new Selectable[0];
        title.windowPermadeathUnlocked = Node(canvas, "PermadeathUnlockedWindow", false);
        title.windowOhMyGoshiUnlocked = Node(canvas, "OhMyGoshiUnlockedWindow", false);
        gm.mainMenuTitleScreenVer = title;

        MainMenu pause = Window<MainMenu>(canvas, "PauseMenu");
        pause.gameObject.SetActive(true);
        pause.buttonSetDemo = pause.buttonSetFullGame = new Selectable[0];
        // The pause menu reuses the title's unlock windows instead of making its own.
        pause.windowPermadeathUnlocked = title.windowPermadeathUnlocked;
        pause.windowOhMyGoshiUnlocked = title.windowOhMyGoshiUnlocked;
        MenuButton(pause.transform, "ResumeButton", null, pause, "UnpauseGame");
        gm.mainMenuRef = pause;

        WindowConfirmQuit quit = Window<WindowConfirmQuit>(canvas, "ConfirmQuitWindow");
        Say(MenuButton(quit.transform, "ConfirmQuitButton", null, quit, "QuitGame"), "MN_QUIT");
        // Cancel returns to the title window and also answers the gamepad's cancel button.
        MenuButton(quit.transform, "CancelQuitButton", title.gameObject).gamepadButton = BaseButton.ButtonGamepadToggle.cancel;

        GameSelectWindow select = Window<GameSelectWindow>(canvas, "GameSelectWindow");
        // Difficulty and chapter select both use the game select window as their back target.
        // Chapter select is linked to the difficulty window, and each window gets the other
        // through a field.
        WindowDifficultSelect difficulty = BuildDifficultySelect(canvas, select.gameObject);
        ScreenChapterSelect chapters = BuildChapterSelect(canvas, select.gameObject, difficulty.gameObject);
        difficulty.chapterSelectScreen = chapters;
        select.difficultScreen = difficulty;
        select.chapterSelectScreen = chapters;
        BaseWindowUI deletePopup = Window<BaseWindowUI>(canvas, "DeleteFilePopup");
        MenuButton(deletePopup.transform, "ConfirmDeleteButton", null, select, "DeleteFileAtAll");
        MenuButton(deletePopup.transform, "CancelDeleteButton", select.gameObject).gamepadButton = BaseButton.ButtonGamepadToggle.cancel;
        select.deleteFilePopup = deletePopup.gameObject;
        // Three save slots fill buttonSet entries 0 to 2, and the back button takes entry 3 below.
        select.gameButtons = new GameSelectButton[3];
        select.buttonSet = new Selectable[4];
        for (int i = 0; i < 3; i++)
        {
            BaseButton slot = MenuButton(select.transform, "Slot" + i, null);
            // Each slot, and each slot's delete button, passes its own game object to the select
            // window's handler.
            slot.onClickEvent.AddPersistentListener(select, "ClickedOnGameButton", slot.gameObject);
            GameSelectButton data = slot.gameObject.AddComponent<GameSelectButton>();
            data.episodeText = Part<Text>(slot.transform, "EpisodeText");
            data.saveTitle = Part<Text>(slot.transform, "SaveTitle");
            data.episodeIcon = Part<Image>(slot.transform, "EpisodeIcon");
            BaseButton delete = MenuButton(slot.transform, "DeleteButton", null);
            delete.onClickEvent.AddPersistentListener(select, "ClickedOnDeleteButton", delete.gameObject);
            data.deleteButton = delete.gameObject;
            data.arrColor = new[] { Color.white, Color.yellow };
            select.gameButtons[i] = data;
            select.buttonSet[i] = slot.GetComponent<Button>();
        }
        // The endless button calls InitEndlessGameDefault with false. It is not added to the
        // window's buttonSet.
        MenuButton(select.transform, "EndlessButton", null, gm, "InitEndlessGameDefault", false);
        BaseButton selectBack = Say(MenuButton(select.transform, "GameSelectBackButton", title.gameObject), "BT_BACK");
        selectBack.gamepadButton = BaseButton.ButtonGamepadToggle.cancel;
        select.buttonSet[3] = selectBack.GetComponent<Button>();

        BaseButton newGame = Say(MenuButton(title.transform, "NewGameButton", select.gameObject), "MN_NEWGAME");
        BaseButton leaderboards = MenuButton(title.transform, "LeaderboardsButton", BuildLeaderboards(canvas, title.gameObject));
        BaseButton quitGame = Say(MenuButton(title.transform, "QuitButton", quit.gameObject), "MN_QUIT");
        title.quitGameButton = quitGame.gameObject;
        // The selection order is new game, quit, then leaderboards, which differs from the order
        // the buttons were created.
        title.buttonSet = new Selectable[] { newGame.GetComponent<Button>(), quitGame.GetComponent<Button>(), leaderboards.GetComponent<Button>() };
        BuildOptions(canvas, title);
    }

    static WindowDifficultSelect BuildDifficultySelect(Transform canvas, GameObject backWindow)
    {
        WindowDifficultSelect window = Part<WindowDifficultSelect>(canvas, "DifficultySelectWindow");
        // Built with Part rather than Window, so it is hidden and given an empty buttonSet here by
        // hand.
        window.gameObject.SetActive(false);
        window.buttonSet = new Selectable[0];
        Transform strip = Node(window.transform, "Disquetes").transform;
        // Six difficulties spaced 100 units apart. Each has a slide and a hidden detail window
        // with play, cancel and speedrun rows. The last disquete, index 5, is the permadeath one.
        int count = 6;
        window.disquetes = new GameObject[count];
        window.difficultySlides = new GameObject[count];
        window.detailWindows = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            BaseButton disquete = MenuButton(strip, "Difficulty" + i, null);
            disquete.onClickEvent.AddPersistentListener(window, "ClickedOnDifficultyButton", disquete.gameObject);
            disquete.gameObject.AddComponent<Animator>();
            disquete.transform.localPosition = new Vector3(100f * i, 0f, 0f);
            window.disquetes[i] = disquete.gameObject;
            window.difficultySlides[i] = Node(window.transform, "DifficultySlide" + i);
            GameObject detail = Node(window.transform, "DifficultyDetail" + i, false);
            Say(MenuButton(detail.transform, "StartGameButton", null, window, "CliquedConfirmOnDetailWindow"), "BT_PLAY");
            MenuButton(detail.transform, "CancelStartButton", null, window, "ClickedCancelOnDetailWindow");
            // The speedrun toggles, set after the window's opening turned the timer off.
            OptionButtonSpeedrun fixedStages = SpeedrunRow(detail.transform, "FixedStages");
            fixedStages.isFixedStagesButton = true;
            // The Speedrun row's fixbutt points at the fixed-stages toggle made just above it.
            SpeedrunRow(detail.transform, "Speedrun").fixbutt = fixedStages;
            window.detailWindows[i] = detail;
        }
        window.permadeathModeObj = window.disquetes[5];
        window.centerRef = Node(window.transform, "CenterRef");
        window.buttonConfirm = MenuButton(window.transform, "PlayButton", null, window, "EngageOnNewGame");
        // The pulp animation started by EngageOnNewGame ends with an event calling InitGame.
        window.buttonConfirm.onClickEvent.AddPersistentListener(window, "InitGame");
        window.buttonCancel = MenuButton(window.transform, "DifficultyBackButton", null, window, "ClickedBackButton");
        window.buttons = new[] { window.buttonConfirm.gameObject, window.buttonCancel.gameObject };
        window.mainMenuButtons = window.ingameButtons = new GameObject[0];
        // Every back target of the difficulty window is the game select window.
        window.windowBackTitlescreen = window.windowBackTitlescreenDemo = window.windowBackGamescreen = backWindow;
        return window;
    }

    static ScreenChapterSelect BuildChapterSelect(Transform canvas, GameObject backWindow, GameObject difficulty)
    {
        ScreenChapterSelect window = Window<ScreenChapterSelect>(canvas, "ChapterSelectWindow");
        Transform row = Node(window.transform, "ChapterButtons").transform;
        // Two chapter buttons, 300 units apart, one for each chapter MMC lists.
        window.chapterButtons = new ChapterButton[2];
        for (int i = 0; i < window.chapterButtons.Length; i++)
        {
            BaseButton button = MenuButton(row, "Chapter" + i, null);
            button.onClickEvent.AddPersistentListener(window, "ClickedOnChapterButton", button.gameObject);
            button.gameObject.AddComponent<Animator>();
            button.transform.localPosition = new Vector3(300f * i, 0f, 0f);
            ChapterButton chapter = button.gameObject.AddComponent<ChapterButton>();
            chapter.titleName = Part<Text>(button.transform, "ChapterTitle");
            chapter.titleName.gameObject.AddComponent<CanvasGroup>();
            window.chapterButtons[i] = chapter;
        }
        window.centerRef = Node(window.transform, "CenterRef").transform;
        window.difficultySelectWindow = difficulty;
        // Seven hidden cleared markers, Cleared0 to Cleared6, plus gold, silver and bronze medals,
        // all inactive at start.
        window.clearedDifficultObjs = new GameObject[7];
        for (int i = 0; i < window.clearedDifficultObjs.Length; i++)
        {
            window.clearedDifficultObjs[i] = Node(window.transform, "Cleared" + i, false);
        }
        window.medalObjs = new[] { Node(window.transform, "MedalGold", false), Node(window.transform, "MedalSilver", false), Node(window.transform, "MedalBronze", false) };
        window.buttonsToHideOnDifficultySelect = new[]
        {
            Say(MenuButton(window.transform, "ChapterSelectButton", null, window, "ProceedToChapterSelection"), "BT_PLAY").gameObject,
            MenuButton(window.transform, "ChapterNextButton", null, window, "ClickedArrow", true).gameObject,
            MenuButton(window.transform, "ChapterPrevButton", null, window, "ClickedArrow", false).gameObject,
            Say(MenuButton(window.transform, "ChapterBackButton", backWindow), "BT_BACK").gameObject,
        };
        return window;
    }
}
