/*
 * Hides the canvas group, by setting its alpha to 0 every frame, while
 * HideStreamerTimecount.NeedToHide is true or the build is a demo.
 */
using UnityEngine;
using pelderen;
using TMPro;

public class StreamerTimerHelper : MonoBehaviour {
	public CanvasGroup cg;

	void Update () 
	{
		if(	HideStreamerTimecount.NeedToHide || GameDataHelper.IsDemo()) 
		{
			cg.alpha = 0;
		}
		else
		{
			cg.alpha = 1;
		}


	}
}
