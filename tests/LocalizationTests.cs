/*
 * Checks language switching through the title's options screen and its first-boot picker, and the
 * tagline that depends on difficulty. Texts are read by object name through OptionsTests.TextOf.
 * In Portuguese, the tests expect each string to carry a PT-BR: prefix. The first-boot test resets
 * with the same dataPath so the saved choice is read back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : World
{
    [Fact]
    public void SwitchingLanguageUpdatesTheTitleTexts()
    {
        OptionsTests.OpenTitle();
        Assert.Equal("OPTIONS", OptionsTests.TextOf("OptionsButton", "Label"));
        Host.Click("OptionsButton");
        // One step from English lands on Portuguese, and the labels already visible change at
        // once, including the Back button's.
        Host.Click("LanguageNext");
        Assert.Equal(Language.Portuguese, StringMap.GetLanguage());
        Assert.Equal("PT-BR", OptionsTests.TextOf("Language"));
        Assert.Equal("PT-BR:BACK", OptionsTests.TextOf("OptionsBackButton", "Label"));
        Host.Click("OptionsBackButton");
        // Title buttons built before the switch also show the new language once the options screen
        // is left.
        Assert.Equal("PT-BR:NEW GAME", OptionsTests.TextOf("NewGameButton", "Label"));
        Assert.Equal("PT-BR:OPTIONS", OptionsTests.TextOf("OptionsButton", "Label"));
    }

    [Theory]
    [InlineData(MadMulletCopTM.GameDifficulty.Easy, "EVERY SECOND COUNTS")]
    [InlineData(MadMulletCopTM.GameDifficulty.Normal, "10 SECONDS TO LIVE")]
    public void SecondsVariantFollowsTheDifficulty(MadMulletCopTM.GameDifficulty difficulty, string text)
    {
        OptionsTests.OpenTitle();
        // Set directly on the field. Both the [SECONDS]-tagged key and the plain key pick the
        // variant for this difficulty.
        MadMulletCopTM.instance.gameDifficulty = difficulty;
        Assert.Equal(text, StringMap.getText("MN_TAGLINE[SECONDS]"));
        Assert.Equal(text, StringMap.getText("MN_TAGLINE"));
    }

    // On the first boot the picker shows over the title; its choice is applied, saved, and the picker is not shown again.
    [Fact]
    public void FirstBootPickerSwitchesLanguageAndIsNotShownAgain()
    {
        OptionsTests.OpenTitle();
        // On first boot the picker is open and shows ENGLISH.
        Assert.Contains("ENGLISH", Host.ScreenTexts());
        Host.Click("LanguagePickNext");
        Assert.Equal(Language.Portuguese, StringMap.GetLanguage());
        Assert.Contains("PORTUGUÊS", Host.ScreenTexts());
        Assert.Equal("PT-BR:PLAY", OptionsTests.TextOf("LanguagePickOk", "Label"));
        Host.Click("LanguagePickOk");
        // One hundred eighty frames pass after the choice before the reset reloads the saved data.
        Frames(180);
        Host.Reset(dataPath);
        OptionsTests.OpenTitle();
        Assert.Equal(Language.Portuguese, StringMap.GetLanguage());
        // With a saved choice, the picker window is not there after the restart.
        Assert.Null(GameObject.Find("LanguagePickWindow"));
        Assert.Equal("PT-BR:NEW GAME", OptionsTests.TextOf("NewGameButton", "Label"));
    }

    // Both arrows step to the other of the two languages.
    [Theory]
    [InlineData("LanguagePickNext", 2, Language.English, "ENGLISH")]
    [InlineData("LanguagePickPrev", 1, Language.Portuguese, "PORTUGUÊS")]
    public void PickerArrowsAlternateTheLanguages(string button, int clicks, Language language, string shown)
    {
        OptionsTests.OpenTitle();
        // Two Next clicks return to English, while a single Prev click reaches Portuguese.
        for (int i = 0; i < clicks; i++)
        {
            Host.Click(button);
        }
        Assert.Equal(language, StringMap.GetLanguage());
        Assert.Contains(shown, Host.ScreenTexts());
    }
}
