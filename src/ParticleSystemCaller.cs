/*
 * Plays slash and blood particles for two attacks, X and jump. The last slash played decides which
 * blood set PlayBloodEffect uses. Each blood method replays its own slashes too, which keeps that
 * choice unchanged.
 */
using UnityEngine;

public class ParticleSystemCaller : MonoBehaviour
{
    public ParticleSystem[] AttackXSlashes;
    public ParticleSystem[] AttackJumpSlashes;
    public ParticleSystem[] AttackXBlood;
    public ParticleSystem[] AttackJumpBlood;

    /// <summary>
    /// Set by the slash methods and read by PlayBloodEffect.
    /// </summary>
    private int lastAttack = 0; //0: X, 1: Jump

    public void PlaySlashX()
    {
        foreach (ParticleSystem ps in AttackXSlashes)
        {
            ps.Play();
        }

        lastAttack = 0;
    }

    public void PlaySlashJump()
    {
        foreach (ParticleSystem ps in AttackJumpSlashes)
        {
            ps.Play();
        }

        lastAttack = 1;
    }

    public void PlayBloodEffect()
    {
        if (lastAttack == 0)
        {
            PlayBloodX();
        }
        else
        {
            PlayBloodJump();
        }
    }

    public void PlayBloodX()
    {
        foreach (ParticleSystem ps in AttackXBlood)
        {
            ps.Play();
        }
        PlaySlashX();
    }
    public void PlayBloodJump()
    {
        foreach (ParticleSystem ps in AttackJumpBlood)
        {
            ps.Play();
        }
        PlaySlashJump();
    }
}
