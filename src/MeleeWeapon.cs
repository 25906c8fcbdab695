/*
 * At start, swaps the melee event prefab reference for a live instance attached to the Abdu
 * object.
 */
using UnityEngine;

public class MeleeWeapon : MonoBehaviour {
	public Transform eventParent;
	public EventorSchedule eventMeleeBasic;

	void Start(){
		EventorSchedule e = Instantiate(eventMeleeBasic , transform.position , eventMeleeBasic.transform.rotation) as EventorSchedule;
		e.transform.parent = Abdu.instance.transform;

		// Because parenting happens first, this places the instance one unit up relative to Abdu
		// rather than in world space.
		e.transform.localPosition = Vector3.up;
		// From here on, eventMeleeBasic refers to the instance, not the prefab.
		eventMeleeBasic = e;
	}
}
