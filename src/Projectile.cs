/*
 * Moves forward at projectileSpeed each frame, damages agents it enters, and destroys itself after
 * projectileLifeTime or on a hit. SetDamage must be called after spawning, since the stored damage
 * is otherwise 0. At Start it creates the optional spawned effect facing the projectile's
 * direction. On destruction it spawns the optional destroyed effect and detaches its
 * TimedDetachParent children before the object is removed.
 */
using UnityEngine;
using System.Collections;

public class Projectile : MonoBehaviour {

	public float damageFactor;
	public float projectileSpeed;
	public float projectileLifeTime;
	public bool isPiercing;
	float _myDmg;
	AttackTypes attackType;

	public EventorSchedule eventSpawned;
	public EventorSchedule eventDestroyed;

	public void Start()
	{
		if (eventSpawned)
		{
			EventorSchedule e = Instantiate(eventSpawned, transform.position, eventSpawned.transform.rotation) as EventorSchedule;
			e.transform.forward = transform.forward;
			e.Run();
		}

		StartCoroutine(LifeTimeDestroy());
	}

	IEnumerator LifeTimeDestroy()
	{
		yield return new WaitForSeconds(projectileLifeTime);

		if (gameObject != null)
		{
			DestroyProjectile();
		}
	}

	void DestroyProjectile()
	{
		if (eventDestroyed != null)
		{
			Instantiate(eventDestroyed, transform.position, transform.rotation);
		}

		TimedDetachParent[] detachedScript = GetComponentsInChildren<TimedDetachParent>();

		for(int i = 0; i < detachedScript.Length; i++)
		{
			detachedScript[i].Detach();
		}

		Destroy(gameObject);
	}

	void Update()
	{
		// transform.forward is a world direction, so Space.World moves the projectile along its
		// facing. With speed 10 and a 0.02 second frame, it moves 0.2 units.
		transform.Translate(transform.forward * projectileSpeed * Time.deltaTime, Space.World);
	}

	public void SetDamage(float damage)
	{
		// With damageFactor 1.5 and damage 8 this stores 12, which each hit applies truncated to
		// int.
		_myDmg = damageFactor * damage;
	}

	void OnTriggerEnter(Collider other)
	{
		// Any collider that is not an agent ends the shot, once.
		if(other.GetComponent<Agent>())
		{
			Agent a = other.GetComponent<Agent>();

			// A shielded agent takes no damage, but the projectile still reaches the piercing
			// check below.
			if (!a.isShielded)
			{
				// For shields from back attack
				if (!a.isShieldedFromFront)
				{
					a.health.ReduceHealth((int)_myDmg, attackType);
				}

				// For front attack
				else
				{
					if (isValidHit(a))
					{
						a.health.ReduceHealth((int)_myDmg, attackType);
					}
					
					// destroy projectile
					else
					{
						// A blocked front hit ends even a piercing projectile.
						DestroyProjectile();
						return;
					}
				}
			}

		}

		else
		{
			DestroyProjectile();
			return;
		}

		// A piercing projectile passes through agents and keeps flying until its lifetime ends or
		// it touches a non-agent collider.
		if(!isPiercing)
		{
			DestroyProjectile();
		}
	}

	bool isValidHit(Agent a)
	{ 
		Vector3 dirTowardsAttacker = (transform.position - a.transform.position).normalized;
		
		// This is the same rule as in MeleeAttacks: the hit counts from behind, or when the target
		// faces more than 75 degrees away from the shooter.
		if (Vector3.Dot(a.transform.forward, transform.forward) > 0.0f)
		{
			return true;
		}
		
		else if (Vector3.Angle(a.transform.forward, dirTowardsAttacker) > 75.0f)
		{
			return true;
		}
		
		return false;
	}
}
