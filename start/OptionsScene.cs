// The title's options, key-config and language windows, built as the editor would have saved them, and the
// game's Resources folder (src/Resources) the start program and the tests read text data from.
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
        foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(caller) })
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "src", "Resources");
                if (Directory.Exists(path))
                {
                    return path;
                }
            }
        }
        return null;
    }

    static Button Clicks(Transform parent, string name, UnityEngine.Object target, string method, params object[] args)
    {
        Button button = Part<Button>(parent, name);
        button.onClick.AddPersistentListener(target, method, args);
        return button;
    }

    // A button of an option row, handing itself to the row's ClickedButton.
    static GameObject Choice(Transform parent, string name, OptionButtonSet set)
    {
        Button button = Part<Button>(parent, name);
        button.onClick.AddPersistentListener(set, "ClickedButton", button.gameObject);
        return button.gameObject;
    }

    static Slider RowSlider(Transform row)
    {
        Slider slider = Part<Slider>(row, "Slider");
        slider.interactable = false;
        return slider;
    }

    // Called by the title builder: the title's options button and the windows it leads to.
    static void BuildOptions(Transform canvas, MainMenu title)
    {
        WindowOptions options = Window<WindowOptions>(canvas, "OptionsWindow");
        GameObject tab = Node(options.transform, "GeneralTab");
        Transform t = tab.transform;

        OptionButtonSetBar volume = Part<OptionButtonSetBar>(t, "MasterVolume");
        volume.property = MadMulletCopTM.PropertyType.volumeMaster;
        volume.slider = RowSlider(volume.transform);
        volume.slider.onValueChanged.AddPersistentListener(volume, "OnSliderValueChanged");
        volume.text = Part<Text>(volume.transform, "Value");
        volume.underMarks = new GameObject[0];
        volume.buttons = new[] { Choice(volume.transform, "MasterVolumeDown", volume), Choice(volume.transform, "MasterVolumeUp", volume) };

        OptionRow(t, "VHSFilter", MadMulletCopTM.PropertyType.effectVHS, "SL_OFF", "SL_ON");
        OptionRow(t, "Fullscreen", MadMulletCopTM.PropertyType.fullscreen, "SL_OFF", "SL_ON");

        ResolutionHandler resolution = Part<ResolutionHandler>(t, "Resolution");
        resolution.text = Part<Text>(resolution.transform, "Value");
        resolution.slider = RowSlider(resolution.transform);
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

        WindowKeyConfig keys = BuildKeyConfig(canvas, options.gameObject);
        // The PC build lets the player rebind keys.
        canvas.parent.GetComponentInChildren<GameDataHelper>().blockKeyBinding = false;
        Say(MenuButton(t, "KeyConfigButton", keys.gameObject), "MN_KEYCONFIG");
        Say(MenuButton(t, "OptionsBackButton", title.gameObject), "BT_BACK").gamepadButton = BaseButton.ButtonGamepadToggle.cancel;
        options.tabs = new[] { tab };
        options.tabFirstButton = new[] { volume.buttons[0] };
        options.vhsFilterRefs = new RectTransform[0];
        options.buttonsNotOnDemo = new GameObject[0];

        BaseButton open = Say(MenuButton(title.transform, "OptionsButton", options.gameObject), "MN_OPTIONS");
        Array.Resize(ref title.buttonSet, title.buttonSet.Length + 1);
        title.buttonSet[title.buttonSet.Length - 1] = open.GetComponent<Button>();
    }

    // An option shown as a row of choices: each button saves its index, the lit under-mark shows the value.
    static OptionButtonSet OptionRow(Transform parent, string name, MadMulletCopTM.PropertyType property, params string[] choices)
    {
        OptionButtonSet set = Part<OptionButtonSet>(parent, name);
        set.property = property;
        set.buttons = new GameObject[choices.Length];
        set.underMarks = new GameObject[choices.Length];
        for (int i = 0; i < choices.Length; i++)
        {
            set.buttons[i] = Choice(set.transform, name + i, set);
            Text label = Part<Text>(set.buttons[i].transform, "Label");
            label.text = choices[i];
            label.gameObject.AddComponent<TranslateText>();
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
        window.pressAnyKeyText = Part<TextMeshProUGUI>(Node(t, "PressAnyKey", false).transform, "PressAnyKeyText");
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
        sub.buttonRefs = new ButtonInputMapRef[0];
        return sub;
    }
}
