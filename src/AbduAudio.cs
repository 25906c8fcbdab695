/*
 * Serializable bundle of the hit sound sources and the soul-collect sound source.
 */
using UnityEngine;

[System.Serializable]
public class AbduAudio {
	public AudioSource[] abduGettingHit;
	public AudioSource collectSouls;
}
