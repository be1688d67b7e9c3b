/*
 * Stores one string per language, indexed by a Language value or its integer. The array is sized
 * from LanguageExtension.languages, so an index outside that range throws.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TextData {
    public string this[Language lang] {
        get {
            return this[((int)lang)];
        }

        set {
            this[((int)lang)] = value;
        }
    }

    public string this[int lang] {

        get {
            return texts[lang];
        }

        set {
            texts[lang] = value;
        }
    }

    private string[] texts = new string[LanguageExtension.languages.Length];
}
