// The loading, HUD and stage scenes, built in code as the editor would have saved them: the HUD's
// objects, a stage with its GameLevel, floor, player and elevators.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void RegisterStage()
    {
        Host.RegisterScene(Blank, () => new GameObject("Blank"));
        Host.RegisterScene(Hud, () => BuildHud());
        Host.RegisterScene(Stage1, () => { BuildStage(); BuildDebugWalker(new Vector3(18f, 1f, -14f)); });
        Host.RegisterScene(Stage2, BuildBossStage);
        Host.RegisterPrefab("cuts/OhMyGoshi ChapterComplete", BuildOhMyGoshiChapterComplete);
        Host.RegisterScene(Stage3, BuildRegularStage);
        Host.RegisterScene(Stage4, BuildRegularStage);
    }

    // Sets a component's serialized fields as the editor saves them: arrays, lists and strings empty,
    // engine objects (game objects, images, texts, animators...) as children named after the field,
    // and the game's own components named in parts likewise, wired in turn.
    static T Wire<T>(T c, params string[] parts) where T : Component
    {
        // Walks from the component's own type up through its base classes and stops before
        // MonoBehaviour or Component. Reading each level with DeclaredOnly picks up private
        // serialized fields of base classes once each.
        for (Type type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type ft = f.FieldType;
                // Only public or [SerializeField] fields are filled, and only while they read
                // null. A field the caller assigned before wiring is kept, such as
                // player.cameraControl or camera.mainCamera. Value-type fields always box to
                // non-null, so they are never touched.
                if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null)
                {
                    continue;
                }
                object value = null;
                if (ft.IsArray)
                {
                    value = Array.CreateInstance(ft.GetElementType(), 0);
                }
                else if (ft == typeof(string))
                {
                    value = "";
                }
                else if (typeof(IList).IsAssignableFrom(ft))
                {
                    // Creates an empty instance of the field's own list type, for example
                    // List<GameObject>.
                    value = Activator.CreateInstance(ft);
                }
                else if (ft == typeof(GameObject))
                {
                    // A GameObject field gets a child named after the field, directly under the
                    // component's object.
                    value = Node(c.transform, f.Name);
                }
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && (ft.Assembly == typeof(GameObject).Assembly || Array.IndexOf(parts, f.Name) >= 0))
                {
                    // Inside a panel of its own, as the code often shows or hides a part through its parent.
                    GameObject go = Node(Node(c.transform, f.Name + "Panel").transform, f.Name);
                    // A Transform can't be added as a component, so the child's own transform is
                    // used. Otherwise a component already on the child is reused, or one is added.
                    Component part = ft == typeof(Transform) ? go.transform : go.GetComponent(ft) ?? go.AddComponent(ft);
                    // Game components are wired recursively with the same parts list. A name in
                    // parts therefore also matches fields of that name at any nested depth. Engine
                    // components such as Image are left as added.
                    value = part is MonoBehaviour ? Wire(part, parts) : part;
                }
                // Types that match no case stay null. These include game components not named in
                // parts, abstract types and other classes.
                if (value != null)
                {
                    f.SetValue(c, value);
                }
            }
        }
        return c;
    }

    static T Part<T>(GameObject go, params string[] parts) where T : Component
    {
        // Adds T to the given object and returns it wired. The names in parts decide which of its
        // game-component fields become wired children.
        return Wire(go.AddComponent<T>(), parts);
    }

    // The HUD canvas: InGameHud with the overlays and windows its code reaches, and the streamer screen.
    public static InGameHud BuildHud(Transform parent = null)
    {
        // The HUD is assigned inside the callback and read after Build returns. It stays null
        // unless the callback has run by then.
        InGameHud hud = null;
        Host.Build(() =>
        {
            GameObject go = Node(parent, "HUD");
            Part<InstructionTexts>(Node(go.transform, "InstructionTexts"));
            LayerData layers = Part<LayerData>(Node(go.transform, "LayerData"));
            // The chained assignment gives defaultMask, layerFloor and flyActorGround the same
            // solid mask.
            layers.defaultMask = layers.layerFloor = layers.flyActorGround = SolidMask;
            layers.playerBulletLayer = PlayerBulletMask;
            layers.enemyBulletLayer = EnemyBulletMask;
            // Single-layer masks put layer n at bit 1 << n.
            layers.enemy = 1 << LayerEnemy;
            layers.playerHazard = 1 << LayerHazard;
            // Shift binds tighter than |, so this is the solid mask with the player's layer bit
            // added.
            layers.enemyViewMask = layers.playerHitableLayer = SolidMask | 1 << LayerPlayer;
            // Each name listed becomes a panel and child carrying its component, wired in turn.
            // Game-component fields not listed stay null.
            hud = Part<InGameHud>(go, "hintsManager", "leaderboardsWindow", "mainLoading", "bossLifeBar", "newWeaponIndicator", "cutsceneSys",
                "fadeControl", "ingameSubtitles", "itemPickupHud", "gpsPinpoint", "finalCountdown", "perksHud", "cutsceneSkipper", "damageIndicator", "streamerScreen",
                "mascotSys");
            // Wire only adds the field's own type, so the animator and rect transform these
            // objects need are added here.
            hud.bossLifeBar.gameObject.AddComponent<Animator>();
            hud.gpsPinpoint.gameObject.AddComponent<RectTransform>();
            hud.comboColors = new[] { Color.white, Color.red };
            Node(hud.newWeaponIndicator.weaponCover, "Level").AddComponent<Text>();
            BuildVoices(Part<JackVoiceHelper>(Node(go.transform, "JackVoice")));
            ScoreSystem score = Part<ScoreSystem>(Node(go.transform, "ScoreSystem"));
            // One ScoreData per ScoreType, in the enum's declared order.
            score.scoreData = Array.ConvertAll((ScoreSystem.ScoreType[])Enum.GetValues(typeof(ScoreSystem.ScoreType)), t => new ScoreData { scoreType = t });
            // These builders read fields wired above, such as streamerScreen, leaderboardsWindow
            // and cutsceneSkipper. They must run after the Part<InGameHud> call.
            BuildHudParts(hud);
            BuildEndlessResults(hud);
            BuildShop(hud);
            // retryButton is a plain child object from Wire, so the Button is added before its
            // listener is wired by method name.
            Button retry = hud.streamerScreen.retryButton.AddComponent<Button>();
            retry.onClick.AddPersistentListener(hud.streamerScreen, "ClickedRestartOnGameover");
            hud.hintsManager.continueButton.AddComponent<Button>().onClick.AddPersistentListener(hud.hintsManager, "ContinueButtonPressed");
        });
        return hud;
    }

    // Lengths of the streamer screen's enter and exit animations; their animation events call
    // IntroAnimationComplete (which only acts on the game over, so it is sent once the game over sign shows) and ExitAnimationCompleted.
    public const float StreamerEnterSeconds = 1f;
    public const float StreamerExitSeconds = 0.25f;

    /// <summary>
    /// Shared across frames: the screen whose animation is timed, whether it is the exit, and when
    /// the animation began.
    /// </summary>
    static StreamerScreen streamerAnimating;
    static bool streamerExiting;
    static float streamerAnimationStart;

    static void StreamerFrame()
    {
        // Each frame, a set trigger is consumed and its timer started. ShowEnter is only taken
        // once the game-over sign is active. Until then it stays set and is checked again on the
        // next frame.
        StreamerScreen screen = StreamerScreen.instance;
        foreach (string trigger in new[] { "ShowEnter", "ShowExit" })
        {
            // If both triggers are set in one frame, ShowExit is handled last and its timing wins.
            if (screen && screen.screenAnimator && screen.screenAnimator.GetBool(trigger) && (trigger == "ShowExit" || InGameHud.instance.gameoverSign.activeSelf))
            {
                // Resetting the trigger consumes it, so the timer starts once per trigger.
                screen.screenAnimator.ResetTrigger(trigger);
                streamerAnimating = screen;
                streamerExiting = trigger == "ShowExit";
                streamerAnimationStart = Time.time;
            }
        }
        // Fires only while the timed screen is still the current instance. For example, an exit
        // started at 10.0 fires on the first frame at 10.25 or later.
        if (streamerAnimating && streamerAnimating == screen && Time.time - streamerAnimationStart >= (streamerExiting ? StreamerExitSeconds : StreamerEnterSeconds))
        {
            // Cleared before the callback, so each timed animation completes once.
            streamerAnimating = null;
            if (streamerExiting)
            {
                screen.ExitAnimationCompleted();
            }
            else
            {
                screen.IntroAnimationComplete();
            }
        }
    }

    // The player as a stage holds it: MainPlayer with its controls, input, camera and phone.
    public static MainPlayer BuildPlayer(Vector3 position)
    {
        // Built inside Host.Build like the HUD; the player is read after the callback.
        MainPlayer player = null;
        Host.Build(() =>
        {
            // The standing capsule as PlayerControl's uncrouch sets it (height 2, centre 0): the origin is 1 above the feet.
            GameObject go = new GameObject("MainPlayer");
            go.layer = LayerPlayer;
            go.transform.position = position + Vector3.up;
            CharacterController cc = go.AddComponent<CharacterController>();
            cc.height = 2f;
            cc.radius = 0.5f;
            player = go.AddComponent<MainPlayer>();
            player.isKilleable = true;
            // The camera is assigned before Wire(player), so wiring keeps it instead of making a
            // child.
            player.cameraControl = BuildCamera(go.transform);
            // With no parts, only engine components and GameObject fields get children here.
            Wire(player);
            player.fatalityAnimator.gameObject.AddComponent<FatalityAnimatorHelper>().fatalityCharData = new FatalityCharData[0];
            PlayerControl control = go.AddComponent<PlayerControl>();
            // Both are set before Wire(control), so they keep pointing at the camera rather than
            // new children.
            control.playerCameraControl = player.cameraControl;
            control.playerView = player.cameraControl.transform;
            Wire(control);
            WeaponsHandler weapons = go.AddComponent<WeaponsHandler>();
            weapons.weaponsParent = player.cameraControl.handWeapon;
            weapons.weaponsData = new WeaponData[13];
            for (int i = 0; i < weapons.weaponsData.Length; i++)
            {
                // The first ShopWeapons.Length slots take the shop weapons in order. Every later
                // slot of the 13 falls back to the player's pistol.
                weapons.weaponsData[i] = new WeaponData { weaponsDt = new[] { new WeaponDataHandler { resourcesName = i < ShopWeapons.Length ? ShopWeapons[i] : PlayerPistol } } };
            }
            Part<PlayerDataHelper>(go);
            Part<PickupData>(go).fatalityData = new[] { new FatalityDataEntry { pickupType = Pickup.PickupType.SpecialKatana, isFatality = true, AnimatorEntry = "Katana" } };
            EventPaths(Part<PlayerSoundHelper>(go), "event:/SFX/Player/");
        });
        return player;
    }

    // The player's camera: the look and FOV control, its FMOD listener, screen filters and the phone in hand.
    static PlayerCameraControl BuildCamera(Transform player)
    {
        GameObject go = Node(player, "PlayerCamera");
        // The player's origin sits 1 above the feet, so the eye is 1.6 above the floor.
        go.transform.localPosition = new Vector3(0f, 0.6f, 0f);
        // The MainCamera tag lets Camera.main find this camera.
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        go.AddComponent<FMODUnity.StudioListener>();
        foreach (Type filter in new[] { typeof(CameraFilterPack_Real_VHS), typeof(CameraFilterPack_FX_Drunk), typeof(CameraFilterPack_Blur_Focus),
            typeof(CameraFilterPack_Colors_Adjust_PreFilters), typeof(CameraFilterPack_Vision_SniperScore), typeof(CameraFilterPack_Drawing_Manga),
            typeof(CameraFilterPack_Color_BrightContrastSaturation), typeof(CameraFilterPack_TV_BrokenGlass), typeof(CameraFilterPack_Color_GrayScale),
            typeof(CameraFilterPack_Glow_Glow_Color) })
        {
            go.AddComponent(filter);
        }
        Part<PlayerFiltersManager>(go);
        DashLinesManager dashLines = Part<DashLinesManager>(Node(go.transform, "DashLines"));
        dashLines.gameObject.AddComponent<SpriteRenderer>();
        dashLines.dashFrames = new[] { Sprite.Create(null, new Rect(), Vector2.zero, 100f), Sprite.Create(null, new Rect(), Vector2.zero, 100f) };
        PlayerCameraControl camera = go.AddComponent<PlayerCameraControl>();
        // Set before Wire so the camera on this object is kept rather than replaced by a child.
        camera.mainCamera = go.GetComponent<Camera>();
        Wire(camera, "hudCrosshair", "screenblinkcontrol", "screenBlinkerControl", "shieldHealthbar");
        camera.shieldHealthbar.gameObject.AddComponent<Animator>();
        camera.screenblinkcontrol.gameObject.AddComponent<CanvasGroup>();
        camera.screenBlinkerControl.gameObject.AddComponent<CanvasGroup>();
        // A single default crosshair. BuildPhoneParts reads index 0 and appends the option
        // crosshairs, so this must come first.
        camera.hudCrosshair.crosshairs = new[] { Node(camera.hudCrosshair.transform, "Crosshair") };
        HudPhone phone = Part<HudPhone>(camera.handPhone.gameObject, "mascotSys", "hudCardShow", "phoneFlashlight");
        phone.gameObject.AddComponent<Animator>();
        phone.offlineMode.AddComponent<Image>();
        // Eight face sets share one blank sprite. Each animation gets two frames of it.
        phone.faceSet = new SpriteFaceSet[8];
        for (int i = 0; i < phone.faceSet.Length; i++)
        {
            Sprite face = Sprite.Create(null, new Rect(), Vector2.zero, 100f);
            Sprite[] frames = { face, face };
            phone.faceSet[i] = new SpriteFaceSet { iddleAni = frames, sodaAni = frames, whiskyAni = frames, beerAni = frames, hurtFront = face, hurtLeft = face, hurtRight = face, happyFace = face, angerFace = face };
        }
        // BuildPhoneParts finds the camera through GetComponentInParent, which works because the
        // PlayerCameraControl was added above.
        BuildPhoneParts(phone);
        // MainPlayer was added before BuildCamera is called, so GetComponent finds it on the
        // player's object.
        player.GetComponent<MainPlayer>().hudPhone = phone;
        return camera;
    }

    static void BuildStage(bool endElevator = true)
    {
        new GameObject("GameLevel").AddComponent<GameLevel>();
        MusicPlayer music = new GameObject("Music").AddComponent<MusicPlayer>();
        // Thirteen tracks, with event paths event:/Music/Track0 through Track12.
        music.musicTracks = new MusicHelper[13];
        for (int i = 0; i < music.musicTracks.Length; i++)
        {
            music.musicTracks[i] = Node(music.transform, "Track" + i).AddComponent<MusicHelper>();
            music.musicTracks[i].eventName.Path = "event:/Music/Track" + i;
        }
        GameObject floor = new GameObject("Floor");
        // A 40 by 1 by 40 box centred at y −0.5 puts its top surface at y 0, where the player and
        // elevators stand.
        floor.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
        floor.transform.position = new Vector3(0f, -0.5f, 0f);
        // The start elevator at the origin always exists. The end elevator is added only when
        // endElevator is true.
        BuildElevator(Vector3.zero, false);
        if (endElevator)
        {
            BuildElevator(ElevatorPosition, true);
        }
        BuildCombatPools();
        // The player starts at the origin, inside the start elevator's trigger.
        BuildPlayer(Vector3.zero);
    }

    // A regular floor: the stage with a fight to the left of the path to the end elevator (a stack of
    // crates, a door, then an enemy, each out of the others' and the path's reach) and props beside it.
    static void BuildRegularStage()
    {
        BuildStage();
        // Two crates, their centres at 0.5 and 1.5, form the stack.
        BuildBreakable(new Vector3(-5f, 0.5f, 4f));
        BuildBreakable(new Vector3(-5f, 1.5f, 4f));
        BuildDoor(new Vector3(-9f, 1.5f, 3f));
        BuildEnemySpot(EnemyPositionTool.EnemyType.Enemy_WhiteSuit, new Vector3(-16f, 1f, 12f));
        // To the right: a soda, a shock floor, and a force field shut until its two enemies die; a barrel by the fight.
        BuildDrink(new Vector3(3f, 1f, 3f));
        BuildShockFloor(new Vector3(8f, 0.25f, 10f));
        // BuildEnemySpot returns the spots handed to the force field, tying its opening to those
        // two enemies.
        BuildForceField(new Vector3(14f, 2f, 8f), BuildEnemySpot(EnemyPositionTool.EnemyType.Enemy_WhiteSuit, new Vector3(19f, 1f, 0f)),
            BuildEnemySpot(EnemyPositionTool.EnemyType.Enemy_WhiteSuit, new Vector3(19f, 1f, 16f)));
        BuildBarrel(new Vector3(-12f, 0.75f, 10f));
    }

    // Where a stage's end-level elevator stands: straight ahead of the player's start.
    public static readonly Vector3 ElevatorPosition = new Vector3(0f, 0f, 16f);

    // An elevator: a trigger box, its stop point, the floor panel and two door pairs (0 the exit's, 1 the arrival's).
    static ElevatorBox BuildElevator(Vector3 position, bool isEndLevel)
    {
        GameObject go = new GameObject(isEndLevel ? "EndLevelElevator" : "Elevator");
        go.transform.position = position;
        BoxCollider trigger = go.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        // A 2 by 4 by 2 trigger centred on the elevator's position.
        trigger.size = new Vector3(2f, 4f, 2f);
        ElevatorBox box = go.AddComponent<ElevatorBox>();
        box.isEndLevel = isEndLevel;
        box.playerStopPointRef = Node(go.transform, "PlayerStopPoint").transform;
        box.screenSprite = Node(go.transform, "Screen").AddComponent<SpriteRenderer>();
        // Five empty sprite slots for the counting screen.
        box.countingScreenSprites = new Sprite[5];
        box.floorIndicators = new[] { Node(go.transform, "FloorIndicator").AddComponent<TextMesh>() };
        // Door pairs 1.5 either side of the centre along z, with index 0 at −1.5.
        box.doorSystems = new[] { BuildDoors(go.transform, -1.5f), BuildDoors(go.transform, 1.5f) };
        return box;
    }

    static ElevatorDoorSystem BuildDoors(Transform box, float z)
    {
        ElevatorDoorSystem doors = Node(box, "Doors").AddComponent<ElevatorDoorSystem>();
        doors.transform.localPosition = new Vector3(0f, 0f, z);
        doors.doors = new Transform[2];
        doors.doorsOpenRef = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            // Door 0 takes the negative side and door 1 the positive one. Closed at ±0.5 and open
            // at ±1.5, each door slides 1 outward.
            float side = i == 0 ? -1f : 1f;
            doors.doors[i] = Node(doors.transform, "Door" + i).transform;
            doors.doors[i].localPosition = new Vector3(0.5f * side, 0f, 0f);
            doors.doorsOpenRef[i] = Node(doors.transform, "DoorOpen" + i).transform;
            doors.doorsOpenRef[i].localPosition = new Vector3(1.5f * side, 0f, 0f);
        }
        return doors;
    }
}
