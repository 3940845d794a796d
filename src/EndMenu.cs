/*
 * When the end screen is enabled, it sets the services button sprite, plays a new-best stamp after
 * a delay if the final score equals the best and is positive, and checks for Facebook scores every
 * half second. Checking stops when the player is logged out, or once score posting has finished
 * and the scores query is sent; its result then rebuilds the list of entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class EndMenu : MonoBehaviour
{

    public GameObject scoreEntryPanel;
    public GameObject scrollLists;
    public GameObject notLoggedInText;
    public GameObject stamp;
    public float timeToShowStamp;

    public Sprite gameCenterSprite;
    public Sprite googlePlaySprite;

    public Button btnGameServices;

    private Animator _stampAnim;

	void Start () {
		
	}
	
	void ScoreCallback(IGraphResult r) {
        if(r.ResultDictionary != null) {
            IList<object> scoreList = r.ResultDictionary["data"] as IList<object>;

            ProcessScores(scoreList);
        } else {
            FacebookLogger.Warn("Failed to load permissions for access token");
        }
    }

    void OnEnable() {
       btnGameServices.GetComponent<Image>().sprite = googlePlaySprite;
       
        int finalScore = Logic.GetInstance().GetScore();
        int bestScore = Logic.GetInstance().GetBestScore();
		
		_stampAnim = stamp.GetComponent<Animator>();
		// Checking begins 0.1 s after the stamp time, e.g. with timeToShowStamp 2 the first check
		// is at 2.1 s, then every 0.5 s.
		InvokeRepeating("TryGettingScores", timeToShowStamp + 0.1f, 0.5f);

		// A score of 0 never earns the stamp, even when it matches a best of 0.
		if(finalScore == bestScore && finalScore > 0) {
        Invoke("ShowStamp", timeToShowStamp);
		}
    }

	void OnDisable() {
		// Stops any pending stamp and score checks so they do not fire while the screen is hidden.
		CancelInvoke();
	}

	void ShowStamp() {
	_stampAnim.Play("NewStampShow");
	}
    void TryGettingScores() {
        if(FB.IsLoggedIn) {
            if(Logic.GetInstance().DidFinishPostingScore()) {
                // Cancelling with no name also drops a pending ShowStamp call; the checks stop
                // before the query so it is sent only once.
                CancelInvoke();
                TelletixFacebook.QueryScores(ScoreCallback);
                notLoggedInText.SetActive(false);
            }
        }  else {
            notLoggedInText.SetActive(true);
            CancelInvoke();
        }
    }
    
    void ProcessScores(IList<object> scoreList) {
        // Rank starts at 1 and rises by one per entry, in the order the list gives.
        int i = 1;
        // Old entries are removed first so repeated results do not stack up.
        foreach(Transform child in scrollLists.transform) {
            Destroy(child.gameObject);
        }
        foreach(IDictionary<string, object> result in scoreList) {
             GameObject newScoreEntry = Instantiate(scoreEntryPanel);
            // Passing false keeps the prefab's local layout rather than its world position.
            newScoreEntry.transform.SetParent(scrollLists.transform, false);

            ScoreEntry scoreEntry = newScoreEntry.GetComponent<ScoreEntry>();

            scoreEntry.SetValues(result, i);
            i++;

        }

    }

	// Update is called once per frame
	void Update () {
		
	}
}
