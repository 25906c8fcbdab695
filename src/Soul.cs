/*
 * Moves a collectible soul through two phases in Update. First it flies in an arc from its spawn
 * point to targetPosition. It then waits there bobbing, drifts toward the hero once within the
 * hero's attraction distance, and is collected within one unit. The field t is reused, first as
 * arc progress scaled by arcSpeed and then as seconds spent waiting, which both ends the soul
 * after lifeTime and drives the blinking coroutine started in Start. Destruction leaves the trail
 * to fade on its own and, if the soul was collected, plays the collect effect on the hero.
 */
using UnityEngine;
using System.Collections;

public class Soul : MonoBehaviour {

	public float lifeTime;
	public ParticleSystem collectFX;
	public ParticleSystem trailFX;
	public ParticleSystem glowFX;
	float t;
	bool isAtTargetPosition;
	Vector3 startingPosition;
	float blinkDuration = 0.1f;
	float blinkStartTime = 4.0f;
	float _collectDistance = 1.0f;
	float _attractionSpeed = 12.0f;
	[HideInInspector]
	public Vector3 targetPosition = new Vector3(-26.0f, 2, 16.0f);

	private float arcHeight = 2.25f;
	private float arcSpeed = 1.5f;
	private float bounceSpeed = 5.0f;
	private float bounceFactor = 0.3f;

	void Start()
	{
		t = 0.0f;

		// Randomizes each soul's arc, giving a height from 1.25 to 3.25 and a speed from 1.5 to
		// 2.0.
		arcHeight += Random.value * 2.0f - 1.0f;

		arcSpeed += Random.value * 0.5f;

		isAtTargetPosition = false;
		startingPosition = transform.position;
		
		StartCoroutine(UpdateRoutine());
	}

	void Blink()
	{
		StartCoroutine(BlinkRoutine());
	}
	
	IEnumerator BlinkRoutine()
	{
		glowFX.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(blinkDuration);
		
		glowFX.gameObject.SetActive(true);
	}

	IEnumerator UpdateRoutine()
	{
		while(t < lifeTime - blinkStartTime)
		{
			yield return null;
		}

		// Blinking begins four seconds before lifeTime. The three loops take 2 + 1 + 1 seconds,
		// and the blink rate doubles at each stage.
		for(int i = 0; i < 4; i++)
		{
			Blink();
			
			yield return new WaitForSeconds(0.5f);
		}
		
		for(int i = 0; i < 4; i++)
		{
			Blink();
			
			yield return new WaitForSeconds(0.25f);
		}
		
		for(int i = 0; i < 8; i++)
		{
			Blink();
			
			yield return new WaitForSeconds(0.125f);
		}
	}
	
	void DestroyAndReleaseEffects(bool isCollected)
	{
		// make trail fx as independent
		trailFX.transform.parent = null;
		trailFX.enableEmission = false;

		// Destroy old gameobject
		Destroy(trailFX.gameObject, trailFX.duration);

		if (isCollected)
		{
			// The collect effect is parented to the hero so it follows the hero, and it is removed
			// after 3 seconds.
			ParticleSystem c = Instantiate(collectFX, Abdu.instance.transform.position, collectFX.transform.rotation) as ParticleSystem;
			
			c.transform.parent = Abdu.instance.transform;
			
			Destroy(c.gameObject, 3f);
		}
		
		// Destroy soul
		Destroy(gameObject);
	}

	void Update()
	{
		if(GameStates.isGamePaused || GameStates.isCutScene) { return; }
		
		Vector3 target = Abdu.instance.transform.position + Vector3.up;
		Vector3 pos = transform.position;
		// Distances ignore height, because both points are flattened to y = 0.
		pos.y = target.y = 0;
		
		if (!isAtTargetPosition)
		{
			t += Time.deltaTime * arcSpeed;
			Vector3 newPos = Vector3.Lerp(startingPosition, targetPosition, t);
			// Sin(t * pi) lifts the midpoint by arcHeight and is zero at both ends.
			newPos.y += Mathf.Sin(t * Mathf.PI) * arcHeight;
			
			transform.position = newPos;

			if(t >= 1f)
			{
				transform.position = targetPosition;
				isAtTargetPosition = true;

				// From here on t counts seconds spent waiting.
				t = 0;
			}
		}
		
		else
		{
			if(t > lifeTime)
			{
				DestroyAndReleaseEffects(false);
			}

			t += Time.deltaTime;

			// within _collectDistance
			if(Vector3.Distance(target, pos) < _collectDistance)
			{
				Abdu.instance.CollectSouls(1);
				DestroyAndReleaseEffects(true);
			}
			
			else if (Vector3.Distance(target, pos) < Abdu.instance.soulAttractionDistance)
			{
				Vector3 dir = (target - pos).normalized;
				
				// The step length is 12 units per second times the frame time.
				transform.Translate(dir * _attractionSpeed * Time.deltaTime);
			}
			
			else
			{
				// The soul bobs between 0 and 0.3 above targetPosition, because the absolute sine
				// is never negative.
				float y = Mathf.Abs(Mathf.Sin(t * bounceSpeed)) * bounceFactor;
				transform.position = targetPosition + (Vector3.up * y);
			}
		}
	}
}
