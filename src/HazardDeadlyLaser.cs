/*
 * Laser trap that damages the main player on contact: once on entry, then scaled by frame time
 * while the player stays inside. The first enemy that touches it takes damage, is flagged as a
 * laser bonus candidate, and switches the lasers off for good.
 */
using UnityEngine;

public class HazardDeadlyLaser : MonoBehaviour
{
    public UnityEngine.GameObject explosionOnHit;
    public Transform lasers;

    float laserDamageToPlayer = 2f;
    bool lasersActive = true;
    /// <summary>
    /// Starts at 0, so an entry in the trap's first half second is ignored just like a repeat hit.
    /// </summary>
    float noIncidentsWithPlayerSince;

    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (!lasersActive) { return; }
        ProcessCollision(other, 1);
    }

    private void OnTriggerStay(Collider other)
    {
        if (!lasersActive) { return; }
        // Passing Time.deltaTime makes staying damage add up per second instead of per frame.
        ProcessCollision(other, Time.deltaTime);
    }

    void Update()
    {
        noIncidentsWithPlayerSince += Time.deltaTime;
    }

    private void ProcessCollision(Collider other, float r = 1f)
    {
        bool wasMatchingPlayer = false;

        if (MainPlayer.IsMainPlayer(other.gameObject))
        {
            // Entry hits within 0.5 s of the last incident are skipped; staying contact is not
            // throttled.
            if (r == 1f && noIncidentsWithPlayerSince < 0.5f) { return; }
            if (MainPlayer.instance.IsAlive())
            {
                noIncidentsWithPlayerSince = 0f;

                Vector3 posDir = transform.position;
                posDir.y = MainPlayer.instance.transform.position.y;

                if (MainPlayer.instance.IsOnDash()) { r *= 0.5f; }

                float midTimeMultiplier = 0.5f;
                if (MadMulletCopTM.IsHardMode()) { midTimeMultiplier = 0.75f; }

                if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.AntiLaserTech))
                { r *= 0.5f; }

                // Example: if GetInstakillDamage returned 8, an entry hit deals 4 × 1 × 0.5 = 2.
                // With dash and AntiLaserTech both halving r, it deals 4 × 0.25 × 0.5 = 0.5.
                MainPlayer.instance.DoDamage(GetDamageValue()* r * midTimeMultiplier, this.transform.position, CharacterZero.DamageType.Laser, this.transform.forward);
                wasMatchingPlayer = true;
            }
        }
        else
        {
            CharacterBasic enemy;
            // Uses the rigidbody's object when the collider belongs to one; otherwise it uses the
            // collider's own object.
            if (other.attachedRigidbody)
                enemy = other.attachedRigidbody.GetComponent<CharacterBasic>();
            else
                enemy = other.GetComponent<CharacterBasic>();

            if (enemy != null)
            {
                enemy.FlagLaserBonusCandidate();
                enemy.DoDamage(this.laserDamageToPlayer * r, this.transform.position, CharacterZero.DamageType.Laser, this.transform.forward);
                wasMatchingPlayer = true;
                lasers.gameObject.SetActive(false);
                lasersActive = false;
            }

        }

        // r stays 1 only on an entry hit that no multiplier reduced, so per-frame contact or a
        // halved hit spawns no explosion.
        if (wasMatchingPlayer && r == 1f && explosionOnHit)
        {
            UnityEngine.GameObject.Instantiate(explosionOnHit, this.transform.position, this.transform.rotation, this.transform.parent);
        }
    }

    private float GetDamageValue()
    {
        // Overwrites the field, so enemies hit later take this half-instakill value; before any
        // player hit they take 2.
        laserDamageToPlayer = MainPlayer.GetInstakillDamage() / 2f;
        return this.laserDamageToPlayer;
    }

}
