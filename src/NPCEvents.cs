/*
 * Serializable groupings that let an NPC's animation containers and event schedules be assigned in
 * the Unity inspector, with one slot per animation or event.
 */
using UnityEngine;

[System.Serializable]
public class NPCAnimationEvents {
    public AnimationContainer Idle;
    public AnimationContainer Walk;
    public AnimationContainer PrimaryAttack;
    public AnimationContainer SecondaryAttack;
}
[System.Serializable]
public class NPCEvents {
    public EventorSchedule eventOnHit;
    public EventorSchedule eventOnHealing;
    public EventorSchedule eventOnurisGroundSlam;
    public EventorSchedule eventOnSpawn;
    public EventorSchedule eventAtenPreparingToExplode;

}
