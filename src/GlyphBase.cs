/*
 * Base for glyph components that change the stat upgrades on LevelManager.abdu and can gather
 * nearby NPC agents. When activating, subclasses call RunGlyphBase, which adds a fixed amount plus
 * a multiple of the current upgrade to each of four stats and stores the multiples. When
 * deactivating, they call StopBaseGlyph, which subtracts the same amounts, refreshes stats and
 * destroys the glyph object. StopBaseGlyph relies on the values stored by RunGlyphBase, so it must
 * come after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ModifyStatsMultiply
{
	public int agilityEffect = 1;

	public int dexterityEffect = 1;

	public int strengthEffect = 1;

	public int vitalityEffect = 1;
}

[Serializable]
public class ModifyStatsAdditive
{
	public int agilityEffect;

	public int dexterityEffect;

	public int strengthEffect;

	public int vitalityEffect;
}

public class GlyphBase : MonoBehaviour
{
	public int glyphCount;

	public Vector2 glyphIndex;

	private bool _isActive;

	private int _strengthIncreaseMultiply;

	private int _dexterityIncreaseMultiply;

	private int _vitalityIncreaseMultiply;

	private int _agilityIncreaseMultiply;

	public ModifyStatsMultiply modifyStatsMultiply;

	public ModifyStatsAdditive modifyStatsAdditive;

	/// <summary>
	/// Holds the result of the last FindEnemies call for subclasses.
	/// </summary>
	protected List<Agent> _enemies = new List<Agent>();

	public bool isActive
	{
		get
		{
			return this._isActive;
		}
		set
		{
			this._isActive = value;
		}
	}

	public virtual void Activate()
	{
		Debug.Log("No implementation by Glyph");
	}

	public virtual void Deactivate()
	{
		Debug.Log("No implementation by Glyph");
	}

	/// <summary>
	/// Example: strength upgrade 3, multiply effect 1 and additive 2 store a multiple of 3 and
	/// raise the upgrade to 3 + 2 + 3 = 8.
	/// </summary>
	protected void RunGlyphBase()
	{
		this._strengthIncreaseMultiply = LevelManager.abdu.strengthUpgrade * this.modifyStatsMultiply.strengthEffect;
		this._dexterityIncreaseMultiply = LevelManager.abdu.dexterityUpgrade * this.modifyStatsMultiply.dexterityEffect;
		this._vitalityIncreaseMultiply = LevelManager.abdu.vitalityUpgrade * this.modifyStatsMultiply.vitalityEffect;
		this._agilityIncreaseMultiply = LevelManager.abdu.agilityUpgrade * this.modifyStatsMultiply.agilityEffect;
		LevelManager.abdu.strengthUpgrade += this.modifyStatsAdditive.strengthEffect + this._strengthIncreaseMultiply;
		LevelManager.abdu.dexterityUpgrade += this.modifyStatsAdditive.dexterityEffect + this._dexterityIncreaseMultiply;
		LevelManager.abdu.vitalityUpgrade += this.modifyStatsAdditive.vitalityEffect + this._vitalityIncreaseMultiply;
		LevelManager.abdu.agilityUpgrade += this.modifyStatsAdditive.agilityEffect + this._agilityIncreaseMultiply;
		LevelManager.abdu.UpdateStats();
	}

	/// <summary>
	/// Subtracts the stored amounts rather than recomputing them, so the example's 8 returns to 3.
	/// </summary>
	protected void StopBaseGlyph()
	{
		LevelManager.abdu.strengthUpgrade -= this.modifyStatsAdditive.strengthEffect + this._strengthIncreaseMultiply;
		LevelManager.abdu.dexterityUpgrade -= this.modifyStatsAdditive.dexterityEffect + this._dexterityIncreaseMultiply;
		LevelManager.abdu.vitalityUpgrade -= this.modifyStatsAdditive.vitalityEffect + this._vitalityIncreaseMultiply;
		LevelManager.abdu.agilityUpgrade -= this.modifyStatsAdditive.agilityEffect + this._agilityIncreaseMultiply;
		LevelManager.abdu.UpdateStats();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void FindEnemies(float radius)
	{
		// Clearing first means the list reflects only this call; agents must be NPCs and within
		// range to be added.
		this._enemies.Clear();
		foreach (Agent agent in LevelManager.agents)
		{
			if (this.InRange(agent, radius) && agent.isNPC)
			{
				this._enemies.Add(agent);
			}
		}
	}

	/// <summary>
	/// Distance is measured from LevelManager.abdu, not from the glyph, and a distance equal to the
	/// radius counts as in range.
	/// </summary>
	private bool InRange(Agent a, float radius)
	{
		return Vector3.Distance(a.transform.position, LevelManager.abdu.transform.position) <= radius;
	}
}
