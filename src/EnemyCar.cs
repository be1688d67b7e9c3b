/*
 * Enemy car that carries one shooter at a time. A rider is created at start, and once a second
 * LateUpdateChar checks the current rider. Each death brings a replacement at a seat not used yet,
 * until the number of deaths reaches the seat count, when the car destroys itself. Its
 * EnemyAttackSystem link decides whether a rider is a zombie, and when the car is killed it blows
 * up any riders still aboard.
 */
using System.Collections.Generic;
using UnityEngine;
using pelderen;

public class EnemyCar : Breakable
{
    public ItemToSort[] objsToSort;
    List<Transform> remainingSeats = new List<Transform>();
    List<EnemyController> shooters = new List<EnemyController>();

    const int zombieIndex = 1;

    public override void StartChar()
    {
        base.StartChar();
        // Seat 0 stays out of the pool and serves as the fallback once every other seat is used.
        for(int i = 1; i < carSeats.Length;i++)
        {
            remainingSeats.Add(carSeats[i]);
        }

        // Deactivates every prefab entry from index 1 on.
        for(int i = 1; i < objsToSort.Length;i++)
        {
            objsToSort[i].obj.SetActive(false);        
        }

        CreateShooter();
    }

    float interval = 1f;
    public ParticleSystem explosionToUse;
    public Transform[] carSeats;

    private void CreateShooter()
    {
        Vector3 seatPosition = carSeats[0].position;
        if (remainingSeats.Count > 0)
        {
            int index = Utils.Random(0, remainingSeats.Count);
            seatPosition = remainingSeats[index].position;
            remainingSeats.RemoveAt(index);
        }

        // Rider choice: index 1 while the system still has zombies to hand out and there are at
        // least two entries; index 0 once the linked system has none left; a random entry only
        // when no system is linked.
        int finalIndex = Utils.Random(0, objsToSort.Length);

        bool zombieAnnounced = false;
        if ((objsToSort.Length > 1) && (enemyAttackSystem) && ( enemyAttackSystem.zombiesLeft > 0))
        {
            finalIndex = zombieIndex;
            enemyAttackSystem.zombiesLeft--;
            zombieAnnounced = true;
            if (enemyAttackSystem.zombiesLeft <= 0)
                enemyAttackSystem.FlagNoZombiesToSendAnymore();
        }
        else if((enemyAttackSystem) && (enemyAttackSystem.zombiesLeft <= 0))
        {
            finalIndex = 0;
        }

        GameObject enemyPrefab = Instantiate(objsToSort[finalIndex].obj, seatPosition, objsToSort[finalIndex].obj.transform.rotation, transform);
        currentShooter = enemyPrefab.GetComponent<EnemyController>();

        // Zombies are registered with the boss through the attack system.
        if(zombieAnnounced)
            enemyAttackSystem.AddZombieToRegister(currentShooter);

        shooters.Add(currentShooter);
        enemyPrefab.SetActive(true);
    }

    internal override void GetKilled(CharacterZero.DeathType killcode = CharacterZero.DeathType.standard)
    {
        base.GetKilled(killcode);
        //blow up all seats too        
        for (int i = 0; i < shooters.Count; i++)
        {
            EnemyController eec = shooters[i];
            if (eec)
            {
                if (eec.IsAlive())
                {
                    // Only living riders still parented to this car are blown up.
                    if (eec.transform.parent == transform)
                        eec.character.BlowFullyNow();
                }
            }
        }
        shooters.Clear();

        if (explosionToUse)
        {
            explosionToUse.gameObject.SetActive(true);
            // Reparented to the car's parent, so the effect no longer follows the car's transform.
            explosionToUse.transform.parent = transform.parent;
            explosionToUse.Play();
        }
        PlayerCameraControl.ExplosionHappenedAt(PlayerCameraControl.instance.transform.position + Vector3.forward, 90f, false);
    }

    public override void LateUpdateChar()
    {
        base.LateUpdateChar();

        interval -= Time.deltaTime;
        if(interval < 0)
        {
            interval = 1f;
            CheckIfReplacementNeeded();
        }
    }

    int numKilled = 0;


    private void CheckIfReplacementNeeded()
    {
        // With three seats, for example, the first and second deaths spawn new riders. The third
        // death brings numKilled to 3, and the car then takes damage above its health, credited to
        // the player.
        if ((currentShooter == null) || (!currentShooter.IsAlive()))
        {
            numKilled++;
            if (numKilled < carSeats.Length)
            {
                CreateShooter();
            }
            else
                DoDamage(healthCurrent+1f, transform.position, CharacterZero.DamageType.Standard, transform.up, MainPlayer.instance);
        }
    }


    EnemyController currentShooter;

    EnemyAttackSystem enemyAttackSystem;
    internal void GetSystemLink(EnemyAttackSystem enemyAttackSystem)
    {
        this.enemyAttackSystem = enemyAttackSystem;
    }
}

/// <summary>
/// Serializable, so arrays of it can be edited in the Unity inspector.
/// </summary>
[System.Serializable]
public class ItemToSort
{
    public GameObject obj;

}
