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
        Host.Click("LanguageNext");
        Assert.Equal(Language.Portuguese, StringMap.GetLanguage());
        Assert.Equal("PT-BR", OptionsTests.TextOf("Language"));
        Assert.Equal("PT-BR:BACK", OptionsTests.TextOf("OptionsBackButton", "Label"));
        Host.Click("OptionsBackButton");
        Assert.Equal("PT-BR:NEW GAME", OptionsTests.TextOf("NewGameButton", "Label"));
        Assert.Equal("PT-BR:OPTIONS", OptionsTests.TextOf("OptionsButton", "Label"));
    }

    [Theory]
    [InlineData(MadMulletCopTM.GameDifficulty.Easy, "EVERY SECOND COUNTS")]
    [InlineData(MadMulletCopTM.GameDifficulty.Normal, "10 SECONDS TO LIVE")]
    public void SecondsVariantFollowsTheDifficulty(MadMulletCopTM.GameDifficulty difficulty, string text)
    {
        OptionsTests.OpenTitle();
        MadMulletCopTM.instance.gameDifficulty = difficulty;
        Assert.Equal(text, StringMap.getText("MN_TAGLINE[SECONDS]"));
        Assert.Equal(text, StringMap.getText("MN_TAGLINE"));
    }
}
