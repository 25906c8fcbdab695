/*
 * Glyph that, besides base stat changes, checks health each frame and raises agility while health
 * is below a percentage threshold, resetting it when health recovers or the glyph is deactivated.
 */
using System.Collections;
using UnityEngine;

public class GlyphIncreaseSpeedOnLowHealth : GlyphBase
{
	public float healthPercentageTrigger;

	public float increaseAgilityPercentage;

	private void Start()
	{
		base.isActive = true;
		// Unlike the other glyphs, Activate runs immediately in Start without waiting for the end
		// of frame.
		this.Activate();
	}

	public override void Activate()
	{
		this.RunGlyphBase();
		this.RunGlyphSpecial();
	}

	public override void Deactivate()
	{
		this.StopEffect();
	}

	public void RunGlyphSpecial()
	{
		base.StartCoroutine(this.Effect());
	}

	private IEnumerator Effect()
	{
		bool isOn = false;
		bool isActivated = false;
		while (true)
		{
			float healthPercentage = (float)LevelManager.abdu.myAgent.health.currentHealth / (float)LevelManager.abdu.myAgent.health.maxHealth * 100f;
			if (healthPercentage < this.healthPercentageTrigger)
			{
				isOn = true;
			}
			else
			{
				isOn = false;
			}
			// Stats are updated only when the state changes: with a trigger of 30, health 25 of
			// 100 gives 25 and switches the boost on once.
			if (isOn && !isActivated)
			{
				isActivated = true;
				LevelManager.abdu.percentIncreaseInAgility = this.increaseAgilityPercentage / 100f;
				LevelManager.abdu.UpdateStats();
			}
			else if (!isOn && isActivated)
			{
				isActivated = false;
				LevelManager.abdu.percentIncreaseInAgility = 0f;
				LevelManager.abdu.UpdateStats();
			}
			yield return null;
		}
	}

	private void StopEffect()
	{
		LevelManager.abdu.percentIncreaseInAgility = 0f;
		LevelManager.abdu.UpdateStats();
		this.StopBaseGlyph();
	}
}
