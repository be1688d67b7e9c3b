/*
 * Enemy controller that leaves its hostile update to the base controller and exposes two tunable
 * float settings alongside its start-up hook.
 */
using UnityEngine;

public class EnemyControllerHydraNode : EnemyController {
    


    public override void StartController() {
        base.StartController();
        if (MainPlayer.instance) {
            var vectorPlayerToEnemy = MainPlayer.instance.transform.position - transform.position;
        }
    }

    public float detonationTimer = 2f;
    public float distanceToExplode = 2.5f;

    internal override void UpdateStateHostile() {
        base.UpdateStateHostile();
        
    }
}
