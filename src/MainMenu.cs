/*
 * Main menu panel. Each time it is shown, it refreshes its localized labels and the saved best
 * score. Its buttons play a click sound and forward the action to Logic, the menu manager, the
 * leaderboards or Facebook login.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
	public Sprite googlePlayServices;
	public Sprite gameCenter;
	public Button gameServicesButton;
	public GameObject btnFacebook;
	public Text loginText;
	public Text briteTraText;
	public Text playText;
	public Text optionsText;
	public Text moreDudeText;

	public Text bestScoreLabel;
	public Text bestScoreText;
	
	void Start ()
	{
		// The Google Play sprite is set on every platform.
		gameServicesButton.image.sprite = googlePlayServices;
	}
	
	void OnEnable()
	{
		// OnEnable runs on every activation, so the texts pick up language changes and new best
		// scores each time the menu opens.
		UpdateTexts();
	}
	
	private void UpdateTexts()
	{
		LanguageManager.Instance.SetText(ETEXT_TAG.LOGIN, loginText);
		LanguageManager.Instance.SetText(ETEXT_TAG.PLAY, playText);
		LanguageManager.Instance.SetText(ETEXT_TAG.OPTIONS, optionsText);
		LanguageManager.Instance.SetText(ETEXT_TAG.MORE_BRITETRA, moreDudeText);

		bestScoreText.text = EncryptedPlayerPrefs.GetInt(GameConstants.BEST_SCORE_KEY).ToString();
	}
		
	void Update ()
	{
	
	}

	public void OnGameServiceClicked()
	{
		ButtonClicker.PlayClickSound ();

		Logic.GetInstance().leaderboards.ShowLeaderboards();
	}
	
	public void PlayButtonClicked()
	{
		ButtonClicker.PlayClickSound ();
		Logic.GetInstance().StartGame();
	}
	
	public void OptionsButtonClicked()
	{
		ButtonClicker.PlayClickSound ();
		Logic.GetInstance().menuManager.ShowOptionsMenu();
	}
	
	public void BriteTraButtonClicked()
	{
		ButtonClicker.PlayClickSound ();
		Logic.GetInstance().menuManager.ShowBriteTraMenu();
	}

	public void FacebookButtonClicked()
	{
		ButtonClicker.PlayClickSound ();
		TelletixFacebook.Login(FacebookLoginResult);
	}

	/// <summary>
	/// The Facebook button is hidden after a successful login and shown again after a failed one.
	/// </summary>
	private void FacebookLoginResult(bool result) {
		if (result) {
			btnFacebook.SetActive(false);
		} else {
			btnFacebook.SetActive(true);
		}
	}
}
