/*
 * Glyph that applies base stat changes and fixed percentage bonuses to melee and ranged damage,
 * clearing both and removing itself on deactivation.
 */
using System.Collections;
using UnityEngine;

public class GlyphMeleeRanged : GlyphBase
{
	public float increaseInMeleeDamagePercentage;

	public float increaseInRangedDamagePercentage;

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

	/// <summary>
	/// Inspector percentages become fractions, so 30 gives 0.3; unlike the health and agility
	/// glyphs, no UpdateStats call follows.
	/// </summary>
	private void Effect()
	{
		LevelManager.abdu.percentIncreaseInMeleeDamage = this.increaseInMeleeDamagePercentage / 100f;
		LevelManager.abdu.percentIncreaseInRangeDamage = this.increaseInRangedDamagePercentage / 100f;
	}

	private void StopEffect()
	{
		LevelManager.abdu.percentIncreaseInMeleeDamage = 0f;
		LevelManager.abdu.percentIncreaseInRangeDamage = 0f;
		base.isActive = false;
		this.StopBaseGlyph();
	}
}
