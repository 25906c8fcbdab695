/*
 * Each frame redraws four Digits displays from the souls, potions and shards of the Abdu found in
 * Start, and from the current wave number.
 */
using UnityEngine;

public class HUDManager : MonoBehaviour {

	public Digits soulsNumber;
	public Digits potionNumber;
	public Digits shardNumber;
	public Digits waveNumber;
	
	private Abdu _abdu;
	
	void Start ()
	{
		_abdu = FindObjectOfType<Abdu>();
	}
	
	void Update ()
	{
		soulsNumber.ConvertNumberToTexture(_abdu.currentSouls);
		potionNumber.ConvertNumberToTexture(_abdu.currentPotions);
		shardNumber.ConvertNumberToTexture(_abdu.currentShards);
		waveNumber.ConvertNumberToTexture(WaveManager.currentWaveNumber);
	}
}
