/*
 * Switches which crosshair object is active and drives a radial charge fill. ChangeCrosshair
 * records the last requested name and, unless a forced crosshair is on, activates the crosshairs
 * entry with that exact name. ForceCrosshair(true) instead activates the entry whose name matches
 * CrosshairManager's current icon, ignoring case. ForceCrosshair(false) reapplies the last request
 * and the current weapon's crosshair visibility. ShowRadialCharge sets a fill that clears 0.25
 * seconds after the last call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HudCrosshair : MonoBehaviour
{
    /// <summary>
    /// The initial string marks that nothing has been requested yet. ForceCrosshair(false) only
    /// reapplies a request that differs from it.
    /// </summary>
    private string weaponCrosshair = "nadaralho";
    private string lastRequestedCrosshair = "nadaralho";

	public GameObject[] crosshairs;
	public GameObject currentCrosshair;
	public Image crosshairImage;
	public Sprite sniperCS;
	Sprite defaultCS;
	
	public Image radialCharge;
	float radialUpdate;
	
	bool usingForcedCrosshair;

	bool weaponHiddenCrosshair;
	
	void Awake(){
		if( crosshairImage )
			defaultCS = crosshairImage.sprite;
		
		radialCharge.fillAmount = 0;
	}
	
	void Start(){
		CrosshairManager.InitPlayerCrosshair();
	}
	
	void Update(){
        if (radialUpdate > 0)
        {
			radialUpdate -= Time.deltaTime;
			// Each ShowRadialCharge call restarts the 0.25 second timer, so the fill persists
			// while calls keep arriving and resets to 0 once they stop.
			if( radialUpdate <= 0 ){
				radialCharge.fillAmount = 0;
			}
		}
		
	}
	

	public void ShowRadialCharge( float ratio ){
		radialCharge.fillAmount = ratio;
		radialUpdate = 0.25f;
	}
	
	
	internal void ForceCrosshair(bool v) {
		usingForcedCrosshair = v;
		
		if( !v ){
			// Leaving forced mode reapplies whatever was requested while forced, because
			// ChangeCrosshair only records the name in that state.
			if( lastRequestedCrosshair != "nadaralho" ){
				ChangeCrosshair( lastRequestedCrosshair );
			}
			
			if( MainPlayer.instance && MainPlayer.instance.GetCurrentWeapon()  ){
				ShowCrosshair( MainPlayer.instance.GetCurrentWeapon().UsesCrosshair() );
			}
		} else {
			ShowForcedSprite();
		}
	}
	
	public void Refresh(){
		ForceCrosshair( usingForcedCrosshair );
	}

	void ShowForcedSprite(){
		Sprite spr = CrosshairManager.GetCurrentCrosshairIcon();
        string name = spr.name.ToLower();
        Debug.Log("force sprite " + spr + " nm: " + name);
		foreach (var item in crosshairs) {
            bool show = (item.name.ToLower() == name);
            item.SetActive(show);
            if (show)
                currentCrosshair = item;
		}
	}

    public void ChangeCrosshair(string name = "") {
        Debug.Log("Change Crosshair: " + name);
        lastRequestedCrosshair = name;
        // While forced, the request is stored but not applied.
        if (usingForcedCrosshair)
            return;
        if (currentCrosshair)
            currentCrosshair.SetActive(false);

        // An empty name falls back to the first entry.
        if (name == "") {
            name = crosshairs[0].name;
        }

        foreach (var item in crosshairs) {
            // The match is exact and case-sensitive. If no entry matches, all are hidden and
            // currentCrosshair keeps pointing at the previous object.
            bool show = (item.name == name);
            item.SetActive(show);
            if (show)
                currentCrosshair = item;
        }
    }

    public void ChangeCrosshair(int i) {
        // This works like the string overload, but the name comes from the array index.
        string name = crosshairs[i].name;
        Debug.Log("Change Crosshair: " + name + " (i: " + i + ")");
        lastRequestedCrosshair = name;
        if (usingForcedCrosshair) {
            Debug.Log("using forced crosshair, will return");
            return;
        }
        Debug.Log("change crosshair to: " + i);
        if (currentCrosshair)
            currentCrosshair.SetActive(false);

        if (name == "") {
            name = crosshairs[0].name;
        }

        foreach (var item in crosshairs) {
            bool show = (item.name == name);
            item.SetActive(show);
            if (show)
                currentCrosshair = item;
        }
    }
	
	internal void ShowCrosshair( bool v ){
		Debug.Log( "show crosshair: " + v);
		currentCrosshair.SetActive( v );
	}
}

[Serializable]
public class CrosshairType
{
    public GameObject b;
}
