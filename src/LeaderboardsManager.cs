/*
 * Wraps the platform social layer. Start activates Google Play Games, builds lookup tables from
 * shared leaderboard names to iOS and Android ids, and signs in. Scores are sent to Facebook when
 * the player is logged in there, and then to the platform leaderboard under the translated id.
 */
using UnityEngine;
using GooglePlayGames;
using Facebook.Unity;
using System.Collections.Generic;

public class LeaderboardsManager : MonoBehaviour
{
	public string[] leaderboardsIds;
	public string[] iOSIds;
	public string[] androidIds;

	private Dictionary<string, string> translationIOS;
	private Dictionary<string, string> translationAndroid;

	/// <summary>
	/// The three arrays are matched by index: leaderboardsIds[i] maps to iOSIds[i] and
	/// androidIds[i]. Each id array must be at least as long as leaderboardsIds.
	/// </summary>
	void Start()
	{
		PlayGamesPlatform.Activate();

		translationIOS = new Dictionary<string, string>();
		translationAndroid = new Dictionary<string, string>();
		int i = 0;
		foreach (string name in leaderboardsIds) {
			translationAndroid[name] = androidIds[i];
			translationIOS[name] = iOSIds[i];
			i++;
		}

		SignIn ();
	}

	public void SignIn()
	{
		Social.localUser.Authenticate((bool success) =>{
			
		});
	}
	
	public void SignOut()
	{
		PlayGamesPlatform.Instance.SignOut();
	}

	public void ShowLeaderboards()
	{
		Social.Active.ShowLeaderboardUI();
	}

	private string GetIOSLeaderboardWithId(string leaderboardId) {
		// An empty table returns an empty id. A name missing from a filled table throws
		// KeyNotFoundException from the dictionary indexer.
		if (translationIOS.Count == 0) {
			return string.Empty;
		}

		return translationIOS[leaderboardId];
	}

	private string GetAndroidLeaderboardWithId(string leaderboardId) {
		if (translationAndroid.Count == 0) {
			return string.Empty;
		}
		
		return translationAndroid[leaderboardId];
	}

	private string GetPlatformSpecificLeaderboardId(string leaderboardId) {
		string ret = string.Empty;
		
		// iOS devices get the iOS id; every other platform the Android one.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			ret = GetIOSLeaderboardWithId(leaderboardId);
		} else {
			ret = GetAndroidLeaderboardWithId(leaderboardId);
		}

		return ret;
	}

	public void PostScoreWithLeaderboardId(int score, string leaderboardId, FacebookDelegate<IGraphResult> APICallback)
	{
		// The Facebook post does not depend on the leaderboard id. An empty id skips only the
		// platform report.
		if (FB.IsLoggedIn) {
			TelletixFacebook.PostScore(score, APICallback);
		}

		if (leaderboardId == string.Empty) {
			return;
		}

		string leaderboardIdPS = GetPlatformSpecificLeaderboardId(leaderboardId);

		Social.ReportScore(score, leaderboardIdPS, (bool success) => {
			
		});
	}
}
