/*
 * Every frame copies the HudPhone timer text, sized from this label's font size, into the
 * TextMeshPro label on the same object.
 */
using UnityEngine;
using TMPro;

public class ShowTimeLeft : MonoBehaviour
{
	TextMeshProUGUI txt;

	private void Awake()
	{
		txt = GetComponent<TextMeshProUGUI>();
	}

	void Update()
	{
		string newText = HudPhone.instance.GetTimerTextWithSec(txt.fontSize);
		txt.text = newText;
	}
}
