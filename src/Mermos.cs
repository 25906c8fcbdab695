/*
 * Shows a boss's shield and health display that follow the hero's soul count. TurnOnShield
 * activates the shield and starts a per-frame coroutine. The coroutine sets the shield percentage
 * from souls collected over souls needed, and hides the health UI while the game is paused.
 * Otherwise it draws the remaining souls, the target count and a bar scaled on x from 1 down to 0.
 * When the hero wins, the loop ends and hides both the UI and the shield.
 */
using UnityEngine;
using System.Collections;

public class Mermos : MonoBehaviour {

	public MermosShield shield;
	public UICanvas mermosHP;
	public Digits currentHealth;
	public Digits maxHealth;
	public Transform hpBar;
	
	public void TurnOnShield()
	{
		shield.gameObject.SetActive(true);		
		
		StartCoroutine(MermosShiledDecay());
	}

	IEnumerator MermosShiledDecay()
	{
		while(!GameStates.isAbduWon)
		{
			shield.shieldPercentage = ((float)LevelManager.abdu.currentSouls / (float)WaveManager.instance.soulsNeededToWin) * 100;
		
			if(GameStates.isGamePaused)
			{
				mermosHP.gameObject.SetActive(false);
			}
			
			else
			{
				mermosHP.gameObject.SetActive(true);

				// Remaining health is the souls still needed, down to zero when the hero collects more.
				currentHealth.ConvertNumberToTexture(Mathf.Max(0, WaveManager.instance.soulsNeededToWin - LevelManager.abdu.currentSouls));
				maxHealth.ConvertNumberToTexture(WaveManager.instance.soulsNeededToWin);

				// With 30 of 120 souls, health is 1 - 0.25 = 0.75 and the bar's x scale becomes
				// 0.75, and the clamp below keeps it within 0 to 1.
				float health = 1.0f - ((float)LevelManager.abdu.currentSouls / (float)WaveManager.instance.soulsNeededToWin);
				
				if(health < 0)
				{
					health = 0;
				}
				
				else if(health > 1)
				{
					health = 1;
				}
				
				Vector3 scale = Vector3.one * health;
				
				// Only x shrinks, while y and z stay at 1.
				scale.y = scale.z = 1;
				
				hpBar.transform.localScale = scale;
			}
			
			yield return null;
		}
		
		mermosHP.gameObject.SetActive(false);
		shield.gameObject.SetActive(false);
	}
}
