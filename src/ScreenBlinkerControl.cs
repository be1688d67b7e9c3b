/*
 * Flashes or fades a full-screen CanvasGroup by driving its alpha each frame. blinkType picks the
 * mode: -1 idle, 0 strobe, 1 fade in, 2 fade out. All timing uses unscaled time, so effects run
 * even while the time scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenBlinkerControl : MonoBehaviour
{
	CanvasGroup alphagroup;
	int blinkType=-1;
	float blinkTimer=0;
	private float btim;
	private bool visible;
	// Use this for initialization
	void Awake () {
		alphagroup=GetComponent<CanvasGroup>();
	}

	/// <summary>
	/// Strobes for 0.125 s: btim starts at 0, so the first frame hides the overlay, which then
	/// toggles every 0.025 s.
	/// </summary>
	public void ShowWhiteBlink(){
		if (!MadMulletCopTM.instance.IsScreenBlinkAllowed()) return;

		blinkTimer = 0.125f;
		alphagroup.alpha=1f;
		visible=true;
		btim=0;
		blinkType=0;
	}


	/// <summary>
	/// A btim of 1 outlasts the 0.07 s duration, so the overlay stays solid white for one flash and
	/// never toggles.
	/// </summary>
	public void ShowWhiteSingleBlink(){
		if (!MadMulletCopTM.instance.IsScreenBlinkAllowed()) return;
		blinkTimer = 0.07f;
		alphagroup.alpha=1f;
		visible=true;
		btim=1;
		blinkType=0;
	}


	internal void ResetWhite()
	{
		alphagroup.alpha=0f;
		blinkType=-1;
	}

	public void ShowWhiteFade(float time, bool fadeout = true){
		if (!MadMulletCopTM.instance.IsScreenWhitefadeAllowed()) return;
		blinkTimer=0;
		visible=true;
		btim=time;
		if (!fadeout){
			blinkType=1; //fade in
			alphagroup.alpha=0f;
		}else{
			blinkType=2;
			alphagroup.alpha=1f; //fuide out
		}
	}
	// Update is called once per frame
	void Update () {
		if (blinkType==0){
			if (blinkTimer>0f){
				blinkTimer-=Time.unscaledDeltaTime;
				btim-=Time.unscaledDeltaTime;
				if (blinkTimer<=0){
					alphagroup.alpha=0f;	
					visible=false;
					return;
				}
				if (btim<0){
					visible=!visible;
					if (visible){
						alphagroup.alpha=1;
					}
					else{
						alphagroup.alpha=0;
					}
					btim=0.025f;
				}
			}
		}
		else if (blinkType==1){
			blinkTimer+=Time.unscaledDeltaTime;
			float nalpha=blinkTimer/btim;
			alphagroup.alpha=nalpha;
			if (nalpha>=1){
				blinkType=-1;
			}
		}else if (blinkType==2){
			blinkTimer+=Time.unscaledDeltaTime;
			float nalpha=blinkTimer/btim;
			alphagroup.alpha=1f - nalpha;
			if (nalpha>=1){
				blinkType=-1;
			}
		}

	}
}
