/*
 * Animation-event hooks: a camera shake of shakeStrength that also shows a "+5 sec" message at
 * this object.
 */
using UnityEngine;

public class AnimatorShakeHelper : MonoBehaviour {

	public float shakeStrength = 2;

	public void ShakeScreenKick()
	{
		PlayerCameraControl.instance.SetScreenShake(shakeStrength);
		ShowScore();
	}

	public void ShowScore()
	{
		MessageLiveSystem.ShowPartialFullLifeMessage(transform.position, "+5 sec");
	}
}
