/*
 * Detail block for repeating a job count times, each delay drawn between repeatDelay.x and
 * repeatDelay.y.
 */
using UnityEngine;

[System.Serializable]
public class EventorJobRepeatDetails : EventorJobDetailsBase {
	public int count = 1;
	public Vector2 repeatDelay = new Vector2(1f, 2f);
	
	public float randomRepeatFromDelay {
		get { return Random.Range(repeatDelay.x, repeatDelay.y); }
	}
}
