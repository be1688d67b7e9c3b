using UnityEngine.UI;
using UnityEngine;
using pan;
using Steamworks;

public class CutsceneSkipper : MonoBehaviour
{
	public static bool isOnCutscene;
	public Transform[] claques;
	Vector3[] claquesOriginalPos;
	public Image skipButton;
	public TextAnimated subtitles;
	public Text extraSubtitles;
	float skipDelay;
	bool initiated;

	bool itsEnabled;

	static bool firstbutt;

	bool skipped;



	float pressCharge;

	System.Action skipAction;

	float timeoff;

	private void Awake()
	{


		if (!firstbutt)
		{
			firstbutt = true;
		}
		else
		{
			enabled = false;
			return;
		}



		claquesOriginalPos = new Vector3[claques.Length];

		for (int i = 0; i < claques.Length; i++)
		{
			claquesOriginalPos[i] = claques[i].localPosition;
		}
				

		initiated = true;

		EnableCutsceneMode(false);
	}

	internal void AddSkipDelay(float skipDelay)
	{
		this.skipDelay = -skipDelay;
	}

	public void EnableCutsceneMode(bool enableIt, System.Action skipMethod = null)
	{

		if (!initiated)
			return;

		Debug.Log("Changing cutscene mode to " + enableIt);

		if (enableIt)
		{
			if (JackVoiceHelper.instance)
				JackVoiceHelper.instance.HaltVoice();
		}

		isOnCutscene = enableIt;

		InGameHud.EnterCutsceneMode(enableIt);

		SetActive();
		skipped = false;

		pressCharge = 0;

		itsEnabled = enableIt;

		skipDelay = 0;

		if (skipMethod != null)
		{
			skipAction = skipMethod;
		}
		else
		{
			skipAction = null;
		}


		for (int i = 0; i < claques.Length; i++)
		{
			claques[i].gameObject.SetActive(itsEnabled);
			if (i == 0)
			{
				claques[i].localPosition = claquesOriginalPos[i] + Vector3.up * 350;
			}
			else
			{
				claques[i].localPosition = claquesOriginalPos[i] + Vector3.up * -350;
			}
		}

		if (MadMulletCopTM.instance)
		{
			MadMulletCopTM.instance.RefreshWideBlackBars();
		}
	}

	public void ShowExtraSubtitle(string text, bool showIt = true)
	{
		extraSubtitles.gameObject.SetActive(showIt);
		if (showIt)
		{
			ProcessSubtitleSettings(extraSubtitles);

			extraSubtitles.text = text;
		}

	}

	internal void SetActive()
	{
		gameObject.SetActive(true);
	}

	void Update()
	{
		if (itsEnabled)
		{
			bool pressing = PlayerInput.SkipCutscenePressed() && !MadMulletCopTM.IsGamePaused() && skipDelay>=0;
            skipDelay += Time.unscaledDeltaTime;

            if (pressing)
			{
				
				
				pressCharge += Time.unscaledDeltaTime * 0.75f;
				timeoff = 3;
			}
			else
			{
				pressCharge -= Time.unscaledDeltaTime;
				timeoff -= Time.unscaledDeltaTime;
			}

			for (int i = 0; i < claques.Length; i++)
			{
				claques[i].gameObject.SetActive(itsEnabled);
				claques[i].localPosition = Vector3.Lerp(claques[i].localPosition, claquesOriginalPos[i], Time.deltaTime * 10);
			}


			skipButton.gameObject.SetActive(pressCharge > 0 || timeoff > 0);

			pressCharge = Mathf.Clamp01(pressCharge);

			skipButton.fillAmount = pressCharge;

			if (pressCharge >= 1)
			{
				if (skipAction != null)
				{
					if (!skipped)
					{
						skipAction();
						skipped = true;
						skipAction = null;
					}
				}
			}

		}
		else
		{

			for (int i = 0; i < claques.Length; i++)
			{
				if (i == 0)
				{
					claques[i].localPosition = Vector3.Lerp(claques[i].localPosition, claquesOriginalPos[i] + Vector3.up * 350, Time.deltaTime * 10);
				}
				else
				{
					claques[i].localPosition = Vector3.Lerp(claques[i].localPosition, claquesOriginalPos[i] + Vector3.up * -350, Time.deltaTime * 10);
				}
			}
		}
	}

    internal void RefreshSubtitleProperties()
    {
        ProcessSubtitleSettings(subtitles.GetText());
    }

    public static void ProcessSubtitleSettings(Text t, Outline outline = null)
	{
        int index = SubtitleSizeHandler.GetSubtitleTypeIndex();

		if (!outline)
			outline = t.GetComponent<Outline>();

		if (!but)
		{
			but = true;
			stdSiz = t.fontSize;
			stdC = t.color;
		}
		t.color = stdC;

		if (index == 0)
		{
			t.fontSize = Mathf.RoundToInt(stdSiz * 0.75f);
			if(outline)
			outline.effectDistance = new Vector2(5, 5);
		}
		else if (index == 1)
		{
			t.fontSize = Mathf.RoundToInt(stdSiz);
            if (outline)
                outline.effectDistance = new Vector2(5, 5);
        }
		else if (index == 2)
		{
			t.fontSize = Mathf.RoundToInt(stdSiz * 1.25f);
            if (outline)
                outline.effectDistance = new Vector2(7.5f, 7.5f);
        }
		else
		{
			t.fontSize = Mathf.RoundToInt(stdSiz * 1.25f);
			t.color = Color.yellow;
            if (outline)
                outline.effectDistance = new Vector2(7.5f, 7.5f);
        }

        t.enabled = MadMulletCopTM.instance.GetPropertyBool(MadMulletCopTM.PropertyType.showSubtitles);


    }

	static bool but;

	static float stdSiz;
	static Color stdC;

	internal bool OnCutscene()
	{
		return itsEnabled;
	}
}
