/*
 * Sends each configured message name to its target GameObject and all of its children through
 * BroadcastMessage. Entries with no target are skipped, and all messages go out in one frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventorMessagePackageDetails {
	public string message;
	public GameObject target;
}

/// <summary>
/// Eventor message.
/// </summary>
public class EventorMessage : EventorJob {
	public EventorMessagePackageDetails[] messages;

	protected override IEnumerator RunJobRoutine() {
		for (int i = 0; i < messages.Length; i++) {
			if (messages[i].target != null) {
				messages[i].target.BroadcastMessage(messages[i].message);
			}
		}
		
		yield return null;
	}
}
