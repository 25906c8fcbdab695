using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(NavMeshAgent))]
public class NPCController : AgentBrain {


	//-----------------
	//public fields


	//Events fired specifically when a certain attack is being called
	public event OnMeleeAttack onMeleeAttack;
	public delegate void OnMeleeAttack();
	
	public event OnRangeAttack onRangeAttack;
	public delegate void OnRangeAttack();

	public event OnExplosiveAttack onExplosiveAttack;
	public delegate void OnExplosiveAttack();

	public event OnConeDotAttack onConeDotAttack;
	public delegate void OnConeDotAttack();

	public event OnAOERangeAttack onAOERangeAttack;
	public delegate void OnAOERangeAttack();

	public event OnSpawn onSpawn;
	public delegate void OnSpawn();

	//this is where all animation related stuff will go
	public AnimationController animationController;
	public NPCEvents npcEvents;
	public NPCAnimationEvents npcAnimationEvents;

	//properties that define attack types
	public NPCProperties npcProperties;

	//a reference to our foe
	private Abdu _abdu; public Abdu abdu{get{return _abdu;}}

	//reference to our navmesh agent
	private NavMeshAgent _agent; public NavMeshAgent agent{get{return _agent;}}

	//the time th npc will wait before re calculating their path to their destination
	private float _calculatePathTime; public float calculatePathTime {get{return _calculatePathTime;}}


	//the current attack I should be in when calling a certain attack
	private NPCStates _state; public NPCStates state{get{return _state;} set{_state = value;}}
	
	//the current timed state I shouldbe in stunned, not stunned, dead
	private NPCTimedStates _timedState; public NPCTimedStates timedState{get{return _timedState;} set {_timedState = value;}}

	private EnemyBehaviour _enemyBehaviour; public EnemyBehaviour enemyBehaviour {get{return _enemyBehaviour;} set{_enemyBehaviour = value;}}

	//list of cover points in a level
	private CoverPoint[] _coverPoints; public CoverPoint[] coverPoints{get{return _coverPoints;}}

	//the cover point we may be using allied with
	private CoverPoint _currentCoverPoint; 
	public CoverPoint currentCoverPoint{get{return _currentCoverPoint;} set{_currentCoverPoint = value;}}

	//this is after adding up all the equipement mods
	private AgentProperties _currentProperties;
	private SoulSpawner _soulSpawner;

	//drop in the behaviors for an attack that the agent had
	//what each attack does
	public MeleeAttacks mAttack;
	public RangeAttacks rAttack;
	public ConeDOTAttack cAttack;
	public ExplosiveAttack eAttack;
	public RangeAOEAttack aAttack;

	public int numberOfSouls;

	//rating between 0-1 that determines on how 'difficult' this foe is
	public float difficultyRating;

	//all our known enemies
	private List<Agent> _enemiesCloseToAbdu = new List<Agent>(); public List<Agent> enemiesCloseToAbdu{get{return _enemiesCloseToAbdu;}}

	//how close do we consider an enemy to Abdu
	private float _enemiesCloseToAbduRadius = 10;

	//all my spawn points in the scene
	private SpawnPoint[] _spawnPoints; public SpawnPoint[] spawnPoints{get{return _spawnPoints;}}
	
	//can I set destination to the navmesh?
	private bool _canSetDestination = true;

	//list of spawn points that are far away from Abdu
	private List<SpawnPoint> _validSpawnPointsToPick = new List<SpawnPoint>();

	//how far away to look for spawn points from Abdu
	private float _maxDistance = 25;

	//how far does the navMesh reach of the agent
	private float _navMeshRadius; public float navMeshRadius{get{return _navMeshRadius;}}

	//properties for onuris' AOE
	public ChargingRange forOnuris;
	private float _onurisVulnerableDuration = 2.5f;

	//properties for mummy
	public float rotationSpeedForMummy;

	//how much time to spawn
	public float spawnTime;
	private float _spawnWardStateDuration = 0.5f;

	//for calculating destinations
	private float _lastDestinationFired;

	//the previous state
	private NPCStates _previousState;


	
	
	//----------------------------
	//Private methods

