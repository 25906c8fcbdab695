/*
 * Waits detonationTime seconds after Awake. It then damages every NPC agent within radius of this
 * object with Bomb-type damage and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bomb : MonoBehaviour {

	public float radius;
	public float detonationTime;
	public int damageAmount;

	void Awake()
	{
		StartCoroutine(Detonate());
	}
	
	IEnumerator Detonate()
	{
		yield return new WaitForSeconds(detonationTime);

		FindEnemies();
	}

	void FindEnemies()
	{
		// Iterates a copy of the shared agent list, so changes to LevelManager.agents made while
		// damage is applied do not affect this loop.
		List<Agent> agents = new List<Agent>();

		for(int i = 0; i < LevelManager.agents.Count; i++)
		{
			agents.Add(LevelManager.agents[i]);
		}

		for(int i = 0; i < agents.Count; i++)
		{
			if(InRange(agents[i]))
			{
				if(agents[i].isNPC)
				{
					agents[i].health.ReduceHealth(damageAmount, AttackTypes.Bomb);
				}
			}
		}

		Destroy(gameObject);
	}

	bool InRange(Agent a)
	{
		// The test is inclusive, so an agent exactly radius away is hit.
		return Vector3.Distance(a.transform.position, transform.position) <= radius;
	}
}
