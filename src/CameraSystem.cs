/*
 * Moves the overlay's fade and letterbox toward targets and runs camera jobs for the camera it
 * sits on. The static FadeIn, FadeOut and FadeLetterBoxWidth only set a target and a speed. Update
 * then steps each value toward its target by speed times deltaTime every frame. RunCameraJob moves
 * the camera to a container's pose and, for timed jobs, waits and moves back. Every static member
 * goes through the instance set in Awake, so it needs an awoken CameraSystem first.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the main camera: runs camera jobs and moves the overlay's fade and letterbox toward
/// their targets. Drawing the overlay is the renderer's part.
/// </summary>
public class CameraSystem : MonoBehaviour
{
	/// <summary>
	/// The most recent Awake wins when more than one CameraSystem exists.
	/// </summary>
	private static CameraSystem _instance = null;

	public CameraOverlayDetails overlayDetails = new CameraOverlayDetails();

	private float _targetAlpha;

	private float _alphaSpeed;

	private float _targetLetterBoxWidth;

	private float _letterBoxSpeed;

	public static CameraOverlayDetails overlay
	{
		get
		{
			return CameraSystem._instance.overlayDetails;
		}
	}

	void Awake()
	{
		_instance = this;
		// Targets start at the current values, and speeds start at 0, so nothing changes until a
		// fade call.
		_targetAlpha = overlayDetails.alpha;
		_targetLetterBoxWidth = overlayDetails.letterBoxWidth;
	}

	void Update()
	{
		// For example, alpha 1 toward target 0 at speed 2 with deltaTime 0.02 drops 0.04 per frame
		// and clears in 0.5 s; MoveTowards never overshoots.
		overlayDetails.alpha = Mathf.MoveTowards(overlayDetails.alpha, _targetAlpha, _alphaSpeed * Time.deltaTime);
		overlayDetails.letterBoxWidth = Mathf.MoveTowards(overlayDetails.letterBoxWidth, _targetLetterBoxWidth, _letterBoxSpeed * Time.deltaTime);
	}

	public static void RunCameraJob(CameraJobContainer container)
	{
		_instance.StartCoroutine(_instance.CameraJobRoutine(container));
	}

	public static void FadeIn(float speed, float alpha)
	{
		_instance._targetAlpha = alpha;
		_instance._alphaSpeed = speed;
	}

	public static void FadeOut(float speed)
	{
		FadeIn(speed, 0f);
	}

	public static void FadeLetterBoxWidth(float position, float speed)
	{
		_instance._targetLetterBoxWidth = position;
		_instance._letterBoxSpeed = speed;
	}

	IEnumerator CameraJobRoutine(CameraJobContainer container)
	{
		// The starting pose is saved so a timed job can return the camera to it.
		Vector3 p = transform.position;
		Quaternion q = transform.rotation;

		yield return StartCoroutine(MoveTo(container.transform.position, container.transform.rotation, container.job.transition));

		if (container.job.timed.isTimed)
		{
			yield return new WaitForSeconds(container.job.timed.duration);
			yield return StartCoroutine(MoveTo(p, q, container.job.transition));
		}
	}

	IEnumerator MoveTo(Vector3 p, Quaternion q, CameraJobTransitionDetails transition)
	{
		Vector3 p0 = transform.position;
		Quaternion q0 = transform.rotation;

		// An immediate transition or a zero time skips the loop. The pose is always set exactly at
		// the end, since the last lerp step stops short of 1.
		for (float t = 0f; !transition.isImmediate && t < transition.transitionToJobTime; t += Time.deltaTime)
		{
			transform.position = Vector3.Lerp(p0, p, t / transition.transitionToJobTime);
			transform.rotation = Quaternion.Slerp(q0, q, t / transition.transitionToJobTime);
			yield return null;
		}

		transform.position = p;
		transform.rotation = q;
	}
}