	//initiailized all variables
	protected virtual void Start(){
		// A random repath interval between 0.04 and 0.1 seconds spreads path updates across frames
		// when many NPCs exist.
		_calculatePathTime = Random.Range(0.04f, 0.1f);

		onSpawn += Spawned;
		// Spawned hides the renderers and plays the spawn effect. The collider is turned off and
		// the agent is made invincible until StateCoolDown(spawnTime) ends.
		onSpawn();
		timedState = NPCTimedStates.Spawning;
		gameObject.collider.enabled = false;

		myAgent.isInvincible = true;
		StartCoroutine(StateCoolDown(spawnTime));

		_soulSpawner = FindObjectOfType<SoulSpawner>();
		//do not change agent's base stats...
		_currentProperties = new AgentProperties(myAgent.agentProperties.agentProperties);
		myAgent.isNPC = true;
		LevelManager.RegisterAgent(myAgent);
		if (mAttack != null){
			mAttack.myOwner = myAgent;
		}
		if (eAttack != null){
			eAttack.myOwner = myAgent;
		}
		if (rAttack != null){
			rAttack.myOwner = myAgent;
		}
		
		_abdu = FindObjectOfType<Abdu>();
		_agent = GetComponent<NavMeshAgent>();
		// Rotation is driven by LookAt through myAgent.Rotate, not by the NavMeshAgent.
		agent.updateRotation = false;
		agent.speed = _currentProperties.movement.speed;
		agent.acceleration = _currentProperties.movement.acceleration;
		agent.stoppingDistance = .5f;
		//agent's radius to use for when going around targets
		_navMeshRadius = agent.radius;

		enemyBehaviour = EnemyBehaviour.AttackAbdu;

		onMeleeAttack += MAttack;
		onRangeAttack += RAttack;
		onExplosiveAttack += EAttack;
		onConeDotAttack += CAttack;
		onAOERangeAttack += AAttack;
		
		myAgent.health.onHealthZero += Death;
		myAgent.health.onHit += Hit;
		myAgent.health.onHealthGained += GotHealed;

		_spawnPoints = FindObjectsOfType<SpawnPoint>();
		// Starts well in the past so the first MoveTo is not held back by the repath cooldown.
		_lastDestinationFired = -10;
	}

	protected virtual void Update(){


		//check to see if the time has passed for the npc to calculate their path
		//this is for performance when there quite a few npcs
		//cannot update destination unless cooldown is gone
		if (Time.time - _lastDestinationFired > _calculatePathTime){
			_canSetDestination = true;
		}else{
			_canSetDestination = false;
		}
		
		//change enemy behaviours accordingly to when I have a healing ward
		if (myAgent.healingWard){
			//change my enemy behaviour if my current health is no longer full
			if (myAgent.health.currentHealth < myAgent.health.maxHealth){
				enemyBehaviour = EnemyBehaviour.Healing;
				//don't let an agent change to any other enemy behaviour after it's full health
			}else if (myAgent.health.currentHealth == myAgent.health.maxHealth){
				enemyBehaviour = EnemyBehaviour.AttackAbdu;
			}

			//disregard any ward that I have if I leave its heal radius
			if ( DistanceToPosition(myAgent.healingWard.transform.position) > myAgent.healingWard.healRadius){
				myAgent.healingWard = null;
			}
		}
		//am i even stunned?
		//have I not done anything when I am stunned
		//is my timed state not stunned
		//if not, lets call a stun with the duration in my properties
		if (timedState != NPCTimedStates.Stunned){
			if (myAgent.isStunned){
				timedState = NPCTimedStates.Stunned;
				StartCoroutine(StateCoolDown(myAgent.stunDuration));
			}
		}
		CallAnimationEvents();
	}

	//in charge of moving the agent to the  destination
	public void MoveTo(Vector3 destination, bool overrideCD = false){
		state = NPCStates.Moving;
		// The destination is only sent when the repath cooldown has passed, unless overrideCD is
		// set. The state is set to Moving either way.
		if (_canSetDestination || overrideCD){
			_lastDestinationFired = Time.time;
			myAgent.UpdateDestination(agent, destination);
		}
	}

	//stop!
	public void StopMoving(){
		state = NPCStates.Idle;
		myAgent.UpdateDestination(agent, transform.position);
	}

	//in charge of making the agent look at a direction
	public void LookAt(Vector3 position){

		// Vector3.zero is the "no path" value from CurrentWayPoint, so the NPC keeps its current
		// facing.
		if (position == Vector3.zero){
			return;
		}
		// The target is a point one unit from the NPC toward the given position, in world space.
		myAgent.lookAtPoint = (position - transform.position).normalized + transform.position;
		myAgent.Rotate(_currentProperties.movement.rotationSpeed);
	}

	//grabs the distance from my position to the position passed
	public float DistanceToPosition(Vector3 pos){
		return Vector3.Distance(transform.position, pos);
	}

	//am I close to my target..?
	public bool IsTargetWithinAttackRange(Vector3 target){
		return DistanceToPosition(target) <= npcProperties.attackRange;
	}

