/*
 * Drives a loaded level through simulated input to check the shrine shop, the glyph screen, each
 * glyph's effect and the purchase limits. Small helpers walk the hero with axis values, press
 * keys, and read the active UI canvas and its selected element by name, while Shown reads a number
 * from digit textures. Each test starts from Play.Level, then alternates input or direct calls
 * with asserts on the hero's counters, PlayerPrefs keys and UI state, and ends with Play.NoErrors.
 * Walk directions and durations are what bring the hero within reach of a given shrine, so they
 * depend on the level layout.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Name of the canvas UIManager treats as active; the tests compare it with "Shop", "Glyphs"
	/// and "HUD" to tell which screen is open.
	/// </summary>
	static string Canvas => UIManager.instance.activeUICanvas.name;
	static string Selected => UIManager.instance.activeUICanvas.currentElement.name;

	/// <summary>
	/// Holds Vertical at v for the given seconds while Horizontal stays at h, then zeroes
	/// Horizontal so later steps do not keep drifting sideways; StoryTests reuses it.
	/// </summary>
	internal static void Walk(float h, float v, float seconds)
	{
		Engine.SetAxis("Horizontal", h);
		Play.Hold("Vertical", v, seconds);
		Engine.SetAxis("Horizontal", 0f);
	}

	static void WalkAndInteract(float h, float v)
	{
		// Walking 1.2 seconds diagonally from the level start is the distance the tests rely on to
		// reach a shrine before pressing E, and the extra second lets the screen open.
		Walk(h, v, 1.2f);
		Play.Press(KeyCode.E);
		Play.Seconds(1f);
	}

	static void Down(int n)
	{
		// Each 0.1 second hold of Vertical at -1 steps the menu selection once, so Down(2) moves
		// from Strength to Vitality.
		for (int i = 0; i < n; i++) Play.Hold("Vertical", -1f, 0.1f);
	}

	// The number a Digits shows, read off its digit textures.
	internal static string Shown(string name, Component under)
	{
		Digits d = Named<Digits>(name, under);
		// The digits are held in the reverse of reading order, so the list is reversed; the first
		// five characters of each texture name are dropped and "Blank" entries are skipped. For
		// example, stored names ending in 0, 2 and Blank read as "20".
		return string.Concat(d.digits.Reverse().Select(t => t.renderer.material.mainTexture.name.Substring(5)).Where(s => s != "Blank"));
	}

	/// <summary>
	/// Searches inactive children too, so hidden buttons and icons are found; First throws if no
	/// child of type T has that name.
	/// </summary>
	internal static T Named<T>(string name, Component under) where T : Component => under.GetComponentsInChildren<T>(true).First(x => x.name == name);

	/// <summary>
	/// Looks only under the canvas that is active at the time of the call, so the same name can
	/// resolve to different buttons on different screens.
	/// </summary>
	static Button Button(string name) => Named<Button>(name, UIManager.instance.activeUICanvas);

	[Fact]
	public void ShrineOpensTheShopTierAndPotionBoughtAtThePricesBackCloses()
	{
		Abdu abdu = Play.Level();
		WalkAndInteract(-1f, 1f);
		Assert.Equal(("Shop", "Strength"), (Canvas, Selected));
		abdu.currentSouls = 100;
		Play.Press(KeyCode.Return);
		// From 100 souls the first strength tier leaves 90, so it costs 10, and the cost display
		// then shows 20 for the next tier.
		Assert.Equal((1, 90), (abdu.strengthTierLevel, abdu.currentSouls));
		Assert.Equal("20", Shown("Cost", Button("Strength")));
		Down(2);
		Assert.Equal("Vitality", Selected);
		// Once the selection has moved away, the first child of the Strength button must be
		// inactive.
		Assert.False(Button("Strength").transform.GetChild(0).gameObject.activeSelf);
		Play.Press(KeyCode.Return);
		Play.Press(KeyCode.Return);
		// Two presses buy two vitality tiers: souls fall from 90 to 60, so tiers 1 and 2 cost 30
		// together, and the potion cap becomes 5.
		Assert.Equal((2, 60, 5), (abdu.vitalityTierLevel, abdu.currentSouls, abdu.maxPotions));
		Down(2);
		Assert.Equal("15", Shown("Cost", Button("Potion")));
		Play.Press(KeyCode.Return);
		// A potion at 15 souls takes 60 down to 45 and potions up to 3, and the shop's Souls
		// display must show the same 45.
		Assert.Equal((3, 45), (abdu.currentPotions, abdu.currentSouls));
		Assert.Equal("45", Shown("Souls", UIManager.instance.activeUICanvas));
		Play.Press(KeyCode.Backspace);
		Play.Seconds(1f);
		Assert.Equal("HUD", Canvas);
		Assert.False(abdu.isInShop);
		// The bought tiers must be stored in PlayerPrefs after the shop closes.
		Assert.Equal((1, 2), (PlayerPrefs.GetInt("StrengthTier"), PlayerPrefs.GetInt("VitalityTier")));
		Play.NoErrors();
	}

	[Fact]
	public void GlyphShrineOpensTheGlyphsOneIsBoughtEquippedAndUnequipped()
	{
		Abdu abdu = Play.Level();
		Object.FindObjectsOfType<OfferingShrine>().First(s => s.poi == POI.Glyphs).Activate();
		WalkAndInteract(1f, 1f);
		Assert.Equal(("Glyphs", "LowHealthHighDmg"), (Canvas, Selected));
		Button b = Button("LowHealthHighDmg");
		Renderer icon = Named<Renderer>("Equipped", b);
		// The texture name carries the glyph's state: GreyHover while it is locked and selected,
		// Hover once it is unlocked.
		Assert.Equal("LowHealthHighDmgGreyHover", b.renderer.material.mainTexture.name);
		abdu.currentShards = 1;
		Play.Press(KeyCode.Return);
		// The first Return only unlocks, spending the single shard and setting GlyphUnlocked1, and
		// the Equipped icon stays off until the second Return.
		Assert.Equal((0, 1), (abdu.currentShards, PlayerPrefs.GetInt("GlyphUnlocked1")));
		Assert.Equal("LowHealthHighDmgHover", b.renderer.material.mainTexture.name);
		Assert.False(icon.enabled);
		Play.Press(KeyCode.Return);
		// Equipping leaves one entry, (0, 0), in activeSTRDEXGlyphs, even though Toggle elsewhere
		// takes the 1-based row and column.
		Assert.Equal(new Vector2(0, 0), GlyphManager.instance.activeSTRDEXGlyphs.Single());
		Assert.Equal(1, PlayerPrefs.GetInt("GlyphEquip1"));
		Assert.True(icon.enabled);
		Play.Press(KeyCode.Backspace);
		Play.Seconds(1f);
		Assert.Equal("HUD", Canvas);
		// After closing, the HUD slot must show the equipped glyph's texture.
		Assert.Equal("Attacker1", Named<SetEquippedGlyphTexture>("AttackerGlyph", UIManager.instance.activeUICanvas).renderer.material.mainTexture.name);
		// Without walking, E reopens the glyph screen, because the hero is still at the shrine.
		Play.Press(KeyCode.E);
		Play.Seconds(1f);
		Assert.Equal(("Glyphs", "LowHealthHighDmg"), (Canvas, Selected));
		Play.Press(KeyCode.Return);
		// Return on an unlocked and equipped glyph unequips it, which empties the list and sets
		// GlyphEquip1 back to 0.
		Assert.Empty(GlyphManager.instance.activeSTRDEXGlyphs);
		Assert.Equal(0, PlayerPrefs.GetInt("GlyphEquip1"));
		Assert.False(icon.enabled);
		Play.NoErrors();
	}

	[Fact]
	public void EachGlyphAppliesItsEffectWhileEquipped()
	{
		Abdu abdu = Play.Level();
		// Health is cut from 100 to 20 so changes to health can be seen, shards are set high
		// enough to pay every unlock, and one strength tier is bought from exactly 10 souls.
		abdu.myAgent.health.ReduceHealth(80, AttackTypes.Melee);
		abdu.currentShards = 20;
		abdu.currentSouls = 10;
		Object.FindObjectOfType<GameEconomyManager>().BuyStrength();
		// Speed is rounded to two decimals and boxed, so Assert.Equal on objects compares it
		// exactly.
		System.Func<object> speed = () => (float)System.Math.Round(abdu.currentProperties.movement.speed, 2);
		// Souls dropped for 4 by a dead enemy far from the hero.
		int drop() { int d = 0; SoulSpawner.OnSoulDrop h = n => d = n; SoulSpawner.instance.onSoulDrop += h; SoulSpawner.instance.SpawnSouls(4, new Vector3(0f, 0f, -90f)); SoulSpawner.instance.onSoulDrop -= h; return d; }
		// Each entry is a 1-based glyph position, a reader, and the values expected while the
		// glyph is on and off. Tuples compare element by element, so int and float types must
		// match. For example, (1, 1) moves melee damage from 12 to 14, and (2, 1) reads 22 both
		// times because health restored while it is on stays after it is off.
		var glyphs = new (int row, int col, System.Func<object> read, object on, object off)[] {
			(1, 1, () => (abdu.percentIncreaseInDamage, abdu.meleeDamage), (0.5f, 14f), (0f, 12f)),
			(1, 2, () => (abdu.percentIncreaseInMeleeDamage, abdu.percentIncreaseInRangeDamage), (0.2f, 0.2f), (0f, 0f)),
			(1, 3, () => (AgentStatsConversion.npcDamageIncrease, drop()), (0.25f, 6), (0f, 4)),
			(2, 1, () => abdu.myAgent.health.currentHealth, 22, 22),
			(2, 2, () => (abdu.myAgent.health.maxHealth, speed()), (130, (object)4.8f), (100, (object)6f)),
			(2, 3, speed, 9f, 6f),
			(3, 1, () => abdu.soulAttractionDistance, 8f, 4f),
			(3, 2, () => (GameEconomyManager.reviveCostFactor, drop()), (0f, 3), (1f, 4))
		};
		foreach (var g in glyphs) {
			Vector2 v = new Vector2(g.row, g.col);
			// Two Toggles unlock and then equip, matching the two Return presses on the glyph
			// screen.
			GlyphManager.instance.Toggle(v);
			GlyphManager.instance.Toggle(v);
			Play.Seconds(1.1f);
			Assert.Equal(g.on, g.read());
			// A third Toggle unequips and the same reader must return the off values, so each
			// glyph is checked alone.
			GlyphManager.instance.Toggle(v);
			Play.Seconds(1.1f);
			Assert.Equal(g.off, g.read());
		}
		Play.NoErrors();
	}

	[Fact]
	public void PurchasesAreRefusedWhenShortMaxedOrCapped()
	{
		Abdu abdu = Play.Level();
		GameEconomyManager shop = Object.FindObjectOfType<GameEconomyManager>();
		abdu.currentSouls = 9;
		shop.BuyStrength();
		// Nine souls are one short of the first strength tier, so nothing is bought and nothing is
		// taken.
		Assert.Equal((0, 9), (abdu.strengthTierLevel, abdu.currentSouls));
		abdu.currentSouls = 200;
		shop.BuyPotion();
		// The hero starts at 2 potions, which is the cap before any vitality tier, so this buy is
		// refused and souls stay at 200.
		Assert.Equal((2, 200), (abdu.currentPotions, abdu.currentSouls));
		for (int i = 0; i < 4; i++) shop.BuyVitality();
		// Only three vitality tiers sell: 200 minus 30 minus a third tier of 40 leaves 130, and
		// the fourth call is refused.
		Assert.Equal((3, 130), (abdu.vitalityTierLevel, abdu.currentSouls));
		for (int i = 0; i < 4; i++) shop.BuyPotion();
		// Of the four buys, three go through, taking potions from 2 to 5 at 15 souls each: 130
		// minus 45 is 85.
		Assert.Equal((5, 85), (abdu.currentPotions, abdu.currentSouls));
		abdu.currentShards = 1;
		GlyphManager.instance.Toggle(new Vector2(1, 2));
		// Position (1, 2) maps to rows[0].columns[1]; with one shard it must stay locked and
		// unpaid.
		Assert.Equal((1, false, 0), (abdu.currentShards, GlyphManager.instance.glyphSlots.rows[0].columns[1].isUnlocked, PlayerPrefs.GetInt("GlyphUnlocked2")));
		Play.NoErrors();
	}
}
