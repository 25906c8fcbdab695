/*
 * Holds the crossbow and hammer bone transforms, assigned in the inspector.
 */
using UnityEngine;

public class AbduHoldingBones : MonoBehaviour {
	public Transform crossBowBone;
	public Transform hammerBone;
}