	public bool IsTargetWithinSecondaryAttackRange(Vector3 target){
		return DistanceToPosition(target) <= npcProperties.secondaryAttackRange;
	}

	//is my target infront of me..?
	public bool IsTargetInFieldOfView(Vector3 target){
		// fieldOfView is the full cone angle, so it is halved. For example, 90 lets targets within
		// 45 degrees of forward count.
		return Vector3.Angle(GrabDirection(transform.position, target), transform.forward) < npcProperties.fieldOfView/2;
	}

	//we got melee
	public void MeleeAttack(){
		// Attacks fire only in the None timed state, so spawning, stunned, breaking or attacking
		// NPCs cannot chain attacks. The event handlers then set the state and its cooldown.
		if (_timedState == NPCTimedStates.None){
			if (mAttack.FireAction(CalculateMeleeDamage())){
				onMeleeAttack();
			}
		}
	}

	public void BreatheFire(){
		if (_timedState == NPCTimedStates.None){
			if (cAttack.FireAction(CalculateMeleeDamage())){
				onConeDotAttack();
			}
		}
	}

	public void RangeAttack(){
		if (_timedState == NPCTimedStates.None){
			if (rAttack.FireAction(CalculateRangeDamage(), transform.rotation)){
				onRangeAttack();
			}
		}
	}

	public void ExplosiveAttack(){
		if (_timedState == NPCTimedStates.None){
			if (eAttack.FireAction(CalculateMeleeDamage())){
				onExplosiveAttack();
			}
		}
	}
	
	/// <summary>
	/// The target argument is unused; the bomb goes in the facing direction.
	/// </summary>
	public void RangeBomb(Vector3 target){
		if (_timedState == NPCTimedStates.None){
			if (aAttack.FireAction(transform.rotation)){
				onAOERangeAttack();
			}
		}
	}	

	//am I blocked?
	public void Break(){
		_timedState = NPCTimedStates.Break;
		state = NPCStates.Idle;
		StartCoroutine(StateCoolDown(cAttack.breakAfterBreathing));
	}

	//direction on the xz plane from one position to another
	public Vector3 GrabDirection(Vector3 from, Vector3 to){
		// Zeroing y keeps the direction flat, so height differences do not tilt it.
		to.y = 0;
		from.y = 0;
		return (to - from).normalized;
	}

	//attacks----------

	//state for melee, set to not able to think
	//set state to primary attack
	private void MAttack(){
		_timedState = NPCTimedStates.Attacking;
		state = NPCStates.PrimaryAttack;
		if (forOnuris){
			// The child's scale is twice the melee attack radius, so its diameter matches the area
			// the slam covers.
			forOnuris.transform.GetChild(0).transform.localScale = new Vector3(mAttack.meleeProperties.attackRadius*2, 
			                                                                   mAttack.meleeProperties.attackRadius*2, 
			                                                                   mAttack.meleeProperties.attackRadius*2);
			forOnuris.ScaleChargingRange();
		}
		StartCoroutine(StateCoolDown(mAttack.meleeProperties.duration));
	}
	//state for range, set to not able to thinkg
	//set state to primary attack
	private void RAttack(){
		state = NPCStates.PrimaryAttack;
		_timedState = NPCTimedStates.Attacking;
		StartCoroutine(StateCoolDown(rAttack.duration));
	}
	private void EAttack(){}
	//state for range, set to not able to think
	//set state to primary attack
	private void CAttack(){
		_currentProperties.movement.rotationSpeed = cAttack.rotationSpeed;
		state = NPCStates.PrimaryAttack;
		_timedState = NPCTimedStates.BreatheFire;
		StartCoroutine(StateCoolDown(cAttack.attackProperties.duration));
	}

	private void AAttack(){
		state = NPCStates.SecondaryAttack;
		_timedState = NPCTimedStates.Attacking;
		StartCoroutine(StateCoolDown(aAttack.duration));
	}

	//--------

	//Death state
	public void Death(){
		//Atens is handled differently
		if (eAttack != null){
			StartCoroutine(AtensExplode());
			return;
		}
		//attempt to drop souls
		if (_soulSpawner){
			_soulSpawner.SpawnSouls(numberOfSouls, transform.position);
		}

		//if I was in cover, change cover to not busy
		if (currentCoverPoint){
			currentCoverPoint.isBusy = false;
		}

		if (myAgent.eventDeath){
			Instantiate(myAgent.eventDeath, transform.position, transform.rotation);
		}

		//add calculuation to wavemanager; agent is dead
		WaveManager.instance.AddRating(difficultyRating);
		LevelManager.DeRegisterAgent(myAgent);
		Destroy(gameObject);
	}

