/*
 * Fight gathers the steps the wave tests repeat, and WaveTests checks enemies, waves, chambers,
 * soul and shard drops, and revives in a loaded level. Kill, ClearWave and WalkTo loop under fixed
 * caps of 40 rounds or 200 frames, so a condition that is never reached ends the loop and the
 * following asserts fail instead of the test hanging. ToFinalWave chains N presses and ClearWave
 * with one talk to Mermos after wave 1, the same order the story and win tests follow. State is
 * read through static managers such as LevelManager, WaveManager and GameStates.
 */
using System.Linq;
using UnityEngine;
using Xunit;

static class Fight
{
	public static void Kill(float within = 99f)
	{
		// ToArray lets the loop survive the list changing as agents die; 999 damage kills any
		// enemy these tests spawn, and within limits the kill to agents near the hero.
		foreach (Agent g in LevelManager.agents.ToArray())
			if (Vector3.Distance(g.transform.position, LevelManager.abdu.transform.position) < within) g.health.ReduceHealth(999, AttackTypes.Melee);
	}

	public static void ClearWave()
	{
		// Waits half a second and then kills everything, up to 40 times or 20 seconds, stopping
		// once the game is between waves; enemies that spawn later are caught by later rounds.
		for (int i = 0; i < 40 && !GameStates.isBetweenWaves; i++) { Play.Seconds(0.5f); Kill(); }
	}

	public static void WalkTo(Vector3 p)
	{
		// Steers one frame at a time along the x and z direction to p, until the hero is within
		// 0.3 units or 200 frames have passed.
		for (int i = 0; i < 200 && Vector3.Distance(p, LevelManager.abdu.transform.position) > 0.3f; i++) {
			Vector3 d = (p - LevelManager.abdu.transform.position).normalized;
			Engine.SetAxis("Horizontal", d.x);
			Engine.SetAxis("Vertical", d.z);
			Play.Frames(1);
		}
		// Zero-length holds set both axes to 0, so the hero stops.
		Play.Hold("Horizontal", 0f, 0f);
		Play.Hold("Vertical", 0f, 0f);
	}

	public static void Tap(string axis)
	{
		// Pushes the axis to 1 for one frame and then releases it.
		Engine.SetAxis(axis, 1f);
		Play.Frames(1);
		Play.Hold(axis, 0f, 0f);
	}

	public static void Die()
	{
		LevelManager.abdu.myAgent.health.ReduceHealth(999, AttackTypes.Melee);
		// After 3.5 seconds the revive tests expect the Death or Revive canvas to be up.
		Play.Seconds(3.5f);
	}

	public static void Talk()
	{
		WalkTo(Scenes.mermos.transform.position);
		Play.Press(KeyCode.E);
		// Six seconds covers the talk cutscene.
		Play.Seconds(6f);
	}

	public static void ToFinalWave()
	{
		// Starts and clears waves 1 to 3, talking after the first, then starts wave 4 without
		// clearing it.
		for (int w = 1; w < 4; w++) {
			Play.Press(KeyCode.N);
			ClearWave();
			if (w == 1) Talk();
		}
		Play.Press(KeyCode.N);
	}

	public static string Canvas() { return UIManager.instance.activeUICanvas.name; }
}

