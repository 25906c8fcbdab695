using System;
using UnityEngine;

/// <summary>
/// Moves the camera to its container's transform, at once or over transitionToJobTime; a timed
/// job moves it back after duration.
/// </summary>
[Serializable]
public class CameraJob
{
	public CameraJobTimedDetails timed = new CameraJobTimedDetails();

	public CameraJobTransitionDetails transition = new CameraJobTransitionDetails();
}
