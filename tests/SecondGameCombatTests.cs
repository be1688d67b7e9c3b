/*
 * Exercises the second game's player attacks in built scenes. BuildPlayer assembles a player at x
 * 10 with throw, ranged, melee and kick children, all wired to the player transform and to shared
 * HUD and sprite objects. Each test then adds weapons or targets in Host.Build, hands a weapon to
 * the controller with WeaponSwitch, and simulates mouse buttons with Click. It reads the outcome
 * from magazine counts, HUD text, animator parameters and target health. The combo, destructible,
 * HUD and looping-sprite tests build their own small scenes and skip BuildPlayer.
 */
using _000_Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The second game's combat: mouse buttons fire and swing, hits push and take health, reload, combos, health and its reactions, the HUD.
public class SecondGameCombatTests : World
{
    /// <summary>
    /// Layer 14 is shared by the targets, the bullet collider's mask and the melee and kick attack
    /// layers, all built as 1 &lt;&lt; 14, so a target placed on any other layer falls outside
    /// every one of these masks.
    /// </summary>
    const int CrateLayer = 14;
    /// <summary>
    /// Assigned inside BuildPlayer's build callback and read by the tests afterwards; tests that
    /// never call BuildPlayer leave these fields null.
    /// </summary>
    PlayerAttackController controller;
    PlayerAttackRanged ranged;
    PlayerAttackMelee melee;
    PlayerAttackKick kick;
    TextMeshProUGUI magText;

    /// <summary>
    /// Builds the object that BuildPlayer registers under secondgame/Bullet: movement, a collider
    /// masked to CrateLayer and a damage dealer. It returns the transform because the registration
    /// and Resources.Load both deal in transforms.
    /// </summary>
    static Transform Bullet()
    {
        var go = new GameObject("Bullet");
        go.AddComponent<ProjectileMovement>();
        Scenes.SetField(go.AddComponent<ProjectileCollider>(), "layerMask", (LayerMask)(1 << CrateLayer));
        go.AddComponent<DamageDealer>();
        return go.transform;
    }

