// Combat: the Resources prefabs the game loads for weapons and enemies (the player's weapons on sale, the enemies
// EnemyPositionTool spawns, their bullets, the explosive bullets' blast), the effect pools, and the
// stage's props: doors, breakables, hazards, drinks, barrels, force fields.
using UnityEngine;

public static partial class Scenes
{
    public const string PlayerPistol = "Pistol";
    public const int LayerDefault = 0, LayerIgnoreRaycast = 2, LayerPlayer = 8, LayerEnemy = 9, LayerHazard = 12, LayerShootable = 13;
    public const int SolidMask = 1 << LayerDefault | 1 << LayerShootable;
    public const int PlayerBulletMask = SolidMask | 1 << LayerEnemy;
    public const int EnemyBulletMask = SolidMask | 1 << LayerPlayer;

    static void RegisterCombatPrefabs()
    {
        Host.RegisterPrefab("playerWeapons/" + PlayerPistol, () => BuildGun(PlayerPistol, false, 6, 0.25f));
        Host.RegisterPrefab("playerWeapons/Sword", BuildSword);
        Host.RegisterPrefab("playerWeapons/Shotgun", () =>
        {
            GameObject go = BuildGun("Shotgun", false, 2, 0.8f, typeof(WeaponShotgun));
            WeaponShotgun w = go.GetComponent<WeaponShotgun>();
            w.spreadRatio = 0.1f;
            w.numPellets = 12;
            w.cumulativeShellsToDrop = new SpriteRenderer[0];
            return go;
        });
        Host.RegisterPrefab("playerWeapons/Uzi", () =>
        {
            GameObject go = BuildGun("Uzi", false, 30, 0.08f);
            go.GetComponent<WeaponBase>().isAutomatic = true;
            go.GetComponent<WeaponBase>().spreadRatio = 0.03f;
            return go;
        });
        Host.RegisterPrefab("enemies/" + EnemyPositionTool.EnemyType.Enemy_WhiteSuit, () => BuildShooter("Enemy_WhiteSuit", 2f));
        Host.RegisterPrefab("enemies/" + EnemyPositionTool.EnemyType.Enemy_BlackSuit, () => BuildShooter("Enemy_BlackSuit", 4f));
        Host.RegisterPrefab("effects/explosive bullet explosion", () =>
        {
            ExplosionDrone blast = new GameObject("explosive bullet explosion").AddComponent<ExplosionDrone>();
            blast.radius = 2f;
            blast.explosionDamage = 2f;
            blast.objectlifetime = 1f;
            blast.layersToHit = 1 << LayerEnemy;
            return blast.gameObject;
        });
    }

    public static Bullet BuildBullet(string name, bool isPlayer, float damage)
    {
        GameObject go = new GameObject(name);
        Bullet b = go.AddComponent<Bullet>();
        b.isPlayer = isPlayer;
        b.damage = damage;
        b.speed = isPlayer ? 240f : 40f;
        b.drawBlood = false;
        b.usesOldDamagemethod = false;
        b.usesOldSpawnmethod = false;
        b.damageType = CharacterZero.DamageType.Standard;
        SetField(b, "layerMask", (LayerMask)(isPlayer ? PlayerBulletMask : EnemyBulletMask));
        return b;
    }

