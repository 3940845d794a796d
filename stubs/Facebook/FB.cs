// Stand-in for the Facebook SDK (Facebook.Unity): a plain local sign-in and score table, no network.
// The user is named by the FB_USER environment variable (default "Player"); the score table is kept
// in "facebook_scores.txt" beside the PlayerPrefs file (in memory only when PlayerPrefs.FilePath is
// null). Callbacks are called at once, before the call returns.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public const string UserVariable = "FB_USER";
		public const string DefaultUser = "Player";
		public const string ScoresFileName = "facebook_scores.txt";

		private static string _userName;

		// The score table used when PlayerPrefs has no file: user id -> (name, score).
		private static readonly Dictionary<string, ScoreRow> _memoryScores = new Dictionary<string, ScoreRow>();

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get; private set; }

		public static void Init()
		{
			if (!IsInitialized) {
				IsInitialized = true;
				Engine.Print("Facebook: initialized");
			}
		}

		/// <summary>Logs in as the local user named by FB_USER (default "Player"). The permissions are not checked.</summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			// Logs in even if Init was never called, unlike the Facebook SDK, whose calls before
			// FB.Init fail; no log-in dialog is shown, and the log-in is never cancelled.
			string name = Environment.GetEnvironmentVariable(UserVariable);
			if (string.IsNullOrWhiteSpace(name)) {
				name = DefaultUser;
			}
			name = Clean(name);
			_userName = name;
			AccessToken.CurrentAccessToken = new AccessToken(UserIdFor(name));
			IsLoggedIn = true;
			Engine.Print("Facebook: logged in as " + name + " (id " + AccessToken.CurrentAccessToken.UserId + ")");
			if (callback != null) {
				callback(new Result(null, null));
			}
		}

		public static void LogOut()
		{
			if (IsLoggedIn) {
				Engine.Print("Facebook: logged out " + _userName);
			}
			IsLoggedIn = false;
			_userName = null;
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>The id a user name logs in with: 15 digits derived from the name (FNV-1a).</summary>
		public static string UserIdFor(string name)
		{
			ulong hash = 14695981039346656037UL;
			foreach (byte b in Encoding.UTF8.GetBytes(name)) {
				hash ^= b;
				hash *= 1099511628211UL;
			}
			return (100000000000000UL + hash % 900000000000000UL).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The graph calls the game makes: POST "/me/scores" (formData "score") sets the user's score;
		/// GET "/app/scores" lists the scores posted, highest first; GET "/ID/picture?width=W&amp;height=H"
		/// gives a blank W×H texture. Anything else answers an error.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Result result = Answer(query ?? string.Empty, method, formData);
			if (result.Error != null) {
				Engine.Print("Facebook: " + method + " " + query + " failed: " + result.Error);
			}
			if (callback != null) {
				callback(result);
			}
		}

		public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			string line = "Facebook: share link " + contentURL;
			if (!string.IsNullOrEmpty(contentTitle)) {
				line += " \"" + contentTitle + "\"";
			}
			if (!string.IsNullOrEmpty(contentDescription)) {
				line += " " + contentDescription;
			}
			Engine.Print(line);
			// Succeeds at once with no dialog shown, unlike the Facebook SDK, which opens a share
			// dialog that the user may cancel.
			if (callback != null) {
				callback(new Result(null, null));
			}
		}

		private static Result Answer(string query, HttpMethod method, IDictionary<string, string> formData)
		{
			int q = query.IndexOf('?');
			string path = (q < 0 ? query : query.Substring(0, q)).TrimEnd('/');
			Dictionary<string, string> args = ParseQuery(q < 0 ? string.Empty : query.Substring(q + 1));

			if (path == "/me/scores" && method == HttpMethod.POST) {
				if (!IsLoggedIn) {
					return new Result("not logged in", null);
				}
				long score;
				string text;
				if (formData == null || !formData.TryGetValue("score", out text) ||
					!long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out score)) {
					return new Result("no score given", null);
				}
				Dictionary<string, ScoreRow> table = LoadScores();
				table[AccessToken.CurrentAccessToken.UserId] = new ScoreRow(_userName, score);
				SaveScores(table);
				Engine.Print("Facebook: score " + score + " posted for " + _userName);
				return new Result(null, new Dictionary<string, object> { { "success", true } });
			}

			if (path == "/app/scores" && method == HttpMethod.GET) {
				if (!IsLoggedIn) {
					return new Result("not logged in", null);
				}
				// Lists every score in the table, whereas the Graph API's app scores answer only
				// the player and the friends who use the app.
				List<object> data = new List<object>();
				foreach (KeyValuePair<string, ScoreRow> row in LoadScores()
					.OrderByDescending(r => r.Value.Score).ThenBy(r => r.Value.Name, StringComparer.Ordinal).ThenBy(r => r.Key, StringComparer.Ordinal)) {
					Dictionary<string, object> user = new Dictionary<string, object> { { "name", row.Value.Name }, { "id", row.Key } };
					data.Add(new Dictionary<string, object> { { "user", user }, { "score", row.Value.Score } });
				}
				return new Result(null, new Dictionary<string, object> { { "data", data } });
			}

			string[] parts = path.Split('/');
			if (parts.Length == 3 && parts[0] == string.Empty && parts[1] != string.Empty && parts[2] == "picture" && method == HttpMethod.GET) {
				Result picture = new Result(null, null);
				picture.Texture = new Texture2D(Size(args, "width"), Size(args, "height"));
				return picture;
			}

			return new Result("unsupported graph call", null);
		}

		private static int Size(Dictionary<string, string> args, string name)
		{
			string text;
			int size;
			if (args.TryGetValue(name, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out size) && size > 0) {
				return size;
			}
			return 50;
		}

		private static Dictionary<string, string> ParseQuery(string query)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			foreach (string pair in query.Split('&')) {
				int eq = pair.IndexOf('=');
				if (eq > 0) {
					args[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
				}
			}
			return args;
		}

		// Names are kept on one line of the file.
		private static string Clean(string name)
		{
			return name.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ').Trim();
		}

		private static string ScoresPath()
		{
			string prefs = PlayerPrefs.FilePath;
			if (string.IsNullOrEmpty(prefs)) {
				return null;
			}
			string folder = Path.GetDirectoryName(Path.GetFullPath(prefs));
			return Path.Combine(folder ?? string.Empty, ScoresFileName);
		}

		// File lines: id TAB score TAB name.
		private static Dictionary<string, ScoreRow> LoadScores()
		{
			string path = ScoresPath();
			if (path == null) {
				return _memoryScores;
			}
			Dictionary<string, ScoreRow> table = new Dictionary<string, ScoreRow>();
			if (!File.Exists(path)) {
				return table;
			}
			foreach (string line in File.ReadAllLines(path)) {
				string[] fields = line.Split(new[] { '\t' }, 3);
				long score;
				if (fields.Length == 3 && long.TryParse(fields[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out score)) {
					table[fields[0]] = new ScoreRow(fields[2], score);
				}
			}
			return table;
		}

		private static void SaveScores(Dictionary<string, ScoreRow> table)
		{
			string path = ScoresPath();
			if (path == null) {
				return;
			}
			File.WriteAllLines(path, table.Select(r => r.Key + "\t" + r.Value.Score.ToString(CultureInfo.InvariantCulture) + "\t" + r.Value.Name));
		}

		private struct ScoreRow
		{
			public readonly string Name;
			public readonly long Score;

			public ScoreRow(string name, long score)
			{
				Name = name;
				Score = score;
			}
		}
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; private set; }

		internal AccessToken(string userId)
		{
			UserId = userId;
		}
	}

	public static class FacebookLogger
	{
		public static void Warn(string message)
		{
			Engine.Print("Facebook warning: " + message);
		}
	}
}
