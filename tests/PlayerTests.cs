/*
 * Tests the player's countdown timer, which serves as the player's life: it drains each second,
 * gains time on kills and sodas, loses time on damage, and reaching zero brings the
 * streamer-screen game over. Each test starts a run on Stage3 through PauseCheatTests.StartRun.
 * DieAndRetry waits out the timer and clicks retry, and the tests then check whether the floor was
 * reloaded or the player was revived in place.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : World
{
    // Waits out the timer, then clicks retry on the streamer screen's game over.
    static void DieAndRetry()
    {
        // The timer starts at 10 seconds, so 13 seconds at 60 frames each is enough to run it out.
        Frames(13 * 60);
        Assert.False(MainPlayer.instance.IsAlive());
        Assert.True(StreamerScreen.IsOnStreamerMode());
        Assert.True(Host.Click(StreamerScreen.instance.retryButton));
        Frames(300);
    }

    [Fact]
    public void TimerDrainsKillsGrantSecondsAndZeroKills()
    {
        MainPlayer player = PauseCheatTests.StartRun(Scenes.Stage3);
        // The third argument sets the precision: one decimal place.
        Assert.Equal(10f, player.GetTimeLeft(), 1);
        Frames(60);
        float left = player.GetTimeLeft();
        // About one second drains in 60 frames; the range allows for frame timing.
        Assert.InRange(left, 8.5f, 9.5f);
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.BaseKill, player.transform.position);
        Assert.True(player.GetTimeLeft() > left);
        // Twelve seconds is more than what is left plus the kill bonus.
        Frames(12 * 60);
        Assert.False(player.IsAlive());
    }

    [Fact]
    public void GameOverRetryReloadsTheFloorAndTheRunStartsAgain()
    {
        MainPlayer player = PauseCheatTests.StartRun(Scenes.Stage3);
        DieAndRetry();
        // The reload may land on either of the two stages.
        Assert.Contains(SceneManager.GetActiveScene().name, new[] { Scenes.Stage3, Scenes.Stage4 });
        // The run resumes only after the hints screen is dismissed.
        Assert.True(Host.Click(InGameHud.instance.hintsManager.continueButton));
        Frames(60);
        // The same player object survives the reload. Its timer is back at 10 and the floor count
        // at 1.
        Assert.Same(player, MainPlayer.instance);
        Assert.True(player.IsAlive());
        Assert.Equal(10f, player.GetTimeLeft(), 1);
        Assert.Equal(1, MMC.instance.GetCurrFloorNumber());
        // Holding space for 90 frames gives the resumed run time to tick. A timer under 9 shows it
        // drains again.
        Host.Press(KeyCode.Space);
        Frames(90);
        Host.Release(KeyCode.Space);
        Assert.False(StreamerScreen.IsOnStreamerMode());
        Assert.True(player.GetTimeLeft() < 9f);
    }

    [Fact]
    public void DamageLowersTheTimeAndASodaPickedUpRefillsIt()
    {
        MainPlayer player = PauseCheatTests.StartRun(Scenes.Stage3);
        // Four points of damage from 10 seconds leave about 6.
        player.DoDamage(4f, player.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Assert.InRange(player.GetTimeLeft(), 5f, 6.5f);
        Pickup soda = null;
        Host.Build(() =>
        {
            soda = new GameObject("Soda").AddComponent<Pickup>();
            soda.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            soda.destroyParentOnPickup = false;
            soda.pickupType = Pickup.PickupType.HealthySoda;
            // The soda is 2 units ahead on z, so walking forward for 40 frames reaches it.
            soda.transform.position = player.transform.position + new Vector3(0f, 0f, 2f);
        });
        Host.Press(KeyCode.W);
        Frames(40);
        Host.Release(KeyCode.W);
        // A destroyed Unity object compares as false.
        Assert.False(soda);
        Assert.True(player.IsDrinking());
        Assert.True(player.GetTimeLeft() > 9f);
    }

    [Fact]
    public void WithACheckpointRetryRevivesThePlayerThereWithoutReloading()
    {
        MainPlayer player = PauseCheatTests.StartRun(Scenes.Stage3);
        Scene stage = SceneManager.GetActiveScene();
        // The checkpoint's x of 5 is where the revived player is expected.
        Host.Build(() => new GameObject("Checkpoint").AddComponent<CS_Checkpoint>().transform.position = new Vector3(5f, 0f, 3f));
        Assert.True(MainPlayer.HasCheckpoint());
        DieAndRetry();
        // An equal scene handle means the scene was not reloaded.
        Assert.Equal(stage, SceneManager.GetActiveScene());
        Assert.True(player.IsAlive());
        Assert.Equal(5f, player.transform.position.x, 1);
    }
}
