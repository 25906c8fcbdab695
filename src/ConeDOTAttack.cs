/*
 * Damages the hero repeatedly inside a cone in front of this object. FireAction starts an attack
 * only when the cooldown has passed, which Update tracks each frame from the last fire time. The
 * attack waits takeEffectIn and turns on the fire effect. For duration seconds it then hits the
 * hero every damageCD seconds while the hero is inside the cone, and finally turns the effect off.
 */
using UnityEngine;
using System.Collections;

public class ConeDOTAttack : MonoBehaviour {

	public MeleeProperties attackProperties;
	public float damageCD;
	public float rotationSpeed;
	public float breakAfterBreathing;

	bool _isCoolDownOff = true;
	/// <summary>
	/// Starting ten seconds in the past makes the cooldown count as elapsed at start for any
	/// coolDown under ten seconds.
	/// </summary>
	float _lastFired = -10.0f;
	float _damage;

	AttackTypes attackType = AttackTypes.Melee;
	public MummyFireEffect fx;

	void Update()
	{
		if (Time.time - _lastFired > attackProperties.coolDown)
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
		
		yield return new WaitForSeconds(attackProperties.takeEffectIn);

		fx.EnableEffect();
		
		// Computed once per attack, then truncated to int when applied, so 7.9 deals 7.
		_damage = damage * attackProperties.damageFactor;
		
		float t = 0;

		// Starting above damageCD makes the first tick hit on the first frame of the attack.
		float timeSinceLastTick = 10.0f;

		while(t < attackProperties.duration)
		{
			if(timeSinceLastTick > damageCD)
			{
				if (InRange(LevelManager.abdu.myAgent))
				{
					LevelManager.abdu.myAgent.health.ReduceHealth((int)_damage, attackType);
				}

				timeSinceLastTick = 0.0f;
			}

			t += Time.deltaTime;
			timeSinceLastTick += Time.deltaTime;

			yield return null;
		}

		fx.DisableEffect();
	}

	bool InRange(Agent a)
	{
		Vector3 dir = (a.transform.position - transform.position).normalized;

		// attackAngle is the full cone width, so with 90 a target up to 45 degrees off forward is
		// in range.
		return Vector3.Distance(a.transform.position, transform.position) <= attackProperties.attackRadius && Vector3.Angle(transform.forward, dir) <= attackProperties.attackAngle / 2.0f;
	}
}
