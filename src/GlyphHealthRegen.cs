/*
 * Glyph that, once activated at the end of its first frame, applies base stat changes and turns on
 * health regeneration with a percentage health boost; deactivating clears all three values and
 * destroys the glyph.
 */
using System.Collections;
using UnityEngine;

public class GlyphHealthRegen : GlyphBase
{
	public float healthIncreasePercentage;

	public int healthRegenPerSec;

	private void Start()
	{
		base.isActive = true;
		base.StartCoroutine(this.WaitForAbdu());
	}

	/// <summary>
	/// Waiting for the end of frame defers Activate until after that frame's Start calls.
	/// </summary>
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
		LevelManager.abdu.isHealthRegen = true;
		// The inspector value is a percentage: 20 becomes 0.2.
		LevelManager.abdu.percentIncreaseInHealth = this.healthIncreasePercentage / 100f;
		LevelManager.abdu.healthRegenAmount = this.healthRegenPerSec;
		LevelManager.abdu.UpdateStats();
	}

	private void StopEffect()
	{
		LevelManager.abdu.isHealthRegen = false;
		LevelManager.abdu.percentIncreaseInHealth = 0f;
		LevelManager.abdu.healthRegenAmount = 0;
		LevelManager.abdu.UpdateStats();
		this.StopBaseGlyph();
	}
}
