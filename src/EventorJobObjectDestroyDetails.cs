/*
 * Clones a transform at a given or its own position and rotation. It schedules the clone's
 * GameObject to be destroyed after destroyDelay seconds and returns the clone.
 */
using UnityEngine;

[System.Serializable]
public class EventorJobObjectDestroyDetails : EventorJobDetailsBase {
	public float destroyDelay = 1f;

	public Transform SpawnAndDestroy(Transform t) {
		return SpawnAndDestroy(t, t.position, t.rotation);
	}
	
	public Transform SpawnAndDestroy(Transform t, Vector3 p, Quaternion q) {
		Transform clone = Object.Instantiate(t, p, q) as Transform;
		Object.Destroy(clone.gameObject, destroyDelay);
		
		return clone;
	}
}