public class WaveTests
{
	[Fact]
	public void EveryEnemyTypeFightsTakesDamageAndDies()
	{
		Play.Level();
		EnemyReferences r = WaveManager.instance.enemyReferences;
		NPCController guardian = Object.FindObjectOfType<EventorInstantiate>().objectToInstantiate.GetComponent<NPCController>();
		// Each type gets a fresh level; the guardian prefab comes from the level's
		// EventorInstantiate rather than from the references.
		foreach (NPCController p in new NPCController[] { r.scarrab, r.skeleton, r.pharoahHead, r.mummy, r.onuris, guardian, r.aten, r.hathor, r.goldenScarrab }) {
			Abdu a = Play.Level();
			// Hathor is checked through a scarrab ally: after the ally takes 10 damage, its health
			// must end above 10.
			Agent ally = p is Hathor ? ((GameObject)Object.Instantiate(r.scarrab.gameObject, Vector3.forward, Quaternion.identity)).GetComponent<Agent>() : null;
			// Nearer than 5 the skeleton leaves its cover point.
			Agent e = ((GameObject)Object.Instantiate(p.gameObject, new Vector3(0f, 0f, p is RangedSkeleton ? 2.5f : 8f), Quaternion.identity)).GetComponent<Agent>();
			Play.Seconds(1.1f);
			if (ally) ally.health.ReduceHealth(10, AttackTypes.Melee);
			// A golden scarrab gets 15 seconds and must be gone by then without any damage from
			// the test.
			Play.Seconds(p is GoldenScarrab ? 15f : 6f);
			if (p is GoldenScarrab) {
				Assert.Empty(LevelManager.agents);
				continue;
			}
			// Every other type must have hurt the hero within six seconds, and the type's name
			// labels a failure.
			Assert.True(ally ? ally.health.currentHealth > 10 : a.myAgent.health.currentHealth < 100, p.name);
			// Aten takes no damage from the test and must already be out of the agents list one
			// frame later.
			if (!(p is Aten)) {
				e.health.ReduceHealth(1, AttackTypes.Melee);
				Play.Frames(1);
				// One point of damage must shrink the health bar below full width by the next
				// frame.
				Assert.True(e.GetComponentInChildren<AgentHealthUI>().transform.localScale.x < 1f);
				e.health.ReduceHealth(999, AttackTypes.Melee);
			}
			Play.Frames(1);
			Assert.DoesNotContain(e, LevelManager.agents);
			// Each soul the enemy dropped is either collected or still on the ground, so the two
			// counts add up to numberOfSouls.
			Assert.Equal(p.numberOfSouls, a.currentSouls + Object.FindObjectsOfType<Soul>().Length);
			Play.NoErrors();
		}
	}

	[Fact]
	public void FastBombsLandHurtOnurisUnderAWardAttacksAndStunsStopTheHead()
	{
		Play.Level();
		EnemyReferences r = WaveManager.instance.enemyReferences;
		((BombProjectile)Object.Instantiate(r.mummy.aAttack.projectile, new Vector3(0f, 1.5f, 9.2f), Quaternion.identity)).speed = 60f;
		// A mummy bomb sped up to 60 must still land within a second and leave a DOTToAbdu behind.
		Play.Seconds(1f);
		Assert.Null(Object.FindObjectOfType<BombProjectile>());
		Assert.NotNull(Object.FindObjectOfType<DOTToAbdu>());
		Abdu a = Play.Level();
		Agent o = ((GameObject)Object.Instantiate(r.onuris.gameObject, new Vector3(0f, 0f, 4f), Quaternion.identity)).GetComponent<Agent>();
		// Onuris under a Hathor ward switches to Healing after taking 30 damage and still hurts
		// the hero.
		Object.Instantiate(r.hathor.ward, Vector3.zero, Quaternion.identity);
		Play.Seconds(1.1f);
		o.health.ReduceHealth(30, AttackTypes.Melee);
		Play.Seconds(4f);
		Assert.Equal(EnemyBehaviour.Healing, o.GetComponent<Onuris>().enemyBehaviour);
		Assert.True(a.myAgent.health.currentHealth < 100);
		Play.Level();
		Agent h = ((GameObject)Object.Instantiate(r.pharoahHead.gameObject, new Vector3(0f, 0f, 14f), Quaternion.identity)).GetComponent<Agent>();
		Play.Seconds(1.5f);
		// A 2-second stun must hold the head in place for the second that follows the first frame.
		h.Stun(2f);
		Play.Frames(1);
		Vector3 at = h.transform.position;
		Play.Seconds(1f);
		Assert.Equal(at, h.transform.position);
		Play.NoErrors();
	}

	[Fact]
	public void SkeletonShootsFromItsCoverPoint()
	{
		Abdu a = Play.Level();
		RangedSkeleton s = ((GameObject)Object.Instantiate(WaveManager.instance.enemyReferences.skeleton.gameObject, new Vector3(-10f, 0f, -7f), Quaternion.identity)).GetComponent<RangedSkeleton>();
		Play.Seconds(12f);
		// Starting from (-10, 0, -7), the skeleton must be in TakeCover after 12 seconds and have
		// hit the hero from there.
		Assert.Equal(EnemyBehaviour.TakeCover, s.enemyBehaviour);
		Assert.True(a.myAgent.health.currentHealth < 100);
		// Too near, it leaves its cover and holds at most one point while it looks again.
		Fight.WalkTo(s.transform.position);
		Play.Seconds(1f);
		Assert.Equal(EnemyBehaviour.AttackAbdu, s.enemyBehaviour);
		Assert.True(Object.FindObjectsOfType<CoverPoint>().Count(c => c.isBusy) < 2);
	}

