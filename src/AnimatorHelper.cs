/*
 * Wraps an Animator for animation events and gameplay code. lastState holds the last trigger or
 * state requested, so repeat requests can be skipped. It can also change the character's collider
 * height for ducking.
 */
using UnityEngine;

public class AnimatorHelper : MonoBehaviour {

	public CharacterBasic charBasic;
	private Animator animator;
	private string lastState = "";

	private void Awake()
	{
		animator = GetComponent<Animator>();	
	}

	public void SetDuckCollider(int duckMan)
	{
		if (!charBasic) {
			return;
		}

		// 1 means ducked at 0.65 height; any other value restores full height.
		if (duckMan == 1)
		{
			charBasic.ChangeCharHeight(0.65f);
		}
		else
		{
			charBasic.ChangeCharHeight(1f);
		}
	}

	public void SetTrigger(string triggerKey, bool avoidRepetition = true)
	{
		TriggerAnimation(triggerKey, avoidRepetition);
	}

    internal void SetBool(string v1, bool v2)
    {
		animator.SetBool(v1, v2);
	}

	/// <summary>
	/// lastState is shared with ForceAnimation, so playing state "X" also blocks a later repeat
	/// trigger "X".
	/// </summary>
	public void TriggerAnimation(string triggerKey, bool avoidRepetition = true)
	{
		if (avoidRepetition && triggerKey == lastState)
			return;

		animator.SetTrigger(triggerKey);
		lastState = triggerKey;
	}


	public void ForceAnimation(string stateKey, bool avoidRepetition = false)
	{
		if (avoidRepetition && stateKey == lastState)
			return;
		
		animator.Play(stateKey);
		// A tiny manual step applies the new state now instead of at the next Animator update.
		animator.Update(0.001f);
		
		lastState = stateKey;
	}


    internal void SetFloat(string k, float v)
    {
        animator.SetFloat(k, v);
	}

    internal void Play(string v)
    {
        ForceAnimation(v);
    }

    public void DisableObject()
    {
		gameObject.SetActive(false);
    }

    /// <summary>
    /// Fetches the Animator for callers that need it before Awake has run.
    /// </summary>
    internal void ForceInit()
    {
		animator = GetComponent<Animator>();
	}

    internal void ResetTrigger(string triggerName)
    {
        animator.ResetTrigger(triggerName);
	}

    internal void ResetTrigger()
    {
        if (lastState == "")
            return;

        animator.ResetTrigger(lastState);
        // Clearing lastState lets the same trigger fire again.
        lastState = "";
    }
}
