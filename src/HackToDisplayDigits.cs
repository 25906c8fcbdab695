/*
 * Each frame redraws three Digits displays with the souls, potions and shards held by
 * LevelManager.abdu.
 */
using UnityEngine;

public class HackToDisplayDigits : MonoBehaviour {

	public Digits soulsStoreNumber;
	public Digits potionStoreNumber;
	public Digits shardStoreNumber;

	void Update ()
	{
		soulsStoreNumber.ConvertNumberToTexture(LevelManager.abdu.currentSouls);
		potionStoreNumber.ConvertNumberToTexture(LevelManager.abdu.currentPotions);
		shardStoreNumber.ConvertNumberToTexture(LevelManager.abdu.currentShards);
	}
}
