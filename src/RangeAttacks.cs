/*
 * Fires a Projectile from spawnPoint with the given rotation and damage after a delay, if the
 * cooldown tracked in Update has passed. A player-owned shot is dropped if the hero is rolling at
 * the moment of spawning, while an NPC shot is always spawned.
 */
using UnityEngine;
using System.Collections;

public class RangeAttacks : Attacks {

	public Projectile projectile;
	public float coolDown;
	public float duration;
	public float instantiateIn;
	float _lastFired;
	public Transform spawnPoint;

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

	public bool FireAction(float damage, Quaternion rot)
	{
		if (_isCoolDownOff)
		{
			StartCoroutine(Attack(damage, rot));
			
			return true;
		}

		return false;
	}

	IEnumerator Attack(float damage, Quaternion rot)
	{
		_lastFired = Time.time;
		float delay = instantiateIn;

		// Delays of 0.1 or less get no jitter, so the delay cannot go negative, and a 0.5 delay
		// becomes a value between 0.4 and 0.6.
		if (instantiateIn > 0.1f)
		{
			// Jitter is added to this shot's delay only, so it stays around the configured value.
			float random = Random.Range(-0.1f, 0.1f);
			
			delay += random;
		}

		yield return new WaitForSeconds(delay);

		if (!myOwner.isNPC)
		{
			if (!Abdu.isAbduRolling)
			{
				Projectile p = Instantiate(projectile, spawnPoint.transform.position, rot) as Projectile;
				
				// SetDamage is needed right after spawning, because the projectile's damage is
				// zero until it is set.
				p.SetDamage(damage);
			}

		}

		else
		{
			Projectile p = Instantiate(projectile, spawnPoint.transform.position, rot) as Projectile;

			p.SetDamage(damage);
		}
	}
}
