/*
 * Builds the level's UI half after the world half: cameras, canvases, shop and glyph menus,
 * shrines and prompts, then the InGameUIManager that ties them together. Local helpers build digit
 * counters, info panels, hover wiring, prompts and cutscenes so each canvas repeats the same
 * patterns. It also reaches back into the world half, finding the GameManager and the artifact's
 * PointOfInterest and adding messages to their schedules. The glyph shrine is thereby activated by
 * Mermos' talk, and the return-the-artifact prompt is shown by the artifact's cutscene.
 */
using System.Linq;
using UnityEngine;

// Scene 3, UI half: cameras, InGameUIManager with its canvases and prompts, the HUD, Mermos' health bar,
// the offering shrines (shop, glyphs, and in the Armory an objective that becomes a shop), GameEconomyManager,
// GlyphManager with the eight glyph prefabs, LoggerManager, UIAudioManager. Mermos' talk also activates the
// glyph shrine and the artifact's cutscene shows the return-the-artifact prompt.
public static partial class Scenes
{
	static void BuildLevelUI()
	{
		// Pitched down 55° from y 20, the view meets the ground 20 / tan 55° ≈ 14 units ahead, so
		// it centres on the origin at Throne's centre.
		GameObject cam = MainCamera(new Vector3(0f, 20f, -14f));
		cam.transform.rotation = Quaternion.Euler(55f, 0f, 0f);
		Add<CameraShaderRender>(cam, c => {
			c.mainCamera = cam.GetComponent<Camera>();
			// The outline camera is a disabled child that CameraShaderRender drives, with a shader
			// made here by name.
			c.replaceCamera = Add<Camera>(Obj("OutlineCamera", cam.transform), r => r.enabled = false);
			c.replaceShader = new Shader { name = "Outline" };
		});
		Transform uiCam = Obj("UICamera", new Vector3(0f, -100f, 0f)).transform;
		// Placed far below the level at y -100, with depth 1 so it draws after cameras of lower
		// depth.
		Camera uiCamera = Add<Camera>(uiCam.gameObject, c => c.depth = 1f);

		GameObject ui = Obj("InGameUI");
		// Depends on BuildLevelWorld having created the GameManager; it throws if none exists.
		GameObject gm = Object.FindObjectOfType<GameManager>().gameObject;
		GlyphManager glyphs = Add<GlyphManager>(Obj("GlyphManager"));
		GameObject economy = Obj("GameEconomyManager");
		// A new array per call, so the four stats never share tier objects. Each stat costs 10, 20
		// and 40 (70 in all), and the second tier also unlocks an ability.
		TierUpgrade[] Tiers() => new[] {
			new TierUpgrade { statIncrease = 2, cost = 10 },
			new TierUpgrade { statIncrease = 3, cost = 20, unlockAbility = true },
			new TierUpgrade { statIncrease = 4, cost = 40 }
		};
		Add<GameEconomyManager>(economy, e => {
			e.reviveCost = 10;
			e.potionCost = 15;
			e.strengthUpgrade = Tiers(); e.agilityUpgrade = Tiers(); e.vitalityUpgrade = Tiers(); e.dexterityUpgrade = Tiers();
		});
		Add<LoggerManager>(Obj("LoggerManager"));
		Add<UIAudioManager>(ui);
		// Eleven textures: indexes 0 to 9 are the digits and index 10 is the blank.
		Texture[] nums = Enumerable.Range(0, 11).Select(i => Tex(i < 10 ? "Digit" + i : "DigitBlank")).ToArray();

		// digits[0] is the ones place, on the right.
		Digits Num(string name, Transform parent, Vector3 pos, int places) {
			GameObject g = Obj(name, pos, parent);
			// Places step 0.5 to the left, so four places sit at x 0, -0.5, -1 and -1.5.
			Transform[] d = Enumerable.Range(0, places).Select(i => Sprite("Digit", new Vector3(-0.5f * i, 0f, 0f), g.transform).transform).ToArray();
			return Add<Digits>(g, n => { n.digits = d; n.textures = nums; });
		}
		// The info panel is the button's first child; pressing shows it again with the new cost.
		UIDescription Desc(Button b, System.Action<About> about) {
			GameObject panel = Sprite(b.name + "Info", new Vector3(6f, 0f, 0f), b.transform);
			panel.SetActive(false);
			// Show is appended after the button's existing press targets, so the shop's Buy
			// message still goes first and the panel then refreshes.
			b.buttonPresstargets = b.buttonPresstargets.Append(b.gameObject).ToArray();
			b.buttonPressmessages = b.buttonPressmessages.Append("Show").ToArray();
			return Add<UIDescription>(b.gameObject, d => {
				about(d.about);
				d.description = panel;
				d.icon = Sprite(b.name + "Icon", new Vector3(-1f, 0f, 0f), panel.transform);
				// Each button expects four tier textures named after it, for example StrengthTier0
				// to StrengthTier3, and four matching tier icons.
				d.descriptionTexturesForStats.textures = Enumerable.Range(0, 4).Select(i => Tex(b.name + "Tier" + i)).ToArray();
				d.iconTextures.textures = Enumerable.Range(0, 4).Select(i => Tex(b.name + "TierIcon" + i)).ToArray();
				d.cost = Num("Cost", panel.transform, new Vector3(1f, -1f, 0f), 3);
			});
		}
		// Hovering a button shows its own panel and hides the others of the canvas.
		void HoverShows(UIDescription[] ds) {
			foreach (UIDescription d in ds) {
				Button b = d.GetComponent<Button>();
				// With three buttons A, B and C, hovering A sends Show to A and Hide to B and C.
				b.hoverTargets = ds.Select(x => x.gameObject).ToArray();
				b.hoverMessages = ds.Select(x => x == d ? "Show" : "Hide").ToArray();
			}
		}
		// The shop and glyph canvases each get their own souls, potions and shards counters.
		void StoreDigits(UICanvas c) {
			Add<HackToDisplayDigits>(c.gameObject, h => {
				h.soulsStoreNumber = Num("Souls", c.transform, new Vector3(-4f, 3f, 0f), 4);
				h.potionStoreNumber = Num("Potions", c.transform, new Vector3(-2f, 3f, 0f), 2);
				h.shardStoreNumber = Num("Shards", c.transform, new Vector3(0f, 3f, 0f), 3);
			});
		}
		// active sets whether the object starts on, and shown whether its sprite is drawn, so a
		// prompt can be active yet invisible.
		Transform Prompt(string name, bool active, bool shown = true) {
			GameObject g = Sprite(name, new Vector3(0f, 3f, 10f), uiCam);
			g.renderer.enabled = shown;
			g.SetActive(active);
			return g.transform;
		}
		// Letterbox in; after length seconds letterbox out and the messages.
		EventorSchedule Cutscene(string name, Transform parent, float length, params (GameObject, string)[] messages) {
			EventorSchedule s = Schedule(name, false, parent);
			LetterBox(s, 0f, 0.12f, 0.5f);
			LetterBox(s, length, 0f, 0.5f);
			Message(s, length, messages);
			return s;
		}

		// Starts as the initial active canvas through InGameUIManager below.
		UICanvas hud = Canvas("HUD", uiCam, false);
		Add<HUDManager>(hud.gameObject, h => {
			h.soulsNumber = Num("Souls", hud.transform, new Vector3(6f, 4f, 0f), 4);
			h.potionNumber = Num("Potions", hud.transform, new Vector3(6f, 3f, 0f), 2);
			h.shardNumber = Num("Shards", hud.transform, new Vector3(6f, 2f, 0f), 3);
			h.waveNumber = Num("Wave", hud.transform, new Vector3(0f, 4f, 0f), 2);
		});
		Add<AbduHealthUI>(Sprite("HealthBar", new Vector3(-6f, 4f, 0f), hud.transform), a => {
			a.currentHealthDigits = Num("Health", hud.transform, new Vector3(-5f, 3f, 0f), 4);
			a.maxHealthDigits = Num("MaxHealth", hud.transform, new Vector3(-3f, 3f, 0f), 4);
		});
		string[] groups = { "Attacker", "Survivor", "Collector" };
		for (int i = 0; i < 3; i++) {
			string g = groups[i];
			// Three HUD slots, one per glyph row, each showing blank or the group's glyph 1 to 3.
			Add<SetEquippedGlyphTexture>(Sprite(g + "Glyph", new Vector3(-6f + i, -4f, 0f), hud.transform), s => {
				s.isAttacker = g == "Attacker"; s.isSurvivor = g == "Survivor"; s.isCollecter = g == "Collector";
				s.blank = Tex("GlyphBlank"); s.glyph1 = Tex(g + "1"); s.glyph2 = Tex(g + "2"); s.glyph3 = Tex(g + "3");
			});
		}

		UICanvas pause = Canvas("Pause", uiCam, true);
		MenuButton("Resume", pause.transform, 1, 1, (ui, "ResumeGame"));
		MenuButton("Restart", pause.transform, 2, 1, (ui, "RestartGame"));
		MenuButton("Quit", pause.transform, 3, 1, (ui, "QuitToMainMenu"));
		UICanvas death = Canvas("Death", uiCam, false);
		MenuButton("Restart", death.transform, 1, 1, (ui, "RestartGame"));
		MenuButton("Quit", death.transform, 2, 1, (ui, "QuitToMainMenu"));
		UICanvas revive = Canvas("Revive", uiCam, false);
		// Unlike the other menu buttons, Revive sends its message to the GameManager object.
		MenuButton("Revive", revive.transform, 1, 1, (gm, "Revive"));
		MenuButton("Quit", revive.transform, 2, 1, (ui, "QuitToMainMenu"));
		UICanvas win = Canvas("Win", uiCam, false);
		MenuButton("Continue", win.transform, 1, 1, (ui, "LoadWinScene"));

		UICanvas shop = Canvas("Shop", uiCam, true);
		StoreDigits(shop);
		Stats[] stats = { Stats.Strength, Stats.Agility, Stats.Vitality, Stats.Dexterity };
		// Four stat buttons on rows 1 to 4 send BuyStrength, BuyAgility, BuyVitality and
		// BuyDexterity, and Potion on row 5 sends BuyPotion; all five share one hover group.
		HoverShows(stats.Select((s, i) => Desc(MenuButton(s.ToString(), shop.transform, i + 1, 1, (economy, "Buy" + s)), a => { a.isAboutCharacterStats = true; a.whichStat = s; }))
			.Append(Desc(MenuButton("Potion", shop.transform, 5, 1, (economy, "BuyPotion")), a => a.isAboutPotion = true)).ToArray());

		// Glyph rows: 1 attacker (STR/DEX), 2 survivor (VIT/AGI), 3 collector.
		UICanvas glyphCanvas = Canvas("Glyphs", uiCam, true);
		Add<GlyphUI>(glyphCanvas.gameObject);
		StoreDigits(glyphCanvas);
		System.Collections.Generic.List<UIDescription> glyphInfo = new System.Collections.Generic.List<UIDescription>();
		GlyphSlot Slot<G>(int row, int col, System.Action<G> set) where G : GlyphBase {
			GameObject p = Obj(typeof(G).Name);
			G glyph = Add<G>(p, g => {
				// glyphCount runs 1 to 8 across the grid; slot (2, 1) gives 2 × 3 + 1 + 1 = 8.
				g.glyphCount = row * 3 + col + 1;
				g.glyphIndex = new Vector2(row, col);
				// Row 0 doubles the bought strength and dexterity, row 1 vitality and agility, row 2 no stat.
				int str = row == 0 ? 1 : 0, vit = row == 1 ? 1 : 0;
				g.modifyStatsMultiply = new ModifyStatsMultiply { agilityEffect = vit, dexterityEffect = str, strengthEffect = str, vitalityEffect = vit };
				set(g);
			});
			Prefab(p);
			// The button name drops the first five letters of the type name, so GlyphMeleeRanged
			// becomes MeleeRanged.
			Button b = MenuButton(typeof(G).Name.Substring(5), glyphCanvas.transform, row + 1, col + 1, (ui, "ToggleGlyph"));
			glyphInfo.Add(Desc(b, a => { a.isAboutGlyph = true; a.glyphIndex = new Vector2(row, col); }));
			return new GlyphSlot {
				button = Add<SwitchGlyphButtonTextures>(b.gameObject, s => { s.defaultColor = b.defaultTexture; s.hoverColor = b.hoverTexture; s.defaultGrey = Tex(b.name + "Grey"); s.hoverGrey = Tex(b.name + "GreyHover"); }),
				equipIcon = Sprite("Equipped", new Vector3(0.5f, 0.5f, 0f), b.transform).transform,
				glyph = glyph,
				cost = col + 1
			};
		}
		GlyphRow Row(params GlyphSlot[] slots) => new GlyphRow { columns = slots };
		// Two full rows and a third with two slots make the eight glyphs.
		glyphs.glyphSlots = new GlyphSlots { rows = new[] {
			Row(Slot<GlyphLowHealthHighDmg>(0, 0, g => { g.healthPercentage = 30f; g.damagePercentIncrease = 50f; }),
				Slot<GlyphMeleeRanged>(0, 1, g => { g.increaseInMeleeDamagePercentage = 20f; g.increaseInRangedDamagePercentage = 20f; }),
				Slot<GlyphMoreReward>(0, 2, g => { g.npcDamageIncreasePercentage = 25f; g.soulRewardIncreasePercentage = 50f; })),
			Row(Slot<GlyphHealthRegen>(1, 0, g => g.healthRegenPerSec = 2),
				Slot<GlyphIncreaseHealthForSpeed>(1, 1, g => { g.healthIncreasePercentage = 30f; g.agilityIncreasePercentage = -20f; }),
				Slot<GlyphIncreaseSpeedOnLowHealth>(1, 2, g => { g.healthPercentageTrigger = 30f; g.increaseAgilityPercentage = 50f; })),
			Row(Slot<GlyphIncreaseSoulAttraction>(2, 0, g => g.increaseSoulAttractionFactor = 2f),
				Slot<GlyphFreeRevive>(2, 1, g => { g.reviveCostFactor = 0f; g.soulRewardIncreasePercentage = -25f; }))
		} };
		// All eight glyph buttons form one hover group, so hovering one hides the other seven
		// panels.
		HoverShows(glyphInfo.ToArray());

		UICanvas mermosHP = Canvas("MermosHP", uiCam, false);
		// mermos was set by BuildLevelWorld; without it these assignments would throw.
		mermos.mermosHP = mermosHP;
		mermos.hpBar = Sprite("MermosBar", new Vector3(0f, 4f, 0f), mermosHP.transform).transform;
		mermos.currentHealth = Num("MermosHealth", mermosHP.transform, new Vector3(-1f, 3f, 0f), 3);
		mermos.maxHealth = Num("MermosMaxHealth", mermosHP.transform, new Vector3(1f, 3f, 0f), 3);

		Transform nextWave = Prompt("NextWaveMessage", false);
		Add<TintAnimator>(nextWave.gameObject, t => { t.playOnAwake = true; t.isPingPong = true; t.endAlpha = 0.4f; });
		Add<LowHealthMsg>(Sprite("LowHealthMessage", new Vector3(0f, 0f, 10f), uiCam), l => {
			// Shows for 3 s when health is below 25%, at most once every 10 s, and starts with its
			// sprite hidden.
			l.coolDown = 10f; l.timeVisible = 3f; l.healthPercentage = 25f; l.yOffset = 0.15f; l.uiCamera = uiCamera;
			l.renderer.enabled = false;
		});
		Add<PopUp>(Sprite("PopUp", new Vector3(0f, 0f, 10f), uiCam)).gameObject.SetActive(false);

		// The shrine fire shows while a shrine is open between waves.
		EventorSchedule fire = Schedule("ShrineFire", true);
		// Brings the light to 2 over 1 s and plays the fire sound.
		Add<LightScaler>(fire.gameObject, l => { l.targetValue = 2f; l.time = 1f; });
		SoundJob(fire, 0f, "ShrineFire", fire.transform, 2f);
		Prefab(fire.gameObject);
		// Every shrine shares the fire prefab, and its pulsing radius ring starts off.
		OfferingShrine Shrine(string name, Vector3 pos, POI poi, bool active) {
			GameObject g = Obj(name, pos);
			GameObject ring = Sprite("ActiveRadius", Vector3.zero, g.transform);
			Add<TintAnimator>(ring, t => { t.playOnAwake = true; t.isPingPong = true; t.endAlpha = 0.3f; });
			ring.SetActive(false);
			return Add<OfferingShrine>(g, s => {
				s.radius = 3f; s.poi = poi; s._isActive = active; s.eventEffect = fire; s.activeRadius = ring;
				s.spawnEffect = Obj("EffectPoint", Vector3.up, g.transform).transform;
			});
		}
		Shrine("ShopShrine", new Vector3(-5f, 0f, 5f), POI.Shop, true);
		OfferingShrine glyphShrine = Shrine("GlyphShrine", new Vector3(5f, 0f, 5f), POI.Glyphs, false);
		// Added at 4 s, the same time MermosTalk returns control, so the glyph shrine opens after
		// the first talk.
		Message(gm.GetComponent<GameManager>().storyCutscenes[0], 4f, (glyphShrine.gameObject, "Activate"));
		// Added to the OpenArmory schedule at 3 s, next to its other messages.
		Message(Object.FindObjectOfType<PointOfInterest>().interactionEvent, 3f, (ui, "ShowReturnTheArtifactMessage"));
		// Sits in the Armory at z 30 as an objective and starts inactive. Its ReturnArtifact
		// cutscene activates it and hides the prompt after 3 s.
		OfferingShrine armory = Shrine("ArmoryShrine", new Vector3(6f, 0f, 30f), POI.Objective, false);
		armory.objectiveItem.isArmory = true;
		armory.item = Sprite("Artifact", new Vector3(0f, 1.5f, 0f), armory.transform);
		Add<Rotater>(armory.item, r => { r.axis = Vector3.up; r.speed = 45f; });
		armory.interactionEvent = Cutscene("ReturnArtifact", armory.transform, 3f, (armory.gameObject, "Activate"), (gm, "ShowHudAndEnableControls"), (ui, "HideReturnTheArtifactMessage"));

		// Built last so every canvas, prompt and cutscene it references already exists.
		Add<InGameUIManager>(ui, m => {
			m.uiControls = Controls(ui);
			m.initialActiveCanvas = hud;
			m.mainPauseCanvas = pause; m.deathCanvas = death; m.reviveCanvas = revive; m.winCanvas = win; m.shopCanvas = shop; m.glyphCanvas = glyphCanvas;
			m.uiCamera = uiCamera;
			m.nextWaveMessage = nextWave;
			// Both story prompts start active but with their sprites hidden.
			m.talkToMermosMessage = Prompt("TalkToMermosMessage", true, false);
			m.returnTheArtifactMessage = Prompt("ReturnTheArtifactMessage", true, false);
			m.shopMessage = Prompt("InteractMessage", false);
			m.collectSoulsObjective = Prompt("CollectSoulsObjective", false);
			m.reviveCostNumber = Num("ReviveCost", revive.transform, new Vector3(0f, 1f, 0f), 4);
			m.reviveCutScene = Cutscene("ReviveCutscene", ui.transform, 2f, (ui, "ShowReviveCanvas"));
			m.deathCutScene = Cutscene("DeathCutscene", ui.transform, 2f, (ui, "ShowDeathCanvas"));
			m.winCutScene = Cutscene("WinCutscene", ui.transform, 2f, (ui, "ShowWinCanvas"));
			m.interactionSound = Sound("Interaction");
		});
	}
}
