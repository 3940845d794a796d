/*
 * Keeps the pause panel in step with the current settings: each time it is enabled it shows the on
 * or off icon for sound and for music and the localized PLAY and PAUSE texts. Its toggle buttons
 * play the click sound, flip the setting in SoundManager and redraw the matching icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{

    public Image soundSymbol;
    public Image musicSymbol;
    public Sprite onSymbol;
    public Sprite offSymbol;
    public Text pausedText;
    public Text playText;

    void OnEnable()
    {
        UpdateMusicButton();
        UpdateSoundButton();
        UpdateTexts();

    }
    void UpdateTexts()
    {
        LanguageManager.Instance.SetText(ETEXT_TAG.PLAY, playText);
        LanguageManager.Instance.SetText(ETEXT_TAG.PAUSE, pausedText);
    }

    public void ToggleSound()
    {
        ButtonClicker.PlayClickSound();
        SoundManager.GetInstance().ToggleSound();
        UpdateSoundButton();
    }
    void UpdateSoundButton()
    {

        // An unassigned icon Image is skipped.
        if (soundSymbol)
        {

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

}
