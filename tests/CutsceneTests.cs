/*
 * Assembles cutscenes from CS_ parts under the HUD's first cutscene slot and checks their order,
 * subtitles, end callback and skip. Wait adds a CS_Helper with a single waitTime order and an
 * event that logs its name. Play adds the test's parts plus a final logging CS_Event, wires every
 * child into an IngameCutscene, and shows it with a callback that logs "end". The shared log
 * gathers these entries so a test can compare the whole sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class CutsceneTests : World
{
    /// <summary>
    /// Filled by the parts' events and the show callback; the tests compare the order of its
    /// entries.
    /// </summary>
    readonly List<string> log = new List<string>();

    UnityEvent Log(string entry)
    {
        var e = new UnityEvent();
        e.AddListener(() => log.Add(entry));
        return e;
    }

    CS_Helper Wait(Transform parent, string name, float seconds)
    {
        CS_Helper helper = Scenes.Part<CS_Helper>(parent, name);
        helper.orders = new[] { new CS_Order { orderType = CS_Order.OrderType.waitTime, code = seconds } };
        helper.eventToTrigger = Log(name);
        return helper;
    }

    // The HUD's first cutscene slot holds an IngameCutscene: the parts addParts builds, then one that logs "last".
    IngameCutscene Play(bool skipable, System.Action<Transform> addParts)
    {
        Host.Build(Scenes.BuildGameMaster);
        Frames(2);
        GameObject holder = InGameHud.instance.cutsceneSys.cutscenes[0];
        addParts(holder.transform);
        Scenes.Part<CS_Event>(holder.transform, "Last").eventToTrigger = Log("last");
        // Parts are taken from the holder's children in sibling order. Because "Last" is added
        // after addParts, it runs after the test's own parts.
        var parts = new List<GameObject>();
        foreach (Transform part in holder.transform)
        {
            parts.Add(part.gameObject);
        }
        IngameCutscene cutscene = holder.AddComponent<IngameCutscene>();
        cutscene.cutsceneParts = parts.ToArray();
        // Empty restart lists. autostart is on, and disableObjectAfterComplete is what the first
        // test checks through activeSelf.
        cutscene.restartParts = new GameObject[0];
        cutscene.restartables = new Restartables[0];
        cutscene.autostart = cutscene.disableObjectAfterComplete = true;
        cutscene.showWidebars = false;
        cutscene.isSkipable = skipable;
        // Subtitles are switched on so the TextAnimated line appears in the skipper's subtitle
        // box.
        MadMulletCopTM.instance.SetPropertyBool(MadMulletCopTM.PropertyType.showSubtitles, true);
        InGameHud.instance.cutsceneSys.ShowCutscene(holder.name, () => log.Add("end"));
        return cutscene;
    }

    [Fact]
    public void StepsRunInOrderShowSubtitlesAndCallBack()
    {
        IngameCutscene cutscene = Play(false, holder =>
        {
            Wait(holder, "Intro", 0.5f);
            CS_Helper talk = Wait(holder, "Talk", 1f);
            // The Text the TextAnimated line shows its key's text in.
            talk.gameObject.AddComponent<UnityEngine.UI.Text>();
            TextAnimated line = talk.gameObject.AddComponent<TextAnimated>();
            line.textKey = "MN_TAGLINE_A";
            line.showOnMain = true;
        });
        Frames(15);
        Assert.Equal(new[] { "Intro" }, log);
        Frames(90);
        // The key MN_TAGLINE_A is shown as its text, EVERY SECOND COUNTS.
        Assert.Equal("EVERY SECOND COUNTS", InGameHud.instance.cutsceneSkipper.subtitles.GetText().text);
        Frames(60);
        Assert.Equal(new[] { "Intro", "Talk", "last", "end" }, log);
        Assert.False(cutscene.gameObject.activeSelf);
        // Showing the finished, disabled cutscene again adds nothing to the log.
        InGameHud.instance.cutsceneSys.ShowCutscene(cutscene.name);
        Assert.Equal(new[] { "Intro", "Talk", "last", "end" }, log);
    }

    [Fact]
    public void HoldingSkipEndsTheCutsceneOnlyWhenCharged()
    {
        IngameCutscene cutscene = Play(true, holder => Wait(holder, "Long", 60f));
        // Forty held frames do not skip. The release drops that charge, since a further 70 held
        // frames still leave only "Long" logged. Twenty more frames finish the skip, which logs
        // the Last part and the callback.
        Host.Press(KeyCode.Return);
        Frames(40);
        Host.Release(KeyCode.Return);
        Frames(40);
        Host.Press(KeyCode.Return);
        Frames(70);
        Assert.Equal(new[] { "Long" }, log);
        Frames(20);
        Host.Release(KeyCode.Return);
        Assert.Equal(new[] { "Long", "last", "end" }, log);
        Assert.False(CutsceneSkipper.isOnCutscene);
    }
}
