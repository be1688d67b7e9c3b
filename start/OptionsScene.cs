// The title's options, key-config and language windows (with the atlas helper they drive, the speedrun timer and the
// toggles the difficulty window holds for it, and the first-boot language picker), built as the editor would have saved them, and the game's Resources folder (src/Resources).
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static partial class Scenes
{
    // Walks up from the program's folder (or, for builds kept outside the checkout, from the caller's source file).
    public static string ResourcesFolder([CallerFilePath] string caller = "")
    {
        // The program's folder is tried first; the caller's folder is tried only when no ancestor
        // of the program's folder holds src/Resources.
        foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(caller) })
        {
            // Walks up to the file system root: from /a/b/bin it tries /a/b/bin/src/Resources,
            // then /a/b/src/Resources, then /a/src/Resources, and so on.
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "src", "Resources");
                if (Directory.Exists(path))
                {
                    return path;
                }
            }
        }
        // Null when neither walk finds the folder.
        return null;
    }

    /// <summary>
    /// Wires the button to call the named method on target with the given arguments, and returns
    /// the button so callers can store it.
    /// </summary>
    static Button Clicks(Transform parent, string name, UnityEngine.Object target, string method, params object[] args)
    {
        Button button = Part<Button>(parent, name);
        button.onClick.AddPersistentListener(target, method, args);
        return button;
    }

    // A button of an option row, handing itself to the row's ClickedButton.
    static GameObject Choice(Transform parent, string name, MonoBehaviour set)
    {
        Button button = Part<Button>(parent, name);
        // Passing the button itself lets one ClickedButton method serve every button of the row.
        button.onClick.AddPersistentListener(set, "ClickedButton", button.gameObject);
        return button.gameObject;
    }

    // A slider row with down/up arrows over the range 0 to max.
    static OptionButtonSetBar Bar(Transform parent, string name, MadMulletCopTM.PropertyType property, float max = 1f)
    {
        OptionButtonSetBar bar = Part<OptionButtonSetBar>(parent, name);
        bar.property = property;
        // The range is 0 to 1 unless given; only mouse sensitivity below uses 2.
        bar.maxValue = max;
        bar.slider = RowSlider(bar.transform);
        bar.slider.onValueChanged.AddPersistentListener(bar, "OnSliderValueChanged");
        bar.text = Part<Text>(bar.transform, "Value");
        bar.underMarks = new GameObject[0];
        // Down comes first, so buttons[0] is the Down arrow; the options window uses the master
        // volume's buttons[0] as its first selected button.
        bar.buttons = new[] { Choice(bar.transform, name + "Down", bar), Choice(bar.transform, name + "Up", bar) };
        return bar;
    }

    static Slider RowSlider(Transform row)
    {
        Slider slider = Part<Slider>(row, "Slider");
        // The slider is not interactable, so it shows the value rather than taking drags; the
        // row's arrow buttons are what the menu offers for changing it.
        slider.interactable = false;
        return slider;
    }

    // Called by the title builder: the title's options button and the windows it leads to.
    static void BuildOptions(Transform canvas, MainMenu title)
    {
        WindowOptions options = Window<WindowOptions>(canvas, "OptionsWindow");
        GameObject tab = Node(options.transform, "GeneralTab");
        Transform t = tab.transform;

        OptionButtonSetBar volume = Bar(t, "MasterVolume", MadMulletCopTM.PropertyType.volumeMaster);
        Bar(t, "MusicVolume", MadMulletCopTM.PropertyType.volumeMusic);
        Bar(t, "SfxVolume", MadMulletCopTM.PropertyType.volumeSFX);
        Bar(t, "VoiceVolume", MadMulletCopTM.PropertyType.volumeVoice);
        // Sensitivity alone keeps fractional values, over the range 0 to 2.
        Bar(t, "MouseSensitivity", MadMulletCopTM.PropertyType.mouseSensivity, 2f).roundValue = false;

        // Choice 0 is labelled SL_OFF and choice 1 SL_ON, so the saved index follows that order.
        OptionRow(t, "VHSFilter", MadMulletCopTM.PropertyType.effectVHS, "SL_OFF", "SL_ON");
        OptionRow(t, "Fullscreen", MadMulletCopTM.PropertyType.fullscreen, "SL_OFF", "SL_ON");

        CrosshairMenuHandler crosshair = Part<CrosshairMenuHandler>(t, "Crosshair");
        crosshair.crosshairName = Part<Text>(crosshair.transform, "Value");
        crosshair.crosshairIcon = Part<Image>(crosshair.transform, "Icon");
        // The dot is drawn by hand; other choices show CrosshairManager's icon.
        crosshair.hcCrosshairs = new[] { Node(crosshair.transform, "Dot", false) };
        Clicks(crosshair.transform, "CrosshairPrev", crosshair, "ClickPrev");
        Clicks(crosshair.transform, "CrosshairNext", crosshair, "ClickNext");

        // The atlas helper hangs off the canvas's parent, not off the tab.
        Part<AtlasHelper>(canvas.parent, "AtlasHelper");
        TextureQualityMenuHandler quality = Part<TextureQualityMenuHandler>(t, "TextureQuality");
        quality.text = Part<Text>(quality.transform, "Value");
        quality.slider = RowSlider(quality.transform);
        quality.canvasgroup = quality.gameObject.AddComponent<CanvasGroup>();
        quality.restartWarning = Node(quality.transform, "RestartWarning", false);
        // false steps back and true steps forward through ClickedNextBt; these two arrows are also
        // the selectables listed in disableOnGame.
        quality.disableOnGame = new Selectable[]
        {
            Clicks(quality.transform, "TextureQualityPrev", quality, "ClickedNextBt", false),
            Clicks(quality.transform, "TextureQualityNext", quality, "ClickedNextBt", true),
        };

        ResolutionHandler resolution = Part<ResolutionHandler>(t, "Resolution");
        resolution.text = Part<Text>(resolution.transform, "Value");
        resolution.slider = RowSlider(resolution.transform);
        // Both events start empty, so stepping the resolution has events to invoke with no
        // listeners attached.
        resolution.onNext = new UnityEngine.Events.UnityEvent();
        resolution.onPrev = new UnityEngine.Events.UnityEvent();
        Clicks(resolution.transform, "ResolutionPrev", resolution, "ClickPrev");
        Clicks(resolution.transform, "ResolutionNext", resolution, "ClickNext");

        SubtitleSizeHandler subtitles = Part<SubtitleSizeHandler>(t, "SubtitleSize");
        subtitles.text = Part<Text>(subtitles.transform, "Value");
        subtitles.slider = RowSlider(subtitles.transform);
        subtitles.disableOnGame = new Selectable[0];
        Clicks(subtitles.transform, "SubtitleSizePrev", subtitles, "ClickedNextBt", false);
        Clicks(subtitles.transform, "SubtitleSizeNext", subtitles, "ClickedNextBt", true);

        LanguageHandler language = Part<LanguageHandler>(t, "Language");
        language.text = Part<Text>(language.transform, "Value");
        language.slider = RowSlider(language.transform);
        language.disableOnGame = new Selectable[0];
        Clicks(language.transform, "LanguagePrev", language, "ClickedNextBt", false);
        Clicks(language.transform, "LanguageNext", language, "ClickedNextBt", true);

        // The key-config window's back button returns to this options window.
        WindowKeyConfig keys = BuildKeyConfig(canvas, options.gameObject);
        // The PC build lets the player rebind keys.
        canvas.parent.GetComponentInChildren<GameDataHelper>().blockKeyBinding = false;
        Say(MenuButton(t, "KeyConfigButton", keys.gameObject), "MN_KEYCONFIG");
        // The gamepad's cancel button also triggers Back.
        Say(MenuButton(t, "OptionsBackButton", title.gameObject), "BT_BACK").gamepadButton = BaseButton.ButtonGamepadToggle.cancel;
        options.tabs = new[] { tab };
        // The tab's first selected button is the master volume's Down arrow.
        options.tabFirstButton = new[] { volume.buttons[0] };
        options.vhsFilterRefs = new RectTransform[0];
        options.buttonsNotOnDemo = new GameObject[0];

        BaseButton open = Say(MenuButton(title.transform, "OptionsButton", options.gameObject), "MN_OPTIONS");
        // Grows the title's button set by one and puts the options button last, keeping the
        // existing buttons and their order.
        Array.Resize(ref title.buttonSet, title.buttonSet.Length + 1);
        title.buttonSet[title.buttonSet.Length - 1] = open.GetComponent<Button>();
    }

    // What the title scene holds beside the game master: the speedrun timer the speedrun toggles drive and the
    // console (kept with the game master across loads), and the first-boot language picker.
    static void BuildTitleOptions()
    {
        // GameObject.Find only finds an active object, so an active GameMaster must exist before
        // this runs.
        Transform master = GameObject.Find("GameMaster").transform;
        SpeedrunTimerSys timer = Part<SpeedrunTimerSys>(master, "SpeedrunTimer");
        timer.speedrunTimerObj = Node(timer.transform, "TimerDisplay", false);
        timer.text = Part<TextMeshProUGUI>(timer.speedrunTimerObj.transform, "TimerText");
        // Menus must be a direct child of the game master.
        BuildLanguagePick(master.Find("Menus"));
        BuildConsole(master);
    }

    static OptionButtonSpeedrun SpeedrunRow(Transform parent, string name)
    {
        OptionButtonSpeedrun row = Part<OptionButtonSpeedrun>(parent, name);
        row.gameObject.AddComponent<CanvasGroup>();
        // The two buttons are named name plus "0" and name plus "1", each with its own hidden
        // under-mark.
        row.buttons = new[] { Choice(row.transform, name + "0", row), Choice(row.transform, name + "1", row) };
        row.underMarks = new[] { Node(row.buttons[0].transform, "UnderMark", false), Node(row.buttons[1].transform, "UnderMark", false) };
        return row;
    }

    // The language picker shown over the title on the first boot (no prefs file in the data folder yet).
    static void BuildLanguagePick(Transform canvas)
    {
        // The window starts active only when the prefs file is missing from
        // Application.persistentDataPath.
        bool firstBoot = !File.Exists(Path.Combine(Application.persistentDataPath, pan.PlayerPrefs.PREFS_FILENAME));
        GameObject window = Node(canvas, "LanguagePickWindow", firstBoot);
        PreLanguageScreen pick = window.AddComponent<PreLanguageScreen>();
        pick.langRef = Node(window.transform, "LanguageLabel");
        pick.langRef.AddComponent<RectTransform>().sizeDelta = new Vector2(200f, 50f);
        Part<Text>(pick.langRef.transform, "Name");
        Clicks(window.transform, "LanguagePickPrev", pick, "Prev");
        Clicks(window.transform, "LanguagePickNext", pick, "Next");
        // OK only hides the picker window.
        Button ok = Clicks(window.transform, "LanguagePickOk", window, "SetActive", false);
        Text label = Part<Text>(ok.transform, "Label");
        // The label holds the key BT_PLAY, which TranslateText replaces with text in the current
        // language.
        label.text = "BT_PLAY";
        label.gameObject.AddComponent<TranslateText>();
        // The OK label and the title menu's labels show the picked language.
        pick.resetOnRefresh = Array.ConvertAll(canvas.Find("TitleMenu").GetComponentsInChildren<TranslateText>(true), t => t.gameObject);
        Array.Resize(ref pick.resetOnRefresh, pick.resetOnRefresh.Length + 1);
        pick.resetOnRefresh[pick.resetOnRefresh.Length - 1] = label.gameObject;
    }

    // An option shown as a row of choices: each button saves its index, the lit under-mark shows the value.
    static OptionButtonSet OptionRow(Transform parent, string name, MadMulletCopTM.PropertyType property, params string[] choices)
    {
        OptionButtonSet set = Part<OptionButtonSet>(parent, name);
        set.property = property;
        // One button and one under-mark per choice; with SL_OFF and SL_ON the buttons are named
        // VHSFilter0 and VHSFilter1.
        set.buttons = new GameObject[choices.Length];
        set.underMarks = new GameObject[choices.Length];
        for (int i = 0; i < choices.Length; i++)
        {
            set.buttons[i] = Choice(set.transform, name + i, set);
            Text label = Part<Text>(set.buttons[i].transform, "Label");
            label.text = choices[i];
            label.gameObject.AddComponent<TranslateText>();
            // Under-marks start hidden.
            set.underMarks[i] = Node(set.buttons[i].transform, "UnderMark", false);
        }
        return set;
    }

    static WindowKeyConfig BuildKeyConfig(Transform canvas, GameObject options)
    {
        WindowKeyConfig window = Window<WindowKeyConfig>(canvas, "KeyConfigWindow");
        Transform t = window.transform;
        window.pcWindow = SubKeyConfig(t, "KeyboardKeys");
        window.xboxWindow = SubKeyConfig(t, "XboxKeys");
        window.psWindow = SubKeyConfig(t, "PlayStationKeys");
        window.switchWindow = SubKeyConfig(t, "SwitchKeys");
        window.steamdeckWindow = SubKeyConfig(t, "SteamDeckKeys");
        // The press-any-key prompt starts hidden.
        window.pressAnyKeyText = Part<TextMeshProUGUI>(Node(t, "PressAnyKey", false).transform, "PressAnyKeyText");
        // The eight actions that get a rebinding button, in the order buttonRefs keeps.
        GlobalActionsSet.PlayerActionSetRef[] refs =
        {
            GlobalActionsSet.PlayerActionSetRef.LeftStickYUp, GlobalActionsSet.PlayerActionSetRef.LeftStickYDown,
            GlobalActionsSet.PlayerActionSetRef.LeftStickXLeft, GlobalActionsSet.PlayerActionSetRef.LeftStickXRight,
            GlobalActionsSet.PlayerActionSetRef.Jump, GlobalActionsSet.PlayerActionSetRef.Crouch,
            GlobalActionsSet.PlayerActionSetRef.Interact, GlobalActionsSet.PlayerActionSetRef.Reload,
        };
        window.buttonRefs = new ButtonInputMapRef[refs.Length];
        for (int i = 0; i < refs.Length; i++)
        {
            // Each button is named after its action, such as KeyJump, and hands itself to
            // InputButtonClicked; buttonRefs pairs that GameObject with its action.
            Button button = Part<Button>(t, "Key" + refs[i]);
            button.onClick.AddPersistentListener(window, "InputButtonClicked", button.gameObject);
            Part<TextMeshProUGUI>(button.transform, "Binding");
            window.buttonRefs[i] = new ButtonInputMapRef { button = button.gameObject, buttonRef = refs[i] };
        }
        window.defaultsButton = Clicks(t, "KeyDefaultsButton", window, "ResetToDefaults");
        BaseButton back = Say(MenuButton(t, "KeyConfigBackButton", options), "BT_BACK");
        back.gamepadButton = BaseButton.ButtonGamepadToggle.cancel;
        window.exitButton = back.GetComponent<Button>();
        return window;
    }

    static WindowSubKeyConfig SubKeyConfig(Transform parent, string name)
    {
        WindowSubKeyConfig sub = Part<WindowSubKeyConfig>(parent, name);
        // The sub-windows get no buttons of their own; every rebinding button sits in the main
        // window's buttonRefs.
        sub.buttonRefs = new ButtonInputMapRef[0];
        return sub;
    }
}
