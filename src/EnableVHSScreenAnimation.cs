using UnityEngine;

// Token: 0x02000BEF RID: 3055
public class EnableVHSScreenAnimation : MonoBehaviour
{
	// Token: 0x08005185 RID: 20869 RVA: 0x002F29C3 File Offset: 0x002F0BC3
	private void Start()
	{
		// Sets the camera's VHS animation on or off once, at Start.
		MotherCamera.SetVHSAnimation(this.turnMotherCameraVhsAnimation);
	}

	// Token: 0x040056E0 RID: 22240
	public bool turnMotherCameraVhsAnimation;
}
