/*
 * Loads a JSON resource of localized strings once in Awake and flattens its two-level array of
 * groups and entries into a key-to-row dictionary plus an array of TextData rows indexed by
 * language. All static lookups go through the single static instance and read the static current
 * language, so Awake must have run before they return translations. Several lookups rewrite keys
 * first: an "_A"/"_B" suffix is chosen by whether the game is in its 10-second mode, and numbered
 * "_N" keys form sequences. Setting the language raises onLanguageChanged, and FixMyFont swaps a
 * Text or TMP font for the same slot in the current language's font set.
 */
using InControl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FastFontData {
	/// <summary>
	/// One language's font set; fonts and tmproFonts must line up slot by slot across every entry,
	/// because FixMyFont reuses a slot index found in any entry.
	/// </summary>
	public Language language;
	public Font[] fonts;
	public TMPro.TMP_FontAsset[] tmproFonts;
}

public class StringMap : MonoBehaviour {
	public static System.Action onLanguageChanged;

	public string jsonFileAddress = "Textdata";
	public static StringMap instance;
	private static Language _language = Language.English;
	private static Language language {
		get {
			return _language;
		}
		// Any value is stored, but the event fires only when the value lies between English and
		// lastLanguage in enum order.
		set {
			_language = value;
			if (value >= Language.English && value <= LanguageExtension.lastLanguage) {
				if (onLanguageChanged != null)
					onLanguageChanged.Invoke();
			}
		}
	}
	/// <summary>
	/// Starts at -1 and only UpdateLanguage increments it, so jumpToNextLanguage and
	/// SetLanguageIndexByGeneralManager change the language without bumping it.
	/// </summary>
	public static int lastUpdate = -1;
	public static bool IsContraryDirectionWriting() {
		return language == Language.Thai;
	}
	private int numberOfEnglishWords = 0;
	private Dictionary<string, int> textDataDic;
	private TextData[] textDataList;
	private SimpleJSON.JSONNode jsonData;
	public UnityEngine.UI.FontData fontData;
	public Font standardFont;
	/// <summary>
	/// Placeholder inside a key that getText replaces with "_A" or "_B".
	/// </summary>
	const string secondsKey = "[SECONDS]";
	public FastFontData[] fontsData;
	/// <summary>
	/// The first StringMap to wake becomes the instance; later copies only disable themselves and
	/// load nothing.
	/// </summary>
	void Awake() {
		if (instance) {
			this.enabled = false;
			return;
		}
		instance = this;
		loadJson();
		// Uses the same two-level walk as the fill loop below, so the array is exactly one slot
		// per entry.
		int nodesSize = getJsonNodesSize();
		textDataList = new TextData[nodesSize];

		textDataDic = new Dictionary<string, int>();
		int cindex = 0;
		numberOfEnglishWords = 0;
		bool doCountWords = false;
		bool countEnglish = false;
		string japaneseCharList = ""; 
		string russianCharList = "";
		string koreanCharList = "";
		string traditionalChineseCharList = "";
		string simplifiedChineseCharList = "";
		string polishCharList = "";
		// Both loops stop at the first index that compares as null; element [0] of each entry is
		// its lookup key.
		for (int j = 0; jsonData[j] != null; j++) {
			for (int k = 0; jsonData[j][k] != null; k++) {
				// Dictionary.Add throws on a repeated key, so a duplicate in the JSON aborts Awake
				// and leaves the later rows unfilled.
				textDataDic.Add((string)jsonData[j][k][0], cindex);
				textDataList[cindex] = new TextData();
				for (int x = 0; x < LanguageExtension.languages.Length; ++x) {
					var L = LanguageExtension.languages[x];
					// Optional English word count splits on single spaces, so "Go  now" with two
					// spaces counts 3.
					if (countEnglish) {
						if (L == Language.English) {                            
							string engString = (string)jsonData[j][k][LanguageExtension.LocaleCode(L)];
							if (engString != null && engString != "") {
								string[] dividedWords = engString.Split(' ');
								numberOfEnglishWords += dividedWords.Length;
							}
						}
					}
					// Editor-only tallies collect each distinct character once per script
					// (Japanese, Korean, Cyrillic, both Chinese forms, Polish) and are logged
					// after the loop.
					if ((Application.isEditor) && doCountWords) {
						if (Application.isEditor && (L == Language.Japanese || L == Language.Korean)) {
							string stringAlvo = (string)jsonData[j][k][LanguageExtension.LocaleCode(L)];
							for (int q = 0; q < stringAlvo.Length; q++) {
								string currentChar = stringAlvo.Substring(q, 1);

								if (L == Language.Japanese) {
									if (!japaneseCharList.Contains(currentChar))
										japaneseCharList += currentChar;
								} else if (L == Language.Korean) {
									if (!koreanCharList.Contains(currentChar))
										koreanCharList += currentChar;
								}
							}
						}
					}
					if ((Application.isEditor) && doCountWords) {
						if (Application.isEditor && (L == Language.Russian || L == Language.Ukraine)) {
							string stringAlvo = (string)jsonData[j][k][LanguageExtension.LocaleCode(L)];
							for (int q = 0; q < stringAlvo.Length; q++) {
								string currentChar = stringAlvo.Substring(q, 1);
								if (!russianCharList.Contains(currentChar))
									russianCharList += currentChar;
							}
						}
						if (Application.isEditor && (L == Language.ChineseTraditional)) {
							string stringAlvo = (string)jsonData[j][k][LanguageExtension.LocaleCode(L)];
							for (int q = 0; q < stringAlvo.Length; q++) {
								string currentChar = stringAlvo.Substring(q, 1);
								if (!traditionalChineseCharList.Contains(currentChar))
									traditionalChineseCharList += currentChar;
							}
						} else if (Application.isEditor && (L == Language.ChineseSimplified)) {
							string stringAlvo = (string)jsonData[j][k][LanguageExtension.LocaleCode(L)];
							for (int q = 0; q < stringAlvo.Length; q++) {
								string currentChar = stringAlvo.Substring(q, 1);
								if (!simplifiedChineseCharList.Contains(currentChar))
									simplifiedChineseCharList += currentChar;
							}

						} else if (Application.isEditor && (L == Language.Polish)) {
							string stringAlvo = (string)jsonData[j][k][LanguageExtension.LocaleCode(L)];
							for (int q = 0; q < stringAlvo.Length; q++) {
								string currentChar = stringAlvo.Substring(q, 1);
								if (!polishCharList.Contains(currentChar)) {
									polishCharList += currentChar;
								}
							}
						}
					}
					// Each language's column is read by its locale code, so a row holds one string
					// for every language in LanguageExtension.languages.
					textDataList[cindex][L] = (string)jsonData[j][k][LanguageExtension.LocaleCode(L)];
				}
				cindex++;
			}
		}
		if (countEnglish)
			Debug.Log("palavras total ingles" + numberOfEnglishWords);

		if (Application.isEditor && doCountWords) {
			Debug.Log("Japanese characters: " + japaneseCharList);
			Debug.Log("korean characters: " + koreanCharList);
			Debug.Log("russian characters: " + russianCharList);
			Debug.Log("chinese characters Traditional: " + traditionalChineseCharList);
			Debug.Log("chinese characters Simplified: " + simplifiedChineseCharList);
			Debug.Log("polish characters: " + polishCharList);
		}
	}

