/*
 * Drives one tentacle of the hydra boss. It starts hidden with its chain links folded toward their
 * predecessors, extends them over an intro once shown, then holds them in place while a weapon
 * near the head aims at a target and fires in timed bursts. Damage is scaled by where it lands
 * relative to the eye, flashes a damage sprite and is reported to the owning CharacterHydraBoss,
 * which Init sets and which must exist before hits count. When the owner's
 * tentaclesIndependentHealth is set and health runs out, the tentacle spawns debris and neck nodes
 * and destroys itself.
 */
using FIMSpace.FTail;
using UnityEngine;

public class HydrabossTentacle : MonoBehaviour
{
    CharacterHydraBoss father;
    public GameObject headObj;
    public Transform[] chain;
    public GameObject chainExplosionNode;
    public TailAnimator2 tailAnimatorComponent;
    public SpriteRenderer eyeRenderer;
    ZLSprite43 zlsprite;
    public Sprite eyeDamageSprite;
    Sprite eyeIddleSprite;
    float damageSprTime;
    public float healthCurrent = 1f;
    /// <summary>
    /// 0 waits hidden, 1 plays the extension intro and 2 is fully extended; ShowYourself sets 1 and
    /// InitTentacle sets 2.
    /// </summary>
    int chainState;
    float introRatio;
    Vector3[] posEnd;
    Vector3[] posStart;
    Vector3[] chainDir;
    public Transform[] nodesSpawnPos;
    public GameObject neckNodeRef;
    /// <summary>
    /// Set on the first ShowDamageSprite call so the idle sprite and the ZLSprite43 component are
    /// cached only once.
    /// </summary>
    private bool but;
    public Transform[] explosionNodes;

    private void Awake()
    {
        posEnd = new Vector3[chain.Length];
        posStart = new Vector3[chain.Length];
        chainDir = new Vector3[chain.Length];
        // chainState is still 0 here, so this runs on every Awake. Each link's authored local
        // position becomes its extended pose. Every link after the first is pulled to 5% of its
        // offset from the previous link, and that becomes its folded pose: an offset of 2 units
        // leaves it 0.1 away. The first link keeps its place, and all links stay inactive until
        // ShowYourself.
        if (chainState <= 0)
        {
            introRatio = 0f;
            for (int i = 0; i < chain.Length; i++)
            {
                posEnd[i] = chain[i].transform.localPosition;
                Vector3 st = chain[i].transform.localPosition;
                Vector3 dir = Vector3.zero;
                if (i > 0)
                {
                    // The previous link has already been moved, so this offset is measured from
                    // its folded position.
                    Vector3 d = chain[i].transform.position - chain[i - 1].transform.position;
                    dir = d;
                    chain[i].transform.position = chain[i - 1].transform.position + d * 0.05f;
                    st = chain[i].transform.localPosition;
                }
                chainDir[i] = dir;
                posStart[i] = st;
                chain[i].gameObject.SetActive(false);
            }
        }
    }

    public void Init(CharacterHydraBoss father)
    {
        this.father = father;

        // Health is multiplied rather than set, so a second Init call compounds the ratio.
        healthCurrent *= PlayerDataHelper.instance.GetBossKillerRatio();
    }

    public bool DoDamage(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection)
    {
        if (!father) return false;
        // Hits within 1.75 units of the eye deal double and all others deal half, so a 10 damage
        // hit becomes 20 or 5. That scaled value is also what TentacleHit receives.
        if ((contactPoint - eyeRenderer.transform.position).magnitude < 1.75f)
        {
            damageValue *= 2f;
        }
        else
        {
            damageValue *= 0.5f;
        }

        healthCurrent -= damageValue;

        // Without independent health the tentacle never explodes here, however low health goes.
        // Destroy is deferred, so the sprite flash and TentacleHit below still run.
        if (healthCurrent <= 0f && father.tentaclesIndependentHealth)
        {
            ExplodeMeeeee();
        }


        // Every path past the owner check returns true.
        bool isDead = true;

        ShowDamageSprite();

        father.TentacleHit(this, damageValue, contactPoint, damageType, hitDirection);
        return isDead;
    }

    private void ShowDamageSprite()
    {
        if (!but)
        {
            but = true;
            eyeIddleSprite = eyeRenderer.sprite;
            zlsprite = eyeRenderer.GetComponent<ZLSprite43>();
        }

        // Each hit restarts the 0.25 s window; when it runs out, Update restores the idle sprite
        // and re-enables the component.
        zlsprite.enabled = false;
        eyeRenderer.sprite = eyeDamageSprite;
        damageSprTime = 0.25f;
    }

