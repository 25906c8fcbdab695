/*
 * Runs the wave sequence as a singleton. Start subscribes WaveStart and WaveEnd, collects chamber
 * zones and spawn points, and raises onWaveEnd after two end-of-frame waits so play begins between
 * waves. NewWave advances the wave number and, within enemyWaves, starts a spawning coroutine.
 * Earlier waves end once no agents remain; the last wave repeats until enough souls are collected.
 * Each spawn first fills the active spawn point list, from distance rings around Abdu or from
 * chamber membership, then picks one point at random. A separate loop drops shards whenever the
 * difficulty rating passes a growing threshold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveManager : MonoBehaviour {
	private static WaveManager _instance = null;
	private SpawnPoint[] allSpawnPoints;
	private ChamberZone[] chamberZones;
	/// <summary>
	/// Counts from 1 once a wave has begun: NewWave increments it before indexing enemyWaves[n -
	/// 1], so 0 means no wave has started.
	/// </summary>
	private int _currentWaveNumber = 0;
	private List <SpawnPoint> _accessibleSpawnPoints = new List<SpawnPoint>();
	private List <SpawnPoint> _activeSpawnPoints = new List<SpawnPoint>();
	/// <summary>
	/// AddRating only adds rating from this wave onward. ShardSpawner also forces far-ring shard
	/// spawns on exactly this wave number.
	/// </summary>
	public int _countDifficultyRatingAtWave = 7;

	public EnemyWave[] enemyWaves;
	public EnemyReferences enemyReferences;

	public bool SpawnShards = true;
	public Shard shard;
	/// <summary>
	/// After each shard the threshold grows by spawnShardDifficultyRatingIncrease, so with defaults
	/// shards need 20, then 40, then 60 rating points.
	/// </summary>
	public float spawnShardAtDifficultyRating = 20f;
	public float spawnShardDifficultyRatingIncrease = 20f;

    public float currentRating
    {
        get { return _currentRating; }
        set { _currentRating = value; }
    }

	private float _currentRating = 24f;
	private float _activeRadius = 0f;
	private float _innerRadius = 0f;
	/// <summary>
	/// The rings run from Abdu's position: close spans 2 to 8 units, medium 8 to 15 and far 15 to
	/// 25, with the inner bound passed separately to SetActiveSpawnPointsInActiveRadius.
	/// </summary>
	private float _closeRadius = 8f;
	private float _mediumRadius = 15f;
	private float _farRadius = 25f;

	public int soulsNeededToWin = 15;
	
	private int _shardNumber = 1;
	
	/// <summary>
	/// Reset at each phase start and set while only one agent remains during the waits.
	/// </summary>
	private bool _isLastEnemyLeft = false;
	/// <summary>
	/// The spawning coroutines wait while this is set. They then set it around SetActiveConditions
	/// and PickRandomSpawnPoint and clear it afterwards.
	/// </summary>
	private bool _isPickingSpawnPoint = false;

	public delegate void OnWaveEnd();
	public event OnWaveEnd onWaveEnd;
	
	public delegate void OnNewWave();
	public event OnNewWave onNewWave;
	
	public delegate void OnGameWon();
	public event OnGameWon onGameWon;
	
	private bool _isObjectiveComplete = false;
	
	public delegate void OnShardDrop();
	public event OnShardDrop onShardDrop;





    public void AddRating( float rating ) {

        // With the default 7 and, say, 10 waves, ratings accumulate on waves 7 to 9 only; earlier
        // waves and the final wave add nothing.
        if( _currentWaveNumber >= _countDifficultyRatingAtWave && _currentWaveNumber != enemyWaves.Length)

            _currentRating += rating;
    }

	public List <SpawnPoint> accessibleSpawnPoints {
		get { return _accessibleSpawnPoints; }
	}
	
	public static List<SpawnPoint> activeSpawnPoints {
		// These static accessors dereference _instance, so they work only after Awake has run on a
		// WaveManager.
		get { return _instance._activeSpawnPoints; }
	}
	
	public static int currentWaveNumber {
		set { _instance._currentWaveNumber = value; }
		get { return _instance._currentWaveNumber; }
	}

	public static WaveManager instance {
		get { return _instance; }
	}

	/// <summary>
	/// Each Awake overwrites the singleton, so if several WaveManagers exist, the last one to wake
	/// is used.
	/// </summary>
	void Awake() { _instance = this; }

	void Start() {
		onWaveEnd += WaveEnd;
		onNewWave += WaveStart;
		
		chamberZones = FindObjectsOfType<ChamberZone>();
		allSpawnPoints = FindObjectsOfType<SpawnPoint>();
		
		// The accessible list reflects only chambers that are accessible at the time of the call;
		// since the method is public, it can be called again later to rebuild the list.
		GrabAccessibleSpawnPoints();
		
		// WaitForFrame raises onWaveEnd after two end-of-frame yields, which sets
		// GameStates.isBetweenWaves before the first NewWave.
		StartCoroutine(WaitForFrame());
		
		if(SpawnShards) StartCoroutine(ShardSpawner());
	}
	
	/// <summary>
	/// With 5 waves, calls 1 to 4 run SpawnWave on enemyWaves[0] to [3], and the fifth call runs
	/// SpawnFinalWave on enemyWaves[4]. A sixth call clamps the number back to 5 and starts
	/// nothing.
	/// </summary>
	public void NewWave() {
		_currentWaveNumber ++;
        if (_currentWaveNumber < enemyWaves.Length)
        {
			StartCoroutine(SpawnWave(enemyWaves[_currentWaveNumber - 1].wave));
			
			if(onNewWave != null) onNewWave();
		}
        else if (_currentWaveNumber == enemyWaves.Length)
        {
			StartCoroutine(SpawnFinalWave(enemyWaves[_currentWaveNumber - 1].wave));
			
			// Souls restart at zero, so CheckIfObjectiveMet counts only souls gained during the
			// final wave.
			LevelManager.abdu.ClearSouls();
			StartCoroutine(CheckIfObjectiveMet());
			
			if(onNewWave != null) onNewWave();
		}else {
			_currentWaveNumber = enemyWaves.Length;
		}
	}
	
	
	
	private void WaveStart() {
		GameStates.isBetweenWaves = false;
	}
	
	private void WaveEnd() {
		GameStates.isBetweenWaves = true;
	}
	
	public bool isLastEnemyLeft {
		get { return _isLastEnemyLeft; }
	}
	
	private IEnumerator SpawnWave(WaveContainer wave) {
		
		// Phases run in order. Each phase may first wait, then spawns its groups. After the last
		// phase the coroutine waits for the arena to empty, pauses 3 seconds and raises the ending
		// event.
		for(int i = 0; i < wave.phases.Length; i++) {
			
			_isLastEnemyLeft = false;
			
			//has a count down!
			if(wave.phases[i].isTimeDelay || wave.phases[i].isStartWhenEnemiesLeft) {
				
				bool spawnNextPhase = false;
				float timer = 0f;
				
				while(!spawnNextPhase) {
					
					// Either condition ends the wait on its own. For example, timeDelay 10 with
					// enemiesLeft 2 starts the phase at 10 seconds or as soon as 2 or fewer agents
					// remain, whichever comes first.
					if(wave.phases[i].isTimeDelay) {
						timer += Time.deltaTime;
						if(timer > wave.phases[i].timeDelay) spawnNextPhase = true;
					}
					
					if(wave.phases[i].isStartWhenEnemiesLeft) {
						if(LevelManager.agents.Count <= wave.phases[i].enemiesLeft) spawnNextPhase = true;
					}
					
					// The last-enemy flag is raised here only for phases that wait on the enemy
					// count alone.
					if(!wave.phases[i].isTimeDelay && wave.phases[i].isStartWhenEnemiesLeft && LevelManager.agents.Count == 1) {
						_isLastEnemyLeft = true;
					}
					
					yield return null;
				}
			}
			
			//no count down happens? Just spawn it!
			for(int g = 0; g < wave.phases[i].groups.Length; g++) {
				// Group delays and then per-enemy delays come before every spawn. A group with
				// timeDelay 1 and three enemies of timeDelay 0.5 spawns at 1.5, 2 and 2.5 seconds.
				yield return new WaitForSeconds(wave.phases[i].groups[g].timeDelay);
				
				for(int e = 0; e < wave.phases[i].groups[g].group.enemies.Length; e++) {

					for(int j = 0; j < wave.phases[i].groups[g].group.enemies[e].howMany; j++) {
						
						_isPickingSpawnPoint = false;
						
						yield return new WaitForSeconds(wave.phases[i].groups[g].group.enemies[e].timeDelay);
						
						
						while(_isPickingSpawnPoint) yield return null;
						_isPickingSpawnPoint = true;
						
						// The active list is rebuilt for this group's spawn type right before each
						// pick, because the ring depends on where Abdu is now.
						SetActiveConditions(wave.phases[i].groups[g].spawnType);
						SpawnEnemy(PickRandomSpawnPoint(), wave.phases[i].groups[g].group.enemies[e].enemyType);
						
						_isPickingSpawnPoint = false;
					}
				}
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		//wait until # of agents == 0
		while(LevelManager.agents.Count != 0) {
			if(LevelManager.agents.Count == 1) {
				_isLastEnemyLeft = true;
			}
			
			yield return null;
		}
		
		//wave is over! But give some time until before announcing;
		yield return new WaitForSeconds(3f);
		
		// Compares the wave number as it stands when the 3-second pause ends.
		if(currentWaveNumber == enemyWaves.Length) {
			if(onGameWon != null) onGameWon();
		}else {
			if(onWaveEnd != null) onWaveEnd();
		}
	}

    //Final wave has no end!
    public bool isObjectiveComplete {
		get { return _isObjectiveComplete; }
		// Once true, every wait in SpawnFinalWave gives up, and CheckIfObjectiveMet stops polling.
		set { _isObjectiveComplete = value; }
	}
	
	/// <summary>
	/// Mirrors SpawnWave, but each wait also checks _isObjectiveComplete, so collecting enough
	/// souls stops spawning mid-phase. If every agent dies before that, the coroutine starts itself
	/// again with the same wave, so the final wave keeps repeating.
	/// </summary>
	private IEnumerator SpawnFinalWave(WaveContainer wave) {
		
		if(!_isObjectiveComplete) {
			for(int i = 0; i < wave.phases.Length; i++) {
				
				_isLastEnemyLeft = false;
				
				//has a count down!
				if(wave.phases[i].isTimeDelay || wave.phases[i].isStartWhenEnemiesLeft) {
					
					bool spawnNextPhase = false;
					float timer = 0f;
					
					while(!spawnNextPhase && !_isObjectiveComplete) {
						
						if(wave.phases[i].isTimeDelay) {
							timer += Time.deltaTime;
							if(timer > wave.phases[i].timeDelay) spawnNextPhase = true;
						}
						
						if(wave.phases[i].isStartWhenEnemiesLeft) {
							if(LevelManager.agents.Count <= wave.phases[i].enemiesLeft) spawnNextPhase = true;
						}
						
						if(!wave.phases[i].isTimeDelay && wave.phases[i].isStartWhenEnemiesLeft && LevelManager.agents.Count == 1) {
							_isLastEnemyLeft = true;
						}
						
						yield return null;
					}
				}
				
				//no count down happens? Just spawn it!
				if(!_isObjectiveComplete) {
					for(int g = 0; g < wave.phases[i].groups.Length; g++) {
						
						
						
						float groupDelayTimer = 0f;
						// Delays are counted by hand with deltaTime instead of WaitForSeconds, so
						// that the objective flag can cut a delay short within one frame.
						while(groupDelayTimer < wave.phases[i].groups[g].timeDelay && !_isObjectiveComplete) {
							
							groupDelayTimer += Time.deltaTime;
							yield return null;
							
						}
						
						if(!_isObjectiveComplete) {
							for(int e = 0; e < wave.phases[i].groups[g].group.enemies.Length; e++) {
							
								
								
								for(int j = 0; j < wave.phases[i].groups[g].group.enemies[e].howMany; j++) {
									
									_isPickingSpawnPoint = false;
									
									float enemyDelayTimer = 0f;
									while(enemyDelayTimer < wave.phases[i].groups[g].group.enemies[e].timeDelay && !_isObjectiveComplete) {
										
										enemyDelayTimer += Time.deltaTime;
										yield return null;
										
									}
								
									
									
									if(!_isObjectiveComplete) {
										while(_isPickingSpawnPoint) yield return null;
										_isPickingSpawnPoint = true;
										
										SetActiveConditions(wave.phases[i].groups[g].spawnType);
										SpawnEnemy(PickRandomSpawnPoint(), wave.phases[i].groups[g].group.enemies[e].enemyType);
										
										_isPickingSpawnPoint = false;
									}
								}
							}
						}
					}
					
					yield return new WaitForEndOfFrame();
				}
			}
		}
		
		//wait until # of agents == 0
		while(LevelManager.agents.Count != 0 && !_isObjectiveComplete) {
			if(LevelManager.agents.Count == 1) {
				_isLastEnemyLeft = true;
			}
			
			yield return null;
		}
		
		//wave is over! But give some time until before announcing;
		if(!_isObjectiveComplete) {
			// This starts a new coroutine and lets the current one finish, so the repeats run one
			// after another and do not nest.
			StartCoroutine(SpawnFinalWave(wave));
		}else {
			// Remaining agents are removed first, then onWaveEnd marks the game as between waves,
			// then onGameWon fires.
			LevelManager.DestroyAllAgents();
			if(onWaveEnd != null) onWaveEnd();
			
			if(onGameWon != null) onGameWon();
		}
	}
	
	/// <summary>
	/// Polls once per frame and stops once the flag is true, whether this loop or the public setter
	/// set it.
	/// </summary>
	private IEnumerator CheckIfObjectiveMet() {
		while(!_isObjectiveComplete) {
			if(LevelManager.abdu.currentSouls >= soulsNeededToWin) {
				_isObjectiveComplete = true;
			}
			
			yield return null;
		}
	}
	
	
	
	
	
	/// <summary>
	/// Loops for the lifetime of the component. With the initial rating 24 and threshold 20, the
	/// first check passes at once, leaving rating 4 and a next threshold of 40.
	/// </summary>
	private IEnumerator ShardSpawner() {
		
		while(true) {
			
			if(_currentRating >= spawnShardAtDifficultyRating) {
				
				while(_isPickingSpawnPoint) yield return null;
				_isPickingSpawnPoint = true;
				
				// Outside the difficulty-start wave, a shard goes to a chamber without Abdu when
				// two or more chambers are open; otherwise it goes to the far ring.
				if(currentWaveNumber != _countDifficultyRatingAtWave) {
					if(IsMoreThanOneRoomAccessible()) {
						_shardNumber ++;
						SetActiveConditions(SpawnType.OutsideChamber);
					}else {
						_shardNumber ++;
						SetActiveConditions(SpawnType.FarFromAbdu);
					}
				}else {
					_shardNumber ++;
					SetActiveConditions(SpawnType.FarFromAbdu);
				}
				
				
				if(onShardDrop != null) onShardDrop();
				
				
				// The shard appears 0.75 units above the chosen spawn point.
				Instantiate(shard, PickRandomSpawnPoint().transform.position + Vector3.up * 0.75f, shard.transform.rotation);
				// Any surplus carries over: rating 47 against threshold 40 leaves 7 toward the
				// next, higher threshold.
				_currentRating -= spawnShardAtDifficultyRating;
				spawnShardAtDifficultyRating += spawnShardDifficultyRatingIncrease;
				_isPickingSpawnPoint = false;
			}
			
			yield return null;
		}
	}
	
	
	
	
	
	/// <summary>
	/// Rebuilds the list from scratch, adding the spawn points of every chamber that is accessible
	/// right now.
	/// </summary>
	public void GrabAccessibleSpawnPoints() {
		_accessibleSpawnPoints.Clear();
		for(int i = 0; i < chamberZones.Length; i++) {
			if(chamberZones[i].isAccessible) {
				for(int j = 0; j < chamberZones[i].mySpawnPoints.Count; j++) {
					_accessibleSpawnPoints.Add(chamberZones[i].mySpawnPoints[j]);
				}
			}
		}
	}
	
	
	
	
	
	
	//look for spawn points in a radius!
	private void SetActiveConditions(SpawnType spawnType) {
		// Each distance type falls back outward when its ring is empty: close to medium, medium to
		// far, and far to RandomSpawn. The _innerRadius field only drives the gizmo, because the
		// inner bound actually used is the argument, so close excludes points nearer than 2 units.
		switch(spawnType) {
			case SpawnType.CloseFromAbdu:
				_activeRadius = _closeRadius;
				_innerRadius = 0f;
				
				if(!SetActiveSpawnPointsInActiveRadius( 2f )) SetActiveConditions(SpawnType.MediumFromAbdu);
				break;
				
				
				
			case SpawnType.MediumFromAbdu:
				_activeRadius = _mediumRadius;
				_innerRadius = _closeRadius;
				
				if(!SetActiveSpawnPointsInActiveRadius( _closeRadius )) SetActiveConditions(SpawnType.FarFromAbdu);
				break;
				
				
				
			case SpawnType.FarFromAbdu:
				_activeRadius = _farRadius;
				_innerRadius = _mediumRadius;
				
				if(!SetActiveSpawnPointsInActiveRadius( _mediumRadius )) SetActiveConditions(SpawnType.RandomSpawn);
				break;
			// Prefers accessible chambers that Abdu is not in; SetActiveSpawnPointsInChambers
			// falls back to Abdu's chambers if none qualify.
			case SpawnType.OutsideChamber:
				_innerRadius = 0f;
				_activeRadius = 0f;
				SetActiveSpawnPointsInChambers(false);
				break;
				
				
				
			// Uses only accessible chambers that report Abdu inside.
			case SpawnType.RandomSpawn:
				_innerRadius = 0f;
				_activeRadius = 0f;
				SetActiveSpawnPointsInChambers(true);
				break;
		}
	}
	
	/// <summary>
	/// Returns false when no Abdu exists or no accessible point lies in the ring; callers use false
	/// to widen the search.
	/// </summary>
	private bool SetActiveSpawnPointsInActiveRadius(float innerRadius) {
		if(LevelManager.abdu) {
			activeSpawnPoints.Clear();
			ResetAllSpawnPointsToNotActive();
			
			//favor the spawn points that aren't between the agents and Abdu!
			if(LevelManager.agents.Count > 0) {
				Vector3 avgAgentsPos = AveragePositionOfAgents(); 
				// The direction from the agents' average position to Abdu. With agents at x = 0
				// and Abdu at x = 10, a point at x = 20 gives a dot of −1 and is kept, while one
				// at x = 5 gives +1 and is rejected.
				Vector3 arenaToAbduDir = (LevelManager.abdu.transform.position - avgAgentsPos).normalized;
				
				for(int i = 0; i < _accessibleSpawnPoints.Count; i++) {
					Vector3 spawnPointToAbduDir = (LevelManager.abdu.transform.position - _accessibleSpawnPoints[i].transform.position).normalized;
					
					if(Vector3.Distance(LevelManager.abdu.transform.position, _accessibleSpawnPoints[i].transform.position) <= _activeRadius &&
						Vector3.Distance(LevelManager.abdu.transform.position, _accessibleSpawnPoints[i].transform.position) >= innerRadius &&
						Vector3.Dot(spawnPointToAbduDir, arenaToAbduDir) < 0f) {
						
						_accessibleSpawnPoints[i].isActive = true;
						activeSpawnPoints.Add(_accessibleSpawnPoints[i]);
						
					}else {
						_accessibleSpawnPoints[i].isActive = false;
					}
				}
				
				if(activeSpawnPoints.Count > 0) return true;
			}
			
			// Reached only with an empty active list, so this pass adds every ring point
			// regardless of side without duplicating earlier entries.
			for(int i = 0; i < _accessibleSpawnPoints.Count; i++) {
				
				//inside of the active spawn range!
				if(Vector3.Distance(LevelManager.abdu.transform.position, _accessibleSpawnPoints[i].transform.position) <= _activeRadius &&
					Vector3.Distance(LevelManager.abdu.transform.position, _accessibleSpawnPoints[i].transform.position) >= innerRadius) {
					
					//activates ALL available spawn points
					_accessibleSpawnPoints[i].isActive = true;
					activeSpawnPoints.Add(_accessibleSpawnPoints[i]);
					
				}else {
					_accessibleSpawnPoints[i].isActive = false;
				}
			}
			
			if(activeSpawnPoints.Count > 0) {
				return true;
			}else {
				return false;
			}
		}
		return false;
	}
	
	private Vector3 AveragePositionOfAgents() {
		Vector3 pos = Vector3.zero;
		
		for(int i = 0; i < LevelManager.agents.Count; i++) {
			pos += LevelManager.agents[i].transform.position;
		}
		
		// Called only after checking that at least one agent exists, so the count is never zero
		// here.
		pos /= LevelManager.agents.Count;
		return pos;
	}
	
	private void SetActiveSpawnPointsInChambers(bool isAbduIn) {
		activeSpawnPoints.Clear();
		ResetAllSpawnPointsToNotActive();
		
		//find the abdu-not-in chambers first!
		if(!isAbduIn) {
			// When not asked for Abdu's chambers, it first collects points from the accessible
			// chambers Abdu is not in.
			for(int i = 0; i < chamberZones.Length; i++) {
				if(chamberZones[i].isAccessible && !chamberZones[i].isAbduIn) {
					for(int j = 0; j < chamberZones[i].mySpawnPoints.Count; j++) {
						chamberZones[i].mySpawnPoints[j].isActive = true;
						activeSpawnPoints.Add(chamberZones[i].mySpawnPoints[j]);
					}
				}
			}
		}
		
		// Abdu's chambers are used when explicitly asked for, or as a fallback when the first pass
		// found nothing.
		if(isAbduIn || (!isAbduIn && activeSpawnPoints.Count == 0)) {
			for(int i = 0; i < chamberZones.Length; i++) {
				if(chamberZones[i].isAccessible && chamberZones[i].isAbduIn) {
					for(int j = 0; j < chamberZones[i].mySpawnPoints.Count; j++) {
						chamberZones[i].mySpawnPoints[j].isActive = true;
						activeSpawnPoints.Add(chamberZones[i].mySpawnPoints[j]);
					}
				}
			}
		}
	}
	
	private SpawnPoint PickRandomSpawnPoint() {
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to Count −
		// 1.
		if(_activeSpawnPoints.Count != 0) {
			return _activeSpawnPoints[Random.Range(0, _activeSpawnPoints.Count)];
		}else {
			// With no active points, it returns the first spawn point, in FindObjectsOfType order,
			// lying within 10 units of Abdu, and null if there is none.
			for(int i = 0; i < allSpawnPoints.Length; i++) {
				if(Vector3.Distance(allSpawnPoints[i].transform.position, LevelManager.abdu.transform.position) < 10f) {
					return allSpawnPoints[i];
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// This covers every spawn point, not only the accessible ones, so points from chambers that
	/// have since closed do not stay active.
	/// </summary>
	private void ResetAllSpawnPointsToNotActive() {
		for(int i = 0; i < allSpawnPoints.Length; i++) {
			allSpawnPoints[i].isActive = false;
		}
	}
	



	
	/// <summary>
	/// Draws the outer ring in yellow and the inner ring in red, taken from the last
	/// SetActiveConditions call.
	/// </summary>
	private void OnDrawGizmos() {
		if(LevelManager.instance != null && LevelManager.abdu) {
			Gizmos.color = Color.yellow;
			CalculationLab.GizmoDrawRing(LevelManager.abdu.transform.position, _activeRadius);
			Gizmos.color = Color.red;
			CalculationLab.GizmoDrawRing(LevelManager.abdu.transform.position, _innerRadius);
		}
	}
	
	private void SpawnEnemy(SpawnPoint p, EnemyType e) {
		
		// The offset falls in a square, not a circle: radiusOffset 2 puts x and z each anywhere
		// from −2 to 2 around the point.
		Vector3 randomOffset = new Vector3(Random.Range(-p.radiusOffset, p.radiusOffset), 0f, Random.Range(-p.radiusOffset, p.radiusOffset));
		Vector3 randomPosition = randomOffset + p.transform.position;
        
        if (e == EnemyType.Scarrab)
        {
            // Each enemy type maps to its prefab in enemyReferences; a type not matched below
            // spawns nothing.
            Instantiate(
                    enemyReferences.scarrab.gameObject,
                    randomPosition,
                    enemyReferences.scarrab.transform.rotation);
        }
        else if (e == EnemyType.RangedSkeleton)
        {
            Instantiate(
                    enemyReferences.skeleton.gameObject,
                    randomPosition,
                    enemyReferences.skeleton.transform.rotation);
        }
        else if (e == EnemyType.PharoahHead)
        {
            Instantiate(
                    enemyReferences.pharoahHead.gameObject,
                    randomPosition,
                    enemyReferences.pharoahHead.transform.rotation);
        }
        else if (e == EnemyType.Aten)
        {
            Instantiate(
                    enemyReferences.aten.gameObject,
                    randomPosition,
                    enemyReferences.aten.transform.rotation);
        }
        else if (e == EnemyType.Mummy)
        {
            Instantiate(
                    enemyReferences.mummy.gameObject,
                    randomPosition,
                    enemyReferences.mummy.transform.rotation);
        }
        else if (e == EnemyType.Hathor)
        {
            Instantiate(
                    enemyReferences.hathor.gameObject,
                    randomPosition,
                    enemyReferences.hathor.transform.rotation);
        }
        else if (e == EnemyType.Onuris)
        {
            Instantiate(
                    enemyReferences.onuris.gameObject,
                    randomPosition,
                    enemyReferences.onuris.transform.rotation);
        }
        else if (e == EnemyType.GoldenScarrab)
        {
            Instantiate(
                    enemyReferences.goldenScarrab.gameObject,
                    randomPosition,
                    enemyReferences.goldenScarrab.transform.rotation);
        }
	}
	
	private bool IsMoreThanOneRoomAccessible() {
		int count = 0;
		
		for(int i = 0; i < chamberZones.Length; i++) {
			if(chamberZones[i].isAccessible) count ++;
		}
		
		// True for two or more accessible chambers, which lets OutsideChamber find a room without
		// Abdu.
		if(count >= 2) return true;
		return false;
	}
	
	private IEnumerator WaitForFrame() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// Start subscribes WaveEnd before starting this coroutine, so the event has a handler
		// here.
		onWaveEnd();
	}
}