	private IEnumerator AtensExplode(){
		// The Spawning state blocks Aten.Update from calling Death again while the explosion is
		// pending.
		timedState = NPCTimedStates.Spawning;
		myAgent.isInvincible = true;
		StopMoving();
		if (npcEvents.eventAtenPreparingToExplode){
			npcEvents.eventAtenPreparingToExplode.Run();
		}
		yield return new WaitForSeconds(0.2f);
		// ExplosiveAttack only fires from the None state, so it is reset just before the call.
		_timedState = NPCTimedStates.None;
		ExplosiveAttack();


		//attempt to drop souls
		if (_soulSpawner){
			_soulSpawner.SpawnSouls(numberOfSouls, transform.position);
		}
		
		//if I was in cover, change cover to not busy
		if (currentCoverPoint){
			currentCoverPoint.isBusy = false;
		}
		
		if (myAgent.eventDeath){
			EventorSchedule e = Instantiate(myAgent.eventDeath, transform.position, myAgent.eventDeath.transform.rotation) as EventorSchedule;
			// Here the death effect is destroyed after 5 seconds; the ordinary Death path leaves
			// its effect alive.
			Destroy(e.gameObject, 5);
		}
		
		//add calculuation to wavemanager; agent is dead
		WaveManager.instance.AddRating(difficultyRating);
		LevelManager.DeRegisterAgent(myAgent);
		Destroy(gameObject);
	}
	/// <summary>
	/// Hides the NPC and plays the spawn effect, then removes it after spawnTime without dropping
	/// souls or adding to the wave rating.
	/// </summary>
	public void Dissapear(){
		myAgent.isInvincible = true;
		StopMoving();
		Renderer[] gs = GetComponentsInChildren<Renderer>();
		foreach (Renderer g in gs){
			g.enabled = false;
		}
		Instantiate(npcEvents.eventOnSpawn, transform.position + Vector3.up * .2f, npcEvents.eventOnSpawn.transform.rotation);
		StartCoroutine(GoldenScarrabDissapear());
	}
	private IEnumerator GoldenScarrabDissapear(){
		yield return new WaitForSeconds(spawnTime);
		LevelManager.DeRegisterAgent(myAgent);
		Destroy(gameObject);
	}

	//behaviours
	public void RunAwayFrom(Vector3 target){
		// Runs 10 units straight away from the target.
		Vector3 dirToTargetFlipped = (transform.position - target).normalized;
		MoveTo(transform.position + dirToTargetFlipped * 10, false);
		LookAt(CurrentWayPoint());
	}

	//grab the damage to be used in calculations
	private float CalculateMeleeDamage(){
		return AgentStatsConversion.StrengthConversion(_currentProperties.stats.strength) * (1 + AgentStatsConversion.npcDamageIncrease);
	}

	private float CalculateRangeDamage(){
		return AgentStatsConversion.DexterityConversion(_currentProperties.stats.dexterity) * (1+AgentStatsConversion.npcDamageIncrease);
	}
//AGENT TO TARGET CALCULATIONS


	public bool isAgentsAhead(Vector3 target, float checkDist, float distFromTarget, int numberOfAgentsAllowed){

		//get my direction vector to the target (abdu)
		Vector3 dirToTarget = GrabDirection(target, transform.position);

		//get the vector that is perpendicular to my to the target
		Vector3 dirPerpendicularToTarget = Vector3.Cross(Vector3.up, dirToTarget);

		//grab a point to the side of the target
		Vector3 pointInCircleAroundTarget = distFromTarget * dirPerpendicularToTarget + target;
		
		//find my angle to the point I plan to go
		float myAngleToPoint = Vector3.Angle(dirToTarget, GrabDirection(pointInCircleAroundTarget, transform.position));


		//count how many agents are what I consider ahead of me
		float agentsAhead = 0;

		for (int i = 0; i < LevelManager.agents.Count; i++){
			if (LevelManager.agents[i] != myAgent){
				if (InRange(LevelManager.agents[i], myAngleToPoint, dirToTarget, checkDist)){
					agentsAhead ++;
				}
			}
		}
			
		//are there at least as many agents ahead of me as allowed?
		if (agentsAhead >= numberOfAgentsAllowed){
			return true;
		}

		return false;
	}

	//using a target, go around this target in a 2* radius
	public Vector3 GrabPositionOnACircleAroundTarget(Vector3 target, bool clockwise){
		//firstly, get my dir vector to the target
		Vector3 dirToTarget = GrabDirection(target, transform.position);

		Vector3 goingAroundPos = Vector3.zero;

		//cross product between the direction vector and up to grab the positional circle the point will be on
		if (clockwise){
			goingAroundPos = Vector3.Cross(Vector3.up, dirToTarget).normalized;
		}else{
			goingAroundPos = (Vector3.Cross(Vector3.up, dirToTarget)).normalized * -1;
		}

		Debug.DrawLine(transform.position, (goingAroundPos *2) + transform.position);
		return (goingAroundPos * 2) + transform.position;
	}

