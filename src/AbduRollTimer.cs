/*
 * Sets the sibling EventorInstantiate's initial delay to rollDustTimer times Abdu's roll duration;
 * e.g. distance 4, speed 8 and 0.5 give 0.25 s.
 */
using UnityEngine;


[RequireComponent(typeof(EventorInstantiate))]
public class AbduRollTimer : MonoBehaviour {
	[Range(0f,1f)] public float rollDustTimer; // 0f-1f

	void Start(){
		transform.GetComponent<EventorInstantiate>().initialDelay = LevelManager.abdu.currentProperties.roll.rollDistance / LevelManager.abdu.currentProperties.roll.rollSpeed * rollDustTimer;
	}
}
