/*
 * Runs stage-flow tests. The first test writes a chapter-1 save into the test's data folder and
 * clicks through the title menus to continue it. It then records every scene load and checks the
 * floor number, the save file's contents before and after the elevator ride, and the floor reached
 * after picking a shop card. The second test builds only the game master and steps MMC's floor
 * counter to check the order in which a chapter's stage scenes are drawn.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StageTests : World
{
    // A slot-0 save at chapter 1, continued from the title: the chapter's intro stage loads.
    void ContinueChapter1()
    {
        // The save is a JSON items list with one chapter entry set to "1", and its filename
        // matches the slot that the Slot0 click picks.
        File.WriteAllText(Path.Combine(dataPath, "savedata_0.mmcsav"), "{\"items\":[{\"key\":\"chapter\",\"value\":\"1\"}]}");
        OptionsTests.OpenTitle();
        // The buttons are clicked in menu order. A missing button fails the test with its name as
        // the message, and each click gets 30 frames for the next window to open.
        foreach (string button in new[] { "NewGameButton", "Slot0", "ChapterSelectButton", "PlayButton", "StartGameButton" })
        {
            Assert.True(Host.Click(button), button);
            Frames(30);
        }
        Frames(200);
    }

    [Fact]
    public void ContinueLoadsTheStageThroughBlankAndTheElevatorCarriesThePlayerToTheNextFloor()
    {
        var loaded = new List<string>();
        // From here on every loaded scene is appended, so the last two entries show the load
        // order; the handler is detached before the final asserts.
        System.Action<Scene, LoadSceneMode> record = (scene, mode) => loaded.Add(scene.name);
        SceneManager.sceneLoaded += record;
        ContinueChapter1();
        // Chapter 1 starts at floor 1 + 3 × 1 = 4.
        Assert.Equal(new[] { Scenes.Blank, Scenes.Stage1 }, loaded.GetRange(loaded.Count - 2, 2));
        Assert.Equal(4, MMC.instance.GetCurrFloorNumber());
        string save = Path.Combine(dataPath, "savedata_0.mmcsav");
        // The save has no "s1" text before boarding and does once the player is on the elevator,
        // so boarding writes the save.
        Assert.DoesNotContain("\"s1\"", File.ReadAllText(save));

        Host.Press(KeyCode.W);
        Frames(300);
        Host.Release(KeyCode.W);
        Assert.True(MainPlayer.IsOnElevator());
        Assert.Contains("\"s1\"", File.ReadAllText(save));
        Frames(300);
        // Buying the first card ends the shop, and the 600 frames cover the ride and the next
        // floor's load.
        Assert.True(Host.Click(InGameHud.instance.gameShop.GetComponent<IngameShop>().currentShopList[0].gameObject));
        Frames(600);
        SceneManager.sceneLoaded -= record;

        // Either regular stage may come next, because the draw order is not fixed.
        Assert.Contains(SceneManager.GetActiveScene().name, new[] { Scenes.Stage3, Scenes.Stage4 });
        Assert.Equal(5, MMC.instance.GetCurrFloorNumber());
        Assert.False(MainPlayer.IsOnElevator());
        // The indicator shows floor 5 as the zero-padded "05".
        Assert.Equal("05", ElevatorBox.currentElevator.floorIndicators[0].text);
        Assert.InRange(MainPlayer.instance.transform.position.z, -1f, 1f);
    }

    // Chapter c starts at floor 1 + 3c: two regular floors drawn without repeats, then the boss.
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void RegularStagesAreDrawnWithoutRepeatsThenTheBossFloor(int chapter)
    {
        Host.Build(() => Scenes.BuildGameMaster());
        Frames(2);
        MMC.SetSomeData(chapter, 0);
        // For example, chapter 0 starts at floor 1 and chapter 1 at floor 4.
        Assert.Equal(1 + 3 * chapter, MMC.instance.GetCurrFloorNumber());
        var drawn = new HashSet<string>();
        // Two draws make a two-element set only if they differ, so set equality proves there is no
        // repeat; the third floor is then the boss stage.
        for (int i = 0; i < 2; i++)
        {
            drawn.Add(MMC.GetSceneNameToLoad());
            MMC.JumpOneFloor();
        }
        Assert.Equal(new HashSet<string> { "Assets/Scenes/STAGE3.unity", "Assets/Scenes/STAGE4.unity" }, drawn);
        Assert.Equal("Assets/Scenes/STAGE2.unity", MMC.GetSceneNameToLoad());
    }
}