    /// <summary>
    /// Gives each weapon its own Animator and a fresh WeaponScriptable. A magazine of 2 with 10
    /// spare means one shot shows "1/10", a second empties it, and a refill from empty shows 2 and
    /// 10 − 2 = 8. The bullet prefab comes from the path BuildPlayer registers.
    /// </summary>
    static T Weapon<T>(string name, bool isMelee) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<Animator>();
        T config = go.AddComponent<T>();
        Scenes.SetField(config, "weapon", SecondGame.Asset<WeaponScriptable>(w =>
        {
            w.isMelee = isMelee;
            w.magSize = 2;
            w.magHolder = 10;
            w.atkRate = 0.1f;
            w.idle = new Sprite[1];
            w.bulletPrefab = Resources.Load<Transform>("secondgame/Bullet");
        }));
        return config;
    }

    /// <summary>
    /// A box collider on CrateLayer with the given max health; AttackableTakeDamage sits beside
    /// EntityHealth so hits on the collider can lower CurrentHealth, which the tests read.
    /// </summary>
    static EntityHealth Target(string name, int health, Vector3 position)
    {
        var entity = Node(name).AddComponent<EntityHealth>();
        entity.gameObject.layer = CrateLayer;
        entity.transform.position = position;
        entity.gameObject.AddComponent<BoxCollider>();
        Scenes.SetField(entity, "maxHealth", health);
        entity.gameObject.AddComponent<AttackableTakeDamage>();
        return entity;
    }

    /// <summary>
    /// Holds the button for exactly one frame, then releases it, so each call gives one press. In
    /// these tests, button 0 drives slot 0 and button 1 drives slot 1 or the knife throw.
    /// </summary>
    static void Click(int button)
    {
        Host.SetMouseButton(button, true);
        Frames(1);
        Host.SetMouseButton(button, false);
    }

    void BuildPlayer()
    {
        // Registered before the build so that the Resources.Load call in Weapon returns this
        // bullet.
        Host.RegisterPrefab("secondgame/Bullet", () => Bullet().gameObject);
        Host.Build(() =>
        {
            Scenes.BuildGameMaster();
            Node("EventManager").AddComponent<EventManager>();
            Node("Camera").AddComponent<Animator>().gameObject.AddComponent<CameraAnimationController>();
            controller = Node("Player").AddComponent<PlayerAttackController>();
            // With the default rotation the player faces +z, so targets go at x 10 further along
            // z.
            controller.transform.position = new Vector3(10f, 0f, 0f);
            Transform p = controller.transform;
            // Throw, bullet and melee sprites all hang off the player transform, so spawns start
            // at (10, 0, 0).
            Scenes.SetField(Node("Throw", p).AddComponent<PlayerWeaponThrow>(), "throwSpawnPosition", p);
            ranged = Node("Ranged", p).AddComponent<PlayerAttackRanged>();
            Scenes.SetField(ranged, "bulletSpawnPosition", p);
            magText = Node("MagText").AddComponent<TextMeshProUGUI>();
            Scenes.SetField(ranged, "magText", magText);
            var sprites = Node("MeleeSprites", p).AddComponent<WeaponMeleeAnimationSprites>();
            sprites.gameObject.AddComponent<Animator>();
            Scenes.SetField(sprites, "sprite", Node("Sprite", sprites.transform).AddComponent<SpriteRenderer>());
            Scenes.SetField(sprites, "throwRenderer", Node("ThrowSprite", sprites.transform).AddComponent<SpriteRenderer>());
            melee = Node("Melee", p).AddComponent<PlayerAttackMelee>();
            melee.gameObject.AddComponent<SpawnBlood>();
            Scenes.SetField(melee, "meleeAnim", sprites.GetComponent<Animator>());
            Scenes.SetField(melee, "weaponMeleeAnimationSprites", sprites);
            kick = Node("Kick", p).AddComponent<PlayerAttackKick>();
            kick.gameObject.AddComponent<SpawnBlood>();
            Scenes.SetField(kick, "animator", kick.gameObject.AddComponent<Animator>());
            // Melee and kick share one reach: a 0.5 radius at 2 units, masked to CrateLayer. The
            // crate test's target at z 1.5 lies inside it.
            foreach (Component attack in new Component[] { melee, kick })
            {
                Scenes.SetField(attack, "attackDistance", 2f);
                Scenes.SetField(attack, "attackRadius", 0.5f);
                Scenes.SetField(attack, "attackLayer", (LayerMask)(1 << CrateLayer));
            }
        });
        // One frame lets the newly built components start before a test switches weapons.
        Frames(1);
    }

    [Fact]
    public void RangedShotsSpendTheMagHitADummyAndTheReloadStatesRefillIt()
    {
        BuildPlayer();
        WeaponRangedConfiguration pistol = null;
        EntityHealth dummy = null;
        Host.Build(() =>
        {
            pistol = Weapon<WeaponRangedConfiguration>("Pistol", false);
            // The dummy sits 15 units ahead with 20 health; after one shot it has 10, so a bullet
            // here takes 10.
            dummy = Target("Dummy", 20, new Vector3(10f, 0f, 15f));
        });
        Frames(1);
        controller.WeaponSwitch(pistol, 0);
        pistol.anim.Play("Idle");
        // All three reload behaviours go on the Reload state, so entering and leaving that state
        // drives the reload flags and the refill.
        Host.AddStateBehaviour(pistol.anim, new ReloadStartStateMachine(), "Reload");
        Host.AddStateBehaviour(pistol.anim, new RefillAllAmmoStateMachine(), "Reload");
        Host.AddStateBehaviour(pistol.anim, new ReloadEndStateMachine(), "Reload");

        // Ten frames after the first shot, the bullet has hit the dummy while staying active past
        // z 10.
        Click(0);
        Frames(10);
        Assert.Equal("1/10", magText.text);
        Assert.Equal(10, dummy.CurrentHealth);
        Transform bullet = Object.FindObjectOfType<ProjectileMovement>().transform;
        Assert.True(bullet.gameObject.activeSelf && bullet.position.z > 10f, "bullet at " + bullet.position);

        // Ends the shooting animation; the second click fires only after this call.
        pistol.OnWeaponAnimationEndShooting();
        Click(0);
        Assert.Equal(0, pistol.mag);
        Assert.Equal(2, Object.FindObjectsOfType<ProjectileMovement>().Length);
        // The empty magazine sets Reload. Playing Reload turns IsReloading on, and leaving it for
        // Idle refills to "2/8" and turns the flag off.
        Assert.True(pistol.anim.GetBool("Reload"));
        pistol.anim.Play("Reload");
        Assert.True(pistol.anim.GetBool("IsReloading"));
        pistol.anim.Play("Idle");
        Assert.Equal("2/8", magText.text);
        Assert.False(pistol.anim.GetBool("IsReloading"));
    }

    [Fact]
    public void BothHandsHoldingGunsGoGangstaAndTheLeftGunReloadsWhenEmptied()
    {
        BuildPlayer();
        WeaponRangedConfiguration right = null, left = null;
        Host.Build(() =>
        {
            right = Weapon<WeaponRangedConfiguration>("Right", false);
            left = Weapon<WeaponRangedConfiguration>("Left", false);
        });
        // With one gun, Gangsta stays 0; putting a second gun in slot 1 turns it to 1 on the right
        // gun.
        controller.WeaponSwitch(right, 0);
        Assert.Equal(0f, right.anim.GetFloat(Animator.StringToHash("Gangsta")));
        // Flipped before it goes into slot 1; its IsRightHand then reads true.
        left.FlipThisWeaponSide();
        controller.WeaponSwitch(left, 1);
        Assert.Equal(1f, right.anim.GetFloat(Animator.StringToHash("Gangsta")));
        Assert.True(left.anim.GetBool("IsRightHand"));
        left.anim.Play("Idle");
        // Two shots from button 1 empty only the left gun, so only its Reload is set and the right
        // gun's stays false.
        Click(1);
        Frames(10);
        left.OnWeaponAnimationEndShooting();
        Click(1);
        Assert.Equal(0, left.mag);
        Assert.True(left.anim.GetBool("Reload"));
        Assert.False(right.anim.GetBool("Reload"));
    }

    // A gun in the left hand alone fires shot after shot and leaves the ammo text as it was.
    [Fact]
    public void ALeftGunWithAnEmptyRightHandKeepsFiring()
    {
        BuildPlayer();
        WeaponRangedConfiguration left = null;
        Host.Build(() => left = Weapon<WeaponRangedConfiguration>("Left", false));
        // Cleared first, so the final assert shows that neither shot from the lone left gun wrote
        // ammo text.
        magText.text = "";
        left.FlipThisWeaponSide();
        controller.WeaponSwitch(left, 1);
        left.anim.Play("Idle");
        Click(1);
        Frames(10);
        Assert.Equal(1, left.mag);
        left.OnWeaponAnimationEndShooting();
        Click(1);
        Assert.Equal(0, left.mag);
        Assert.Equal(2, Object.FindObjectsOfType<ProjectileMovement>().Length);
        Assert.Equal("", magText.text);
    }

    // The second button throws the held knife; once a gun has taken its slot there is no knife to throw.
    [Fact]
    public void TheSecondButtonThrowsOnlyAKnifeStillHeld()
    {
        BuildPlayer();
        WeaponMeleeConfiguration knife = null;
        WeaponRangedConfiguration gun = null;
        Host.Build(() =>
        {
            knife = Weapon<WeaponMeleeConfiguration>("Knife", true);
            // The throw spawns the registered bullet prefab, so a thrown knife counts as one
            // ProjectileMovement.
            knife.weapon.canThrow = true;
            knife.weapon.throwPrefab = "secondgame/Bullet";
            gun = Weapon<WeaponRangedConfiguration>("Gun", false);
        });
        controller.WeaponSwitch(knife, 0);
        Click(1);
        Frames(10);
        Assert.Single(Object.FindObjectsOfType<ProjectileMovement>());
        // Once the gun holds slot 0, button 1 spawns nothing, so the count stays at one.
        controller.WeaponSwitch(gun, 0);
        Click(1);
        Frames(10);
        Assert.Single(Object.FindObjectsOfType<ProjectileMovement>());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MeleeAndKickPushACrateInFrontAndTakeItsHealth(bool isKick)
    {
        BuildPlayer();
        Rigidbody crate = null;
        WeaponMeleeConfiguration knife = null;
        Host.Build(() =>
        {
            knife = Weapon<WeaponMeleeConfiguration>("Knife", true);
            // The crate sits 1.5 ahead, inside the 2-unit reach, with 30 health; one hit leaves
            // 20, and AddForce gives the push along +z.
            crate = Target("Crate", 30, new Vector3(10f, 0f, 1.5f)).gameObject.AddComponent<Rigidbody>();
            crate.gameObject.AddComponent<AddForce>();
        });
        controller.WeaponSwitch(knife, 0);
        if (isKick)
        {
            // The kick is called directly, while melee comes from button 0 with the knife in slot
            // 0. Both results are checked with no extra frames.
            kick.TryAttack();
        }
        else
        {
            Click(0);
        }
        Assert.True(crate.velocity.z > 0f, "crate velocity " + crate.velocity);
        Assert.Equal(20, crate.GetComponent<EntityHealth>().CurrentHealth);
    }

    [Fact]
    public void ComboAttacksChainWithinTheWindowAndStartAgainAfterIt()
    {
        // Built alone; ComboPlayerAttack needs only the Animator, a hitbox child and a weapon
        // asset with its attack rate.
        ComboPlayerAttack combo = null;
        Host.Build(() =>
        {
            combo = Node("Sword").AddComponent<Animator>().gameObject.AddComponent<ComboPlayerAttack>();
            Node("Hitbox", combo.transform).AddComponent<BoxCollider>();
            Scenes.SetField(combo, "weapon", SecondGame.Asset<WeaponScriptable>(w => w.atkRate = 0.2f));
        });
        var step = Animator.StringToHash("Combo");
        combo.Attack();
        // The next attack is taken after 0.1 + 0.2 s; the combo stays open 0.5 s more.
        Frames(20);
        // Inside the window the second attack sets Combo to 2. After 60 more frames the window has
        // closed, so the next attack sets it back to 1.
        combo.Attack();
        Assert.Equal(2f, combo.GetComponent<Animator>().GetFloat(step));
        Frames(60);
        combo.Attack();
        Assert.Equal(1f, combo.GetComponent<Animator>().GetFloat(step));
    }

    [Fact]
    public void LethalDamageRunsTheDestructibleReactions()
    {
        // Registered so that DestructibleSpawnPrefab can load the remains by path.
        Host.RegisterPrefab("secondgame/Remains", () => new GameObject("Remains"));
        EntityHealth entity = null;
        TextMeshPro text = null;
        Host.Build(() =>
        {
            entity = Node("Barrel").AddComponent<EntityHealth>();
            entity.transform.position = new Vector3(3f, 0f, 4f);
            Scenes.SetField(entity, "maxHealth", 10);
            text = Node("HealthText", entity.transform).AddComponent<TextMeshPro>();
            Scenes.SetField(entity, "textHealth", text);
            entity.gameObject.AddComponent<CapsuleCollider>();
            Scenes.SetField(entity.gameObject.AddComponent<DestructibleSpawnPrefab>(), "prefab", Resources.Load<Transform>("secondgame/Remains"));
            Scenes.SetField(entity.gameObject.AddComponent<DestructibleDestroyObject>(), "destroyAfter", 0.5f);
        });
        // 10 − 4 leaves 6 in the text. −12 would reach −6, but health stops at 0: the entity dies,
        // its text and collider are disabled, and a Remains clone appears at (3, 0, 4).
        entity.AdjustHealth(null, -4);
        Assert.Equal("6", text.text);
        entity.AdjustHealth(null, -12);
        Assert.False(entity.IsAlive);
        Assert.Equal(0, entity.CurrentHealth);
        Assert.False(text.enabled || entity.GetComponent<CapsuleCollider>().enabled);
        Assert.Equal(new Vector3(3f, 0f, 4f), GameObject.Find("Remains(Clone)").transform.position);
        // Healing after death leaves the health at 0.
        entity.AdjustHealth(null, 5);
        Assert.Equal(0, entity.CurrentHealth);
        // After 40 frames the destroyAfter delay has run and the object is gone, which Unity's
        // bool conversion reports as false.
        Frames(40);
        Assert.False(entity);
    }

    [Fact]
    public void PlayerDamageUpdatesLifeBarAndFace()
    {
        Image bar = null, face = null;
        // Three face sprites named Face0, Face1 and Face2.
        var faces = SecondGame.Asset<PlayerFaceHudScriptable>(f => f.arrFaces = SecondGame.Spr("Face", 3));
        Host.Build(() =>
        {
            Node("EventManager").AddComponent<EventManager>();
            Scenes.SetField(Node("Player").AddComponent<PlayerLife>(), "maxHealth", 100);
            bar = Node("LifeBar").AddComponent<Image>();
            bar.gameObject.AddComponent<PlayerLifeHud>();
            face = Node("Face").AddComponent<Image>();
            PlayerFaceHud hud = face.gameObject.AddComponent<PlayerFaceHud>();
            Scenes.SetField(hud, "faceImage", face);
            Scenes.SetField(hud, "hpThresholds", new[] { 75f, 50f, 25f });
            Scenes.SetField(hud, "sideLookingLoopDelay", 100f);
            Scenes.SetField(hud, "faceConfigs", new[] { new PlayerFaceHud.PlayerFaceConfigs { identifier = "Front", normal = faces } });
        });
        Frames(1);
        // Each T press is held one frame. Three presses take the 100-health player to a 0.7 fill,
        // that is 10 per press.
        for (int i = 0; i < 3; i++)
        {
            Host.Press(KeyCode.T);
            Frames(1);
            Host.Release(KeyCode.T);
            Frames(1);
        }
        Assert.Equal(0.7f, bar.fillAmount, 3);
        // At 70 health, below the 75 threshold but above 50, the Front set shows its second face,
        // Face1.
        PlayerFaceHud.I.SetFace("Front", true);
        Assert.Equal("Face1", face.sprite.name);
    }

    [Theory]
    [InlineData("Texture")]
    [InlineData("Projectile")]
    [InlineData("PickUp")]
    public void LoopingAnimationsComeBackToTheirFirstFrame(string part)
    {
        System.Func<string> frame = null;
        Host.Build(() =>
        {
            var go = new GameObject(part);
            if (part == "Texture")
            {
                MeshRenderer mesh = go.AddComponent<MeshRenderer>();
                // A material with no shader is enough for the texture swapper to write mainTexture
                // into.
                mesh.sharedMaterial = new Material((Shader)null);
                Scenes.SetField(go.AddComponent<_000_Game.SpriteSystem.MonoBehaviour.MaterialChange.MatChangeTexture>(), "arrTextures", SecondGame.Tex("F", 3));
                frame = () => mesh.material.mainTexture.name;
                return;
            }
            SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
            frame = () => sprite.sprite?.name;
            if (part == "Projectile")
            {
                Scenes.SetField(go.AddComponent<PlayerWeaponThrowProjectile>(), "arrSprites", SecondGame.Spr("F", 3));
                return;
            }
            Node("Player").AddComponent<PlayerStaticRef>();
            go.AddComponent<Rigidbody>();
            go.AddComponent<BoxCollider>();
            var item = go.AddComponent<WeaponItem_PickUp>();
            Scenes.SetField(item, "spriteRenderer", sprite);
            Scenes.SetField(item, "timeBetweenFrames", 0.1f);
            Scenes.SetField(item, "loop", true);
            Scenes.SetField(item, "arrSpriteRotation", SecondGame.Spr("F", 3));
        });
        // The pick-up's sprite loop is started here through AddForceOnSpawn.
        if (part == "PickUp")
        {
            Object.FindObjectOfType<WeaponItem_PickUp>().AddForceOnSpawn();
        }
        // Records 150 frame names and looks for F0 after the first F2, which shows a wrap from the
        // last frame to the first. If F2 never appears, IndexOf gives −1 and Substring throws.
        string seen = "";
        for (int i = 0; i < 150; i++)
        {
            Frames(1);
            seen += frame();
        }
        Assert.Contains("F0", seen.Substring(seen.IndexOf("F2")));
    }

    [Fact]
    public void SpritesWithARandomStartDoNotAllStartOnTheFirstFrame()
    {
        var sprites = new ZLSprite43[10];
        Host.Build(() =>
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i] = Node("Sprite").AddComponent<SpriteRenderer>().gameObject.AddComponent<ZLSprite43>();
                sprites[i].sprites = SecondGame.Spr("F", 4);
                sprites[i].randomStartingFrame = true;
            }
        });
        // Passes if at least one of the ten four-frame sprites starts past frame 0.
        Assert.Contains(sprites, s => s.currentFrame != 0);
    }
}
