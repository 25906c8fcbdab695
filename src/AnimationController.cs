/*
 * Plays the character's animations from named containers on a legacy Animation component, and
 * drives the strafe clips' speed and weight from input. Play looks the container up by enum, then
 * takes one of two paths. The full-body or mixing path stops or blends earlier clips. The additive
 * path cross-fades the base clip and layers the overlay additively on top. Two fields carry state
 * between calls, the last ClampForever mixing clip and the last mixing clip, so that a later
 * mixing clip can stop them.
 */
using UnityEngine;

public partial class AnimationController : MonoBehaviour 
{

	public Animation animationComponent;
	/// <summary>
	/// Last mixing clip whose wrap mode is ClampForever; such a clip holds its final frame, so a
	/// different mixing clip stops it explicitly.
	/// </summary>
	public AnimationClip _overlayAnimtionComponent;
	public AnimationClip _previousMixingTransform;

	Vector2 _strafeParameters = Vector2.zero;
	/// <summary>
	/// Sign of strafe playback, +1 or -1, set by StrafeParameters.
	/// </summary>
	int _frontStrafeDirection = 1;
	int _rightStrafeDirection = 1;

	//need for movement
	public AnimationContainer idle, 
							  run,
							  roll,
                              strafe,
							  basicMelee,
							  meleeCharge,
							  meleeChargeAttack,
							  rangeChargeAttack,
							  rangedBasic,
							  meleeHold,
							  rangeHold,
							  death;

	public Transform mixingTransformBone;

	public void Play(AnimationNames a)
	{

		// Null when the enum has no mapped container or the field is unassigned; both cases end in
		// a warning.
		AnimationContainer myContainer = GrabAnimationContainer(a);

		if(!myContainer)
		{
			Debug.LogWarning("No animation container is attached");
			return;
		}
		if(!myContainer.animationClip)
		{
			Debug.LogWarning("No animation clip is attached to the container");
			return;
		}
		
		if(!myContainer.isAdditiveAnimation)
		{
			
			// Any non-additive clip ends the strafe blend first.
			animationComponent.Stop("FrontStrafe");

			if(myContainer.isMixingTransform && myContainer.animationClip.wrapMode == WrapMode.ClampForever)
			{
				_overlayAnimtionComponent = myContainer.animationClip;
			}

			if(myContainer.isOverRidingAnimation)
			{
				animationComponent.Stop();
			}

			if(_overlayAnimtionComponent &&
				animationComponent.IsPlaying(_overlayAnimtionComponent.name) &&
				myContainer.isMixingTransform && 
				myContainer.animationClip != _overlayAnimtionComponent)
			{
				animationComponent.Stop(_overlayAnimtionComponent.name);
			}
			
			
			//make sure if this is a mixing transform, to fade the last mixing transform out
			if(myContainer.isMixingTransform)
			{
				
				if(_previousMixingTransform != null)
				{
					animationComponent.Stop(_previousMixingTransform.name);
				}

				_previousMixingTransform = myContainer.animationClip;
			}


			if(!myContainer.isMixingTransform)
			{
				animationComponent.clip = myContainer.animationClip;
			}
			else
			{
				// Restricts the clip to mixingTransformBone and its children and puts it on layer
				// 3, above the additive layer 2.
				animationComponent[myContainer.animationClip.name].AddMixingTransform(mixingTransformBone);
				animationComponent[myContainer.animationClip.name].layer = 3;
			}



			// Roll alone is sped up by agility: a 1-second clip with duration 0.5 and an agility
			// conversion of 0.2 gets 2 × 1.2 = 2.4.
			if(myContainer.animationClip.name == "Roll")
			{
                animationComponent[myContainer.animationClip.name].speed = (animationComponent[myContainer.animationClip.name].length / myContainer.duration) * (1 + AgentStatsConversion.AgilityConversion(LevelManager.abdu.currentProperties.stats.agility));
			}
			else
			{
				animationComponent[myContainer.animationClip.name].speed = animationComponent[myContainer.animationClip.name].length / myContainer.duration;
			}

			if(myContainer.isMixingTransform)
			{
				animationComponent.Blend(myContainer.animationClip.name, myContainer.weight, myContainer.blendTime);
			}
			else
			{
				animationComponent.CrossFade(myContainer.animationClip.name, myContainer.blendTime);
			}
		}
		else
		{
			
			// Additive containers need both clips: animationClip as the base and overlayAnimation
			// layered on top.
			if(!myContainer.overlayAnimation)
			{
				Debug.LogWarning("No overlay animation clip is attached to the container");
				return;
			}
			
			animationComponent.clip = myContainer.animationClip;
			animation.CrossFade(animationComponent.clip.name, myContainer.blendTime);
			// Set to additive on layer 2 so the overlay adds to the base pose instead of replacing
			// it.
			animationComponent[myContainer.overlayAnimation.name].blendMode = AnimationBlendMode.Additive;
			animationComponent[myContainer.overlayAnimation.name].layer = 2;
			animation.CrossFade(myContainer.overlayAnimation.name, myContainer.blendTime);
			
		}

	}

	/// <summary>
	/// Zero or negative axes count as -1, so zero input plays strafes backward. Input (0.5, -0.3)
	/// gives RightStrafe speed 2, FrontStrafe speed -2 and FrontStrafe weight 0.3; RightStrafe
	/// weight is left unchanged.
	/// </summary>
	public void StrafeParameters(Vector2 inputAxis)
	{
		_strafeParameters.x = inputAxis.x;
		_strafeParameters.y = inputAxis.y;
		
		if(_strafeParameters.x <= 0)
		{
			_rightStrafeDirection = -1;
		}
		else
		{
			_rightStrafeDirection = 1;
		}
		
		if(_strafeParameters.y <= 0)
		{
			_frontStrafeDirection = -1;
		}
		else
		{
			_frontStrafeDirection = 1;
		}


		animationComponent["FrontStrafe"].speed = _frontStrafeDirection * 2;
		animationComponent["RightStrafe"].speed = _rightStrafeDirection * 2;
		animationComponent["FrontStrafe"].weight = Mathf.Abs(_strafeParameters.y);
	}



	/// <summary>
	/// Maps each enum value to its container field through a chain of checks; unmatched values
	/// return null, which Play reports as a warning.
	/// </summary>
	AnimationContainer GrabAnimationContainer(AnimationNames a)
	{
		if(a == AnimationNames.Idle)
			return idle;
		
		if(a == AnimationNames.Run)
			return run;
			
		if(a == AnimationNames.Roll)
			return roll;
			
		if(a == AnimationNames.MeleeAttack)
			return basicMelee;
			
		if(a == AnimationNames.MeleeCharge)
			return meleeCharge;
		
		if(a == AnimationNames.MeleeChargeAttack)
			return meleeChargeAttack;
			
		if(a == AnimationNames.Strafe)
			return strafe;
			
		if(a == AnimationNames.HoldingMelee)
			return meleeHold;
			
		if(a == AnimationNames.HoldingRange)
			return rangeHold;
		
		if(a == AnimationNames.BasicRangeAttack)
			return rangedBasic;
			
		if(a == AnimationNames.HeavyRangeAttack)
			return rangeChargeAttack;
			
		if(a == AnimationNames.Death)
			return death;
		
		return null;	
	}


}
