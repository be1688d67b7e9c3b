// The debug tools the scenes hold: the game master's console (shown and hidden with the back quote key, its
// commands sent to the game master) and, on the intro stage, a walker that DebugController drives.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildConsole(Transform master)
    {
        pan.Console console = Part<pan.Console>(master, "Console");
        GameObject panel = Node(console.transform, "ConsolePanel", false);
        console.consoleText = Part<Text>(panel.transform, "ConsoleText");
        console.consoleText.text = ">";
        console.inputField = Part<InputField>(panel.transform, "ConsoleInput");
        console.inputField.onEndEdit.AddPersistentListener(console, "CommitCommand");
        console.objectToSendMessageTo = master.gameObject;
    }

    // Walks 30 units ahead and snaps back, off to the side of the path.
    static void BuildDebugWalker(Vector3 position)
    {
        GameObject go = new GameObject("DebugWalker");
        go.transform.position = position;
        go.AddComponent<CharacterController>();
        go.AddComponent<DebugController>().walkInput = Vector3.forward;
    }
}
