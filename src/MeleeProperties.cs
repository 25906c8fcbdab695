/*
 * Holds inspector-set numbers for a timed cone attack, which MeleeAttacks and ConeDOTAttack read.
 */
using UnityEngine;

public class MeleeProperties : MonoBehaviour {

	public float damageFactor;
	public float attackAngle;
	public float attackRadius;
	public float takeEffectIn;
	public float duration;
	public float coolDown;
}
