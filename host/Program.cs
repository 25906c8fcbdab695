/*
 * Replays a scripted input file through the engine without a window and prints a status line once
 * per simulated second. Input comes from the file given on the command line, or from stdin. Its
 * events are sorted by time and fed in before the frame they fall on. The run starts at scene 0
 * and ends on quit or five seconds after the last event. Status reports the scene, the active
 * canvas and selection, which hint set shows and any overlay fade, and in scene 3 Abdu's stats and
 * the wave state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	static readonly CultureInfo C = CultureInfo.InvariantCulture;

	static int Main(string[] args)
	{
		string file = null;
		// Seeding with 0 by default makes runs repeatable unless --seed gives another value.
		UnityEngine.Random.seed = 0;
		for (int i = 0; i < args.Length; i++) {
			// --data and --seed consume the next argument, so a flag given last throws
			// IndexOutOfRangeException; any other argument is taken as the input file, and a later
			// one replaces an earlier one.
			if (args[i] == "--data") Application.dataPath = Directory.CreateDirectory(args[++i]).FullName;
			else if (args[i] == "--seed") UnityEngine.Random.seed = int.Parse(args[++i]);
			else file = args[i];
		}
		// Only lines with exactly three whitespace-separated fields are kept, such as "1.5 Return
		// 1", and lines starting with # are dropped. Numbers parse with the invariant culture.
		// OrderBy is stable, so events with the same time keep their file order.
		var input = (file == null ? Console.In.ReadToEnd() : File.ReadAllText(file))
			.Split('\n').Select(l => l.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
			.Where(p => p.Length == 3 && !p[0].StartsWith("#"))
			.Select(p => (t: double.Parse(p[0], C), name: p[1], value: float.Parse(p[2], C)))
			.OrderBy(x => x.t).ToList();
		// With no events the run lasts 5 seconds; with a last event at 12.0 it stops after the
		// frame at 17.0.
		double end = (input.Count > 0 ? input[^1].t : 0) + 5;
		// If frameStep were 1/60 this gives 60, so a status line is printed every 60 frames.
		int perSecond = (int)Math.Round(1 / Engine.frameStep), next = 0;

		Scenes.Register();
		Engine.LoadScene(0);
		for (int frame = 0; !Engine.quit && frame * Engine.frameStep <= end; ) {
			// The 1e-6 tolerance keeps an event timed exactly on a frame from slipping a frame
			// through floating-point error in frame * frameStep.
			for (; next < input.Count && input[next].t <= frame * Engine.frameStep + 1e-6; next++) {
				var (_, name, value) = input[next];
				// "joystick" sets the joystick count. A name that parses as a KeyCode sets that
				// key down when the value is nonzero. Names starting with a digit are excluded
				// because Enum.TryParse also accepts numeric strings. Everything else becomes an
				// axis value.
				if (name == "joystick") Engine.SetJoysticks((int)value);
				else if (Enum.TryParse(name, out KeyCode key) && !char.IsDigit(name[0])) Engine.SetKey(key, value != 0);
				else Engine.SetAxis(name, value);
			}
			Engine.Step();
			// The frame is counted before the check, so the first status comes after a full second
			// of steps.
			if (++frame % perSecond == 0) Engine.output(Status(frame * Engine.frameStep));
		}
		return 0;
	}

	static string Status(double t)
	{
		var s = string.Format(C, "[{0:0.0}s] scene {1}", t, Application.loadedLevel);
		var ui = UIManager.instance;
		var canvas = ui != null ? ui.activeUICanvas : null;
		if (canvas != null)
			s += " | canvas " + canvas.name + " > " + (canvas.currentElement != null ? canvas.currentElement.name : "-");
		// Hints come from a LoadingScreenManager if one exists, otherwise from a WinSceneManager;
		// an active first keyboard canvas means keyboard hints, anything else reads as controller
		// hints.
		var hints = (UnityEngine.Object.FindObjectOfType(typeof(LoadingScreenManager)) as LoadingScreenManager)?.keyboardCanvases
			?? (UnityEngine.Object.FindObjectOfType(typeof(WinSceneManager)) as WinSceneManager)?.keyboardCanvases;
		if (hints != null && hints.Length > 0) s += hints[0].activeSelf ? " | keyboard hints" : " | controller hints";
		var overlay = CameraSystem.overlay;
		if (overlay.alpha > 0f || overlay.letterBoxWidth > 0f)
			s += string.Format(C, " | fade {0:0.00} letterbox {1:0.00}", overlay.alpha, overlay.letterBoxWidth);
		var abdu = LevelManager.abdu;
		// Scene 3 is the one built by BuildLevel; Abdu details are skipped elsewhere or when no
		// Abdu exists.
		if (Application.loadedLevel == 3 && abdu != null) {
			var p = abdu.transform.position;
			var h = abdu.myAgent.health;
			s += string.Format(C, " | hp {0}/{1} souls {2} shards {3} potions {4} | {5} ({6:0.0},{7:0.0},{8:0.0})",
				h.currentHealth, h.maxHealth, abdu.currentSouls, abdu.currentShards, abdu.currentPotions, abdu.state, p.x, p.y, p.z);
			if (WaveManager.instance != null)
				s += string.Format(" | wave {0} between {1} enemies {2}", WaveManager.currentWaveNumber, GameStates.isBetweenWaves, LevelManager.agents.Count);
		}
		return s;
	}
}
