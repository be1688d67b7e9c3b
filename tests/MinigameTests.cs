using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class MinigameTests : World
{
    [Fact]
    public void MadDialRollsStepByStepAndEndsWhenItIsBackUpright()
    {
        MadDialSys dial = null;
        int ended = 0;
        Host.Build(() =>
        {
            dial = new GameObject("MadDial").AddComponent<MadDialSys>();
            dial.innerRollPart = new GameObject("Roll").transform;
            dial.innerRollPart.eulerAngles = new Vector3(0f, 0f, 90f);
            dial.rollSpeed = 90f;
            dial.onGameEnd = new UnityEvent();
            dial.onGameEnd.AddListener(() => ended++);
        });
        Frames(1);
        dial.RollNext(true);
        Frames(40);
        Assert.Equal(45f, dial.innerRollPart.eulerAngles.z, 1);
        Assert.Equal(0, ended);
        dial.RollNext(true);
        Frames(40);
        Assert.Equal(1, ended);
        Assert.False(dial.gameIsOn);
        dial.RollNext(false);
        Frames(40);
        Assert.Equal(0f, dial.innerRollPart.eulerAngles.z, 1);
    }

    [Fact]
    public void UnboxStepsShowTheMadDialAndItsLastChatEnablesTheEnding()
    {
        PauseCheatTests.StartRun();
        UnboxController unbox = null;
        GameObject ending = null, dial = null;
        int dialTime = 0;
        Host.Build(() =>
        {
            GameObject go = new GameObject("Unbox");
            go.AddComponent<Animator>();
            ChatSystem chat = new GameObject("UnboxChat").AddComponent<ChatSystem>();
            chat.chatKey = "UNBOX";
            chat.mascotSys = HudPhone.instance.mascotSys;
            chat.chatEventCalls = new ChatEventCall[0];
            chat.whenChatFinishes = new UnityEvent();
            unbox = go.AddComponent<UnboxController>();
            chat.whenChatFinishes.AddPersistentListener(unbox, "FLagChatEnd");
            unbox.chatSystem = chat;
            unbox.index = 26;
            unbox.buttons = new[] { new GameObject("Continue").AddComponent<Button>().gameObject, new GameObject("Return").AddComponent<Button>().gameObject };
            unbox.disableOnMadDial = new GameObject[0];
            unbox.madDial = dial = new GameObject("MadDial");
            ending = new GameObject("Ending");
            ending.SetActive(false);
            unbox.enableOnEnd = new[] { ending };
            unbox.onMadDialPlayTime = new UnityEvent();
            unbox.onMadDialPlayTime.AddListener(() => dialTime++);
        });
        Frames(20);
        Assert.False(dial.activeSelf);
        unbox.ClickedContinue();
        Assert.True(dial.activeSelf);
        unbox.ClickedContinue();
        Assert.Equal(1, dialTime);
        Assert.False(unbox.enabled);
        for (int i = 0; i < 2; i++)
        {
            unbox.ClickedContinue();
        }
        Assert.False(ending.activeSelf);
        unbox.ClickedContinue();
        Assert.Equal(31, unbox.index);
        Assert.True(ending.activeSelf);
    }

    [Fact]
    public void VrRoomScreensSwapToEggsWithoutRepeatsUntilAllPlayed()
    {
        VrRoomScreenMaster master = null;
        Host.Build(() =>
        {
            master = new GameObject("VrRoom").AddComponent<VrRoomScreenMaster>();
            master.tvsData = new VrTvsData[4];
            for (int i = 0; i < master.tvsData.Length; i++)
            {
                master.tvsData[i] = new VrTvsData { standard = new GameObject("Tv" + i), eegg = i < 3 ? new GameObject("Egg" + i) : null };
                if (i < 3)
                {
                    master.tvsData[i].eegg.SetActive(false);
                }
            }
        });
        var shown = new System.Collections.Generic.List<int>();
        var since = new int[3];
        for (int frame = 0; frame < 30 * 60; frame++)
        {
            Frames(1);
            for (int i = 0; i < 3; i++)
            {
                VrTvsData tv = master.tvsData[i];
                Assert.NotEqual(tv.standard.activeSelf, tv.eegg.activeSelf);
                since[i] = tv.eegg.activeSelf ? since[i] + 1 : 0;
                if (since[i] == 1)
                {
                    shown.Add(i);
                }
            }
        }
        Assert.True(shown.Count >= 4);
        Assert.Equal(3, shown.GetRange(0, 3).Distinct().Count());
        Assert.True(master.tvsData[3].standard.activeSelf);
    }
}
