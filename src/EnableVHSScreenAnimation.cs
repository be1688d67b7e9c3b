/*
 * Sets the MotherCamera VHS animation from the inspector flag when the object starts.
 */
using UnityEngine;

public class EnableVHSScreenAnimation : MonoBehaviour
{
	private void Start()
	{
		MotherCamera.SetVHSAnimation(this.turnMotherCameraVhsAnimation);
	}

	public bool turnMotherCameraVhsAnimation;
}
