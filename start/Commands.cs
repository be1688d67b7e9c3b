// Typed commands of the start program: the keyboard, pad and mouse of the engine stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parses one typed line into words and dispatches on the first word to Host calls. These press
/// keys, pad controls and mouse motion, type text, click, log in and chat on Twitch, and add
/// leaderboard entries. Most commands then advance the scenes with Scenes.Frame so the game sees
/// the input. Run returns true for every line but quit, so a bad line only prints a message and the
/// loop goes on. Count and Parse turn words into numbers and enum values, falling back or printing
/// a line instead of throwing.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Printed after a missing-word or unknown-command message.
    /// </summary>
    const string Usage = "wait N, press KEY, hold KEY N, look DX DY N, pad Xbox|PS4|Switch, button PADCONTROL [N], twitch NAME, chat NAME TEXT, type TEXT, click NAME, score BOARD NAME N, screen, quit";

    // The words each command reads by index, its name included.
    static readonly Dictionary<string, int> WordsNeeded = new Dictionary<string, int>
    {
        { "press", 2 }, { "hold", 2 }, { "click", 2 }, { "pad", 2 }, { "button", 2 }, { "twitch", 2 }, { "chat", 3 }, { "score", 3 }
    };

    // Runs one command line; false ends the program.
    public static bool Run(string line)
    {
        // Runs of spaces collapse, so "press   W" still gives two words.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return true;
        }
        int needed;
        // Only the listed commands are checked here; the rest read their words through Count's
        // fallbacks or through joins that accept a short line.
        if (WordsNeeded.TryGetValue(w[0], out needed) && w.Length < needed)
        {
            Console.WriteLine("missing word: " + line.Trim() + " (" + Usage + ")");
            return true;
        }
        KeyCode key;
        InControl.InputControlType control;
        switch (w[0])
        {
            case "quit":
                return false;
            case "wait":
                Frames(Count(w, 1, 1));
                break;
            case "press":
                if (Parse(w[1], out key))
                {
                    // The key is down for one frame and up on the next, so a single press is seen
                    // both going down and coming back up.
                    Host.Press(key);
                    Scenes.Frame();
                    Host.Release(key);
                    Scenes.Frame();
                }
                break;
            case "hold":
                if (Parse(w[1], out key))
                {
                    Host.Press(key);
                    Frames(Count(w, 2, 1));
                    Host.Release(key);
                }
                break;
            case "click":
                if (!Host.Click(w[1]))
                {
                    Console.WriteLine("nothing to click: " + w[1]);
                }
                Scenes.Frame();
                break;
            case "look":
                // DX and DY are reread each frame: "look 5 -2 3" runs three frames with a delta of
                // (5, -2), and a missing count gives one frame.
                for (int i = Count(w, 3, 1); i > 0; i--)
                {
                    Host.SetMouseDelta(new Vector2(Count(w, 1, 0), Count(w, 2, 0)));
                    Scenes.Frame();
                }
                break;
            case "pad":
                // The style word is case-sensitive; any word other than PS4 or Switch gives
                // XboxOne.
                Host.AttachPad("Pad", w[1] == "PS4" ? InControl.InputDeviceStyle.PlayStation4 : w[1] == "Switch" ? InControl.InputDeviceStyle.NintendoSwitch : InControl.InputDeviceStyle.XboxOne);
                Scenes.Frame();
                break;
            case "button":
                if (InControl.InputManager.ActiveDevice == InControl.InputDevice.Null)
                {
                    Console.WriteLine("no pad attached: type pad Xbox|PS4|Switch first");
                }
                else if (Parse(w[1], out control))
                {
                    Host.PressPad(control);
                    Frames(Count(w, 2, 1));
                    Host.ReleasePad(control);
                    Scenes.Frame();
                }
                break;
            case "type":
                // Words are rejoined with single spaces, so repeated spaces in the text are lost;
                // "type" alone sends an empty string.
                if (!Host.Type(string.Join(" ", w, 1, w.Length - 1)))
                {
                    Console.WriteLine("no input field selected");
                }
                Scenes.Frame();
                break;
            case "twitch":
                Host.TwitchLogin(w[1]);
                Scenes.Frame();
                break;
            case "chat":
                Host.TwitchChat(w[1], string.Join(" ", w, 2, w.Length - 2));
                Scenes.Frame();
                break;
            case "score":
                // No frame is run here; a missing or non-numeric score counts as 0.
                Host.AddSteamLeaderboardEntry(w[1], w[2], Count(w, 3, 0));
                break;
            case "screen":
                foreach (string text in Host.ScreenTexts())
                {
                    Console.WriteLine("| " + text.Replace("\n", " "));
                }
                break;
            default:
                Console.WriteLine("unknown command: " + w[0] + " (" + Usage + ")");
                break;
        }
        return true;
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Scenes.Frame();
        }
    }

    /// <summary>
    /// Falls back when the word is missing or not an integer: "wait" and "wait x" both wait 1
    /// frame.
    /// </summary>
    static int Count(string[] w, int index, int fallback)
    {
        int n;
        return w.Length > index && int.TryParse(w[index], out n) ? n : fallback;
    }

    // A key's or a pad control's name; a misspelt one is named in a line instead.
    static bool Parse<T>(string name, out T value) where T : struct
    {
        // TryParse ignores case and also accepts numbers such as "999"; IsDefined then rejects a
        // number that names no member.
        if (Enum.TryParse(name, true, out value) && Enum.IsDefined(typeof(T), value))
        {
            return true;
        }
        Console.WriteLine("no such " + typeof(T).Name + ": " + name);
        return false;
    }
}