	/// <summary>
	/// Sets the text first, then swaps the font so the glyphs match the current language; requires
	/// the instance to exist.
	/// </summary>
	static internal void ApplyText(Text t, string v) {
		t.text = v;
		instance.FixMyFont(t);
	}


	static internal void ApplyText(TMPro.TMP_Text t, string v) {
		t.text = v;
		instance.FixMyFont(t);
	}


	int getJsonNodesSize() {
		int jsonNodesCount = 0;
		for (int j = 0; jsonData[j] != null; j++) {
			for (int k = 0; jsonData[j][k] != null; k++) {
				jsonNodesCount++;
			}
		}
		return jsonNodesCount;
	}
	void loadJson() {
		// The TextAsset's text is trimmed before parsing.
		var pJsonText = UnityEngine.Resources.Load(jsonFileAddress).ToString();

		jsonData = SimpleJSON.JSON.Parse(pJsonText.Trim());
	}
	/// <summary>
	/// Collects v+"0", v+"1", … up to the first missing index, with no underscore; with "HINT0" and
	/// "HINT1" present but "HINT2" absent it returns both.
	/// </summary>
	internal List<string> GetLookupListFor(string v) {
		List<string> ret = new List<string>();
		for (int i = 0; instance.textDataDic.ContainsKey(v + i); ++i) {
			ret.Add(v + i);
		}
		return ret;
	}
	static internal void UpdateTextField(Text txt, string str) {
		txt.text = str;
		UpdateTextField(txt);
	}
	static internal void UpdateTextField(Text txt) {
		IsContraryDirectionWriting();
	}

