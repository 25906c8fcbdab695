/*
 * Serializable bundle of the event schedules for slam, charge, roll, death, hit and potion, plus
 * the walking particle system.
 */
using UnityEngine;

[System.Serializable]
public class AbduEvents {
	public EventorSchedule eventGroundSlam;
	public EventorSchedule eventCharge;
	public EventorSchedule eventRoll;
	public EventorSchedule eventDeath;
	public EventorSchedule eventOnHit;
	public EventorSchedule eventDrinkPotion;
	public ParticleSystem particleWalk;
}
