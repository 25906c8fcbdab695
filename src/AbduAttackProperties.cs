/*
 * Holds inspector-set attack charge times and lock-on distance and angle.
 */
using UnityEngine;

public class AbduAttackProperties : MonoBehaviour {
	public float meleeChargeTime;
	public float rangeChargeTime;
	public float lockOnDistance;
	public float lockOnAngle;
}
