/*
 * Spreads a boss's health evenly across its visible parts and routes each hit to the part nearest
 * the contact point. Damage left over after a part is destroyed spills onto the next nearest part.
 * Destroyed parts explode and are removed. DoDamage returns the health remaining as a fraction of
 * the maximum, so Init must run first. The whole object spins about its up axis every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DroneBossParts : MonoBehaviour
{
    /// <summary>
    /// Holds only the parts that are still alive; a part is removed when its health reaches zero.
    /// </summary>
    public List<droneparts> dps = new List<droneparts>();
    public GameObject[] parts;
    public float rotateSpeed = 20;
    float totalHealth;

    public GameObject explosionRef;

    public Transform[] hitRef;        

    bool usePoll = true;

    public Material unlitMaterial; // O material que desativa a iluminação
    public Material defaultMaterial; // O material padrão
    public float timeMaterialChange;
    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(Vector3.up, Time.deltaTime * rotateSpeed);
    }

    internal void Init(float healthCurrent, float maxHealth)
    {
        totalHealth = maxHealth;
        // With current health 30 and three parts, each part gets 10. totalHealth takes the
        // maximum, so if current health starts below the maximum, the returned fraction starts
        // below 1.
        float hs = healthCurrent / parts.Length;
        foreach (var part in parts)
        {
            droneparts newdp = new droneparts();
            newdp.health = hs;
            newdp.part = part;
            newdp.meatball = part.GetComponent<MeatBall>();
            if (newdp.meatball)
            {
                newdp.meatball.unlitMaterial = unlitMaterial;
                newdp.meatball.defaultMaterial = defaultMaterial;
            }
            dps.Add(newdp);
        }
    }

    /// <summary>
    /// Counts damage across calls, so a blood effect appears once at least 1 point has landed since
    /// the last effect, not on every hit.
    /// </summary>
    float dmgToNextBlood = 1;
    internal float DoDamage(float damageValue, Vector3 contactPoint)
    {
        
        // The full incoming damage counts toward blood before it is split between parts.
        dmgToNextBlood -= damageValue;
        if (dps.Count <= 0)
        {
            return 0;
        }
        // For parts with 10 health each and 15 damage, the nearest part is blown and 5 damage
        // carries over; the next nearest part then drops to 5.
        while (damageValue > 0 && dps.Count > 0)
        {
            // This starts as the largest distance. A part farther than 66666 units is never
            // chosen, which ends the loop.
            float closest = 66666;
            int index = -1;
            //calculate lowest distance
            for (int i = dps.Count - 1; i >= 0; i--)
            {
                // Parts already destroyed compare false through Unity's object check and are
                // skipped.
                if (dps[i] != null && dps[i].part)
                {
                    float cc = Vector3.Distance(dps[i].part.transform.position, contactPoint);
                    if (cc < closest)
                    {
                        closest = cc;
                        index = i;
                    }
                }
            }
            if (index >= 0)
            {
                float preHealth = dps[index].health;
                dps[index].health -= damageValue;
                // Only positive remaining health absorbs damage, so an overkill never increases
                // the damage carried over.
                if (preHealth > 0)
                {
                    damageValue -= preHealth;
                }
                if (dps[index].health <= 0)
                {
                    BlowThisPart(dps[index]);
                    dps.RemoveAt(index);
                }
                else
                {
                    if (dmgToNextBlood <= 0)
                    {
                        // The blood effect is aimed from the boss center toward the hit.
                        DamageThisPart(dps[index].part.transform.position, contactPoint - transform.position);
                        dmgToNextBlood = 1;
                    }
                    // Every hit on a surviving part asks its MeatBall, if it has one, to show
                    // damage.
                    dps[index].PlayDamage(dps[index].part.transform.position, contactPoint - transform.position);
                }
            }
            if (index < 0 || dps.Count <= 0)
            {
                // -1 ends the loop once no parts are left to take the damage.
                damageValue = -1;
            }
        }
        // Sums only positive health, so the fraction never goes below zero.
        float myhealth = 0;
        for (int i = dps.Count - 1; i >= 0; i--)
        {
            if (dps[i] != null && dps[i].health > 0)
            {
                myhealth += dps[i].health;
            }
        }
        return myhealth / totalHealth;
    }
    private void BlowThisPart(droneparts dp)
    {
        GameObject go;
        // The explosion is parented to the grandparent, which requires this object to have a
        // parent. That way the explosion does not inherit the boss's spin.
        go = Instantiate(explosionRef, dp.part.transform.position, dp.part.transform.rotation, transform.parent.parent);
        Destroy(dp.part);
    }
    private void DamageThisPart(Vector3 pos, Vector3 direction)
    {
        // Blood is shown only when the KriptoFX blood option is enabled.
        if (!GameDataHelper.i.useKriptoFXBlood)
        {
            return;
        }
        // Atan2 of x and z gives the heading from +Z in degrees, and adding 180 reverses it. For a
        // direction of (0,0,1) this gives 180, so the y rotation is 270.
        float dot = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg + 180;
        PoolManager.instance.GetKriptoPooledBlood(pos, Quaternion.Euler(0, 90 + dot, 0));
    }

    /// <summary>
    /// Alternates between the unlit and default materials, five times each and timeMaterialChange
    /// seconds apart, and ends on the default material.
    /// </summary>
    private IEnumerator TrocarMaterialPorTempo(Renderer part)
    {
        part.material = unlitMaterial;
        yield return new WaitForSeconds(timeMaterialChange);
        part.material = defaultMaterial;
        yield return new WaitForSeconds(timeMaterialChange);
        part.material = unlitMaterial;
        yield return new WaitForSeconds(timeMaterialChange);
        part.material = defaultMaterial;
        yield return new WaitForSeconds(timeMaterialChange);
        part.material = unlitMaterial;
        yield return new WaitForSeconds(timeMaterialChange);
        part.material = defaultMaterial;
        yield return new WaitForSeconds(timeMaterialChange);
        part.material = unlitMaterial;
        yield return new WaitForSeconds(timeMaterialChange);
        part.material = defaultMaterial;
        yield return new WaitForSeconds(timeMaterialChange);
        part.material = unlitMaterial;
        yield return new WaitForSeconds(timeMaterialChange);
        part.material = defaultMaterial;
    }
}

/// <summary>
/// Per-part record that pairs a GameObject with its share of health. Init overwrites the default of
/// 5.
/// </summary>
public class droneparts
{
    public float health = 5;
    public GameObject part;
    internal MeatBall meatball;

    internal void PlayDamage(Vector3 position, Vector3 vector3)
    {
        // Parts without a MeatBall show no damage.
        if (meatball)
        {
            meatball.PlayDamage(position, vector3);
        }
    }
}
