/*
 * Scripted outro in which the enemy walks toward walkToPos every frame. After StartShootingNOW it
 * also fires at the player while timerToThrowHat is above 1; below 0.5 a hat projectile is spawned
 * from the camera at the enemy's head, and at 0 onHatThrow fires. Half a second after the enemy is
 * missing or dead, Unequip runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using FMODUnity;

public class CS_Outro5 : MonoBehaviour
{
    public EnemyController enemy;

    public float walkSpeed = 0.5f;
    public float timeBeforeShooting = 1f;
    public float timerToThrowHat = 4f;
    public Transform walkToPos;
    bool shotallowed = false;
    public GameObject hatBulletRef;
    public UnityEvent onHatThrow;

    /// <summary>
    /// Expects the enemy's character to be a CharacterArmedShooter.
    /// </summary>
    private void Start()
    {
        (enemy.character as CharacterArmedShooter).dirtyAvoidRepetition = true;
    }

    public void StartShootingNOW()
    {
        shotallowed = true;
        // A value below zero makes the very next Update take the shooting branch.
        timeBeforeShooting = -0.01f;
    }

    float intv = 0f;

    bool unequip = false;

    public void Unequip()
    {
        Debug.Log("desequipado!!!");
        MainPlayer.instance.GetComponent<PlayerControl>().EquipFlashlight(false, 0);
    }

    void Update()
    {
        if (shotallowed)
        {
            timeBeforeShooting -= Time.deltaTime;
            if (timerToThrowHat > 0f)
            {
                timerToThrowHat -= Time.deltaTime;
                if (timerToThrowHat <= 0f)
                {
                    ThrowHGatAtEnemy();
                }
            }
        }
        if (!unequip)
        {
            // unequip ensures the delayed Unequip is scheduled only once.
            if(enemy == null || !enemy.character.IsAlive())
            {
                unequip = true;
                Invoke("Unequip", 0.5f);
            }
        }
        if (timeBeforeShooting < 0f)
        {
            MoveEnemy();
            if(timerToThrowHat > 1f)
            {
                intv -= Time.deltaTime;
                if (intv < 0f)
                {
                    // Adding 0.1 instead of resetting keeps the average rate while capping it at
                    // one shot per frame. With 0.25 s frames, intv drops to -0.25, fires and rises
                    // to -0.15, then drops to -0.4, fires and rises to -0.3.
                    intv += 0.1f;
                    enemy.character.AimAt(MainPlayer.instance.GetCenterPos());
                    enemy.character.ForceAttack();
                }
            } else 
            if(timerToThrowHat < 0.5f && !jogouChapeu)
            {
                MainPlayer.instance.GetCurrentWeapon().griBase.SetAnimatorTrigger("_cutsceneA");
                jogouChapeu = true;
                GameObject pa = Instantiate(hatBulletRef, PlayerCameraControl.instance.transform.position,
                    PlayerCameraControl.instance.transform.rotation, MainPlayer.instance.transform.parent);
                pa.transform.LookAt(enemy.character.headRef.position);
            }

        }
        else
        {
            MoveEnemy();
        }
        
    }

    bool jogouChapeu = false;

    void MoveEnemy()
    {
        if (!enemy || !enemy.character.IsAlive())
        {
            return;
        }
        // The step is walkSpeed × deltaTime × the character's walkSpeed, e.g. 0.5 × 0.02 × 4 =
        // 0.04 units. At walkToPos the direction normalizes to zero and the enemy stays put.
        Vector3 targetpos = enemy.transform.position +
            (walkToPos.position - enemy.transform.position).normalized * walkSpeed * Time.deltaTime * enemy.character.walkSpeed;

        enemy.character.SetPosition(targetpos, false);
    }

    void ThrowHGatAtEnemy()
    {
        if (onHatThrow != null)
        {
            onHatThrow.Invoke();
        }
    }
}
