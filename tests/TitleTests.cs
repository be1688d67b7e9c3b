/*
 * Tests the title screen. Each test writes prefs or save files into the data folder, opens the
 * title through OptionsTests.OpenTitle, and clicks buttons by name. It then asserts on the active
 * scene, the loaded save file, the difficulty, language and slot-window state. Click fails the
 * test with the button's name if the button is not found, then waits two frames; Slots looks up
 * the slot window again on each call.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTests : World
{
    static void Click(string name)
    {
        Assert.True(Host.Click(name), name);
        Frames(2);
    }

    static GameSelectWindow Slots()
    {
        return Object.FindObjectOfType<GameSelectWindow>();
    }

    [Fact]
    public void BootLogsInLoadsOptionsAppliesLanguageAndShowsTheTitleMenu()
    {
        // The prefs file is written before boot, so the startup load must read it for the language
        // check to pass.
        File.WriteAllText(Path.Combine(dataPath, "PlayerPrefs_a"), "{\"list\":[{\"key\":\"languageText\",\"data\":\"0d1\"}]}");
        OptionsTests.OpenTitle();
        Assert.True(pan.PlatformManager.UserIsLogged());
        Assert.True(MadMulletCopTM.instance.IsOnTitleScreen());
        Assert.Equal(Language.Portuguese, StringMap.GetLanguage());
        Assert.True(MadMulletCopTM.instance.mainMenuTitleScreenVer.gameObject.activeInHierarchy);
        Assert.NotNull(GameObject.Find("NewGameButton"));
    }

    [Fact]
    public void NewGameFromASlotAndADifficultyLoadsTheOpeningThroughMMC()
    {
        OptionsTests.OpenTitle();
        // Opening the slot window and backing out first checks that the back button returns to the
        // title menu, where NewGameButton can be clicked again.
        Click("NewGameButton");
        Click("GameSelectBackButton");
        Click("NewGameButton");
        Click("Slot0");
        Click("ChapterSelectButton");
        // Per the asserts below, Difficulty3 selects the Challenge difficulty.
        Click("Difficulty3");
        Click("PlayButton");
        Click("StartGameButton");
        Frames(200);
        Assert.Equal(Scenes.Opening, SceneManager.GetActiveScene().name);
        // Slot 0 maps to the file savedata_0.mmcsav.
        Assert.Equal("savedata_0.mmcsav", CurrentSaveData.currentData.filename);
        Assert.Equal(MadMulletCopTM.GameDifficulty.Challenge, MadMulletCopTM.instance.gameDifficulty);
        Assert.Null(GameObject.Find("TitleMenu"));
    }

    [Fact]
    public void ContinueLoadsTheSavedChapterAndDeleteRemovesTheFile()
    {
        // Slots 1 and 2 get saves and slot 0 stays empty, so only the filled slots show a delete
        // button.
        foreach (int i in new[] { 1, 2 })
        {
            File.WriteAllText(Path.Combine(dataPath, "savedata_" + i + ".mmcsav"), "{\"items\":[{\"key\":\"chapter\",\"value\":\"1\"}]}");
        }
        OptionsTests.OpenTitle();
        Click("NewGameButton");
        Assert.False(Slots().gameButtons[0].deleteButton.activeSelf);
        Assert.True(Slots().gameButtons[1].deleteButton.activeSelf);
        // This click on the delete button is not asserted; the confirm click that follows is.
        Host.Click(Slots().gameButtons[2].deleteButton);
        Click("ConfirmDeleteButton");
        Assert.False(File.Exists(Path.Combine(dataPath, "savedata_2.mmcsav")));
        // Once its file is deleted, slot 2's delete button hides.
        Assert.False(Slots().gameButtons[2].deleteButton.activeSelf);

        Host.Click(Slots().gameButtons[1].gameObject);
        Frames(2);
        Click("ChapterSelectButton");
        // The chapter index comes from the slot-1 save's chapter entry, which is "1".
        Assert.Equal(1, MMC.GetCurrentChapterIndex());
        Click("PlayButton");
        Click("StartGameButton");
        Frames(200);
        // Continuing chapter 1 loads Stage1 rather than the opening.
        Assert.Equal(Scenes.Stage1, SceneManager.GetActiveScene().name);
        Assert.Equal("savedata_1.mmcsav", CurrentSaveData.currentData.filename);
    }

    [Fact]
    public void AfterAClearChapterSelectCentresTheLastChapterAndAClickShowsThatChaptersClears()
    {
        File.WriteAllText(Path.Combine(dataPath, "PlayerPrefs_a"), "{\"list\":[{\"key\":\"NUM_CLRDGM\",\"data\":\"1\"},{\"key\":\"CHPCLR:0!2\",\"data\":\"1\"}]}");
        File.WriteAllText(Path.Combine(dataPath, "savedata_1.mmcsav"), "{\"items\":[{\"key\":\"chapter\",\"value\":\"1\"}]}");
        OptionsTests.OpenTitle();
        Click("NewGameButton");
        Host.Click(Slots().gameButtons[1].gameObject);
        // The 120 frames give the chapter select time to settle before positions are compared.
        Frames(120);
        Transform window = GameObject.Find("ChapterSelectWindow").transform;
        // The two x positions are compared to one decimal place.
        Assert.Equal(window.Find("CenterRef").position.x, GameObject.Find("Chapter1").transform.position.x, 1);
        // Cleared2 stays hidden until Chapter0 is clicked, which shows the clears of the chapter
        // that was clicked.
        Assert.False(window.Find("Cleared2").gameObject.activeSelf);
        Click("Chapter0");
        Assert.True(window.Find("Cleared2").gameObject.activeSelf);
    }
}
