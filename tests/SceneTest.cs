using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example host on empty PlayerPrefs in a folder of its own, with Random seeded,
/// and drives it with the host's commands.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests");
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		File.Delete("playerprefs.txt");
		File.Delete(Facebook.Unity.FB.ScoresFileName);
		Facebook.Unity.FB.LogOut();
		Engine.Reset();
		UnityEngine.Random.InitState(1);
		Application.platform = RuntimePlatform.Android;
	}

	/// <summary>Starts the host as the program does (a restart of the host when it already ran).</summary>
	protected void Launch()
	{
		Engine.Reset();
		Host.Start();
	}

	protected void Do(params string[] commands)
	{
		foreach (string c in commands) {
			Host.Execute(c);
		}
	}

	protected static T Live<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	protected static Logic Logic { get { return Logic.GetInstance(); } }

	protected static string HeroState { get { return Logic.hero.GetComponent<Animator>().stateName; } }

	protected static bool Printed(string text)
	{
		return Engine.Printed.Any(l => l.Contains(text));
	}
}
