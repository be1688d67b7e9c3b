/*
 * Damaging floor: a character entering its trigger takes damage at once and is then kept in chars,
 * where Update deals another hit for every damageIntervalSecs of contact. Each listed character is
 * registered with AddHazardDamager and unregistered with RemoveHazardDamager when it leaves, dies,
 * or the floor is shut by DisableNow. Shock and Fall floors kill non-player characters outright
 * without listing them. Acid never harms non-players, and a dashing player takes no hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class HazardEletricFloor : MonoBehaviour
{

    /// <summary>
    /// Holds at most one entry per character, since entry checks NotOnList first.
    /// </summary>
    List<CharOnTouch> chars = new List<CharOnTouch>();

    public float damageIntervalSecs = 1f;
    public float damage = 1f;
    public CharacterZero.DamageType damageType;
    public bool damagePlayerOnly = false;

    private float check = 0;

    void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer("Hazard");

        // Fire and Acid floors tick once per second whatever the inspector value says.
        if (damageType == CharacterZero.DamageType.Fire || damageType == CharacterZero.DamageType.Acid)
        { this.damageIntervalSecs = 1; }
    }

    private void Update()
    {
        // Walks backwards so that RemoveAt, and removals made inside ApplyDamageTo when a
        // character has died, never skip an entry.
        for (int a = chars.Count - 1; a >= 0; a--)
        {
            if (chars[a] == null || chars[a].cb == null)
            { chars.RemoveAt(a); continue; }
            else
            {
                chars[a].timeOnIt += Time.deltaTime;
                // Subtracting instead of zeroing keeps the remainder. With a 1 s interval and 0.4
                // s frames, time goes 0.4, 0.8, 1.2, deals a hit, and continues from 0.2. There is
                // at most one hit per frame.
                if (chars[a].timeOnIt > damageIntervalSecs) { chars[a].timeOnIt -= damageIntervalSecs; ApplyDamageTo(chars[a].cb); }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!enabled)
            return;

        // Looks only at the collider's own object, not its rigidbody.
        CharacterBasic enemy = other.GetComponent<CharacterBasic>();
        bool isMainPlayer = MainPlayer.IsMainPlayer(other);

        if (damagePlayerOnly && !isMainPlayer) { return; }

        if (enemy && NotOnList(enemy))
        {
            if (!isMainPlayer)
            {
                // Shock and Fall kill non-player characters on entry and return before they are
                // listed.
                if (damageType == CharacterZero.DamageType.Shock)
                {
                    enemy.PlayInstantShockDeath();
                    return;
                }
                else if (damageType == CharacterZero.DamageType.Fall)
                {
                    if (enemy.IsAlive())
                    {
                        ScoreSystem.GrantScore(ScoreSystem.ScoreType.SeeYa, enemy.GetCenterPos());
                        AudioManager.instance.PlayAudio("event:/SFX/SFX_Gameplay/sfx_gp_enemy/enemyDeathFall", enemy.gameObject);
                        enemy.healthCurrent = -1f;
                        enemy.GetKilled(CharacterZero.DeathType.flying);
                        return;
                    }
                    // A character that is already dead when it falls in is ignored.
                    return;
                }
            }

            // The first hit lands on entry, before the interval timer starts.
            ApplyDamageTo(enemy);
            chars.Add(new CharOnTouch(enemy));
            enemy.AddHazardDamager(this);
        }

    }

    /// <summary>
    /// Unlike RemoveFromList, this leaves the character's hazard registration untouched.
    /// </summary>
    internal void RemoveCharacterFromList(CharacterBasic cz)
    {
        foreach (var charontouch in chars)
        {
            if (charontouch != null)
            {
                if (charontouch.cb == cz)
                {
                    chars.Remove(charontouch);
                    // Leaving the loop right after Remove avoids the exception a foreach raises
                    // when its list changes.
                    break;
                }
            }
        }
    }

    void ApplyDamageTo(CharacterBasic cz)
    {
        if (!enabled) { return; }

        if (!cz.IsAlive())
        {
            RemoveFromList(cz);
            return;
        }

        float dmg = damage;

        if (MainPlayer.IsMainPlayer(cz.gameObject))
        {//Do not do damage if player has dash active
            // Fall floors never damage the player, while Fire and Acid deal the player a flat 1
            // each second.
            if (damageType == CharacterZero.DamageType.Fall) { return; }

            if (damageType == CharacterZero.DamageType.Fire)
            {
                dmg = 1f;
                damageIntervalSecs = 1;
            }
            else if (damageType == CharacterZero.DamageType.Acid)
            {
                dmg = 1f;
                damageIntervalSecs = 1;
            }

            // The dash check comes after the interval changes, so a dashing player's contact time
            // still runs but no hit lands.
            if (MainPlayer.instance.IsOnDash()) { return; }
        }
        else
        { 
            if (damageType == CharacterZero.DamageType.Acid) { return; } 
        }

        cz.DoDamage(dmg, this.transform.position, damageType, transform.up);
    }

    void OnTriggerExit(Collider other)
    {
        CharacterBasic enemy = other.GetComponent<CharacterBasic>();

        // Exit does not check enabled, so characters still leave the list of a disabled floor.
        if (enemy && !NotOnList(enemy))
        {
            RemoveFromList(enemy);

            if (MainPlayer.IsMainPlayer(other))
            {

            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (!enabled)
            return;

        CharacterBasic enemy = collision.collider.GetComponent<CharacterBasic>();

        if (enemy && !NotOnList(enemy))
        {
            RemoveFromList(enemy);
        }
    }

    private void OnDisable()
    {
        for (int a = chars.Count-1; a >= 0; a--)
        {
        }
    }

    void RemoveFromList(CharacterBasic cz)
    {
        foreach (var charontouch in chars)
        {
            if (charontouch != null)
            {
                if (charontouch.cb == cz)
                {
                    cz.RemoveHazardDamager(this);
                    chars.Remove(charontouch);
                    break;
                }
            }
        }
    }

    bool NotOnList(CharacterBasic cz)
    {
        foreach (var charontouch in chars)
        {
            if (charontouch != null)
            {
                if (charontouch.cb == cz)
                { return false; }
            }
        }
        return true;
    }

    /// <summary>
    /// Unregisters from every listed character before clearing the list, then disables the
    /// component, so Update stops and the enabled checks ignore later entries.
    /// </summary>
    internal void DisableNow()
    {
        foreach (var charontouch in chars)
        {
            if (charontouch != null)
            {
                if (charontouch.cb != null)
                {
                    charontouch.cb.RemoveHazardDamager(this);
                }
            }
        }

        chars.Clear();
        this.enabled = false;
    }
}

/// <summary>
/// Pairs a character with the contact time gathered since its last hit.
/// </summary>
public class CharOnTouch
{
    public CharacterBasic cb;
    public float timeOnIt;

    public CharOnTouch(CharacterBasic cb)
    {
        this.cb = cb;
    }
}
