/*
 * Holds an agent's movement, facing, stun, shield, invincibility and dodge state, and on Awake
 * links itself to its brain and its Health, sizing health from the vitality stat. Other code sets
 * velocity, look-at point and destination through the properties. Rotate and Move apply them
 * scaled by Time.deltaTime, so they are meant to be called once per frame.
 */
using UnityEngine;

[RequireComponent(typeof(Health))]
public class Agent : MonoBehaviour {
    private bool _isNPC = true; //if false, it is a player
    private bool _isStunned;
    private bool _isShieldedFromFront;
    private bool _isShielded;
    private Vector3 _currentVelocity = Vector3.zero;
    private Vector3 _targetVelocity = Vector3.zero;
    private Vector3 _lookAtPoint = Vector3.zero;
    private Vector3 _currentDestination;
    private Health _health;
    private WaveManager _waveManager;
    private HealingWard _healingWard;
    private bool _isInvincible;
    /// <summary>
    /// Percent chance that Health.ReduceHealth ignores a hit: 0 never dodges, 100 or more always
    /// does.
    /// </summary>
    private int _dodgeChance;

    public AgentBrain agentBrain;
    public AgentPropertiesContainer agentProperties;
    public EventorSchedule eventDeath;
    public bool canMove = true;
    private float _stunDuration;

    public bool isNPC
    {
        get { return _isNPC; }
        set { _isNPC = value; }
    }
    public bool isStunned {
        get { return _isStunned; }
        set { _isStunned = value; }
    }
    public bool isShieldedFromFront {
        get { return _isShieldedFromFront; }
        set { _isShieldedFromFront = value; }
    }
    public bool isShielded
    {
        get { return _isShielded; }
        set { _isShielded = value; }
    }
    public Vector3 currentDestination
    {
        get { return _currentDestination; }
        set { _currentDestination = value; }
    }
    public Vector3 currentVelocity
    {
        get { return _currentVelocity; }
        set { _currentVelocity = value; }
    }
    public Vector3 targetVelocity
    {
        get { return _targetVelocity; }
        set { _targetVelocity = value; }
    }
    public Vector3 lookAtPoint
    {
        get { return _lookAtPoint; }
        set { _lookAtPoint = value; }
    }
    public Health health
    {
        get { return _health; }
        set { _health = value; }
    }
    public WaveManager waveManager
    {
        get { return _waveManager; }
        set { _waveManager = value; }
    }
    public HealingWard healingWard
    {
        get { return _healingWard; }
        set { _healingWard = value; }
    }
    public bool isInvincible
    {
        get { return _isInvincible; }
        set { _isInvincible = value; }
    }

    public int dodgeChance
    {
        get { return _dodgeChance; }
        set { _dodgeChance = value; }
    }

    void Awake()
    {
        // Order matters here: SetMaxHealth must come before FullHealth, which copies the max into
        // current health, and MyOwner must be set before any ReduceHealth call reads isInvincible
        // and dodgeChance. Example: vitality 12.35 gives 123.5, truncated to 123 max health.
        agentBrain.myAgent = this;
        _health = gameObject.GetComponent<Health>();
        _waveManager = GameObject.FindObjectOfType<WaveManager>();
        _health.SetMaxHealth((int)AgentStatsConversion.VitalityConversion(agentProperties.agentProperties.stats.vitality));
        _health.FullHealth();
        _health.MyOwner(this);
    }

	public void Rotate (float rotationSpeed) {
        // Returns when the target is exactly our position, where no look direction exists.
        if (_lookAtPoint == transform.position) { return; }
        Quaternion targetRotation = CalculationLab.CreateRotationToLookAt(_lookAtPoint, this.transform.position);
        // A target straight above or below us gives no direction on the ground plane, so no rotation.
        if (_lookAtPoint.x == transform.position.x && _lookAtPoint.z == transform.position.z) { return; }
        // Lerping by deltaTime times speed closes a fraction of the remaining angle each frame, so
        // turning eases out rather than running at constant speed.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
	}
    public void Move()
    {
        if (_currentVelocity == Vector3.zero) { return; }
        transform.Translate(_currentVelocity*Time.deltaTime, Space.World);
    }
    public void UpdateDestination(UnityEngine.NavMeshAgent navMeshAgent, Vector3 target)
    {
        // Keeps a copy of the target so it can be read back without querying the NavMeshAgent.
        _currentDestination = target;
        navMeshAgent.SetDestination(target);
    }

    public float stunDuration
    {
        get { return _stunDuration; }
    }
    public void Stun(float duration)
    {
        // Only records the duration and sets the flag; nothing in this class counts stunDuration
        // down or clears isStunned.
        _stunDuration = duration;
        isStunned = true;
    }
}
