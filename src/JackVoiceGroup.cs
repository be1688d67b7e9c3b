/*
 * Shared cooldown for a set of voice categories: SetCooldown starts the timer, Update counts it
 * down each frame, and any category in the set counts as on cooldown while the timer stays
 * positive.
 */
using UnityEngine;

[System.Serializable]
public class JackVoiceGroup
{
    public JackVoiceCategory.JackVoiceCat[] categories;
    public float cooldownTime = 5f;

    private float cooldown;

    public bool IsOnCooldown(JackVoiceCategory.JackVoiceCat cat)
    {
        foreach (var catsub in categories)
        {
            if (catsub == cat)
            {
                return cooldown > 0f;
            }
        }
        return false;
    }

    internal bool Contains(JackVoiceCategory.JackVoiceCat cat)
    {
        foreach (var catsub in categories)
        {
            if (catsub == cat)
            {
                return true;
            }
        }
        return false;
    }

    internal void SetCooldown()
    {
        cooldown = cooldownTime;
    }

    internal void Update()
    {
        // The timer keeps falling below zero; only its sign matters to IsOnCooldown.
        cooldown -= Time.deltaTime;
    }
}
