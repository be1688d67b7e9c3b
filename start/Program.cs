// The start program: does Unity's part for the game's scripts. It sets the data folder, registers
// the scenes' builders, loads the boot scene, runs frames and reads typed commands (the stand-in's
// keyboard, pad and mouse) from standard input; the engine's log goes to standard output.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.Reset(Path.Combine(Environment.CurrentDirectory, "data"));
        Host.resourcesPath = Scenes.ResourcesFolder();
        Scenes.Register();
        // The time boards (chapters, speedrun, permadeath) are set ascending in the game's Steam configuration.
        foreach (int chapter in ScreenStats.clearedNeeded)
        {
            foreach (MadMulletCopTM.GameDifficulty difficulty in Enum.GetValues(typeof(MadMulletCopTM.GameDifficulty)))
            {
                Host.SortSteamLeaderboardAscending(ScreenStats.GetChapterLeaderboardsName(chapter, difficulty));
            }
        }
        Host.SortSteamLeaderboardAscending("speedrun");
        Host.SortSteamLeaderboardAscending("permadeath");
        Host.LoadScene(Scenes.Boot);
        var lines = new System.Collections.Concurrent.BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();
        while (!Host.quitRequested)
        {
            string line;
            if (lines.TryTake(out line, 0))
            {
                if (!Commands.Run(line))
                {
                    break;
                }
            }
            else if (lines.IsCompleted)
            {
                break;
            }
            else
            {
                Scenes.Frame();
                Thread.Sleep((int)(Host.frameTime * 1000));
            }
        }
        Host.SendApplicationQuit();
        return 0;
    }
}
