/*
 * Glyph that applies the base stat changes and then sets the global revive cost factor and the
 * soul spawn increase; deactivating resets them to 1 and 0 and destroys the glyph.
 */
using System.Collections;
using UnityEngine;

public class GlyphFreeRevive : GlyphBase
{
	public float reviveCostFactor;

	public float soulRewardIncreasePercentage;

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
	/// It has no yield, so it is not an iterator: the assignments run on the call and null is
	/// returned.
	/// </summary>
	private IEnumerator Effect()
	{
		GameEconomyManager.reviveCostFactor = this.reviveCostFactor;
		SoulSpawner.instance.soulIncreaseFactor = this.soulRewardIncreasePercentage / 100f;
		return null;
	}

	private void StopEffect()
	{
		GameEconomyManager.reviveCostFactor = 1f;
		SoulSpawner.instance.soulIncreaseFactor = 0f;
		this.StopBaseGlyph();
	}
}
