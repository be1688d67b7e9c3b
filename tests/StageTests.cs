using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StageTests : World
{
    [Fact]
    public void Scratch()
    {
        var w = new StreamWriter("/tmp/stage2/log.txt") { AutoFlush = true };
        System.Console.SetOut(w);
        File.WriteAllText(Path.Combine(dataPath, "savedata_1.mmcsav"), "{\"items\":[{\"key\":\"chapter\",\"value\":\"1\"}]}");
        TitleTests.Boot();
        foreach (string b in new[] { "NewGameButton", "Slot1", "ChapterSelectButton", "PlayButton", "StartGameButton" })
        {
            System.Console.WriteLine("=== click " + b + " " + Host.Click(b));
            Frames(2);
        }
        Frames(200);
        System.Console.WriteLine("=== scene " + SceneManager.GetActiveScene().name + " floor " + MMC.instance.GetCurrFloorNumber());
        Host.Press(KeyCode.W);
        Frames(300);
        Host.Release(KeyCode.W);
        System.Console.WriteLine("=== pos " + MainPlayer.instance.transform.position + " elev " + MainPlayer.IsOnElevator());
        Frames(300);
        System.Console.WriteLine("=== click skip " + Host.Click("SkipButton"));
        Frames(600);
        System.Console.WriteLine("=== scene " + SceneManager.GetActiveScene().name + " floor " + MMC.instance.GetCurrFloorNumber() + " elev " + MainPlayer.IsOnElevator() + " pos " + MainPlayer.instance.transform.position);
        w.Flush();
    }
}
