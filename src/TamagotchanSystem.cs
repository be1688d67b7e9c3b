/*
 * Gives access to the mascot system and turns the in-game subtitles on or off when the mascot is
 * shown.
 */
using UnityEngine;

public class TamagotchanSystem : MonoBehaviour {
	public MascotSys mascotSys;
	void ShowText(string textToShow){
		
	}

	internal void ShowMascot(bool v) {
		Debug.Log("show tamagotch mastcot! " + v);
		InGameHud.instance.ShowIngameSubtitles(v);
	}

	internal MascotSys GetMascotSystem() {
		return mascotSys;
	}

}
