using UnityEngine;

/// <summary>
/// Prices of the shop and the revive. The Buy methods are the shop buttons' messages; each tier
/// array is indexed by the hero's tier level in that stat.
/// </summary>
public class GameEconomyManager : MonoBehaviour
{
	public static float reviveCostFactor = 1f;

	public int reviveCost;
	public int potionCost;

	public TierUpgrade[] strengthUpgrade;
	public TierUpgrade[] vitalityUpgrade;
	public TierUpgrade[] dexterityUpgrade;
	public TierUpgrade[] agilityUpgrade;

	/// <summary>
	/// The static factor outlives a reload: each level starts neutral, before the glyphs activate
	/// at the end of their first frame, and an equipped FreeRevive glyph sets it again.
	/// </summary>
	void Awake()
	{
		reviveCostFactor = 1f;
	}

	public void BuyStrength()
	{
		TierUpgrade t = NextTier(strengthUpgrade, LevelManager.abdu.strengthTierLevel);
		if(t != null) LevelManager.abdu.UpgradeStrength(t.statIncrease, t.cost, t.unlockAbility);
	}

	public void BuyAgility()
	{
		TierUpgrade t = NextTier(agilityUpgrade, LevelManager.abdu.agilityTierLevel);
		if(t != null) LevelManager.abdu.UpgradeAgility(t.statIncrease, t.cost, t.unlockAbility);
	}

	public void BuyVitality()
	{
		TierUpgrade t = NextTier(vitalityUpgrade, LevelManager.abdu.vitalityTierLevel);
		if(t != null) LevelManager.abdu.UpgradeVitality(t.statIncrease, t.cost, t.unlockAbility);
	}

	public void BuyDexterity()
	{
		TierUpgrade t = NextTier(dexterityUpgrade, LevelManager.abdu.dexterityTierLevel);
		if(t != null) LevelManager.abdu.UpgradeDexterity(t.statIncrease, t.cost, t.unlockAbility);
	}

	/// <summary>
	/// GrabPotion itself refuses a potion past the maximum.
	/// </summary>
	public void BuyPotion()
	{
		if(LevelManager.abdu.currentSouls >= potionCost) LevelManager.abdu.GrabPotion(1, potionCost);
	}

	/// <summary>
	/// Null when the tier is past the array or the hero lacks the souls.
	/// </summary>
	private TierUpgrade NextTier(TierUpgrade[] tiers, int tierLevel)
	{
		if(tierLevel < tiers.Length && LevelManager.abdu.currentSouls >= tiers[tierLevel].cost) return tiers[tierLevel];
		return null;
	}
}
