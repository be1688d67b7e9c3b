using UnityEngine;

/// <summary>
/// Idle enemy state: switches to "targetAcquired" once the player is within 6 units, and does so
/// once per state entry.
/// </summary>
public class StateEnemyIddle : StateMachineBehaviour {
    MainPlayer target;
    bool targetFound;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        target = MainPlayer.instance;
        targetFound = false;
    }
    // called on each update frame
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (!targetFound) {
            // The player can be missing, for example while the scene is loading.
            if (!target) target = MainPlayer.instance;
            if (!target) return;
            if (Vector3.Distance(animator.transform.position, target.transform.position) < 6) {
                animator.SetBool("targetAcquired", true);
                targetFound = true;
            }
        }
    }
}
