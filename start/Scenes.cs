// The scenes the game loads, built in code as the editor would have saved them: the game's own
// components with their serialized fields set and the listeners the editor would wire.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    public const string Boot = "BOOT";
    public const string Title = "TITLE";
    public const string Blank = "Blank4Loading";
    public const string Hud = "HUD";
    // The stages MMC's chapter data lists: intro, boss (its own builder) and two regular floors.
    public const string Stage1 = "STAGE1";
    public const string Stage2 = "STAGE2";
    public const string Stage3 = "STAGE3";
    public const string Stage4 = "STAGE4";

    // Length of the boot intro animation; its animation event calls BootScene.AnimationCompleted.
    public const float IntroSeconds = 1f;

    static BootScene introPlaying;
    static float introStart;

    public static void Register()
    {
        Host.ClearRegistrations();
        Host.RegisterScene(Boot, BuildBoot);
        Host.RegisterScene(Title, () => { BuildTitle(); BuildTitleOptions(); });
        RegisterStage();
        RegisterCombatPrefabs();
        RegisterOpening();
    }

    // One frame of the engine, plus the animation events the host stands in for.
    public static void Frame()
    {
        Host.Frame();
        if (introPlaying && Time.time - introStart >= IntroSeconds)
        {
            BootScene boot = introPlaying;
            introPlaying = null;
            boot.AnimationCompleted();
        }
        TitleFrame();
        ShopFrame();
        StreamerFrame();
        HudAnimationFrame();
        PhoneFrame();
    }

    public static bool BootFinished()
    {
        return SceneManager.GetActiveScene().name == Title && !SceneManager.GetSceneByName(Boot).isLoaded;
    }

    static void BuildBoot()
    {
        new GameObject("BootModule").AddComponent<BootModule>();
        GameObject canvas = new GameObject("Canvas");
        GameObject intro = new GameObject("IntroAnimation");
        intro.transform.SetParent(canvas.transform);
        GameObject bar = new GameObject("Loadbar");
        bar.transform.SetParent(canvas.transform);
        Image loadbar = bar.AddComponent<Image>();
        BootScene boot = new GameObject("BootScene").AddComponent<BootScene>();
        boot.nextScene = new MMCData { scene = new SceneReference { ScenePath = "Assets/Scenes/" + Title + ".unity" } };
        boot.loadbar = loadbar;
        boot.destroyOnAni = intro;
        introPlaying = boot;
        introStart = Time.time;
    }
}
