/*
 * Runs the car waves of a boss fight and the shared separation steering for registered boid
 * agents. SendMoreCars sets a quota and car type. UpdateEnemySpawn then spawns cars on a timer, up
 * to maxEnemyCars at once, and prunes destroyed ones. When the quota is spent and the last car is
 * gone, it calls CarsDefeated on the FinalbossMastermind passed to GetMasterlink. SendZombieCars
 * also sets zombiesLeft, which each EnemyCar reads and lowers when it picks a rider.
 */
using System.Collections.Generic;
using UnityEngine;
using pelderen;

public class EnemyAttackSystem : MonoBehaviour
{
    public static EnemyAttackSystem instance;
    List<BoidAgent> boids = new List<BoidAgent>();
    FinalbossMastermind finalbossMastermind;

    public GameObject[] hardcodedEnemies;
    public Transform[] spawnPoint;
    public GameObject[] enemyCarReferenceOne;
    public GameObject[] enemyCarReferenceTwo;
    GameObject[] carsToSend;

    public Transform playerCar;

    /// <summary>
    /// Cap on cars alive at the same time; maxCars below is how many the current wave still has to
    /// spawn.
    /// </summary>
    public int maxEnemyCars = 3;
    List<GameObject> activeCars = new List<GameObject>();

    bool isActive;

    internal void GetMasterlink(FinalbossMastermind finalbossMastermind)
    {
        this.finalbossMastermind = finalbossMastermind;
    }

    void Awake()
    {        
        instance = this;        
    }

    public int maxCars;

    /// <summary>
    /// When hardcoded cars exist they replace this wave, so no further cars spawn for it, and the
    /// array is emptied so they are used only once.
    /// </summary>
    public void SendMoreCars(int howMany, int typeOfCars = 0)
    {


        if ((hardcodedEnemies != null) && (hardcodedEnemies.Length > 0))
        {
            howMany = 0;
            foreach (GameObject curCar in hardcodedEnemies)
            {
                if (curCar)
                {
                    curCar.GetComponent<EnemyCar>().GetSystemLink(this);
                    activeCars.Add(curCar);
                    curCar.SetActive(true);
                    howMany++;
                }
                
            }

                howMany = 0;
                hardcodedEnemies = new GameObject[0];
        }

        maxCars = howMany;
        // Type 0 uses the first reference set; any other value uses the second.
        if (typeOfCars == 0)
        {
            carsToSend = enemyCarReferenceOne;
        }
        else if (typeOfCars == 1)
        {
            carsToSend = enemyCarReferenceTwo;
        }
        else
            carsToSend = enemyCarReferenceTwo;
        
        Debug.Log("Send more cars! Type: " + typeOfCars);
        isActive = true;



    }

    internal void FlagNoZombiesToSendAnymore()
    {

    }

    internal void AddZombieToRegister(EnemyController zomb)
    {
        finalbossMastermind.AddZombieToRegister(zomb);
    }

    internal int zombiesLeft;

    public void Update()
    {
        UpdateBoids();
        UpdateEnemySpawn();
    }


    float carSpawnTimer;
    private void UpdateEnemySpawn()
    {
        if (!isActive)
            return;

        // The spawn delay grows with the cars on the field: 3 s with none, 4.75 s with one, 6.5 s
        // with two. The timer resets while at the cap or with nothing left to send.
        if ((activeCars.Count < maxEnemyCars) && (maxCars > 0))
        {
            carSpawnTimer += Time.deltaTime;
            if(carSpawnTimer > 3f + (activeCars.Count * 1.75f))
            {
                SpawnNewEnemyCar();
                carSpawnTimer = 0;
            }
            
        }
        else
        {
            carSpawnTimer = 0;
        }

        // Destroyed cars compare equal to null in Unity and are dropped here, and walking
        // backwards keeps indices valid during RemoveAt. CarsDefeated fires once, when the last
        // car of a spent wave disappears, because isActive is cleared along with it.
        for(int i = activeCars.Count-1; i >= 0;i--)
        {
            if (activeCars[i] == null)
            {
                activeCars.RemoveAt(i);
                if ((isActive) && (maxCars <= 0) && (activeCars.Count == 0)) 
                {
                    isActive = false;
                    finalbossMastermind.CarsDefeated();
                }
            }
        }
    }