	/// <summary>
	/// Tests whether a stays within the given angle of dirToTarget, as seen from this NPC, and
	/// within checkDist.
	/// </summary>
	private bool InRange(Agent a, float angle, Vector3 dirToTarget, float checkDist){
		//grab other agent's dirVector
		Vector3 myNPCsDirVector = GrabDirection(a.transform.position, transform.position);

		//if my dirToTarget (context) is lower than the angle measured from where I need to be
		//and my distance to m y npc is lower or equal to the dist to check, return true
		return Vector3.Angle(dirToTarget, myNPCsDirVector) <= angle && Vector3.Distance(transform.position, a.transform.position) <= checkDist;
	}


	public Vector3 CurrentWayPoint(){
		// corners[0] is the current position, so corners[1] is the next waypoint. A NavMesh path
		// that exists is taken to have at least 2 corners.
		if (!agent.hasPath){
			return Vector3.zero;
		}
		//the [0] index is my location position
		//the [1] index is my next waypoint on the way to my target
		return agent.path.corners[1];
	}


	public bool IsObstacleToTarget(Vector3 target){
		//grab a ray to cast between my npc and abdu
		LayerMask layersToCheck = ~(1 << 12 | 1 << 15);
		RaycastHit hit;
		Vector3 myPos = transform.position;

		myPos.y = .6f;

		Vector3 targetPos = target;
		targetPos.y = .6f;
		//if the first thing I hit is abdu, nothing is in the way
		if (Physics.Raycast(myPos, (targetPos - myPos).normalized, out hit, 20, layersToCheck)){
			// Clear only when Abdu is the first thing hit. A miss within 20 units also counts as
			// blocked.
			if (hit.transform.GetComponent<Abdu>()){
				return false;
			}
		}
		return true;
	}

	//check to see if I arrived at my destination
	public bool ArrivedAtDestination(float arrivedRadius){
		if (Vector3.Distance(transform.position, myAgent.currentDestination) < arrivedRadius){
			return true;
		}
		return false;
	}

	//Check to see if there's cover close by
	public bool IsCoverCloseBy(float dist){
		// Throws if GatherAllCoverPoints has not run, because _coverPoints is still null.
		if (_coverPoints.Length == 0){
			return false;
		}

		//Arbitrary value greater than the LOS, or the distance to the cover point I already hold
		//can't use float max since that will mess with the comparisons later.
		float shortestDist = currentCoverPoint ? DistanceToPosition(currentCoverPoint.transform.position) : 1000;

		//grab list of cover points
		for (int i = 0; i < _coverPoints.Length; i++){
			//can I see this cover point?
			if (!_coverPoints[i].isBusy && DistanceToPosition(_coverPoints[i].transform.position) < dist){
				//is my current cover not set?
				if (!currentCoverPoint){
					//set my current cover point
					currentCoverPoint = _coverPoints[i];
					//set the shortest distance to Abdu
					shortestDist = DistanceToPosition(currentCoverPoint.transform.position);
				}else{
					//are there any other cover points that are closer to me?
					if (DistanceToPosition(_coverPoints[i].transform.position) < shortestDist){
						//set my current cover to the closest, and free the one I held
						//(npc will go to the closest when they want to, they don't necessarily go to the closest any way)
						currentCoverPoint.isBusy = false;
						currentCoverPoint = _coverPoints[i];
						//reset the shortest distance
						shortestDist = DistanceToPosition(currentCoverPoint.transform.position);
					}
				}
			}
		}

		//if I actually found a cover point, set the cover to busy
		if (currentCoverPoint){
			currentCoverPoint.isBusy = true;
			return true;
		}else{
			return false;
		}
	}

	public Vector3 FindAttackPointOnCoverCircle(Vector3 target, bool clockwise){
		// Gives a point on the cover's radius, square to the line from the cover to the target;
		// the clockwise flag picks which side.
		Vector3 perp = Vector3.Cross(GrabDirection(_currentCoverPoint.transform.position, target),Vector3.up); //perp to dir
		return clockwise ? perp * _currentCoverPoint.radius + _currentCoverPoint.transform.position
						: -perp * _currentCoverPoint.radius + _currentCoverPoint.transform.position;

	}

	//grab all the cover points in a level
	public void GatherAllCoverPoints(){
		_coverPoints = FindObjectsOfType<CoverPoint>();
	}

