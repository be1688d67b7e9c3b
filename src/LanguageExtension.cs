/*
 * Converts between the game's Language enum, Unity's SystemLanguage and short locale codes such as
 * "PT-BR". The static constructor fills two lookup arrays once. Each is indexed by an enum's
 * integer value, so LocaleCode and ToLanguage are single array reads. LocaleCodeLanguage looks
 * codes up in the dictionary instead. The dictionary and the localeCodes switch hold the same
 * pairs in opposite directions, so a new language must be added to both for a code to round-trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class LanguageExtension
{
  /// <summary>
  /// Keys are matched exactly and case-sensitively by the default string comparer, so "en-us" or
  /// "pt-br" finds nothing.
  /// </summary>
  private static Dictionary<string, Language> localeCodeLanguages = new Dictionary<string, Language>()
  {
    {"EN-US", Language.English},
    {"PT-BR", Language.Portuguese},
    {"ZH-CN", Language.ChineseSimplified},
    {"ZH-TW", Language.ChineseTraditional},
    {"DE", Language.German},
    {"F", Language.French},
    {"I", Language.Italian},
    {"S", Language.Spanish},
    {"TR", Language.Turkish},
    {"RU", Language.Russian},
    {"PL", Language.Polish},
    {"TH", Language.Thai},
    {"KO", Language.Korean},
    {"JA", Language.Japanese},
    {"MOOD", Language.MOOD},
    {"UKRA", Language.Ukraine}
  };
  /// <summary>
  /// Indexed by (int) SystemLanguage, and the constructor fills every slot, falling back to English
  /// where no case matches.
  /// </summary>
  private static Language[] systemLanguages;
  /// <summary>
  /// Indexed by (int) Language; a Language value with no case in the constructor's switch keeps a
  /// null code here.
  /// </summary>
  private static string[] localeCodes;
  public static Language[] languages;
  /// <summary>
  /// Enum.GetValues returns values sorted by their numeric value, so this holds the Language with
  /// the highest value.
  /// </summary>
  public static Language lastLanguage;

  static LanguageExtension ()
  {
    // Sized by the largest SystemLanguage value plus one rather than by the count of values, so
    // every value is a valid index even if the numbering has gaps.
    systemLanguages = new Language[
        (int) Enum.GetValues(typeof(UnityEngine.SystemLanguage))
          .Cast<UnityEngine.SystemLanguage>().Max() + 1
      ];
    languages = (Enum.GetValues(typeof(Language)) as Language[]);
    lastLanguage = languages[languages.Length - 1];
    foreach (UnityEngine.SystemLanguage language in Enum.GetValues(typeof(UnityEngine.SystemLanguage)) as UnityEngine.SystemLanguage[])
    {
      switch (language)
      {
        case UnityEngine.SystemLanguage.Portuguese:
          systemLanguages[(int) language] = Language.Portuguese;
          break;
        case UnityEngine.SystemLanguage.English:
          systemLanguages[(int)language] = Language.English;
          break;
        case UnityEngine.SystemLanguage.ChineseSimplified:
          systemLanguages[(int)language] = Language.ChineseSimplified;
          break;
        // Plain Chinese maps to the simplified variant, so Chinese and ChineseSimplified give the
        // same result.
        case UnityEngine.SystemLanguage.Chinese:
          systemLanguages[(int)language] = Language.ChineseSimplified;
          break;
        case UnityEngine.SystemLanguage.ChineseTraditional:
          systemLanguages[(int)language] = Language.ChineseTraditional;
          break;
        case UnityEngine.SystemLanguage.German:
          systemLanguages[(int)language] = Language.German;
          break;
        case UnityEngine.SystemLanguage.French:
          systemLanguages[(int)language] = Language.French;
          break;
        case UnityEngine.SystemLanguage.Italian:
          systemLanguages[(int)language] = Language.Italian;
          break;
        case UnityEngine.SystemLanguage.Spanish:
          systemLanguages[(int)language] = Language.Spanish;
          break;
        case UnityEngine.SystemLanguage.Turkish:
          systemLanguages[(int)language] = Language.Turkish;
          break;
        case UnityEngine.SystemLanguage.Russian:
          systemLanguages[(int)language] = Language.Russian;
          break;
        case UnityEngine.SystemLanguage.Ukrainian:
          systemLanguages[(int)language] = Language.Ukraine;
          break;
        case UnityEngine.SystemLanguage.Polish:
          systemLanguages[(int)language] = Language.Polish;
          break;
        case UnityEngine.SystemLanguage.Thai:
          systemLanguages[(int)language] = Language.Thai;
          break;
        case UnityEngine.SystemLanguage.Korean:
          systemLanguages[(int)language] = Language.Korean;
          break;
        case UnityEngine.SystemLanguage.Japanese:
          systemLanguages[(int)language] = Language.Japanese;
          break;
        // Any system language without its own case becomes English; MOOD is never reached from a
        // system language.
        default:
          systemLanguages[(int) language] = Language.English;
          break;
      }
    }

    // Sized by the count of Language values, so the indexed writes below need every value to lie
    // between 0 and that count minus 1.
    localeCodes = new string[languages.Length];
    foreach (Language language in languages)
    {
      switch (language)
      {
        case Language.Portuguese:
          localeCodes[(int) language] = "PT-BR";
          break;
        case Language.English:
          localeCodes[(int) language] = "EN-US";
          break;
        case Language.ChineseSimplified:
          localeCodes[(int) language] = "ZH-CN";
          break;
        case Language.ChineseTraditional:
          localeCodes[(int) language] = "ZH-TW";
          break;
        case Language.German:
          localeCodes[(int) language] = "DE";
          break;
        case Language.French:
          localeCodes[(int) language] = "F";
          break;
        case Language.Italian:
          localeCodes[(int) language] = "I";
          break;
        case Language.Spanish:
          localeCodes[(int) language] = "S";
          break;
        case Language.Turkish:
          localeCodes[(int) language] = "TR";
          break;
        case Language.Russian:
          localeCodes[(int) language] = "RU";
          break;
        case Language.Ukraine:
          localeCodes[(int) language] = "UKRA";
          break;
        case Language.Polish:
          localeCodes[(int) language] = "PL";
          break;
        case Language.Thai:
          localeCodes[(int) language] = "TH";
          break;
        case Language.Korean:
          localeCodes[(int) language] = "KO";
          break;
        case Language.Japanese:
          localeCodes[(int) language] = "JA";
          break;
        case Language.MOOD:
          localeCodes[(int) language] = "MOOD";
          break;
      }
    }
  }

  /// <summary>
  /// Example: Language.Ukraine gives "UKRA". A value outside the array throws
  /// IndexOutOfRangeException.
  /// </summary>
  public static string LocaleCode(this Language lang)
  {
    return localeCodes[(int) lang];
  }

  /// <summary>
  /// An unknown code does not fail: TryGetValue leaves result at default(Language), the enum's zero
  /// value. A null code throws ArgumentNullException from the dictionary.
  /// </summary>
  public static Language LocaleCodeLanguage(string localeCode)
  {
    Language result;
    localeCodeLanguages.TryGetValue(localeCode, out result);
    return result;
  }

  /// <summary>
  /// Example: SystemLanguage.Ukrainian gives Language.Ukraine, while Dutch, which has no case,
  /// gives English.
  /// </summary>
  public static Language ToLanguage (this UnityEngine.SystemLanguage lang)
  {
    return systemLanguages[(int) lang];
  }
}
