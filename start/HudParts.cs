// The HUD parts the editor fills in beyond the wired fields: the cutscene list, the main subtitle box, the retry blinker,
// and the phone's tamagotchi and mascot (the mascot's parent is the balloon the phone shows and hides).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void BuildHudParts(InGameHud hud)
    {
        GameObject subtitles = Child(hud.cutsceneSkipper.transform, "Subtitles");
        subtitles.AddComponent<Text>();
        hud.cutsceneSkipper.subtitles = subtitles.AddComponent<TextAnimated>();
        hud.cutsceneSkipper.subtitles.isMain = true;
        Part<ScreenBlinker>(Child(hud.transform, "ScreenBlinker"));
        hud.cutsceneSys.cutscenes = new[] { Child(hud.cutsceneSys.transform, "Cutscene"), Child(hud.cutsceneSys.transform, "WideCutscene") };
    }

    public static void BuildPhoneParts(HudPhone phone)
    {
        phone.tamagotchiSystem = Part<TamagotchanSystem>(Child(phone.transform, "Tamagotchi"));
        phone.mascotSys.transform.SetParent(Child(phone.transform, "MascotBalloon").transform, false);
    }
}
