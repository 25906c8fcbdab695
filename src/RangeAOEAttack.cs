/*
 * Launches a BombProjectile from spawnPoint after instantiateIn seconds, if the public cooldown
 * flag allows it. Update refreshes that flag each frame. The projectile keeps its prefab rotation.
 */
using UnityEngine;
using System.Collections;

public class RangeAOEAttack : MonoBehaviour {

	public BombProjectile projectile;
	public float coolDown;
	public float duration;
	public float instantiateIn;
	float _lastFired;
	public Transform spawnPoint;

	public bool isCoolDownOff = true;
	
	void Update()
	{
		if (Time.time - _lastFired > coolDown)
		{
			isCoolDownOff = true;
		}
		else
		{
			isCoolDownOff = false;
		}
	}

	public bool FireAction(Quaternion rot)
	{
		if (isCoolDownOff)
		{
			StartCoroutine(Attack(rot));
			
			return true;
		}

		return false;
	}

	IEnumerator Attack(Quaternion rot)
	{
		// The cooldown starts at fire time and not at spawn, so instantiateIn counts toward it.
		_lastFired = Time.time;
		
		yield return new WaitForSeconds(instantiateIn);

		Instantiate(projectile, spawnPoint.transform.position, projectile.transform.rotation);
	}
}
