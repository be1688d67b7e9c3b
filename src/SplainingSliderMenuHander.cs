/*
 * Menu option that steps a float property through 0 to 1 in equal steps, one per label in
 * textIndexes, showing a slider and the localized label for the nearest step. Each change is saved
 * at once; outside the title screen the listed selectables can be made non-interactive and the
 * group dimmed.
 */
using UnityEngine;
using UnityEngine.UI;
using pan;

public class SplainingSliderMenuHander : OptBtBase
{
    public string[] textIndexes;
    public MadMulletCopTM.PropertyType property;
    public bool disableThisInGame = true;

    public Text text;
    public Slider slider;
    public Selectable[] disableOnGame;
    public CanvasGroup canvasgroup;
    public GameObject restartWarning;
    bool gameNeedsToRestart;

    private void OnEnable()
    {
        RefreshThing();
        if (disableThisInGame)
        {
            bool b = MadMulletCopTM.instance.IsOnTitleScreen();
            foreach (Selectable sc in disableOnGame)
            {
                sc.interactable = b;
            }

            if (b) { canvasgroup.alpha = 1f; }
            else { canvasgroup.alpha = 0.5f; }
        }
        RefreshRestartWarning();
    }

    private void RefreshRestartWarning()
    {
        if (restartWarning)
        {
            restartWarning.SetActive(gameNeedsToRestart);
        }
    }

    public void ClickedNextBt(bool next)
    {
        if (next)
        {
            changeResByIndex(1);
        }
        else
        {
            changeResByIndex(-1);
        }
    }

    void changeResByIndex(int addval)
    {
        int maxI = textIndexes.Length - 1;
        float val = MadMulletCopTM.instance.GetPropertyFloat(property);
        // Step size is 1/(labels − 1): with 5 labels each click moves the value by 0.25, then
        // clamps to 0–1.
        float ratioVal = (addval+0f) / (maxI +0f);
        val += (ratioVal);
        val = Mathf.Clamp01(val);
        MadMulletCopTM.instance.SetPropertyFloat(property, val);
        RefreshThing();
        pan.PlayerPrefs.SaveData();
    }

    void RefreshThing()
    {
        float curVal = MadMulletCopTM.instance.GetPropertyFloat(property);
        float currVal = MadMulletCopTM.instance.GetPropertyFloat(property);
        // Maps the value back to a label: 0.6 with 5 labels gives 2.4, rounded to index 2.
        int currI = Mathf.RoundToInt(currVal * (textIndexes.Length - 1));
        currI = Mathf.Clamp(currI, 0, textIndexes.Length - 1);
        slider.value = currVal;
        StringMap.instance.FixMyFont(text);
        text.text = StringMap.getText(textIndexes[currI]);
    }
}
