/*
 * Builds one enemy prefab per NPCController kind for WaveManager's EnemyReferences, plus the
 * ShortMummy guardian, which is handed back through the out parameter. A local generic Npc<T> does
 * the shared wiring and then calls a per-kind lambda that adds that enemy's attacks and extras
 * before the object becomes a prefab. The shared wiring covers the layer, trigger, NavMeshAgent,
 * Agent, animations, properties, effects and health bar. The spawn, hit and death effects are
 * built once, so every enemy references the same three prefabs.
 */
using UnityEngine;

// Scene 3: one prefab for each NPCController subclass, with its attack, and the health bar two levels
// below the Agent (AgentHealthUI finds its agent there). The enemies stand on layer 12, which the
// line-of-sight casts mask out and the crossbow line does not.
public static partial class Scenes
{
	static EnemyReferences BuildNpcs(out ShortMummy guardian)
	{
		// Built once and shared by every enemy below; the spawn effect fades in by alpha cutout
		// over 1 s.
		EventorSchedule spawned = Fx("NpcSpawn", "NpcRise", 2f, g => Add<AlphaCutoutAnimation>(g, a => { a.maxAlphaValue = 1f; a.timeToLerp = 1f; }));
		EventorSchedule hit = Fx("NpcHit", "NpcHurt", 1f);
		EventorSchedule died = Fx("NpcDeath", "NpcDeath", 2f);

		// range and range2 become attackRange and secondaryAttackRange, while speed, vitality,
		// strength and dexterity feed Props, with acceleration and rotation fixed at 8.
		T Npc<T>(string name, float vitality, float strength, float dexterity, float speed, float range, float range2, int souls, float rating, System.Action<T, GameObject> set) where T : NPCController
		{
			GameObject g = Obj(name);
			g.layer = 12;
			Add<SphereCollider>(g, c => { c.isTrigger = true; c.center = new Vector3(0f, 0.5f, 0f); });
			Add<NavMeshAgent>(g);
			Agent agent = Add<Agent>(g);
			GameObject model = Sprite(name + "Model", Vector3.zero, g.transform);
			// Every enemy expects four clips named after it, for example ScarrabIdle, ScarrabWalk,
			// ScarrabAttack and ScarrabAttack2.
			Animation anim = Anim(model, name + "Idle", name + "Walk", name + "Attack", name + "Attack2");
			T npc = Add<T>(g, n => {
				// The AnimationController sits on the model child, not on the root with the NPC.
				n.animationController = Add<AnimationController>(model, a => a.animationComponent = anim);
				n.npcAnimationEvents.Idle = Cont(anim, name + "Idle", 1f, true);
				n.npcAnimationEvents.Walk = Cont(anim, name + "Walk", 0.8f, true);
				n.npcAnimationEvents.PrimaryAttack = Cont(anim, name + "Attack", 0.6f);
				n.npcAnimationEvents.SecondaryAttack = Cont(anim, name + "Attack2", 0.6f);
				n.npcEvents.eventOnHit = hit;
				n.npcEvents.eventOnSpawn = spawned;
				// 60° is the default view; the skeleton narrows it in its own lambda.
				n.npcProperties = Add<NPCProperties>(g, p => { p.attackRange = range; p.secondaryAttackRange = range2; p.fieldOfView = 60f; });
				n.numberOfSouls = souls;
				n.difficultyRating = rating;
				n.spawnTime = 1f;
			});
			agent.agentBrain = npc;
			agent.agentProperties = Add<AgentPropertiesContainer>(g, c => c.agentProperties = Props(speed, 8f, 8f, vitality, strength, dexterity));
			agent.eventDeath = died;
			GameObject bar = Sprite("HealthBarBack", new Vector3(0f, 2f, 0f), g.transform);
			Add<LookAtCamera>(bar);
			GameObject fill = Sprite("HealthBar", Vector3.zero, bar.transform);
			Add<AgentHealthUI>(fill, h => { h.bg = bar.renderer; h.health = fill.renderer; });
			set(npc, g);
			Prefab(g);
			return npc;
		}
		Transform Point(GameObject g, string name, Vector3 at) => Obj(name, at, g.transform).transform;

		// EnemyType has no ShortMummy, so no wave spawns it: the artifact's cutscene releases this one.
		guardian = Npc<ShortMummy>("ShortMummy", 4f, 6f, 0f, 3f, 1.5f, 0f, 4, 6f, (n, g) => n.mAttack = Melee(g, "Punch", 1f, 90f, 1.8f, 0.3f, 0.8f, 1.5f));
		return new EnemyReferences {
			scarrab = Npc<Scarrab>("Scarrab", 2f, 4f, 0f, 4f, 1.3f, 0f, 3, 5f, (n, g) => n.mAttack = Melee(g, "Bite", 1f, 90f, 1.6f, 0.2f, 0.6f, 1.2f)),
			goldenScarrab = Npc<GoldenScarrab>("GoldenScarrab", 3f, 0f, 0f, 5f, 0f, 0f, 10, 10f, (n, g) => n.lifeTime = 15),
			mummy = Npc<Mummy>("Mummy", 5f, 5f, 0f, 2.5f, 2.5f, 8f, 6, 10f, (n, g) => {
				GameObject cone = Obj("FireBreath", g.transform);
				// The breath does 0.4× in a 60° cone of radius 3, starting 0.3 s in. damageCD 0.3
				// within a 1.5 s breath gives room for about five damage ticks, and the cooldown
				// is 4 s.
				MeleeProperties breath = Add<MeleeProperties>(cone, m => { m.damageFactor = 0.4f; m.attackAngle = 60f; m.attackRadius = 3f; m.takeEffectIn = 0.3f; m.duration = 1.5f; m.coolDown = 4f; });
				GameObject fire = Obj("Fire", new Vector3(0f, 1f, 0.5f), cone.transform);
				Add<ParticleSystem>(fire);
				Add<Light>(fire);
				n.cAttack = Add<ConeDOTAttack>(cone, c => { c.attackProperties = breath; c.damageCD = 0.3f; c.rotationSpeed = 2f; c.breakAfterBreathing = 1f; c.fx = Add<MummyFireEffect>(fire); });
				GameObject burn = Obj("BurningGround");
				// The burning ground deals 2 every 0.3 s within radius 2 for 3 s, which is about
				// ten ticks if it stays in range.
				Add<DOTToAbdu>(burn, d => { d.radius = 2f; d.damageOverTime = 2; d.damageEvery = 0.3f; d.lifeTime = 3f; });
				Add<TimedDetachParent>(Add<ParticleSystem>(Obj("Embers", burn.transform)).gameObject, t => { t.detach = false; t.selfDestructOnDetach = true; t.destructTime = 1f; t.stopParticleEmit = true; });
				// The bomb flies at 8 with a 2-high arc and holds the burning ground prefab, which
				// it presumably leaves where it lands.
				BombProjectile bomb = Add<BombProjectile>(Sprite("MummyBomb", Vector3.zero), b => { b.speed = 8f; b.arcHeight = 2f; b.dot = Prefab(burn).GetComponent<DOTToAbdu>(); });
				Prefab(bomb.gameObject);
				n.aAttack = Add<RangeAOEAttack>(Obj("Lob", g.transform), r => { r.projectile = bomb; r.coolDown = 5f; r.duration = 0.8f; r.instantiateIn = 0.3f; r.spawnPoint = Point(g, "BombSpawn", new Vector3(0f, 1.5f, 0.5f)); });
				// A smoulder effect without a self-destruct timer, given with two hand points
				// under the model as its attach bones.
				n.fireFX = Fx("Smoulder", null, 1f, null, false).transform;
				n.fireFXAttachBones = new[] { Point(n.animationController.gameObject, "HandL", new Vector3(-0.4f, 1f, 0f)), Point(n.animationController.gameObject, "HandR", new Vector3(0.4f, 1f, 0f)) };
			}),
			// A narrow view: the skeleton turns until its straight arrow can hit.
			skeleton = Npc<RangedSkeleton>("RangedSkeleton", 3f, 0f, 5f, 3f, 9f, 0f, 4, 6f, (n, g) => {
				// Its arrow flies straight, so the view is cut to 8°. Flying 12 units/s for 2 s,
				// the arrow can reach about 24 units, beyond the skeleton's 9-unit attack range.
				n.npcProperties.fieldOfView = 8f;
				n.rAttack = Ranged(g, "Bow", Shot("SkeletonArrow", 1f, 12f, 2f), 2f, 0.6f, Point(g, "ArrowSpawn", new Vector3(0f, 0.6f, 1.2f)));
			}),
			pharoahHead = Npc<PharoahHead>("PharoahHead", 3f, 0f, 6f, 3.5f, 10f, 0f, 5, 8f, (n, g) => {
				// It backs off when closer than 4 and keeps about 8 away, while its attack reaches
				// 10.
				n.runAwayRange = 4f;
				n.safeDistance = 8f;
				// The curse is slow (7 units/s) but lives 4 s and turns toward Abdu at homingSpeed
				// 1.5.
				n.rAttack = Ranged(g, "Curse", Shot("HomingCurse", 1f, 7f, 4f, false, s => Add<HomingOnAbdu>(s, h => h.homingSpeed = 1.5f)), 2.5f, 0.6f, Point(g, "CurseSpawn", new Vector3(0f, 0.6f, 1.2f)));
			}),
			onuris = Npc<Onuris>("Onuris", 6f, 12f, 0f, 2.5f, 2.5f, 0f, 10, 15f, (n, g) => {
				// Strength 12 makes this the hardest hitter: a full-circle radius 3 slam landing
				// 0.8 s in, with a 3 s cooldown.
				n.mAttack = Melee(g, "Slam", 1f, 360f, 3f, 0.8f, 1f, 3f);
				GameObject r = Obj("SlamRange", new Vector3(0f, 0.05f, 0f), g.transform);
				r.transform.localScale = Vector3.zero;
				Add<TintAnimator>(Sprite("Ring", Vector3.zero, r.transform), t => { t.playOnAwake = true; t.isPingPong = true; t.endAlpha = 0.3f; t.speed = 2f; });
				// The slam warning ring starts at zero scale and pulses its tint between full
				// alpha and 0.3.
				n.forOnuris = Add<ChargingRange>(r, c => c.speed = 2f);
				n.npcEvents.eventOnurisGroundSlam = Fx("OnurisSlam", "Slam", 2f);
				n.onurisShield = Sprite("OnurisShield", Vector3.zero, g.transform).transform;
				n.onurisShieldBone = Point(n.animationController.gameObject, "ShieldBone", new Vector3(0f, 1f, 0.6f));
			}),
			hathor = Npc<Hathor>("Hathor", 4f, 0f, 0f, 3f, 3f, 0f, 6, 10f, (n, g) => {
				GameObject w = Sprite("HealingWard", Vector3.zero);
				Add<TintAnimator>(w, t => { t.playOnAwake = true; t.isPingPong = true; t.endAlpha = 0.5f; });
				// The ward is a prefab: it heals 5 every 2 s within radius 5 for 8 s, about four
				// heals, and Hathor may cast again after 6 s.
				n.ward = Add<HealingWard>(w, h => { h.lifeTime = 8f; h.healCD = 2f; h.healAmount = 5f; h.healRadius = 5f; });
				Prefab(w);
				n.wardCoolDown = 6f;
				n.spawnEventCastWard = Point(g, "CastPoint", new Vector3(0f, 1.5f, 0.5f));
				n.eventCastWard = Fx("CastWard", "WardChant", 2f);
			}),
			aten = Npc<Aten>("Aten", 2f, 10f, 0f, 4.5f, 1.5f, 0f, 3, 5f, (n, g) => {
				// Strength 10 and a 2× explosion of radius 2.5, with a plain schedule playing the
				// fuse sound as its warning.
				n.eAttack = Add<ExplosiveAttack>(Obj("Explosion", g.transform), e => { e.radius = 2.5f; e.damageFactor = 2f; });
				EventorSchedule fuse = Schedule("PreparingToExplode", false, g.transform);
				SoundJob(fuse, 0f, "AtenFuse", fuse.transform, 0.2f);
				n.npcEvents.eventAtenPreparingToExplode = fuse;
			})
		};
	}
}
