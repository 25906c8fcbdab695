/*
 * Deals one instant hit to the hero when an NPC owner fires it and the hero is strictly within
 * radius. FireAction stores damage times damageFactor before checking the cooldown. Update
 * refreshes the cooldown flag from the last fire time.
 */
using UnityEngine;

public class ExplosiveAttack : Attacks {

	public float radius;
	public float damageFactor;

	/// <summary>
	/// coolDown is never set, so it stays 0.
	/// </summary>
	float coolDown;
	float _lastFired;
	float _damage;

	bool _isCoolDownOff = true;
	
	void Update()
	{
		if (Time.time - _lastFired > coolDown)
		{
			_isCoolDownOff = true;
		}
		else
		{
			_isCoolDownOff = false;
		}
	}
	
	public bool FireAction(float damage)
	{
		_damage = damage * damageFactor;
		
		if (_isCoolDownOff)
		{
			Explode();
			
			return true;
		}

		return false;
	}
	
	void Explode()
	{
		_lastFired = Time.time;
		
		if (myOwner.isNPC && InRange(LevelManager.abdu.myAgent))
		{
			// Damage is truncated to int, so 4.6 deals 4.
			LevelManager.abdu.myAgent.health.ReduceHealth((int)_damage, AttackTypes.Melee);
		}
	}

	bool InRange(Agent a)
	{
		return Vector3.Distance(transform.position, a.transform.position) < radius;
	}
}
