/*
 * Builds the playable level at scene setup. BuildLevel runs the world half before the UI half
 * because BuildLevelUI looks up the GameManager and the artifact's PointOfInterest, and writes
 * into the static mermos, all of which BuildLevelWorld creates. Small local and static helpers
 * turn a few numbers into configured components, usually through the lambda passed to Add.
 * BuildAbdu, BuildShard and BuildNpcs return prefabs that WaveManager, AbduSpawnPoint and the
 * cutscenes hold as references. Cutscenes are EventorSchedules whose letterbox, sound and message
 * jobs run at set times, ending by sending messages such as ShowHudAndEnableControls.
 */
using System.Linq;
using UnityEngine;

// Scene 3, world half (built before BuildLevelUI): LevelManager, GameManager with the Mermos story, WaveManager
// with four waves (the last is the final wave won by souls), two chambers (Throne open; Armory opened by the
// artifact's cutscene, which also releases the ShortMummy that no wave can spawn) with a door and a floor, spawn and cover
// points, the hero's spawn point and prefab, the NPC prefabs (LevelNpcs.cs), SoulSpawner, shards, Mermos, a trap,
// MusicManager.
// Left for the UI half: Scenes.mermos (set its mermosHP canvas, currentHealth/maxHealth Digits and hpBar);
// the GameManager is found with FindObjectOfType.
// Hero bindings (AbduControls), keyboard / joystick: axes Horizontal and Vertical move; axis Strafe (non-zero)
// strafes; J / JoystickButton2 melee (hold: charged slam); K / JoystickButton3 crossbow (hold: charged shot);
// Space / JoystickButton0 roll; E / JoystickButton5 interact;
// Q / JoystickButton4 potion; N / JoystickButton6 next wave.
public static partial class Scenes
{
	/// <summary>
	/// Assigned in BuildLevelWorld and stays null until then; BuildLevelUI later sets its health
	/// canvas, bar and digits, so it must not run first.
	/// </summary>
	public static Mermos mermos;

	static void BuildLevel()
	{
		// The order matters: BuildLevelUI calls FindObjectOfType for objects made here and adds
		// messages to schedules made here.
		BuildLevelWorld();
		BuildLevelUI();
	}

