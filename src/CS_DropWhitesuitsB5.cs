/*
 * Kills a list of enemies one after another. Start schedules LateAIDisable after 0.5 seconds,
 * which turns off every enemy's AI and starts the sequence. Update then waits 1 second, and after
 * that every enemyKillsInterval seconds it picks a random sword damage type, plays the matching
 * particle effect at the target and deals more damage than the target's current health. After the
 * last enemy it deactivates itself.
 */
using UnityEngine;

public class CS_DropWhitesuitsB5 : MonoBehaviour
{
    public EnemyController[] enemies;
    public float enemyKillsInterval = 0.7f;

    public ParticleSystem[] swordEffects;

    private float intv = 1f;
    private int enemyIndex = 0;
    // Use this for initialization
    void Start()
    {
        Invoke("LateAIDisable", 0.5f);
    }

    private bool booted = false;
    public void LateAIDisable()
    {
        foreach (EnemyController enemy in enemies)
        {
            enemy.enabled = false;
        }

        booted = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (booted)
        {

            intv -= Time.deltaTime;

            if (intv < 0)
            {
                CharacterZero.DamageType dt = CharacterZero.DamageType.SwordHorizontal;
                bool isSlash = true;
                int sE = 0;
                // A ra below 0.3 picks Sword with effect 1 and below 0.6 picks SwordLeft with
                // effect 2. Otherwise it uses the horizontal slash with effect 0, placed at the
                // head instead of the body center, so swordEffects needs at least three entries.
                float ra = pelderen.Utils.Random(0f, 1f);
                if (ra < 0.3f)
                {
                    dt = CharacterZero.DamageType.Sword;
                    isSlash = false;
                    sE = 1;
                }
                else if (ra < 0.6f)
                {
                    dt = CharacterZero.DamageType.SwordLeft;
                    isSlash = false;
                    sE = 2;
                }

                Vector3 di = PlayerCameraControl.instance.transform.forward;
                Vector3 po = enemies[enemyIndex].character.GetCenterPos();
                if (isSlash)
                {
                    po = enemies[enemyIndex].character.headRef.position;
                }

                ParticleSystem ps = swordEffects[sE];
                // The effect sits 0.2 units back toward the camera, while the hit point is only
                // 0.02 units back.
                ps.transform.position = po - di * 0.2f;
                // Enemy and effect are moved to this object's parent, so deactivating this object
                // afterwards does not hide them.
                enemies[enemyIndex].transform.parent = this.transform.parent;
                ps.transform.parent = this.transform.parent;
                ps.Play();
                // Damage of healthCurrent + 1 is always more than the health the enemy has left.
                enemies[enemyIndex].character.DoDamage(enemies[enemyIndex].character.healthCurrent + 1, po - di * 0.02f, dt, di);
                enemyIndex++;
                if (enemyIndex >= enemies.Length)
                {

                    gameObject.SetActive(false);
                    return;
                }

                intv = enemyKillsInterval;
            }
        }
    }
}
