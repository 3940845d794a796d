/*
 * Runs the options panel: whenever it is enabled it redraws the Facebook login label, the sound
 * and music icons and the localized texts. Its button handlers play the click sound first. They
 * then toggle sound or music through SoundManager and redraw the icon, log in or out of Facebook,
 * sign out of Google Play Games, step through languages, or return to the main menu through
 * Logic's MenuManager.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour
{

    public Image soundSymbol;
    public Image musicSymbol;
    public Text facebookButtonText;
    public Button facebookButton;
    public Button gameServicesButton;
    public Sprite onSymbol;
    public Sprite offSymbol;
    public Text gameServicesButtonText;
    public Text languageText;
    public Text languageNameText;
    public Text optionsText;
    public Text loginText;

    // Use this for initialization
    void Start()
    {
        UpdateFacebookButtonText();

    }
    void OnEnable()
    {
        UpdateFacebookButtonText();
        UpdateMusicButton();
        UpdateSoundButton();
        UpdateTexts();
    }
    void UpdateTexts()
    {
        // The game services button is always labelled with the LOGOUT text, since its handler only
        // signs out.
        LanguageManager.Instance.SetText(ETEXT_TAG.LOGOUT, gameServicesButtonText);
        LanguageManager.Instance.SetText(ETEXT_TAG.LANGUAGE, languageText);
        LanguageManager.Instance.SetText(ETEXT_TAG.OPTIONS, optionsText);
        LanguageManager.Instance.SetText(ETEXT_TAG.LOGIN, loginText);
        languageNameText.text = LanguageManager.Instance.CurrentLanguageName();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GoToMainMenu()
    {
        ButtonClicker.PlayClickSound();
        Logic.GetInstance().menuManager.ShowMainMenu();
     }

    public void ToggleSound()
    {
        ButtonClicker.PlayClickSound();
        SoundManager.GetInstance().ToggleSound();
        UpdateSoundButton();
    }
    void UpdateSoundButton()
    {

        if (soundSymbol)
        {

            // Shows onSymbol when sound is enabled and offSymbol otherwise; a missing Image is
            // skipped.
            soundSymbol.sprite = SoundManager.GetInstance().soundEnabled ? onSymbol : offSymbol;

        }
    }

    public void ToggleMusic()
    {
        ButtonClicker.PlayClickSound();
        SoundManager.GetInstance().ToggleMusic();
        UpdateMusicButton();
    }

    void UpdateMusicButton()
    {

        if (musicSymbol)
        {
            musicSymbol.sprite = SoundManager.GetInstance().musicEnabled ? onSymbol : offSymbol;

        }
    }

    public void FacebookButton()
    {
        ButtonClicker.PlayClickSound();
        //already logged in? logout
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            TelletixFacebook.Logout();
            // After logout the label is set to LOGIN directly instead of reading the login state
            // again.
            LanguageManager.Instance.SetText(ETEXT_TAG.LOGIN, facebookButtonText);
        }
        //login
        else
        {
            // Login finishes later; FacebookLoginResult then relabels the button from the actual
            // login state, whatever the result flag says.
            TelletixFacebook.Login(FacebookLoginResult);
        }
    }

    void FacebookLoginResult(bool result)
    {
        UpdateFacebookButtonText();
        return;
    }

    public void GameServiceButton()
    {
        ButtonClicker.PlayClickSound();
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }

    void UpdateFacebookButtonText()
    {
        // Lets the panel work without a Facebook label.
        if (facebookButtonText == null)
            return;
        ETEXT_TAG loginState = ETEXT_TAG.LOGIN;
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            loginState = ETEXT_TAG.LOGOUT;
        }

        LanguageManager.Instance.SetText(loginState, facebookButtonText);

    }

    public void PreviousLanguage()
    {
        // After switching language, the static texts and the language name are localized again
        // straight away.
        LanguageManager.TogglePreviousLanguage();
        UpdateTexts();
    }
    public void NextLanguage()
    {
        LanguageManager.ToggleNextLanguage();
        UpdateTexts();
    }

}
