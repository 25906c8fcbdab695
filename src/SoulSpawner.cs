/*
 * Spawner reached through a static instance: SpawnSouls scales the requested count by the soul
 * increase factor, announces the scaled count through onSoulDrop, and spawns souls around the
 * position over several frames.
 */
using System.Collections;
using UnityEngine;

public class SoulSpawner : MonoBehaviour
{
	public delegate void OnSoulDrop(int n);

	/// <summary>
	/// Set in Awake; if several spawners exist, the last one to wake is returned.
	/// </summary>
	private static SoulSpawner _instance = null;

	public Soul soulObject;

	public float spawnRadiusMin = 1f;

	public float spawnRadiusMax = 3f;

	public int spawnBatchCount = 15;

	private float _soulIncreaseFactor;

	public static SoulSpawner instance
	{
		get
		{
			return SoulSpawner._instance;
		}
	}

	public float soulIncreaseFactor
	{
		set
		{
			this._soulIncreaseFactor = value;
		}
	}

	public event OnSoulDrop onSoulDrop;

	private void Awake()
	{
		SoulSpawner._instance = this;
	}

	public void SpawnSouls(int numberOfSouls, Vector3 position)
	{
		// Rounds up, so 10 souls with a factor of 0.25 become 13.
		numberOfSouls = Mathf.CeilToInt(numberOfSouls * (1f + this._soulIncreaseFactor));
		if (this.onSoulDrop != null)
		{
			this.onSoulDrop(numberOfSouls);
		}
		base.StartCoroutine(this.SpawnRoutine(this.soulObject, numberOfSouls, position));
	}

	private void Spawn(Soul s, int n, Vector3 pos)
	{
		float r = Mathf.Lerp(this.spawnRadiusMin, this.spawnRadiusMax, Mathf.Clamp01(n / 10f));
		for (int i = 0; i < n; i++)
		{
			Vector2 rand = UnityEngine.Random.insideUnitCircle * r;
			Vector3 offset = new Vector3(rand.x, 0f, rand.y);
			Soul soul = UnityEngine.Object.Instantiate(s, pos, s.transform.rotation) as Soul;
			soul.targetPosition = pos + offset + Vector3.up;
		}
	}

	private IEnumerator SpawnRoutine(Soul s, int n, Vector3 pos)
	{
		// The spread radius grows with the count up to 10 souls; 5 souls with the default settings
		// give a radius of 2.
		float r = Mathf.Lerp(this.spawnRadiusMin, this.spawnRadiusMax, Mathf.Clamp01(n / 10f));
		for (int i = 0; i < n; i++)
		{
			Vector2 rand = UnityEngine.Random.insideUnitCircle * r;
			Vector3 offset = new Vector3(rand.x, 0f, rand.y);
			Soul soul = UnityEngine.Object.Instantiate(s, pos, s.transform.rotation) as Soul;
			soul.targetPosition = pos + offset + Vector3.up;
			// Yields after every spawnBatchCount souls past the first, so with 15 the first frame
			// makes 16 souls; spawnBatchCount must not be zero.
			if (i % this.spawnBatchCount == 0 && i != 0)
			{
				yield return null;
			}
		}
		yield return null;
	}
}
