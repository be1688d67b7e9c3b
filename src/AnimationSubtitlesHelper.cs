/*
 * Shows numbered subtitles, usually from animation events. With motherKey set, it looks up text
 * and audio for motherKey plus the index and passes them to the mascot. Otherwise it loads the
 * subtitle entry into a TextAnimated object.
 */
using System;
using UnityEngine;
using FMODUnity;

[Serializable]
public class SubtitleDataHelper{
	public string textId;
	public FMODUnity.EventReference fmodEvent;
}
public class AnimationSubtitlesHelper : MonoBehaviour {
	public SubtitleDataHelper[] subtitles;
	public TextAnimated textAnimatedRef;

	public bool overrideAnimatorStuff;
	public string motherKey = "";
	int lastIndex = -1;
	private void Awake()
	{
		if(overrideAnimatorStuff)
		{
			var animo = GetComponent<Animator>();
			if (animo)
			{
				// Keeps animated values instead of restoring defaults when the Animator is
				// disabled.
				animo.writeDefaultValuesOnDisable = false;
			}
		}
	}

	public void ShowSubtitleNumbered(int subtitleIndex)
	{
		// lastIndex is never reset by HideSubtitle, so the same index twice in a row is ignored
		// even after hiding.
		if(subtitleIndex == lastIndex)
		{
			return;
		}

		lastIndex = subtitleIndex;

		if (motherKey != "")
		{
			textAnimatedRef.gameObject.SetActive(false);
			// Key is formed by appending the index as text, e.g. "intro" and 2 make "intro2".
			var keyToSay = motherKey + subtitleIndex;

			var fmodEventName = "";
			var mustSpeak = StringMap.GetText(keyToSay, out fmodEventName);
			MascotSys.current.TalkAgain(mustSpeak, fmodEventName);
			return;
		}

		// Deactivated before its key and audio change and reactivated after.
		textAnimatedRef.gameObject.SetActive(false);
		textAnimatedRef.fmodAudio = subtitles[subtitleIndex].fmodEvent;
		textAnimatedRef.textKey = subtitles[subtitleIndex].textId;
		textAnimatedRef.gameObject.SetActive(true);
	}

	public void HideSubtitle()
	{
		textAnimatedRef.gameObject.SetActive(false);
	}
}
