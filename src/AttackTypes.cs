/// <summary>
/// Four attack kinds; Ranged is value zero and so the default.
/// </summary>
public enum AttackTypes {
	Ranged,
	Melee,
	DOT,
	Bomb
}
