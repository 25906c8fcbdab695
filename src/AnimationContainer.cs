/*
 * Inspector settings for one animation: main and overlay clips, mixing, overriding and additive
 * flags, blend time, weight and playback duration.
 */
using UnityEngine;

public class AnimationContainer : MonoBehaviour 
{
	//trigger variables
	public AnimationClip animationClip;

	//overlay variable
	public AnimationClip overlayAnimation;

	public bool isMixingTransform = false;
	public bool isOverRidingAnimation = false;
	public bool isAdditiveAnimation = false;
	
	public float blendTime;

	//range from 0-1
	[Range(0, 1)]
	public float weight;
	public float duration;
}
