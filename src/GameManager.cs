using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the wave breaks, the revive and the story. The statics are the run's state at the start
/// of the current wave, restored after a revive's reload. Story data: after wave
/// talkToMermosAfterWave[i] ends (ascending; 0 is before the first wave) the hero must talk to
/// Mermos, which plays storyCutscenes[i]; that cutscene ends by sending ShowHudAndEnableControls.
/// </summary>
public class GameManager : MonoBehaviour
{
	private static GameManager _instance = null;

	public static GameManager instance
	{
		get { return _instance; }
	}

	public static int revives;
	public static int soulsAtBegginingOfWave;
	public static int potions;
	public static int shardsAtBegginingOfWave;
	public static int waveNumber;
	public static int cutSceneNumber;
	public static float difficultyRatingAtBegginingOfWave;
	public static float shardDifficultyRatingAtBegginingOfWave;

	public EventorSchedule[] storyCutscenes;
	public int[] talkToMermosAfterWave;

	public delegate void OnRevive();
	public event OnRevive onRevive;

	void Awake()
	{
		_instance = this;

		GameStates.isAbduDead = false;
		GameStates.isAbduWon = false;
		GameStates.isCutScene = false;

		// Set before WaveManager's Start, whose shard spawner reads the ratings at once. A new game
		// or a restart stores its starting rating and keeps WaveManager's own shard threshold.
		WaveManager waveManager = FindObjectOfType<WaveManager>();
		waveManager.currentRating = difficultyRatingAtBegginingOfWave;
		if(revives > 0)
		{
			waveManager.spawnShardAtDifficultyRating = shardDifficultyRatingAtBegginingOfWave;
		}
	}

	void Start()
	{
		WaveManager.instance.onWaveEnd += WaveEnd;

		if(revives > 0)
		{
			WaveManager.currentWaveNumber = waveNumber;
			LevelManager.abdu.currentSouls = soulsAtBegginingOfWave;
			LevelManager.abdu.currentShards = shardsAtBegginingOfWave;
			LevelManager.abdu.currentPotions = potions;
		}
	}

	private void WaveEnd()
	{
		// The final wave ends only in the win.
		if(WaveManager.currentWaveNumber == WaveManager.instance.enemyWaves.Length) return;

		// Also set here, since WaveManager's own handler may run after this one.
		GameStates.isBetweenWaves = true;

		if(cutSceneNumber < talkToMermosAfterWave.Length && talkToMermosAfterWave[cutSceneNumber] == WaveManager.currentWaveNumber)
		{
			InGameUIManager.instance.ShowTalkToMermosMessage();
			FindObjectOfType<MermosInteraction>().WaitForMermosinteration();
		}
		else
		{
			WaitForNextWave();
		}
	}

	private void WaitForNextWave()
	{
		InGameUIManager.instance.ShowNextWaveMessage();
		LevelManager.abdu.WaitForInputForNextWave();
	}

	/// <summary>
	/// Called on every frame the next-wave key is down; only the first call of a break starts a
	/// wave, since the wave's start clears isBetweenWaves.
	/// </summary>
	public void SpawnNewWave()
	{
		if(!GameStates.isBetweenWaves) return;

		waveNumber = WaveManager.currentWaveNumber;
		soulsAtBegginingOfWave = LevelManager.abdu.currentSouls;
		shardsAtBegginingOfWave = LevelManager.abdu.currentShards;
		potions = LevelManager.abdu.currentPotions;
		difficultyRatingAtBegginingOfWave = WaveManager.instance.currentRating;
		shardDifficultyRatingAtBegginingOfWave = WaveManager.instance.spawnShardAtDifficultyRating;

		WaveManager.instance.NewWave();

		if(WaveManager.currentWaveNumber == WaveManager.instance.enemyWaves.Length)
		{
			FindObjectOfType<Mermos>().TurnOnShield();
		}
	}

	/// <summary>
	/// The revive canvas's button message. The cost shown on that canvas is taken from the
	/// wave-start souls, except on the final wave, whose revive is free.
	/// </summary>
	public void Revive()
	{
		if(WaveManager.currentWaveNumber != WaveManager.instance.enemyWaves.Length)
		{
			soulsAtBegginingOfWave -= Mathf.CeilToInt(FindObjectOfType<GameEconomyManager>().reviveCost * revives * GameEconomyManager.reviveCostFactor);
		}
		revives++;
		if(onRevive != null) onRevive();
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// The story cutscene ends by sending ShowHudAndEnableControls; the next-wave wait begins
	/// after it.
	/// </summary>
	public void TalkedToMermos()
	{
		InGameUIManager.instance.HideTalkToMermosMessage();
		HideHudAndDisableControls();
		storyCutscenes[cutSceneNumber].Run();
		cutSceneNumber++;
		StartCoroutine(WaitForCutSceneEnd());
	}

	private IEnumerator WaitForCutSceneEnd()
	{
		while(GameStates.isCutScene) yield return null;

		WaitForNextWave();
	}

	public void HideHudAndDisableControls()
	{
		GameStates.isCutScene = true;
		InGameUIManager.instance.HideHUD();
		LevelManager.abdu.DisableControls();
	}

	public void ShowHudAndEnableControls()
	{
		GameStates.isCutScene = false;
		InGameUIManager.instance.ShowHUD();
		LevelManager.abdu.EnableControls();
	}
}
