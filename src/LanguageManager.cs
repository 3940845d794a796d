/*
 * Keeps the game's localized strings in memory and switches between the supported languages. The
 * chosen language is stored as an int in EncryptedPlayerPrefs and is read back on every
 * CurrentLanguage access. Setting it reloads the matching XML text asset into the id-to-TextData
 * dictionary, raises LanguageChanged so listeners can refresh, and then frees memory. Awake
 * creates the dictionary, and Start then applies either the saved language or one derived from the
 * device's system language. Callers fetch strings with GetText, or have SetText write the text and
 * the shared font into a UI Text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour {
    /// <summary>
    /// Resource path prefix; the language enum's name is appended to it, so ENGLISH loads
    /// Texts/Text_ENGLISH.
    /// </summary>
    public const string LOCALIZATION_XML = "Texts/Text_";

    public Font font;

    private Dictionary<int, TextData> _textData;

    private ELANGUAGE _currentLanguage;

    /// <summary>
    /// Only these values can be reached through the toggle methods; any other ELANGUAGE value is
    /// stepped over.
    /// </summary>
    public static readonly List<ELANGUAGE> SUPPORTED_LANGUAGES = new List<ELANGUAGE>() { ELANGUAGE.ENGLISH, ELANGUAGE.JAPANESE, ELANGUAGE.GERMAN };

    public static readonly Dictionary<ELANGUAGE, EALPHABET> ALPHABETS = new Dictionary<ELANGUAGE, EALPHABET>() {
        { ELANGUAGE.ENGLISH, EALPHABET.LATIN },
        { ELANGUAGE.GERMAN, EALPHABET.LATIN },
        { ELANGUAGE.JAPANESE, EALPHABET.JAPANESE }
    };

    public static event Action LanguageChanged;

    public ELANGUAGE CurrentLanguage {
        // Nothing is cached here: each read goes back to the encrypted prefs.
        get { return (ELANGUAGE)EncryptedPlayerPrefs.GetInt(GameConstants.LANGUAGE); }
        set {
            EncryptedPlayerPrefs.SetInt(GameConstants.LANGUAGE, (int)value);
            // Text is reloaded before the event fires, so listeners that call SetText already get
            // the new language.
            ProcessGameText();
            if (LanguageChanged != null) {
                LanguageChanged();
            }

            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }
    }

    private static LanguageManager _instance;

    public static LanguageManager Instance {
        get {
            // Found lazily with FindObjectOfType and then cached; stays null if no LanguageManager
            // exists in the scene.
            _instance = (_instance == null) ? FindObjectOfType(typeof(LanguageManager)) as LanguageManager : _instance;
            return _instance;
        }
    }

    private void Start() {
        if (!PlayerPrefs.HasKey (GameConstants.LANGUAGE)) {
            Instance.CurrentLanguage = DeviceLanguage ();
        } else {
            Instance.CurrentLanguage = (ELANGUAGE)EncryptedPlayerPrefs.GetInt(GameConstants.LANGUAGE);
        }
    }

    public void SetText(ETEXT_TAG id, GameObject textObj) {
        TextData textData = GetText((int)id);
        Text t = textObj.GetComponent<Text>();
        t.font = font;
        t.text = textData.Text;
    }

    public void SetText(ETEXT_TAG id, Text t) {
        TextData textData = GetText ((int)id);
        t.text = textData.Text;
        t.font = font;
    }

    public static void ToggleNextLanguage() {
        ELANGUAGE elanguage = Instance.CurrentLanguage;
        // Steps forward past unsupported values and wraps to ENGLISH once COUNT is reached, so
        // stepping off the end cycles back to the start.
        elanguage++;
        while (!SUPPORTED_LANGUAGES.Contains (elanguage)) {
            elanguage++;
            if (elanguage >= ELANGUAGE.COUNT) {
                elanguage = ELANGUAGE.ENGLISH;
            }
        }
        Instance.CurrentLanguage = elanguage;
    }

    public static void TogglePreviousLanguage() {
        ELANGUAGE elanguage = Instance.CurrentLanguage;
        // Steps backward past unsupported values, jumping to COUNT whenever the value falls to
        // ENGLISH or below and continuing down from there.
        elanguage--;
        while (!SUPPORTED_LANGUAGES.Contains(elanguage)) {
            elanguage--;
            if (elanguage <= ELANGUAGE.ENGLISH) {
                elanguage = ELANGUAGE.COUNT;
            }
        }
        Instance.CurrentLanguage = elanguage;
    }

    // Use this for initialization
    void Awake() {
        // ProcessGameText writes into this dictionary, so it must exist first; Awake runs before
        // Start sets the language.
        _textData = new Dictionary<int, TextData>();
        ProcessGameText();
    }

    public static ELANGUAGE DeviceLanguage() {
        // Any system language other than the three handled cases falls back to ENGLISH.
        ELANGUAGE elang = ELANGUAGE.ENGLISH;
        switch (Application.systemLanguage) {
            case SystemLanguage.English:
                elang = ELANGUAGE.ENGLISH;
                break;
            case SystemLanguage.Japanese:
                elang = ELANGUAGE.JAPANESE;
                break;
            case SystemLanguage.German:
                elang = ELANGUAGE.GERMAN;
                break;
        }
        return elang;
    }
    public TextData GetText(int id) {
        TextData retVal;
        if (!_textData.TryGetValue(id, out retVal)) {
            // A missing id yields a new empty entry with unit scale rather than null, and that
            // entry is not added to the dictionary.
            return new TextData(id, string.Empty, Vector2.one);
        }
        return retVal;
    }

    private void ProcessGameText() {
        TextAsset asset = Resources.Load<TextAsset>(LOCALIZATION_XML + CurrentLanguage);
        XMLTag[] xmlTags = XMLReader.Read(asset.text);

        for (int i = 0; i < xmlTags.Length; i++) {
            // Only tags named Text carry strings; all other tags are ignored.
            if (!xmlTags[i].Name.Equals("Text")) {
                continue;
            }

            // The first attribute is taken as the numeric id; a non-numeric value makes int.Parse
            // throw.
            int id = int.Parse(xmlTags[i].Attributes[0].Value);
            // Turns the two-character sequence backslash-n written in the XML into a real line
            // break.
            string text = xmlTags[i].Element.Replace("\\n", "\n");
            Vector2 scale = Vector2.one;

            // An id that is already loaded, for example from the previous language, is overwritten
            // in place.
            if (_textData.ContainsKey(id)) {
                _textData[id] = new TextData(id, text, scale);
            } else {
                _textData.Add(id, new TextData(id, text, scale));
            }
        }
    }

    public string CurrentLanguageCode() {
        switch (CurrentLanguage) {
            case ELANGUAGE.ENGLISH:
                return "EN";
            case ELANGUAGE.GERMAN:
                return "DE";
            case ELANGUAGE.JAPANESE:
                return "JP";
            default:
                // Any value without a case returns ERR.
                return "ERR";
        }
    }

    public string CurrentLanguageName()
    {
        switch (CurrentLanguage)
        {
            case ELANGUAGE.ENGLISH:
                return "English";
            case ELANGUAGE.GERMAN:
                return "Deutsche";
            case ELANGUAGE.JAPANESE:
                return "日本語";
            default:
                return "ERR";
        }
    }

    public static string CountryCode() {
        string countryCode = string.Empty;
        // Asks the Java runtime for Locale.getDefault().getCountry(), which only works on an
        // Android device; the using blocks dispose both JNI handles.
        using (AndroidJavaClass cls = new AndroidJavaClass("java.util.Locale")) {
            using (AndroidJavaObject locale = cls.CallStatic<AndroidJavaObject>("getDefault")) {
                countryCode = locale.Call<string>("getCountry");
            }
        }
        return countryCode;
    }
}
