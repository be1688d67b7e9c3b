/*
 * Checks save persistence under dataPath: a slot save and the PlayerPrefs pair written as JSON and
 * read back after a host reset, a failing slot write retried once, and a broken main prefs file
 * falling back to its backup. Each test opens the title screen through OptionsTests.OpenTitle
 * before reading or writing.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : World
{
    [Fact]
    public void SaveAndPrefsAreWrittenAsJsonAndReadBackInALaterRun()
    {
        OptionsTests.OpenTitle();
        // The file name for slot 2 is what appears on disk as savedata_2.mmcsav.
        CurrentSaveData.CreateEmptySaveData(MadMulletCopTM.GetGameFileName(2));
        CurrentSaveData.AddInt("chapter", 1);
        CurrentSaveData.Save();
        pan.PlayerPrefs.SetInt("KEPT", 5);
        pan.PlayerPrefs.SaveData();
        // The frames let the pending writes reach disk.
        Frames(10);
        Assert.Contains("\"chapter\"", File.ReadAllText(Path.Combine(dataPath, "savedata_2.mmcsav")));
        Assert.True(File.Exists(Path.Combine(dataPath, "PlayerPrefs_b")));

        // The host restarts on the same data directory, so the checks below read what the earlier
        // run wrote.
        Host.Reset(dataPath);
        Scenes.Register();
        OptionsTests.OpenTitle();
        Assert.Equal(5, pan.PlayerPrefs.GetInt("KEPT"));
        Assert.True(MadMulletCopTM.IsThereSaveForSlot(2));
        Assert.False(MadMulletCopTM.IsThereSaveForSlot(1));
        Assert.Equal(1, MadMulletCopTM.GetSaveForSlot(2).GetInt("chapter", 0));
    }

    [Fact]
    public void ASaveThatCannotBeWrittenIsTriedOnceMoreAndThenStops()
    {
        // A directory at the save file's path makes writing that file fail.
        Directory.CreateDirectory(Path.Combine(dataPath, "savedata_2.mmcsav"));
        OptionsTests.OpenTitle();
        int writes = 0;
        // Each save attempt is counted through the saving-message hook.
        CurrentSaveData.showSavingMessage = () => writes++;
        CurrentSaveData.CreateEmptySaveData(MadMulletCopTM.GetGameFileName(2));
        CurrentSaveData.AddInt("chapter", 1);
        CurrentSaveData.Save();
        Frames(60);
        // The hook is cleared so it counts nothing after this test.
        CurrentSaveData.showSavingMessage = null;
        // Two writes: the first attempt and one retry.
        Assert.Equal(2, writes);
    }

    [Theory]
    [InlineData("{broken", 7)]
    [InlineData("{\"list\":[{\"key\":\"KEPT\",\"data\":\"3\"}]}", 3)]
    public void ABadPrefsFileFallsBackToTheBackup(string main, int expected)
    {
        // The backup, _b, holds 7. A broken main file yields 7, and a valid one yields its own 3.
        File.WriteAllText(Path.Combine(dataPath, "PlayerPrefs_a"), main);
        File.WriteAllText(Path.Combine(dataPath, "PlayerPrefs_b"), "{\"list\":[{\"key\":\"KEPT\",\"data\":\"7\"}]}");
        OptionsTests.OpenTitle();
        Assert.Equal(expected, pan.PlayerPrefs.GetInt("KEPT"));
        // The title screen is still reached after the bad file.
        Assert.True(MadMulletCopTM.instance.IsOnTitleScreen());
    }
}
