/*
 * Scripted arcade cabinet. When the player comes within 6 units, intro text plays and screens
 * begin advancing. A screen changes every 2 seconds while the streamer is silent, or when
 * IVGunFired is called, but only while the camera faces the cabinet. Each new screen flashes white
 * for 0.07 s. The last screen removes the flashlight and arms a destructible finale. Once that
 * object is destroyed, the cabinet explodes and the chapter ends a second later.
 */
using FMODUnity;
using UnityEngine;

public class ArcadeGamePlayable : MonoBehaviour {

	public static ArcadeGamePlayable instance;
	public GameObject[] gameScreens;
	private int currentScreen;
	public GameObject white;
	float whiteTime;

	public GameObject preScreen;
	public TextAnimated introText;
	public GameObject arcadeAmbSound;

	bool triggered;
	float newScreenTime = 2;
	bool finaleTriggered;

	public GameObject explosion;
	public GameObject destryableFinale;
	public EventReference skipSound;

	private void Start()
	{
		// The static reference is set in Start, so the last cabinet to start wins.
		instance = this;
		if (gameScreens.Length > 0)
		{
			ShowScreen(currentScreen);
		}
  
            destryableFinale.SetActive(false);

    }

	private void ShowScreen(int currentScreen)
	{
		for (int i = 0; i < gameScreens.Length; i++)
		{
			gameScreens[i].SetActive(i == currentScreen);
		}

		white.SetActive(true);
		whiteTime = 0.07f;
	}

	private void Update()
	{
		if(!triggered && (MainPlayer.instance != null && Vector3.Distance(MainPlayer.instance.transform.position, transform.position) < 6))
		{
            if (introText){
                introText.enabled = true;
                introText.PlayNow();
            }

			triggered = true;
		}

		if(whiteTime > 0)
		{
			whiteTime -= Time.deltaTime;
			if(whiteTime <= 0)
			{
				white.SetActive(false);
			}
		}

		if (finaleTriggered)
		{
			arcadeAmbSound.SetActive(false);
            // Unity's null check is true once the finale object is destroyed, which starts the
            // ending.
            if (!destryableFinale)
            {
                explosion.SetActive(true);
                gameObject.SetActive(false);
                preScreen.SetActive(false);
                Invoke("LateFinish", 1);
                finaleTriggered = false;
            }


		}
		else
		{
			if (triggered)
			{
				// The timer pauses while the streamer speaks. IVFired resets it to 2, so screens
				// auto-advance every 2 seconds.
				if(newScreenTime > 0 && AudioManager.instance.IsStreamerSpeaking() == false)
				{
					newScreenTime -= Time.deltaTime;
					if(newScreenTime <= 0)
					{
						IVFired();
					}
				}
			}
		}
	}

	internal static void IVGunFired()
	{
		if (instance != null && instance.gameObject.activeSelf)
		{
			instance.IVFired();
		}
	}

	private void IVFired()
	{
		newScreenTime = 2;
		// Dot ≤ -0.9 means the camera looks against the cabinet's forward, within about 26 degrees
		// of head-on. Otherwise the timer restarts without advancing.
		if (Vector3.Dot(PlayerCameraControl.instance.transform.forward, transform.forward) > -0.9f)
			return;

		currentScreen++;
		if (currentScreen < gameScreens.Length)
		{			
			ShowScreen(currentScreen);
			// Reaching the final screen arms the finale; earlier screens play the skip sound.
			if (currentScreen >= gameScreens.Length - 1)
			{
				MainPlayer.instance.GetComponent<PlayerControl>().EquipFlashlight(false);

				destryableFinale.SetActive(true);
				finaleTriggered = true;
				
			}
			else {
				AudioManager.instance.PlayAudio(skipSound);
			}
		}
	}

	public void LateFinish()
	{
		MainPlayer.instance.ForceEndOfChapter();
	}
}
