/*
 * Stands in for an enemy in the scene. In Awake it loads the enemy prefab named after enemyType
 * from Resources and keeps an inactive copy next to this marker. Update waits until the player is
 * close to the starting point or the marker's preview sprite is visible. Then CreateEnemy
 * activates the copy, applies the ambush, spider-mode or no-jump options, and turns the marker
 * off. In the editor, CreateTempSprite and OnDrawGizmos keep the preview sprite and gizmos in sync
 * with the chosen options.
 */
using UnityEngine;


[SelectionBaseAttribute]
public class EnemyPositionTool : MonoBehaviour
{

    public enum EnemyType
    {
        Enemy_WhiteSuit,
        Enemy_Shotgun,
        Enemy_Drone,
        Enemy_Arachnodrone,
        Enemy_Zombie,
        Enemy_BlackSuit,
        Enemy_Dog,
        Enemy_Ghost,
        Enemy_Beacon,
    }

    public float ambushJumpRadius = 15f;

    public EnemyType enemyType;
    public bool doAmbushJump = false;
    public CharacterDrone.SpiderMode spiderMode;

    public bool blockJumping = false;

    SpriteRenderer tempSprite;

    string lastEnemy = "";
    bool onStandBy;

    Vector3 startPos;

    GameObject g;

    CharacterZero createdCharacter;

    private void Awake()
    {
        // A character already created means Awake ran before, so nothing is spawned twice.
        if (createdCharacter)
        {
            Debug.Log("This unity here executed awake more than once? at " + name );
            return;
        }
        onStandBy = true;
        startPos = transform.position;

        CreateTempSprite();

        GameObject original = (UnityEngine.Resources.Load("enemies/" + enemyType.ToString()) as GameObject);

        // The enemy is created under the same parent and at the same pose as the marker, but
        // inactive until CreateEnemy.
        g = Instantiate(original, transform.position, transform.rotation, transform.parent);
        g.SetActive(false);
        g.name = original.name;
        createdCharacter = g.GetComponent<CharacterZero>();
    }

    // Update is called once per frame
    void Update()
    {
        if (onStandBy)
        {

            // Distance is measured from the position captured in Awake, not from the marker's
            // current transform.
            if ((MainPlayer.instance && pelderen.Utils.LazyDistanceCheck(startPos, MainPlayer.instance.transform.position, 48)) || tempSprite.isVisible)
            {
                CreateEnemy();
            }
        }
    }

    private void CreateEnemy()
    {
        g.SetActive(true);
        if (doAmbushJump)
        {
            EnemyController ec = g.GetComponent<EnemyController>();
            ec.ambushJump = true;
            ec.ambushTriggerRadius = ambushJumpRadius;
        }

        if (enemyType == EnemyType.Enemy_Arachnodrone)
        {
            CharacterDrone cd = g.GetComponent<CharacterDrone>();
            if (cd)
            {
                cd.spiderMode = spiderMode;
            }
        }
        if (blockJumping && enemyType == EnemyType.Enemy_Zombie)
        {
            EnemyControllerZombie icebox = g.GetComponent<EnemyControllerZombie>();
            if (icebox)
            {
                // Inside this branch blockJumping is true, so this always turns jumping on sight
                // off.
                icebox.mayJumpOnSight = !blockJumping;
            }
        }

        // The marker disables itself, so Update stops and the enemy is spawned only once.
        gameObject.SetActive(false);
        onStandBy = false;
    }

    internal CharacterZero GetCreatedCharacter()
    {
        return createdCharacter;
    }

    private void OnDrawGizmos()
    {
        Color defaultColor = Color.red;
        if (doAmbushJump)
        {
            RaycastHit hit;

            // The ray points up 64 units to show where an ambush jump would start from a ceiling.
            if (Physics.Raycast(transform.position, Vector3.up, out hit, 64))
            {
                defaultColor = Color.magenta + Color.white * 0.5f;

                Gizmos.color = defaultColor;
                Gizmos.DrawLine(transform.position, hit.point);
                Gizmos.DrawWireSphere(hit.point, 0.7f);

            }
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(transform.position, ambushJumpRadius);
        }

        CreateTempSprite();

        defaultColor = Color.red;
        defaultColor.a = 0.5f;
        Gizmos.color = defaultColor;
        Gizmos.DrawWireCube(transform.position, new Vector3(0.45f, 2f, 0.45f));


    }

    private void CreateTempSprite()
    {
        if(!tempSprite)
        {
            tempSprite = GetComponentInChildren<SpriteRenderer>();
        }
        // The preview sprite name adds "Jump" for ambush enemies or "NoJump" for zombies that may
        // not jump.
        string n = enemyType.ToString() + (doAmbushJump ? "Jump" : "");
        if (enemyType == EnemyType.Enemy_Zombie && blockJumping)
        {
            n = enemyType.ToString() + "NoJump";
        }
        // The sprite is reloaded only when the name changes, which spares repeated loads from
        // OnDrawGizmos.
        if (lastEnemy != (n ?? ""))
        {
            lastEnemy = n ?? "";
            tempSprite.sprite = Resources.Load<Sprite>("enemySprObjs/sprrefs/" + n);
        }

        // Ceiling spiders are previewed upside down by a negative Y scale.
        bool b = (enemyType == EnemyType.Enemy_Arachnodrone && spiderMode == CharacterDrone.SpiderMode.onCeil );
        transform.localScale = new Vector3( 1, b ? -1 : 1, 1);
    }
}