	static void BuildLevelWorld()
	{
		Add<LevelManager>(Obj("LevelManager"));
		// Each chamber box is 24 deep, so Throne spans z -12..12 and Armory z 18..42. The floor
		// below, centred at z 15 and 54 long, covers exactly -12..42, including the corridor
		// between them.
		ChamberZone throne = Chamber(ChamberNames.Throne, Vector3.zero, true);
		// Armory starts inaccessible; the OpenArmory cutscene sends it Access and SaveChamberData
		// to open it.
		ChamberZone armory = Chamber(ChamberNames.Armory, new Vector3(0f, 0f, 30f), false);
		// The floor under both chambers and the corridor: a solid box whose top is the plane y = 0 (the hero's ground ray).
		Add<BoxCollider>(Obj("Floor", new Vector3(0f, -0.5f, 15f)), b => b.size = new Vector3(30f, 1f, 54f));
		// Five points fall inside Throne's box and two (z 26 and 34) inside Armory's. Right after
		// Access, the OpenArmory cutscene sends GrabAccessibleSpawnPoints to the WaveManager
		// object.
		foreach (Vector3 p in new[] { new Vector3(-10f, 0f, -8f), new Vector3(10f, 0f, -8f), new Vector3(-10f, 0f, 8f), new Vector3(10f, 0f, 8f), new Vector3(13f, 0f, -11f), new Vector3(-10f, 0f, 26f), new Vector3(10f, 0f, 34f) })
			Add<SpawnPoint>(Obj("SpawnPoint", p));
		Add<CoverPoint>(Obj("CoverPoint", new Vector3(-6f, 0f, -2f)), c => c.radius = 1.5f);
		Add<CoverPoint>(Obj("CoverPoint", new Vector3(6f, 0f, -2f)), c => c.radius = 1.5f);
		// The door sits at z 15, halfway between the two chamber centres, and holds both chambers
		// it joins along with its open/close animation.
		GameObject door = Sprite("Door", new Vector3(0f, 0f, 15f));
		Add<Door>(door, d => { d.chamberOne = throne; d.chamberTwo = armory; d.doorOpenClose = Anim(door, "a_DoorOpenClose"); });

		// Off the origin: NPCController.LookAt takes Vector3.zero for "no path" and would never face a hero there.
		Add<AbduSpawnPoint>(Obj("AbduSpawnPoint", new Vector3(0f, 0f, -2f)), s => s.abdu = BuildAbdu());

		// The WaveManager object also carries CountEnemys, and every wave container and enemy
		// group below is parented to it.
		GameObject wm = Obj("WaveManager");
		Add<CountEnemys>(wm);
		EnemyWave Wave(string name, params Phase[] phases) => new EnemyWave { wave = Add<WaveContainer>(Obj(name, wm.transform), w => w.phases = phases) };
		// A negative whenLeft means the phase does not wait on an enemy count. For example,
		// Step(-1, …) gives isStartWhenEnemiesLeft false with enemiesLeft -1, and Step(1, …) gives
		// true with 1.
		Phase Step(int whenLeft, params Group[] groups) => new Phase { isStartWhenEnemiesLeft = whenLeft >= 0, enemiesLeft = whenLeft, groups = groups };
		// Every group uses SpawnType.MediumFromAbdu and its own delay, while each enemy entry
		// inside it gets a fixed 0.5 s timeDelay.
		Group Grp(float delay, params (EnemyType type, int n)[] enemies) => new Group {
			timeDelay = delay, spawnType = SpawnType.MediumFromAbdu,
			group = Add<WaveEnemyGroup>(Obj("Group", wm.transform), g => g.enemies = enemies.Select(e => new WaveGroupEnemy { enemyType = e.type, howMany = e.n, timeDelay = 0.5f }).ToArray())
		};
		// Filled by BuildNpcs inside WaveManager's configuration lambda. GuardianRises below
		// dereferences it, so that lambda must have run by then.
		ShortMummy guardian = null;
		Add<WaveManager>(wm, w => {
			w.enemyReferences = BuildNpcs(out guardian);
			// Wave1 traced: after 1 s two Scarrabs spawn, and a second phase is set to start when
			// one enemy is left, adding one RangedSkeleton. FinalWave repeats that shape with
			// three Scarrabs and an Aten, then two Scarrabs and a Mummy.
			w.enemyWaves = new[] {
				Wave("Wave1", Step(-1, Grp(1f, (EnemyType.Scarrab, 2))), Step(1, Grp(0f, (EnemyType.RangedSkeleton, 1)))),
				Wave("Wave2", Step(-1, Grp(1f, (EnemyType.PharoahHead, 1)), Grp(2f, (EnemyType.Mummy, 1)))),
				Wave("Wave3", Step(-1, Grp(1f, (EnemyType.Onuris, 1), (EnemyType.Scarrab, 1)), Grp(1f, (EnemyType.Hathor, 1), (EnemyType.Aten, 1), (EnemyType.GoldenScarrab, 1)))),
				Wave("FinalWave", Step(-1, Grp(1f, (EnemyType.Scarrab, 3), (EnemyType.Aten, 1))), Step(1, Grp(0f, (EnemyType.Scarrab, 2), (EnemyType.Mummy, 1))))
			};
			w.soulsNeededToWin = 15;
			w.shard = BuildShard();
			w.spawnShardAtDifficultyRating = 30f;
			w._countDifficultyRatingAtWave = 1;
		});

		GameObject soul = Obj("Soul");
		Add<Soul>(soul, s => {
			s.lifeTime = 12f;
			// The collect effect is its own prefab, not a child, so it is not part of the soul
			// prefab. The trail (1 s) and glow are children and move with the soul.
			s.collectFX = Add<ParticleSystem>(Obj("SoulCollected"));
			Prefab(s.collectFX.gameObject);
			s.trailFX = Add<ParticleSystem>(Obj("Trail", soul.transform), p => p.duration = 1f);
			s.glowFX = Add<ParticleSystem>(Obj("Glow", soul.transform));
		});
		// The spawner holds the Soul component of the object Prefab returns.
		Add<SoulSpawner>(Obj("SoulSpawner"), s => s.soulObject = Prefab(soul).GetComponent<Soul>());

		// The trap stands inside the Armory at z 24. Its clip is also played on the Spikes sprite
		// under a Base child, and it only gets StartAnimateTrap from the OpenArmory cutscene.
		GameObject trap = Obj("Trap", new Vector3(8f, 0f, 24f));
		Add<TrapAnimationController>(trap, t => { t.animationName = "a_TrapSpikes"; t.animationDuration = 1f; t.animationFrequency = 2f; });
		Anim(Sprite("Spikes", Vector3.zero, Obj("Base", trap.transform).transform), "a_TrapSpikes");

		GameObject mer = Obj("Mermos", new Vector3(0f, 0f, 9f));
		Add<MermosInteraction>(mer, m => m.radius = 2.5f);
		Add<MermosRegainingLife>(Sprite("MermosBody", Vector3.up, mer.transform));
		GameObject shield = Obj("Shield", mer.transform);
		// The shield's streaks, throbs and collider are wired inside Mermos' own configuration, so
		// Mermos receives a complete MermosShield. The shield object is then switched off so it
		// starts hidden.
		mermos = Add<Mermos>(mer, m => m.shield = Add<MermosShield>(shield, s => {
			s.streaks = Add<ParticleSystem>(Obj("Streaks", shield.transform));
			s.throbs = Add<ParticleSystem>(Obj("Throbs", shield.transform));
			s.collider = Obj("ShieldCollider", shield.transform).transform;
		}));
		shield.SetActive(false);

		GameObject gm = Obj("GameManager");
		// MermosTalk timeline: letterbox in to 0.12 over 0.5 s at 0 s, speech at 0.5 s for 2.5 s,
		// letterbox out and ShowHudAndEnableControls at 4 s. BuildLevelUI adds the glyph shrine's
		// Activate at the same 4 s.
		EventorSchedule talk = Schedule("MermosTalk", false, gm.transform);
		// From y 6 pitched down 40°, the view meets the ground about 6 / tan 40° ≈ 7.2 units
		// ahead, near z 8. That is just in front of Mermos at z 9. The shot blends in over 1 s and
		// holds for 2 s.
		CameraJobContainer shot = Add<CameraJobContainer>(Obj("MermosShot", new Vector3(0f, 6f, 1f), talk.transform), c => {
			c.transform.rotation = Quaternion.Euler(40f, 0f, 0f);
			c.job.transition.transitionToJobTime = 1f;
			c.job.timed.isTimed = true;
			c.job.timed.duration = 2f;
		});
		Add<EventorCameraLetterBox>(talk.gameObject, j => { j.isRunJob = true; j.jobContainer = shot; });
		LetterBox(talk, 0f, 0.12f, 0.5f);
		SoundJob(talk, 0.5f, "MermosSpeech", mer.transform, 2.5f);
		LetterBox(talk, 4f, 0f, 0.5f);
		Message(talk, 4f, (gm, "ShowHudAndEnableControls"));
		// BuildLevelUI reads storyCutscenes[0] to add the glyph shrine message, so talk must stay
		// first in this array.
		Add<GameManager>(gm, g => { g.storyCutscenes = new[] { talk }; g.talkToMermosAfterWave = new[] { 1 }; });

		GameObject artifact = Obj("Artifact", new Vector3(-9f, 0f, -3f));
		GameObject relic = Sprite("Relic", Vector3.up, artifact.transform);
		// The relic spins at 90° per second and bobs through SinWaveScript around its 1-unit
		// offset.
		Add<Rotater>(relic, r => { r.axis = Vector3.up; r.speed = 90f; });
		Add<SinWaveScript>(relic, s => { s.speed = 2f; s.positionOffset = 0.25f; s.floatAroundPosition = 1f; s.isUseAbs = true; });
		EventorSchedule open = Schedule("OpenArmory", false, artifact.transform);
		LetterBox(open, 0f, 0.12f, 0.5f);
		SoundJob(open, 0.5f, "ArtifactReturned", artifact.transform, 2f);
		LetterBox(open, 3f, 0f, 0.5f);
		// All five messages go out at 3 s, together with the letterbox closing, which opens the
		// Armory, refreshes spawn points, starts the trap and returns control.
		Message(open, 3f, (armory.gameObject, "Access"), (armory.gameObject, "SaveChamberData"), (wm, "GrabAccessibleSpawnPoints"), (trap, "StartAnimateTrap"), (gm, "ShowHudAndEnableControls"));
		// Instantiates the guardian prefab 3 s into the cutscene, the same moment the Armory
		// opens.
		Add<EventorInstantiate>(Obj("GuardianRises", new Vector3(0f, 0f, 8f), open.transform), i => { i.initialDelay = 3f; i.objectToInstantiate = guardian.transform; });
		// BuildLevelUI reaches this schedule through FindObjectOfType<PointOfInterest>, so a
		// second PointOfInterest made before it runs could be found instead.
		Add<PointOfInterest>(artifact, p => { p.radius = 2.5f; p.poi = POI.Objective; p.interactionEvent = open; });

		Add<MusicManager>(Obj("MusicManager"), m => {
			m.battleTheme = Sound("BattleTheme", 60f);
			m.roamingTheme = Sound("RoamingTheme", 60f);
			m.deathSound = Sound("DeathSting", 3f);
			m.waveStart = Sound("WaveStartHorn", 2f);
			m.waveEnd = Sound("WaveEndGong", 2f);
		});
	}