    public void ExplodeMeeeee()
    {
        foreach (Transform t in explosionNodes)
        {
            // Debris is parented to the tentacle's parent, so it outlives the Destroy below.
            Instantiate(chainExplosionNode, t.position, t.rotation, transform.parent);
        }
        foreach (Transform nsp in nodesSpawnPos)
        {
            // Each neck node appears 5 units behind its spawn point, unparented, and is thrown
            // along forward plus 1.2 up, times 6: a forward of (0,0,1) gives velocity (0,7.2,6).
            // The prefab needs a Rigidbody.
            GameObject go = Instantiate(neckNodeRef, nsp.position+nsp.forward*-5f, nsp.rotation,null);
            go.GetComponent<Rigidbody>().velocity = (nsp.forward+Vector3.up*1.2f) * 6f;
            father.AddNeckNode(go);
        }

        Destroy(gameObject);
    }

    internal Vector3 GetHeadPos()
    {
        return headObj.transform.position;
    }
    WeaponBase currentWeapon;
    internal void GetWeaponRef(GameObject wepref)
    {
        // Only one weapon is kept; the old one is destroyed before the new one is created.
        if (currentWeapon)
        {
            Destroy(currentWeapon.gameObject);
        }

        // Spawned 3 units behind the head as a child of the tentacle; LateUpdate repositions it on
        // every frame after this.
        GameObject guit = Instantiate(wepref, headObj.transform.position + headObj.transform.forward * (-3f), headObj.transform.rotation, transform);
        WeaponBase wb = guit.GetComponent<WeaponBase>();
        currentWeapon = wb;
        wb.GotEquippedBy(father);
        guit.SetActive(true);
    }

    float attackTimer;
    CharacterBasic currentTarget;
    internal void InitAttack(CharacterBasic currentTarget)
    {
        // Each call holds the trigger for a random burst of 0.75 to 2 seconds.
        attackTimer = pelderen.Utils.Random(0.75f, 2f);

        this.currentTarget = currentTarget;
    }

    void Update()
    {
        if (damageSprTime > 0f)
        {
            damageSprTime -= Time.deltaTime;
            if (damageSprTime <= 0f)
            {
                eyeRenderer.sprite = eyeIddleSprite;
                zlsprite.enabled = true;
            }
        }

        if (chainState == 0) return;

        if (chainState == 1)
        {
            // At 0.5 per second the intro takes 2 seconds; the root link at index 0 never moves.
            introRatio += Time.deltaTime * 0.5f;
            introRatio = Mathf.Clamp01(introRatio);

            for (int i = 0; i < chain.Length; i++)
            {
                if (i <= 0) continue;
                Vector3 pos = Vector3.Lerp(posStart[i], posEnd[i], introRatio);
                chain[i].localPosition = pos;
            }

            if (introRatio >= 1)
            {
                InitTentacle();
            }
        }
        else
        {
            for (int i = 0; i < chain.Length; i++)
            {
                if (i <= 0) continue;
                chain[i].localPosition = posEnd[i];
            }
            // The flag is set while the timer is still positive, before this frame's decrement, so
            // the frame that crosses zero still fires.
            bool shootShiit = false;
            if (attackTimer > 0f)
            {
                shootShiit = true;
                attackTimer -= Time.deltaTime;
            }
            if (currentWeapon)
            {
                if (currentTarget)
                {
                    Vector3 tpos = currentTarget.GetCenterPos();
                    currentWeapon.transform.LookAt(tpos);
                }
                currentWeapon.SetTriggerDown(shootShiit);
            }
        }
    }

    private void InitTentacle()
    {
        chainState = 2;
        if (tailAnimatorComponent)
        {
            tailAnimatorComponent.enabled = true;
        }
    }

    private void LateUpdate()
    {
        if (currentWeapon)
        {
            // Falls back to the player when no target is set. LateUpdate runs after Update, so
            // this placement, 3.5 units from the head toward the target, overrides the aim set in
            // Update.
            if (!currentTarget)
            {
                currentTarget = MainPlayer.instance;
            }
            Vector3 tpos = currentTarget.GetCenterPos();
            Vector3 dir = (tpos - headObj.transform.position);
            currentWeapon.transform.position = headObj.transform.position + dir.normalized * 3.5f;
            if (currentTarget)
            {
                currentWeapon.transform.LookAt(tpos);
            }
        }
    }

    internal void ShowYourself(bool showIt = true)
    {
        if (showIt)
        {
            chainState = 1;
            introRatio = 0f;

        }
        // Hiding leaves chainState as it is, while showing always restarts the intro from the
        // folded pose.
        gameObject.SetActive(showIt);
        foreach (Transform c in chain)
        {
            c.gameObject.SetActive(showIt);
        }

    }
}