	[Fact]
	public void WavesRunFromSpawnPointsToTheWin()
	{
		Abdu a = Play.Level();
		InGameUIManager ui = InGameUIManager.instance;
		// The scarrabs array must read 2, 0, 1, 5; wave 1 then spawns 2 agents, each within 2.2
		// units of an accessible spawn point.
		Assert.Equal(new[] { 2, 0, 1, 5 }, Object.FindObjectOfType<CountEnemys>().scarrabs);
		Assert.True(ui.nextWaveMessage.gameObject.activeSelf);
		Play.Press(KeyCode.N);
		Play.Seconds(2.1f);
		Assert.False(ui.nextWaveMessage.gameObject.activeSelf);
		Assert.Equal(2, LevelManager.agents.Count);
		Assert.True(LevelManager.agents.All(g => WaveManager.instance.accessibleSpawnPoints.Any(p => Vector3.Distance(p.transform.position, g.transform.position) < 2.2f)));
		Fight.ClearWave();
		Fight.Talk();
		// Waves 2 to 4 each start with N; wave 4 is left running because it is won by collecting
		// souls.
		for (int w = 2; w <= 4; w++) {
			Assert.True(ui.nextWaveMessage.gameObject.activeSelf);
			Play.Press(KeyCode.N);
			Assert.Equal(w, WaveManager.currentWaveNumber);
			if (w < 4) Fight.ClearWave();
		}
		Assert.True(ui.collectSoulsObjective.gameObject.activeSelf);
		// For up to 30 seconds, only enemies within 3 units are killed until the hero wins with at
		// least soulsNeededToWin souls; the Win canvas follows 6 seconds later.
		for (int i = 0; i < 60 && !GameStates.isAbduWon; i++) { Play.Seconds(0.5f); Fight.Kill(3f); }
		Assert.True(a.currentSouls >= WaveManager.instance.soulsNeededToWin);
		Play.Seconds(6f);
		Assert.Equal("Win", Fight.Canvas());
		Play.NoErrors();
	}

