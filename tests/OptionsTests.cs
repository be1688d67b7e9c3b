using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : World
{
    // Loads the title with the prefs read from the data folder, and runs frames until its menu shows.
    internal static void OpenTitle()
    {
        pan.PlayerPrefs.data = new pan.PrefsList();
        pan.PlayerPrefs.fileLoadedAlready = false;
        Host.LoadScene(Scenes.Title);
        Frames(Mathf.CeilToInt(Scenes.TitleLogoSeconds * 60) + 10);
        Assert.True(MadMulletCopTM.instance.IsOnTitleScreen());
    }

    // A restart: the world and the prefs in memory are gone, the data folder stays.
    internal void Restart()
    {
        Frames(180);
        Host.Reset(dataPath);
        OpenTitle();
    }

    internal static string TextOf(string name, string child = "Value")
    {
        return GameObject.Find(name).transform.Find(child).GetComponent<Text>().text;
    }

    static float Option(MadMulletCopTM.PropertyType property)
    {
        return MadMulletCopTM.instance.GetPropertyFloat(property);
    }

    [Fact]
    public void OptionsAreSavedAndComeBackAfterARestart()
    {
        Screen.fullScreen = true;
        OpenTitle();
        Host.Click("OptionsButton");
        Host.Click("MasterVolumeDown");
        Host.Click("MasterVolumeDown");
        Host.Click("VHSFilter0");
        Host.Click("SubtitleSizePrev");
        Host.Click("Fullscreen0");
        Host.Click("ResolutionPrev");
        Frames(2);
        float volume;
        RuntimeManager.StudioSystem.getParameterByName("par_volume_global", out volume);
        Assert.Equal(0.9f, volume, 3);
        Assert.False(Screen.fullScreen);
        Assert.Equal(1600, Screen.width);
        Assert.Equal("1600 x 900", TextOf("Resolution"));

        Restart();
        Assert.Equal(0.9f, Option(MadMulletCopTM.PropertyType.volumeMaster), 3);
        Assert.Equal(0f, Option(MadMulletCopTM.PropertyType.effectVHS));
        Assert.Equal(0.5f - 1f / 3f, Option(MadMulletCopTM.PropertyType.subtitleSize), 3);
        RuntimeManager.StudioSystem.getParameterByName("par_volume_global", out volume);
        Assert.Equal(0.9f, volume, 3);
        Host.Click("OptionsButton");
        Assert.Equal("90%", TextOf("MasterVolume"));
        Assert.True(GameObject.Find("VHSFilter0").transform.Find("UnderMark").gameObject.activeSelf);
        Assert.Equal("SMALL", TextOf("SubtitleSize"));
        Host.Click("Fullscreen1");
        Assert.True(Screen.fullScreen);
    }
}
