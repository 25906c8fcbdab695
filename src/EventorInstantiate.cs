using UnityEngine;
using System.Collections;

/// <summary>
/// Clones objectToInstantiate at this job's place; with destroy active the clone is destroyed
/// destroyDelay seconds later.
/// </summary>
public class EventorInstantiate : EventorJob {
	public Transform objectToInstantiate;
	public EventorJobObjectDestroyDetails destroy	= new EventorJobObjectDestroyDetails();

	protected override IEnumerator RunJobRoutine() {
		if (destroy.isActive) {
			destroy.SpawnAndDestroy(objectToInstantiate, transform.position, transform.rotation);
		} else {
			Instantiate(objectToInstantiate, transform.position, transform.rotation);
		}

		yield return null;
	}
}
