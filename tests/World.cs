/*
 * Gives each test an empty world. The constructor makes a unique temporary data folder, resets
 * Host into it, points resources at the scenes' folder, registers the scenes and resets the game's
 * static state; Dispose resets Host again and deletes the folder. Parallel test runs are disabled
 * for the assembly, because Host and the game's statics are shared by every test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world, a fresh data folder and the start program's scenes.
public abstract class World : IDisposable
{
    protected readonly string dataPath;

    protected World()
    {
        // The GUID in "N" format is 32 hex digits with no dashes, giving each test instance its
        // own folder.
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Host.Reset(dataPath);
        Host.resourcesPath = Scenes.ResourcesFolder();
        Scenes.Register();
        FreshStart();
    }

    // The game's static state a fresh program starts with.
    internal static void FreshStart()
    {
        pan.PlayerPrefs.data = new pan.PrefsList();
        pan.PlayerPrefs.fileLoadedAlready = false;
        BaseWindowUI.DisableAllOpenedWindows();
        CurrentSaveData.CreateEmptySaveData();
        NextCutscene.logoHasPassed = false;
        // firstbutt is a private static, so it is reset through reflection.
        typeof(CutsceneSkipper).GetField("firstbutt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
    }

    protected static GameObject Node(string name, Transform parent = null)
    {
        return Scenes.Node(parent, name);
    }

    protected static void Frames(int n)
    {
        Commands.Frames(n);
    }

    public void Dispose()
    {
        Host.Reset(dataPath);
        // An IOException from the delete is ignored, which leaves the folder in the temp
        // directory.
        try
        {
            Directory.Delete(dataPath, true);
        }
        catch (IOException)
        {
        }
    }
}
