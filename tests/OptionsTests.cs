/*
 * Drives the title screen's options menu and new-game screens by clicking named buttons. It then
 * checks the result in the engine (FMOD parameters, screen mode, atlas quality), in the stored
 * properties and prefs, and in the menu's own labels. OpenTitle resets static state and loads the
 * title, and Restart does the same while keeping the data folder, so saved options are read back.
 * PickDifficulty walks the new-game path up to the window with the speedrun toggles. The blood
 * test instead builds one effect on its own without the title.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : World
{
    // Loads the title with the prefs read from the data folder, and runs frames until its menu shows.
    internal static void OpenTitle()
    {
        // A new process: its static state is fresh, and the first AtlasHelper boots again.
        FreshStart();
        // Clears AtlasHelper's private static booted flag by reflection so the next AtlasHelper
        // boots again. If the field does not exist, GetField returns null and this line throws.
        typeof(AtlasHelper).GetField("booted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        Host.LoadScene(Scenes.Title);
        // Waits the logo's length at 60 frames per second, rounded up, plus 10 frames; e.g. a 2.5
        // s logo gives 150 + 10 = 160 frames.
        Frames(Mathf.CeilToInt(Scenes.TitleLogoSeconds * 60) + 10);
        Assert.True(MadMulletCopTM.instance.IsOnTitleScreen());
    }

    // A restart: the world and the prefs in memory are gone, the data folder stays.
    internal void Restart()
    {
        // Three seconds of frames run before the world is torn down.
        Frames(180);
        Host.Reset(dataPath);
        OpenTitle();
    }

    internal static string TextOf(string name, string child = "Value")
    {
        // Reads the Text on the named child, "Value" by default. GameObject.Find returns only
        // active objects, so an inactive or missing row throws here.
        return GameObject.Find(name).transform.Find(child).GetComponent<Text>().text;
    }

    static float Option(MadMulletCopTM.PropertyType property)
    {
        return MadMulletCopTM.instance.GetPropertyFloat(property);
    }

    [Fact]
    public void OptionsAreSavedAndComeBackAfterARestart()
    {
        // Fullscreen starts on so that Fullscreen0 has a change to make, and Fullscreen1 at the
        // end can be seen to restore it.
        Screen.fullScreen = true;
        OpenTitle();
        Host.Click("OptionsButton");
        // Each step is 0.05, so two clicks take the master volume from 1 to 0.9, the 90% shown
        // after the restart.
        Host.Click("MasterVolumeDown");
        Host.Click("MasterVolumeDown");
        Host.Click("VHSFilter0");
        // One step down puts the subtitle size at 1/3, labelled MEDIUM.
        Host.Click("SubtitleSizePrev");
        Host.Click("Fullscreen0");
        // With fullscreen off, one step down gives 1600 x 900, the width checked here and again
        // after the restart.
        Host.Click("ResolutionPrev");
        // One step up takes the sensitivity from 1 to 1.05.
        Host.Click("MouseSensitivityUp");
        // Moves the crosshair choice from 0 to 1, the hand-drawn dot.
        Host.Click("CrosshairNext");
        // Two steps down reach resSD, labelled LOW.
        Host.Click("TextureQualityPrev");
        Host.Click("TextureQualityPrev");
        Frames(2);
        float volume;
        RuntimeManager.StudioSystem.getParameterByName("par_volume_global", out volume);
        Assert.Equal(0.9f, volume, 3);
        Assert.False(Screen.fullScreen);
        Assert.Equal(1600, Screen.width);
        Assert.Equal("1600 x 900", TextOf("Resolution"));

        // After the restart each value is checked in the engine, the property store and the
        // labels, so both saving and reapplying are covered.
        Restart();
        Assert.False(Screen.fullScreen);
        Assert.Equal(1600, Screen.width);
        Assert.Equal(0.9f, Option(MadMulletCopTM.PropertyType.volumeMaster), 3);
        Assert.Equal(0f, Option(MadMulletCopTM.PropertyType.effectVHS));
        Assert.Equal(1f / 3f, Option(MadMulletCopTM.PropertyType.subtitleSize), 3);
        Assert.Equal(1.05f, Option(MadMulletCopTM.PropertyType.mouseSensivity), 3);
        Assert.Equal(1, CrosshairManager.GetCurrentChoiceIndex());
        Assert.Equal(AtlasHelper.SpriteResType.resSD, AtlasHelper.instance.currentResType);
        RuntimeManager.StudioSystem.getParameterByName("par_volume_global", out volume);
        Assert.Equal(0.9f, volume, 3);
        Host.Click("OptionsButton");
        Assert.Equal("90%", TextOf("MasterVolume"));
        Assert.True(GameObject.Find("VHSFilter0").transform.Find("UnderMark").gameObject.activeSelf);
        Assert.Equal("MEDIUM", TextOf("SubtitleSize"));
        Assert.Equal("LOW", TextOf("TextureQuality"));
        Assert.True(GameObject.Find("Crosshair").transform.Find("Dot").gameObject.activeSelf);
        // Fullscreen1 takes effect at once, restoring the starting mode.
        Host.Click("Fullscreen1");
        Assert.True(Screen.fullScreen);
    }

    /// <summary>
    /// One 0.05 step takes music from 0.5 to 0.45, and sfx and voice from 1 to 0.95. MasterVolumeUp
    /// from 1 stays at 1, the top of the range.
    /// </summary>
    [Theory]
    [InlineData("MusicVolumeDown", "par_volume_music", 0.45f)]
    [InlineData("SfxVolumeDown", "par_volume_sfx", 0.95f)]
    [InlineData("VoiceVolumeDown", "par_volume_voice", 0.95f)]
    [InlineData("MasterVolumeUp", "par_volume_global", 1f)]
    public void EachVolumeRowReachesItsFmodParameter(string button, string parameter, float expected)
    {
        OpenTitle();
        Host.Click("OptionsButton");
        Host.Click(button);
        float volume;
        RuntimeManager.StudioSystem.getParameterByName(parameter, out volume);
        Assert.Equal(expected, volume, 3);
    }

    // A bar over 0 to 2 maps its slider back to the range before saving.
    [Theory]
    [InlineData("MouseSensitivityUp", 1.05f)]
    [InlineData("MouseSensitivityDown", 0.95f)]
    public void BarsStartingAtZeroKeepTheirRange(string button, float expected)
    {
        OpenTitle();
        Host.Click("OptionsButton");
        Host.Click(button);
        Assert.Equal(expected, Option(MadMulletCopTM.PropertyType.mouseSensivity), 3);
        // The slider runs 0 to 1 over the 0 to 2 range, so 1.05 sits at 0.525 and 0.95 at 0.475.
        Assert.Equal(expected / 2f, GameObject.Find("MouseSensitivity").GetComponentInChildren<Slider>().value, 3);
    }

    // A bar over 0 to 2 fills to its value's place in the range.
    [Fact]
    public void BarsFillToTheirValuesPlaceInTheRange()
    {
        OpenTitle();
        Host.Click("OptionsButton");
        OptionButtonSetBar bar = GameObject.Find("MouseSensitivity").GetComponent<OptionButtonSetBar>();
        // The bar gets a new Image as its fill, whose fillAmount the click then sets.
        bar.fillBase = new GameObject("Fill").AddComponent<Image>();
        Host.Click("MouseSensitivityDown");
        // 0.95 over a 0 to 2 range fills 0.475 of the bar.
        Assert.Equal(0.475f, bar.fillBase.fillAmount, 3);
    }

    // Choices wrap at both ends; the hand-drawn dot hides the icon, the cross shows its sprite.
    [Theory]
    [InlineData("CrosshairNext", 1, 1, "Dot", false)]
    [InlineData("CrosshairPrev", 1, 2, null, true)]
    [InlineData("CrosshairNext", 3, 0, null, false)]
    public void CrosshairChoiceWrapsAndShowsItsIcon(string button, int clicks, int choice, string drawn, bool icon)
    {
        OpenTitle();
        Host.Click("OptionsButton");
        for (int i = 0; i < clicks; i++)
        {
            Host.Click(button);
        }
        // Choices run 0 to 2. One Next from 0 gives 1, the drawn dot. One Prev from 0 wraps to 2,
        // shown by its icon sprite. Three Nexts go 1, 2 and back to 0, the weapon's own crosshair.
        Assert.Equal(choice, CrosshairManager.GetCurrentChoiceIndex());
        Transform row = GameObject.Find("Crosshair").transform;
        Assert.Equal(drawn != null, row.Find("Dot").gameObject.activeSelf);
        Assert.Equal(icon, row.Find("Icon").GetComponent<Image>().enabled);
        // Only choice 0 has a label; every other choice shows empty text.
        Assert.Equal(choice == 0 ? "DEFAULT" : "", TextOf("Crosshair"));
    }

    // Three levels exist but the top one is off without ultra resolution: clicks stop at the ends.
    [Theory]
    [InlineData("TextureQualityPrev", "LOW", AtlasHelper.SpriteResType.resSD)]
    [InlineData("TextureQualityNext", "MEDIUM", AtlasHelper.SpriteResType.resHd)]
    public void TextureQualityStopsAtTheEnds(string button, string text, AtlasHelper.SpriteResType quality)
    {
        OpenTitle();
        Host.Click("OptionsButton");
        // Three clicks in one direction are enough to reach that end from the starting level.
        for (int i = 0; i < 3; i++)
        {
            Host.Click(button);
        }
        Assert.Equal(quality, AtlasHelper.instance.currentResType);
        // The pref holds the level's enum number, and the fallback of -1 makes a missing key fail.
        Assert.Equal((int)quality, pan.PlayerPrefs.GetInt("SpriteResQuality", -1));
        Assert.Equal(text, TextOf("TextureQuality"));
    }

    // A new game's difficulty picked: its window (whose opening turns the timer off) holds the speedrun toggles.
    static void PickDifficulty()
    {
        foreach (string name in new[] { "NewGameButton", "Slot0", "ChapterSelectButton", "Difficulty2" })
        {
            // Each click is asserted so a missing button fails here, and 30 frames let each screen
            // open.
            Assert.True(Host.Click(name));
            Frames(30);
        }
    }

    // The timer turned on beside the difficulty stays on as the game starts.
    [Fact]
    public void SpeedrunTogglesSetTheTimerAndFixedStages()
    {
        OpenTitle();
        PickDifficulty();
        Host.Click("PlayButton");
        Frames(30);
        Host.Click("Speedrun1");
        Host.Click("FixedStages1");
        Assert.True(SpeedrunTimerSys.OnSpeedrunMode());
        Assert.True(SpeedrunTimerSys.OnFixedStagesMode());
        Assert.True(GameObject.Find("TimerDisplay").activeSelf);
        Assert.True(GameObject.Find("FixedStages1").transform.Find("UnderMark").gameObject.activeSelf);
        // The toggle goes off and its mark moves, then back on before the start. The check after
        // 60 frames shows the toggle's last state carries into the game.
        Host.Click("Speedrun0");
        Assert.False(SpeedrunTimerSys.OnSpeedrunMode());
        Assert.True(GameObject.Find("Speedrun0").transform.Find("UnderMark").gameObject.activeSelf);
        Host.Click("Speedrun1");
        Assert.True(Host.Click("StartGameButton"));
        Frames(60);
        Assert.True(SpeedrunTimerSys.OnSpeedrunMode());
    }

    // A blood effect built with the censor on takes the censor tint and texture, and gets its own back once red blood is chosen.
    [Fact]
    public void BloodEffectsGetTheirColoursBackWhenTheCensorGoesOff()
    {
        Host.Build(Scenes.BuildGameMaster);
        // redBlood 0 turns the censor on before the effect is built, so its setup applies the
        // censor values.
        MadMulletCopTM.instance.SetPropertyFloat(MadMulletCopTM.PropertyType.redBlood, 0f);
        Texture2D red = new Texture2D(1, 1, TextureFormat.RGBA32, false, false), purple = new Texture2D(1, 1, TextureFormat.RGBA32, false, false);
        Renderer renderer = null;
        ParticleBloodTutor tutor = null;
        Host.Build(() =>
        {
            renderer = new GameObject("Blood").AddComponent<MeshRenderer>();
            // A material with a null shader is enough to hold the _Tint and _MainTexture values
            // the tutor swaps.
            renderer.material = new Material((Shader)null);
            renderer.material.SetColor("_Tint", Color.red);
            renderer.material.SetTexture("_MainTexture", red);
            tutor = renderer.gameObject.AddComponent<ParticleBloodTutor>();
            // Empty particle and sprite arrays leave the tint and texture entries as the only ones
            // the tutor changes.
            tutor.particleSystems = new ParticleSystem[0];
            tutor.sprites = new MatBlodData3[0];
            tutor.tintMaterials = new[] { new MatBlodData { renderer = renderer } };
            tutor.textureMaterials = new[] { new MatBlodData2 { renderer = renderer, texture = purple } };
        });
        // Built under the censor, the effect takes the censor colour and the purple texture from
        // textureMaterials. The red values return after UpdateCensor, so they were kept.
        Assert.Equal(BloodSwitcher.GetCensorColor(), renderer.material.GetColor("_Tint"));
        Assert.Same(purple, renderer.material.GetTexture("_MainTexture"));
        MadMulletCopTM.instance.SetPropertyFloat(MadMulletCopTM.PropertyType.redBlood, 1f);
        // UpdateCensor is called explicitly after the property change to apply the new setting.
        tutor.UpdateCensor();
        Assert.Equal(Color.red, renderer.material.GetColor("_Tint"));
        Assert.Same(red, renderer.material.GetTexture("_MainTexture"));
    }

    // The timer toggle is locked in Permadeath; the fixed-stages one never is.
    [Theory]
    [InlineData(MadMulletCopTM.GameDifficulty.Normal, true)]
    [InlineData(MadMulletCopTM.GameDifficulty.Permadeath, false)]
    public void SpeedrunTimerToggleLocksInPermadeath(MadMulletCopTM.GameDifficulty difficulty, bool open)
    {
        OpenTitle();
        PickDifficulty();
        // The difficulty is set directly after picking, before PlayButton opens the window that
        // reads it.
        MadMulletCopTM.instance.gameDifficulty = difficulty;
        Host.Click("PlayButton");
        Frames(30);
        Assert.Equal(open, GameObject.Find("Speedrun").GetComponent<CanvasGroup>().interactable);
        Assert.True(GameObject.Find("FixedStages").GetComponent<CanvasGroup>().interactable);
    }
}
