// Stand-in for Unity's social API (UnityEngine.SocialPlatforms): the platform and local-user
// interfaces the game calls, and Unity's own plain local platform, which Social.Active is until
// another platform (Play Games) is activated. Nothing is sent anywhere.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);

		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void ReportScore(long score, string board, Action<bool> callback);

		void ReportProgress(string achievementID, double progress, Action<bool> callback);

		void ShowLeaderboardUI();
	}

	/// <summary>Unity's local platform: the user signs in at once; reports need a signed-in user and are printed.</summary>
	public class Local : ISocialPlatform
	{
		private readonly LocalUser _user = new LocalUser();

		public ILocalUser localUser { get { return _user; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = _user.authenticated;
			Engine.Print(ok ? "Social (local): score " + score + " on " + board
				: "Social (local): score not reported, the local user is not authenticated");
			if (callback != null) {
				callback(ok);
			}
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = _user.authenticated;
			Engine.Print(ok ? "Social (local): achievement " + achievementID + " progress " + progress
				: "Social (local): progress not reported, the local user is not authenticated");
			if (callback != null) {
				callback(ok);
			}
		}

		public void ShowLeaderboardUI()
		{
			Engine.Print("Social (local): no leaderboard UI");
		}

		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null) {
					callback(true);
				}
			}
		}
	}
}
