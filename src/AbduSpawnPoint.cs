/*
 * Spawns the Abdu prefab at this point's position and rotation during Awake and copies the
 * charge-attack unlocks and starting souls onto it. Each frame it also copies the isInvincible
 * toggle onto the spawned agent.
 */
using UnityEngine;

public class AbduSpawnPoint : MonoBehaviour
{
	public Abdu abdu;
	public bool isInvincible;
	public bool isMeleeChargeAttackUnlocked;
	public bool isRangedChargeAttackUnlocked;
	public int startingSouls;
	Abdu abduInst;

	void Awake()
	{
		Spawn();
	}
	
	void Update()
	{
		// Runs every frame, so toggling isInvincible on this spawn point takes effect during play.
		abduInst.myAgent.isInvincible = isInvincible;
	}

	public void Spawn()
	{
		abduInst = Instantiate(abdu, transform.position, transform.rotation) as Abdu;
		abduInst.isUnlockedChargeMeleeAttack = isMeleeChargeAttackUnlocked;
		abduInst.isUnlockedChargeRangedAttack = isRangedChargeAttackUnlocked;
		abduInst.currentSouls = startingSouls;
	}
}
