/*
 * Drives the hero through the harness's input and time stepping and checks movement, strafing,
 * rolling, melee and ranged attacks, potions, health and stat upgrades against the state that
 * results. Each test starts its own level with Play.Level, sets keys or axes, then advances
 * simulated time before asserting, so the waits are sized to the game's own timings. Scarabs is
 * the shared setup for the two attack tests: it gives 30 souls, runs the given purchase twice,
 * starts wave 1 and locks on to a scarab. Hp returns the two agents' health sorted, so assertions
 * hold whichever scarab was the one hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests
{
	[Fact]
	public void MovesStrafesAndRollsWithCooldown()
	{
		Abdu a = Play.Level();
		Animation anim = a.animationController.animationComponent;
		AudioSource feet = a.animationController.GetComponent<AudioSource>();
		bool step = false;
		Engine.SetAxis("Horizontal", 1f);
		// Footstep audio is sampled on each of the 30 frames and ORed, since the clip may start
		// and stop between single frames.
		for (int i = 0; i < 30; i++) { Play.Frames(1); step |= feet.isPlaying; }
		Assert.True(a.transform.position.x > 3f && step && anim.IsPlaying("Run") && a.abduEvents.particleWalk.enableEmission);
		Assert.Equal(AbduStates.Moving, a.state);
		// A y angle of 90 means the hero faces +x, the direction of the Horizontal input;
		// precision 0 compares whole degrees.
		Assert.Equal(90f, a.transform.eulerAngles.y, 0);
		Engine.SetAxis("Strafe", 1f);
		Engine.SetAxis("Horizontal", 0f);
		Engine.SetAxis("Vertical", 1f);
		Play.Seconds(0.5f);
		Assert.Equal(AbduStates.Strafing, a.state);
		Assert.True(anim.IsPlaying("RightStrafe") && anim.IsPlaying("FrontStrafe") && a.transform.position.z > -1f);
		// Facing is still 90 while strafing, so strafe moves the hero along the Vertical input
		// without turning it.
		Assert.Equal(90f, a.transform.eulerAngles.y, 0);
		Engine.SetAxis("Strafe", 0f);
		Engine.SetAxis("Vertical", 0f);
		Play.Seconds(1f);
		// A second with no input stops both the footsteps and the walk particles.
		Assert.False(feet.isPlaying || a.abduEvents.particleWalk.enableEmission);
		float x = a.transform.position.x;
		Play.Press(KeyCode.Space);
		Play.Frames(1);
		// The roll begins within a single frame of Space.
		Assert.Equal(AbduTimedStates.Rolling, a.timedState);
		Assert.True(anim.IsPlaying("Roll") && feet.isPlaying);
		Play.Seconds(0.4f);
		// In 0.4 s the roll carries the hero 5 to 6.5 units along x, the way it faces.
		Assert.InRange(a.transform.position.x - x, 5f, 6.5f);
		Play.Press(KeyCode.Space);
		// Pressed about 0.4 s after the first roll, Space starts nothing; half a second later it
		// does, which places the roll cooldown between those two times.
		Assert.Equal(AbduTimedStates.None, a.timedState);
		Play.Seconds(0.5f);
		Play.Press(KeyCode.Space);
		Assert.Equal(AbduTimedStates.Rolling, a.timedState);
		// Straight up the screen is a direction too; a hero lifted onto an enemy lands on the floor again.
		Play.Hold("Vertical", -1f, 0.5f);
		Play.Hold("Vertical", 1f, 0.5f);
		// Holding down and then up for half a second each leaves the hero facing +z to two
		// decimals.
		Assert.Equal(1f, a.transform.forward.z, 2);
		a.transform.position += Vector3.up * 0.85f;
		Play.Frames(2);
		// Two frames after being lifted 0.85 units the hero is back at a height of exactly 0.
		Assert.Equal(0f, a.transform.position.y);
		// Strafe locks on to the enemy in clear line in front, not to a nearer one behind.
		GameObject scarab = WaveManager.instance.enemyReferences.scarrab.gameObject;
		// This scarab lies about 8.54 units away (square root of 9 + 64), ahead in the +z the hero
		// faces; the one placed next lies only 4 units away but behind.
		Agent front = ((GameObject)Object.Instantiate(scarab, a.transform.position + new Vector3(3f, 0f, 8f), Quaternion.identity)).GetComponent<Agent>();
		Object.Instantiate(scarab, a.transform.position + new Vector3(0f, 0f, -4f), Quaternion.identity);
		Play.Seconds(1.1f);
		Assert.False(a.IsObstacleToTarget(front.transform.position));
		Fight.Tap("Strafe");
		// A dot product of 1 to two decimals means the hero now faces the front scarab directly.
		Assert.Equal(1f, Vector3.Dot(a.transform.forward, (front.transform.position - a.transform.position).normalized), 2);
		Play.NoErrors();
	}

	// Wave 1's two scarabs, after two tiers bought, a turn down to them and a strafe tap that locks on to one.
	static Agent[] Scarabs(System.Action<GameEconomyManager> buy, float wait)
	{
		// Souls are set before the two purchases, each call of buy buying one tier.
		Play.Level().currentSouls = 30;
		GameEconomyManager shop = Object.FindObjectOfType<GameEconomyManager>();
		buy(shop);
		buy(shop);
		Play.Press(KeyCode.N);
		Play.Seconds(wait);
		// A 0.05 s hold turns the hero down toward the scarabs without carrying it far before the
		// strafe tap locks on.
		Play.Hold("Vertical", -1f, 0.05f);
		Fight.Tap("Strafe");
		// The first two agents are taken as wave 1's two scarabs; callers rely on that order only
		// through the sorted Hp.
		return LevelManager.agents.Take(2).ToArray();
	}

	/// <summary>
	/// Sorted ascending, so an expectation such as {5, 20} holds whichever scarab took the hit.
	/// </summary>
	static int[] Hp(Agent[] s) { return s.Select(g => g.health.currentHealth).OrderBy(h => h).ToArray(); }

	/// <summary>
	/// Keeps the key down across s seconds of play and then releases it, giving charged attacks
	/// their wind-up.
	/// </summary>
	static void Hold(KeyCode k, float s)
	{
		Engine.SetKey(k, true);
		Play.Seconds(s);
		Engine.SetKey(k, false);
	}

	[Fact]
	public void MeleeHitsInItsConeWithCooldownAndTheSlamNeedsStrength()
	{
		Agent[] s = Scarabs(e => e.BuyStrength(), 5f);
		Play.Press(KeyCode.J);
		Play.Seconds(0.4f);
		// One swing drops the scarab in the cone from 20 to 5 and leaves the other at 20.
		Assert.Equal(new[] { 5, 20 }, Hp(s));
		Play.Press(KeyCode.J);
		Play.Seconds(0.3f);
		// A second swing 0.4 s after the first changes nothing, as the melee cooldown has not run
		// out.
		Assert.Equal(new[] { 5, 20 }, Hp(s));
		Engine.SetKey(KeyCode.J, true);
		Play.Seconds(0.65f);
		ChargingRangeEffect c = LevelManager.abdu.GetComponentInChildren<ChargingRangeEffect>();
		// After 0.65 s of holding J only the first charge phase is shown.
		Assert.Equal((true, false), (c.phaseOne.gameObject.activeSelf, c.phaseTwo.gameObject.activeSelf));
		Hold(KeyCode.J, 0.45f);
		// Another 0.45 s, 1.1 s in all, reaches phase three and turns phase one's texture to Mud.
		Assert.Equal((true, "Mud"), (c.PhaseThree.gameObject.activeSelf, c.phaseOneMud.renderer.material.mainTexture.name));
		Play.Seconds(0.5f);
		// Half a second after J is released the slam has removed both scarabs from
		// LevelManager.agents.
		Assert.Empty(LevelManager.agents.Intersect(s));
	}

	[Fact]
	public void ArrowsHitFromAfarAndTheChargedShotNeedsDexterity()
	{
		// Dexterity is bought twice this time, and the wait before turning to the scarabs is 3.2
		// s.
		Agent[] s = Scarabs(e => e.BuyDexterity(), 3.2f);
		Play.Press(KeyCode.K);
		Play.Seconds(0.6f);
		// One arrow takes the locked scarab from 20 to 8 and leaves the other untouched.
		Assert.Equal(new[] { 8, 20 }, Hp(s));
		Engine.SetKey(KeyCode.K, true);
		Play.Seconds(0.6f);
		Play.Hold("Vertical", -1f, 0.05f);
		Fight.Tap("Strafe");
		// The aim is renewed with a turn and a strafe tap while K is still down, then the shot
		// charges 0.5 s more, 1.1 s in all, before release.
		Hold(KeyCode.K, 0.5f);
		Play.Seconds(0.6f);
		Assert.Empty(LevelManager.agents.Intersect(s));
		// An arrow that a front shield blocks ends once; shots keep their configured wind-up.
		Abdu a = Play.Level();
		a.basicRangeAttack.instantiateIn = 0.3f;
		// The shielded enemy stands 6 units ahead and is turned to face the hero, so its front
		// takes the arrow.
		Object.Instantiate(WaveManager.instance.enemyReferences.onuris.gameObject, a.transform.position + a.transform.forward * 6f, Quaternion.LookRotation(-a.transform.forward));
		Play.Seconds(1.1f);
		Play.Press(KeyCode.K);
		Play.Seconds(0.5f);
		// Exactly one ArrowImpact schedule exists, so the blocked arrow ended only once.
		Assert.Single(Object.FindObjectsOfType<EventorSchedule>(), e => e.name.StartsWith("ArrowImpact"));
		Play.Press(KeyCode.K);
		Play.Seconds(0.5f);
		// Firing again leaves the configured 0.3 s wind-up unchanged.
		Assert.Equal(0.3f, a.basicRangeAttack.instantiateIn);
	}

	[Fact]
	public void PotionHealsHalfOnlyWhenHurtAndWhileLeft()
	{
		Abdu a = Play.Level();
		Health h = a.myAgent.health;
		Play.Press(KeyCode.Q);
		// At full health Q uses no potion, so 2 remain.
		Assert.Equal(2, a.currentPotions);
		h.ReduceHealth(70, AttackTypes.Melee);
		Play.Press(KeyCode.Q);
		// At 30 of 100 a potion heals half of max health, 50, to 80, leaving 1 potion.
		Assert.Equal(new[] { 80, 1 }, new[] { h.currentHealth, a.currentPotions });
		Play.Press(KeyCode.Q);
		// 80 + 50 is capped at max health 100, and the last potion is used.
		Assert.Equal(new[] { 100, 0 }, new[] { h.currentHealth, a.currentPotions });
		h.ReduceHealth(50, AttackTypes.Melee);
		Play.Press(KeyCode.Q);
		// With no potions left Q heals nothing.
		Assert.Equal(50, h.currentHealth);
	}

	[Fact]
	public void HealthTakesDamageDodgesAndDiesOnce()
	{
		Abdu a = Play.Level();
		Health h = a.myAgent.health;
		int deaths = 0;
		h.onHealthZero += () => deaths++;
		h.ReduceHealth(30, AttackTypes.Melee);
		a.myAgent.isInvincible = true;
		h.ReduceHealth(30, AttackTypes.Melee);
		a.myAgent.isInvincible = false;
		a.myAgent.dodgeChance = 100;
		h.ReduceHealth(30, AttackTypes.Melee);
		// Only the first hit lands: the invincible hit and the one at 100% dodge do nothing, so
		// 100 - 30 = 70.
		Assert.Equal(70, h.currentHealth);
		a.myAgent.dodgeChance = 50;
		for (int i = 0; i < 20; i++) h.ReduceHealth(1, AttackTypes.Melee);
		// At 50% dodge, 20 one-point hits land between 1 and 19 times for 51 to 69; all or none
		// landing has about 2 chances in a million.
		Assert.InRange(h.currentHealth, 51, 69);
		a.myAgent.dodgeChance = 0;
		h.ReduceHealth(999, AttackTypes.Melee);
		h.ReduceHealth(5, AttackTypes.Melee);
		// 999 damage clamps health at 0, and the 5 after death does not raise onHealthZero again,
		// so it fired once.
		Assert.Equal(new[] { 0, 1 }, new[] { h.currentHealth, deaths });
	}

	[Fact]
	public void StatsConvertAsTheHeroUsesThem()
	{
		Abdu a = Play.Level();
		Health h = a.myAgent.health;
		h.ReduceHealth(50, AttackTypes.Melee);
		a.UpgradeStrength(5, 0, false);
		a.UpgradeDexterity(3, 0, false);
		a.UpgradeAgility(50, 0, false);
		a.UpgradeVitality(2, 0, false);
		// 5 strength gives melee 15 and 3 dexterity gives range 13, one damage per point over 10
		// each.
		Assert.Equal(new[] { 15f, 13f }, new[] { a.meleeDamage, a.rangeDamage });
		Assert.Equal(9f, a.currentProperties.movement.speed, 3);
		// 2 vitality raises max health to 120 and refills current health from 50 to the same 120.
		Assert.Equal(new[] { 120, 120 }, new[] { h.maxHealth, h.currentHealth });
		a.percentIncreaseInHealth = 0.3f;
		a.UpdateStats();
		// UpdateStats applies the 0.3 health increase to max health only; current health stays at
		// 120.
		Assert.Equal(new[] { 160, 120 }, new[] { h.maxHealth, h.currentHealth });
	}
}
