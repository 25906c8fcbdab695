using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the host does: host/'s scene builders through the stand-in's entry, input
/// set on the stand-in, fixed frames.
/// </summary>
static class Play
{
	/// <summary>Fresh engine, data folder and run; scene index loaded.</summary>
	public static void Scene(int index, int seed = 1)
	{
		Engine.Reset();
		string data = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Application.dataPath = data;
		Random.seed = seed;
		foreach (var f in typeof(GameStates).GetFields()) f.SetValue(null, false);
		Scenes.Register();
		Engine.LoadScene(index);
	}

	/// <summary>A new run of the level, started as the main menu's LoadGame starts it.</summary>
	public static Abdu Level(int seed = 1)
	{
		Scene(1, seed);
		Object.FindObjectOfType<MainMenuUIManager>().LoadGame();
		Frames(1);
		Engine.LoadScene(3);
		Frames(3);
		return LevelManager.abdu;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.Step();
	}

	public static void Seconds(float s)
	{
		Frames(Mathf.CeilToInt(s / Engine.frameStep));
	}

	/// <summary>Down for one frame, then up for one.</summary>
	public static void Press(KeyCode key)
	{
		Engine.SetKey(key, true);
		Frames(1);
		Engine.SetKey(key, false);
		Frames(1);
	}

	/// <summary>An axis held for the given seconds, then released.</summary>
	public static void Hold(string axis, float value, float seconds)
	{
		Engine.SetAxis(axis, value);
		Seconds(seconds);
		Engine.SetAxis(axis, 0f);
		Frames(1);
	}

	public static bool Logged(string text)
	{
		return Engine.log.Exists(l => l.Contains(text));
	}

	public static void NoErrors()
	{
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error:"));
	}
}
