/*
 * Cutscene step that hands an enemy to the player's fatality mode, either at once or when the
 * player is close, has the enemy on view and presses fire. Until then it keeps the enemy
 * invincible every frame. With justEndFatality it instead re-enables the enemy, ends the running
 * fatality and turns itself off.
 */
using UnityEngine;
using UnityEngine.Events;

public class CS_AttackEnemy : CS_Base
{
    public EnemyController enemyToHit;

    public Pickup.PickupType pickupType;

    public bool attackAutomatically = true;

    public bool useSlowPickupFlag = true;

    public bool justEndFatality;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // While the player is dead the step waits in place and does nothing.
        if (MainPlayer.instance && (!MainPlayer.instance.IsAlive()))
        {
            return;
        }

        if(justEndFatality)
        {
            if(enemyToHit) 
            { 
                enemyToHit.enabled = true;
            }

            MainPlayer.instance.ForceFatalityEnd();
            gameObject.SetActive(false);
            return;
        }

        //keep the enemy invencible
        if (enemyToHit)
        {
            enemyToHit.GetComponent<CharacterBasic>().SetInvencibility(true);
        }

        if (!attackAutomatically)
        {
            // The prompt is shown again on every frame while the step waits.
            PlayerCameraControl.instance.ShowInteractTextCentered("press MOUSE 1 or MOUSE 2 to TALK");
        }

        // In manual mode the enemy must be less than 3 units away and pass TargetIsOnView with
        // 0.75.
        if (attackAutomatically || ((Vector3.Distance(enemyToHit.transform.position, MainPlayer.instance.transform.position) < 3f)
            && PlayerCameraControl.TargetIsOnView(enemyToHit.transform.position, 0.75f)))
        {
            if (attackAutomatically || PlayerInput.player.GetFireTrigger())
            {
                enemyToHit.enabled = true;
                // Pickups are reset before the chosen pickup, if any, is collected.
                MainPlayer.instance.ResetPickups();
                if (pickupType != Pickup.PickupType.Nothing)
                {
                    MainPlayer.instance.CollectPickup(pickupType, true, true);
                }

                MainPlayer.instance.GetComponent<PlayerControl>().InitFatalityMode(enemyToHit, pickupType, true);

                MainPlayer.instance.GetComponent<PlayerControl>().forceSlowPickupFlag = useSlowPickupFlag;

                // Deactivating stops Update, so the fatality is started only once per activation.
                gameObject.SetActive(false);
            }
        }
    }

}
