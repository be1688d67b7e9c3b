/*
 * Writes translated text into a legacy Text or a TMP_Text. On first enable, Boot picks the field:
 * the assigned Text, else a Text component, else a TMP_Text. It then takes the field's current
 * contents as the key. Each enable looks up that key, or forceTranslateKey when set. For legacy
 * Text, the font is refit only when the language changed since the last write.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class TranslateText : MonoBehaviour {

    public string forceTranslateKey = "";
    public Text textfieldToTranslate;
    public TMP_Text textfieldToTranslateTMPro = null;
    bool usingTMPro;

    private Language lastLanguage;

    string translateKey;

    bool booted;

    void OnEnable()
    {
        Boot();
        if (forceTranslateKey != "")
        {
            translateKey = forceTranslateKey;
        }
        UpdateText();
    }

    internal virtual void UpdateText()
    {
        ApplyText(StringMap.getText(translateKey));
    }

    public virtual void ApplyText (string textToApply) {
        if (usingTMPro) {
            textfieldToTranslateTMPro.text = textToApply;
            return;
        }
        Language language = StringMap.GetLanguage();
        if (language != this.lastLanguage)
        {
            StringMap.instance.FixMyFont(textfieldToTranslate);
            this.lastLanguage = language;
        }
        
        textfieldToTranslate.text = textToApply;
    }

    internal void ChangeKey(string newKey) {
        this.translateKey = newKey;
    }

    /// <summary>
    /// Runs once. Later enables therefore keep keys set through ChangeKey instead of rereading the
    /// field, which by then holds translated text.
    /// </summary>
    void Boot () {
        if (booted) {
            return;
        }
        booted = true;

        // An inspector-assigned Text skips this search, so TMPro stays unused even when a TMP_Text
        // is also assigned.
        if (textfieldToTranslate == null) {
            textfieldToTranslate = this.GetComponent<Text>();
            if (textfieldToTranslate == null) {
                textfieldToTranslateTMPro = GetComponent<TMP_Text>();
                if (textfieldToTranslateTMPro) {
                    usingTMPro = true;
                }
            }
        }

        if (usingTMPro) {
            translateKey = textfieldToTranslateTMPro.text;
            return;
        }

        translateKey = textfieldToTranslate.text;
    }

    void Update()
    {

    }
}
