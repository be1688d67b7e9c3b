/*
 * Fills a TextMeshPro label with an instruction whose placeholders, such as [BUTTON1], are
 * replaced by the current binding of each listed action from PlayerInput. Update rebuilds the text
 * whenever PlayerInput.lastUpdate changes. OnEnable rebuilds it once and refits the font only when
 * the language has changed since the last enable. The label text is either a StringMap key or,
 * when textKey starts empty, the label's own text used as it is.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameInstructionText : MonoBehaviour
{
    public string textKey = "";
    public GITData[] buttonsRef;
    public float emotSizeScale = 1f;
    public bool getTextFromSheet;
    private int lastUpdateIndex = -1;
    public bool gamepadShortcutOnly;
    public bool changeEmotSize;
    public bool isGamepadOnly;
    public bool isPCOnly;
    public bool addBlankAfterButton;
    public bool addTintTag;
    public TMP_Text textfield;
    public Image iconBg;
    private Language lastLanguage;
    private bool haltTextkeyID;

    void OnEnable()
    {
        if (iconBg)
        {
            iconBg.enabled = false;
        }

        if (!textfield)
        {
            textfield = GetComponent<TMP_Text>();
        }

        UpdateText();

        if (textfield)
        {
            var cLang = StringMap.GetLanguage();

            if (lastLanguage != cLang)
            {
                StringMap.instance.FixMyFont(textfield);   
            }

            lastLanguage = cLang; 
        }
    }

    private bool IsGamepadOnly()
    {
        return isGamepadOnly || gamepadShortcutOnly;
    }

    private void UpdateText()
    {
        // Decrementing keeps lastUpdateIndex different from PlayerInput.lastUpdate, so Update
        // retries on each frame until input is ready.
        if (!PlayerInput.instance || !PlayerInput.ReadyAndWaiting())
        {
            lastUpdateIndex--;
            return;
        }

        if (!textfield)
        {
            return;
        }

        // An empty key adopts the label's authored text and flags it as literal, so GetFullText
        // looks it up in StringMap only when getTextFromSheet is set.
        if (textKey == "")
        {
            textKey = textfield.text;
            haltTextkeyID = true;
        }

        // In mouse mode, gamepad-shortcut hints are hidden entirely, background included.
        if (gamepadShortcutOnly && PlayerInput.IsMouseMode())
        {
            if (iconBg)
            {
                iconBg.enabled = false;
            }
            textfield.text = "";
            return;
        }

        if (iconBg)
        {
            iconBg.enabled = true;
        }

        textfield.spriteAsset = PlayerInput.GetSpriteAtlas();

        textfield.text = textKey;
        var result = GetFullText(textfield.text);

        if (textfield)
        {
            textfield.text = result;
        }
    }

    /// <summary>
    /// For each GITData, the dataName placeholder is replaced by the action's glyph string. The
    /// glyph is dropped for gamepad-only hints in mouse mode and for PC-only hints on gamepad, and
    /// in those cases no trailing blank is added.
    /// </summary>
    public string GetFullText(string textToShow = "")
    {
        float fontSize = textfield.fontSize * emotSizeScale;

        if (getTextFromSheet || (!haltTextkeyID && textKey != null && textKey != ""))
        {
            var textStringMap = StringMap.getText(textKey);
            textToShow = textStringMap;

            if (textfield)
            {
                textfield.text = textStringMap;
            }
        }

        for (int i = 0; i < buttonsRef.Length; i++)
        {
            string buttonValue = PlayerInput.instance.GetButtonFor(buttonsRef[i].buttonRef, false);
            bool addBlank = false;

            if (IsGamepadOnly() && PlayerInput.IsMouseMode())
            {
                buttonValue = "";
                addBlank = true;
            }

            if (isPCOnly && !PlayerInput.IsMouseMode())
            {
                buttonValue = "";
                addBlank = true;
            }

            // On gamepad, sprite glyphs are wrapped in a size tag of the field's font size times
            // emotSizeScale, so 36 × 1.5 gives <size=54>. This is skipped when auto-sizing is on.
            bool AUTOFIT_MODE = textfield.enableAutoSizing;
            if (buttonValue.Contains("sprite") && !PlayerInput.IsMouseMode() && changeEmotSize)
            {
                if (textfield)
                {
                    if (!AUTOFIT_MODE)
                    {
                        buttonValue = "<size=" + fontSize.ToString() + ">" + buttonValue + "</size>";
                    }
                }
            }

            // tint=1 makes TextMeshPro colour the sprite with the text colour.
            if (addTintTag && buttonValue.Contains("sprite"))
            {
                buttonValue = buttonValue.Replace("sprite", "sprite tint=1");
            }

            string blankStr = "";

            if (addBlankAfterButton && !addBlank)
            {
                blankStr = " ";
            }

            textToShow = textToShow.Replace(buttonsRef[i].dataName, buttonValue + blankStr);
        }

        return textToShow;
    }

    void Update()
    {
        if (lastUpdateIndex != PlayerInput.lastUpdate)
        {
            lastUpdateIndex = PlayerInput.lastUpdate;
            UpdateText();
        }
    }
}

[System.Serializable]
public class GITData
{
    public GlobalActionsSet.PlayerActionSetRef buttonRef;
    public string dataName = "[BUTTON1]";
}
