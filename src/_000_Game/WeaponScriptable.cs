/*
 * Stores one weapon's settings as an asset: HUD art, damage and rate values, throw and hit-effect
 * flags, ammo sizes, spread, and the sprites the melee view shows. UpdateInfos runs on Awake and
 * on every OnValidate. It derives prefab path strings from the asset name and the melee flag, and
 * defaults hudName to the asset name. Awake also copies magHolder into MaxAmmo.
 */
using UnityEngine;

namespace _000_Game
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "Weapon", menuName = "Weapon/New Weapon", order = 1)]
    public class WeaponScriptable : ScriptableObject
    {
        /// <summary>
        /// Written only in Awake from magHolder; OnValidate does not refresh it.
        /// </summary>
        [HideInInspector] public int MaxAmmo { get; private set; }

        [HideInInspector] public string hudName;
        [HideInInspector] public Sprite hudSprite;
        [HideInInspector] public Sprite hudInventoryIcon;
        [HideInInspector] public Sprite hudShellsInactive;
        [HideInInspector] public Sprite hudShellsActive;

        [HideInInspector] public int damage = 10;
        [HideInInspector] public float atkRate = 1f;
        [HideInInspector] public bool isMelee;
        [HideInInspector] public bool canThrow;
        [HideInInspector] public int throwDamage = 10;
        [HideInInspector] public bool canDizzyOnThrow;
        [HideInInspector] public bool canKnockDownOnThrow;
        [HideInInspector] public bool canPushBackOnThrow;
        [HideInInspector] public bool canPushBackSeatedOnThrow;
        [HideInInspector] public bool canDizzy;
        [HideInInspector] public bool canKnockDown;
        [HideInInspector] public bool canPushBack;
        [HideInInspector] public bool canPushBackSeated;
        [HideInInspector] public bool infiniteAmmo;
        [HideInInspector] public bool canHoldFire;
        [HideInInspector] public bool canUseGangsta;

        [HideInInspector] public Transform bulletPrefab;
        [HideInInspector] public int magSize = 7;
        [HideInInspector] public int magHolder = 30;
        [HideInInspector] public int itemAddedAmmo = 10;
        [HideInInspector] public float xSpread = 1f;
        [HideInInspector] public float ySpread = 1f;
        [HideInInspector] public int projectilesPerShot = 1;
        [HideInInspector] public bool isTwoHands;
        [HideInInspector] public bool hasBlood;
        [HideInInspector] public bool useFingers = true;

        public Sprite[] idle;
        public Sprite[] idleBlood;
        [HideInInspector] public Sprite hit;
        [HideInInspector] public Sprite hitBlood;
        [HideInInspector] public Sprite blur;
        [HideInInspector] public Sprite blurBlood;
        [HideInInspector] public Sprite specialHit;
        [HideInInspector] public Sprite specialHitBlood;
        [HideInInspector] public float animationSpeed = 1f;

        [HideInInspector] public ThrowHitOptionsEnum throwHitOptionsEnum;
        [HideInInspector] public float enemyDeathTypeFloat;
        [HideInInspector] public string thisPrefab;
        [HideInInspector] public string throwPrefab;

        private void Awake()
        {
            MaxAmmo = magHolder;
            UpdateInfos();
        }

        private void OnValidate()
        {
            UpdateInfos();
        }

        private void UpdateInfos()
        {
            var         g = isMelee ? "Melee" : "Ranged";
            // A ranged asset named Pistol gets "Ranged/Pistol", and if throwable, "Ranged/Throw/"
            // plus the enum member name plus "/Pistol_Throw".
            thisPrefab = $"{g}/{name}";
            if (canThrow) //Caso seja Throw atualiza prefab
            {
                // Left untouched when canThrow is false, so it keeps any earlier value.
                throwPrefab = $"{g}/Throw/{throwHitOptionsEnum}/{name}_Throw";
            }

            // Only an exactly empty string is replaced; a null hudName stays null.
            if (hudName == "")
            {
                hudName = name;
            }
        }
    }
}
