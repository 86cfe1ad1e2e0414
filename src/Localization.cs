/*
 * Loads localized strings from the LocalizationText XML resource into two static dictionaries and
 * serves lookups by key: one dictionary for the current language and one for English as fallback.
 * Both are filled lazily by CreateContent on first access while empty, and refilled whenever the
 * language changes. GetText tries the current language, then English, then returns the key with a
 * missing-text notice. System language values are mapped to two-letter codes that must match the
 * element names inside each TextKey entry.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Localization
{
    /// <summary>
    /// These codes are compared with the element names under each TextKey, so each must match the
    /// tag used in the resource exactly.
    /// </summary>
    public const string LANGUAGE_ENGLISH = "EN";
    public const string LANGUAGE_SIMPLIFIED_CHINESE = "CN";
    public const string LANGUAGE_JAPANESE = "JP";
    public const string LANGUAGE_FRENCH = "FR";
    public const string LANGUAGE_GERMAN = "GE";
    public const string LANGUAGE_ITALY = "IT";
    public const string LANGUAGE_KOREA = "KR";
    public const string LANGUAGE_RUSSIA = "RU";
    public const string LANGUAGE_SPANISH = "SP";
    public const string LANGUAGE_DEFAULT = LANGUAGE_ENGLISH;

    private const string CONTENT_FILE_NAME = "LocalizationText";
    private const string XML_NODE_KEY = "TextKey";
    private const string XML_ATTRIBUTE_NAME = "name";
    private const string ALERT_DUMPLACATION = " has been found multiple times in the XML allowed only once!";
    private const string ALERT_KEY_MISSING = " No Text defined";

    /// <summary>
    /// Holds text for the current language. CreateContent clears and rebuilds it, and rebuilds
    /// _defaultContent from the EN elements at the same time.
    /// </summary>
    private static IDictionary<string, string> _content = new Dictionary<string, string>();
    private static IDictionary<string, string> _defaultContent = new Dictionary<string,string>();
    private static string   _language = LANGUAGE_DEFAULT;

    #region SYSTEM_LANGUAGE
    /// <summary>
    /// 设置语种SYSTEM_LANGUAGE
    /// </summary>
    private static string Language
    {
        get
        {
            return _language;
        }
        set
        {
            // Reloading only on a real change avoids reparsing the XML when the same language is
            // set again.
            if (_language != value)
            {
                _language = value;
                CreateContent();
            }
        }
    }
    #endregion

    public static string GetText(string key)
    {
        // first check to see if we have a value for this key in our selected language
        // if not check default language
        // if not found give user a warning
        string value = string.Empty;
        // TryGetValue leaves value null on a miss, which is what the null checks test. A key
        // present with empty text returns an empty string and does not fall back to English.
        Content.TryGetValue(key, out value);
        if (value == null)
        {
            DefaultContent.TryGetValue(key, out value);
            if (value == null)
                {
                // Example: an unknown key Title with no English entry returns Title followed by
                // the missing-text notice.
                return key + ALERT_KEY_MISSING;
            }
        }
        return value;
    }

    /* Текущий язык */
    public static string GetLanguage()
    {
		return Language;
    }

    /* Переменная для перевода SystemLanguage списка в строку */
    public static string LanguageEnumToString(SystemLanguage pEnum)
    {
        // Only Chinese, Chinese simplified, French, German, Italian, Japanese, Korean, Russian and
        // Spanish get their own codes. Every other value, including ones not listed, falls back to
        // English.
        switch (pEnum)
        {
            case SystemLanguage.Afrikaans:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Arabic:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Basque:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Belarusian:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Bulgarian:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Catalan:
                return LANGUAGE_ENGLISH;
			case SystemLanguage.ChineseSimplified:
				return LANGUAGE_SIMPLIFIED_CHINESE;
            case SystemLanguage.Chinese:
                return LANGUAGE_SIMPLIFIED_CHINESE;
            case SystemLanguage.Czech:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Danish:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Dutch:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.English:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Estonian:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Faroese:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Finnish:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.French:
                return LANGUAGE_FRENCH;
            case SystemLanguage.German:
                return LANGUAGE_GERMAN;
            case SystemLanguage.Greek:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Hebrew:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Icelandic:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Indonesian:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Italian:
                return LANGUAGE_ITALY;
            case SystemLanguage.Japanese:
                return LANGUAGE_JAPANESE;
            case SystemLanguage.Korean:
                return LANGUAGE_KOREA;
            case SystemLanguage.Latvian:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Lithuanian:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Norwegian:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Polish:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Portuguese:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Romanian:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Russian:
                return LANGUAGE_RUSSIA;
            case SystemLanguage.SerboCroatian:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Slovak:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Slovenian:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Spanish:
                return LANGUAGE_SPANISH;
            case SystemLanguage.Swedish:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Thai:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Turkish:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Ukrainian:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Unknown:
                return LANGUAGE_ENGLISH;
            case SystemLanguage.Vietnamese:
                return LANGUAGE_ENGLISH;
            default:
                return LANGUAGE_ENGLISH;
        }
    }

    /* Установка текущего языка */
    public static void SetLanguage(SystemLanguage language)
    {
        SetLanguage(LanguageEnumToString(language));
    }
    /* Установка текущего языка */
    public static void SetLanguage(string language)
    {
        Language = language;
    }
    private static IDictionary<string, string> Content
    {
        get
        {
            // An empty dictionary triggers a reload, so an XML with no entries for the current
            // language is reparsed on every lookup.
            if (_content == null || _content.Count == 0)
            {
                CreateContent();
            }
            return _content;
        }
    }

    private static IDictionary<string, string> DefaultContent
    {
        get
        {
            if (_defaultContent == null || _defaultContent.Count == 0)
            {
                CreateContent();
            }
            return _defaultContent;
        }
    }

    private static IDictionary<string, string> GetContent()
    {
        if (_content == null || _content.Count == 0)
        {
            CreateContent();
        }
        return _content;
    }

    private static void AddContent(XmlNode xNode)
    {
        foreach (XmlNode node in xNode.ChildNodes)
        {
            // Only TextKey children are read; any other element at this level is ignored.
            if (node.LocalName == XML_NODE_KEY)
            {
                // Every TextKey must carry a name attribute; otherwise GetNamedItem returns null
                // and reading Value throws.
                string key = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME).Value;
                string value = string.Empty;
                foreach (XmlNode subnode in node)
                {
                    // Compares against the field, not the property, so no reload is triggered.
                    // When the language is EN, a subnode matches both this test and the one below
                    // and fills both dictionaries.
                    if (subnode.LocalName == _language)
                    {
                        value = string.IsNullOrEmpty(subnode.InnerText) ? string.Empty : subnode.InnerText;
                        // A second entry for the same key replaces the text with the key plus the
                        // duplicate notice, and later repeats keep that notice. The repeat can
                        // come from another TextKey with that name or a repeated language tag.
                        if (_content.ContainsKey(key))
                        {
                            _content.Remove(key);
                            _content.Add(key, key + ALERT_DUMPLACATION);
                        }
                        else
                        {
                            _content.Add(key, value);
                        }
                    }
                    // English text is always gathered as the fallback, whatever the current
                    // language.
                    if (subnode.LocalName == LANGUAGE_ENGLISH)
                    {
                        value = string.IsNullOrEmpty(subnode.InnerText) ? string.Empty : subnode.InnerText;
                        if (_defaultContent.ContainsKey(key))
                        {
                            _defaultContent.Remove(key);
                            _defaultContent.Add(key, key + ALERT_DUMPLACATION);
                        }
                        else
                        {
                            _defaultContent.Add(key, value);
                        }
                    }
                }
            }
        }
    }

    private static void CreateContent()
    {
        // Resources.Load returns null when the asset is missing. Reading its text inside the try
        // then throws and is logged, leaving the old dictionaries untouched.
        TextAsset XML_File = (TextAsset)Resources.Load(CONTENT_FILE_NAME, typeof(TextAsset));
        XmlDocument XML = new XmlDocument();
        // A null resolver stops the parser from fetching external entities or DTDs.
        XML.XmlResolver = null;
        try
        {
            XML.LoadXml(XML_File.text);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex);
            return;
        }

        // Cleared only after a successful parse, so a bad file keeps the previously loaded text.
        if (_content != null)
            _content.Clear();
        if (_defaultContent != null)
            _defaultContent.Clear();

        // Assumes the second top-level node is the document element, as when an XML declaration
        // comes first, and that its first child holds the TextKey elements.
        XmlNode itemNodes = XML.ChildNodes.Item(1).ChildNodes.Item(0);

        AddContent(itemNodes);
    }

}
