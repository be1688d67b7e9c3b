// The HUD parts the editor fills in beyond the wired fields: the cutscene list, the main subtitle box, the retry blinker,
// the pop-up message templates, the damage arrow, blood on screen, perk notices, countdown digits, boss bar segments and crosshair choices,
// and the phone's tamagotchi and mascot (the mascot's parent is the balloon the phone shows and hides), and the phone's smash-soda animation event.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void BuildHudParts(InGameHud hud)
    {
        GameObject subtitles = Node(hud.cutsceneSkipper.transform, "Subtitles");
        subtitles.AddComponent<Text>();
        hud.cutsceneSkipper.subtitles = subtitles.AddComponent<TextAnimated>();
        hud.cutsceneSkipper.subtitles.isMain = true;
        Part<ScreenBlinker>(Node(hud.transform, "ScreenBlinker"));
        hud.cutsceneSys.cutscenes = new[] { Node(hud.cutsceneSys.transform, "Cutscene"), Node(hud.cutsceneSys.transform, "WideCutscene") }.Concat(BuildBossCutscenes(hud.cutsceneSys.transform)).ToArray();
        hud.itemPickupFullLife = Part<Hud_ItemPickup>(Node(hud.itemPickupHud.transform.parent, "itemPickupFullLife"));
        hud.itemPickupFullLife.gameObject.SetActive(false);
        // The pop-up templates stay hidden; each shown message is an active clone beside its template.
        string[] templates = { "messageRef", "worldMessageRef", "worldMessageCenteredRef", "messageWarningCentered", "messageNumberCentered", "comboMessage" };
        MessageLiveSystem messages = Part<MessageLiveSystem>(Node(hud.transform, "MessageLiveSystem"), templates);
        messages.canvasRect.sizeDelta = new Vector2(1920f, 1080f);
        foreach (string name in templates)
        {
            MessageLive template = (MessageLive)typeof(MessageLiveSystem).GetField(name).GetValue(messages);
            template.gameObject.AddComponent<RectTransform>();
            template.gameObject.AddComponent<Animator>();
            template.gameObject.SetActive(false);
        }
        hud.damageIndicator.indicatorRef.AddComponent<DamageScreenIndicator>();
        _000_Game.PlayerBloodOnScreen blood = Part<_000_Game.PlayerBloodOnScreen>(Node(hud.transform, "BloodOnScreen"));
        foreach (System.Collections.Generic.List<GameObject> overlays in new[] { blood._listBloods, blood._listEnemyBlood, blood._listAcid, blood._listFinalBlow })
        {
            for (int i = 0; i < 2; i++)
            {
                overlays.Add(Node(blood.transform, "Overlay"));
                overlays[i].SetActive(false);
            }
        }
        Transform perks = Node(hud.perksHud.transform, "Perks").transform;
        hud.perksHud.perkMoms = new[] { perks };
        foreach (PerksHud.PerkHudMessage perk in Enum.GetValues(typeof(PerksHud.PerkHudMessage)))
        {
            GameObject notice = Node(perks, perk.ToString());
            notice.AddComponent<CanvasGroup>();
            Node(notice.transform, "Label").AddComponent<Text>().text = perk.ToString().ToUpper();
        }
        hud.finalCountdown.finalCountdownObjs = new GameObject[4];
        for (int i = 0; i < hud.finalCountdown.finalCountdownObjs.Length; i++)
        {
            hud.finalCountdown.finalCountdownObjs[i] = Node(hud.finalCountdown.transform, "Count" + i);
            hud.finalCountdown.finalCountdownObjs[i].AddComponent<Text>().text = i.ToString();
            hud.finalCountdown.finalCountdownObjs[i].SetActive(false);
        }
        hud.bossLifeBar.bars = new Image[10];
        for (int i = 0; i < hud.bossLifeBar.bars.Length; i++)
        {
            hud.bossLifeBar.bars[i] = Node(hud.bossLifeBar.transform, "Bar" + i).AddComponent<Image>();
        }
        CrosshairManager crosshairs = Part<CrosshairManager>(Node(hud.transform, "CrosshairManager"));
        crosshairs.crosshairSprites = new[] { Sprite.Create(null, new Rect(), Vector2.zero, 100f), Sprite.Create(null, new Rect(), Vector2.zero, 100f) };
        crosshairs.crosshairSprites[0].name = "Dot";
        crosshairs.crosshairSprites[1].name = "Cross";
        // The streamer window holds its timer, debug line and mascot, so they hide with it after the elevator or the game over.
        foreach (Component part in new Component[] { hud.streamerScreen.timerText, hud.streamerScreen.debugText, hud.streamerScreen.mascotSys })
        {
            part.transform.parent.SetParent(hud.streamerScreen.mainStreamerGameObject.transform, false);
        }
    }

    public static void BuildPhoneParts(HudPhone phone)
    {
        phone.tamagotchiSystem = Part<TamagotchanSystem>(Node(phone.transform, "Tamagotchi"), "mascotSys");
        phone.tamagotchiSystem.mascotSys.mascotType = MascotSys.MascotType.MrCortex;
        phone.tamagotchiSystem.mascotSys.avoidBeingCurrent = true;
        phone.mascotSys.transform.SetParent(Node(phone.transform, "MascotBalloon").transform, false);
        // The offline health readout is part of the offline mark, shown only while there is no timer.
        phone.timerTextOffline.transform.parent.SetParent(phone.offlineMark.transform, false);
        // The crosshair choices of the options (named as CrosshairManager's icons) beside the weapons' default one.
        HudCrosshair crosshair = phone.GetComponentInParent<PlayerCameraControl>().hudCrosshair;
        crosshair.crosshairs = new[] { crosshair.crosshairs[0], Node(crosshair.transform, "Dot"), Node(crosshair.transform, "Cross") };
    }

    // Length of the phone's smash-soda animation (the phone back in hand after a soda); its animation event calls CellphoneHasReturned.
    public const float PhoneSmashSodaSeconds = 0.5f;

    static void PhoneFrame()
    {
        HudPhone phone = HudPhone.instance;
        if (phone && TriggeredAnimationEnded(phone.GetComponent<Animator>(), "SetSmashSoda", PhoneSmashSodaSeconds))
        {
            phone.CellphoneHasReturned();
        }
    }
}
