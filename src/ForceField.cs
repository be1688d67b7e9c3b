/*
 * A barrier that blocks the main player: touching it pushes the player back, plays a sound and
 * effects, and shows a warning on entry. It opens through DisableForceField, which runs once, by
 * any of three routes. The first is every key enemy dying, where keys come from enemyKey or
 * enemyPT_Refs and each has a laser clone tracking it. The second is the boss from
 * BossLifeBar.lastBoss dying or vanishing, and the third is endless-kick mode at start. With
 * randomB4Test set and b4Triggered on, the field also toggles on and off through its animator on a
 * timer.
 */
using System;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;

public class ForceField : MonoBehaviour
{
    public GameObject explosionOnHit;

    public ParticleSystem playerCollisionEffect;

    public bool isBossLocked;

    private CharacterZero bossChar;

    private bool gotBoss;

    public GameObject[] disableOnUnlock;

    public GameObject[] enableOnUnlock;

    /// <summary>
    /// Enemies that hold the field shut; lasers[i] is the beam drawn to enemyKey[i].
    /// </summary>
    public List<CharacterZero> enemyKey;

    public List<EnemyPositionTool> enemyPT_Refs;

    private bool usesEnemyKey;

    public Hovl_Laser2Z hovlLaser2z;

    private List<Hovl_Laser2Z> lasers = new List<Hovl_Laser2Z>();

    public bool playFmodSoundOnCollision;

    public EventReference onCollisionSound;

    public Breakable[] computers;

    /// <summary>
    /// Switched by EnableForcefieldCollision, separately from the collider DisableForceField turns
    /// off.
    /// </summary>
    public Collider[] cols;

    /// <summary>
    /// Enables the timed on/off cycle once b4Triggered is set, and turns the collision push
    /// sideways.
    /// </summary>
    public bool randomB4Test;

    public float timeToTurnOff = 5f;

    /// <summary>
    /// Countdown to the next toggle; it starts at 5 and then reloads from timeToTurnOff.
    /// </summary>
    private float rt4tf = 5f;

    /// <summary>
    /// Whether the cycle last switched the field on; starts true.
    /// </summary>
    private bool nbed = true;

    public bool b4Triggered;

    private bool lockedAlready;

    private void Start()
    {
        if (this.hovlLaser2z)
        {
            this.hovlLaser2z.gameObject.SetActive(false);
        }
        if (this.enemyPT_Refs.Count > 0)
        {
            foreach (EnemyPositionTool enemyPositionTool in this.enemyPT_Refs)
            {
                // Runs before the count check so enemies from position tools also count as keys.
                this.enemyKey.Add(enemyPositionTool.GetCreatedCharacter());
            }
        }
        if (this.enemyKey.Count > 0)
        {
            this.usesEnemyKey = true;
            for (int i = 0; i < this.enemyKey.Count; i++)
            {
                this.enemyKey[i].wasKilled += this.CheckEnemyKeyCondition;
                if (this.hovlLaser2z)
                {
                    // One clone of the template laser per key enemy, so lasers and enemyKey line
                    // up by index.
                    GameObject gameObject = Instantiate(this.hovlLaser2z.gameObject, this.hovlLaser2z.transform.position, this.hovlLaser2z.transform.rotation, this.hovlLaser2z.transform.parent);
                    Hovl_Laser2Z component = gameObject.GetComponent<Hovl_Laser2Z>();
                    this.lasers.Add(component);
                    gameObject.SetActive(true);
                }
            }
        }
        // In endless-kick mode the field opens at once.
        if (MadMulletCopTM.IsEndessKickOnly())
        {
            this.UnlockEnemyKey();
        }
    }

    public void CheckEnemyKeyCondition()
    {
        if (!this.usesEnemyKey)
        {
            return;
        }
        // Walks backwards so removals don't shift entries not yet checked, and drops the laser at
        // the same index to keep both lists aligned. Runs from each key's wasKilled event and from
        // every Update.
        for (int i = this.enemyKey.Count - 1; i >= 0; i--)
        {
            if (this.enemyKey[i] == null || this.enemyKey[i].healthCurrent <= 0f)
            {
                if (this.enemyKey.Count > 0 && i < this.enemyKey.Count)
                {
                    Debug.Log("remove enemy forcefield " + i + " l: " + this.enemyKey.Count);
                    this.enemyKey.RemoveAt(i);
                }
                if (i >= 0 && this.lasers.Count > i && this.lasers[i] != null)
                {
                    UnityEngine.Object.Destroy(this.lasers[i].gameObject);
                }
                if (this.lasers.Count > i && this.lasers.Count > 0)
                {
                    Debug.Log("remove laser " + i + " l: " + this.lasers.Count);
                    this.lasers.RemoveAt(i);
                }
            }
        }
        if (this.enemyKey.Count <= 0)
        {
            this.UnlockEnemyKey();
        }
    }

    private void UnlockEnemyKey()
    {
        // Cleared first so Update and later events stop checking.
        this.usesEnemyKey = false;
        for (int i = this.lasers.Count - 1; i >= 0; i--)
        {
            if (this.lasers[i] != null)
            {
                UnityEngine.Object.Destroy(this.lasers[i].gameObject);
            }
        }
        this.lasers.Clear();
        this.DisableForceField();
    }