    static internal int GetLanguageIndex()
    {
        return (int)language;
    }

    public static Language GetLanguage() {
		return language;
	}
	
	public static void SetLanguage(Language lang) {
		instance.UpdateLanguage(lang);
	}
	public static void SetLanguage(SystemLanguage lang) {
		instance.UpdateLanguage(LanguageExtension.ToLanguage(lang));
	}
	/// <summary>
	/// Forward wraps to English once the index reaches languages.Length; backward wraps to
	/// lastLanguage below 0.
	/// </summary>
	public void jumpToNextLanguage(bool next) {
		Language idx = language;
		if (next) {
			idx += 1;
			if ((int)idx >= LanguageExtension.languages.Length) {
				idx = Language.English;
			}
		} else {
			idx -= 1;
			if ((int)idx < 0) {
                idx = LanguageExtension.lastLanguage;
			}
		}
		language = idx;
	}
	public void SetLanguageIndexByGeneralManager(int langIndex) {
		foreach (int value in System.Enum.GetValues(typeof(Language))) {
			System.Console.WriteLine(string.Format(" {0}", value));
		}
		// Takes the value at position langIndex in Enum.GetValues order, which is ascending
		// underlying value; an index past the end throws.
		language = (System.Enum.GetValues(typeof(Language)) as Language[])[langIndex];
	}
    /// <summary>
    /// Unlike the other setters, this path also increments lastUpdate.
    /// </summary>
    void UpdateLanguage(Language lang) {
		language = lang;
		lastUpdate++;
	}

	/// <summary>
	/// Returns the key itself when there is no instance, and "Arg Null" for a null key.
	/// </summary>
	static internal string getText(string key) {
		if (instance == null) { return key; }
		if (key == null) return "Arg Null";
		// "INTRO[SECONDS]" becomes "INTRO_B" in a 10-second game and "INTRO_A" otherwise.
		if (key.Contains(secondsKey)) {
			if (MadMulletCopTM.instance.Is10SecondsGame()) {
				key = key.Replace(secondsKey, "_B");
			} else {
				key = key.Replace(secondsKey, "_A");
			}
		} else if (!instance.textDataDic.ContainsKey(key) && instance.textDataDic.ContainsKey(key + "_A")) {
			if (MadMulletCopTM.instance.Is10SecondsGame()) {
				key += "_B";
			} else {
				key += "_A";
			}
		}
		// A missing key falls back to the key text, including any suffix added above.
		if (instance.textDataDic.ContainsKey(key)) {
			return instance.textDataList[instance.textDataDic[key]][language];
		} else {
			return (key != null) ? key : "";
		}
	}

	/// <summary>
	/// Swaps the trailing "_N" index of key for cindex and returns that entry, with finalKey set to
	/// the index-swapped key without a mode suffix, or "" when key and key+"_A" are both missing.
	/// </summary>
	static internal string GetIndexedText(string key, int cindex, out string moodTag, out string finalKey) {
		finalKey = key;
		moodTag = "";
		if (instance == null) return "instance null";
		if (key == null) return "Arg Null";
		bool textExists = instance.textDataDic.ContainsKey(key);
		bool specialTextExists = false;
		if (!textExists) {
			specialTextExists = instance.textDataDic.ContainsKey(key+"_A");
		}

		finalKey = "";
		if (textExists || specialTextExists) {
			string newKey = key;
			// For "TALK_3" and cindex 5 this builds "TALK_5"; for "TALK_3_A" it strips "_A" and
			// then "_3", also giving "TALK_5".
			string suffix = newKey.Substring(newKey.Length - 2, 2);
			if (suffix == "_A" || suffix == "_B") {
				string keyWithoutSuffix = key.Substring(0, key.LastIndexOf("_"));
				newKey = keyWithoutSuffix.Substring(0, keyWithoutSuffix.LastIndexOf("_")) + "_" + cindex;
			} else {
				newKey = key.Substring(0, key.LastIndexOf("_")) + "_" + cindex;
			}
			key = newKey;
			finalKey = newKey;
			// The suffixed variant is preferred whenever "_A" exists, with "_B" chosen for
			// 10-second games.
			if (instance.textDataDic.ContainsKey(newKey + "_A")) {
				if (MadMulletCopTM.instance.Is10SecondsGame()) {
					newKey += "_B";
				} else {
					newKey += "_A";
				}
			}

			// When the rebuilt key has no row, the unsuffixed rebuilt key is returned as the text
			// and moodTag stays "".
			if (!instance.textDataDic.ContainsKey(newKey)) {
				return key;
			}
			moodTag = instance.textDataList[instance.textDataDic[newKey]][Language.MOOD];
			return instance.textDataList[instance.textDataDic[newKey]][language];
		} else {
			return (key != null) ? key : "";
		}
	}

