// Stand-in for Unity's UnityEngine.Social: the static front of the active social platform.
// Every call goes to Social.Active, which starts as Unity's own local platform
// (UnityEngine.SocialPlatforms.Local) until another platform (Play Games) is made active.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform _active;

		public static ISocialPlatform Active
		{
			get {
				if (_active == null) {
					_active = new Local();
				}
				return _active;
			}
			set { _active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}
	}
}
