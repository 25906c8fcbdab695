/*
 * Drives the player character each frame: it reads keyboard and joystick input, moves and turns
 * the agent, starts attacks and rolls, and keeps upgrades, souls, shards and potions. It tracks
 * two states. _state is the locomotion state, rebuilt every frame by UpdateState. _timedState is
 * the current action, set by the attack and roll handlers and cleared by StateCoolDown coroutines,
 * which only clear it if it is still the action they started with. Awake publishes the instance
 * and Start runs Initialize. Initialize loads upgrades from PlayerPrefs, spawns the weapons,
 * subscribes the handlers to the attack and roll events and computes stats. Update then gates all
 * input behind the dead, paused, shop and disabled flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The static instance property returns whichever Abdu ran Awake last, because Awake overwrites
/// _instance without checking.
/// </summary>
public class Abdu : AgentBrain
{
#region abduEvents
		public AbduEvents abduEvents;
		public AbduAudio abduAudio;
#endregion

#region Variables

		/// <summary>
		/// Rebuilt from input on every unpaused frame, so values set from outside only last until
		/// the next UpdateState.
		/// </summary>
		private AbduStates _state = AbduStates.Idle;
		/// <summary>
		/// The action in progress. Basic attacks only start when this is None, and each
		/// StateCoolDown coroutine clears it only if it still holds the value that coroutine was
		/// started with.
		/// </summary>
		private AbduTimedStates _timedState;
	
		//Player Input
		private bool _isStrafeOn;
		public AbduControls abduControls;
		public AbduAttackProperties abduAttackProperties;
	
		//StateModifierForeachAttackForeachState
		private float _abduStateMovementModifier = 1;
		public AbduMovementStateModifiers movementStateModifiers;
		/// <summary>
		/// Rate per second at which Update raises the movement modifier back to 1 after an action;
		/// from 0.4 it takes (1 - 0.4) / 3 = 0.2 seconds.
		/// </summary>
		private float _modifierSpeed = 3f;
	
		//Roll
		private bool _isRollOffCoolDown = true;

		//Abdu Movement
		private Vector3 _inputVelocity = Vector3.zero;
		/// <summary>
		/// Rewritten by UpdateStats from _baseProperties plus the upgrades, so repeated stat
		/// updates never compound on each other.
		/// </summary>
		private AgentProperties _currentProperties;
		private AgentProperties _baseProperties;
	
		//Soul Collection
		private int _currentSouls;
		private int _currentShards;
		private float _soulAttractionDistance = 4;
	
		//For Getting insides of shoppg and preventing control movements
		private bool _isInShop;
		
	 	public AnimationController animationController;
 	//Melee and Ranged Attacks
	 	public MeleeAttacks basicMeleeAttack;
	 	public MeleeAttacks chargeMeleeAttack;
	 	public RangeAttacks basicRangeAttack;
	 	public RangeAttacks chargeRangeAttack;
	 	private float _meleeDamage;
	 	private float _rangeDamage;
	
		/// <summary>
		/// Percent fields are fractions used as (1 + value), so 0.2 means twenty percent more.
		/// </summary>
		private float _percentIncreaseInDamage;
		private float _percentIncreaseInMeleeDamage;
		private float _percentIncreaseInRangeDamage;
	
		//vitality
		private float _percentIncreaseInHealth;
		private float _percentIncreaseInAgility;
		/// <summary>
		/// When on, Update adds _healthRegenAmount once after more than one second has built up,
		/// then resets the timer to zero.
		/// </summary>
		private bool _isHealthRegen;
		private int _healthRegenAmount;
		
		//For Potions
		private int _maxPotions = 2;
		/// <summary>
		/// Cap used instead of _maxPotions once vitality reaches tier 2 or a vitality upgrade
		/// unlocks it.
		/// </summary>
		private int _upgradedMaxPotions =5;
		private int _currentPotions = 2;
		/// <summary>
		/// Percent of max health restored per potion; 50 on a max of 200 heals 100.
		/// </summary>
		public float potionPercentageIncrease = 50;
	
		//Stats For Upgarde
		private int _strengthUpgrade;
		private int _dexterityUpgrade;
		private int _vitalityUpgrade;
		private int _agilityUpgrade;
	
		//UpgradeState
		private int _agilityTierLevel;
		/// <summary>
		/// Tier levels are read from PlayerPrefs in Initialize and rise by one per upgrade call,
		/// whatever amount is added. A saved tier of 2 or more brings back the matching unlock on
		/// the next load.
		/// </summary>
		private int _dexterityTierLevel;
		private int _strengthTierLevel;
		private int _vitalityTierLevel;
		
		/// <summary>
		/// The charge flags decide whether a basic attack starts the hold-to-charge watcher. The
		/// agility flag allows a quick second roll, and the vitality flag raises the potion cap.
		/// </summary>
		private bool _isUnlockedChargeMeleeAttack;
		private bool _isUnlockedChargeRangedAttack;
		private bool _isUnlockedVitalityUpgrade;
		private bool _isUnlockedAgilityUpgrade;
	
		/// <summary>
		/// CheckForAttacks reads these every frame; Initialize also hides the matching weapon when
		/// one starts false.
		/// </summary>
		private bool _isMeleeOn = true;
		private bool _isRangeOn = true;
	
		/// <summary>
		/// Recomputed at the end of each unpaused Update from the current and maximum potion
		/// counts.
		/// </summary>
		private bool _isPotionsFull = true;
			
		
		/// <summary>
		/// Set in the inspector to a prefab; SpawnWeaponsAndMesh replaces this field, rangeWeapon
		/// and animationController with the spawned instances.
		/// </summary>
		public MeleeWeapon meleeWeapon;
		
		public Transform rangeWeapon;
		public Dial dial;
		public ChargingRange chargingRange;
		/// <summary>
		/// Optional; Update only draws the aim line when this is assigned.
		/// </summary>
		public LineRenderer crossBowLine;
		
		private TrailRenderer _meleeTrail;
		
		/// <summary>
		/// Start point of the aim line, and the rotation used for arrows when no lock-on target is
		/// found.
		/// </summary>
		public Transform spawnPointForArrow;
	
		
		//Singleton
		private static Abdu _instance = null;
		
		//Events
		public delegate void OnStrafe();
		public event OnStrafe onStrafe;
	
		public delegate void OnStrafeOff();
		public event OnStrafeOff onStrafeOff;
	
		public delegate void OnRoll();
		public event OnRoll onRoll;
	
		public delegate void OnBasicMeleeAttack();
		/// <summary>
		/// Initialize subscribes Abdu's own handlers to the attack, charge and roll events, which
		/// is why CheckForAttacks can invoke the attack events without a null check once Start has
		/// run.
		/// </summary>
		public event OnBasicMeleeAttack onBasicMeleeAttack;
	
		public delegate void OnChargeMelee();
		public event OnChargeMelee onChargeMelee;
	
		public delegate void OnChargeMeleeAttack();
		public event OnChargeMeleeAttack onChargeMeleeAttack;
	
		public delegate void OnBasicRangeAttack();
		public event OnBasicRangeAttack onBasicRangeAttack;
	
		public delegate void OnChargeRange();
		public event OnChargeRange onChargeRange;
	
		public delegate void OnChargeRangeAttack();
		public event OnChargeRangeAttack onChargeRangeAttack;
	
		public delegate void OnSoulsCollected();
		public event OnSoulsCollected onSoulsCollected;
	
		public delegate void OnPotionUsed();
		public event OnPotionUsed onPotionsUsed;
	
		public delegate void OnShardCollected();
		public event OnShardCollected onShardCollected;
	
		public delegate void OnPotionsBought();
		public event OnPotionsBought onPotionsBought;
		
#endregion
private DOTToAbdu _fire;
private bool _isStateAnimationCalled;
public bool isDisableControls;	
private float _healthRegenTime;
/// <summary>
/// Counts rolls in the current chain; RollCoolDown raises it and the agility branch of CheckForRoll
/// uses it to allow one quick follow-up roll.
/// </summary>
private int _rollCount;
private AbduStates _previousState= AbduStates.Idle;
/// <summary>
/// Multiplies the charge hold time in both charge watchers; 0.5 halves the extra hold needed.
/// </summary>
private float _chargeModifier = 1;
/// <summary>
/// Static and true from the start of a roll until that roll's StateCoolDown finishes.
/// </summary>
public static bool isAbduRolling;
/// <summary>
/// Charge effect spawned while an attack button is held. It is destroyed on early release, on a
/// charge attack, on a roll, or when a roll cooldown starts.
/// </summary>
private EventorSchedule currentChargeEvent;
/// <summary>
/// Set by Death; from then on Update does nothing past the walk particle toggle.
/// </summary>
private bool _isDead;
private bool _isHitSoundRunning;
private bool _isCollectSoulSoundCD;
#region Properties

		//Singleton
		public static Abdu instance
		{
				get{ return _instance;}
		}
	
//		Position for debug
		private Vector3 _pos1 = Vector3.zero;
		private Vector3 _pos2 = Vector3.zero;
	
		//CrossBow
		private Vector3 _directionToDrawLineIn = Vector3.zero;
		private float _drawDistance = 14;
		/// <summary>
		/// Minimum seconds between hurt sounds; hits during this gap play no sound.
		/// </summary>
		private float _hurtSoundCD = 0.5f;
						/// <summary>
						/// Last aim line ends, set by DrawLineForCrossBow and zero while the
						/// crossbow is hidden.
						/// </summary>
						public Vector3 pos1
		{
				get{ return _pos1;}
		}
		public Vector3 pos2
		{
				get{ return _pos2;}
		}

    public AbduStates state 
    {
        get{ return _state;}
        set{ _state = value;}
    }

    public AbduTimedStates timedState
    {
        get{ return _timedState;}
    }

    public AgentProperties currentProperties
    {
        get{ return _currentProperties;}
    }

    public float soulAttractionDistance
    {
        get{ return _soulAttractionDistance;}
        set{ _soulAttractionDistance = value;}
    }

    public int currentSouls
    {
        get{ return _currentSouls;}
        set{ _currentSouls = value;}
    }

    public int currentShards
    {
        get{ return _currentShards;}
        set{ _currentShards = value;}
    }

    public bool isInShop
    {
        get{ return _isInShop;}
        set{ _isInShop = value;}
    }

    public float meleeDamage
    {
        get{ return _meleeDamage; }
        set{ _meleeDamage = value; }
    }

    public float rangeDamage
    {
        get{ return _rangeDamage; }
        set{ _rangeDamage = value; }
    }

    public float percentIncreaseInDamage
    {
        get{ return _percentIncreaseInDamage; }
        set{ _percentIncreaseInDamage = value; }
    }

    public float percentIncreaseInMeleeDamage
    {
        get{ return _percentIncreaseInMeleeDamage; }
        set{ _percentIncreaseInMeleeDamage = value; }
    }

    public float percentIncreaseInRangeDamage
    {
        get{ return _percentIncreaseInRangeDamage; }
        set{ _percentIncreaseInRangeDamage = value; }
    }

    /// <summary>
    /// Setter-only values like this one only affect stats the next time UpdateStats runs.
    /// </summary>
    public float percentIncreaseInHealth
    {
       
        set{ _percentIncreaseInHealth = value; }
    }

    public float percentIncreaseInAgility
    {
      
        set{ _percentIncreaseInAgility = value; }
    }

    public bool isHealthRegen
    {
       
        set{ _isHealthRegen = value; }
    }

    public int healthRegenAmount
    {
       
        set{ _healthRegenAmount = value; }
    }

    public int strengthUpgrade
    {
        get{ return _strengthUpgrade; }
        set{ _strengthUpgrade = value; }
    }

    public int dexterityUpgrade
    {
        get{ return _dexterityUpgrade; }
        set{ _dexterityUpgrade = value; }
    }

    public int vitalityUpgrade
    {
        get{ return _vitalityUpgrade; }
        set{ _vitalityUpgrade = value; }
    }

    public int agilityUpgrade
    {
        get{ return _agilityUpgrade; }
        set{ _agilityUpgrade = value; }
    }

    public int maxPotions
    {
        get{ return _maxPotions; }
        set{ _maxPotions = value; }
    }

    public int currentPotions
    {
        get{ return _currentPotions; }
        set{ _currentPotions = value; }
    }

    public int agilityTierLevel
    {
        get{ return _agilityTierLevel; }
        set{ _agilityTierLevel = value; }
    }

    public int dexterityTierLevel
    {
        get{ return _dexterityTierLevel; }
        set{ _dexterityTierLevel = value; }
    }

    public int strengthTierLevel
    {
        get{ return _strengthTierLevel; }
        set{ _strengthTierLevel = value; }
    }

    public int vitalityTierLevel
    {
        get{ return _vitalityTierLevel; }
        set{ _vitalityTierLevel = value; }
    }

    public bool isUnlockedChargeMeleeAttack
    {
      
        set{ _isUnlockedChargeMeleeAttack = value; }
    }

    public bool isUnlockedChargeRangedAttack
    {
        
        set{ _isUnlockedChargeRangedAttack = value; }
    }

    public bool isUnlockedVitalityUpgrade
    {
        
        set{ _isUnlockedVitalityUpgrade = value; }
    }

    public bool isUnlockedAgilityUpgrade
    {
       
        set{ _isUnlockedAgilityUpgrade = value; }
    }

    public bool isMeleeOn
    {
       
        set{ _isMeleeOn = value; }
    }

    public bool isRangeOn
    {
       
        set{ _isRangeOn = value; }
    }

    public bool isPotionsFull
    {
      
        get{ return _isPotionsFull;}
    }

    public DOTToAbdu fire
    {
        get{return _fire;}
        set{_fire = value;}
    }
    public float chargeModifier
    {
        get{return _chargeModifier;}
        set{_chargeModifier = value;}
    }

#endregion
		/// <summary>
		/// Sets the singleton here rather than in Start so other objects can find the instance
		/// during their own Start.
		/// </summary>
		void Awake()
		{
				_instance = this;
		}

    void Start ()
    {
        Initialize();
    }

    /// <summary>
    /// The order matters. Tiers must be read before the unlocks are derived from them.
    /// SpawnWeaponsAndMesh must run before anything uses meleeWeapon, rangeWeapon or
    /// animationController. The upgrade amounts and the property copies must exist before
    /// UpdateStats.
    /// </summary>
    private void Initialize()
    {
		_strengthTierLevel = PlayerPrefs.GetInt("StrengthTier",0);
		_agilityTierLevel = PlayerPrefs.GetInt("AgilityTier",0);
		_dexterityTierLevel = PlayerPrefs.GetInt("DexterityTier",0);
		_vitalityTierLevel = PlayerPrefs.GetInt("VitalityTier",0);
		
		// A tier of 2 or more restores the unlock granted at that tier, so unlocks survive a
		// reload without being saved themselves.
		if(_strengthTierLevel >= 2)
		{
			_isUnlockedChargeMeleeAttack = true;
		}
		if(_agilityTierLevel >= 2)
		{
			_isUnlockedAgilityUpgrade = true;
		}
		if(_dexterityTierLevel >= 2)
		{
			_isUnlockedChargeRangedAttack = true;
		}
		if(_vitalityTierLevel >= 2)
		{
			_isUnlockedVitalityUpgrade = true;
			_maxPotions = _upgradedMaxPotions;
		}
		
		_strengthUpgrade = PlayerPrefs.GetInt("Strength",0);
		_agilityUpgrade = PlayerPrefs.GetInt("Agility",0);
		_dexterityUpgrade = PlayerPrefs.GetInt("Dexterity",0);
		_vitalityUpgrade = PlayerPrefs.GetInt("Vitality",0);
				
		SpawnWeaponsAndMesh();
	
        basicMeleeAttack.myOwner = myAgent;
        chargeMeleeAttack.myOwner = myAgent;
        basicRangeAttack.myOwner = myAgent;
        chargeRangeAttack.myOwner = myAgent;
        myAgent.isNPC = false;

        // Two AgentProperties are built from the agent's data: UpdateStats writes into the first
        // and reads the second as its unchanging base.
        _currentProperties = new AgentProperties(myAgent.agentProperties.agentProperties);
        _baseProperties = new AgentProperties(myAgent.agentProperties.agentProperties);
        // Subscribed once here. Since Initialize runs only from Start, each handler is attached a
        // single time.
        onBasicMeleeAttack += BasicMeleeAttack;
        onChargeMelee += ChargeMelee;
        onChargeMeleeAttack += ChargeMeleeAttack;
        onBasicRangeAttack += BasicRangeAttack;
        onChargeRange += ChargeRange;
        onChargeRangeAttack += ChargeRangeAttack;
        onRoll += Roll;
        myAgent.health.onHealthZero += Death;
		myAgent.health.onHit += Hit;
        AbduWeoponHold();
        isAbduRolling = false;
        UpdateStats ();

		// Runs after UpdateStats so that health is refilled to the newly computed maximum.
		if(GameManager.revives>0)
		{
			myAgent.health.FullHealth();
		}
				
		// _state is still Idle here, so this plays the idle animation.
		PlayAnimation();
				
		if(!_isMeleeOn)
		{
			meleeWeapon.gameObject.SetActive(false);
		}
		
		if(!_isRangeOn)
		{
			rangeWeapon.gameObject.SetActive(false);
		}
    }
	
	/// <summary>
	/// The walk particles are toggled before the early return, so while paused, in the shop or
	/// disabled they keep following the last computed state.
	/// </summary>
	void Update()
	{
		if(state == AbduStates.Moving)
		{
			WalkEvent();
		}
		else
		{
			abduEvents.particleWalk.enableEmission = false;
		}
		
		// Everything below, including regen and the potion-full flag, stops while any of these is
		// set.
		if(_isDead || GameStates.isGamePaused || _isInShop || isDisableControls)
		{
			return;
		}
		
		
		// UpdateState reads _inputVelocity from the previous frame, because GrabInputVelocity runs
		// further down; the state therefore lags input by one frame.
		_previousState = _state;
		UpdateState();
		
		if(_isStrafeOn)
		{
			// Stick input is turned into a camera-relative direction, and its x and z are passed
			// as the strafe blend values.
			animationController.StrafeParameters(new Vector2(CalculationLab.ConvertDirectionRelativeToCam(GrabLeftAnalogueInput()).x, CalculationLab.ConvertDirectionRelativeToCam(GrabLeftAnalogueInput()).z));
		}
		
		// Animations only restart when the state changes, so a steady state doesn't replay its
		// clip every frame.
		if(_previousState != _state)
		{
			_isStateAnimationCalled = false;
		}
		else
		{
			_isStateAnimationCalled = true;
		}
		
		if(!_isStateAnimationCalled && animationController)
		{
			PlayAnimation();
		}
		
		// Roll and strafe are checked before movement, so a roll pressed this frame already moves
		// at roll speed in this frame's velocity step.
		CheckForRoll();
		CheckForStrafe();
		
		// When the agent can't move, GrabInputVelocity is skipped and _inputVelocity keeps its
		// last value, which UpdateState keeps reading.
		if(myAgent.canMove) //Move if not attacking
		{
			GrabInputVelocity();
			SetTargetVelocity();
			myAgent.Move();
		}
		else
		{
			myAgent.currentVelocity = Vector3.zero;
		}
		// While strafing the facing is left as StrafeLockOn set it; otherwise the character turns
		// toward the stick direction, faster or slower while rolling as the roll rotation speed
		// decides.
		if(!_isStrafeOn)
		{
			//Abdu Locomotion
			if(myAgent.targetVelocity.magnitude > 0)
			{
				SetTargetRotation();
				if(timedState == AbduTimedStates.Rolling)
				{
					myAgent.Rotate(_currentProperties.roll.rollRotationSpeed);
				}
				else
				{
					myAgent.Rotate(_currentProperties.movement.rotationSpeed);
				}
			}
		}
		
		CheckForAttacks();
		
		// Recovery runs only when no timed action is active; during an action
		// UpdateStateMovementModifier keeps overwriting the value instead.
		if(_state == AbduStates.Idle || _state == AbduStates.Moving  || _isStrafeOn)
		{
			if(_timedState == AbduTimedStates.None)
			{
				// Raises the value by deltaTime * 3 per frame; the else branch pins any overshoot
				// back to exactly 1.
				if(_abduStateMovementModifier<1)
				{
					_abduStateMovementModifier += Time.deltaTime * _modifierSpeed;
				}
				else
				{
					_abduStateMovementModifier = 1;
				}
			}
		}
		
		if(Input.GetKeyDown(abduControls.drinkPotion.joystick)||Input.GetKeyDown(abduControls.drinkPotion.keyBoard))
		{
			DrinkPotion();
		}
		if(crossBowLine)
		{
			DrawLineForCrossBow();
		}
		SetHeightPositionOnGround();
		// deltaTime is added each frame and the timer resets to 0 once past 1, so any overshoot is
		// dropped; with an amount of 3 this heals 3 slightly less than once per second.
		if(_isHealthRegen)
		{
			_healthRegenTime +=Time.deltaTime;
			if(_healthRegenTime > 1)
			{
				_healthRegenTime = 0;
				myAgent.health.GainHealth(_healthRegenAmount);
			}
		}
		
		if(_currentPotions == _maxPotions)
		{
			_isPotionsFull = true;
		}
		else
		{
			_isPotionsFull = false;
		}
		
	}

#region Movement	
		
		/// <summary>
		/// The stick is normalized, so any tilt gives full speed: (0.3, 0, 0) becomes (1, 0, 0)
		/// times speed. A roll ignores the stick and moves along the current facing at roll speed.
		/// </summary>
		void GrabInputVelocity()
		{
				if(_timedState != AbduTimedStates.Rolling)
				{
						_inputVelocity = CalculationLab.ConvertDirectionRelativeToCam(GrabLeftAnalogueInput().normalized) * _currentProperties.movement.speed;
				}
				else
				{
						_inputVelocity = transform.forward * _currentProperties.roll.rollSpeed;
				}
			

				// Sets the modifier for the current action before it is applied; rolls are left
				// out so they keep full roll speed.
				UpdateStateMovementModifier();
			
				if(_timedState != AbduTimedStates.Rolling)
				{
	
						_inputVelocity = _inputVelocity * _abduStateMovementModifier;
				}
		}
		
		/// <summary>
		/// Outside a roll the current velocity is first clamped to walk speed, so leftover roll
		/// speed drops at once when a roll ends, and then it moves toward the target by
		/// acceleration. During a roll it is set directly.
		/// </summary>
		void SetTargetVelocity ()
		{
				myAgent.targetVelocity = _inputVelocity;
				
				if(_timedState != AbduTimedStates.Rolling)
				{
						if(myAgent.currentVelocity.magnitude > _currentProperties.movement.speed)
						{
								myAgent.currentVelocity = Vector3.ClampMagnitude(myAgent.currentVelocity, _currentProperties.movement.speed);
						}
					
						myAgent.currentVelocity = CalculationLab.VelocityCalculation (myAgent.targetVelocity,_currentProperties.movement.acceleration,myAgent.currentVelocity);
				}
				else
				{
			  			myAgent.currentVelocity = _inputVelocity;
				}
		}
		/// <summary>
		/// Looks at a point one stick direction away from the current position; Update only calls
		/// this while the target velocity is non-zero.
		/// </summary>
		void SetTargetRotation()
		{
				myAgent.lookAtPoint = CalculationLab.ConvertDirectionRelativeToCam(GrabLeftAnalogueInput().normalized) + transform.position;
		}

#endregion	
		
		/// <summary>
		/// Basic attacks start on key down only when no action is running; charge attacks fire on
		/// key up only while in the matching charge state. Melee is checked first, and its event
		/// sets _timedState at once, so pressing both keys in one frame fires only the melee
		/// attack.
		/// </summary>
		void CheckForAttacks()
		{
				if(_isMeleeOn)
				{
					if(_timedState == AbduTimedStates.None)
					{
							if(Input.GetKeyDown(abduControls.basicMeleeAttack.joystick)||Input.GetKeyDown(abduControls.basicMeleeAttack.keyBoard))
							{
									// Damage adds the general and melee bonuses to the base: 10 *
									// (1 + 0.2 + 0.1) = 13. The event is raised only if FireAction
									// returns true.
									if(basicMeleeAttack.FireAction(_meleeDamage*(1+_percentIncreaseInDamage+_percentIncreaseInMeleeDamage)))
									{
											onBasicMeleeAttack();
									}
							}
					}
					if(_timedState == AbduTimedStates.MeleeCharge)
					{
							if(Input.GetKeyUp(abduControls.basicMeleeAttack.joystick)||Input.GetKeyUp(abduControls.basicMeleeAttack.keyBoard))
							{
									if(chargeMeleeAttack.FireAction(_meleeDamage*(1+_percentIncreaseInDamage+_percentIncreaseInMeleeDamage)))
									{
											onChargeMeleeAttack();
									}
							}
					}
				}
			
				if(_isRangeOn)
				{	
					if(_timedState == AbduTimedStates.None)
					{
							if(Input.GetKeyDown(abduControls.basicRangeAttack.joystick)||Input.GetKeyDown(abduControls.basicRangeAttack.keyBoard))
							{
									// Ranged shots are also given a rotation from LockOnRotation,
									// which aims at the nearest target in the lock-on cone.
									if(basicRangeAttack.FireAction(_rangeDamage*(1+_percentIncreaseInDamage+_percentIncreaseInRangeDamage),LockOnRotation()))
									{
											onBasicRangeAttack();
									}
							}
					}
					if(_timedState == AbduTimedStates.RangeCharge)
					{
							if(Input.GetKeyUp(abduControls.basicRangeAttack.joystick)||Input.GetKeyUp(abduControls.basicRangeAttack.keyBoard))
							{
									if(chargeRangeAttack.FireAction(_rangeDamage*(1+_percentIncreaseInDamage+_percentIncreaseInRangeDamage),LockOnRotation()))
									{
											onChargeRangeAttack();
									}
							} 
					}
				}
		}
		
		/// <summary>
		/// Shows the hammer, hides the crossbow and holds the basic melee state for the attack's
		/// duration. If charge melee is unlocked, it also starts watching for the button to stay
		/// held.
		/// </summary>
		void BasicMeleeAttack()
		{
				rangeWeapon.gameObject.SetActive(false);
				meleeWeapon.gameObject.SetActive(true);
				meleeWeapon.eventMeleeBasic.Run();
			
				_timedState = AbduTimedStates.BasicMeleeAttack;
				// The state is passed in so the coroutine only clears it if no other action has
				// replaced it meanwhile.
				StartCoroutine(StateCoolDown(basicMeleeAttack.meleeProperties.duration,_timedState));
				
				if(_isUnlockedChargeMeleeAttack)
				{
					StartCoroutine(CheckForMeleeChargeAttack());
				}
				animationController.Play(AnimationNames.MeleeAttack);
		}
		
		/// <summary>
		/// No cooldown is started here; MeleeCharge lasts until the button is released, which fires
		/// the charge attack in CheckForAttacks, or until a roll.
		/// </summary>
		void ChargeMelee()
		{
				animationController.Play(AnimationNames.MeleeCharge);
				_timedState = AbduTimedStates.MeleeCharge;
				chargingRange.ScaleChargingRange();
		}
		
		/// <summary>
		/// Like ChargeMelee, this state only ends on release or a roll.
		/// </summary>
		void ChargeRange()
		{
				_timedState = AbduTimedStates.RangeCharge;
		}
	
		/// <summary>
		/// Ends the charge by removing its effect, holds the charge attack state for its duration,
		/// spawns the ground slam effect for 3 seconds and shrinks the range indicator back.
		/// </summary>
		void ChargeMeleeAttack()
		{
				if(currentChargeEvent)
				{
						Destroy(currentChargeEvent.gameObject);
				}
			
				_timedState = AbduTimedStates.MeleeChargeAttack;
		
				StartCoroutine(StateCoolDown(chargeMeleeAttack.meleeProperties.duration,_timedState));

				animationController.Play(AnimationNames.MeleeChargeAttack);
				Destroy(currentChargeEvent);
				
				
				if(abduEvents.eventGroundSlam)
				{
						EventorSchedule t = Instantiate(abduEvents.eventGroundSlam, transform.position + Vector3.up * 0.1f, transform.rotation) as EventorSchedule;
						Destroy(t.gameObject,3);
				}
				chargingRange.ResetScaleChargingRange();
		}
		
		/// <summary>
		/// Mirror of BasicMeleeAttack for the crossbow, using the ranged attack's duration.
		/// </summary>
		void BasicRangeAttack()
		{
				rangeWeapon.gameObject.SetActive(true);
				meleeWeapon.gameObject.SetActive(false);
				_timedState = AbduTimedStates.BasicRangeAttack;
				StartCoroutine(StateCoolDown(basicRangeAttack.duration,_timedState));
			
				if(_isUnlockedChargeRangedAttack)
				{
					StartCoroutine(CheckForRangeChargeAttack());
				}
				animationController.Play(AnimationNames.BasicRangeAttack);
		}
		
		/// <summary>
		/// Removes the charge effect and holds the heavy ranged state for the charge attack's
		/// duration.
		/// </summary>
		void ChargeRangeAttack()
		{
				if(currentChargeEvent)
				{
						Destroy(currentChargeEvent.gameObject);
				}
			
				_timedState = AbduTimedStates.RangeChargeAttack;
			
				animationController.Play(AnimationNames.HeavyRangeAttack);
				
				StartCoroutine(StateCoolDown(chargeRangeAttack.duration,_timedState));
		}

		/// <summary>
		/// Counts how long the melee button stays held. Past the basic attack's duration it spawns
		/// the charge effect half a unit above Abdu. Past duration + meleeChargeTime *
		/// _chargeModifier (0.4 + 1 * 1 = 1.4 s) it enters the charge state. The loop stops when
		/// the button is released, the time runs out or a roll starts.
		/// </summary>
		IEnumerator CheckForMeleeChargeAttack()
		{
          	float t = 0;
				bool isCharging = false;
				while((Input.GetKey(abduControls.basicMeleeAttack.joystick) || Input.GetKey(abduControls.basicMeleeAttack.keyBoard)) && 
				      (t <= basicMeleeAttack.meleeProperties.duration + abduAttackProperties.meleeChargeTime*_chargeModifier && _timedState != AbduTimedStates.Rolling))
				{
						if(t> basicMeleeAttack.meleeProperties.duration && !isCharging)
						{
								isCharging = true;
								currentChargeEvent = Instantiate(abduEvents.eventCharge, transform.position, abduEvents.eventCharge.transform.rotation) as EventorSchedule;
								currentChargeEvent.transform.parent = transform;
								currentChargeEvent.transform.localPosition = Vector3.zero +  Vector3.up *0.5f;
						}
						t+= Time.deltaTime;
						yield return null;
				}
			
				// Only true when the loop ended by running out of time; an early release or a roll
				// leaves t at or below the limit and removes the effect instead.
				if(t> basicMeleeAttack.meleeProperties.duration + abduAttackProperties.meleeChargeTime*_chargeModifier)
				{
						onChargeMelee();
				}
				else if(currentChargeEvent)
				{
						Destroy(currentChargeEvent.gameObject);
				}
		}
	
		/// <summary>
		/// Same hold timing as the melee version, using the ranged attack's duration and
		/// rangeChargeTime.
		/// </summary>
		IEnumerator CheckForRangeChargeAttack()
		{
          	float t = 0;
				bool isCharging = false;
				
				while((Input.GetKey(abduControls.basicRangeAttack.joystick) || Input.GetKey(abduControls.basicRangeAttack.keyBoard)) && 
				      (t <= basicRangeAttack.duration + abduAttackProperties.rangeChargeTime*_chargeModifier && _timedState != AbduTimedStates.Rolling))
				{
						if(t > basicRangeAttack.duration && !isCharging)
						{
								isCharging = true;
								currentChargeEvent = Instantiate(abduEvents.eventCharge, transform.position, abduEvents.eventCharge.transform.rotation) as EventorSchedule;
								currentChargeEvent.transform.parent = transform;
								currentChargeEvent.transform.localPosition = Vector3.zero +  Vector3.up *0.5f;
						}
						t+= Time.deltaTime;
						yield return null;
				}
				if(t > basicRangeAttack.duration + abduAttackProperties.rangeChargeTime * _chargeModifier)
				{
						onChargeRange();
				}
				else if(currentChargeEvent)
				{
						Destroy(currentChargeEvent.gameObject);
				}
		}
		
		/// <summary>
		/// A roll lasts rollDistance / rollSpeed seconds (5 / 10 = 0.5 s), and the next roll waits
		/// for rollCoolDown plus that time. With the agility unlock, a first roll blocks new rolls
		/// for only 0.02 s past its duration, allowing one quick second roll. That second roll
		/// takes the full cooldown.
		/// </summary>
		void CheckForRoll()
		{
				if(Input.GetKeyDown(abduControls.roll.joystick)||Input.GetKeyDown(abduControls.roll.keyBoard))
				{
						if(_isRollOffCoolDown)
						{
								if(onRoll != null)
								{
										onRoll();
								}
								// Rolling out of a charge cancels it, removing the effect and, for
								// melee, the range indicator.
								if(timedState == AbduTimedStates.MeleeCharge)
								{
										Destroy(currentChargeEvent.gameObject);
										chargingRange.ResetScaleChargingRange();
								}
								if(timedState == AbduTimedStates.RangeCharge)
								{
										Destroy(currentChargeEvent.gameObject);
								}
							
								_timedState = AbduTimedStates.Rolling;
								rangeWeapon.gameObject.SetActive(false);
								meleeWeapon.gameObject.SetActive(false);
													
								isAbduRolling = true;
								// Uses the current roll speed, so faster agility rolls are also
								// shorter.
								StartCoroutine(StateCoolDown(_currentProperties.roll.rollDistance/_currentProperties.roll.rollSpeed,timedState));
								
								if(!_isUnlockedAgilityUpgrade)
								{
										// RollCoolDown increments _rollCount as soon as it starts,
										// so the reset to 0 on the next line comes after that
										// increment.
										StartCoroutine(RollCoolDown(_currentProperties.roll.rollCoolDown + _currentProperties.roll.rollDistance/_currentProperties.roll.rollSpeed));
										_rollCount = 0;
								}
								else
								{
										// On a first roll _rollCount is 0 here; RollCountCoolDown
										// clears the count after the full cooldown if no second
										// roll used it.
										if(_rollCount <1)
										{
												StartCoroutine(RollCoolDown(0.02f + _currentProperties.roll.rollDistance/_currentProperties.roll.rollSpeed));
												StartCoroutine(RollCountCoolDown(_currentProperties.roll.rollCoolDown + _currentProperties.roll.rollDistance/_currentProperties.roll.rollSpeed));
										}
										else
										{
												StartCoroutine(RollCoolDown(_currentProperties.roll.rollCoolDown + _currentProperties.roll.rollDistance/_currentProperties.roll.rollSpeed));
												_rollCount = 0;
										}
										
								}
						}
				}
		}
	
		/// <summary>
		/// Handler for onRoll: plays the roll animation and a roll effect attached to Abdu for 2
		/// seconds.
		/// </summary>
		void Roll()
		{
		
                animationController.Play(AnimationNames.Roll);
				if(abduEvents.eventRoll)
				{
						EventorSchedule t = Instantiate(abduEvents.eventRoll, transform.position, abduEvents.eventRoll.transform.rotation) as EventorSchedule;
						t.transform.parent = transform;
						t.Run();
						
						Destroy(t.gameObject,2);
				}
		}

		/// <summary>
		/// Either direction of the strafe axis, on either device, holds strafe; spd is only a held
		/// flag. onStrafe and StrafeLockOn fire once when strafe starts. A roll counts as not held,
		/// so strafe turns off during it and locks on again afterwards.
		/// </summary>
		void CheckForStrafe()
		{
				float spd = 0;
				
				if(Input.GetAxis(abduControls.strafe.joystick) >0 || Input.GetAxis(abduControls.strafe.keyBoard) > 0 )
				{
						if(timedState != AbduTimedStates.Rolling)
						{
								spd = -1;
						}
				}
				else if(Input.GetAxis(abduControls.strafe.joystick) <0 || Input.GetAxis(abduControls.strafe.keyBoard) < 0 )
				{
						if(timedState != AbduTimedStates.Rolling)
						{
								spd = -1;
						}
				}
			
				if(spd<0)
				{
						if(!_isStrafeOn)
						{
								if(onStrafe != null)
								{
										onStrafe();
								}
								StrafeLockOn();
						}
						_isStrafeOn = true;
				}
				else 
				{
						if(_isStrafeOn)
						{
								if(onStrafeOff != null)
								{
										onStrafeOff();
								}
						}
						_isStrafeOn = false;
				}
		}
		
		/// <summary>
		/// Checked in priority order: a roll or charge attack gives None, then no input gives Idle,
		/// then strafe gives Strafing, and otherwise Moving.
		/// </summary>
		void UpdateState()
		{
				if(_timedState == AbduTimedStates.Rolling || _timedState == AbduTimedStates.MeleeChargeAttack)
				{
						_state = AbduStates.None;
				}
				else if(_inputVelocity == Vector3.zero)
				{
						_state = AbduStates.Idle;
				}
				else if(_isStrafeOn)
				{
						_state = AbduStates.Strafing;
				}
				else if(_inputVelocity != Vector3.zero)
				{
						_state = AbduStates.Moving;
				}
		}
		
		/// <summary>
		/// Only plays a holding pose when no action is running; if both weapons are visible, melee
		/// wins.
		/// </summary>
		void AbduWeoponHold()
		{
				if(_timedState == AbduTimedStates.None)
				{
						if(meleeWeapon.gameObject.activeSelf)
						{
							animationController.Play(AnimationNames.HoldingMelee);
						}
						else if(rangeWeapon.gameObject.activeSelf)
						{
							animationController.Play(AnimationNames.HoldingRange);
						}
				}
		}
	
		/// <summary>
		/// Waits t seconds of scaled time, or less if the timed state changes. It clears the state
		/// only if it is still s. A finished roll always clears isAbduRolling, and the holding pose
		/// is offered every time.
		/// </summary>
		IEnumerator StateCoolDown(float t, AbduTimedStates s)
		{
				float time = 0;
			
				while(time < t && s== timedState )
				{
						time += Time.deltaTime;
						yield return null;
				}
				if(s == timedState)
				{
						_timedState = AbduTimedStates.None;
				}
			
				if(s == AbduTimedStates.Rolling)
				{
						isAbduRolling = false;
				}
			
				AbduWeoponHold();
		}
	
		/// <summary>
		/// Blocks rolling for t seconds and counts the roll; it also removes any charge effect
		/// still present.
		/// </summary>
		IEnumerator RollCoolDown( float t)
		{
			if(currentChargeEvent)
			{
				Destroy(currentChargeEvent.gameObject);
			}
				_isRollOffCoolDown = false;
				
				_rollCount ++;
			
				float time = 0;
				
				
				while(time < t )
				{
						time += Time.deltaTime;
						yield return null;
				}
				
				_isRollOffCoolDown = true;
				
		}
	
		/// <summary>
		/// Clears the roll chain after t seconds, ending the window for the quick second roll.
		/// </summary>
		IEnumerator RollCountCoolDown(float t)
		{
				yield return new WaitForSeconds(t);
				_rollCount = 0;
		}
		
		/// <summary>
		/// Reads only the joystick axis names; y stays 0 so all movement is horizontal.
		/// </summary>
		Vector3 GrabLeftAnalogueInput()
		{
				float multiH = Input.GetAxis(abduControls.moveCharacterH.joystick);
				float multiV = Input.GetAxis(abduControls.moveCharacterV.joystick);
			
				return new Vector3(multiH,0,multiV);
		}
		
		/// <summary>
		/// None and Rolling leave the modifier unchanged, which lets Update's recovery or the
		/// roll's own speed take over.
		/// </summary>
		void UpdateStateMovementModifier()
		{
				if(timedState == AbduTimedStates.BasicMeleeAttack)
				{
						//Basicmeleeattack mdifier
						_abduStateMovementModifier = movementStateModifiers.basicMelee;
				}
				else if(timedState == AbduTimedStates.BasicRangeAttack)
				{
						//Basic Ranged Attack modifier
						_abduStateMovementModifier = movementStateModifiers.basicRange;
				}
				else if(timedState == AbduTimedStates.MeleeCharge)
				{
						//Melee Charge
						_abduStateMovementModifier = movementStateModifiers.chargeMelee;
				}
				else if(timedState == AbduTimedStates.MeleeChargeAttack)
				{
						//melee charge attack
						_abduStateMovementModifier = movementStateModifiers.chargeMeleeAttack;
				}
				else if(timedState == AbduTimedStates.RangeCharge)
				{
						//Range Charge
						_abduStateMovementModifier = movementStateModifiers.chargeRange;
				}
				else if(timedState == AbduTimedStates.RangeChargeAttack)
				{
						// range charge attack
						_abduStateMovementModifier = movementStateModifiers.chargeRangeAttack;
				}
		}
		
		/// <summary>
		/// Editor-only line from Abdu one unit along its facing.
		/// </summary>
		void OnDrawGizmos()
		{
				Gizmos.color = Color.red;
				Gizmos.DrawLine(transform.position, transform.forward + transform.position);
		}
		
		/// <summary>
		/// Handler for health reaching zero: hides both weapons, spawns a death effect that lives 5
		/// seconds and stops further input.
		/// </summary>
		void Death()
		{
                animationController.Play(AnimationNames.Death);
			
				rangeWeapon.gameObject.SetActive(false);
				meleeWeapon.gameObject.SetActive(false);

				EventorSchedule s = Instantiate(abduEvents.eventDeath, transform.position, transform.rotation) as EventorSchedule;
				Destroy(s.gameObject,5);
				_isDead = true;
		}
		
		/// <summary>
		/// Keeps agents that are in the lock-on cone and not invincible, then picks the nearest.
		/// With no target the arrow spawn rotation is returned unchanged. Otherwise the flat
		/// direction to the target is stored for DrawLineForCrossBow, and a rotation toward the
		/// target is built from positions with y set to 0.
		/// </summary>
		Quaternion LockOnRotation()
		{
				List<Agent> targetPossible = new List<Agent>();
							
				for(int i= 0; i<LevelManager.agents.Count; i++)
				{
						if(InRange(LevelManager.agents[i])&& !LevelManager.agents[i].isInvincible)
						{
								targetPossible.Add(LevelManager.agents[i]);
						}
				}
				Agent closestTarget =null;
			
				float targetDistance = 0;
				float closestDistance = 1000;
				for(int i =0; i<targetPossible.Count; i++)
				{
						// The starting value of 1000 means any target nearer than 1000 units can win.
						targetDistance = Vector3.Distance(targetPossible[i].transform.position,transform.position);
			
						if(targetDistance<closestDistance)
						{
								closestDistance = targetDistance;
								
								closestTarget = targetPossible[i];
						}
				}
				
				if(closestTarget ==null)
				{
						return spawnPointForArrow.transform.rotation;
				}
	
				Vector3 from = spawnPointForArrow.transform.position;
				from.y= 0;
				Vector3 to = closestTarget.transform.position;
				to.y = 0;
				_directionToDrawLineIn = (to- from).normalized;
				
				return CalculationLab.CreateRotationToLookAt(to,from);
		}
	
		/// <summary>
		/// The angle limit is half of lockOnAngle on each side: a lockOnAngle of 60 accepts targets
		/// within 30 degrees of the facing, and within lockOnDistance in 3D.
		/// </summary>
		bool InRange(Agent a)
		{
				Vector3 dirToTarget = (a.transform.position - transform.position).normalized;
		
			
				return (Vector3.Distance(a.transform.position,transform.position) <= abduAttackProperties.lockOnDistance &&
				        Vector3.Angle(transform.forward,dirToTarget) <= abduAttackProperties.lockOnAngle/2);
					
					   
		}
		#region Animation
		
		
		/// <summary>
		/// State None plays nothing here, leaving the roll or charge attack clip running.
		/// </summary>
		void PlayAnimation()
		{
               	if(_state == AbduStates.Moving)
				{
					animationController.Play(AnimationNames.Run);
				}
				else if(_state == AbduStates.Idle)
				{
					animationController.Play(AnimationNames.Idle);
				}
				else if(_state == AbduStates.Strafing)
				{
					animationController.Play(AnimationNames.Strafe);
				}
			
			
				_isStateAnimationCalled = true;
		}
	
		#endregion
		
		/// <summary>
		/// Handler for health hits: spawns a hit effect at chest height for 2 seconds, and a hurt
		/// sound if any clips are set.
		/// </summary>
		void Hit(AttackTypes a)
		{
				EventorSchedule t = Instantiate(abduEvents.eventOnHit, transform.position + Vector3.up * 0.5f, abduEvents.eventOnHit.transform.rotation) as EventorSchedule;
				t.transform.parent = transform;
				Destroy(t.gameObject,2);
				
				if(abduAudio.abduGettingHit.Length !=0)
				{
						StartCoroutine(PlayHurtSound());
				}
		}
	
		/// <summary>
		/// Plays one random clip (upper bound exclusive), then ignores further hurt sounds for
		/// _hurtSoundCD seconds.
		/// </summary>
		IEnumerator PlayHurtSound()
		{
				if(!_isHitSoundRunning)
				{
						
						_isHitSoundRunning = true;
						int i = UnityEngine.Random.Range(0,abduAudio.abduGettingHit.Length);
						abduAudio.abduGettingHit[i].Play();
						yield return new WaitForSeconds(_hurtSoundCD);
						_isHitSoundRunning = false;
				}
		}
		
		/// <summary>
		/// Adds n souls and raises onSoulsCollected; the pickup sound is limited by SoulSoundCD so
		/// quick pickups don't stack it.
		/// </summary>
		public void CollectSouls(int n)
		{
				_currentSouls += n;				
				if(onSoulsCollected!=null)
				{
						onSoulsCollected();
				}
				if(abduAudio.collectSouls && !_isCollectSoulSoundCD)//Audio
				{
						abduAudio.collectSouls.Play();
						StartCoroutine(SoulSoundCD());
				} 
		}
	
		IEnumerator SoulSoundCD()
		{
				_isCollectSoulSoundCD = true;
				// Cooldown is one sixth of the clip, so a 1.2 second clip can replay every 0.2
				// seconds.
				yield return new WaitForSeconds(abduAudio.collectSouls.clip.length/6);
				_isCollectSoulSoundCD = false;
		}
	
		public void CollectShard()
		{
				_currentShards ++;
				if(onShardCollected != null)
				{
						onShardCollected();
				}
		}
		
		/// <summary>
		/// Raises no event, so listeners that show the count aren't told.
		/// </summary>
		public void ClearSouls()
		{
				_currentSouls = 0;
		}
		
		/// <summary>
		/// Rebuilds everything from the base values each time. Movement values scale as base *
		/// (conversion + 1) * (1 + bonus): speed 5, a conversion of 0.2 and a 0.1 bonus give (5 *
		/// 0.2 + 5) * 1.1 = 6.6. Vitality (10 + 3) * 1.15 = 14.95 is rounded up to 15 before it is
		/// converted to max health.
		/// </summary>
		public void UpdateStats()
		{
				_currentProperties.stats.strength = _baseProperties.stats.strength+_strengthUpgrade;
				_currentProperties.stats.dexterity = _baseProperties.stats.dexterity+_dexterityUpgrade;
				_currentProperties.stats.agility = _baseProperties.stats.agility+_agilityUpgrade;
				_currentProperties.stats.vitality = (_baseProperties.stats.vitality+_vitalityUpgrade)*(1+_percentIncreaseInHealth);
				
				// Damage bonuses aren't included here; CheckForAttacks applies them when firing.
				_meleeDamage = AgentStatsConversion.StrengthConversion (_currentProperties.stats.strength);
				_rangeDamage = AgentStatsConversion.DexterityConversion (_currentProperties.stats.dexterity);
				_currentProperties.movement.speed =( _baseProperties.movement.speed * AgentStatsConversion.AgilityConversion(_currentProperties.stats.agility)+_baseProperties.movement.speed) * (1+_percentIncreaseInAgility);
				_currentProperties.movement.acceleration = ( _baseProperties.movement.acceleration * AgentStatsConversion.AgilityConversion(_currentProperties.stats.agility)+_baseProperties.movement.acceleration) * (1+_percentIncreaseInAgility);
				_currentProperties.movement.rotationSpeed = (_baseProperties.movement.rotationSpeed * AgentStatsConversion.AgilityConversion(_currentProperties.stats.agility)+_baseProperties.movement.rotationSpeed) *(1+_percentIncreaseInAgility);
				_currentProperties.roll.rollSpeed = (_baseProperties.roll.rollSpeed * AgentStatsConversion.AgilityConversion(_currentProperties.stats.agility)+_baseProperties.roll.rollSpeed)*(1+_percentIncreaseInAgility);
				myAgent.health.SetMaxHealth((int)AgentStatsConversion.VitalityConversion(Mathf.Ceil(_currentProperties.stats.vitality)));
		}
	
		/// <summary>
		/// Adds to the upgrade, saves it, takes the cost from souls without checking the balance,
		/// and raises the tier by one. The shop must check that the player can afford it before
		/// calling.
		/// </summary>
		public void UpgradeStrength(int n, int cost, bool unlock)
		{
				_strengthUpgrade += n;
				PlayerPrefs.SetInt("Strength",_strengthUpgrade);
				_currentSouls -= cost;
				UpdateStats();
				_strengthTierLevel ++;
				PlayerPrefs.SetInt("StrengthTier",_strengthTierLevel);
				if(unlock)
				{
					_isUnlockedChargeMeleeAttack = true;
				}
		}
		
		public void UpgradeAgility(int n, int cost, bool unlock)
		{
				_agilityUpgrade +=n;
				PlayerPrefs.SetInt("Agility",_agilityUpgrade);
				_currentSouls -= cost;
				_agilityTierLevel ++;
				// UpdateStats doesn't read tier levels, so its position relative to the tier
				// increment has no effect.
				UpdateStats();
				PlayerPrefs.SetInt("AgilityTier",_agilityTierLevel);
				if(unlock)
				{
					_isUnlockedAgilityUpgrade = true;
				}
		
		}
		
		/// <summary>
		/// After raising max health it refills health; the unlock also lifts the potion cap at
		/// once.
		/// </summary>
		public void UpgradeVitality(int n, int cost, bool unlock)
		{
				_vitalityUpgrade +=n;
				PlayerPrefs.SetInt("Vitality",_vitalityUpgrade);
				_currentSouls -= cost;
				_vitalityTierLevel ++;
				UpdateStats();
				myAgent.health.FullHealth();
				PlayerPrefs.SetInt("VitalityTier",_vitalityTierLevel);
				if(unlock)
				{
					_isUnlockedVitalityUpgrade = true;
					_maxPotions = _upgradedMaxPotions;
					_isPotionsFull =false;
				}
		}
		
		public void UpgradeDexterity(int n, int cost, bool unlock)
		{
				_dexterityUpgrade +=n;
				PlayerPrefs.SetInt("Dexterity",_dexterityUpgrade);
				_currentSouls -= cost;
				UpdateStats();
				_dexterityTierLevel ++;
				PlayerPrefs.SetInt("DexterityTier",_dexterityTierLevel);
				if(unlock)
				{
					_isUnlockedChargeRangedAttack = true;
				}
		
		}
		
		/// <summary>
		/// Starts a coroutine that polls for the next-wave key each frame until the break between
		/// waves ends.
		/// </summary>
		public void WaitForInputForNextWave()
		{
				StartCoroutine(LisenToInputToSpawnNextWave());
		}
		
		/// <summary>
		/// Buying is refused, without charging, if it would pass the cap: with 4 of 5, buying 2 is
		/// rejected. onPotionsBought fires before the count changes, so listeners still see the old
		/// count.
		/// </summary>
		public void GrabPotion(int n, int cost)
		{
				if(_isUnlockedVitalityUpgrade)
				{
						_maxPotions = _upgradedMaxPotions;
				}
				
				if(_currentPotions+n> _maxPotions)
				{
						return;
				}
				if(onPotionsBought != null)
				{
						onPotionsBought();
				}
				
				_currentPotions += n;
				// Copies the new count into GameManager.potions.
				GameManager.potions = _currentPotions;
				_currentSouls -= cost;
		}
		
		/// <summary>
		/// Does nothing with no potions or at full health. It heals the percentage of max rounded
		/// up: 50% of 135 is 67.5, which gives 68.
		/// </summary>
		void DrinkPotion()
		{
				if(_currentPotions == 0)
				{
						return;
				}
				if(myAgent.health.currentHealth == myAgent.health.maxHealth)
				{
						return;
				}
			
				_currentPotions --;
				if(_currentPotions< 0)
				{
						_currentPotions = 0;
				}
			
				if(abduEvents.eventDrinkPotion)
				{
						EventorSchedule t = Instantiate(abduEvents.eventDrinkPotion, transform.position, abduEvents.eventDrinkPotion.transform.rotation) as EventorSchedule;
			
						t.transform.parent = transform;
				
						Destroy(t.gameObject,2);
				}
			
				myAgent.health.GainHealth(Mathf.CeilToInt((potionPercentageIncrease/100) * myAgent.health.maxHealth));
				if(onPotionsUsed != null)
				{
						onPotionsUsed();
				}
		}
	
		/// <summary>
		/// The key is ignored while paused or in the shop; the loop ends when the break between
		/// waves does.
		/// </summary>
		IEnumerator LisenToInputToSpawnNextWave()
		{
				while(GameStates.isBetweenWaves)
				{
						if(Input.GetKeyDown(abduControls.nextWave.joystick)||Input.GetKeyDown(abduControls.nextWave.keyBoard))
						{
							if(!GameStates.isGamePaused)
							{
								if(!_isInShop) // if player is not in shop to prevent of spawning waves whilest in the shop
								{
									GameManager.instance.SpawnNewWave();
								}
							}
						}
						yield return null;
				}
				
		}
	
		/// <summary>
		/// Draws a flat aim line from the arrow spawn point, stopping at the first hit on any layer
		/// except 10, 11, 14 and 15, or after _drawDistance. The ray is cast from the spawn point's
		/// real height, but both ends are drawn at y = 0.
		/// </summary>
		void DrawLineForCrossBow()
		{
				if(!rangeWeapon.gameObject.activeSelf)
				{
						_pos1 = Vector3.zero;
						_pos2 = Vector3.zero;
						crossBowLine.SetPosition(0, Vector3.zero);
						crossBowLine.SetPosition(1, Vector3.zero);
						return;
				}
				Vector3 pos1 = spawnPointForArrow.position;
				LayerMask layersToCheck = ~(1 << 10 | 1 << 11 | 1 << 14 | 1 << 15);
				RaycastHit hit;
				
				// LockOnRotation also updates _directionToDrawLineIn when it finds a target; when
				// it returns the spawn rotation there was none, so the spawn point's forward is
				// used.
				if(LockOnRotation() == spawnPointForArrow.transform.rotation)
				{
						_directionToDrawLineIn = spawnPointForArrow.transform.forward;
				}
				Vector3 pos2 = Vector3.zero;
				if(Physics.Raycast(pos1,_directionToDrawLineIn,out hit, _drawDistance, layersToCheck))
				{
						pos1.y = 0;
						pos2 = pos1 + _directionToDrawLineIn * hit.distance;
				}
				else
				{
						pos1.y = 0;
						pos2 = pos1 + _directionToDrawLineIn * _drawDistance;
				}
				_pos1 = pos1;
				_pos2 = pos2;
				crossBowLine.SetPosition(0,pos1);
				crossBowLine.SetPosition(1,pos2);
		}
	
		/// <summary>
		/// Casts from one unit above Abdu down two units, so ground within one unit above or below
		/// the feet is found. The angle test works out the slope between the hit normal and up, and
		/// surfaces steeper than 45 degrees are skipped.
		/// </summary>
		void SetHeightPositionOnGround()
		{
				RaycastHit hit;
				if(Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hit, 2))
				{
						if(180- Vector3.Angle(Vector3.down, hit.normal) > 45)
						{
								return;
						}
						Vector3 pos = transform.position;
						pos.y = hit.point.y;
						transform.position = pos;
				}
		}
		
		/// <summary>
		/// Spawns the weapon and animation prefabs and swaps the fields to the new objects. When
		/// the model has AbduHoldingBones, the hammer and crossbow are attached to its bones;
		/// without it they stay where they were spawned, unparented.
		/// </summary>
		void SpawnWeaponsAndMesh()
		{
				MeleeWeapon m = Instantiate(meleeWeapon, transform.position, meleeWeapon.transform.rotation) as MeleeWeapon;
				Transform r = Instantiate(rangeWeapon, transform.position, rangeWeapon.transform.rotation) as Transform;
				AnimationController a = Instantiate(animationController, transform.position, transform.rotation) as AnimationController;
				
				meleeWeapon = m;
				rangeWeapon = r;
				animationController = a;
				a.transform.parent =transform;
				
				AbduHoldingBones b = a.gameObject.GetComponent<AbduHoldingBones>();
				if(b)
				{
					m.transform.parent = b.hammerBone;
					m.transform.rotation = b.hammerBone.rotation;
					m.transform.position = b.hammerBone.position;
					r.transform.parent = b.crossBowBone;
					r.transform.rotation = b.crossBowBone.rotation;
					r.transform.position = b.crossBowBone.position;
					
				}
		}
	
		/// <summary>
		/// Turns Abdu at once to face a target. It first looks for unobstructed, non-invincible
		/// agents in front within 20 units, then behind, picking the smallest angle to the facing
		/// (or its reverse). If both find none, it takes the nearest agent within range, ignoring
		/// obstacles; there angle holds a distance.
		/// </summary>
		void StrafeLockOn()
		{
				if(LevelManager.agents.Count ==0)
				{
						return;
				}
				
				List<Agent> visableAgents = new List<Agent>();
				List<Agent> strafeTargets = new List<Agent>();
				int modifier = 1;
				float range = 20; //just keep this as 20 please
				
				
				for(int i =0; i<LevelManager.agents.Count; i++)
				{
						Vector3 dir = (LevelManager.agents[i].transform.position - transform.position).normalized;
				
						if(Vector3.Dot(dir, transform.forward)>0)
						{
								if(Vector3.Distance(LevelManager.agents[i].transform.position, transform.position)<range && 
								   !LevelManager.agents[i].isInvincible)
								{
										visableAgents.Add(LevelManager.agents[i]);
								}
						}
				}
	
				if(visableAgents.Count !=0)
				{
						strafeTargets.Clear();
						for(int i= 0; i<visableAgents.Count; i++)
						{
								strafeTargets.Add(visableAgents[i]);
						}
						
						for(int i =0; i<visableAgents.Count; i ++)
						{
								if(IsObstacleToTarget(visableAgents[i].transform.position))
								{
										strafeTargets.Remove(visableAgents[i]);
								}
						}
				}
				
				if(strafeTargets.Count ==0)
				{
						visableAgents.Clear();
						strafeTargets.Clear();
						modifier = -1;
						
						for(int i =0; i<LevelManager.agents.Count; i++)
						{
								Vector3 dir = (LevelManager.agents[i].transform.position - transform.position).normalized;
				
								if(Vector3.Dot(dir, transform.forward)<0)
								{
										if(Vector3.Distance(LevelManager.agents[i].transform.position, transform.position)<range &&
										   !LevelManager.agents[i].isInvincible)
										{
												visableAgents.Add(LevelManager.agents[i]);
										}
								}
						}
	
						if(visableAgents.Count !=0)
						{
								strafeTargets.Clear();
								for(int i= 0; i<visableAgents.Count; i++)
								{
										strafeTargets.Add(visableAgents[i]);
								}
						
								for(int i =0; i<visableAgents.Count; i ++)
								{
										if(IsObstacleToTarget(visableAgents[i].transform.position))
										{
												strafeTargets.Remove(visableAgents[i]);
										}
								}
						}
				}
				Agent targetAgent = null;
				
				// Starts high so the first candidate is always taken; in the fallback branch it is
				// compared with distances, so only agents nearer than 1000 units can win.
				float angle = 1000;
				
				if(strafeTargets.Count !=0)
				{
						for(int i =0; i< strafeTargets.Count; i++)
						{
								Vector3 dir = (strafeTargets[i].transform.position - transform.position).normalized;
								if(Vector3.Angle(dir, transform.forward*modifier) < angle)
								{
										angle = Vector3.Angle(dir, transform.forward*modifier);
										targetAgent = strafeTargets[i];
								}
						}
				}
				else
				{
						visableAgents.Clear();
						for(int i =0; i<LevelManager.agents.Count; i++)
						{
								if(Vector3.Distance(LevelManager.agents[i].transform.position, transform.position)<range &&
								   !LevelManager.agents[i].isInvincible)
								{
										visableAgents.Add(LevelManager.agents[i]);
								}
						}
						for(int i =0; i< visableAgents.Count; i++)
						{
								if(Vector3.Distance(visableAgents[i].transform.position, transform.position)<angle)
								{
										angle = Vector3.Distance(visableAgents[i].transform.position, transform.position);
										targetAgent = visableAgents[i];
								}
						}
				}
				
				if(targetAgent)
				{
						transform.rotation = CalculationLab.CreateRotationToLookAt(targetAgent.transform.position,transform.position);
				}
				
				
		}
	
		/// <summary>
		/// Casts at a fixed height of 0.6 in world space, from Abdu to the target, on every layer
		/// except 12 and 15; any hit along the way counts as blocked.
		/// </summary>
		public bool IsObstacleToTarget(Vector3 target)
		{
				LayerMask layersToCheck = ~(1 << 12 | 1 << 15);
				RaycastHit hit;
				Vector3 pos = transform.position;
				pos.y = 0.6f;
				target.y = 0.6f;
				
				if(Physics.Raycast(pos,(target-pos).normalized,out hit, Vector3.Distance(pos,target),layersToCheck))
				{
						return true;
				}
				return false;
		}
	
		void WalkEvent()
		{
				
				abduEvents.particleWalk.enableEmission = true;
		}
		
		/// <summary>
		/// While set, Update skips input, movement and regen, but the walk particles still follow
		/// the last state.
		/// </summary>
		public void DisableControls()
		{
				isDisableControls = true;
		}
		
		public void EnableControls()
		{
				isDisableControls = false;
		}
}
