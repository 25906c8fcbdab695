/*
 * Performs a delayed cone melee hit for its owner, reading damage factor, radius, angle, delay and
 * cooldown from MeleeProperties. FireAction starts an attack only when Update has found the
 * cooldown elapsed. The attack records the fire time and waits takeEffectIn. An NPC owner then
 * damages the hero. A player owner who is not rolling damages every unshielded agent in the cone,
 * and isValidHit limits agents shielded from the front to hits from behind or the side.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MeleeAttacks : Attacks {

	public MeleeProperties meleeProperties;
	bool _isCoolDownOff = true;
	float _lastFired = -10.0f;
	float _damage;
	AttackTypes attackType = AttackTypes.Melee;

	void Update()
	{
		if (Time.time - _lastFired > meleeProperties.coolDown)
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
		if (_isCoolDownOff)
		{
			StartCoroutine(Attack(damage));

			return true;
		}
		
		return false;
	}

	IEnumerator Attack(float damage)
	{
		_lastFired = Time.time;

		yield return new WaitForSeconds(meleeProperties.takeEffectIn);

		_damage = damage * meleeProperties.damageFactor;

		// Iterates a copy of the shared list, so changes to LevelManager.agents made while damage
		// is applied do not affect this loop.
		List<Agent> agents = new List<Agent>();
		
		for (int i = 0; i < LevelManager.agents.Count; i++)
		{
			agents.Add(LevelManager.agents[i]);
		}

		if (!myOwner.isNPC)
		{
			if (!Abdu.isAbduRolling)
			{
				for (int i = 0; i < agents.Count; i++)
				{
					if (InRange(agents[i]))
					{
						if (!agents[i].isShielded)
						{
							if (!agents[i].isShieldedFromFront)
							{
								agents[i].health.ReduceHealth((int)_damage, attackType);
							}
							
							else
							{
								if (isValidHit(agents[i]))
								{
									agents[i].health.ReduceHealth((int)_damage, attackType);
								}
							}
						}
					}
				}
			}
		}
		
		else if (InRange(LevelManager.abdu.myAgent))
		{
			LevelManager.abdu.myAgent.health.ReduceHealth((int)_damage, attackType);
		}
	}
	
	bool InRange(Agent a)
	{
		// The angle is measured from a point 0.25 units behind the attacker, so agents very close
		// to it or slightly beside it still fall inside the cone. The distance check still uses
		// the attacker's own position.
		Vector3 dir = (a.transform.position - (transform.position - (transform.forward * 0.25f))).normalized;
		
		return Vector3.Distance(a.transform.position, transform.position) <= meleeProperties.attackRadius && Vector3.Angle(transform.forward, dir) <= meleeProperties.attackAngle / 2.0f;
	}

	bool isValidHit(Agent a)
	{
		Vector3 dirTowardsAttacker = (transform.position - a.transform.position).normalized;
		
		// A positive dot product means the target faces the same way as the attacker, so the
		// attacker is behind it.
		if (Vector3.Dot(a.transform.forward, transform.forward) > 0.0f)
		{
			return true;
		}
		
		else if (Vector3.Angle(a.transform.forward, dirTowardsAttacker) > 75.0f)
		{
			// Otherwise the hit counts when the target's facing is more than 75 degrees from the
			// direction toward the attacker, as with a side hit.
			return true;
		}
		
		return false;
	}
}
