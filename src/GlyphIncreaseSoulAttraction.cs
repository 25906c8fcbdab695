/*
 * Glyph that multiplies the soul attraction distance by a factor on activation and divides it back
 * on deactivation before removing itself.
 */
using System.Collections;
using UnityEngine;

public class GlyphIncreaseSoulAttraction : GlyphBase
{
	public float increaseSoulAttractionFactor = 2f;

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
		LevelManager.abdu.soulAttractionDistance *= this.increaseSoulAttractionFactor;
	}

	private void StopEffect()
	{
		// Restores the distance only if the factor is non-zero and unchanged since Effect ran: 4
		// times 2 is 8, and 8 divided by 2 is back to 4.
		LevelManager.abdu.soulAttractionDistance /= this.increaseSoulAttractionFactor;
		this.StopBaseGlyph();
	}
}
