// The boss floor (STAGE2) and the chapter's end: the zombie boss with its finish spot, the stage's end cutscene
// whose CS_Helper order completes the chapter, and the HUD's kill cam and chapter-complete screen.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Where the boss waits: ahead and to the right of the player's start, so it is aimed at by looking.
    public static readonly Vector3 BossPosition = new Vector3(6f, 0f, 8f);
    // Its health: two of the pistol's clips.
    public const float BossHealth = 10f;

    // Lengths of the kill cam, the chapter stats and the boss bar's break animations; their animation events call
    // KillBossCam.CloseScreen, ScreenChapterComplete.ChapterCompleteStatsDisplayed and BossLifeBar.DBB.
    public const float KillCamSeconds = 2f;
    public const float ChapterStatsSeconds = 2f;
    public const float BossBarBreakSeconds = 1f;

    static readonly System.Collections.Generic.Dictionary<GameObject, float> animationStarts = new System.Collections.Generic.Dictionary<GameObject, float>();
    static readonly System.Collections.Generic.Dictionary<Animator, float> triggeredStarts = new System.Collections.Generic.Dictionary<Animator, float>();

    static void BuildBossStage()
    {
        BuildStage(false);
        CharacterZombieBoss boss = BuildZombieBoss(BossPosition, BossHealth);
        boss.transform.LookAt(Vector3.zero);
        // The fight starts as the player steps out of the elevator into the room.
        GameObject room = Node(null, "BossRoomTrigger");
        room.transform.position = new Vector3(0f, 1f, 3f);
        BoxCollider area = room.AddComponent<BoxCollider>();
        area.isTrigger = true;
        area.size = new Vector3(40f, 4f, 1f);
        StageTrigger trigger = room.AddComponent<StageTrigger>();
        trigger.eventOnTriggerEnter = new UnityEngine.Events.UnityEvent();
        trigger.eventOnTriggerEnter.AddPersistentListener(boss.GetComponent<EnemyController>(), "SetMainPlayerAsTarget");
        GameObject end = Node(null, "BossEndCutscene");
        end.SetActive(false);
        CS_Helper wait = Part<CS_Helper>(end.transform, "KillCamWait");
        wait.orders = new[] { new CS_Order { orderType = CS_Order.OrderType.waitTime, code = KillCamSeconds + 1f } };
        CS_Helper complete = Part<CS_Helper>(end.transform, "ChapterComplete");
        complete.orders = new[] { new CS_Order { orderType = CS_Order.OrderType.chapterComplete } };
        IngameCutscene cutscene = end.AddComponent<IngameCutscene>();
        cutscene.cutsceneParts = new[] { wait.gameObject, complete.gameObject };
        cutscene.restartParts = new GameObject[0];
        cutscene.restartables = new Restartables[0];
        cutscene.autostart = cutscene.disableObjectAfterComplete = true;
        boss.onBossFinalKick.AddPersistentListener(end, "SetActive", true);
    }

    // An armed character as its prefab holds it: a character controller (or a rigidbody for the fliers), a
    // billboard with its sprite and animator.
    public static T BossCharacter<T>(string name, Vector3 position, bool rigid = false) where T : CharacterArmedShooter
    {
        GameObject go = new GameObject(name);
        go.layer = LayerEnemy;
        go.transform.position = position;
        if (rigid)
        {
            go.AddComponent<Rigidbody>();
            go.AddComponent<CapsuleCollider>();
        }
        else
        {
            go.AddComponent<CharacterController>();
        }
        T c = go.AddComponent<T>();
        GameObject billboard = Node(go.transform, "Billboard");
        billboard.AddComponent<SpriteRenderer>();
        billboard.AddComponent<Animator>();
        c.billboardRef = billboard.transform;
        c.animator = billboard.AddComponent<AnimatorHelper>();
        c.animator.charBasic = c;
        return c;
    }

    // A boss: killed by the fatality only, with the finish timer panel.
    public static T Boss<T>(string name, float health, Vector3 position, bool rigid = false) where T : CharacterBossBase
    {
        T boss = BossCharacter<T>(name, position, rigid);
        boss.isBoss = boss.killedByFatalityOnly = true;
        boss.oneShotKillIfJumping = false;
        boss.healthCurrent = health;
        boss.timerText = Part<Text>(Node(boss.transform, "TimerPanel").transform, "Timer");
        return boss;
    }

    // The zombie boss: its controller with the attack light, and the spot it jumps to for its finish.
    public static CharacterZombieBoss BuildZombieBoss(Vector3 position, float health)
    {
        CharacterZombieBoss boss = Boss<CharacterZombieBoss>("ZombieBoss", health, position);
        boss.finishHimCenterpos = Node(null, "FinishSpot").transform;
        boss.finishHimCenterpos.position = position + new Vector3(4f, 0f, 0f);
        boss.isKickableBySlide = true;
        boss.pickupToEquipOnFinishHim = Pickup.PickupType.SpecialKatana;
        boss.gameObject.AddComponent<EnemyControllerZombieBoss>().attackLight = boss.gameObject.AddComponent<Light>();
        return boss;
    }

    // The HUD's cutscenes the boss floor reaches: the kill cam and the chapter-complete screen.
    static GameObject[] BuildBossCutscenes(Transform parent)
    {
        KillBossCam cam = Part<KillBossCam>(Node(parent, "KILL BOSS CAM"));
        return new[] { cam.gameObject, BuildChapterComplete(parent).gameObject };
    }

    // The chapter-complete screen as the editor saves it: stats with their rank, medals and chapter leaderboard.
    public static ScreenChapterComplete BuildChapterComplete(Transform parent)
    {
        GameObject go = Node(parent, "Chapter Complete Screen");
        go.AddComponent<Animator>();
        go.AddComponent<CanvasGroup>();
        ScreenChapterComplete screen = go.AddComponent<ScreenChapterComplete>();
        Transform t = go.transform;
        screen.permanentUpgradeWindow = Node(t, "Perks");
        screen.permsWindow = Part<PermanentModifiersWindow>(t, "PermsWindow");
        screen.permsWindow.modifierButtons = new ModifierButton[0];
        screen.permsWindow.mainAnimator = screen.permsWindow.gameObject.AddComponent<Animator>();
        screen.permsWindow.filmAnimator = Part<Animator>(t, "Film");
        screen.permsWindow.screenshotWindow = Node(t, "Screenshot");
        screen.ctotalTime = Part<ChapterTotalTime>(t, "TotalTime");
        screen.ctotalTime.ts = new[] { Part<Text>(t, "TotalTimeText") };
        screen.ctotalTime.tspro = new TextMeshProUGUI[0];
        screen.bgMusic = Node(t, "Music");
        screen.statsOkButton = Node(t, "StatsOk");
        screen.statsOkButton.AddComponent<Button>().onClick.AddPersistentListener(screen, "ClickedStatsCheck");
        screen.prizeWindowSniper = Node(t, "PrizeSniper", false);
        screen.prizeWindowGold = Node(t, "PrizeGold", false);
        screen.prizeWindowPlatinum = Node(t, "PrizePlatinum", false);
        screen.demoEndPopups = new GameObject[0];

        ScreenStats stats = screen.screenStats = Part<ScreenStats>(t, "Stats");
        stats.screenChapterComplete = screen;
        stats.titleText = Part<TextMeshProUGUI>(stats.transform, "Title");
        stats.textNumRetries = Part<TextMeshProUGUI>(stats.transform, "Retries");
        stats.textRankLetters = new[] { Part<TextMeshProUGUI>(stats.transform, "Rank") };
        stats.rankPiecesToColor = new MaskableGraphic[0];
        stats.ranks = new GameObject[0];
        stats.rankData = new[] { new RankData { minVal = 90, rankLetter = "S" }, new RankData { minVal = 50, rankLetter = "B" }, new RankData { minVal = 0, rankLetter = "D" } };
        stats.fields = new[] { ScoreSystem.ScoreType.KillsAll, ScoreSystem.ScoreType.Headshot }.Select(type => new DeathStatText
        {
            scoreType = type,
            textfield = Part<TextMeshProUGUI>(stats.transform, type.ToString()),
            numTextfield = Part<TextMeshProUGUI>(stats.transform, type + "Num"),
        }).ToArray();
        Transform medals = Node(stats.transform, "Medals").transform;
        stats.medalObjects = new[] { "Platinum", "Gold", "Silver", "Bronze" }.Select(m => Node(medals, m)).ToArray();
        stats.medalTimeStamps = stats.medalObjects.Select(m => Part<Text>(m.transform, "Time")).ToArray();
        // Medal limits in minutes, per chapter.
        stats.stagesMedalTime = new[] { new StageTimeData { secsPlatinum = 2, secsGold = 3, secsSilver = 4, secsBronze = 5 }, new StageTimeData { secsPlatinum = 2, secsGold = 3, secsSilver = 4, secsBronze = 5 } };
        LeaderboardsWindowV2 board = stats.leaderboards = Part<LeaderboardsWindowV2>(stats.transform, "ChapterLeaderboards");
        board.strictMode = true;
        board.rows = LeaderboardRows(board.transform, 9);
        board.buttonMarks = board.mainButtons = board.navButtons = new GameObject[0];
        return screen;
    }

    // The Oh My Goshi screen the chapter's end loads from Resources: the pet, the mascot and its balloons, and one
    // chat a chapter whose end hands back to the perks window.
    static GameObject BuildOhMyGoshiChapterComplete()
    {
        TamagochanAnimControl game = Part<TamagochanAnimControl>(new GameObject("OhMyGoshi ChapterComplete"));
        game.isStandalone = false;
        MascotSys mascot = Mascot(game.mrDopamine.gameObject);
        game.chatsForChapters = new[] { Chat("OMG_CHAPTER_1", mascot, game, "ChapterChatCompleted", game.transform), Chat("OMG_CHAPTER_2", mascot, game, "ChapterChatCompleted", game.transform) };
        return game.gameObject;
    }

    // The mascot as the screens hold it: Mr. Cortex without expressions.
    public static MascotSys Mascot(GameObject go)
    {
        MascotSys mascot = go.AddComponent<MascotSys>();
        mascot.expressions = new Animator[0];
        mascot.mutePcShortcut = new GameObject[0];
        mascot.mascotType = MascotSys.MascotType.MrCortex;
        return mascot;
    }

    // A chat whose key has no lines: it ends as soon as it is shown, calls target.method and hides itself.
    public static ChatSystem Chat(string name, MascotSys mascot, Object target, string method, Transform parent = null)
    {
        ChatSystem chat = Part<ChatSystem>(parent, name);
        chat.mascotSys = mascot;
        chat.chatEventCalls = new ChatEventCall[0];
        chat.whenChatFinishes = new UnityEngine.Events.UnityEvent();
        chat.whenChatFinishes.AddPersistentListener(target, method);
        chat.whenChatFinishes.AddPersistentListener(chat.gameObject, "SetActive", false);
        chat.gameObject.SetActive(false);
        return chat;
    }

    // The animation events of the kill cam, the chapter stats, the endless results and the boss bar's break, once each has played its length.
    static void HudAnimationFrame()
    {
        if (!InGameHud.instance)
        {
            return;
        }
        BossLifeBar bar = InGameHud.instance.bossLifeBar;
        if (TriggeredAnimationEnded(bar.GetComponent<Animator>(), "onBreak", BossBarBreakSeconds))
        {
            bar.DBB();
        }
        GameObject cam = InGameHud.instance.cutsceneSys.GetCutsceneOnly("KILL BOSS CAM");
        if (AnimationEnded(cam, KillCamSeconds))
        {
            cam.GetComponent<KillBossCam>().CloseScreen();
        }
        GameObject screen = InGameHud.instance.cutsceneSys.GetCutsceneOnly("Chapter Complete Screen");
        if (AnimationEnded(screen, ChapterStatsSeconds))
        {
            screen.GetComponent<ScreenChapterComplete>().ChapterCompleteStatsDisplayed();
        }
        GameObject results = InGameHud.instance.streamerScreen.retryButtonEndlessVer;
        if (AnimationEnded(results, EndlessResultsSeconds))
        {
            results.GetComponentInChildren<EndlessResultsScreen>(true).AnimationFinished();
        }
    }

    // An animation that a trigger starts (the trigger is taken as it starts), once it has played its length.
    static bool TriggeredAnimationEnded(Animator animator, string trigger, float seconds)
    {
        float start;
        if (!animator)
        {
            return false;
        }
        if (animator.GetBool(trigger))
        {
            animator.ResetTrigger(trigger);
            triggeredStarts[animator] = Time.time;
        }
        if (!triggeredStarts.TryGetValue(animator, out start) || Time.time - start < seconds)
        {
            return false;
        }
        triggeredStarts.Remove(animator);
        return true;
    }

    static bool AnimationEnded(GameObject go, float seconds)
    {
        float start;
        if (!go || !go.activeInHierarchy)
        {
            animationStarts.Remove(go);
            return false;
        }
        if (!animationStarts.TryGetValue(go, out start))
        {
            animationStarts[go] = start = Time.time;
        }
        if (Time.time - start < seconds)
        {
            return false;
        }
        animationStarts[go] = float.PositiveInfinity;
        return true;
    }
}
