/*
 * Each call to GoTrigger fires the serialized trigger name on a second, serialized Animator.
 */
using UnityEngine;

public class AnimationCallEvent : MonoBehaviour {
    
    Animator thisAnim;
    [SerializeField]private Animator otherAnim;
    [SerializeField]private string animTrigger;

    void Start()
    {
        thisAnim = GetComponent<Animator>();
    }

    public void GoTrigger()
    {
        otherAnim.SetTrigger(animTrigger);
    }
}
