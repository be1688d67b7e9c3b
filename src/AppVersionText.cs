/*
 * At start, writes the app version into this object's Text, before the existing text when
 * keepPrefText is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppVersionText : MonoBehaviour {

	public bool keepPrefText;

	private void Start()
	{
		var txt = GetComponent<Text>();

		if (txt){		
			if (keepPrefText) {
				txt.text = Application.version + " " + txt.text;
			}
			else {
				txt.text = Application.version;
			}
		}
	}

	private void Update()
	{
		
	}
}