    // A gun: WeaponBase (or the subclass given) with its GRI_Base animator helper and the bullet it fires
    // (built inside a prefab's builder, so the bullet is an asset of its own).
    public static GameObject BuildGun(string name, bool isEnemy, int magazine, float secondsBetweenShots, System.Type type = null)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Animator>();
        GRI_Base gri = go.AddComponent<GRI_Base>();
        gri.isEnemy = isEnemy;
        WeaponBase w = (WeaponBase)go.AddComponent(type ?? typeof(WeaponBase));
        w.griBase = gri;
        w.magazineSize = magazine;
        w.msBetweenShots = secondsBetweenShots;
        w.msToReload = 1f;
        w.spreadRatio = 0f;
        w.bulletObjRef = BuildBullet(name + " Bullet", !isEnemy, 1f).gameObject;
        EventPaths(w, "event:/SFX/" + name + "/");
        return go;
    }

    // The player's sword: WeaponMelee with a short slash for each of its three swings, deflecting, and the hit effects of its SwordTypeHelper.
    static GameObject BuildSword()
    {
        GameObject go = BuildGun("Sword", false, 1, 0.3f, typeof(WeaponMelee));
        WeaponMelee w = go.GetComponent<WeaponMelee>();
        w.isFirearm = w.isBulletLeadType = false;
        w.infiniteAmmo = w.isDeflectableBuffSword = true;
        w.meleeType = WeaponMelee.MeleeType.Sword;
        w.bullets = new GameObject[3];
        for (int i = 0; i < w.bullets.Length; i++)
        {
            Bullet slash = BuildBullet("Sword Slash" + (i + 1), true, 2f);
            slash.isMelee = true;
            slash.isLeadType = false;
            slash.travelDistance = 3f;
            w.bullets[i] = slash.gameObject;
        }
        go.AddComponent<FMOD_AnimationEvents>();
        SwordTypeHelper effects = go.AddComponent<SwordTypeHelper>();
        effects.hitBlood = new ParticleSystem[3];
        effects.hitGeneral = new ParticleSystem[3];
        for (int i = 0; i < 3; i++)
        {
            effects.hitGeneral[i] = Node(go.transform, "HitGeneral" + i).AddComponent<ParticleSystem>();
            effects.hitBlood[i] = Node(go.transform, "HitBlood" + i).AddComponent<ParticleSystem>();
            ParticleBloodTutor censor = effects.hitBlood[i].gameObject.AddComponent<ParticleBloodTutor>();
            censor.particleSystems = new[] { effects.hitBlood[i] };
            censor.tintMaterials = new MatBlodData[0];
            censor.textureMaterials = new MatBlodData2[0];
            censor.sprites = new MatBlodData3[0];
        }
        return go;
    }

    // An armed enemy: CharacterArmedShooter on a CharacterController, its EnemyController, head and billboard
    // references and a gun in its hand.
    public static GameObject BuildShooter(string name, float health)
    {
        GameObject go = new GameObject(name);
        go.layer = LayerEnemy;
        CharacterController cc = go.AddComponent<CharacterController>();
        cc.height = 2f;
        cc.radius = 0.4f;
        Transform billboard = new GameObject("Billboard").transform;
        billboard.SetParent(go.transform, false);
        Transform head = new GameObject("Head").transform;
        head.SetParent(go.transform, false);
        head.localPosition = new Vector3(0f, 0.75f, 0f);
        GameObject gun = BuildGun("EnemyGun", true, 10, 0.5f);
        gun.transform.SetParent(go.transform, false);
        gun.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        CharacterArmedShooter c = go.AddComponent<CharacterArmedShooter>();
        c.healthCurrent = health;
        c.isKickableBySlide = true;
        c.materialType = CharacterZero.MaterialType.flesh;
        c.billboardRef = billboard;
        c.headRef = head;
        c.currentWeapon = gun.GetComponent<WeaponBase>();
        EnemyController ec = go.AddComponent<EnemyController>();
        ec.distanceToHostile = 12f;
        ec.attackRange = 24f;
        ec.obstacleLayerToJump = SolidMask;
        return go;
    }

    // The scene-wide effect pools: PoolManager with debris for every element, PanPoolManager, and a ricochet effect.
    public static void BuildCombatPools()
    {
        PoolManager pm = new GameObject("PoolManager").AddComponent<PoolManager>();
        GameObject ricochet = new GameObject("RicochetEffect");
        ricochet.AddComponent<ParticleSystem>();
        ricochet.transform.SetParent(pm.transform);
        ricochet.SetActive(false);
        pm.ricochetEffect = ricochet;
        var types = (PoolManager.ElementType[])System.Enum.GetValues(typeof(PoolManager.ElementType));
        pm.elementalRooster = new ElementalRoosterData[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            GameObject debris = new GameObject("Debris " + types[i]);
            debris.transform.SetParent(pm.transform);
            debris.SetActive(false);
            pm.elementalRooster[i] = new ElementalRoosterData { elementType = types[i], elementRefs = new[] { debris }, smallElementRefs = new[] { debris } };
        }
        new GameObject("PanPoolManager").AddComponent<PanPoolManager>();
    }

    // A placement marker for EnemyPositionTool, with its editor preview sprite (not drawn in the game).
    public static EnemyPositionTool BuildEnemySpot(EnemyPositionTool.EnemyType type, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject("EnemyPos " + type);
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        GameObject preview = new GameObject("Preview");
        preview.transform.SetParent(go.transform, false);
        preview.AddComponent<SpriteRenderer>().enabled = false;
        EnemyPositionTool tool = go.AddComponent<EnemyPositionTool>();
        tool.enemyType = type;
        return tool;
    }

    // A door the player kicks open (its Kickable takes standing kicks), facing +z.
    public static KickableDoor BuildDoor(Vector3 position, Transform parent = null)
    {
        GameObject go = Prop("Door", position, parent, new Vector3(2f, 3f, 0.2f));
        go.AddComponent<Animator>();
        go.AddComponent<Kickable>().kickableByDashOnly = false;
        KickableDoor door = go.AddComponent<KickableDoor>();
        door.healthCurrent = 1f;
        door.materialType = CharacterZero.MaterialType.standard;
        door.elementsMade = new[] { new ElementalDataPins { element = PoolManager.ElementType.Wood } };
        return door;
    }

    // A wooden crate: shots or a kick break it, and it drops its debris.
    public static Breakable BuildBreakable(Vector3 position, Transform parent = null)
    {
        GameObject go = Prop("Crate", position, parent, Vector3.one);
        go.AddComponent<Kickable>().kickableByDashOnly = false;
        Breakable b = go.AddComponent<Breakable>();
        b.healthCurrent = 2f;
        b.materialType = CharacterZero.MaterialType.standard;
        b.elementsMade = new[] { new ElementalDataPins { element = PoolManager.ElementType.Wood } };
        return b;
    }

    // An electric floor that shocks what stands on it (enemies die; the player loses time every second).
    public static HazardEletricFloor BuildShockFloor(Vector3 position, Transform parent = null)
    {
        GameObject go = Prop("ShockFloor", position, parent, new Vector3(4f, 0.5f, 4f));
        go.layer = LayerIgnoreRaycast;
        go.GetComponent<BoxCollider>().isTrigger = true;
        HazardEletricFloor h = go.AddComponent<HazardEletricFloor>();
        h.damageType = CharacterZero.DamageType.Shock;
        return h;
    }

    // A pit's trigger: the player falling in dies, enemies die.
    public static HazardPlayerFallDeath BuildPit(Vector3 position, Transform parent = null)
    {
        GameObject go = Prop("Pit", position, parent, new Vector3(6f, 1f, 6f));
        go.layer = LayerHazard;
        go.GetComponent<BoxCollider>().isTrigger = true;
        return go.AddComponent<HazardPlayerFallDeath>();
    }

    // A can of soda to pick up: walking into it drinks it.
    public static Pickup BuildDrink(Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject("Soda");
        go.layer = LayerIgnoreRaycast;
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        go.AddComponent<SphereCollider>().isTrigger = true;
        Pickup soda = go.AddComponent<Pickup>();
        soda.destroyParentOnPickup = false;
        soda.pickupType = Pickup.PickupType.HealthySoda;
        return soda;
    }

    // A barrel: a kick sends it flying, and shot or crashing once kicked it bursts into the explosive bullets' blast.
    public static BarrelChar BuildBarrel(Vector3 position, Transform parent = null)
    {
        GameObject go = Prop("Barrel", position, parent, new Vector3(1f, 1.5f, 1f));
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<Kickable>().kickableByDashOnly = false;
        BarrelChar barrel = go.AddComponent<BarrelChar>();
        barrel.healthCurrent = 1f;
        barrel.materialType = CharacterZero.MaterialType.standard;
        barrel.instantiateWhenDead = Resources.Load("effects/explosive bullet explosion") as GameObject;
        return barrel;
    }

    // A force field across a passage, facing +x, that stops the player at its wall and pushes it back from the trigger
    // around the wall, until the enemies of its spots die; shots pass through both.
    public static ForceField BuildForceField(Vector3 position, params EnemyPositionTool[] keys)
    {
        GameObject go = Prop("ForceField", position, null, new Vector3(1f, 4f, 8f));
        go.layer = LayerIgnoreRaycast;
        go.GetComponent<BoxCollider>().isTrigger = true;
        GameObject wall = Prop("Wall", position, go.transform, new Vector3(0.2f, 4f, 8f));
        wall.layer = LayerIgnoreRaycast;
        ForceField field = go.AddComponent<ForceField>();
        field.enemyKey = new System.Collections.Generic.List<CharacterZero>();
        field.enemyPT_Refs = new System.Collections.Generic.List<EnemyPositionTool>(keys);
        field.disableOnUnlock = new[] { wall };
        field.enableOnUnlock = new GameObject[0];
        field.computers = new Breakable[0];
        field.cols = new Collider[] { wall.GetComponent<BoxCollider>() };
        return field;
    }

    static GameObject Prop(string name, Vector3 position, Transform parent, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }
}
