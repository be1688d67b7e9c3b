/*
 * Builds a readable label for a shop button and switches the button's Unity Button between normal
 * and a non-interactive mode. GetText joins the card's animated texts with the separator, with
 * line breaks flattened and the first entry uppercased, and appends a percent-buff value when that
 * component is present. Without BaseCardButtonDefaults, the GameObject name is the label.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class BaseShopButtonExtension
{
    public static string GetText(this BaseShopButton baseShopButton, string separator = " - ")
    {
        BaseCardButtonDefaults defaults;
        if (!baseShopButton.TryGetComponent(out defaults))
        {
            return baseShopButton.name;
        }
        // The lambda captures this flag, so only the first non-null text in enumeration order is
        // uppercased. string.Join enumerates the lazy sequence exactly once.
        bool firstText = false;
        string result = string.Join(separator, defaults.texts.Select(animText =>
        {
            if (animText == null) return null;
            string text = animText.textToShow.Replace('\n', ' ').Trim();
            if (!firstText)
            {
                text = text.ToUpper();
                firstText = true;
            }
            return text;
        }).Where(text => !string.IsNullOrWhiteSpace(text)));
        PercentBuffButton percentBuff;
        if (baseShopButton.TryGetComponent(out percentBuff))
        {
            // The buff number is joined with a single space, not with the separator.
            result = result + " " + percentBuff.buffNumberText.text;
        }
        return result;
    }

    public static void SetTwitchModeOnButton(this BaseShopButton baseShopButton, bool value)
    {
        Button button = baseShopButton.GetComponent<Button>();
        // True removes the transition and disables interaction. False only restores the Animation
        // transition and leaves interactable as it was.
        if (value)
        {
            button.transition = Selectable.Transition.None;
            button.interactable = false;
            return;
        }
        button.transition = Selectable.Transition.Animation;
    }
}
