using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the jobs that an EventorSchedule runs, each job on its own timeline.
/// </summary>
public class EventorJob : MonoBehaviour {
	public float initialDelay		= 0f;

	public EventorJobRepeatDetails repeat			= new EventorJobRepeatDetails();
	public EventorJobReactivateDetails reactivate	= new EventorJobReactivateDetails();

	public void Run() {
		StartCoroutine(RunJob());
	}

	IEnumerator RunJob() {
		// One frame first, so a fresh clone's Start (AbduRollTimer) sets initialDelay before it is read.
		yield return null;
		yield return new WaitForSeconds(initialDelay);
		yield return StartCoroutine(RunJobRoutine());

		if (repeat.isActive) {
			for (int i = 0; i < repeat.count; i++) {
				yield return new WaitForSeconds(repeat.randomRepeatFromDelay);
				yield return StartCoroutine(RunJobRoutine());
			}
		}
	}

	protected virtual IEnumerator RunJobRoutine() {
		yield return null;
	}
}