	// The stand-in also sends trigger messages between two triggers, so the agents carry the triggers and
	// the projectiles and chamber boxes are solid: a shot meets agents, not the chamber it flies in.
	static ChamberZone Chamber(ChamberNames name, Vector3 centre, bool open)
	{
		GameObject z = Obj(name.ToString(), centre);
		GameObject c = Obj("ChamberCollider", z.transform);
		// 30 wide, 4 high and 24 deep, with its centre raised 1, so each box spans y -1..3 around
		// the chamber's position.
		Add<BoxCollider>(c, b => { b.size = new Vector3(30f, 4f, 24f); b.center = Vector3.up; });
		Add<ChamberCollider>(c);
		return Add<ChamberZone>(z, x => { x.chamberName = name; x.isAccessible = open; });
	}

	// A self-running effect that destroys itself after life seconds (self false: it lives until its owner ends it).
	static EventorSchedule Fx(string name, string sound = null, float life = 2f, System.Action<GameObject> more = null, bool self = true)
	{
		EventorSchedule s = Schedule(name, true);
		Add<ParticleSystem>(s.gameObject, p => p.duration = life);
		// The sound starts at 0 s and lasts 0.5 s, whatever life is.
		if (sound != null) SoundJob(s, 0f, sound, s.transform, 0.5f);
		// Particle duration and self-destruct time both equal life. For example, GroundSlam's 3 s
		// effect removes itself after 3 s.
		if (self) Add<TimedDetachParent>(s.gameObject, t => { t.detach = false; t.selfDestruct = true; t.destructTime = life; });
		// more runs after the defaults and before Prefab, so whatever it adds is part of the
		// stored prefab.
		if (more != null) more(s.gameObject);
		Prefab(s.gameObject);
		return s;
	}

