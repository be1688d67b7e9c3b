/*
 * Drives the title screen's key-binding window and its device prompts with simulated keys, clicks
 * and an InControl pad. Interacts holds one key for a frame and reports whether the player's
 * interact action is down. It then releases the key and steps a frame so the next check starts
 * clear. The tests open the title, pass through OptionsButton and KeyConfigButton, and check
 * button texts, the saved InputBinds entry and which layout objects exist.
 */
using InControl;
using UnityEngine;
using Xunit;

public class InputTests : World
{
    static bool Interacts(KeyCode key)
    {
        Host.Press(key);
        Frames(1);
        bool interacts = PlayerInput.player.isInteractPressing();
        Host.Release(key);
        Frames(1);
        return interacts;
    }

    [Fact]
    public void ARebindingIsSavedAndWorksAfterARestart()
    {
        OptionsTests.OpenTitle();
        // Before any rebinding, F is an interact key and J is not.
        Assert.True(Interacts(KeyCode.F));
        Assert.False(Interacts(KeyCode.J));
        Host.Click("OptionsButton");
        Host.Click("KeyConfigButton");
        // Seventy frames for the key-config window to open.
        Frames(70);
        // Clicking the binding starts listening, which PressAnyKey shows.
        Host.Click("KeyInteract");
        Frames(1);
        Assert.True(GameObject.Find("PressAnyKey").activeSelf);
        PauseCheatTests.Press(KeyCode.J);
        Frames(10);
        Assert.Null(GameObject.Find("PressAnyKey"));
        // J is added beside F rather than replacing it, and the PlayerPrefs JSON lists both as K:
        // entries.
        Assert.Equal("[F],[J]", GameObject.Find("KeyInteract").GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        Assert.Contains("\"Interact\":[\"K:F\",\"K:J\"]", pan.PlayerPrefs.GetString("InputBinds"));
        Host.Click("KeyConfigBackButton");

        // Reset with the same dataPath reloads the saved prefs, so both keys still interact after
        // the restart.
        Frames(180);
        Host.Reset(dataPath);
        OptionsTests.OpenTitle();
        Assert.True(Interacts(KeyCode.J));
        Assert.True(Interacts(KeyCode.F));
    }

    // Escape cancels listening without also working the window's back button.
    [Fact]
    public void EscapeWhileListeningKeepsTheKeyBindingScreenAndTheBinding()
    {
        OptionsTests.OpenTitle();
        Host.Click("OptionsButton");
        Host.Click("KeyConfigButton");
        Frames(70);
        Host.Click("KeyInteract");
        Frames(1);
        // Escape ends listening, yet the window stays open and the binding remains just F.
        PauseCheatTests.Press(KeyCode.Escape);
        Frames(10);
        Assert.NotNull(GameObject.Find("KeyConfigWindow"));
        Assert.Null(GameObject.Find("PressAnyKey"));
        Assert.Equal("[F]", GameObject.Find("KeyInteract").GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void PromptsFollowTheActiveDevice()
    {
        OptionsTests.OpenTitle();
        // Before a pad is used, prompts show keyboard names such as [SPACE].
        Assert.StartsWith("[SPACE] ", GameObject.Find("ShortcutsText").GetComponent<TMPro.TextMeshProUGUI>().text);
        Host.AttachPad("Pad", InputDeviceStyle.XboxOne);
        // One DPad press makes the pad the active device, and the confirm prompt becomes the
        // south-button sprite.
        Host.PressPad(InputControlType.DPadDown);
        Frames(2);
        Host.ReleasePad(InputControlType.DPadDown);
        Frames(2);
        Assert.Equal("<sprite name=Button-South>", PlayerInput.instance.GetButtonFor(GlobalActionsSet.PlayerActionSetRef.Confirm));
        Assert.StartsWith("<sprite name=Button-South> ", GameObject.Find("ShortcutsText").GetComponent<TMPro.TextMeshProUGUI>().text);
        // Detached so the keyboard is the only device again.
        Host.DetachPad();
    }

    // The key-binding screen shows the layout of the device last used: the pad's, then the keyboard's again.
    [Fact]
    public void TheKeyBindingLayoutFollowsTheActiveDevice()
    {
        OptionsTests.OpenTitle();
        Host.Click("OptionsButton");
        Host.Click("KeyConfigButton");
        Frames(70);
        Host.AttachPad("Pad", InputDeviceStyle.XboxOne);
        Host.PressPad(InputControlType.DPadDown);
        Frames(2);
        Host.ReleasePad(InputControlType.DPadDown);
        Frames(2);
        Assert.NotNull(GameObject.Find("XboxKeys"));
        Assert.Null(GameObject.Find("KeyboardKeys"));
        // A mouse movement makes the keyboard active again and brings back its layout.
        Host.SetMouseDelta(new Vector2(5f, 0f));
        Frames(2);
        Host.SetMouseDelta(Vector2.zero);
        Frames(2);
        Assert.NotNull(GameObject.Find("KeyboardKeys"));
        Assert.Null(GameObject.Find("XboxKeys"));
        Host.DetachPad();
    }
}
