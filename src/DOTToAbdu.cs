/*
 * Damages the hero while the hero is within radius of this object, once every damageEvery seconds
 * plus a frame, for lifeTime seconds. After that it detaches its TimedDetachParent children and
 * destroys itself. The hero's fire field holds one DOTToAbdu at a time, so overlapping areas do
 * not stack. The first area in range claims the field and only the claimant deals damage. The
 * claimant releases the field when the hero leaves its radius or when it expires.
 */
using UnityEngine;
using System.Collections;

public class DOTToAbdu : MonoBehaviour {

	public float radius = 5.0f;
	public int damageOverTime = 2;
	public float damageEvery = 0.1f;
	public float lifeTime = 5.0f;

	void Start()
	{
		StartCoroutine(LifeTimeDestroy());
		StartCoroutine(Go());
	}

	IEnumerator Go()
	{
		while(true)
		{
			if(Vector3.Distance(transform.position, LevelManager.abdu.transform.position) < radius)
			{
				if(LevelManager.abdu.fire == null) { LevelManager.abdu.fire = this; }
				
				if(LevelManager.abdu.fire == this)
				{
					// Damage is raised by the NPC damage increase and rounded up, so 2 with an
					// increase of 0.3 gives ceil(2.6) = 3.
					LevelManager.abdu.myAgent.health.ReduceHealth(Mathf.CeilToInt(damageOverTime * (1 + AgentStatsConversion.npcDamageIncrease)), AttackTypes.Melee);
				}
			}
			
			else if(LevelManager.abdu.fire == this)
			{
				LevelManager.abdu.fire = null;
			}

			yield return new WaitForSeconds(damageEvery);

			yield return null;
		}
	}

	IEnumerator LifeTimeDestroy()
	{
		yield return new WaitForSeconds(lifeTime);
		
		if(gameObject != null)
		{
			if(LevelManager.abdu.fire == this)
			{
				LevelManager.abdu.fire = null;
			}
			
			Destroy();
		}
	}

	void Destroy()
	{
		TimedDetachParent[] children = GetComponentsInChildren<TimedDetachParent>();
		for(int i = 0; i < children.Length; i++)
		{
			children[i].Detach();
		}
		
		Destroy(gameObject);
	}
}
