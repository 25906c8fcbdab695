/*
 * Plays clip once on target's AudioSource, adding one if missing, and does nothing when either is
 * null.
 */
using UnityEngine;
using System.Collections;

public class EventorAudio : EventorJob {
	public AudioClip clip;
	public Transform target;

	protected override IEnumerator RunJobRoutine() {
		if (clip != null && target != null) {
			if (!target.audio) {
				target.gameObject.AddComponent<AudioSource>();
			}

			target.audio.PlayOneShot(clip);
		}

		yield return null;
	}
}
