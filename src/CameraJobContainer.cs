/*
 * Serializable settings for timed camera jobs and job transitions, plus a component holding one
 * CameraJob.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraJobTimedDetails
{
	public bool isTimed;

	public float duration;
}

[Serializable]
public class CameraJobTransitionDetails
{
	public float transitionToJobTime;

	public bool isImmediate;
}

public class CameraJobContainer : MonoBehaviour
{
	public CameraJob job;
}
