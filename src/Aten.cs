/*
 * Walks toward the player once no timed state is active, then calls Death, which runs the explode
 * sequence when an explosive attack is assigned.
 */
using UnityEngine;

public class Aten : NPCController {

	protected override void Start(){
		base.Start();
	}

	protected override void Update(){
		base.Update();
		if (timedState == NPCTimedStates.None){
			//walk towards him until in melee range, then explode
			if (!IsTargetWithinAttackRange(abdu.transform.position)){
				MoveTo(abdu.transform.position, false);
				LookAt(CurrentWayPoint());
				return;
			}
			// With an explosive attack set, Death switches timedState to Spawning before its first
			// yield, so this branch doesn't fire again next frame.
			Death();
		}else if (timedState == NPCTimedStates.Stunned){
			StopMoving();
		}else{
			StopMoving();
		}
	}
}
