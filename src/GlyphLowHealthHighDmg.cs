/*
 * Glyph that, besides base stat changes, sets a damage bonus each frame while health is below a
 * percentage and clears it otherwise; deactivation stops the loop and resets the bonus.
 */
using System.Collections;
using UnityEngine;

public class GlyphLowHealthHighDmg : GlyphBase
{
	public float healthPercentage;

	public float damagePercentIncrease;

	private void Start()
	{
		base.isActive = true;
		base.StartCoroutine(this.WaitForAbdu());
	}

	private IEnumerator WaitForAbdu()
	{
		yield return new WaitForEndOfFrame();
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
		// Writes every frame rather than only on change; the loop ends once StopEffect sets
		// isActive to false.
		while (base.isActive)
		{
			if ((float)LevelManager.abdu.myAgent.health.currentHealth / (float)LevelManager.abdu.myAgent.health.maxHealth * 100f < this.healthPercentage)
			{
				LevelManager.abdu.percentIncreaseInDamage = this.damagePercentIncrease / 100f;
			}
			else
			{
				LevelManager.abdu.percentIncreaseInDamage = 0f;
			}
			yield return null;
		}
	}

	private void StopEffect()
	{
		base.isActive = false;
		LevelManager.abdu.percentIncreaseInDamage = 0f;
		this.StopBaseGlyph();
	}
}