	static AgentProperties Props(float speed, float acceleration, float rotation, float vitality, float strength, float dexterity)
	{
		// Roll settings are the same for every agent: 5 units at speed 15 takes 1/3 s, the same
		// length as the hero's Roll clip.
		return new AgentProperties {
			movement = new AgentPropertiesMovement { speed = speed, acceleration = acceleration, rotationSpeed = rotation },
			roll = new AgentPropertiesRoll { rollDistance = 5f, rollSpeed = 15f, rollCoolDown = 0.6f, rollRotationSpeed = 20f },
			stats = new StatsVitals { vitality = vitality, strength = strength, dexterity = dexterity }
		};
	}

	static MeleeAttacks Melee(GameObject owner, string name, float factor, float angle, float radius, float takeEffectIn, float duration, float coolDown)
	{
		// Each attack lives on its own child of the owner, carrying both its MeleeProperties and
		// the MeleeAttacks that reads them.
		GameObject g = Obj(name, owner.transform);
		MeleeProperties p = Add<MeleeProperties>(g, m => { m.damageFactor = factor; m.attackAngle = angle; m.attackRadius = radius; m.takeEffectIn = takeEffectIn; m.duration = duration; m.coolDown = coolDown; });
		return Add<MeleeAttacks>(g, m => m.meleeProperties = p);
	}

