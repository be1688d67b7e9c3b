/*
 * Keeps a static list of enabled targets: each object adds itself on enable, removes itself on
 * disable and caches its CharacterZero in Awake for readers of the list.
 */
using System.Collections.Generic;
using UnityEngine;
using pelderen;

public class AutoaimTargetHelper : MonoBehaviour
{
	public static List<AutoaimTargetHelper> targets = new List<AutoaimTargetHelper> ();
	internal CharacterZero character;

	private void Awake()
	{
		character = GetComponent<CharacterZero>();
	}

	private void OnEnable()
	{
		targets.Add(this);
	}

	private void OnDisable()
	{
		if (targets.Contains (this))
		{
			targets.Remove (this);
		}
	}
}
