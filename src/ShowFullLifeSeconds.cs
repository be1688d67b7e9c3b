/*
 * On enable fills the sibling Text with a bonus label: a fixed +100 phone-life label in offline
 * mode, otherwise the localized seconds-bonus template with [SEC] replaced by "+" and the player's
 * max time.
 */
using UnityEngine;
using UI = UnityEngine.UI;

public class ShowFullLifeSeconds : MonoBehaviour
{
	UI.Text textfield;

	void OnEnable()
	{
		if(!textfield)
		{
			textfield = GetComponent<UI.Text>();
		}
		if(MainPlayer.instance && MainPlayer.instance.OnOfflineMode())
		{
			textfield.text = "+100 "+StringMap.getText("PHONE_LIFE");
			return;
		}

		string textKey = StringMap.getText("SCORE_SECONDS_BONUS");
		textKey = textKey.Replace("[SEC]", "+" + MainPlayer.instance.GetMaxTime());
		textfield.text = textKey;
	}
}