	static RangeAttacks Ranged(GameObject owner, string name, Projectile projectile, float coolDown, float duration, Transform spawn)
	{
		// Every ranged attack spawns its projectile 0.1 s into the attack, whatever its duration.
		return Add<RangeAttacks>(Obj(name, owner.transform), r => { r.projectile = projectile; r.coolDown = coolDown; r.duration = duration; r.instantiateIn = 0.1f; r.spawnPoint = spawn; });
	}

	// A shot (solid: the agents carry the triggers) whose trail is left behind (TimedDetachParent) when it ends.
	static Projectile Shot(string name, float factor, float speed, float life, bool piercing = false, System.Action<GameObject> more = null)
	{
		GameObject g = Sprite(name, Vector3.zero);
		// A radius 0.25 solid sphere, not a trigger, so hits are reported by the agents' trigger
		// colliders.
		Add<SphereCollider>(g, c => c.radius = 0.25f);
		GameObject trail = Obj("Trail", g.transform);
		Add<TrailRenderTextureManager>(trail, t => { t.totalFrames = 4; t._time = life; });
		Add<TimedDetachParent>(trail, t => { t.detach = false; t.selfDestructOnDetach = true; t.destructTime = 0.5f; t.stopParticleEmit = true; });
		if (more != null) more(g);
		Projectile p = Add<Projectile>(g, x => {
			x.damageFactor = factor; x.projectileSpeed = speed; x.projectileLifeTime = life; x.isPiercing = piercing;
			// Each call builds its own fired and impact effect prefabs, named after the shot, with
			// 1 s lifetimes and the Twang and Impact sounds.
			x.eventSpawned = Fx(name + "Fired", "Twang", 1f);
			x.eventDestroyed = Fx(name + "Impact", "Impact", 1f);
		});
		Prefab(g);
		return p;
	}

	static AnimationContainer Cont(Animation a, string clip, float duration, bool loop = false)
	{
		return Add<AnimationContainer>(a.gameObject, c => {
			c.animationClip = a.GetClip(clip);
			// wrapMode is set on the clip itself, so every container using the same clip shares
			// it. Callers that need another mode, such as the hold clips, change it after Cont
			// returns.
			c.animationClip.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
			c.duration = duration;
			c.blendTime = 0.1f;
			c.weight = 1f;
		});
	}

	static ControlMapping Keys(KeyCode keyBoard, KeyCode joystick) => new ControlMapping { keyBoard = keyBoard, joystick = joystick };
	/// <summary>
	/// Keyboard and joystick use the same input axis name.
	/// </summary>
	static AxisControlMapping Axis(string name) => new AxisControlMapping { keyBoard = name, joystick = name };

	// Asset clips outlive a reload, so the footstep events that AbduAudioManager adds once stay on them.
	static AnimationClip[] _heroClips;

