/*
 * Holds one float per basic, charged and strafe movement state, each defaulting to 1.0.
 */
using UnityEngine;

public class AbduMovementStateModifiers : MonoBehaviour {
	public float basicMelee = 1.0f;
	public float basicRange = 1.0f;
	public float chargeMelee = 1.0f;
	public float chargeMeleeAttack= 1.0f;
	public float strafe = 1.0f;
	public float chargeRange = 1.0f;
	public float chargeRangeAttack= 1.0f;

}