	[Fact]
	public void ChamberHoldsTheHeroWhileAnyOfItsCollidersDoes()
	{
		Play.Level();
		ChamberZone throne = Object.FindObjectsOfType<ChamberZone>().First(c => c.chamberName == ChamberNames.Throne);
		// Adds a second collider to the Throne zone spanning z 6 to 16; the hero counts as inside
		// at z 14 and outside at 17.2.
		GameObject g = new GameObject("ChamberCollider");
		g.transform.parent = throne.transform;
		g.transform.position = new Vector3(0f, 0f, 11f);
		g.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 10f);
		g.AddComponent<ChamberCollider>();
		Fight.WalkTo(new Vector3(0f, 0f, 14f));
		Assert.True(throne.isAbduIn);
		Fight.WalkTo(new Vector3(0f, 0f, 17.2f));
		Assert.False(throne.isAbduIn);
	}

	[Fact]
	public void WaveEndsOnlyWithItsLastEnemy()
	{
		Play.Level();
		Play.Press(KeyCode.N);
		Play.Seconds(4f);
		Agent last = LevelManager.agents[0];
		// One agent is kept alive for 5 seconds to show the wave waits for it; after it dies, the
		// break starts between 2.9 and 3.1 seconds later.
		foreach (Agent g in LevelManager.agents.ToArray()) if (g != last) g.health.ReduceHealth(999, AttackTypes.Melee);
		Play.Seconds(5f);
		Assert.False(GameStates.isBetweenWaves);
		last.health.ReduceHealth(999, AttackTypes.Melee);
		Play.Seconds(2.9f);
		Assert.False(GameStates.isBetweenWaves);
		Play.Seconds(0.2f);
		Assert.True(GameStates.isBetweenWaves);
	}

	[Fact]
	public void DeadEnemiesDropSoulsAndRatingDropsAShard()
	{
		Abdu a = Play.Level();
		// The rating starts at 27; in wave 1, killing enemies within 2 units drops 6 souls and,
		// later, a shard.
		Assert.Equal(27f, WaveManager.instance.currentRating);
		Play.Press(KeyCode.N);
		Play.Seconds(6f);
		Assert.Null(Object.FindObjectOfType<Shard>());
		Fight.Kill(2f);
		Play.Frames(1);
		Assert.Equal(6, Object.FindObjectsOfType<Soul>().Length);
		// The souls reach the hero within 3 seconds without any walking, and the shard is
		// collected by walking onto it.
		Play.Seconds(3f);
		Assert.Equal(6, a.currentSouls);
		Assert.Empty(Object.FindObjectsOfType<Soul>());
		Fight.WalkTo(Object.FindObjectOfType<Shard>().transform.position);
		Assert.Equal(1, a.currentShards);
		Assert.Null(Object.FindObjectOfType<Shard>());
	}

	[Fact]
	public void DeathRevivesAtTheWaveStart()
	{
		Abdu a = Play.Level();
		a.currentSouls = 20;
		a.currentShards = 2;
		a.currentPotions = 1;
		Play.Press(KeyCode.N);
		// Values set before N form the wave-start state; the changes made after N, the damage and
		// the Q press must all be undone by reviving.
		a.currentSouls = 26;
		a.currentShards = 3;
		a.myAgent.health.ReduceHealth(50, AttackTypes.Melee);
		Play.Press(KeyCode.Q);
		for (int i = 0; i < 60 && !GameStates.isAbduDead; i++) Play.Seconds(0.5f);
		Play.Seconds(0.5f);
		// Half a second after death, the letterbox is wider than zero.
		Assert.True(CameraSystem.overlay.letterBoxWidth > 0f);
		Play.Seconds(3f);
		Assert.Equal("Revive", Fight.Canvas());
		Play.Press(KeyCode.Return);
		a = LevelManager.abdu;
		// Reviving restores full health and the wave-start souls, shards and potions, and returns
		// to wave 0, so N starts wave 1 again.
		Assert.Equal(new[] { 100, 20, 2, 1, 0 }, new[] { a.myAgent.health.currentHealth, a.currentSouls, a.currentShards, a.currentPotions, WaveManager.currentWaveNumber });
		Play.Press(KeyCode.N);
		Assert.Equal(1, WaveManager.currentWaveNumber);
		Play.NoErrors();
	}

	[Fact]
	public void ReviveIsPaidRefusedOrFreeOnTheFinalWave()
	{
		Play.Level().currentSouls = 20;
		GameManager.revives = 1;
		Play.Press(KeyCode.N);
		Fight.Die();
		Play.Press(KeyCode.Return);
		Play.Seconds(0.5f);
		// With one revive left, reviving from 20 souls costs 10; with none left, the Death canvas
		// shows instead.
		Assert.Equal(10, LevelManager.abdu.currentSouls);
		Play.Press(KeyCode.N);
		Fight.Die();
		Assert.Equal("Death", Fight.Canvas());
		Play.Level();
		GameManager.revives = 5;
		Fight.ToFinalWave();
		int souls = GameManager.soulsAtBegginingOfWave;
		Fight.Die();
		Assert.Equal("Revive", Fight.Canvas());
		Play.Press(KeyCode.Return);
		Play.Seconds(0.5f);
		// On the final wave the revive is free: souls return to the amount at the start of the
		// wave, and the wave number reads 3.
		Assert.Equal(souls, LevelManager.abdu.currentSouls);
		Assert.Equal(3, WaveManager.currentWaveNumber);
		// A FreeRevive glyph equipped before a restart no longer pays the revive.
		Play.Level().currentShards = 2;
		// The two Toggles unlock and equip glyph (3, 2) with the two shards, before RestartGame.
		GlyphManager.instance.Toggle(new Vector2(3, 2));
		GlyphManager.instance.Toggle(new Vector2(3, 2));
		InGameUIManager.instance.RestartGame();
		Play.Seconds(0.5f);
		GameManager.revives = 1;
		Play.Press(KeyCode.N);
		Fight.Die();
		Assert.Equal("Death", Fight.Canvas());
		Play.NoErrors();
	}
}
