/// <summary>
/// Two enums; each begins with None, value zero, the default.
/// </summary>
public enum AbduStates {
	None,
	Idle,
	Moving,
	Strafing
}

public enum AbduTimedStates {
	None,
	Rolling,
	BasicMeleeAttack,
	BasicRangeAttack,
	MeleeCharge,
	MeleeChargeAttack,
	RangeCharge,
	RangeChargeAttack
}