	//go to a cover point
	public void TakeCoverFromTarget(Vector3 target){
		//grab direction vector between cover point and target
		//grab distance between Cover point and target
		//and add those to get a point behind the cover. utilizing cover better
		//lastly, add the range of the cover to expand positioning behind it

		//lastly, add current position to offset the position being set
		Vector3 whereToGoPos = (GrabDirection(target, currentCoverPoint.transform.position) 
		                        * (Vector3.Distance(currentCoverPoint.transform.position, target) + currentCoverPoint.radius) 
		                        	+ target);

		//if I arrived at destination, then stoppppp
		if (Vector3.Distance(whereToGoPos, transform.position) < 1){
			StopMoving();
			return;
		}

		MoveTo(whereToGoPos, false);
		LookAt(CurrentWayPoint());
	}

	//cancel cover and state
	public void CancelCover(){
		enemyBehaviour = EnemyBehaviour.AttackAbdu;
		_currentCoverPoint.isBusy = false;
		_currentCoverPoint = null;
	}

	//grab the position to spawn on
	public Vector3 CalculateSpawnPointToMoveTo(float safeRadius){
		//SELECT A SET OF POINTS CLOSE TO ABDU
		//SELECT A SET OF POINTS AWAY FROM ABDU
		//PRIORITIZE POINTS INFRONT OF US, INCREASE THE WEIGHTS
		//UPDATE DESTINATION TO SET OF POINTS

		_validSpawnPointsToPick.Clear();
		//form a list of spawn points that are close to abdu
		for (int i = 0; i < WaveManager.instance.accessibleSpawnPoints.Count; i++){
			_validSpawnPointsToPick.Add(WaveManager.instance.accessibleSpawnPoints[i]);
		}

		//remove spawn points around abdu that are in the safe distance defined
		//points we cannot remove
		for (int i = 0; i < spawnPoints.Length; i++){
			if (Vector3.Distance(spawnPoints[i].transform.position, _abdu.transform.position) < safeRadius){
				_validSpawnPointsToPick.Remove(spawnPoints[i]);
			}
		}

		//remove the point if it's farther away than the max possible distance
		//points that we cannot remove
		for (int i = 0; i < spawnPoints.Length; i++){
			if (Vector3.Distance(spawnPoints[i].transform.position, _abdu.transform.position) > _maxDistance){
				_validSpawnPointsToPick.Remove(spawnPoints[i]);
			}
		}

		//remove all points not in front of me
		for (int i = 0; i < spawnPoints.Length; i++){
			//direction from abdu to the spawn point
			Vector3 abduToSpawnDir = GrabDirection(_abdu.transform.position, spawnPoints[i].transform.position);
			//direction from abdu to me
			Vector3 abduToMe = GrabDirection(_abdu.transform.position, transform.position);
			//check if the point is in front of me
			if (Vector3.Dot(abduToSpawnDir, abduToMe) < 0){
				for (int j = 0; j < _validSpawnPointsToPick.Count; j++){
					//if the spawn point matches the valid points list and the current spawn point
					//tested for is valid (in front of me), remove the point from the current list
					if (_validSpawnPointsToPick[j] == spawnPoints[i]){
						_validSpawnPointsToPick.Remove(spawnPoints[i]);
						break;
					}
				}
			}
		}

		//given all my settings, the ideal spawning points to select are null.
		//therefore, default back to grabbing all accessible points
		if (_validSpawnPointsToPick.Count == 0){
			//reset list
			for (int i = 0; i < WaveManager.instance.accessibleSpawnPoints.Count; i++){
				_validSpawnPointsToPick.Add(WaveManager.instance.accessibleSpawnPoints[i]);
			}

			//pick random point and return transform
			int randIndex = UnityEngine.Random.Range(0, _validSpawnPointsToPick.Count);
			return _validSpawnPointsToPick[randIndex].transform.position;
		}

		//pick random point and return transform
		int rand = UnityEngine.Random.Range(0, _validSpawnPointsToPick.Count);
		return _validSpawnPointsToPick[rand].transform.position;
	}


