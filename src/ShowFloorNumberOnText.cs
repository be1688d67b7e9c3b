/*
 * Writes the floor number from MMC.instance into text on enable and, with everyframe, every frame;
 * does nothing while MMC.instance is absent.
 */
using UnityEngine;
using UI = UnityEngine.UI;

public class ShowFloorNumberOnText : MonoBehaviour
{
	public UI.Text text;
	public string pre_text = "";
	public bool everyframe = false;
	void OnEnable()
	{
		SetIt();
	}

	void SetIt()
	{
		if(!MMC.instance)
		{
			return;
		}

		// A non-empty pre_text selects the localized STREAM_FLOOR template with [NUM] replaced; an
		// empty one yields the bare number.
		if(pre_text != "")
		{
			text.text = StringMap.getText("STREAM_FLOOR");
			text.text = text.text.Replace("[NUM]", MMC.instance.GetCurrentFloorNumber());
		}
		else
			text.text = this.pre_text+MMC.instance.GetCurrentFloorNumber();
	}
	void Update()
	{
		if(everyframe)
		SetIt();
	}
}
