/*
 * Drives each minigame through a hand-built scene and checks its visible state as frames pass.
 * Most tests either build a bare component with Host.Build or first start a run through
 * PauseCheatTests.StartRun and then add the minigame on top, wiring fields and UnityEvents by
 * hand. Frames advances the game, while Host.Click, Host.Press and Host.SetMouseButton supply
 * player input. Shared builders (OhMyGoshi, Tvs, Equip, Scene, Cutscene, Menu, Line, Card) are
 * reused across tests. Tests that touch the HUD, the phone or the player need StartRun to have run
 * before their own Build.
 */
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
            // Starts a quarter turn from upright. At rollSpeed 90 each RollNext turns it 45
            // degrees, so two calls bring it to 0.
            dial.innerRollPart.eulerAngles = new Vector3(0f, 0f, 90f);
            dial.rollSpeed = 90f;
            dial.onGameEnd = new UnityEvent();
            dial.onGameEnd.AddListener(() => ended++);
        });
        Frames(1);
        dial.RollNext(true);
        // 45 degrees at 90 per second takes half a second, about 30 frames at the pace the
        // speedrun test shows (90 frames give about 1.5 s), so 40 frames let the step finish.
        Frames(40);
        // Precision 1 rounds both sides to one decimal. The first step lands on 45 and the game
        // has not ended yet.
        Assert.Equal(45f, dial.innerRollPart.eulerAngles.z, 1);
        Assert.Equal(0, ended);
        // The second step reaches 0, which counts as upright, so onGameEnd fires once and gameIsOn
        // turns false.
        dial.RollNext(true);
        Frames(40);
        Assert.Equal(1, ended);
        Assert.False(dial.gameIsOn);
        // Once the game has ended, a further roll leaves the part at 0.
        dial.RollNext(false);
        Frames(40);
        Assert.Equal(0f, dial.innerRollPart.eulerAngles.z, 1);
    }

    [Fact]
    public void UnboxStepsShowTheMadDialAndItsLastChatEnablesTheEnding()
    {
        // Starts a run so that HudPhone.instance exists for the chat's mascotSys below.
        PauseCheatTests.StartRun();
        UnboxController unbox = null;
        GameObject ending = null, dial = null;
        int dialTime = 0;
        Host.Build(() =>
        {
            GameObject go = new GameObject("Unbox");
            Host.SetStateSpeedParameter(go.AddComponent<Animator>(), "aniSpeed");
            ChatSystem chat = new GameObject("UnboxChat").AddComponent<ChatSystem>();
            chat.chatKey = "UNBOX";
            chat.mascotSys = HudPhone.instance.mascotSys;
            chat.chatEventCalls = new ChatEventCall[0];
            chat.whenChatFinishes = new UnityEvent();
            unbox = go.AddComponent<UnboxController>();
            // The listener is bound by the method's name string, so renaming FLagChatEnd silently
            // breaks this wiring.
            chat.whenChatFinishes.AddPersistentListener(unbox, "FLagChatEnd");
            unbox.chatSystem = chat;
            // Starts at step 26. ClickedReturn moves it back to 25, and the six continues that
            // follow carry it up to 31.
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
        // The dial object stays hidden until its step comes up.
        Assert.False(dial.activeSelf);
        unbox.ClickedReturn();
        Frames(120);
        Assert.Equal(25, unbox.index);
        Assert.True(unbox.buttons[0].activeSelf);
        unbox.ClickedContinue();
        unbox.ClickedContinue();
        // Two continues from 25 reach the step that shows the dial.
        Assert.True(dial.activeSelf);
        // The next step fires onMadDialPlayTime once and disables the controller. The continues
        // after it are called directly, so they still run on the disabled component.
        unbox.ClickedContinue();
        Assert.Equal(1, dialTime);
        Assert.False(unbox.enabled);
        for (int i = 0; i < 2; i++)
        {
            unbox.ClickedContinue();
        }
        // Two steps short of the end, the ending is still hidden.
        Assert.False(ending.activeSelf);
        // The final step reaches 31 and enables everything in enableOnEnd.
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
            // Four TVs, of which only the first three get an egg. The fourth, with a null eegg,
            // must never leave its standard screen.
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
        // For each TV, the number of consecutive frames its egg has been showing. A value of 1
        // marks the frame an egg appears.
        var since = new int[3];
        // 30 * 60 frames, about thirty seconds, must be enough for at least four egg showings.
        for (int frame = 0; frame < 30 * 60; frame++)
        {
            Frames(1);
            for (int i = 0; i < 3; i++)
            {
                VrTvsData tv = master.tvsData[i];
                // On every frame, exactly one of each TV's two screens is active.
                Assert.NotEqual(tv.standard.activeSelf, tv.eegg.activeSelf);
                since[i] = tv.eegg.activeSelf ? since[i] + 1 : 0;
                if (since[i] == 1)
                {
                    shown.Add(i);
                }
            }
        }
        Assert.True(shown.Count >= 4);
        // The first three showings are on three different TVs, so no TV repeats before all three
        // have played.
        Assert.Equal(3, shown.GetRange(0, 3).Distinct().Count());
        Assert.True(master.tvsData[3].standard.activeSelf);
    }

    static int Int(Animator animator, string name)
    {
        // Reads the parameter as a float and truncates it to int, so a stored 2.0 compares equal
        // to 2 in the asserts.
        return (int)animator.GetFloat(Animator.StringToHash(name));
    }

    // The standalone Oh My Goshi scene (its chats wired to start and finish the game), run until the first request.
    static TamagochanAnimControl OhMyGoshi(Button[] buttons, out int request)
    {
        // The game master is built in its own Build call, before the minigame objects.
        Host.Build(() => Scenes.BuildGameMaster());
        TamagochanAnimControl game = null;
        Host.Build(() =>
        {
            game = Node("OhMyGoshi").AddComponent<TamagochanAnimControl>();
            Transform t = game.transform;
            game.tamagoshiAnimator = Node("Tamagoshi", t).AddComponent<Animator>();
            game.mrDopamine = Node("MrDopamine", t).AddComponent<CanvasGroup>();
            MascotSys mascot = Scenes.Mascot(game.mrDopamine.gameObject);
            mascot.balloonText = Node("Line", Node("MascotBalloon", t).transform).AddComponent<Text>();
            game.windowEvolving = Node("Evolving", t);
            game.bigBaloon = Node("BigBaloon", t);
            game.baloonText = Node("Text", Node("Baloon", t).transform).AddComponent<Text>();
            game.introChat = Scenes.Chat("OMG_INTRO", mascot, game, "InitGameplay");
            game.outroChat = Scenes.Chat("OMG_OUTRO", mascot, game, "GameFinished");
            game.chatsForChapters = new ChatSystem[0];
            Transform panel = Node("Buttons", t).transform;
            var selectable = new System.Collections.Generic.List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                buttons[i] = Node("Button" + i, panel).AddComponent<Button>();
                buttons[i].gameObject.AddComponent<Animator>();
                // Each button sends its index plus one. Button 0 answers request 1, button 1
                // answers request 2 and button 2 answers request 3.
                buttons[i].onClick.AddPersistentListener(game, "SurvivalWin", i + 1);
                selectable.Add(buttons[i].gameObject);
            }
            // These private fields are reached by name through Scenes.SetField, so renaming them
            // in the game breaks this setup.
            Scenes.SetField(game, "btnFood", buttons[0]);
            Scenes.SetField(game, "btnPet", buttons[1]);
            Scenes.SetField(game, "btnCure", buttons[2]);
            Scenes.SetField(game, "selectableButtons", selectable);
            Scenes.SetField(game, "totalTimer", Node("Total", Node("TotalPanel", t).transform).AddComponent<Text>());
            Scenes.SetField(game, "survivalTimer", Node("Survival", t).AddComponent<Text>());
            Scenes.SetField(game, "survivalTimerBar", Node("SurvivalBar", t));
        });
        Frames(30);
        Assert.Equal(1, Int(game.tamagoshiAnimator, "EvoStage"));
        Assert.False(game.bigBaloon.activeSelf);
        Assert.False(buttons[0].interactable);
        request = 0;
        // Polls for up to 6 * 60 frames and stops on the first frame SurvivalState is non-zero. If
        // no request comes, request stays 0 and the callers' checks fail.
        for (int i = 0; i < 6 * 60 && request == 0; i++)
        {
            Frames(1);
            request = Int(game.tamagoshiAnimator, "SurvivalState");
        }
        return game;
    }

    [Fact]
    public void OhMyGoshiHatchesAnswersARequestAndFinishesAfterTheOutro()
    {
        var buttons = new Button[3];
        int request;
        TamagochanAnimControl game = OhMyGoshi(buttons, out request);
        Assert.InRange(request, 1, 3);
        Assert.True(buttons[0].interactable);
        // request % 3 always names a button other than request - 1. For requests 1, 2 and 3 it
        // picks buttons 1, 2 and 0, which send 2, 3 and 1.
        int wrong = request % 3;
        Assert.True(Host.Click(buttons[wrong].gameObject));
        // A wrong answer sets Fail on that button's animator and leaves the stage at 1.
        Assert.True(buttons[wrong].GetComponent<Animator>().GetBool("Fail"));
        Assert.Equal(1, Int(game.tamagoshiAnimator, "EvoStage"));
        // The matching button raises EvoStage to 2, shows the evolving window and locks the
        // buttons.
        Assert.True(Host.Click(buttons[request - 1].gameObject));
        Assert.Equal(2, Int(game.tamagoshiAnimator, "EvoStage"));
        Assert.True(game.windowEvolving.activeSelf);
        Assert.False(buttons[0].interactable);
        // The outro chat must still be hidden after 110 frames and showing by 122, which pins the
        // moment it starts.
        Frames(110);
        Assert.False(game.outroChat.gameObject.activeSelf);
        Frames(12);
        Assert.True(game.outroChat.gameObject.activeSelf);
        Assert.True(game.bigBaloon.activeSelf);
        // The completion flag is still 0 when the outro appears and is 1 thirty frames later.
        Assert.Equal(0, pan.PlayerPrefs.GetInt(TamagochanAnimControl.GOSHI_GAME_COMPLETED, 0));
        Frames(30);
        Assert.Equal(1, pan.PlayerPrefs.GetInt(TamagochanAnimControl.GOSHI_GAME_COMPLETED, 0));
        Assert.Equal(1f, game.mrDopamine.alpha);
    }

    [Fact]
    public void TvGameOverOnDeathHoldsTheGameUntilTheLineIsSkipped()
    {
        MainPlayer player = PauseCheatTests.StartRun();
        // An empty success listener, since this test never reaches success.
        TVMinigame game = Tvs(() => { });
        Frames(2);
        game.InitGame();
        // The index of the one TV whose static screen is showing.
        int shown = System.Array.FindIndex(game.staticScreens, s => s.activeSelf);
        // Enough damage to bring up the game-over line. Four seconds later the timer is still
        // above 0 and that subtitle is showing.
        player.DoDamage(1000f, player.transform.position, CharacterZero.DamageType.Standard, Vector3.up);
        Frames(4 * 60);
        Assert.True(player.GetTimeLeft() > 0f);
        Assert.StartsWith("Game over! Try again.", InGameHud.instance.ingameSubtitles.text.text);
        // Looking straight at the shown TV for 10 frames leaves its static on while the line is
        // up.
        player.LookAt(game.staticScreens[shown].transform.position, true);
        Frames(10);
        Assert.True(game.staticScreens[shown].activeSelf);
        // Space skips the line. Within 2 frames, the TV the player is still facing clears to its
        // final screen.
        Host.Press(KeyCode.Space);
        Frames(1);
        Host.Release(KeyCode.Space);
        Frames(2);
        Assert.True(game.finalScreens[shown].activeSelf);
    }

    // The scene's weapon as a Resources prefab the player's weapon slot 11 loads, equipped as a cutscene would.
    static void Equip<T>(MainPlayer player, System.Action<T> fill = null) where T : WeaponBase
    {
        // The factory adds an Animator and a GRI_Base before fill runs, so fill can use the
        // weapon's transform and fields. The path matches the resourcesName put into slot 11
        // below.
        Host.RegisterPrefab("playerWeapons/" + typeof(T).Name, () =>
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.AddComponent<Animator>();
            T w = go.AddComponent<T>();
            w.griBase = go.AddComponent<GRI_Base>();
            fill?.Invoke(w);
            return go;
        });
        // Replaces slot 11 with a single entry naming the registered resource, then equips that
        // slot.
        player.GetComponent<WeaponsHandler>().weaponsData[11] = new WeaponData { weaponsDt = new[] { new WeaponDataHandler { resourcesName = typeof(T).Name } } };
        player.GetComponent<PlayerControl>().EquipWeaponWithSlowPickup(11);
    }

    // A screen the HUD's cutscene system shows by name.
    static void Scene(GameObject screen)
    {
        CutsceneSys cutscenes = InGameHud.instance.cutsceneSys;
        // LINQ Append yields a new sequence, so the field gets a new, longer array. Code holding
        // the old array will not see the added screen.
        cutscenes.cutscenes = cutscenes.cutscenes.Append(screen).ToArray();
    }

    [Fact]
    public void OhMyGoshiDiesOfAnUnansweredRequestAndRetriesWhenTheDeathLineIsSkipped()
    {
        var buttons = new Button[3];
        int request;
        TamagochanAnimControl game = OhMyGoshi(buttons, out request);
        // The egg is still alive 29 * 60 frames after the request and dead one second later. An
        // unanswered request therefore kills it between 29 and 30 seconds after OhMyGoshi returns.
        Frames(29 * 60);
        Assert.False(game.tamagoshiAnimator.GetBool("SetDead"));
        Frames(60);
        Assert.True(game.tamagoshiAnimator.GetBool("SetDead"));
        Assert.True(game.bigBaloon.activeSelf);
        Assert.False(buttons[0].interactable);
        Frames(5 * 60);
        // The death line follows the request: 1 is starvation, 2 is sadness and 3 is disease, in
        // the same order as the food, pet and cure buttons.
        Assert.StartsWith(new[] { "DIED OF STARVATION", "DIED OF SADNESS", "DIED OF DISEASE" }[request - 1], game.mrDopamine.GetComponent<MascotSys>().balloonText.text);
        Assert.False(game.introChat.gameObject.activeSelf);
        // Skipping the death line with Space restarts from the intro chat. The big balloon shows
        // with it and is gone 30 frames later.
        Host.Press(KeyCode.Space);
        Frames(1);
        Host.Release(KeyCode.Space);
        Assert.True(game.introChat.gameObject.activeSelf);
        Assert.True(game.bigBaloon.activeSelf);
        Frames(30);
        Assert.False(game.bigBaloon.activeSelf);
    }

        static Image Card(string name, Transform parent, Vector3 position)
    {
        // The world position is set after the node is made, so a button, its outline and its card
        // placed at the same point are all aimed at together.
        Image image = Node(name, parent).AddComponent<Image>();
        image.transform.position = position;
        return image;
    }

    [Fact]
    public void JoKenPoTeachesThenPlaysRoundsUntilThreeWinsBeatTheBoss()
    {
        MainPlayer player = PauseCheatTests.StartRun();
        // The weapon's three option images, one per card. The round loop checks that the picked
        // one is enabled.
        Equip<WeaponJoKenPo>(player, w => w.gameOptions = new[] { Node("Jo", w.transform).AddComponent<Image>(), Node("Ken", w.transform).AddComponent<Image>(), Node("Po", w.transform).AddComponent<Image>() });
        ArcadeJoKenPo game = null;
        CharacterZero boss = null;
        int ended = 0;
        Host.Build(() =>
        {
            GameObject go = Node("JoKenPo");
            go.AddComponent<FMOD_AnimationEvents>();
            game = go.AddComponent<ArcadeJoKenPo>();
            game.mascotSys = HudPhone.instance.mascotSys;
            game.mrDopamineStubChar = boss = Node("MrDopamine").AddComponent<CharacterZero>();
            game.buttons = new Image[3];
            game.outlines = new Image[3];
            game.cardImages = new Image[3];
            game.enemyOptions = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Cards sit at x = -4, 0 and 4, ten units out at height 1.6.
                Vector3 at = new Vector3(4f * i - 4f, 1.6f, 10f);
                game.buttons[i] = Card("Button" + i, go.transform, at);
                game.outlines[i] = Card("Outline", game.buttons[i].transform, at);
                game.cardImages[i] = Card("Card", game.buttons[i].transform, at);
                game.enemyOptions[i] = Node("Enemy" + i, go.transform);
            }
            game.soundChoosingLoop = Node("ChoosingLoop", go.transform);
            game.staticScreenEffect = Node("Static", go.transform);
            game.onStart = new UnityEvent();
            game.afterWinningGame = new UnityEvent();
            game.afterWinningGame.AddListener(() => ended++);
        });
        Frames(30);
        game.InitJoKenPo();
        // The teaching part lasts about eight seconds. After it, the boss has 3 health and its
        // life bar is shown.
        Frames(8 * 60 + 10);
        Assert.Equal(3f, boss.healthCurrent);
        Assert.True(InGameHud.instance.bossLifeBar.gameObject.activeSelf);
        // After a round that is not a tie the boss shows the player's last pick, so the card beating it wins.
        int last = -1, rounds = 0;
        bool tie = true;
        // Capped at 12 rounds. Three wins are needed and ties add rounds, so the cap keeps a game
        // that never ends from looping forever.
        while (ended == 0 && rounds++ < 12)
        {
            // The first round counts as a tie, so it picks card 0. After last = 1 it picks 2,
            // which beats the boss's 1.
            int pick = tie ? 0 : (last + 1) % 3;
            // Aims at the card's outline for 40 frames before the left click selects it.
            player.LookAt(game.outlines[pick].transform.position, true);
            Frames(40);
            Host.SetMouseButton(0, true);
            Frames(1);
            Host.SetMouseButton(0, false);
            Assert.Equal(pick, game.playerChoice);
            Assert.True(WeaponJoKenPo.instance.gameOptions[pick].enabled);
            float health = boss.healthCurrent;
            // About five seconds later the round is scored. A win takes exactly one health from
            // the boss and a tie takes none.
            Frames(5 * 60 + 5);
            // A card beats the one before it, wrapping around: 1 beats 0, 2 beats 1 and 0 beats 2.
            bool won = pick == (game.enemyChoice + 1) % 3;
            Assert.True(tie || won);
            Assert.Equal(won ? health - 1 : health, boss.healthCurrent);
            Assert.True(game.enemyOptions[game.enemyChoice].activeSelf);
            // Only after a non-tie round can the next pick be derived from last.
            tie = pick == game.enemyChoice;
            last = pick;
            // Waits out the gap before the next round.
            Frames(3 * 60 + 5);
        }
        // Three wins take the boss from 3 health to 0, fire afterWinningGame once and disable the
        // game.
        Assert.Equal(1, ended);
        Assert.Equal(0f, boss.healthCurrent);
        Assert.False(game.enabled);
    }

    static void Click(int button = 0)
    {
        // The button is held for one frame and then released for one, so the press and the release
        // each get their own frame.
        Host.SetMouseButton(button, true);
        Frames(1);
        Host.SetMouseButton(button, false);
        Frames(1);
    }

    static ChatDT Line(string key, Object target = null, string method = null)
    {
        ChatDT line = new ChatDT { textKey = key, evento = new UnityEvent() };
        // Unity's Object bool check is false for null or destroyed objects, so a line without a
        // target gets an event with no listener.
        if (target)
        {
            line.evento.AddPersistentListener(target, method);
        }
        return line;
    }

    // A battle menu: RPG_BattleWindow over buttons calling the battle's commands.
    static GameObject Menu(RPG_GameCore rpg, params string[] commands)
    {
        GameObject menu = Node("Menu", rpg.transform);
        menu.AddComponent<RPG_BattleWindow>();
        foreach (string command in commands)
        {
            Node(command, menu.transform).AddComponent<Button>().onClick.AddPersistentListener(rpg, command);
        }
        // Menus start hidden; the battle turns them on when a turn needs them.
        menu.SetActive(false);
        return menu;
    }

    // A cutscene waiting for the dash button, then calling target.method.
    static IngameCutscene Cutscene(string name, Object target = null, string method = null)
    {
        IngameCutscene cutscene = Node(name).AddComponent<IngameCutscene>();
        cutscene.showWidebars = false;
        // After its parts have run, the cutscene turns its own object off, which is how the tests
        // tell it has finished.
        cutscene.disableObjectAfterComplete = true;
        cutscene.restartParts = new GameObject[0];
        cutscene.restartables = new Restartables[0];
        GameObject wait = Node("Wait", cutscene.transform);
        // The first part waits for the dash input. In the RPG test a right click, Click(1), passes
        // it.
        wait.AddComponent<CS_WaitInput>().orders = new[] { new CS_InputType { inputType = CS_InputType.OrderInputType.DashButton } };
        CS_Event call = Node("Call", cutscene.transform).AddComponent<CS_Event>();
        call.eventToTrigger = new UnityEvent();
        if (target)
        {
            call.eventToTrigger.AddPersistentListener(target, method);
        }
        cutscene.cutsceneParts = new[] { wait, call.gameObject };
        // Returned inactive, so it only starts when the game turns it on.
        cutscene.gameObject.SetActive(false);
        return cutscene;
    }

    [Fact]
    public void RpgBattleTakesTurnsFromItsMenusUntilTheLollipopEndsIt()
    {
        MainPlayer player = PauseCheatTests.StartRun();
        RPG_GameCore rpg = null;
        GameObject arena = null;
        Host.Build(() =>
        {
            GameObject go = Node("RPG");
            go.AddComponent<Animator>();
            rpg = go.AddComponent<RPG_GameCore>();
            rpg.chatText = Node("Chat", go.transform).AddComponent<Text>();
            rpg.playerHPText = Node("HP", go.transform).AddComponent<Text>();
            rpg.playerMPText = Node("MP", go.transform).AddComponent<Text>();
            rpg.damageText = Node("Damage", go.transform).AddComponent<Text>();
            rpg.skipIcon = Node("Skip", go.transform);
            // One animator serves all three player commands.
            rpg.attackComm = rpg.magicComm = rpg.lolipopComm = Node("PlayerComm", go.transform).AddComponent<Animator>();
            rpg.bossAttackComm = Node("BossComm", go.transform).AddComponent<Animator>();
            rpg.introChat = new[] { Line("RPG_INTRO_1"), Line("RPG_INTRO_2") };
            rpg.attackChat = new[] { Line("RPG_ATTACK_1"), Line("RPG_ATTACK_2", rpg, "AttackFinished") };
            rpg.magicChat = new[] { Line("RPG_MAGIC_1"), Line("RPG_MAGIC_2", rpg, "AttackFinished") };
            // The first boss line calls PlayerTakingDamage, which produces the HP 900 and damage
            // 100 checked later.
            rpg.bossAttackChat = new[] { Line("RPG_BOSS_1", rpg, "PlayerTakingDamage"), Line("RPG_BOSS_2", rpg, "AttackFinished") };
            rpg.turnsChat = new[] { Line("RPG_TURN_1"), Line("RPG_TURN_2") };
            rpg.lollipopChat = new[] { Line("RPG_LOLLIPOP_1"), Line("RPG_LOLLIPOP_2", rpg, "Finish") };
            rpg.finishChat = new[] { Line("RPG_FINISH_1"), Line("RPG_FINISH_2") };
            rpg.afterFinishChat = new[] { Line("RPG_AFTER_1") };
            // Index 0 has no menu. Menu 1 holds attack and magic, and menu 2 holds only the
            // lollipop.
            rpg.battleMenus = new[] { null, Menu(rpg, "CommAttack", "CommMagic"), Menu(rpg, "CommLolipop") };
            rpg.finishCutscene = Cutscene("FinishCutscene");
            // Passing the end cutscene's wait calls BossBattleRealEnd.
            rpg.finishCutsceneEnd = Cutscene("EndCutscene", rpg, "BossBattleRealEnd");
            rpg.objsOnFinish = new[] { Node("OnFinish") };
            rpg.objsOnFinish[0].SetActive(false);
            rpg.disableOnBattleEnd = new[] { arena = Node("Arena") };
        });
        Frames(30);
        Assert.Equal("RPG_INTRO_1", rpg.chatText.text);
        Assert.True(rpg.skipIcon.activeSelf);
        Click();
        Frames(30);
        Assert.Equal("RPG_INTRO_2", rpg.chatText.text);
        Click();
        GameObject menu = rpg.battleMenus[1];
        Assert.True(menu.activeSelf);
        // Clicking the first button here leaves the menu open, and 20 frames later that button is
        // the EventSystem's selection.
        Host.Click(menu.transform.GetChild(0).gameObject);
        Assert.True(menu.activeSelf);
        Frames(20);
        Assert.Equal(menu.transform.GetChild(0).gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        // Each command closes the menu and plays its chat, which a click advances after 30 frames.
        foreach (string command in new[] { "CommAttack", "CommMagic" })
        {
            Assert.True(Host.Click(command));
            Assert.False(menu.activeSelf);
            Frames(30);
            Click();
            Frames(30);
        }
        // After both turns the boss is speaking and has dealt 100 damage, leaving HP at 900.
        Assert.Equal("RPG_BOSS_1", rpg.chatText.text);
        Assert.Equal("900", rpg.playerHPText.text);
        Assert.Equal("100", rpg.damageText.text);
        Click();
        Frames(30);
        Assert.Equal("RPG_TURN_2", rpg.chatText.text);
        // The second turn line comes with the lollipop menu and sets PlayRage.
        Assert.True(rpg.battleMenus[2].activeSelf);
        Assert.True(rpg.GetComponent<Animator>().GetBool("PlayRage"));
        Assert.True(Host.Click("CommLolipop"));
        Frames(30);
        // Advancing the lollipop chat reaches the line that calls Finish, which shows objsOnFinish
        // and the finish cutscene.
        Click();
        Assert.True(rpg.objsOnFinish[0].activeSelf);
        Assert.True(rpg.finishCutscene.gameObject.activeSelf);
        Frames(30);
        // A right click passes the finish cutscene's wait, and the cutscene turns itself off.
        Click(1);
        Assert.False(rpg.finishCutscene.gameObject.activeSelf);
        Frames(30);
        Click();
        Frames(30);
        Click();
        Assert.True(rpg.finishCutsceneEnd.gameObject.activeSelf);
        // 90 frames after the end cutscene appears, the after-finish line is showing. A right
        // click then hides the battle and the arena.
        Frames(90);
        Assert.Equal("RPG_AFTER_1", rpg.chatText.text);
        Click(1);
        Assert.False(rpg.gameObject.activeSelf);
        Assert.False(arena.activeSelf);
    }

    // The TV room: three TVs ahead of the player, each a static and a final screen; the phone turned to its tamagotchi, as the room's cutscene does.
    static TVMinigame Tvs(UnityEngine.Events.UnityAction succeeded)
    {
        HudPhone.instance.ChangePhoneMode(HudPhone.PhoneMode.Tamagotchi);
        TVMinigame game = null;
        Host.Build(() =>
        {
            game = Node("TVs").AddComponent<TVMinigame>();
            game.staticScreens = new GameObject[3];
            game.finalScreens = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                Transform tv = Node("Tv" + i, game.transform).transform;
                // TVs stand at x = -6, 0 and 6, ten units out at height 1.6.
                tv.position = new Vector3(6f * i - 6f, 1.6f, 10f);
                game.staticScreens[i] = Node("Static", tv);
                game.finalScreens[i] = Node("Final", tv);
            }
            game.onMinigameSuccess = new UnityEvent();
            game.onMinigameSuccess.AddListener(succeeded);
        });
        return game;
    }

    /// <summary>
    /// Watched TVs get four seconds to clear. Unwatched ones get six times as long to clear on
    /// their own.
    /// </summary>
    [Theory]
    [InlineData(true, 4 * 60)]
    [InlineData(false, 4 * 6 * 60)]
    public void TvGameClearsEachTvTheViewFindsOrOnItsOwnThenSucceeds(bool look, int frames)
    {
        MainPlayer player = PauseCheatTests.StartRun();
        int succeeded = 0;
        TVMinigame game = Tvs(() => succeeded++);
        Frames(2);
        game.InitGame();
        // InitGame puts the player into offline mode.
        Assert.True(player.offlineMode);
        // Looks at the floor, so no TV is in view unless the loop aims at one.
        player.LookAt(Vector3.down * 10f, true);
        var cleared = new System.Collections.Generic.List<int>();
        // Runs for the budget plus one extra second and stops as soon as success fires.
        for (int f = 0; f < frames + 60 && succeeded == 0; f++)
        {
            // Read before the frame, so the test follows the TV that was showing static at that
            // moment. The value is -1 when none is.
            int shown = System.Array.FindIndex(game.staticScreens, s => s.activeSelf);
            if (look && shown >= 0)
            {
                player.LookAt(game.staticScreens[shown].transform.position, true);
            }
            Frames(1);
            // A static screen that was on before the frame and is off after it counts as cleared,
            // and its final screen must then be on.
            if (shown >= 0 && !game.staticScreens[shown].activeSelf)
            {
                Assert.True(game.finalScreens[shown].activeSelf);
                cleared.Add(shown);
            }
        }
        // Every TV clears exactly once, in any order.
        Assert.Equal(new[] { 0, 1, 2 }, cleared.OrderBy(i => i));
        Assert.Equal(1, succeeded);
        Assert.False(game.enabled);
        // Success leaves the player in the dreamworld.
        Assert.True(player.IsOnDreamworld());
    }

    [Fact]
    public void ArcadeCabinetAdvancesItsScreensByTimeOrIvShotsOnlyWhenFacedThenEndsTheChapter()
    {
        MainPlayer player = PauseCheatTests.StartRun();
        Equip<WeaponIV>(player);
        // Registered with the cutscene system so the arcade's ending can show it.
        GameObject complete = Node("Chapter Complete Screen", InGameHud.instance.cutsceneSys.transform);
        complete.SetActive(false);
        Scene(complete);
        ArcadeGamePlayable game = null;
        Host.Build(() =>
        {
            game = Node("Arcade").AddComponent<ArcadeGamePlayable>();
            game.transform.position = new Vector3(0f, 1.6f, 5f);
            // Rotated half a turn about y, so its front faces along -z.
            game.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            game.gameScreens = new[] { Node("Screen0", game.transform), Node("Screen1", game.transform), Node("Screen2", game.transform) };
            game.white = Node("White", game.transform);
            game.preScreen = Node("PreScreen");
            game.arcadeAmbSound = Node("Amb", game.transform);
            game.explosion = Node("Explosion");
            game.explosion.SetActive(false);
            game.destryableFinale = Node("Finale");
        });
        // Facing away, three seconds pass and the cabinet stays on its first screen.
        player.LookAt(new Vector3(0f, 1.6f, -10f), true);
        Frames(3 * 60);
        Assert.True(game.gameScreens[0].activeSelf);
        Assert.False(game.destryableFinale.activeSelf);
        // Facing the cabinet, a little over two seconds moves it to the second screen.
        player.LookAt(game.transform.position, true);
        Frames(2 * 60 + 5);
        Assert.True(game.gameScreens[1].activeSelf);
        Assert.False(game.gameScreens[0].activeSelf);
        // A left click fires the IV. A shot while facing the cabinet jumps straight to the third
        // screen and shows the destroyable finale.
        Click();
        Assert.True(game.gameScreens[2].activeSelf);
        Assert.True(game.destryableFinale.activeSelf);
        // The third screen does not move on with time.
        Frames(3 * 60);
        Assert.True(game.gameScreens[2].activeSelf);
        // Destroying the finale sets off the explosion and hides the cabinet within 2 frames. The
        // chapter complete screen follows about a second later.
        Object.Destroy(game.destryableFinale);
        Frames(2);
        Assert.True(game.explosion.activeSelf);
        Assert.False(game.gameObject.activeSelf);
        Assert.False(complete.activeSelf);
        Frames(60);
        Assert.True(complete.activeSelf);
    }

    [Fact]
    public void VrGameOffersEachChallengeOnceAndSendsTheElevatorToItsStartThenToTheLast()
    {
        MainPlayer player = PauseCheatTests.StartRun();
        // The stage's end-level elevator, which each pick moves to a challenge's start.
        ElevatorBox elevator = System.Array.Find(Object.FindObjectsOfType<ElevatorBox>(), e => e.isEndLevel);
        VR_3Game game = null;
        VRGame_TimeToChoose picker = null;
        Host.Build(() =>
        {
            picker = Node("VRGame Options", InGameHud.instance.cutsceneSys.transform).AddComponent<VRGame_TimeToChoose>();
            picker.cognitiveOptions = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                picker.cognitiveOptions[i] = Node("Option" + i, picker.transform);
                // Each option calls ClickedButton with its own object.
                picker.cognitiveOptions[i].AddComponent<Button>().onClick.AddPersistentListener(picker, "ClickedButton", picker.cognitiveOptions[i]);
            }
            picker.gameObject.SetActive(false);
            Scene(picker.gameObject);
            game = Node("VR3Game").AddComponent<VR_3Game>();
            game.stagesElevatorStartRefs = new Transform[4];
            game.stagesBoot = new IngameCutscene[3];
            for (int i = 0; i < 4; i++)
            {
                game.stagesElevatorStartRefs[i] = Node("Start" + i).transform;
                // Starts sit at x = 100, 200, 300 and 400. The fourth is where the elevator goes
                // once no challenges remain.
                game.stagesElevatorStartRefs[i].position = new Vector3(100f * i + 100f, 0f, 0f);
                if (i < 3)
                {
                    game.stagesBoot[i] = Cutscene("Boot" + i);
                }
            }
        });
        Frames(2);
        game.SetSelectedElevator(elevator);
        var played = new System.Collections.Generic.List<int>();
        foreach (int choice in new[] { 1, 0, 2 })
        {
            // Each pick clears isEndLevel, so it is set again before the picker is shown.
            elevator.isEndLevel = true;
            game.ShowRemainingChallengesScreen();
            Assert.True(picker.gameObject.activeSelf);
            // Options already played are hidden and the rest are shown.
            Assert.All(new[] { 0, 1, 2 }, i => Assert.Equal(!played.Contains(i), picker.cognitiveOptions[i].activeSelf));
            Frames(2);
            // The player's offset from the elevator, taken before the move. The player must travel
            // with the elevator and keep this offset to within 0.01.
            Vector3 offset = player.transform.position - elevator.transform.position;
            Assert.True(Host.Click(picker.cognitiveOptions[choice]));
            Assert.False(picker.gameObject.activeSelf);
            // remainingChallenges is static on VR_3Game, so its contents carry over from one round
            // to the next.
            Assert.DoesNotContain(choice, VR_3Game.remainingChallenges);
            Assert.True(game.stagesBoot[choice].gameObject.activeSelf);
            Assert.False(elevator.isEndLevel);
            Assert.Equal(game.stagesElevatorStartRefs[choice].position, elevator.transform.position);
            Assert.True(Vector3.Distance(elevator.transform.position + offset, player.transform.position) < 0.01f);
            played.Add(choice);
            Frames(2);
        }
        // With all three played, the picker stays hidden and the elevator goes to the fourth
        // start.
        game.ShowRemainingChallengesScreen();
        Assert.False(picker.gameObject.activeSelf);
        Assert.True(game.stagesBoot[0].gameObject.activeSelf);
        Assert.Equal(game.stagesElevatorStartRefs[3].position, elevator.transform.position);
    }
}
