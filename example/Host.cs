using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The part of Unity's player and editor that the game needs: Start loads the boot scene, Execute runs
/// one typed command (HOST.md lists them) and answers false on quit. Tests call both as the program
/// does.
/// </summary>
public static class Host
{
	const string Usage = "commands: run N | tap X Y | swipe DY | click Type.Method [number] | option Name [value] | "
		+ "pause | resume | focus | screenshot FILE | show | quit";

	public static void Start()
	{
		PlayerPrefs.FilePath = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
		Scenes.Register();
		SceneManager.LoadScene("boot");
		// Boot loads at the end of the first frame, its LoadNext asks for flatEndless in the second,
		// and the third starts the new scene's scripts: the main menu shows.
		Engine.Run(3);
	}

	public static bool Execute(string line)
	{
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return true;
		}
		float x, y;
		try {
			switch (w[0]) {
			case "run" when w.Length == 2 && int.TryParse(w[1], out int frames):
				Engine.Run(frames);
				return true;
			case "tap" when w.Length == 3 && Number(w[1], out x) && Number(w[2], out y):
				Input.SimulateMouseDown(new Vector3(x, y, 0f));
				Engine.Frame();
				return true;
			case "swipe" when w.Length == 2 && Number(w[1], out y):
				Input.SimulateTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0f, y) });
				Engine.Frame();
				Input.SimulateTouches(new Touch { phase = TouchPhase.Ended });
				Engine.Frame();
				return true;
			case "click" when (w.Length == 2 || (w.Length == 3 && Number(w[2], out x))) && w[1].IndexOf('.') > 0:
				Click(w[1], w.Length == 3 ? w[2] : null);
				return true;
			case "option" when w.Length == 2 || w.Length == 3:
				Option(w[1], w.Length == 3 ? w[2] : null);
				return true;
			case "pause" when w.Length == 1:
				Engine.Broadcast("OnApplicationPause", true);
				return true;
			case "resume" when w.Length == 1:
				Engine.Broadcast("OnApplicationPause", false);
				return true;
			case "focus" when w.Length == 1:
				Engine.Broadcast("OnApplicationFocus", true);
				return true;
			case "screenshot" when w.Length == 2:
				Screenshot(w[1]);
				return true;
			case "show" when w.Length == 1:
				Show();
				return true;
			case "quit" when w.Length == 1:
				Engine.Broadcast("OnApplicationQuit");
				return false;
			}
		} catch (TargetInvocationException e) {
			Engine.Print("Exception in " + line.Trim() + ": " + e.InnerException);
			return true;
		} catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) {
			Engine.Print("Not a value of that type: " + line.Trim());
			return true;
		}
		Engine.Print(Usage);
		return true;
	}

	static bool Number(string s, out float value)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>Calls a public method on the live component of that type, as a UI button, slider or animation event does.</summary>
	static void Click(string target, string argument)
	{
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
		Type type = typeof(Logic).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
		Object live = type == null ? null : Object.FindObjectOfType(type);
		if (live == null) {
			Engine.Print("No live " + typeName);
			return;
		}
		int count = argument == null ? 0 : 1;
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == count);
		if (method == null) {
			Engine.Print(typeName + " has no public method " + methodName + (count == 0 ? "()" : "(number)"));
			return;
		}
		method.Invoke(live, count == 0 ? null : new object[] { Value(argument, method.GetParameters()[0].ParameterType) });
	}

	/// <summary>The debug options panel: sets or prints a property of SROptions.Current, or calls one of its methods.</summary>
	static void Option(string name, string value)
	{
		PropertyInfo property = typeof(SROptions).GetProperty(name);
		MethodInfo method = typeof(SROptions).GetMethods()
			.FirstOrDefault(m => m.Name == name && m.DeclaringType == typeof(SROptions) && m.GetParameters().Length == 0 && !m.IsSpecialName);
		if (property != null && value == null) {
			Engine.Print(name + " = " + string.Format(CultureInfo.InvariantCulture, "{0}", property.GetValue(SROptions.Current)));
		} else if (property != null) {
			property.SetValue(SROptions.Current, Value(value, property.PropertyType));
		} else if (method != null && value == null) {
			method.Invoke(SROptions.Current, null);
		} else {
			Engine.Print("options: " + string.Join(" ", typeof(SROptions).GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Select(p => p.Name + " [value]").Concat(new string[] { "ClearPlayerPrefs", "ClearTutorial" })));
		}
	}

	static object Value(string text, Type type)
	{
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>The bug reporter's capture: its coroutine waits for the end of the frame, then the PNG is written.</summary>
	static void Screenshot(string file)
	{
		byte[] previous = SRDebugger.Internal.BugReportScreenshotUtil.ScreenshotData;
		Engine.StartCoroutine(SRDebugger.Internal.BugReportScreenshotUtil.ScreenshotCaptureCo());
		Engine.Frame();
		byte[] png = SRDebugger.Internal.BugReportScreenshotUtil.ScreenshotData;
		if (png == null || png == previous) {
			Engine.Print("No screenshot was taken");
			return;
		}
		File.WriteAllBytes(file, png);
		Engine.Print("Screenshot " + file + ": " + png.Length + " bytes");
	}

	/// <summary>Prints the screen: active menus, active texts, the hero, the camera, the live sections and the active area.</summary>
	static void Show()
	{
		MenuManager menus = Object.FindObjectOfType<MenuManager>();
		if (menus != null) {
			GameObject[] all = { menus.MainMenu, menus.OptionsMenu, menus.BriteTraMenu, menus.EndMenu, menus.HudMenu, menus.PauseMenu,
				menus.TutorialSlideMenu, menus.TutorialJumpMenu };
			Engine.Print("menus: " + string.Join(" ", all.Where(m => m != null && m.activeInHierarchy).Select(m => m.name)));
		}
		foreach (Text text in Object.FindObjectsOfType(typeof(Text)).Cast<Text>().Where(t => t.enabled)) {
			Engine.Print(text.name + ": " + text.text.Replace("\n", "\\n"));
		}
		Logic logic = Logic.GetInstance();
		if (logic == null) {
			return;
		}
		Engine.Print("hero: " + logic.hero.GetComponent<Animator>().stateName + " at " + logic.hero.transform.position);
		Engine.Print("camera x: " + Camera.main.transform.position.x.ToString("F2", CultureInfo.InvariantCulture));
		Engine.Print("sections: " + string.Join(" ", Object.FindObjectsOfType(typeof(Section)).Cast<Section>()
			.OrderBy(s => s.transform.position.x).Select(s => s.name)));
		Engine.Print("area: " + logic.GetSectionGenerator().GetActiveArea().name);
	}
}
