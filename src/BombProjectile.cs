using UnityEngine;
using System.Collections;

/// <summary>
/// Lobs toward the hero's position at spawn time, then leaves a DOTToAbdu burn where it lands.
/// </summary>
public class BombProjectile : MonoBehaviour {

	Vector3 destination;
	Vector3 dir;
	public float speed;
	public DOTToAbdu dot;
	public float arcHeight = 1.0f; // Height of the arc
	
	void Awake()
	{
		SetPath(LevelManager.abdu.transform.position + Vector3.up);
	}
	
	public void SetPath(Vector3 d)
	{
		destination = d;

		// The direction is fixed once, so the projectile does not follow the hero if the hero
		// moves.
		dir = (destination - transform.position).normalized;
		
		StartCoroutine(Go());
	}
	
	float GetDistanceFlat()
	{
		Vector3 myPos = transform.position;
		Vector3 destination = this.destination;
		
		// Only horizontal distance counts, so the arc height never adds to the distance left.
		myPos.y = destination.y = 0.0f;
		
		return Vector3.Distance(myPos, destination);
	}
	
	IEnumerator Go()
	{
		float totalDist = GetDistanceFlat();
		float currentDistance = totalDist;
		
		float startY = transform.position.y;
		
		// Stops within 0.5 units; a step never goes past the distance left, so a fast projectile or
		// a long frame cannot overshoot the band.
		while (currentDistance > 0.5f)
		{
			currentDistance = GetDistanceFlat();
			
			transform.Translate(dir * Mathf.Min(speed * Time.deltaTime, currentDistance));
			
			// The sine of a 0 to 180 degree ratio gives height 0 at both ends and arcHeight at the
			// middle, e.g. halfway gives sin(90)=1.
			float y = Mathf.Sin((currentDistance/totalDist) * 180.0f * Mathf.Deg2Rad) * arcHeight;
			
			Vector3 pos = transform.position;
			pos.y = startY + y;
			transform.position = pos;
			
			yield return null;
		}

		Instantiate(dot, transform.position, dot.transform.rotation);
		
		Destroy(gameObject);
	}
}