	static Abdu BuildAbdu()
	{
		GameObject model = Sprite("AbduModel", Vector3.zero);
		string[] names = { "Idle", "Run", "Roll", "RightStrafe", "FrontStrafe", "MeleeAttack", "MeleeCharge", "MeleeChargeAttack", "RangeAttack", "HeavyRangeAttack", "HoldMelee", "HoldRange", "Death" };
		// New clips are made only while the flag is unset; otherwise the array from an earlier
		// build is reused, which requires _heroClips to have been filled before the flag is set.
		if (!GameStates.isAddedAnimationEvents) _heroClips = names.Select(n => Clip(n)).ToArray();
		Animation anim = Add<Animation>(model);
		foreach (AnimationClip c in _heroClips) anim.AddClip(c, c.name);
		// names[0] is Idle, so the Animation starts on the idle clip.
		anim.clip = _heroClips[0];
		Add<AnimationController>(model, c => {
			c.animationComponent = anim;
			c.mixingTransformBone = Obj("Spine", model.transform).transform;
			c.idle = Cont(anim, "Idle", 2f, true);
			c.run = Cont(anim, "Run", 0.6f, true);
			c.roll = Cont(anim, "Roll", 1f / 3f);
			c.strafe = Cont(anim, "RightStrafe", 0.8f, true);
			// Strafing layers the looping FrontStrafe additively on top of RightStrafe.
			c.strafe.overlayAnimation = anim.GetClip("FrontStrafe");
			c.strafe.overlayAnimation.wrapMode = WrapMode.Loop;
			c.strafe.isAdditiveAnimation = true;
			c.basicMelee = Cont(anim, "MeleeAttack", 0.4f);
			c.meleeCharge = Cont(anim, "MeleeCharge", 1f, true);
			c.meleeChargeAttack = Cont(anim, "MeleeChargeAttack", 0.8f);
			c.rangedBasic = Cont(anim, "RangeAttack", 0.3f);
			c.rangeChargeAttack = Cont(anim, "HeavyRangeAttack", 0.5f);
			c.meleeHold = Cont(anim, "HoldMelee", 1f);
			c.rangeHold = Cont(anim, "HoldRange", 1f);
			c.death = Cont(anim, "Death", 1.5f);
			// The hold poses play only on the bones mixed from the Spine transform and clamp on
			// their last frame, so the upper body keeps holding while the legs run.
			foreach (AnimationContainer h in new[] { c.meleeHold, c.rangeHold }) { h.isMixingTransform = true; h.animationClip.wrapMode = WrapMode.ClampForever; }
		});
		Add<AbduAudioManager>(model, m => { m.abduAnim = anim; m.rFootStep = Sound("FootstepR", 0.2f); m.lFootStep = Sound("FootstepL", 0.2f); m.roll = Sound("RollWhoosh", 0.4f); });
		// The hammer and crossbow attach points sit at hand height, 0.4 to the right and left of
		// the model.
		Add<AbduHoldingBones>(model, b => { b.hammerBone = Obj("HandR", new Vector3(0.4f, 1f, 0f), model.transform).transform; b.crossBowBone = Obj("HandL", new Vector3(-0.4f, 1f, 0f), model.transform).transform; });
		Prefab(model);

		GameObject hammer = Sprite("Hammer", Vector3.zero);
		EventorSchedule swing = Schedule("MeleeSwing");
		// The swing sound starts 0.1 s into the swing and lasts 0.3 s.
		SoundJob(swing, 0.1f, "HammerSwing", swing.transform, 0.3f);
		Prefab(swing.gameObject);
		Add<TrailRenderTextureManager>(Obj("MeleeTrail", Vector3.up, hammer.transform), t => { t.totalFrames = 4; t._time = 1f; });
		MeleeWeapon weapon = Add<MeleeWeapon>(hammer, w => w.eventMeleeBasic = swing);
		Prefab(hammer);
		Transform crossbow = Prefab(Sprite("Crossbow", Vector3.zero)).transform;

		GameObject a = Obj("Abdu");
		Add<SphereCollider>(a, c => { c.isTrigger = true; c.center = new Vector3(0f, 0.5f, 0f); });
		Agent agent = Add<Agent>(a);
		Abdu abdu = Add<Abdu>(a);
		// Agent and Abdu reference each other through agentBrain; the NPCs are wired the same way.
		agent.agentBrain = abdu;
		agent.agentProperties = Add<AgentPropertiesContainer>(a, c => c.agentProperties = Props(6f, 1f, 12f, 10f, 10f, 10f));
		abdu.abduControls = Add<AbduControls>(a, c => {
			c.moveCharacterH = Axis("Horizontal");
			c.moveCharacterV = Axis("Vertical");
			c.strafe = Axis("Strafe");
			c.roll = Keys(KeyCode.Space, KeyCode.JoystickButton0);
			c.basicMeleeAttack = Keys(KeyCode.J, KeyCode.JoystickButton2);
			c.basicRangeAttack = Keys(KeyCode.K, KeyCode.JoystickButton3);
			c.openShop = Keys(KeyCode.E, KeyCode.JoystickButton5);
			c.drinkPotion = Keys(KeyCode.Q, KeyCode.JoystickButton4);
			c.nextWave = Keys(KeyCode.N, KeyCode.JoystickButton6);
		});
		// Holding either attack for 0.6 s charges it, and lock-on looks up to 15 units away within
		// a 120° arc.
		abdu.abduAttackProperties = Add<AbduAttackProperties>(a, p => { p.meleeChargeTime = 0.6f; p.rangeChargeTime = 0.6f; p.lockOnDistance = 15f; p.lockOnAngle = 120f; });
		abdu.movementStateModifiers = Add<AbduMovementStateModifiers>(a, m => { m.basicMelee = 0.4f; m.basicRange = 0.5f; m.chargeMelee = 0.3f; m.chargeMeleeAttack = 0f; m.chargeRange = 0.3f; m.chargeRangeAttack = 0.2f; m.strafe = 0.7f; });
		// One spawn point, 1.2 in front at height 0.6, serves both crossbow shots.
		abdu.spawnPointForArrow = Obj("ArrowSpawn", new Vector3(0f, 0.6f, 1.2f), a.transform).transform;
		// Basic swing: 1× damage over a 120° arc of radius 2.2, landing 0.15 s into a 0.4 s attack
		// with a 0.5 s cooldown. The slam is 2.5× in a full circle of radius 3.5.
		abdu.basicMeleeAttack = Melee(a, "BasicMelee", 1f, 120f, 2.2f, 0.15f, 0.4f, 0.5f);
		abdu.chargeMeleeAttack = Melee(a, "GroundSlam", 2.5f, 360f, 3.5f, 0.3f, 0.8f, 1.5f);
		// If it keeps its speed, an arrow at 20 units/s covers about 20 units in its 1 s life. The
		// piercing heavy bolt does 2× at 25 units/s with a 1 s cooldown.
		abdu.basicRangeAttack = Ranged(a, "BasicShot", Shot("Arrow", 0.8f, 20f, 1f), 0.4f, 0.3f, abdu.spawnPointForArrow);
		abdu.chargeRangeAttack = Ranged(a, "ChargedShot", Shot("HeavyBolt", 2f, 25f, 1f, true), 1f, 0.5f, abdu.spawnPointForArrow);
		abdu.meleeWeapon = weapon;
		abdu.rangeWeapon = crossbow;
		abdu.animationController = model.GetComponent<AnimationController>();
		abdu.dial = Add<Dial>(Sprite("Dial", new Vector3(0f, 2.2f, 0f), a.transform));
		GameObject range = Sprite("ChargingRange", new Vector3(0f, 0.05f, 0f), a.transform);
		// The charging ring starts at zero scale, so it is invisible until something scales it up.
		range.transform.localScale = Vector3.zero;
		abdu.chargingRange = Add<ChargingRange>(range, r => r.speed = 2f);
		GameObject line = Obj("CrossbowLine", a.transform);
		abdu.crossBowLine = Add<LineRenderer>(line);
		Add<DashedLineRenderer>(line, d => d.tileEveryXUnit = 0.5f);

		EventorSchedule roll = Schedule("RollDust", true);
		// Each roll instantiates a 1 s Dust effect that the instantiator also destroys after 1 s.
		Add<EventorInstantiate>(roll.gameObject, i => { i.objectToInstantiate = Fx("Dust", null, 1f).transform; i.destroy.isActive = true; i.destroy.destroyDelay = 1f; });
		Add<AbduRollTimer>(roll.gameObject, r => r.rollDustTimer = 0.5f);
		Prefab(roll.gameObject);
		abdu.abduEvents = new AbduEvents {
			eventGroundSlam = Fx("GroundSlam", "Slam", 3f, g => { Add<AlphaAnimation>(g, x => { x.useInstanceMaterial = true; x.startEffectTime = 0.5f; x.effectTime = 2f; }); Add<SetRotationRelativeToAbdu>(g); }),
			eventCharge = Fx("Charging", "ChargeHum", 1f, ChargePhases, false),
			eventRoll = roll,
			eventDeath = Fx("AbduDeath", "AbduDeathCry", 5f),
			eventOnHit = Fx("AbduHit", null, 1f),
			eventDrinkPotion = Fx("DrinkPotion", "Gulp", 2f, g => Add<LightScaler>(Add<Light>(g).gameObject, l => l.targetValue = 0f)),
			particleWalk = Add<ParticleSystem>(Obj("WalkDust", a.transform))
		};
		abdu.abduAudio = new AbduAudio { abduGettingHit = new[] { Audio(a, "Hurt1", 0.4f), Audio(a, "Hurt2", 0.4f) }, collectSouls = Audio(a, "CollectSoul", 0.6f) };
		Prefab(a);
		return abdu;
	}

