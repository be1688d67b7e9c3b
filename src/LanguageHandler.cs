/*
 * Option control for text or audio language. The choice is stored as a 0..1 float property: the
 * arrow buttons step it by 1/NumOptions, SetValue saves it and reopens the menu, and
 * RefreshResolutions maps the float back to an index to show the language name and slider. On the
 * text option it also toggles a dub button by a game flag.
 */
using UnityEngine;
using UnityEngine.UI;
using pan;

public class LanguageHandler : OptBtBase
{
    public Text text;
    public Slider slider;
    public Selectable[] disableOnGame;

    public CanvasGroup canvasgroup;
    public GameObject restartWarning;

    private OptionButtonSetBar optbttsb;
    public bool isAudioOption = false;

    private bool gameNeedsToRestart = false;

    public bool skipReload = false;

    public LanguageHandler dubButt;
    public LanguageHandler dubButtStub;

    void OnEnable()
    {
        if (!optbttsb)
            optbttsb = GetComponent<OptionButtonSetBar>();

        var isTitleScreen = MadMulletCopTM.instance.IsOnTitleScreen();

        // Listed selectables can be changed only on the title screen.
        foreach (var sel in disableOnGame)
        {
            sel.interactable = isTitleScreen;
        }

        RefreshResolutions();
    }

    /// <summary>
    /// With 11 text options each click moves by 1/11, e.g. 0 to about 0.0909; the audio option has
    /// one step, so it jumps between 0 and 1.
    /// </summary>
    public void ClickedNextBt(bool next)
    {
        if (next)
        {
            changeResByIndex(1f / NumOptions());
        }
        else
        {
            changeResByIndex(-1f / NumOptions());
        }
    }

    private MadMulletCopTM.PropertyType Property()
    {
        if (isAudioOption)
        {
            return MadMulletCopTM.PropertyType.languageAudio;
        }
        return MadMulletCopTM.PropertyType.languageText;
    }

    void changeResByIndex(float addval)
    {
        var curr = MadMulletCopTM.instance.GetPropertyFloat(Property());

        curr += addval;

        if (curr < 0)
        {
            curr = 0;
        }
        else if (curr > 1)
        {
            curr = 1;
        }
        curr = Mathf.Clamp01(curr);

        SetValue(curr);
    }

    public void SetValue(float v)
    {
        MadMulletCopTM.instance.SetOptionProperty(Property(), v);
        RefreshResolutions();

        pan.PlayerPrefs.SaveData();
        
        if (!skipReload)
        {
            // Deactivating and reactivating the grandparent reruns OnEnable on it and its
            // children, so they show the new language.
            this.transform.parent.parent.gameObject.SetActive(false);
            this.transform.parent.parent.gameObject.SetActive(true);
        }
    }

    public int GetSubtitleTypeIndex()
    {
        // Maps the float back to an index, e.g. 0.0909 * 11 rounds to 1.
        return Mathf.RoundToInt(Mathf.Round(MadMulletCopTM.instance.GetPropertyFloat(Property()) * NumOptions()));
    }

    private bool usesDubOpt = false;

    private int NumOptions()
	{
        if (isAudioOption)
		{
            return 1;
		}
        return 11;
	}

    private void RefreshResolutions()
    {
        Debug.Log("Language handler initialized. Current Text: " + text.text);
        float compValue = MadMulletCopTM.instance.GetPropertyFloat(Property());
        slider.value = compValue;
        var indexSub = GetSubtitleTypeIndex();

        Debug.Log("refresh " + compValue);
        StringMap.instance.FixMyFont(text);
        text.text = MadMulletCopTM.instance.GetLanguageSubName(indexSub);

        if (!isAudioOption && dubButt)
		{
            // btt makes the dub-or-stub choice once per component; afterwards only the dub
            // button's visibility follows the selected index.
            if (!btt)
			{
                usesDubOpt = GameDataHelper.i.usesBrazilianVA;
                btt = true;
                dubButt.gameObject.SetActive(usesDubOpt);
                dubButtStub.gameObject.SetActive(!usesDubOpt);
            }
            if (usesDubOpt)
			{
                // The dub button shows only while text index 1 is selected.
                var active = (indexSub == 1);
                dubButt.gameObject.SetActive(active);
                wasbr = active;
            }
		}
    }

    private bool btt = false;
    private bool wasbr;
}
