/*
 * Tests the Twitch integration through Host's simulated login and chat. Login clicks the login
 * button, waits, logs in as a channel and waits again; the tests then check the shop poll, the
 * offline, waiting, ready and logged-out UI states, and the chat history kept when the chat is
 * reopened. Text looks up an object by name and takes its TextMeshPro text, which throws if the
 * object is missing.
 */
using TwitchIntegration;
using UnityEngine;
using Xunit;

public class TwitchTests : World
{
    static TMPro.TextMeshProUGUI Text(string name)
    {
        return GameObject.Find(name).GetComponent<TMPro.TextMeshProUGUI>();
    }

    static void Login()
    {
        Host.Click("TwitchLoginButton");
        Frames(60);
        Host.TwitchLogin("jackstream");
        Frames(90);
    }

    [Fact]
    public void ChatVotesPickTheShopCard()
    {
        ShopTests.Stage();
        Login();
        // Showing the shop screen after login starts the upgrade poll.
        StreamerScreen.instance.ShowShopScreen();
        Frames(300);
        Assert.True(UpgradePollSystem.Instance.RunningPoll);
        // The third card is the one voted for with "!option3", which is command index 2.
        BaseShopButton third = InGameHud.instance.gameShop.GetComponent<IngameShop>().currentShopList[2];
        Host.TwitchChat("viewer1", "!option3");
        // The upper-case vote still counts, so option 3 has 2 of 3 votes, about 0.667, checked to
        // three decimals.
        Host.TwitchChat("viewer2", "!OPTION3");
        Host.TwitchChat("viewer3", "!option1");
        Assert.Equal(2f / 3f, UpgradePollSystem.Instance.Args.Commands[2].Percentage, 3);
        // Riding the elevator closes the poll, and the winning card joins the player's upgrades.
        ShopTests.Elevator();
        Frames(300);
        Assert.False(UpgradePollSystem.Instance.RunningPoll);
        Assert.Contains(third, PlayerDataHelper.instance.GetCurrentUpgradeCards());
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
        // The login code shown while waiting is eight characters long.
        Assert.Equal(8, code.Length);
        Host.TwitchLogin("jackstream");
        Frames(90);
        Assert.True(manager.Ready);
        Assert.Equal("jackstream", Text("Channel").text);
        Host.TwitchChat("viewer1", "hello jack");
        Frames(60);
        // A chat line is shown as the name, a closing colour tag, a colon and then the message.
        Assert.Contains("viewer1</color>:hello jack", Text("TwitchChat").text);
        Assert.True(Host.Click("TwitchLogoutButton"));
        Frames(60);
        Assert.False(manager.Ready);
        Assert.True(GameObject.Find("TwitchOffline").activeSelf);
    }

    [Fact]
    public void ReopenedChatShowsTheLastTenMessages()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        Frames(2);
        Login();
        // This sends eleven messages, line0 to line10.
        for (int i = 0; i <= 10; i++)
        {
            Host.TwitchChat("viewer", "line" + i);
        }
        GameObject chat = GameObject.Find("TwitchChat");
        // Switching the chat off and on again rebuilds its text from the history, which keeps the
        // last ten, so line0 is dropped. The trailing newline keeps ":line1\n" from matching
        // ":line10".
        chat.SetActive(false);
        chat.SetActive(true);
        Assert.DoesNotContain(":line0\n", Text("TwitchChat").text);
        Assert.Contains(":line1\n", Text("TwitchChat").text);
    }
}