	/// <summary>
	/// Counts consecutive numbered entries from key's own index upward; key must exist and end in
	/// "_&lt;integer&gt;", or the result is -1.
	/// </summary>
	static internal int GetTextSequenceLength(string key) {
		if (instance == null) return -1;
		if (key == null) return -1;
		List<int> availableLines = new List<int>();
		if (instance.textDataDic.ContainsKey(key)) {
			int posIndexLastEmp = key.LastIndexOf("_");
			string keyWithoutIndex = key.Substring(0, posIndexLastEmp);
			// int.Parse throws if the part after the last underscore is not a number.
			int actualIndex = int.Parse(key.Substring(posIndexLastEmp + 1, key.Length - (posIndexLastEmp + 1)));
			availableLines.Add(actualIndex);

			actualIndex++;
			bool continueLoop = true;
			while (continueLoop) {
				string newKey = keyWithoutIndex + "_" + actualIndex;
				if (instance.textDataDic.ContainsKey(newKey)) {
					availableLines.Add(actualIndex);
				} else {
					// An index also counts when only its "_A" variant exists; with TALK_2, TALK_3,
					// TALK_4_A present and TALK_5 absent, "TALK_2" gives 3.
					bool tryNewKeyA = instance.textDataDic.ContainsKey(newKey + "_A");
					if (tryNewKeyA) {
						bool is10s = MadMulletCopTM.instance.Is10SecondsGame();
						availableLines.Add(actualIndex);
					} else {
						continueLoop = false;
					}
				}
				actualIndex++;
			}
			return availableLines.Count;
		} else {
			return -1;
		}
	}
	/// <summary>
	/// Picks one entry at random from key's index upward through the consecutive plain "_N" keys;
	/// unlike GetTextSequenceLength it does not count "_A" variants.
	/// </summary>
	static internal string GetRandomText(string key, out string moodTag, out string newKey) {
		newKey = key;
		moodTag = "";
		if (instance == null) return "instance null";
		if (key == null) return "Arg Null";
		List<int> availableLines = new List<int>();
		if (instance.textDataDic.ContainsKey(key)) {
			int posIndexLastEmp = key.LastIndexOf("_");
			string keyWithoutIndex = key.Substring(0,posIndexLastEmp);
			int actualIndex = int.Parse(key.Substring(posIndexLastEmp + 1, key.Length - (posIndexLastEmp + 1)));
			availableLines.Add(actualIndex);

			actualIndex++;
			bool continueLoop = true;
			while (continueLoop) {
				string newLookupKey = keyWithoutIndex + "_" + actualIndex;
				if (instance.textDataDic.ContainsKey(newLookupKey)) {
					availableLines.Add(actualIndex);
				} else {
					continueLoop = false;
				}
				actualIndex++;
			}

			// Random.Range with int arguments excludes the upper bound, so each collected index is
			// equally likely; for BARK_0..BARK_2 it picks 0, 1 or 2.
			int choosedIndex = availableLines[UnityEngine.Random.Range(0, availableLines.Count)];
			string finalKey = keyWithoutIndex + "_" + choosedIndex;
			newKey = finalKey;
			// newKey reports the chosen entry so a caller can look up the same line again.
			moodTag = instance.textDataList[instance.textDataDic[finalKey]][Language.MOOD];
			return instance.textDataList[instance.textDataDic[finalKey]][language];
		} else {
			return (key != null) ? key : "";
		}
	}
    
