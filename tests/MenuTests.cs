/*
 * Steps through the menu scenes by number, main menu, intro, loading screen, pause menu inside a
 * level and end scene, checking the selected canvas and element, time scale, loaded scene, stored
 * prefs and the fade overlay. Canvas and Selected read UIManager's active canvas afresh on each
 * use, so they follow every canvas switch. Waits in simulated seconds are sized to cover each fade
 * or transition before the next assertion.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	static UIManager UI => UIManager.instance;
	static string Canvas => UI.activeUICanvas.name;
	static string Selected => UI.activeUICanvas.currentElement.name;

	[Fact]
	public void MainMenuAxesMoveBackReturnsQuitQuits()
	{
		Play.Scene(1);
		Play.Seconds(1f);
		Assert.Equal(("MainCanvas", "Play"), (Canvas, Selected));
		Play.Hold("Vertical", -1f, 0.1f);
		Assert.Equal("Credits", Selected);
		Play.Press(KeyCode.Return);
		Play.Seconds(2f);
		Assert.Equal("CreditsCanvas", Canvas);
		Play.Press(KeyCode.Backspace);
		Play.Seconds(2f);
		// Backspace returns to the main canvas with Play selected again, not Credits.
		Assert.Equal(("MainCanvas", "Play"), (Canvas, Selected));
		Play.Hold("Vertical", -1f, 0.1f);
		Play.Hold("Vertical", -1f, 0.1f);
		Play.Hold("Vertical", -1f, 0.1f);
		// Three steps down from Play reach Quit, the fourth entry.
		Assert.Equal("Quit", Selected);
		Assert.False(Engine.quit);
		Play.Press(KeyCode.Return);
		Assert.True(Engine.quit);
		Play.NoErrors();
	}

	[Fact]
	public void PlayRunsTheIntroThenLoadGameResetsTheRunAndLoadsScene2()
	{
		Play.Scene(1);
		// Progress is stored before starting so the test can show that loading the game clears it.
		PlayerPrefs.SetInt("StrengthTier", 2);
		PlayerPrefs.SetInt("Armory", 1);
		GameManager.waveNumber = 3;
		Play.Seconds(1f);
		Play.Press(KeyCode.Return);
		Play.Seconds(3f);
		// Three seconds into the intro the letterbox is fully in at 0.12, the overlay is clear and
		// the camera's music plays.
		Assert.Equal(0.12f, CameraSystem.overlay.letterBoxWidth, 3);
		Assert.Equal(0f, CameraSystem.overlay.alpha);
		Assert.True(Camera.main.audio.isPlaying);
		Play.Seconds(3.5f);
		// Mid-fade, scene 1 is still the loaded one.
		Assert.InRange(CameraSystem.overlay.alpha, 0.1f, 0.9f);
		Assert.Equal(1, Application.loadedLevel);
		Play.Seconds(2f);
		Assert.Equal(2, Application.loadedLevel);
		// The default 9 reads back as 0, so both tiers were written as 0; Throne is 1, and the
		// wave number is back to 0.
		Assert.Equal((0, 0, 1, 0), (PlayerPrefs.GetInt("StrengthTier", 9), PlayerPrefs.GetInt("Armory", 9), PlayerPrefs.GetInt("Throne"), GameManager.waveNumber));
		Play.NoErrors();
	}

	[Fact]
	public void LoadingScreenShowsHintsByJoysticksAndFireLoadsTheLevel()
	{
		Play.Scene(2);
		Play.Frames(1);
		var m = Object.FindObjectOfType<LoadingScreenManager>();
		// With no joystick the keyboard hint shows; after one joystick and a reload the controller
		// hint shows.
		Assert.Equal((true, false), (m.keyboardCanvases[0].activeSelf, m.controllerCanvases[0].activeSelf));
		Engine.SetJoysticks(1);
		Engine.LoadScene(2);
		Play.Frames(1);
		m = Object.FindObjectOfType<LoadingScreenManager>();
		Assert.Equal((false, true), (m.keyboardCanvases[0].activeSelf, m.controllerCanvases[0].activeSelf));
		Play.Press(KeyCode.JoystickButton0);
		Play.Seconds(2f);
		// Fire pressed right after the screen appears loads nothing; pressed two seconds later it
		// loads scene 3 within 1.1 s.
		Assert.Equal(2, Application.loadedLevel);
		Play.Press(KeyCode.JoystickButton0);
		Play.Seconds(1.1f);
		Assert.Equal(3, Application.loadedLevel);
		Play.NoErrors();
	}

	[Fact]
	public void PauseStopsTimeThenResumeRestartAndQuit()
	{
		Abdu abdu = Play.Level();
		var ui = InGameUIManager.instance;
		Play.Press(KeyCode.Escape);
		Play.Seconds(1f);
		Assert.Equal((0f, "Pause", "Resume"), (Time.timeScale, Canvas, Selected));
		Vector3 at = abdu.transform.position;
		Play.Hold("Horizontal", 1f, 0.5f);
		// While paused, held movement input leaves the hero where it was.
		Assert.Equal(at, abdu.transform.position);
		Play.Press(KeyCode.Return);
		Play.Seconds(1f);
		// Return on Resume restores time scale 1 and the HUD canvas.
		Assert.Equal((1f, "HUD"), (Time.timeScale, Canvas));

		// Stored so the restart can be shown to clear it.
		PlayerPrefs.SetInt("StrengthTier", 2);
		Play.Press(KeyCode.Escape);
		Play.Seconds(1f);
		Play.Hold("Vertical", -1f, 0.1f);
		Assert.Equal("Restart", Selected);
		Play.Press(KeyCode.Return);
		// Restart reloads the level at once, giving a new InGameUIManager instance.
		Assert.NotSame(ui, InGameUIManager.instance);
		// The restart's rating of 30 reaches the first shard's threshold at once.
		Assert.Equal((3, 0, 50f), (Application.loadedLevel, PlayerPrefs.GetInt("StrengthTier", 9), WaveManager.instance.spawnShardAtDifficultyRating));

		Play.Seconds(1f);
		Play.Press(KeyCode.Escape);
		Play.Seconds(1f);
		Play.Hold("Vertical", -1f, 0.1f);
		Play.Hold("Vertical", -1f, 0.1f);
		Assert.Equal("Quit", Selected);
		Play.Press(KeyCode.Return);
		// Quit from the pause menu loads scene 4 at once.
		Assert.Equal(4, Application.loadedLevel);
		Play.NoErrors();
	}

	[Fact]
	public void EndSceneFireOpensTheUrlAndBackFadesToTheMainMenu()
	{
		Play.Scene(4);
		Play.Seconds(1.2f);
		Play.Press(KeyCode.Return);
		// Fire on the end scene opens its URL immediately.
		Assert.Equal("http://game.example/", Engine.lastURL);
		Play.Press(KeyCode.Backspace);
		Play.Seconds(1f);
		Assert.InRange(CameraSystem.overlay.alpha, 0.5f, 1f);
		// One second after Backspace the overlay is at least half faded while scene 4 is still
		// loaded.
		Assert.Equal(4, Application.loadedLevel);
		Play.Seconds(1f);
		// A second later the main menu, scene 1, has loaded.
		Assert.Equal(1, Application.loadedLevel);
		Play.NoErrors();
	}
}
