/*
 * Each frame, kicks the nearest kickable within 1.5 units ahead with 666 kick damage, and plays
 * the legs' kick animation when the target asks for it.
 */
using UnityEngine;

public class PlayerCutsceneStub : MonoBehaviour {
    public Animator legsAnimator;
    void Start()
    {
        
    }

    void Update()
    {
        this.Kickdoors();
    }
    private void Kickdoors() {
        IKickable k = Kickable.GetNearestKickableStub(transform.position, transform.forward, 1.5f);
        if (k != null) {
            k.ReceiveKick(666, transform.position, CharacterZero.DamageType.Kick, transform.forward);
            if (k.ShowKickAnimation()) {
                legsAnimator.SetTrigger("SetKick");
            }
        }
    }
}