	/// <summary>
	/// Plain lookup that also returns the row's MOOD column; misses are logged and return the key.
	/// </summary>
	static internal string GetText(string key, out string moodTag) {
		moodTag = "";
		if (instance == null) return "instance null";
		if (key == null) return "Arg Null";
		if (instance.textDataDic.ContainsKey(key)) {
			moodTag = instance.textDataList[instance.textDataDic[key]][Language.MOOD];
			return instance.textDataList[instance.textDataDic[key]][language];
		} else {
			Debug.Log("does not countain key:" + key + ".");
			return (key != null) ? key : "";
		}
	}

	/// <summary>
	/// Each system language is mapped to its game language; anything not listed falls back to
	/// English.
	/// </summary>
	static internal void SetLanguageBySystem() {
		if (Application.systemLanguage == SystemLanguage.Portuguese) {
			SetLanguage(Language.Portuguese);
		} else if (Application.systemLanguage == SystemLanguage.German) {
			SetLanguage(Language.German);
		} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			SetLanguage(Language.ChineseSimplified);
		} else if (Application.systemLanguage == SystemLanguage.Italian) {
			SetLanguage(Language.Italian);
		} else if (Application.systemLanguage == SystemLanguage.Russian) {
			SetLanguage(Language.Russian);
		} else if (Application.systemLanguage == SystemLanguage.Ukrainian) {
			SetLanguage(Language.Ukraine);
		} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional) {
			SetLanguage(Language.ChineseTraditional);
		} else if (Application.systemLanguage == SystemLanguage.Thai) {
			SetLanguage(Language.Thai);
		} else if (Application.systemLanguage == SystemLanguage.Spanish) {
			SetLanguage(Language.Spanish);
		} else if (Application.systemLanguage == SystemLanguage.Japanese) {
			SetLanguage(Language.Japanese);
		} else if (Application.systemLanguage == SystemLanguage.Korean) {
			SetLanguage(Language.Korean);
		} else if (Application.systemLanguage == SystemLanguage.Polish) {
			SetLanguage(Language.Polish);
		} else if (Application.systemLanguage == SystemLanguage.French) {
			SetLanguage(Language.French);
		} else if (Application.systemLanguage == SystemLanguage.Turkish) {
			SetLanguage(Language.Turkish);
		} else {
			SetLanguage(Language.English);
		}
	}
	/// <summary>
	/// Returns the slot position of the first font match in any entry, regardless of which language
	/// owns it, or -1.
	/// </summary>
	int GetFontIndex(Text text) {
		for (int x = 0; x < fontsData.Length; ++x) {
			for (int y = 0; y < fontsData[x].fonts.Length; ++y) {
				if (fontsData[x].fonts[y] == text.font)
					return y;
			}
		}
		return -1;
	}
	int GetFontIndex(TMPro.TMP_Text text) {
		for (int x = 0; x < fontsData.Length; ++x) {
			for (int y = 0; y < fontsData[x].tmproFonts.Length; ++y) {
				if (fontsData[x].tmproFonts[y] == text.font)
					return y;
			}
		}
		return -1;
	}
	/// <summary>
	/// Moves the text to the same slot in the current language's set; a font not found in fontsData
	/// is left unchanged.
	/// </summary>
	internal void FixMyFont(TMPro.TMP_Text text) {
		int idx = GetFontIndex(text);
		bool didIt = false;
		if (idx >= 0) {
			for (int i = 0; i < fontsData.Length; ++i) {
				// The loop does not break, so if several entries share the language the last one
				// wins.
				if (fontsData[i].language == GetLanguage()) {
					text.font = fontsData[i].tmproFonts[idx];
					didIt = true;
				}
			}
			// With no entry for the current language, entry 0's font in that slot is used.
			if (!didIt) {
				text.font = fontsData[0].tmproFonts[idx];
			}
		}
	}
	internal void FixMyFont(Text text) {
        int idx = GetFontIndex(text);
        bool didIt = false;
        if (idx >= 0) {
            for (int i = 0; i < fontsData.Length; ++i) {
                if (fontsData[i].language == GetLanguage()) {
                    text.font = fontsData[i].fonts[idx];
                    didIt = true;
                }
            }
            if (!didIt) {
                text.font = fontsData[0].fonts[idx];
            }
        }
    }
}