    private void SpawnNewEnemyCar()
    {

        //points too close to the player will be ignored.
        List<Transform> newSpawnPoints = new List<Transform>();
        // Keeps only points more than 2.125 units from the player along z.
        foreach(Transform point in spawnPoint)
        {
            if (Mathf.Abs(point.position.z - playerCar.position.z) > 2.125f)
            {
                newSpawnPoints.Add(point);
            }
        }

        int point1 = Utils.Random(0, newSpawnPoints.Count);

        Vector3 place = newSpawnPoints[point1].position + Utils.RandomVec3(0.2f, 0f, 0.2f);
        GameObject carPrefabTemp = carsToSend[Utils.Random(0, carsToSend.Length)];
        // Placed at the chosen point plus a random offset from Utils.RandomVec3, with the prefab's
        // rotation and under the prefab's parent; each spawn uses up one unit of maxCars.
        GameObject newCarWrapper = Instantiate(carPrefabTemp, place, carPrefabTemp.transform.rotation, carPrefabTemp.transform.parent);

        newCarWrapper.GetComponent<EnemyCar>().GetSystemLink(this);

        activeCars.Add(newCarWrapper);
        newCarWrapper.SetActive(true);
        maxCars--;
    }

    private void UpdateBoids()
    { 
        for(int i = 0; i < boids.Count;i ++)
        {
            BoidAgent curBoid = boids[i];
            Vector3 moveVector = Vector3.zero;
            int numOfBoidsToAvoid = 0;
            for (int o = 0; o < boids.Count; o++)
            {
                BoidAgent bla = boids[o];
                if (curBoid != bla)
                {
                    Vector3 distance = curBoid.transform.position - bla.transform.position;
                    float diststring = distance.magnitude;
                    float bound = curBoid.GetBound();

                    if ((diststring < bound) && (diststring != 0))
                    {
                        // Each neighbour inside the bound pushes away along the offset with
                        // strength 1/distance, so one at 0.5 contributes length 2 and one at 2
                        // contributes 0.5. Identical positions are skipped to avoid dividing by
                        // zero. The sum is averaged over the neighbours counted, and a boid with
                        // no neighbour in range gets no SetSteer call.
                        moveVector += (distance.normalized / diststring);
                        numOfBoidsToAvoid++;
                    }
                }
            }
            if (numOfBoidsToAvoid > 0)
                curBoid.SetSteer( moveVector / (numOfBoidsToAvoid+0f));
        }
    }

    public bool HaveActiveCars()
    {
        return activeCars.Count > 0;
    }

    /// <summary>
    /// Zeroes the quota, deals each live car more damage than its current health, and clears
    /// isActive so the spawn loop stops and does not report CarsDefeated for these cars.
    /// </summary>
    internal void KillAllCars()
    {
        maxCars = 0;
        foreach(GameObject curCar in activeCars)
        {
            if(curCar)
            {
                EnemyCar eec = curCar.GetComponent<EnemyCar>();
                if (eec)
                {
                    eec.DoDamage(eec.healthCurrent + 1f, eec.transform.position, CharacterZero.DamageType.Standard, Vector3.up);
                }
            }
        }
        isActive = false;
    }

    /// <summary>
    /// Static registration for UpdateBoids; ignored when no instance exists yet.
    /// </summary>
    public static void AddBoid(BoidAgent boid, bool addIt)
    {
        if (!instance)
            return;

        if (addIt)
            instance.boids.Add(boid);
        else
            instance.boids.Remove(boid);
    }

    /// <summary>
    /// zombiesLeft tells the cars of this wave how many of their riders become zombies; the cars
    /// come from the second reference set.
    /// </summary>
    internal void SendZombieCars(int numCars, int numZombies)
    {
        Debug.Log("-Send Zombie cars!");
        zombiesLeft = numZombies;
        SendMoreCars(numCars, 1);
    }
}
