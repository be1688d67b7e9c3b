/*
 * On every enable, applies a configured list of triggers and bool values to the Animator.
 */
using UnityEngine;

[System.Serializable]
public class AnimatorPropertyHelperPiece
{
	public bool isTrigger;
	public string boolName = "";
	public bool boolValue = true;
}

public class AnimatorPropertyHelper : MonoBehaviour {

	public AnimatorPropertyHelperPiece[] boolsToSet;

	private void OnEnable()
	{
		var anim = GetComponent<Animator>();

		foreach (var boolsData in boolsToSet)
		{
			if (boolsData.isTrigger) {				
				// boolName serves as the trigger name here, and boolValue is unused.
				anim.SetTrigger(boolsData.boolName);
			}
			else {				
				anim.SetBool(boolsData.boolName, boolsData.boolValue);
			}
		}
	}
}
