/*
 * On entering an animator state, sets the integer parameter "random" to a random value from
 * Utils.Random between 0 and maxValue.
 */
using UnityEngine;
using pelderen;

public class SortRandomValue : StateMachineBehaviour
{
 
    public int maxValue = 12;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("random", Utils.Random(0, maxValue));
    }
}
