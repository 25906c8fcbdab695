/*
 * When the job runs, makes up to three CameraSystem calls, each gated by its own flag. The first
 * runs the camera job, the second fades in or out, and the third changes the letter box width. All
 * three happen in that order within one frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Eventor camera letter box.
/// </summary>
public class EventorCameraLetterBox : EventorJob {
	public bool isRunJob			= false;
	public bool isFade				= false;
	public bool isLetterBox			= false;

	public CameraJobContainer jobContainer;

	public enum LetterBoxJob{FadeIn, FadeOut}
	public LetterBoxJob fadeType	= LetterBoxJob.FadeIn;
	public float fadeSpeed			= 1f;
	public float fadeAlpha			= 1f;
	public float letterBoxPosition	= 1f;
	public float letterBoxSpeed		= 1f;

	protected override IEnumerator RunJobRoutine() {
		if (isRunJob) {
			CameraSystem.RunCameraJob(jobContainer);
		}

		if (isFade) {
			switch (fadeType) {
				case LetterBoxJob.FadeIn:
					CameraSystem.FadeIn(fadeSpeed, fadeAlpha);
					break;
				case LetterBoxJob.FadeOut:
					// FadeOut takes only the speed; fadeAlpha is used by FadeIn alone.
					CameraSystem.FadeOut(fadeSpeed);
					break;
			}
		}

		if (isLetterBox) {
			CameraSystem.FadeLetterBoxWidth(letterBoxPosition, letterBoxSpeed);
		}

		yield return null;
	}
}