	/// <summary>
	/// Runs a timed state for t seconds, then returns timedState to None; BreatheFire goes into
	/// Break instead. If the agent was not stunned at the start, a stun that lands partway through
	/// ends the wait early, so Update can start its own stun cooldown. If it was already stunned,
	/// the full time runs and isStunned is cleared at the end.
	/// </summary>
	private IEnumerator StateCoolDown(float t){
		float time = 0;
		//a stun will happen based off the animation
		//and then Update() will detect that the npc is stunned and call a stun cool down with the stun duration
		//enemy stuns cannot stun again when the npc has a stun timed state
		if (!myAgent.isStunned){
			// A stun that starts midway ends this cooldown at once. This stops an attack timer
			// from running over the stun.
			while (time < t && !myAgent.isStunned){
				time += Time.deltaTime;
				yield return null;
			}
		}
		else{
			while (time < t){
				time += Time.deltaTime;
				yield return null;
			}
		//we only skip the animation, so set stunned to false
			myAgent.isStunned = false;
		}
		//this is saying is there a onuris chargin range
		if (forOnuris && timedState != NPCTimedStates.Spawning){

			EventorSchedule e = Instantiate(npcEvents.eventOnurisGroundSlam, transform.position + Vector3.up * 0.5f, npcEvents.eventOnurisGroundSlam.transform.rotation) as EventorSchedule;
			Destroy(e.gameObject, 5);
			forOnuris.ResetScaleChargingRange();
			yield return new WaitForSeconds(_onurisVulnerableDuration);
			yield return new WaitForSeconds(0.2f);
		}
			// Puts back the base rotation speed, which CAttack may have replaced with the
			// breathing rotation speed.
			_currentProperties.movement.rotationSpeed = myAgent.agentProperties.agentProperties.movement.rotationSpeed;
		// Only the spawn cooldown turns the collider, renderers and vulnerability back on, because
		// Start switched them off while the spawn effect played.
		if (timedState == NPCTimedStates.Spawning){
			gameObject.collider.enabled = true;
			myAgent.isInvincible = false;
			Renderer[] rs = GetComponentsInChildren<Renderer>();
			foreach (Renderer r in rs){
				r.enabled = true;
			}
		}

		// BreatheFire chains into Break, so the fire breather stays out of None for
		// breakAfterBreathing more seconds.
		if (timedState == NPCTimedStates.BreatheFire){
			//special case for mummy, before we go back to None state, we call an additional
			//Break, a more fatigued state due to how quick they can rotate while breathing
			Break();
		}else if (timedState != NPCTimedStates.Stunned || !myAgent.isStunned){
			// A stun that cut this cooldown short keeps its state; the stun's own cooldown clears
			// isStunned before it ends here.
			timedState = NPCTimedStates.None;
		}
	}

	public void SpawnWard(Vector3 pos, HealingWard ward){
		Instantiate(ward, pos, ward.transform.rotation);
		timedState = NPCTimedStates.Attacking;
		state = NPCStates.PrimaryAttack;
		StartCoroutine(StateCoolDown(_spawnWardStateDuration));
	}
	
	//average group position to support
	public Vector3 GrabAveragePositionToSupport(float offset){


		//grab a cumulative average of how many agents are close to abdu farthaway
		Vector3 cumulativeAverageOfAbdusMinions = Vector3.zero;
		for (int i = 0; i < enemiesCloseToAbdu.Count; i ++){
			cumulativeAverageOfAbdusMinions += enemiesCloseToAbdu[i].transform.position;
		}

		// Throws no error on an empty list but divides by zero, giving NaN positions;
		// SetEnemiesCloseToAbdu must find at least one agent first.
		Vector3 dirToMinions = GrabDirection(cumulativeAverageOfAbdusMinions / enemiesCloseToAbdu.Count, transform.position);
		
		// Offsets from the group's average position toward this NPC by offset units.
		return cumulativeAverageOfAbdusMinions / enemiesCloseToAbdu.Count + dirToMinions * offset;
	}



	public void SetEnemiesCloseToAbdu(){

		//clear all enemies
		_enemiesCloseToAbdu.Clear();


		//add all enemies
		for (int i = 0; i < LevelManager.agents.Count; i ++){
			// Gathers agents within 10 units of Abdu, not counting this NPC.
			if (Vector3.Distance(LevelManager.agents[i].transform.position, abdu.transform.position) < _enemiesCloseToAbduRadius){
				if (LevelManager.agents[i] != myAgent){
					_enemiesCloseToAbdu.Add(LevelManager.agents[i]);
				}
			}
		}
	}


	public void Dodge(Vector3 target, float dodgeDistance, float dodgeSpeed){
		//change enemy behaviour to dodging, and make invicibile to the target
		enemyBehaviour = EnemyBehaviour.Dodge;
		// Shield and collider stay off until DodgeBullet ends. If a healing ward is present, no
		// dodge happens and they are turned back on at once.
		myAgent.isShielded = true;
		collider.enabled = false;
		StartCoroutine(DodgeBullet(target, dodgeDistance, dodgeSpeed));
	}

