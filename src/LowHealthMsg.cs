/*
 * Flashes a low-health warning above the Abdu when health falls below healthPercentage percent,
 * potions remain, and no wave break, cutscene, death or story prompt is active. Update shows the
 * renderer and starts TurnOn. TurnOn keeps the warning visible for up to timeVisible seconds, then
 * hides it for up to coolDown seconds while health stays low. Update ignores the trigger until
 * TurnOn sets _isOffCoolDown again.
 */
using UnityEngine;
using System.Collections;

public class LowHealthMsg : MonoBehaviour
{
	public float coolDown;
	public float timeVisible;

	public float healthPercentage;

	private bool _isOffCoolDown = true;

	public float yOffset;

	private bool _isCoStarted;

	public Camera uiCamera;

	void Update ()
	{
		// With healthPercentage 25, 20 of 100 health gives 0.2 < 0.25 and triggers the warning.
		if(((float) LevelManager.abdu.myAgent.health.currentHealth / (float)LevelManager.abdu.myAgent.health.maxHealth) < (healthPercentage/100.0f) && _isOffCoolDown && LevelManager.abdu.currentPotions > 0 && !GameStates.isAbduDead && !GameStates.isBetweenWaves && !GameStates.isCutScene && !InGameUIManager.instance.talkToMermosMessage.renderer.enabled)
		{
			gameObject.renderer.enabled = true;
			
			if(!_isCoStarted)
			{
				StartCoroutine(TurnOn());
			}
		}

		Camera mainCam = Camera.main;
		
		Vector3 v = mainCam.WorldToViewportPoint(LevelManager.abdu.transform.position);
		v.y += yOffset;
		transform.position = uiCamera.ViewportToWorldPoint(v);
	}
	
	IEnumerator TurnOn()
	{
		_isCoStarted = true;
		_isOffCoolDown = false;
		
		float t = 0.0f;
		
		while((((float) LevelManager.abdu.myAgent.health.currentHealth / (float) LevelManager.abdu.myAgent.health.maxHealth) < (healthPercentage/100.0f)) &&	(t < timeVisible) && !GameStates.isAbduDead && !GameStates.isBetweenWaves && !GameStates.isCutScene && !InGameUIManager.instance.talkToMermosMessage.renderer.enabled)
		{
			t += Time.deltaTime;
			
			yield return null;
		}
		
		// If health recovered during the visible phase, the cooldown is skipped and the warning
		// can return at once.
		if((((float) LevelManager.abdu.myAgent.health.currentHealth / (float) LevelManager.abdu.myAgent.health.maxHealth) < (healthPercentage/100.0f)))
		{
			t = 0.0f;
			
			gameObject.renderer.enabled = false;
			
			while((((float) LevelManager.abdu.myAgent.health.currentHealth / (float) LevelManager.abdu.myAgent.health.maxHealth) < (healthPercentage/100.0f)) && (t < coolDown) && !GameStates.isAbduDead && !GameStates.isBetweenWaves && !GameStates.isCutScene && !InGameUIManager.instance.talkToMermosMessage.renderer.enabled)
			{
				t += Time.deltaTime;
				
				yield return null;
			}
		}
		
		gameObject.renderer.enabled = false;
		
		_isOffCoolDown = true;
		
		_isCoStarted = false;
	}
}
