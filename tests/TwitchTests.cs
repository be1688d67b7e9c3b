using TwitchIntegration;
using UnityEngine;
using Xunit;

public class TwitchTests : World
{
    static TMPro.TextMeshProUGUI Text(string name)
    {
        return GameObject.Find(name).GetComponent<TMPro.TextMeshProUGUI>();
    }

    [Fact]
    public void LoginFlowReachesReadyAndShowsChat()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        Frames(2);
        TwitchManager manager = TwitchManager.Instance;
        Assert.True(GameObject.Find("TwitchOffline").activeSelf);
        Assert.True(Host.Click("TwitchLoginButton"));
        Frames(60);
        Assert.True(GameObject.Find("TwitchWaitingCode").activeSelf);
        string code = Text("Code").text;
        Assert.Equal(8, code.Length);
        Host.TwitchLogin("jackstream");
        Frames(90);
        Assert.True(manager.Ready);
        Assert.Equal("jackstream", Text("Channel").text);
        Host.TwitchChat("viewer1", "hello jack");
        Frames(60);
        Assert.Contains("viewer1</color>:hello jack", Text("TwitchChat").text);
        Assert.True(Host.Click("TwitchLogoutButton"));
        Frames(60);
        Assert.False(manager.Ready);
        Assert.True(GameObject.Find("TwitchOffline").activeSelf);
    }
}
