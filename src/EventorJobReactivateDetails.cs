/*
 * Detail block holding a reactivation count, zero by default.
 */
using UnityEngine;

[System.Serializable]
public class EventorJobReactivateDetails : EventorJobDetailsBase {
	public int count = 0;
}
