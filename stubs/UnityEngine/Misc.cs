// Stand-in for Unity's engine services: time, screen, input, application, stored settings,
// resources, logging, attributes, coroutine yields, scene loading and the Java bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = 1f / 60f;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The new size applies at once and fullscreen is ignored. Unity applies a resolution
			// change only after the current frame ends.
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	/// <summary>The host feeds a press or touches for the next frame only.</summary>
	public static class Input
	{
		static bool _nextDown, _down;
		static Vector3 _nextPos;
		static Touch[] _nextTouches = new Touch[0], _touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return _touches.Length; } }

		/// <summary>
		/// Only button 0 ever reports a press here, while Unity reports each mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
		public static Touch GetTouch(int index) { return _touches[index]; }

		public static void SimulateMouseDown(Vector3 screenPosition)
		{
			_nextDown = true;
			_nextPos = screenPosition;
		}

		public static void SimulateTouches(params Touch[] touches)
		{
			_nextTouches = touches;
		}

		internal static void BeginFrame()
		{
			_down = _nextDown;
			if (_nextDown) {
				mousePosition = _nextPos;
			}
			_touches = _nextTouches;
			_nextDown = false;
			_nextTouches = new Touch[0];
		}

		internal static void EndFrame()
		{
			_down = false;
			_touches = new Touch[0];
		}

		internal static void Clear()
		{
			_nextDown = false;
			_nextTouches = new Touch[0];
			EndFrame();
		}
	}

	public enum SystemLanguage { English, German, Japanese, Unknown }

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>The stand-in plays on an Android device unless the host names another.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;

		/// <summary>There is no browser: the address is printed.</summary>
		public static void OpenURL(string url)
		{
			Engine.Print("OpenURL " + url);
		}

		public static SystemLanguage systemLanguage {
			get {
				// Only English, German and Japanese are recognised, and any other UI language
				// gives Unknown. Unity names many more languages.
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
				case "en":
					return SystemLanguage.English;
				case "de":
					return SystemLanguage.German;
				case "ja":
					return SystemLanguage.Japanese;
				}
				return SystemLanguage.Unknown;
			}
		}
	}

	/// <summary>Stored settings, kept in the file the host names (FilePath) so they outlive a restart.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		static string _filePath;

		public static string FilePath {
			get { return _filePath; }
			set {
				_filePath = value;
				_values.Clear();
				if (value == null || !File.Exists(value)) {
					return;
				}
				foreach (string line in File.ReadAllLines(value)) {
					string[] p = line.Split('\t');
					string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
					_values[key] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return _values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return _values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			_values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			_values.Clear();
			Save();
		}

		static void Set(string key, object value)
		{
			_values[key] = value;
			// Every change is written to the file at once. Unity writes stored settings when
			// PlayerPrefs.Save is called or the application quits.
			Save();
		}

		static void Save()
		{
			if (_filePath == null) {
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in _values) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
				lines.Add(type + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(v));
			}
			File.WriteAllLines(_filePath, lines);
		}
	}

	/// <summary>Loads Resources/&lt;path&gt;.xml from beside the program.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
			// Any type but TextAsset gives null here, unlike Unity, which loads any asset type
			// from Resources.
			if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) {
				return null;
			}
			return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
		}

		/// <summary>
		/// Does nothing here. Unity frees assets that are no longer referenced and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Printed the same way as Log, with no warning mark. Unity logs it as a warning.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
	}

	/// <summary>Editor drawing only: does nothing here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The Java bridge, without a Java runtime: only java.util.Locale.getDefault().getCountry(),
	/// answered from the machine's region.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && methodName == "getCountry") {
				return (T)(object)RegionInfo.CurrentRegion.TwoLetterISORegionName;
			}
			throw new NotSupportedException(className + "." + methodName);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && methodName == "getDefault") {
				return (T)(object)new AndroidJavaObject(className);
			}
			throw new NotSupportedException(className + "." + methodName);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame through the builder registered for that name.</summary>
		public static void LoadScene(string sceneName)
		{
			Engine.LoadScene(sceneName);
		}
	}
}
