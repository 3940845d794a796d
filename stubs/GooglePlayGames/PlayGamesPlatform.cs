// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): a plain local sign-in,
// leaderboards and achievements, no network. It keeps the best score reported per board and each
// achievement's progress for this run of the program; ShowLeaderboardUI prints them.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform _instance;

		private readonly PlayGamesLocalUser _user = new PlayGamesLocalUser();
		private readonly SortedDictionary<string, long> _bestScores = new SortedDictionary<string, long>(StringComparer.Ordinal);
		private readonly SortedDictionary<string, double> _progress = new SortedDictionary<string, double>(StringComparer.Ordinal);

		private PlayGamesPlatform()
		{
		}

		public static PlayGamesPlatform Instance
		{
			get {
				if (_instance == null) {
					_instance = new PlayGamesPlatform();
				}
				return _instance;
			}
		}

		/// <summary>Makes Play Games the active social platform (Social.Active).</summary>
		public static PlayGamesPlatform Activate()
		{
			if (Social.Active != Instance) {
				Social.Active = Instance;
				Engine.Print("Play Games: activated");
			}
			return Instance;
		}

		public ILocalUser localUser { get { return _user; } }

		/// <summary>Whether the local user is signed in.</summary>
		public bool IsAuthenticated()
		{
			return _user.authenticated;
		}

		public void SignOut()
		{
			if (_user.authenticated) {
				Engine.Print("Play Games: signed out");
			}
			_user.authenticated = false;
		}

		/// <summary>Keeps the score if it beats the board's best. Fails when signed out or with no board id.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = _user.authenticated && !string.IsNullOrEmpty(board);
			if (ok) {
				long best;
				if (!_bestScores.TryGetValue(board, out best) || score > best) {
					_bestScores[board] = score;
				}
				Engine.Print("Play Games: score " + score + " reported to " + board);
			} else {
				Engine.Print("Play Games: score " + score + " not reported (" + (_user.authenticated ? "no board id" : "not signed in") + ")");
			}
			if (callback != null) {
				callback(ok);
			}
		}

		/// <summary>Keeps the achievement's highest progress (0 to 100; 100 unlocks). Fails when signed out or with no id.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = _user.authenticated && !string.IsNullOrEmpty(achievementID);
			if (ok) {
				double kept;
				if (!_progress.TryGetValue(achievementID, out kept) || progress > kept) {
					_progress[achievementID] = progress;
				}
				Engine.Print("Play Games: achievement " + achievementID + " progress " + Format(progress));
			} else {
				Engine.Print("Play Games: progress for " + achievementID + " not reported (" + (_user.authenticated ? "no achievement id" : "not signed in") + ")");
			}
			if (callback != null) {
				callback(ok);
			}
		}

		public void ShowLeaderboardUI()
		{
			if (!_user.authenticated) {
				Engine.Print("Play Games: not signed in, no leaderboard shown");
				return;
			}
			if (_bestScores.Count == 0) {
				Engine.Print("Play Games: no scores reported yet");
			}
			foreach (KeyValuePair<string, long> board in _bestScores) {
				Engine.Print("Play Games: leaderboard " + board.Key + ": " + board.Value);
			}
			foreach (KeyValuePair<string, double> achievement in _progress) {
				Engine.Print("Play Games: achievement " + achievement.Key + ": " + Format(achievement.Value));
			}
		}

		/// <summary>The best score reported to a board, or null when none was.</summary>
		public long? GetBestScore(string board)
		{
			long best;
			return board != null && _bestScores.TryGetValue(board, out best) ? best : (long?)null;
		}

		/// <summary>The progress reported for an achievement, or null when none was.</summary>
		public double? GetAchievementProgress(string achievementID)
		{
			double progress;
			return achievementID != null && _progress.TryGetValue(achievementID, out progress) ? progress : (double?)null;
		}

		/// <summary>Forgets the scores and progress and signs out (for tests that need a fresh service).</summary>
		public void Reset()
		{
			_bestScores.Clear();
			_progress.Clear();
			_user.authenticated = false;
		}

		private static string Format(double value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		private class PlayGamesLocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				if (!authenticated) {
					authenticated = true;
					Engine.Print("Play Games: signed in");
				}
				if (callback != null) {
					callback(true);
				}
			}
		}
	}
}
