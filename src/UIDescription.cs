/*
 * Fills a shop description panel. Show activates the first child and registers the panel with
 * InGameUIManager as the active description, then sets textures and a cost. For a stat, the panel
 * picks description and icon textures by the player's current tier in that stat. It shows the next
 * upgrade's cost, or zero once the tier reaches the end of that stat's upgrade table. For a potion
 * or glyph, only the cost is set, read from GameEconomyManager or from GlyphManager's slot grid.
 */
using UnityEngine;

/// <summary>
/// Chooses what a description shows; Show reads isAboutCharacterStats first, so it wins over the
/// potion and glyph flags.
/// </summary>
[System.Serializable]
public class About {
    public bool isAboutCharacterStats;
    public Stats whichStat = Stats.None;
    public bool isAboutPotion;
    public bool isAboutGlyph;
    /// <summary>
    /// Row in x and column in y, truncated to int when SetUpCosts reads the glyph slot grid; (0,0)
    /// is the first slot.
    /// </summary>
    public Vector2 glyphIndex = Vector2.zero;
}

[System.Serializable]
public class DescriptionTextures {
    public Texture[] textures;
}

public class UIDescription : MonoBehaviour {

    public About about;

    public DescriptionTextures descriptionTexturesForStats;
    public DescriptionTextures iconTextures;
    /// <summary>
    /// SetUpCosts returns early when this is unassigned, leaving the cost display untouched.
    /// </summary>
    public Digits cost;

    private InGameUIManager _inGameUIManager;

    public GameObject description, icon;

    public void Show() {
        // Looked up again on every Show rather than kept from an earlier call.
        _inGameUIManager = FindObjectOfType(typeof(InGameUIManager)) as InGameUIManager;

        transform.GetChild(0).gameObject.SetActive(true);

        _inGameUIManager.activeShopDescriptionSet(this);

        if (about.isAboutCharacterStats) {
            SetUpStatDescription();
        } else if (about.isAboutPotion || about.isAboutGlyph) {
            // A glyph cost is read only when isAboutPotion is false, so a potion flag takes
            // priority.
            SetUpCosts();
        }
    }

    public void Hide() {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// With whichStat left at None, no branch matches and nothing on the panel changes.
    /// </summary>
    private void SetUpStatDescription() {
        GameEconomyManager gameEconomyManager = FindObjectOfType(typeof(GameEconomyManager)) as GameEconomyManager;

        if (about.whichStat == Stats.Strength) {
            // The tier indexes both texture arrays and the upgrade table. At strength tier 2 the
            // panel shows textures[2] and strengthUpgrade[2].cost. When the tier equals
            // strengthUpgrade.Length, the cost shows 0 but textures[tier] is still read, so each
            // texture array needs one more entry than the upgrade table.
            description.renderer.material.mainTexture = descriptionTexturesForStats.textures[LevelManager.abdu.strengthTierLevel];
            icon.renderer.material.mainTexture = iconTextures.textures[LevelManager.abdu.strengthTierLevel];
            if (LevelManager.abdu.strengthTierLevel < gameEconomyManager.strengthUpgrade.Length) {
                cost.ConvertNumberToTexture(gameEconomyManager.strengthUpgrade[LevelManager.abdu.strengthTierLevel].cost);
            } else {
                cost.ConvertNumberToTexture(0);
            }
        } else if (about.whichStat == Stats.Vitality) {
            description.renderer.material.mainTexture = descriptionTexturesForStats.textures[LevelManager.abdu.vitalityTierLevel];
            icon.renderer.material.mainTexture = iconTextures.textures[LevelManager.abdu.vitalityTierLevel];
            if (LevelManager.abdu.vitalityTierLevel < gameEconomyManager.vitalityUpgrade.Length) {
                cost.ConvertNumberToTexture(gameEconomyManager.vitalityUpgrade[LevelManager.abdu.vitalityTierLevel].cost);
            } else {
                cost.ConvertNumberToTexture(0);
            }
        } else if (about.whichStat == Stats.Dexterity) {
            description.renderer.material.mainTexture = descriptionTexturesForStats.textures[LevelManager.abdu.dexterityTierLevel];
            icon.renderer.material.mainTexture = iconTextures.textures[LevelManager.abdu.dexterityTierLevel];
            if (LevelManager.abdu.dexterityTierLevel < gameEconomyManager.dexterityUpgrade.Length) {
                cost.ConvertNumberToTexture(gameEconomyManager.dexterityUpgrade[LevelManager.abdu.dexterityTierLevel].cost);
            } else {
                cost.ConvertNumberToTexture(0);
            }
        } else if (about.whichStat == Stats.Agility) {
            description.renderer.material.mainTexture = descriptionTexturesForStats.textures[LevelManager.abdu.agilityTierLevel];
            icon.renderer.material.mainTexture = iconTextures.textures[LevelManager.abdu.agilityTierLevel];
            if (LevelManager.abdu.agilityTierLevel < gameEconomyManager.agilityUpgrade.Length) {
                cost.ConvertNumberToTexture(gameEconomyManager.agilityUpgrade[LevelManager.abdu.agilityTierLevel].cost);
            } else {
                cost.ConvertNumberToTexture(0);
            }
        }
    }

    /// <summary>
    /// Costs come from a different manager per kind, each found by type on this call.
    /// </summary>
    private void SetUpCosts() {
        if (!cost) {
            return;
        }

        if (about.isAboutPotion) {
            GameEconomyManager gameEconomyManager = FindObjectOfType(typeof(GameEconomyManager)) as GameEconomyManager;
            cost.ConvertNumberToTexture(gameEconomyManager.potionCost);
        } else if (about.isAboutGlyph) {
            GlyphManager glyphManager = FindObjectOfType(typeof(GlyphManager)) as GlyphManager;
            // Indexes rows by x and columns by y; GlyphManager must have a slot at that position.
            cost.ConvertNumberToTexture(glyphManager.glyphSlots.rows[(int)about.glyphIndex.x].columns[(int)about.glyphIndex.y].cost);
        }

    }
}