	// The charge's effect: three phases, inactive until their time, each with its mud decal (the first one's art set per object).
	static void ChargePhases(GameObject g)
	{
		// Each phase is an inactive sprite whose only child is its mud sprite, which is why
		// GetChild(0) below finds the mud.
		Transform Phase(string name) {
			GameObject p = Sprite(name, Vector3.zero, g.transform);
			Sprite(name + "Mud", Vector3.zero, p.transform);
			p.SetActive(false);
			return p.transform;
		}
		ChargingRangeEffect c = Add<ChargingRangeEffect>(g, e => {
			e.phaseOneTime = 0.1f; e.phaseTwoTime = 0.2f; e.phaseThreeTime = 0.2f; e.mudDestroyTime = 1f; e.mudFadeOutTime = 0.5f;
			e.phaseOne = Phase("PhaseOne"); e.phaseTwo = Phase("PhaseTwo"); e.PhaseThree = Phase("PhaseThree");
			e.phaseOneMud = e.phaseOne.GetChild(0); e.phaseTwoMud = e.phaseTwo.GetChild(0); e.phaseThreeMud = e.PhaseThree.GetChild(0);
			// All phases share this one material taken from phase one's mud, and only that mud
			// gets the Mud texture, through AssignTextureToMaterial.
			e.mudMaterial = e.phaseOneMud.renderer.sharedMaterial;
		});
		Add<AssignTextureToMaterial>(c.phaseOneMud.gameObject, a => a.texture = Tex("Mud"));
	}

