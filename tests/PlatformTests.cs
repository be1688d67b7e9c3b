/*
 * Drives three platform pieces through the World test base: a playtest gate that blocks play
 * without a user, a save-data sample that lists files under a mount point, and a component that
 * saves a screenshot as the mount point's icon. Each test builds its objects inside Host.Build or
 * writes files straight into the mount point's data directory, steps frames so the components run,
 * then checks the scene or the files on disk.
 */
using System.IO;
using Sony.PS4.SaveData.Mounting;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlatformTests : World
{
    [Fact]
    public void PlaytestGateWithoutUserShowsAuthPanelFreezesTimeAndExitQuits()
    {
        // Clears any gate instance left by an earlier test, so the gate built below starts from
        // none.
        GroundCancerigeno.instance = null;
        GameObject panel = null;
        Button exit = null;
        Host.Build(() =>
        {
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            var gate = new GameObject("GRound").AddComponent<GroundCancerigeno>();
            panel = new GameObject("AuthPanel");
            // The panel starts hidden, so the assert after three frames shows that the gate turned
            // it on.
            panel.SetActive(false);
            exit = new GameObject("ExitGame").AddComponent<Button>();
            exit.transform.SetParent(panel.transform);
            // The panel and the exit button are put into the gate's fields by name.
            Scenes.SetField(gate, "_authPanel", panel);
            Scenes.SetField(gate, "_exitGameButton", exit);
        });
        Frames(3);
        Assert.True(panel.activeSelf);
        // The time scale is set back to 1, so the next frame shows the gate forcing it to zero
        // again rather than only once.
        Time.timeScale = 1f;
        Frames(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Host.quitRequested);
        Host.Click(exit.gameObject);
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void SaveDataSampleListsTheTextFilesUnderAMountPoint()
    {
        var mp = new MountPoint("SAVEDATA00");
        Directory.CreateDirectory(Path.Combine(mp.PathName.Data, "sub"));
        File.WriteAllText(Path.Combine(mp.PathName.Data, "a.txt"), "a");
        File.WriteAllText(Path.Combine(mp.PathName.Data, "sub", "b.txt"), "b");
        // A one-byte non-text file sits beside the text files; the expected list leaves it out.
        File.WriteAllBytes(Path.Combine(mp.PathName.Data, "icon.png"), new byte[1]);
        var response = new ExampleEnumerateFilesResponse();
        new ExampleEnumerateFilesRequest().DoFileOperations(mp, response);
        // Only file names are compared, and they are sorted first, so the order of enumeration
        // does not matter.
        Assert.Equal(new[] { "a.txt", "b.txt" }, System.Linq.Enumerable.OrderBy(System.Array.ConvertAll(response.files, Path.GetFileName), f => f));
    }

    [Fact]
    public void ARequestedScreenshotBecomesTheMountPointsIcon()
    {
        var mp = new MountPoint("SAVEDATA00");
        SaveIconWithScreenShot saver = null;
        Host.Build(() => saver = new GameObject("SaveIcon").AddComponent<SaveIconWithScreenShot>());
        string icon = Path.Combine(mp.PathName.Data, "sce_sys", "icon0.png");
        Frames(1);
        // No icon exists until a screenshot is requested.
        Assert.False(File.Exists(icon));
        saver.DoScreenShot(mp);
        Frames(1);
        // These are the first four bytes of the PNG file signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(icon)[..4]);
    }
}
