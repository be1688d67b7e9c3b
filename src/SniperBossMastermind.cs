/*
 * Runs the sniper boss encounter: a body-count phase spawns snipers one or two at a time from wave
 * spawn points, then the boss appears once enough snipers die or the player is nearly dead. Update
 * polls live snipers, counts kills, recomputes a pressure ratio and tops the sniper count back up;
 * SetNextEnemy either spawns a sniper or switches to the boss, and EndBossFight closes the sniper
 * phase so Update stops polling. SniperBossData keeps each wave's spawn points and remaining
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using pelderen;

public class SniperBosssMastermind : MonoBehaviour
{
    public SniperBossData[] enemyWaves;
    public GameObject[] enemies;
    int currentWave;
    public bool autoInitBoss;
    public CharacterBasic bossCharacter;

    public UnityEvent onBossEnter;
    List<EnemyControllerSniper> currentEnemy = new List<EnemyControllerSniper>();
    int deceasedEnemies;
    /// <summary>
    /// Starts at 1, so it ends one above the sum of all waves' numEnemies.
    /// </summary>
    int totalEnemies = 1;
    int enemiesLeft=1;
    bool bossFightIsOn;

    float generalRatio;
    public float maxEnemiesForRatio = 40;
    int simultaneousSnipers = 1;

    public int minEnemiesToBoss = 7;

    public float masterDifficultyRatio = 0.5f;

    private void Awake()
    {
        bossCharacter.gameObject.SetActive(false);
        foreach (SniperBossData data in enemyWaves)
        {
            totalEnemies += data.numEnemies;
            foreach (Transform t in data.possiblePositions)
            {
                t.gameObject.SetActive(false);
            }
        }
        enemiesLeft = totalEnemies;
    }

    private void Start()
    {
        if (autoInitBoss)
        {
            InitBossFight();
        }
    }


    void Update()
    {
        bool statusChanged = false;
        if (bossFightIsOn)
        {
            int onScene = 0;
            // Walks backwards so RemoveAt does not shift unvisited entries; a destroyed sniper
            // counts as a kill just like a dead one.
            for (int i = currentEnemy.Count - 1; i >= 0; i--)
            {
                EnemyControllerSniper ene = currentEnemy[i];
                if (ene && ene.character.IsAlive())
                {
                    onScene++;
                }
                else
                {
                    currentEnemy.RemoveAt(i);
                    deceasedEnemies++;
                    enemiesLeft--;
                    UpdateBossHealth();
                    statusChanged = true;
                }
            }
            if (currentEnemy.Count <= 0 && bossCharacter.gameObject.activeSelf)
            {
                EndBossFight();
                statusChanged = false;
            }


            if (statusChanged)
            {
                if (generalRatio > 0.35f || deceasedEnemies >= 2)
                {
                    simultaneousSnipers = 2;
                }
                // Spawns simultaneousSnipers minus the live count: with 2 wanted and 0 alive, i
                // runs 1 then 0. A spawn may bring in the boss and end the fight, hence the check.
                for (int i = simultaneousSnipers - currentEnemy.Count - 1; i >= 0; i--)
                {
                    if(!bossFightIsOn) { return; }
                    SetNextEnemy();
                }
            }
        }
    }

    private void UpdateBossHealth()
    {
        float kills = deceasedEnemies;
        // Kills cap at 17, so the kill half tops out at 17/18. Example: 7 kills with the player at
        // 60% health give 0.389 and 0.4, averaging 0.394, past the 0.35 that allows a second
        // sniper.
        if (kills > 17) { kills = 17; }
        float rato1 = kills / 18f;
        float rato2 = 1f-MainPlayer.instance.GetRealHealthRatio();
        generalRatio = (rato1*0.5f) + (rato2*0.5f);
        Debug.Log("rato1: " + rato1+" rato2: "+ rato2 + " ratof: " + generalRatio);
    }

    private void EndBossFight()
    {
        bossFightIsOn = false;
        foreach (EnemyControllerSniper ene in currentEnemy)
        {
            if (ene && ene.character.IsAlive())
            {


                ene.SetDuckNOW();
            }
        }
        currentEnemy.Clear();
    }

    public void InitBossFight()
    {
        if (!MadMulletCopTM.IsEndlessGame()) { MainPlayer.instance.AssignDeathHolder(gameObject); }
        foreach (SniperBossData data in enemyWaves)
        {
            data.Init();
        }
        currentWave = 0;
        InGameHud.instance.cutsceneSys.ShowCutscene("Boss 3 body count", null);
        SetNextEnemy();
        bossFightIsOn = true;
        // Full health is stored as the maximum before current health is scaled, so the boss can
        // start below full.
        bossCharacter.healthMax = bossCharacter.healthCurrent;
        float rato = PlayerDataHelper.instance.GetBossKillerRatio();
        bossCharacter.healthCurrent = bossCharacter.healthCurrent*rato;
        // With 7 and a ratio of 0.5, 3.5 rounds to the even 4.
        minEnemiesToBoss = Mathf.RoundToInt((minEnemiesToBoss + 0) * rato);
        Debug.Log("enemies to boss: " + minEnemiesToBoss + " ratio: "+ rato);
        MusicPlayer.instance.PlaySniperBoss();
    }

    private void ShowBoss()
    {
        EndBossFight();
        InGameHud.instance.cutsceneSys.HideCutscene("Boss 3 body count");
        bossCharacter.gameObject.SetActive(true);
        bossCharacter.GetComponent<EnemyController>().SetExplicitTarget(MainPlayer.instance);
        InGameHud.instance.ShowBossBar(bossCharacter, false);
        onBossEnter.Invoke();
    }

    public void PlayerKilled()
    {
        if (MadMulletCopTM.IsEndlessGame()) { return; }
        if (bossCharacter.gameObject.activeSelf)//already in battle and died
        {
            bossCharacter.GetComponent<CharacterBossSniper>().ForceEndOfBattle();
            return;
        }
        // Outside endless mode a death before the boss appears is not final: the player is left at
        // 0.1 health and the boss comes in.
        MainPlayer.instance.healthCurrent = 0.1f;
        ShowBoss();
    }

    private void SetNextEnemy()
    {
        // Advances only once the current wave is used up; the last wave is never left.
        if (enemyWaves[currentWave].numEnemies <= 0 && currentWave < enemyWaves.Length - 1)
        {
            currentWave++;
        }
        if (!MadMulletCopTM.IsEndlessGame())
        {
            if (deceasedEnemies >= minEnemiesToBoss || MainPlayer.IsAlmostDead())
            {
                Debug.Log("show sniper boss because - deceasedEnemies: " + deceasedEnemies + ">=" + minEnemiesToBoss + " || player almost dead: " + MainPlayer.IsAlmostDead());
                ShowBoss();
                return;
            }
        }
        


        GameObject selected = Instantiate(enemies[Utils.Random(0, enemies.Length)]) as GameObject;
        Transform spawn = enemyWaves[currentWave].GetRandomSpawnRef();
        selected.transform.position = spawn.position;
        // Awake deactivated the spawn points, so parenting under one would leave the sniper
        // inactive.
        selected.transform.parent = spawn.parent;
        selected.SetActive(true);
        EnemyControllerSniper sniper = selected.GetComponent<EnemyControllerSniper>();
        currentEnemy.Add(sniper);
        sniper.SetExplicitTarget(MainPlayer.instance);
        // Example: 10 kills with a max of 40 give 0.25, then 0.1875 with two snipers, and with
        // masterDifficultyRatio 0.5 the sniper gets about 0.122.
        float rati = Mathf.Clamp(deceasedEnemies, 0, maxEnemiesForRatio) / maxEnemiesForRatio;
        if (simultaneousSnipers > 1) { rati *= 0.75f; }
        if (rati < 0.05f) { rati = 0.05f; }
        sniper.SetDiffRatio(rati*masterDifficultyRatio*1.3f);
        enemyWaves[currentWave].numEnemies--;
    }

}
[System.Serializable]
public class SniperBossData
{
    public List<Transform> possiblePositions;
    List<Transform> savedRefs = new List<Transform>();
    public int numEnemies=3;

    public void Init()
    {
        foreach(Transform t in possiblePositions)
        {
            savedRefs.Add(t);
        }
    }

    internal Transform GetRandomSpawnRef()
    {
        if (possiblePositions.Count <= 0)
        {
            foreach (Transform t in savedRefs)
            {
                possiblePositions.Add(t);
            }
        }
        int i = Utils.Random(0, possiblePositions.Count);
        Transform ret = possiblePositions[i];
        // Draws without replacement, but the last remaining point is never removed and comes back
        // on every later call; the refill above uses the copy made by Init.
        if (possiblePositions.Count > 1)
        {
            possiblePositions.RemoveAt(i);
        }
        return ret;
    }
}
