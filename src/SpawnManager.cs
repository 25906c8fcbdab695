/*
 * Runs the inspector-defined waves in order. After a one-second start delay, NewWave raises
 * onNewWave and starts a coroutine that spawns each enemy entry howMany times at random spawn
 * points. A wave ends once LevelManager.agents is empty; the counter then advances, and onWaveEnd
 * fires only if waves remain. Within this class, each wave is started by a call to NewWave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Enemy
{
	public EnemyType enemy;
	/// <summary>
	/// A count of zero or less spawns nothing; spawnDelay is waited before every spawn, including
	/// the first.
	/// </summary>
	public int howMany = 1;
	public float spawnDelay = 1;
}

[System.Serializable]
public class Wave
{
	public Enemy[] enemies;
}

public class SpawnManager : MonoBehaviour 
{
	public Wave[] waves;

	private SpawnPoint[] spawnPoints;

	public Agent scarrab;
	public Agent rangedSkeleton;
	public Agent pharoahHead;
	public Agent aten;
	public Agent mummy;
	public Agent hathor;
	public Agent onuris;

	private int _waveNumber;

	List<Agent> aliveEnemies = new List<Agent>();

	public delegate void OnWaveEnd();

	public delegate void OnNewWave();

	public event OnWaveEnd onWaveEnd;

	public event OnNewWave onNewWave;

	void Start () 
	{
		spawnPoints = FindObjectsOfType<SpawnPoint>();
		StartCoroutine(Initialize());
		onWaveEnd += WaveEnd;
		onNewWave += WaveStart;
	}

	public void NewWave()
	{
		// Past the last wave, NewWave does nothing and raises no event.
		if (_waveNumber < waves.Length)
		{
			if (onNewWave != null)
				onNewWave();
			
			StartCoroutine(SpawnWave(waves[_waveNumber]));
		}
			
	}

	IEnumerator SpawnWave(Wave wave)
	{
		for (int i = 0; i < wave.enemies.Length; i++)
		{
			for (int j = 0; j < wave.enemies[i].howMany; j++)
			{
				yield return new WaitForSeconds(wave.enemies[i].spawnDelay);
				SpawnEnemy(PickRandomSpawnPoint(), wave.enemies[i].enemy);
			}
		}

		yield return new WaitForSeconds(1);

		// Polls once per frame until LevelManager.agents is empty.
		while (LevelManager.agents.Count != 0)
		{
			yield return null;
		}

		_waveNumber++;

		// With three waves, after the third _waveNumber is 3, so onWaveEnd is skipped and
		// GameStates.isBetweenWaves stays false.
		if (_waveNumber < waves.Length && onWaveEnd != null)
		{
			GameStates.isBetweenWaves = true;
			onWaveEnd();
		}
	}

	IEnumerator Initialize()
	{
		yield return new WaitForSeconds(1);
		NewWave();
	}

	SpawnPoint PickRandomSpawnPoint()
	{
		// The int overload of Random.Range excludes its maximum, so every index is in range; with
		// no spawn points, index 0 is out of range.
		int rand = Random.Range(0, spawnPoints.Length);
		return spawnPoints[rand];
	}

	void SpawnEnemy(SpawnPoint p, EnemyType e)
	{
		Agent a;
		if (e == EnemyType.Scarrab)
		{
			a = Instantiate(scarrab, p.transform.position, scarrab.transform.rotation) as Agent;
			aliveEnemies.Add(a);
		}
		else if (e == EnemyType.RangedSkeleton)
		{
			a = Instantiate(rangedSkeleton, p.transform.position, rangedSkeleton.transform.rotation) as Agent;
			aliveEnemies.Add(a);
		}
		else if (e == EnemyType.PharoahHead)
		{
			a = Instantiate(pharoahHead, p.transform.position, pharoahHead.transform.rotation) as Agent;
			aliveEnemies.Add(a);
		}
		else if (e == EnemyType.Aten)
		{
			a = Instantiate(aten, p.transform.position, aten.transform.rotation) as Agent;
			aliveEnemies.Add(a);
		}
		else if (e == EnemyType.Mummy)
		{
			a = Instantiate(mummy, p.transform.position, mummy.transform.rotation) as Agent;
			aliveEnemies.Add(a);
		}
		else if (e == EnemyType.Hathor)
		{
			a = Instantiate(hathor, p.transform.position, hathor.transform.rotation) as Agent;
		}
		else if (e == EnemyType.Onuris)
		{
			a = Instantiate(onuris, p.transform.position, onuris.transform.rotation) as Agent;
		}
	}

	void WaveEnd()
	{
	}

	void WaveStart()
	{
		GameStates.isBetweenWaves = false;
	}
}
