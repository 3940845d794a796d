/*
 * Runs a menu screen. On enable it sets the title text through LanguageManager, and its buttons
 * play a click sound before opening social pages or calling Logic's Reload. The Facebook, Twitter
 * and Instagram buttons first try an app link, wait one second, and open the web page only if no
 * application pause came in between. OnApplicationPause and those coroutines share the _IsAppLeft
 * flag for this.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BriteTraMenu : MonoBehaviour
{
    public Text titleText;
    /// <summary>
    /// Set by OnApplicationPause, then read and cleared by the open-page coroutines one second
    /// after they try an app link.
    /// </summary>
    private bool _IsAppLeft = false;


    void Start ()
    {

    }

    /// <summary>
    /// Runs every time the object is enabled, so the title is set again whenever the menu is shown.
    /// </summary>
    void OnEnable ()
    {
        UpdateTexts();    
    }

    private void UpdateTexts ()
    {
        LanguageManager.Instance.SetText(ETEXT_TAG.HANG, titleText);
    }

    #region Social Media
    public void OpenFacebook ()
    {
        ButtonClicker.PlayClickSound();
        StartCoroutine(OpenFacebookPage());
    }

    public void OpenTwitter ()
    {
        ButtonClicker.PlayClickSound();
		StartCoroutine(OpenTwitterPage("britetra"));
    }

    public void OpenYoutube ()
    {
        ButtonClicker.PlayClickSound();
        Application.OpenURL("https://www.youtube.com/user/examplechannel");
    }

    public void OpenSnapchat ()
    {
        ButtonClicker.PlayClickSound();
        Application.OpenURL("https://www.snapchat.com/add/britetra");
    }

    public void OpenInstagram ()
    {
        ButtonClicker.PlayClickSound();
		StartCoroutine(OpenInstagramPage("britetra"));
    }

    private IEnumerator OpenFacebookPage ()
    {
        Application.OpenURL("fb://page?id=000000000000000");

        yield return new WaitForSeconds (1f);

        if (_IsAppLeft)
        {
            _IsAppLeft = false;
        }

        else
        {
            Application.OpenURL("https://www.facebook.com/BriteTra/");
        }
    }

    /// <summary>
    /// Sets the flag on every pause callback, whatever inIsPause is; one arriving during the
    /// one-second wait skips the web fallback.
    /// </summary>
    void OnApplicationPause (bool inIsPause)
    {
        _IsAppLeft = true;
    }

	private IEnumerator OpenTwitterPage (string username)
	{
	   	Application.OpenURL("twitter:///user?screen_name=" + username);

		yield return new WaitForSeconds (1f);

		if (_IsAppLeft)
		{
			_IsAppLeft = false;
		}

		else
		{
			Application.OpenURL("http://www.twitter.com/" + username);
		}
	}

	private IEnumerator OpenInstagramPage (string username)
	{
		Application.OpenURL("instagram://user?username=" + username);
		
		yield return new WaitForSeconds (1f);
		
		if (_IsAppLeft)
		{
			_IsAppLeft = false;
		}
		
		else
		{
			Application.OpenURL("http://www.instagram.com/" + username);
		}
	}

    #endregion

    public void GoToMainMenu ()
    {
        ButtonClicker.PlayClickSound();
        Logic.GetInstance().Reload();
    }

}
