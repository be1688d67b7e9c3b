/*
 * Reveals a UI Text one letter at a time. Boot caches the Text and, when textToShow is empty,
 * adopts the field's current text. Each enable restarts from zero letters. Update then adds one
 * letter every letterInterval seconds, and RefreshText writes that prefix, re-reading textToShow
 * from StringMap whenever localizationKey is set. FillDataAtOnce resets the reveal, switches to
 * unscaled time and sets skipEnable so later enables leave it alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAnimate : MonoBehaviour {

	internal float timer;
	public float letterInterval = 0.07f;

	private Text text;
	internal int letterIndex;
	public string textToShow = "";
	public string localizationKey = "";
	public bool useDeltaTime = true;
	internal bool skipBoot;
	public bool skipEnable;

    public virtual void Boot()
    {
        if (skipBoot)
        {
            return;
        }

        text = GetComponent<Text>();

        if (textToShow == "")
        {
            textToShow = text.text;
        }

        skipBoot = true;
    }

    private void OnEnable()
    {
		if (skipEnable) {
			return;
		}
        Boot();
        letterIndex = 0;
        timer = 0;
        RefreshText();
    }
    
	// Update is called once per frame
	void Update () {
        Boot();
		if (letterIndex < textToShow.Length) {
			if (useDeltaTime) {
				timer -= Time.deltaTime;
			} else {
				// Unscaled time is multiplied by ten, so with the default 0.07 interval a letter
				// appears about every 0.007 real seconds, even while timeScale is zero.
				timer -= Time.unscaledDeltaTime * 10;
			}
			if (timer < 0) {
				letterIndex ++;
				timer += letterInterval;
				RefreshText();
			}
		}
	}

	public virtual void RefreshText () {
		if (localizationKey != "") {
			textToShow = StringMap.getText (localizationKey);
		}
		text.text = textToShow.Substring (0, letterIndex);
	}

    public virtual void FillDataAtOnce()
    {
        Boot();
        if (localizationKey != "")
        {
            textToShow = StringMap.getText(localizationKey);
        }
        useDeltaTime = false;
        letterIndex = 0;
        timer = 0;
		skipEnable = true;
	}
}
