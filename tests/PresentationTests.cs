/*
 * Checks what the player sees and hears and what the game records: HUD digits and the health bar,
 * the playtest JSON log, music switching and UI clicks, the story cutscene's camera and letterbox,
 * and the Eventor scheduler's delayed, repeated and message jobs. Counter is a throwaway component
 * whose number of instances, or number of Ping calls, tells the scheduler tests how many times a
 * job ran. Read turns a Digits display back into a string from its textures, so HUD values are
 * compared as text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PresentationTests
{
	class Counter : MonoBehaviour
	{
		public int n;
		/// <summary>
		/// Named as the message target in the schedule test; each call counts one run.
		/// </summary>
		void Ping() { n++; }
	}

	static string Read(Digits d)
	{
		// Digits are stored lowest place first, so they are reversed; the texture name after its
		// first five characters is the digit, and Blank becomes empty so unused places vanish,
		// e.g. 3, 2, 1, Blank reads as 123.
		return string.Concat(d.digits.Reverse().Select(t => t.renderer.material.mainTexture.name.Substring(5).Replace("Blank", "")));
	}

	[Fact]
	public void HudFollowsTheHero()
	{
		Abdu abdu = Play.Level();
		var ui = InGameUIManager.instance;
		var hud = Object.FindObjectOfType<HUDManager>();
		var bar = Object.FindObjectOfType<AbduHealthUI>();
		var low = Object.FindObjectOfType<LowHealthMsg>();
		Assert.True(ui.nextWaveMessage.gameObject.activeSelf);
		abdu.currentSouls = 123;
		abdu.currentShards = 7;
		abdu.currentPotions = 2;
		Play.Frames(1);
		// One frame later the HUD shows the set values, and the wave is still 0 before N.
		Assert.Equal(("123", "7", "2", "0"), (Read(hud.soulsNumber), Read(hud.shardNumber), Read(hud.potionNumber), Read(hud.waveNumber)));
		Play.Press(KeyCode.N);
		Assert.False(ui.nextWaveMessage.gameObject.activeSelf);
		// N starts wave 1 at once, hiding the next-wave message.
		Assert.Equal("1", Read(hud.waveNumber));
		Health h = abdu.myAgent.health;
		Assert.False(low.renderer.enabled);
		// Losing four fifths of max health, e.g. 80 of 100, is enough to show the low-health
		// message.
		h.ReduceHealth(h.maxHealth * 4 / 5, AttackTypes.Melee);
		Play.Frames(1);
		Assert.True(low.renderer.enabled);
		// The bar's x scale is current over max health, e.g. 20 / 100 = 0.2.
		Assert.Equal((float)h.currentHealth / h.maxHealth, bar.transform.localScale.x, 3);
		Assert.Equal((h.currentHealth.ToString(), h.maxHealth.ToString()), (Read(bar.currentHealthDigits), Read(bar.maxHealthDigits)));
		Play.NoErrors();
	}

	[Fact]
	public void PlaytestLogIsWrittenWithTheWaveData()
	{
		Play.Level();
		Play.Press(KeyCode.N);
		Fight.ClearWave();
		// Clearing wave 1 and then restarting ends game 1, which writes its log.
		InGameUIManager.instance.RestartGame();
		Play.Frames(3);
		string[] files = Directory.GetFiles(Path.Combine(Application.dataPath, "Playtest Data"), "*-Game-1.JSON");
		// Exactly one game-1 log may exist, and it records wave 1, 10 souls dropped and an elapsed
		// time of at least 1.
		string json = File.ReadAllText(Assert.Single(files));
		Assert.Contains("\"waveNo\":[1],", json);
		Assert.Contains("\"soulsDrop\":[10],", json);
		Assert.Matches("\"elapsedTime\":\\[[1-9]\\d*\\]", json);
		// The restart counts as a second game played.
		Assert.Equal(2, PlayerPrefs.GetInt("GamesPlayed"));
		// Game 2: wave 2 is revived twice, with more bought before each restart of it.
		Play.Press(KeyCode.N);
		Fight.ClearWave();
		Fight.Talk();
		LevelManager.abdu.currentSouls = 500;
		LevelManager.abdu.currentShards = 10;
		Object.FindObjectOfType<GameEconomyManager>().BuyStrength();
		GlyphManager.instance.Toggle(new Vector2(1, 1));
		// inWave sums the time spent fighting wave 2: minus the time at each start and plus the
		// time at each death or clear, e.g. starts at 10 and 30 with ends at 20 and 45 give 25.
		float inWave = -Time.time;
		Play.Press(KeyCode.N);
		for (int revive = 0; revive < 2; revive++) {
			Fight.Die();
			inWave += Time.time;
			Play.Press(KeyCode.Return);
			Play.Seconds(revive == 0 ? 8f : 1f);
			// Dexterity and two more glyphs are bought only after the first revive, so wave 2
			// lists T1STR and T1DEX and three glyphs.
			if (revive == 0) {
				LevelManager.abdu.currentShards = 10;
				Object.FindObjectOfType<GameEconomyManager>().BuyDexterity();
				GlyphManager.instance.Toggle(new Vector2(2, 1));
				GlyphManager.instance.Toggle(new Vector2(3, 1));
			}
			inWave -= Time.time;
			Play.Press(KeyCode.N);
		}
		Fight.ClearWave();
		inWave += Time.time;
		Play.Press(KeyCode.Escape);
		Play.Seconds(1f);
		Play.Hold("Vertical", -1f, 0.1f);
		Play.Hold("Vertical", -1f, 0.1f);
		// Two steps down in the pause menu reach Quit, which ends game 2 and writes its log.
		Play.Press(KeyCode.Return);
		json = File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(Application.dataPath, "Playtest Data"), "*-Game-2.JSON")));
		// Revives are per wave: none in wave 1 and two in wave 2.
		Assert.Contains("\"revives\":[0,2],", json);
		Assert.Contains("\"upgrades\":[[\"None\"],[\"T1STR\",\"T1DEX\"]],", json);
		Assert.Contains("\"glyphBought\":[[\"None\"],[\"STR01\",\"VIT01\",\"MIS01\"]],", json);
		// The second elapsed time, for wave 2, must lie within a second of the measured inWave.
		Assert.InRange(int.Parse(System.Text.RegularExpressions.Regex.Match(json, "\"elapsedTime\":\\[\\d+,(\\d+)\\]").Groups[1].Value), inWave - 1f, inWave + 1f);
		Assert.Equal(3, PlayerPrefs.GetInt("GamesPlayed"));
		Play.NoErrors();
	}

	[Fact]
	public void MusicSwitchesWithTheWavesAndUiSoundsPlay()
	{
		Play.Level();
		AudioSource[] music = Object.FindObjectOfType<MusicManager>().GetComponents<AudioSource>();
		AudioSource battle = music[0], roaming = music[1];
		Play.Press(KeyCode.N);
		Fight.ClearWave();
		Play.Seconds(5f);
		Assert.False(battle.isPlaying);
		// Five seconds after the wave is cleared the battle music has stopped and roaming music is
		// at full volume.
		Assert.Equal(1f, roaming.volume, 1);
		GameManager.instance.TalkedToMermos();
		Play.Seconds(5f);
		Play.Press(KeyCode.N);
		Play.Seconds(2f);
		Assert.True(battle.isPlaying);
		Assert.Equal(1f, battle.volume, 1);
		// Once the next wave starts, battle music is at full volume and roaming is silent.
		Assert.Equal(0f, roaming.volume, 1);

		AudioSource click = UIAudioManager.instance.audioS;
		Play.Press(KeyCode.Escape);
		// Opening the pause menu makes no click.
		Assert.False(click.isPlaying);
		Play.Seconds(1f);
		Play.Hold("Vertical", -1f, 0.1f);
		// Moving the selection clicks; half a second after moving back the click has finished, and
		// Return clicks again.
		Assert.True(click.isPlaying);
		Play.Hold("Vertical", 1f, 0.1f);
		Play.Seconds(0.5f);
		Assert.False(click.isPlaying);
		Play.Press(KeyCode.Return);
		Assert.True(click.isPlaying);
		Play.NoErrors();
	}

	[Fact]
	public void CutsceneMovesTheCameraAndLetterboxThenHandsBack()
	{
		Play.Level();
		Transform cam = Camera.main.transform;
		Vector3 home = cam.position;
		Vector3 shot = GameManager.instance.storyCutscenes[0].GetComponentInChildren<CameraJobContainer>().transform.position;
		Mermos mermos = Object.FindObjectOfType<Mermos>();
		GameManager.instance.TalkedToMermos();
		Play.Seconds(0.2f);
		// 0.2 s in, the letterbox is only partly in, below its final 0.12, and the camera has left
		// home without reaching the shot.
		Assert.InRange(CameraSystem.overlay.letterBoxWidth, 0.01f, 0.11f);
		Assert.NotEqual(home, cam.position);
		Assert.NotEqual(shot, cam.position);
		Assert.False(mermos.audio && mermos.audio.isPlaying);
		Play.Seconds(1f);
		// By 1.2 s the voice has started and the camera sits at the shot with the letterbox fully
		// in.
		Assert.True(mermos.audio.isPlaying);
		Assert.Equal(shot, cam.position);
		Assert.Equal(0.12f, CameraSystem.overlay.letterBoxWidth, 3);
		Play.Seconds(2.6f);
		// At 3.8 s the cutscene still holds.
		Assert.True(GameStates.isCutScene);
		Assert.Equal(0.12f, CameraSystem.overlay.letterBoxWidth, 3);
		Play.Seconds(0.9f);
		// At 4.7 s the camera is back home, the letterbox is gone and the HUD is the active
		// canvas.
		Assert.Equal(home, cam.position);
		Assert.Equal(0f, CameraSystem.overlay.letterBoxWidth);
		Assert.False(GameStates.isCutScene);
		Assert.Equal("HUD", UIManager.instance.activeUICanvas.name);
		Play.NoErrors();
	}

	[Fact]
	public void JobRunsAfterItsDelayThenRepeatsCountTimes()
	{
		Play.Scene(1);
		GameObject spark = Scenes.Prefab(new GameObject("Spark"));
		spark.AddComponent<Counter>();
		EventorSchedule s = Scenes.Schedule("Sparks");
		Scenes.Add<EventorInstantiate>(s.gameObject, j => {
			j.initialDelay = 1f;
			j.objectToInstantiate = spark.transform;
			j.repeat.isActive = true;
			j.repeat.count = 2;
			j.repeat.repeatDelay = new Vector2(0.5f, 0.5f);
		});
		// Counts Counter instances, one per spark; none are found before the first run, so the
		// prefab itself is not counted.
		int Sparks() => Object.FindObjectsOfType<Counter>().Length;
		s.Run();
		Play.Seconds(0.9f);
		Assert.Equal(0, Sparks());
		Play.Seconds(0.3f);
		// The 1 s initial delay gives none at 0.9 s and one at 1.2 s.
		Assert.Equal(1, Sparks());
		Play.Seconds(0.5f);
		// Repeats every 0.5 s give the second spark at 1.5 s, seen at 1.7 s.
		Assert.Equal(2, Sparks());
		Play.Seconds(2f);
		// A repeat count of 2 means two runs after the first, so 3 sparks in all, and two more
		// seconds add none.
		Assert.Equal(3, Sparks());
		Play.NoErrors();
	}

	[Fact]
	public void ScheduleWaitsForRunAndARunOnStartCloneRunAtOncePlaysOnce()
	{
		Play.Scene(1);
		Counter c = new GameObject("Target").AddComponent<Counter>();
		EventorSchedule s = Scenes.Schedule("Cutscene");
		Scenes.Message(s, 0f, (c.gameObject, "Ping"));
		Play.Seconds(1f);
		// A schedule that is not run on start sends nothing, even after a second, until Run.
		Assert.Equal(0, c.n);
		s.Run();
		Play.Seconds(0.5f);
		Assert.Equal(1, c.n);

		// As the test's name says, true makes this schedule run on start; once it is made a prefab
		// only the instantiated clone runs, pinging once for n = 2.
		EventorSchedule fx = Scenes.Schedule("Effect", true);
		Scenes.Message(fx, 0f, (c.gameObject, "Ping"));
		Scenes.Prefab(fx.gameObject);
		Object.Instantiate(fx);
		Play.Seconds(0.5f);
		Assert.Equal(2, c.n);
		EventorSchedule.RunAtTransformAsChild(fx, c.transform);
		Play.Seconds(0.5f);
		// RunAtTransformAsChild runs the schedule once more under the target's transform, bringing
		// n to 3.
		Assert.Equal(3, c.n);
		Play.NoErrors();
	}
}
