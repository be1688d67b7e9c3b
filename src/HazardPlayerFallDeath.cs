/*
 * Kill zone for falls. A living main player is teleported to respawnRef or, without one, takes
 * Fall damage of twice GetMaxTime. A living enemy gets the SeeYa score and a fall sound, its
 * health is set to -1, and it dies with a flying death. In the editor, gizmos mark the respawn
 * point.
 */
using UnityEngine;

public class HazardPlayerFallDeath : MonoBehaviour
{
    public Transform respawnRef;
     
    void OnTriggerEnter(Collider other)
    {
        if (!enabled)
            return;

        CharacterBasic enemyCB = other.GetComponent<CharacterBasic>();

        // The player test comes first, so the player never takes the enemy's score-and-kill branch
        // even though it may carry a CharacterBasic.
        if (MainPlayer.IsMainPlayer(other))
        {
            if (MainPlayer.instance.IsAlive())
            { ProcessFallEvent(); }
        }
        else if (enemyCB && enemyCB.IsAlive())
        {
            ScoreSystem.GrantScore(ScoreSystem.ScoreType.SeeYa, enemyCB.GetCenterPos());
            AudioManager.instance.PlayAudio("event:/SFX/SFX_Gameplay/sfx_gp_enemy/enemyDeathFall", enemyCB.gameObject);
            enemyCB.healthCurrent = -1f;
            enemyCB.GetKilled(CharacterZero.DeathType.flying);
        }
    }

    void ProcessFallEvent()
    {
        if (respawnRef)
        {
            MainPlayer.instance.TeleportAt(respawnRef);
        }
        else
        {
            MainPlayer.instance.DoDamage(MainPlayer.instance.GetMaxTime() * 2f, this.transform.position, CharacterZero.DamageType.Fall, transform.up);
        }
    }

    void OnDrawGizmos()
    {
        if (respawnRef)
        {
            // Drawing gizmos also renames the referenced transform in the scene.
            respawnRef.name = "-=Respawn Point=-";
            Color c = Color.green;
            c.a = 0.5f;

            Gizmos.color = c;
            Gizmos.DrawCube(respawnRef.position, new Vector3(0.6f, 2f, 0.6f));
            Gizmos.DrawLine(this.transform.position, respawnRef.position);

            Gizmos.color = Color.green;
            // These three lines form an arrow one unit long along respawnRef.forward, 0.6 wide at
            // its base.
            Gizmos.DrawLine(respawnRef.position, respawnRef.position + respawnRef.forward);
            Gizmos.DrawLine(respawnRef.position + respawnRef.right * 0.3f, respawnRef.position + respawnRef.forward);
            Gizmos.DrawLine(respawnRef.position + respawnRef.right * -0.3f, respawnRef.position + respawnRef.forward);
        }
    }

}
