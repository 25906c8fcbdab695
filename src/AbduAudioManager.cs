/*
 * Plays footstep and roll sounds by adding animation events to the Run, RightStrafe and Roll
 * clips. Each event calls one of the public sound methods by name at a fixed fraction of its clip.
 * Start adds an AudioSource to the object and registers the events only while the shared
 * GameStates flag is unset, then sets the flag so a later Start skips registration. Footstep calls
 * share a 0.15 second cooldown flag that a coroutine sets and clears. The roll sound is skipped
 * only while audio is already playing.
 */
using UnityEngine;
using System.Collections;

public class AbduAudioManager : MonoBehaviour {

	public AudioClip rFootStep;
	public AudioClip lFootStep;
	public AudioClip roll;
	public Animation abduAnim;
	AudioSource _audio;
	/// <summary>
	/// Set for 0.15 seconds after each footstep by SoundcoolDown, and while set further footstep
	/// events are dropped.
	/// </summary>
	bool _isSoundOnCD;

	void Start()
	{
		_audio = transform.gameObject.AddComponent<AudioSource>();

		if (!GameStates.isAddedAnimationEvents)
		{
			AnimationEvent rFootStepEvent = new AnimationEvent();
			// These names match the methods below, which the events invoke by name.
			rFootStepEvent.functionName = "RFootStep";
			// Run gets the right step at half its length and the left step at its end, so a 1.0
			// second clip fires them at 0.5 and 1.0 seconds.
			rFootStepEvent.time = abduAnim.GetClip("Run").length / 2;

			AnimationEvent lFootStepEvent = new AnimationEvent();
			lFootStepEvent.functionName = "LFootStep";
			lFootStepEvent.time = abduAnim.GetClip("Run").length;

			AnimationEvent sideRFootStepEvent = new AnimationEvent();
			sideRFootStepEvent.functionName = "RFootStep";
			// RightStrafe steps sit at one third and two thirds of the clip, so a 0.9 second clip
			// fires them at 0.3 and 0.6 seconds.
			sideRFootStepEvent.time = abduAnim.GetClip("RightStrafe").length / 3;
			
			AnimationEvent sideLFootStepEvent = new AnimationEvent();
			sideLFootStepEvent.functionName = "LFootStep";
			sideLFootStepEvent.time = abduAnim.GetClip("RightStrafe").length - abduAnim.GetClip("RightStrafe").length / 3;

			AnimationEvent rollSoundEvent = new AnimationEvent();
			rollSoundEvent.functionName = "RollSound";
			rollSoundEvent.time = abduAnim.GetClip("Roll").length / 4;

			abduAnim.GetClip("Run").AddEvent(rFootStepEvent);
			abduAnim.GetClip("Run").AddEvent(lFootStepEvent);
			abduAnim.GetClip("RightStrafe").AddEvent(sideRFootStepEvent);
			abduAnim.GetClip("RightStrafe").AddEvent(sideLFootStepEvent);
			abduAnim.GetClip("Roll").AddEvent(rollSoundEvent);

			GameStates.isAddedAnimationEvents = true;
		}
	}

	public void RFootStep()
	{
		// A step is skipped while this source is still playing anything or during the cooldown, so
		// steps do not overlap.
		if(_audio.isPlaying || _isSoundOnCD)
		{
			return;
		}

		_audio.PlayOneShot(rFootStep);

		StartCoroutine(SoundcoolDown());
	}

	public void LFootStep()
	{
		if(_audio.isPlaying || _isSoundOnCD)
		{
			return;
		}

		_audio.PlayOneShot(lFootStep);

		StartCoroutine(SoundcoolDown());
	}

	public void RollSound()
	{
		if(_audio.isPlaying)
		{
			return;
		}

		_audio.PlayOneShot(roll);
	}

	IEnumerator SoundcoolDown()
	{
		_isSoundOnCD = true;

		yield return new WaitForSeconds(0.15f);

		_isSoundOnCD = false;
	}
}
