/*
 * Steps the boot scene frame by frame through its intro and loading, then checks that boot removed
 * its own objects and left the title scene active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : World
{
    [Fact]
    public void BootLoadsTheNextSceneAndUnloadsItself()
    {
        Host.LoadScene(Scenes.Boot);
        Image loadbar = GameObject.Find("Loadbar").GetComponent<Image>();
        Frames((int)(Scenes.IntroSeconds * 60) + 1);
        Assert.True(loadbar.fillAmount < 0.1f);
        float lastFill = 0f;
        for (int i = 0; i < 600 && !Scenes.BootFinished(); i++)
        {
            Scenes.Frame();
            // A destroyed bar tests false, so its fill is read only while the bar exists.
            if (loadbar)
            {
                Assert.True(loadbar.fillAmount >= lastFill);
                lastFill = loadbar.fillAmount;
            }
        }
        Assert.True(Scenes.BootFinished());
        Assert.True(lastFill > 0.9f);
        Host.Frame();
        Assert.Null(Object.FindObjectOfType<BootScene>());
        Assert.Null(GameObject.Find("IntroAnimation"));
        Assert.NotNull(BootModule.i);
        Assert.Equal(Scenes.Title, SceneManager.GetActiveScene().name);
    }
}
