/// <summary>
/// Four enemy enums: types, states, timed states and behaviours; only NPCTimedStates has a None
/// default.
/// </summary>
public enum EnemyType {
	Scarrab,
	RangedSkeleton,
	PharoahHead,
	Aten,
	Mummy,
	Hathor,
	Onuris,
	GoldenScarrab
}

public enum NPCStates {
	Idle,
	Moving,
	PrimaryAttack,
	SecondaryAttack
}

public enum NPCTimedStates {
	None,
	Attacking,
	Stunned,
	BreatheFire,
	Break,
	Spawning
}

public enum EnemyBehaviour {
	AttackAbdu,
	TakeCover,
	RunAway,
	Idle,
	Support,
	Dodge,
	Healing
}
