/*
 * Option controls bound to a MadMulletCopTM property. OptionButtonSet stores the index of the
 * chosen button as the property value and lights the matching under-mark. OptionButtonSetBar maps
 * a 0 to 1 slider onto minValue..maxValue and shows the value as a label and a fill. Both go
 * through Save and RefreshButtons, which mirror the index when inverseOrder is set. The last two
 * classes only invoke events.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionButtonSet : OptBtBase
{
    public MadMulletCopTM.PropertyType property;
    public int defaultState;

    public GameObject[] buttons;
    public GameObject[] underMarks;

    /// <summary>
    /// When set, button i stands for stored value Length-1-i; with three buttons, stored 0 lights
    /// the last mark.
    /// </summary>
    public bool inverseOrder = false;

    public bool skipPropertySet = false;
    private void OnEnable()
    {
        RefreshButtons(true);
    }

    internal virtual void RefreshButtons(bool now = false)
    {
        // After a click, fullscreen refreshes are deferred by 0.125 seconds through Invoke; the
        // refresh on enable runs at once.
        if (property == MadMulletCopTM.PropertyType.fullscreen && !now)
        {
            Invoke("RefreshBt", 0.125f);
        }
        else
        {
            RefreshBt();
        }
    }

    public void RefreshBt()
    {
        int state = MadMulletCopTM.instance.GetPropertyInt(property);
        if (inverseOrder)
        {
            state = buttons.Length - 1 - state;
        }
        for (int i = 0; i < underMarks.Length; i++)
        {
            underMarks[i].SetActive((i == state));
        }
    }

    public void ClickedMaster()
    {

        int state = MadMulletCopTM.instance.GetPropertyInt(property);
        if (inverseOrder)
        {
            state = buttons.Length - 1 - state;
        }

        // Cycles forward with wraparound: with three buttons, state 2 becomes 3 and then 0.
        state++;
        if (state >= buttons.Length)
        {
            state = 0;
        }
        // This is reached only when inverseOrder maps a stored value above the last index. For
        // example, stored 5 with three buttons gives -3, then -2, which becomes 2.
        if (state < 0)
        {
            state = buttons.Length - 1;
        }

        Save(state);
        RefreshButtons(false);
    }

    /// <summary>
    /// Takes a float because the bar subclass saves mapped, non-integer values. The mirroring is
    /// undone before storing.
    /// </summary>
    internal void Save(float val)
    {
        if (inverseOrder)
        {
            val = buttons.Length - 1 - val;
        }
        if (!skipPropertySet)
        {
            MadMulletCopTM.instance.SetOptionProperty(property, val);
        }
    }

    public virtual void ClickedButton(GameObject clickedButton)
    {
        int idx = 0;
        // A button that is not in the array gives index 0. If a button appears twice, the last
        // index wins.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (clickedButton == buttons[i])
            {
                idx = i;
            }
        }
        Save(idx);
        RefreshButtons(false);
    }



}

public class OptionButtonSetBar : OptionButtonSet
{
    public Slider slider;
    public Text text;
    public Image fillBase;

    /// <summary>
    /// This is the range of the stored value; the slider itself runs from 0 to 1. For the frame cap
    /// property, both bounds are replaced from MadMulletCopTM before each use.
    /// </summary>
    public float maxValue = 1;
    public bool changeText = true;

    public float minValue = 0;

    /// <summary>
    /// When set, ClickedButton writes the stepped stored value to the slider without mapping or
    /// clamping it.
    /// </summary>
    public bool dontNormalize = false;

    public void OnSliderValueChanged(float newval)
    {

        if (property == MadMulletCopTM.PropertyType.framecap)
        {
            minValue = MadMulletCopTM.minimunFramecapValue;
            maxValue = MadMulletCopTM.maxFramecapValue;
        }
        float val = newval;

        // The mapping happens for any range other than 0 to 1. Example for the frame
        // cap: slider 0.5 gives 0.5*221+24 = 134.5, which rounds to 134 or 135.
        if (minValue != 0 || maxValue != 1)
        {
            float trueMax = maxValue - minValue;
            val = ((val * trueMax) + minValue);
            if (roundValue)
            {
                val= Mathf.Round(val);
            }
            else
            {
                // Without rounding, the value keeps two decimals. For example, a range of 0 to 2
                // and slider 0.3333 give 0.6666, stored as 0.67.
                val *= 100;
                val=Mathf.Round(val);
                val /= 100;
            }
        }

        Save(val);
        RefreshUI();
    }

    /// <summary>
    /// Shows the stored value in text and fill. The default range shows a percent, e.g. 0.456 as
    /// 46%. Subtitle size shows a name for 0, 1 and 2 and "Retro" for anything else. Frame cap
    /// shows "UNLIMITED" at or above the maximum. Other ranges show the raw value.
    /// </summary>
    private void RefreshUI()
    {
        float val2 = MadMulletCopTM.instance.GetPropertyFloat(property);
        Debug.Log("AAAH text: " + text + "change " + changeText+ " at "+ this+ " val: "+val2);
        if (text && changeText)
        {
            int val = Mathf.RoundToInt(val2);
            if (minValue == 0 && maxValue == 1)
            {
                text.text = Mathf.Round(val2 * 100) + "%";
            }
            else
            {
                if (property == MadMulletCopTM.PropertyType.subtitleSize)
                {
                    if (val == 0)
                    {
                        text.text = "Small";
                    }
                    else if (val == 1)
                    {
                        text.text = "Medium";
                    }
                    else if (val == 2)
                    {
                        text.text = "Big";
                    }
                    else
                    {
                        text.text = "Retro";
                    }
                }
                else if (property == MadMulletCopTM.PropertyType.framecap)
                {
                    Debug.Log("v: "+ val);
                    minValue = MadMulletCopTM.minimunFramecapValue;
                    maxValue = MadMulletCopTM.maxFramecapValue;
                    if (val >= maxValue)
                    {
                        text.text = "UNLIMITED";
                    }
                    else
                    {
                        text.text = val + "";
                    }
                }
                else
                {
                    text.text = val2 + "";
                }

            }
        }

        float tempfillv = val2;
        // Other ranges than 0 to 1 are mapped to the fill's 0 to 1, e.g. a frame cap of 134.5
        // gives 0.5.
        if (minValue != 0 || maxValue != 1)
        {
            float trueMax = maxValue - minValue;
            tempfillv = ((val2 - minValue) / trueMax);
        }
        Debug.Log("--- fillv 6: " + tempfillv);
        if (fillBase)
        {
            fillBase.fillAmount = tempfillv;
        }
    }

    /// <summary>
    /// Moves the slider to the stored value mapped back into 0 to 1, then redraws text and fill.
    /// For example, min 10, max 20 and stored 15 give 0.5. OnEnable in the base class reaches this
    /// override through the virtual call.
    /// </summary>
    internal override void RefreshButtons(bool now = false)
    {
        if (property == MadMulletCopTM.PropertyType.framecap)
        {
            minValue = MadMulletCopTM.minimunFramecapValue;
            maxValue = MadMulletCopTM.maxFramecapValue;
        }
        float val = MadMulletCopTM.instance.GetPropertyFloat(property);
        Debug.Log("fillval: " + val);
        if (minValue != 0 || maxValue != 1)
        {
            float trueMax = maxValue - minValue;
            val = ((val - minValue) / trueMax);
        }
        slider.value = val;

        RefreshUI();
    }

    public bool roundValue = true;

    void QuickSetup()
    {
        if (property == MadMulletCopTM.PropertyType.framecap)
        {
            minValue = MadMulletCopTM.minimunFramecapValue;
            maxValue = MadMulletCopTM.maxFramecapValue;
        }
    }

    /// <summary>
    /// Button 0 steps the stored value down and any other button steps it up. The result is only
    /// written to the slider, so the property changes only through whatever listens to the slider.
    /// </summary>
    public override void ClickedButton(GameObject clickedButton)
    {

        QuickSetup();

        int idx = 0;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (clickedButton == buttons[i])
            {
                idx = i;
            }
        }

        float qtamoedasbygui = 0.05f;

        float val = MadMulletCopTM.instance.GetPropertyFloat(property);

        Debug.Log("p " + property + "v" + val + "c1" + (minValue != 0) + " && " + (maxValue != 1) + " && "+ roundValue);
        // Whole steps need both a maximum other than 1 and roundValue. Otherwise the step stays
        // 0.05, even on a wide range.
        if (maxValue != 1)
        {
            if (roundValue)
            {
                qtamoedasbygui = 1;
            }
        }
        if (idx == 0)
        {
            val -= qtamoedasbygui;
        }
        else
        {
            val += qtamoedasbygui;
        }

        if (!dontNormalize)
        {

            // For example, on 0 to 1, 0.98 plus 0.05 is clamped to 1. On 10 to 20 with whole
            // steps, stored 14 stepped up gives 15, written to the slider as 0.5.
            if (maxValue != 1)
            {
                float trueMax = maxValue - minValue;
                val = ((val - minValue) / trueMax);
            }
            else
            {
                val = Mathf.Clamp01(val);
            }
        }
        slider.value = val;
        Debug.Log("p " + property + "v" + val + " step: " + qtamoedasbygui + "slider " + slider.value);
    }


}

/// <summary>
/// A single-action button: ClickedMaster invokes onButtonClick, and the remaining members have
/// empty bodies or only call them.
/// </summary>
public class OptionButtonSingleEvent : OptBtBase
{

    public UnityEngine.Events.UnityEvent onButtonClick;
    private void OnEnable()
    {
        RefreshButtons(true);
    }

    internal virtual void RefreshButtons(bool now = false)
    {
    }

    public void RefreshBt()
    {
    }

    public void ClickedMaster()
    {
        onButtonClick.Invoke();
        RefreshButtons(false);
    }

    internal void Save(float val)
    {
    }

    public virtual void ClickedButton(GameObject clickedButton)
    {
        RefreshButtons(false);
    }
}

/// <summary>
/// A single-action button that hides itself when PlatformManager reports the platform needs extra
/// player prefs. Both click methods invoke onButtonClick, and disabling invokes onDisable.
/// </summary>
public class OptionButtonSingleTwitch : OptBtBase
{

    public UnityEngine.Events.UnityEvent onButtonClick;
    public UnityEngine.Events.UnityEvent onDisable;
    private void OnEnable()
    {
        if (pan.PlatformManager.CurrentPlatformNeedsExtraPlayerPrefs())
        {
            // Deactivating from OnEnable makes Unity call OnDisable right away, so onDisable fires
            // on those platforms too.
            this.gameObject.SetActive(false);
        }
        RefreshButtons(true);
    }

    internal virtual void RefreshButtons(bool now = false)
    {
    }

    public void RefreshBt()
    {
    }

    public void ClickedMaster()
    {
        onButtonClick.Invoke();
        RefreshButtons(false);
    }

    private void OnDisable()
    {
        onDisable.Invoke();
    }

    internal void Save(float val)
    {
    }

    public virtual void ClickedButton(GameObject clickedButton)
    {
        onButtonClick.Invoke();
        RefreshButtons(false);
    }
}