	static Shard BuildShard()
	{
		// The trail prefab moves with a NavMeshAgent at speed 12. Its tail child detaches to
		// self-destruct after 1 s rather than vanish with the trail.
		GameObject trail = Obj("ShardTrail");
		Add<NavMeshAgent>(trail, n => n.speed = 12f);
		Add<ShardTrailRenderer>(trail);
		GameObject tail = Obj("Tail", trail.transform);
		Add<TrailRenderTextureManager>(tail, t => { t.totalFrames = 4; t._time = 2f; });
		Add<TimedDetachParent>(tail, t => { t.detach = false; t.selfDestructOnDetach = true; t.destructTime = 1f; });
		Prefab(trail);

		GameObject g = Obj("Shard");
		GameObject crystal = Sprite("Crystal", Vector3.zero, g.transform);
		Add<Shard>(g, s => {
			// The shard lasts 30 s, and spawnShardEvery is 2 s.
			s.lifeTime = 30f;
			s.spawnShardEvery = 2f;
			s.shard = crystal.renderer;
			s.shardTrailRenderer = trail.GetComponent<ShardTrailRenderer>();
			// The spawn flash is a light starting at intensity 3 that LightScaler takes toward 0.
			s.eventShardSpawned = Fx("ShardSpawned", "ShardChime", 2f, x => Add<LightScaler>(Add<Light>(x, l => l.intensity = 3f).gameObject, l => l.targetValue = 0f));
			s.eventShardCollected = Fx("ShardCollected", "ShardPickup", 2f);
			s.eventShardCollectedAbdu = Fx("ShardCollectedAbdu", null, 2f, x => Add<TintAnimator>(x, t => { t.playOnAwake = true; t.endAlpha = 0f; }));
		});
		Prefab(g);
		// Returns the Shard component from the object just passed to Prefab.
		return g.GetComponent<Shard>();
	}
}
