/*
 * Plays a container's clip by the same steps as the non-additive path in Play, without stopping
 * the strafe clip and without the roll speed bonus. Clips mixed onto mixingTransformBone go to
 * layer 3 and blend in by weight; other clips cross-fade as the base clip.
 */
using UnityEngine;

public partial class AnimationController : MonoBehaviour 
{
    

	public void NPCPlay(AnimationContainer container)
	{
		if(container.isMixingTransform && container.animationClip.wrapMode == WrapMode.ClampForever)
		{
			_overlayAnimtionComponent = container.animationClip;
		}
			
		if(container.isOverRidingAnimation)
		{
			animationComponent.Stop();
		}
		if(_overlayAnimtionComponent &&
			animationComponent.IsPlaying(_overlayAnimtionComponent.name) &&
			container.isMixingTransform && container.animationClip != _overlayAnimtionComponent)
		{
			animationComponent.Stop(_overlayAnimtionComponent.name);
		}
		

		//make sure if this is a mixing transform, to fade the last mixing transform out
		if(container.isMixingTransform)
		{
			if(_previousMixingTransform != null)
			{
				animationComponent.Stop(_previousMixingTransform.name);
			}
			
			// Remembered so the next mixing clip can stop this one, which keeps only the latest
			// mixing clip on layer 3.
			_previousMixingTransform = container.animationClip;
		}


		if(!container.isMixingTransform)
		{
			animationComponent.clip = container.animationClip;
		}
		else
		{
			animationComponent[container.animationClip.name].AddMixingTransform(mixingTransformBone);
			animationComponent[container.animationClip.name].layer = 3;
		}

		// Speed stretches the clip to fit the container's duration: a 2-second clip with duration
		// 0.5 gets speed 4.
		animationComponent[container.animationClip.name].speed = animationComponent[container.animationClip.name].length / container.duration;


		if(container.isMixingTransform)
		{
			animationComponent.Blend(container.animationClip.name, container.weight, container.blendTime);
		}
		else
		{
			animationComponent.CrossFade(container.animationClip.name, container.blendTime);
		}
	}

}