    public void EnableForcefieldCollision(int i)
    {
        // 1 enables every collider in cols; any other value disables them.
        bool enabled = i == 1;
        foreach (Collider collider in this.cols)
        {
            collider.enabled = enabled;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(base.transform.position + base.transform.right * -4f, base.transform.position + base.transform.right * 4f);
    }

    private void OnTriggerEnter(Collider other)
    {
        this.ProcessCollision(other, 1f);
    }

    private void OnTriggerStay(Collider other)
    {
        // Passes frame time, so ProcessCollision's r == 1 warning shows on entry rather than every
        // frame.
        this.ProcessCollision(other, Time.deltaTime);
    }

    private void Update()
    {
        if (this.randomB4Test && this.b4Triggered)
        {
            // Once triggered, the field toggles every timeToTurnOff seconds after an initial 5 s.
            this.rt4tf -= Time.deltaTime;
            if (this.rt4tf < 0f)
            {
                this.rt4tf = this.timeToTurnOff;
                this.nbed = !this.nbed;
                if (this.nbed)
                {
                    base.GetComponent<Animator>().SetTrigger("SetOn");
                }
                else
                {
                    base.GetComponent<Animator>().SetTrigger("SetOff");
                }
            }
        }
        if (this.usesEnemyKey)
        {
            this.CheckEnemyKeyCondition();
            // Checked again because the call above may have opened the field.
            if (this.usesEnemyKey)
            {
                for (int i = this.enemyKey.Count - 1; i >= 0; i--)
                {
                    if (this.lasers.Count > i && this.lasers[i] != null)
                    {
                        this.lasers[i].transform.LookAt(this.enemyKey[i].transform.position);
                        ((Hovl_LaserZ)this.lasers[i]).UpdateLaser(this.lasers[i].transform.position, this.enemyKey[i].transform.position);
                    }
                }
            }
        }
        if (this.isBossLocked)
        {
            // Waits for BossLifeBar.lastBoss to appear, then subscribes to its death; after that,
            // a destroyed boss or a cleared lastBoss also counts as a kill.
            if (!this.gotBoss)
            {
                if (BossLifeBar.lastBoss)
                {
                    this.gotBoss = true;
                    this.bossChar = BossLifeBar.lastBoss;
                    this.bossChar.wasKilled += this.BossWasKilled;
                    Debug.Log("force field got boss :" + this.bossChar);
                    return;
                }
            }
            else if (this.bossChar == null || !BossLifeBar.lastBoss)
            {
                this.BossWasKilled();
            }
        }
    }

    private void BossWasKilled()
    {
        this.isBossLocked = false;
        this.DisableForceField();
    }

    private void ProcessCollision(Collider other, float r = 1f)
    {
        if (!MainPlayer.IsMainPlayer(other.gameObject))
        {
            return;
        }
        Vector3 position = base.transform.position;
        position.y = MainPlayer.instance.transform.position.y;
        if (this.explosionOnHit)
        {
            Instantiate(this.explosionOnHit, base.transform.position, base.transform.rotation, base.transform.parent);
        }
        if (this.playerCollisionEffect)
        {
            this.playerCollisionEffect.transform.position = other.transform.position;
            this.playerCollisionEffect.Play();
        }
        if (!this.playFmodSoundOnCollision)
        {
            AudioManager.instance.PlayEnemyHit(other.transform, true);
        }
        else
        {
            AudioManager.instance.PlayAudio(this.onCollisionSound, other.transform.position);
        }
        if (this.randomB4Test)
        {
            // A player on the right side (positive dot) is pushed along +right by 5, otherwise
            // along -right; for example, a player 2 units along right gives a dot of 1.
            if (Vector3.Dot((other.transform.position - base.transform.position).normalized, base.transform.right) > 0f)
            {
                MainPlayer.instance.SetForceVector(base.transform.right * 5f);
            }
            else
            {
                MainPlayer.instance.SetForceVector(-base.transform.right * 5f);
            }
        }
        else
        {
            MainPlayer.instance.HitBYForce(base.transform.position);
        }
        if (r == 1f)
        {
            MessageLiveSystem.ShowWarningMessageOnWorld(StringMap.getText("WARN_BLOCKED"), base.transform.position, Color.red, true, false);
        }
    }

    public void DisableForceField()
    {
        if (this.lockedAlready)
        {
            return;
        }
        this.lockedAlready = true;
        this.isBossLocked = false;
        // Only the collider on this object; cols is left unchanged.
        Collider component = base.GetComponent<Collider>();
        if (component)
        {
            component.enabled = false;
        }
        foreach (GameObject obj in this.disableOnUnlock)
        {
            if (obj)
            {
                obj.SetActive(false);
            }
        }
        foreach (GameObject obj in this.enableOnUnlock)
        {
            if (obj)
            {
                obj.SetActive(true);
            }
        }
        // If the cycle left the field on, the animator is switched off before the cycle stops.
        if (this.randomB4Test && this.nbed)
        {
            base.GetComponent<Animator>().SetTrigger("SetOff");
        }
        this.randomB4Test = false;
        AudioManager.instance.PlayForcefieldOpen(base.transform.position);
    }
}
