/*
 * Shows a score list from Facebook when the menu is enabled, or a localized login prompt when the
 * player is not logged in. When the player is logged in, enabling the menu starts an asynchronous
 * score query. Its callback hands the returned data list to ProcessScores, which clears the scroll
 * list and adds one ranked entry per score.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardMenu : MonoBehaviour {
    //General
    public GameObject scoreEntryPanel;
    public GameObject scrollLists;

    //Leaderboard
    public GameObject notLoggedInTextObj;
    public Text notLoggedInText;

    //Texts
    public Text titleText;

	// Use this for initialization
    void Start() {
    }

    private void ScoreCallback (IGraphResult r) {
        if (r.ResultDictionary != null) {
            // The result's data field is expected to hold a list of per-player dictionaries, each
            // passed to one ScoreEntry.
            IList<object> scoreList = r.ResultDictionary["data"] as IList<object>;
            ProcessScores (scoreList);
        } else {
            FacebookLogger.Warn ("Failed to load permissions for access token");
        }
    }

    void OnEnable () {
        if (FB.IsLoggedIn) {
            TelletixFacebook.QueryScores (ScoreCallback);
            notLoggedInTextObj.SetActive (false);
        } else {
            notLoggedInTextObj.SetActive (true);
        }

        UpdateTexts ();
    }

    void UpdateTexts() {
        LanguageManager.Instance.SetText(ETEXT_TAG.LOGIN_TO_COMPARE, notLoggedInText);
    }

    void ProcessScores (IList<object> scoreList) {
        // Ranks follow the order in which the scores arrive, starting at 1.
        int rank = 1;

        //First destroy all existing objects
        foreach (Transform child in scrollLists.transform) {
            Destroy (child.gameObject);
        }

        foreach (IDictionary<string, object> dict in scoreList) {
            GameObject scoreListEntry = Instantiate (scoreEntryPanel);
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the scroll list.
            scoreListEntry.transform.SetParent (scrollLists.transform, false);
            ScoreEntry entry = scoreListEntry.GetComponent<ScoreEntry>();
            entry.SetValues (dict, rank);
            rank++;
        }
    }

    // Update is called once per frame
    void Update() {
        
    }

    public void GoToMainMenu() {
        ButtonClicker.PlayClickSound();
        Logic.GetInstance().Reload();
    }
}
