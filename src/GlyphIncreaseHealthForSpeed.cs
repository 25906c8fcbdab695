/*
 * Glyph that applies base stat changes plus fixed percentage increases to health and agility, and
 * sets both back to zero before removing itself on deactivation.
 */
using System.Collections;
using UnityEngine;

public class GlyphIncreaseHealthForSpeed : GlyphBase
{
	public float healthIncreasePercentage;

	public float agilityIncreasePercentage;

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
		this.Effect();
	}

	private void Effect()
	{
		// Inspector values are percentages, so 25 becomes 0.25; these overwrite, rather than add
		// to, any value another glyph set.
		LevelManager.abdu.percentIncreaseInHealth = this.healthIncreasePercentage / 100f;
		LevelManager.abdu.percentIncreaseInAgility = this.agilityIncreasePercentage / 100f;
		LevelManager.abdu.UpdateStats();
	}

	private void StopEffect()
	{
		LevelManager.abdu.percentIncreaseInHealth = 0f;
		LevelManager.abdu.percentIncreaseInAgility = 0f;
		LevelManager.abdu.UpdateStats();
		this.StopBaseGlyph();
	}
}