	private IEnumerator DodgeBullet(Vector3 target, float dodgeDistance, float dodgeSpeed){

		if (!myAgent.healingWard){
			//attack after dodging, an NPC does not dodge while healing
			bool isAttackAfterDodge = false;

			// Stops 1 unit short of Abdu, clamped at 0. When Abdu is within dodge range, the NPC
			// stops in front of him and melees.
			float distanceToAbdu = DistanceToPosition(_abdu.transform.position) - 1;
			Vector3 directionToAbdu = GrabDirection(transform.position, _abdu.transform.position);
			float distanceToCover = 0;
			//find a point to dodge to
			//if abdu is farther than dodgeDistance, we dodge that far, else stop right in front of Abdu and melee him :)
			if (distanceToAbdu > dodgeDistance){
				distanceToCover = dodgeDistance;
			}else if (distanceToAbdu <= dodgeDistance){
				isAttackAfterDodge = true;
				distanceToCover = distanceToAbdu;
			}

			//negativity check
			if (distanceToCover < 0){
				distanceToCover = 0;
			}

			Vector3 pointToDodgeTo = distanceToCover * directionToAbdu + transform.position;
			//increase speed
			//change acceleration massively so he can goto location the input location instantly
			agent.speed = dodgeSpeed;
			// High acceleration makes the dash reach full speed almost at once. The squashed scale
			// is the dodge's look, and both are restored afterward.
			agent.acceleration = 200;


			transform.localScale = new Vector3(1,0.1f, 1);
			//update location
			MoveTo(pointToDodgeTo, true);
			
			//if I don't have a path, wait until we actually do before we check arrival to destination
			while (!agent.hasPath){
				yield return null;
			}
			float t =0;
			// Gives up after 0.5 seconds even if the NPC has not arrived, so a blocked dodge
			// cannot hang.
			while (!ArrivedAtDestination(0.5f) && t < 0.5f){
				t += Time.deltaTime;
				MoveTo(pointToDodgeTo, true);
				Debug.DrawLine(transform.position, pointToDodgeTo, Color.white);
				yield return null;
			}

			//ok, done, restore values
			agent.speed = _currentProperties.movement.speed;
			agent.acceleration = _currentProperties.movement.acceleration;
			StopMoving();

			transform.localScale = Vector3.one;
			if (isAttackAfterDodge){
				MeleeAttack();
			}
			
			//after dodging, continue as normal
			enemyBehaviour = EnemyBehaviour.AttackAbdu;
		}
		//re enable vulnerability and capability to hit
		collider.enabled = true;
		myAgent.isShielded = false;
	}
	

	//emit sound events based off hit
	private void Hit(AttackTypes a){
		if (npcEvents.eventOnHit){
			EventorSchedule.RunAtTransformAsChild(npcEvents.eventOnHit, transform);
		}
	}


	/// <summary>
	/// True with probability percent chance: rand runs 1 to 100, so 0 is never true and 100 is
	/// always true.
	/// </summary>
	public bool Probability(int probability){
		int rand = Random.Range(1, 101);
		if (rand <= probability){
			return true;
		}else{
			return false;
		}
	}


	//keeep track of previous states, and if current new state is not equal to last
	//call animation(Primary() for instance)
	private void CallAnimationEvents(){
		// Plays an animation only when the state changes, so it is not restarted every frame.
		if (_previousState != state){
			if (state == NPCStates.Idle){
				if (npcAnimationEvents.Idle){
					animationController.NPCPlay(npcAnimationEvents.Idle);
				}
			}else if (state == NPCStates.Moving){
				if (npcAnimationEvents.Walk){
					animationController.NPCPlay(npcAnimationEvents.Walk);
				}
			}else if (state == NPCStates.PrimaryAttack){
				if (npcAnimationEvents.PrimaryAttack){
					animationController.NPCPlay(npcAnimationEvents.PrimaryAttack);
				}
			}else if (state == NPCStates.SecondaryAttack){
				if (npcAnimationEvents.SecondaryAttack){
					animationController.NPCPlay(npcAnimationEvents.SecondaryAttack);
				}
			}
		}
		_previousState = state;
	}

	private void GotHealed(){
		if (npcEvents.eventOnHealing){
			EventorSchedule e = Instantiate(npcEvents.eventOnHealing, transform.position, npcEvents.eventOnHealing.transform.rotation) as EventorSchedule;
			e.transform.parent = transform;
			Destroy(e.gameObject, 2);
		}
	}

	private void Spawned(){
		Renderer[] rs = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in rs){
			r.enabled = false;
		}
		Instantiate(npcEvents.eventOnSpawn, transform.position + Vector3.up * .2f, npcEvents.eventOnSpawn.transform.rotation);
	}
}
