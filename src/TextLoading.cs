/*
 * Cycles loading tips. Each update ignores the translation key and the passed text, showing
 * StringMap entry LOAD_LOROTA_ plus index, which steps from 1 to 9 and wraps back to 1.
 */
using UnityEngine;

public class TextLoading : TranslateText {
    private int index = 1;
    internal override void UpdateText()
    {
        ApplyText("");
    }

    public override void ApplyText(string textToApply)
    {
        base.ApplyText(StringMap.getText("LOAD_LOROTA_" + index.ToString()));
        index++;
        if (index > 9)
        {
            index = 1;
        }
    }
}
