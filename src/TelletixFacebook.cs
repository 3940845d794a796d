using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// The game's Facebook glue: log-in (saving the user id as FACEBOOK_ID), log-out, and posting and
/// querying the friends' scores.
/// </summary>
public static class TelletixFacebook
{
	private static readonly List<string> READ_PERMISSIONS = new List<string>() { "public_profile", "user_friends" };

	/// <summary>
	/// The callback gets FB.IsLoggedIn once the log-in has answered; the user id is saved only on success.
	/// </summary>
	public static void Login(Action<bool> callback)
	{
		FB.LogInWithReadPermissions(READ_PERMISSIONS, (ILoginResult result) => {
			bool success = string.IsNullOrEmpty(result.Error) && !result.Cancelled && FB.IsLoggedIn;
			if (success) {
				EncryptedPlayerPrefs.SetString(GameConstants.FACEBOOK_ID, AccessToken.CurrentAccessToken.UserId);
			}

			if (callback != null) {
				callback(FB.IsLoggedIn);
			}
		});
	}

	public static void Logout()
	{
		FB.LogOut();
	}

	/// <summary>
	/// Sets the player's score on the app's score board.
	/// </summary>
	public static void PostScore(int score, FacebookDelegate<IGraphResult> callback)
	{
		Dictionary<string, string> scoreData = new Dictionary<string, string>();
		scoreData["score"] = score.ToString();
		FB.API("/me/scores", HttpMethod.POST, callback, scoreData);
	}

	/// <summary>
	/// Asks for the scores of the player and friends, highest first.
	/// </summary>
	public static void QueryScores(FacebookDelegate<IGraphResult> callback)
	{
		FB.API("/app/scores", HttpMethod.GET, callback);
	}
}
