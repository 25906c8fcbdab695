//whenever there is a change here, adjust accordingly in Asset
public enum AnimationNames {
	Idle,
	Run,
	Roll,
	Strafe,
	MeleeAttack,
	MeleeCharge,
	MeleeChargeAttack,
	BasicRangeAttack,
	HeavyRangeAttack,
	HoldingMelee,
	HoldingRange,
	Death
}
