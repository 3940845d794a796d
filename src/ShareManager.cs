/*
 * Shares the latest score as a Twitter intent page opened in the browser, and the Google Play link
 * through the Facebook SDK, which is initialised on Start if needed.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Facebook.Unity;

public class ShareManager : MonoBehaviour
{
    public string iOSURL;
    public string googlePlayURL;
    public string twitterTemplateMsg;
    void Start()
    {
        if (!FB.IsInitialized)
        {
            FB.Init();
        }
    }

    string GameURL()
    {
        return googlePlayURL;
    }

    string ScoreText(int score)
    {
        return String.Format(twitterTemplateMsg, score);
    }

    public void ShareToTwitterPressed()
    {
        ButtonClicker.PlayClickSound();
        ShareToTwitter(Logic.GetInstance().GetLatestScore());
    }

    void ShareToTwitter(int score)
    {
        Application.OpenURL("http://twitter.com/intent/tweet?text=" +
        WWW.EscapeURL(ScoreText(score) + " - " + GameURL()) + "&url=" + WWW.EscapeURL("\t") + "&related=" + WWW.EscapeURL("\t") +
            "&lang=" + WWW.EscapeURL("en"));
    }
    public void ShareToFacebook()
    {
        ButtonClicker.PlayClickSound();

        FB.ShareLink(new Uri(googlePlayURL),
                     string.Empty,
                     string.Empty,
                     null, null);
    }
}
