using UnityEngine;

/// <summary>
/// Attack reach and sight settings that NPCController reads for its range and view checks.
/// </summary>
public class NPCProperties : MonoBehaviour {

	//how far away can we reach Abdu?
	public float attackRange;

	//how far away can we reach Abdu with the secondary attack?
	public float secondaryAttackRange;

	//the angle in front of the NPC in which Abdu counts as seen
	public float fieldOfView;
}
