/*
 * Enemy that chases Abdu and circles when other agents crowd the way. It lobs a ranged bomb when
 * its attack cooldown allows and breathes fire once in attack range. Start picks a random circling
 * direction and attaches fire effects to bones. Update dispatches on timed state, then on
 * behaviour. Heal fights only while Abdu stands inside the ward's heal radius.
 */
using UnityEngine;

public class Mummy : NPCController 
{
	public float distanceBeforeSwarming = 2.5f;
    public float dodgeDistance;
    public float dodgeSpeed;
	public Transform[] fireFXAttachBones;
	public Transform fireFX;

	bool _isClockwise = true;

	protected override void Start()
	{
		base.Start();
		
        // A 50% random choice of circling direction, so mummies go round Abdu both ways.
        _isClockwise = Probability(50);
        
        if(fireFX != null)
		{
			foreach(Transform bone in fireFXAttachBones)
			{
				if(bone != null)
				{
                    Transform clone = Instantiate(fireFX, bone.position, fireFX.rotation) as Transform;
					
					// Parented so each effect follows its bone's animation; null bones are
					// skipped.
					clone.parent = bone;
				}
			}
		}
	}

    protected override void Update()
    {
        base.Update();


        if (timedState == NPCTimedStates.None)
        {
			if (enemyBehaviour == EnemyBehaviour.AttackAbdu)
			{
				AttackAbdu();
			}
            else if (enemyBehaviour == EnemyBehaviour.Healing)
            {
                Heal();
            }

        }
        else if (timedState == NPCTimedStates.Stunned)
        {
            //Stop Stunned
            StopMoving();

        }
        else if (timedState == NPCTimedStates.BreatheFire)
        {
            // While breathing fire it only keeps turning toward Abdu.
            FireBreath();
        }

    }

    void AttackAbdu()
    {
        if (!IsTargetWithinAttackRange(abdu.transform.position))
        {
			// Outside attack range with the cooldown over, it closes in to secondary range. From
			// there it bombs if the line is clear and Abdu is in view; otherwise it keeps closing
			// in or turns to face him.
			if(aAttack.isCoolDownOff)
			{
	            if (!IsTargetWithinSecondaryAttackRange(abdu.transform.position))
	            {
					if(isAgentsAhead(abdu.transform.position, 1, 4, 1))
					{
						MoveTo(GrabPositionOnACircleAroundTarget(abdu.transform.position, _isClockwise));
						LookAt(CurrentWayPoint());						
					}
					else
					{
	                    MoveTo(abdu.transform.position);
	                    LookAt(CurrentWayPoint());
					}
	            }
	            else
	            {
	                // A blocked line makes it walk straight at Abdu instead of bombing.
	                if (IsObstacleToTarget(abdu.transform.position))
	                {
	                    MoveTo(abdu.transform.position);
	                    LookAt(CurrentWayPoint());
	                }
	                else
	                {
	                    if (!IsTargetInFieldOfView(abdu.transform.position))
	                    {
	                        StopMoving();
	                        LookAt(abdu.transform.position);
	                    }
	                    else
	                    {
	                        StopMoving();
	                        RangeBomb(abdu.transform.position);
	                    }
	                }
	            }
			}
			else
			{
				// While the cooldown runs it swarms: it circles only when agents are ahead and
				// Abdu is nearer than distanceBeforeSwarming, 2.5 by default.
				if(isAgentsAhead(abdu.transform.position, Vector3.Distance(transform.position, abdu.transform.position), 1, 1) &&
					DistanceToPosition(abdu.transform.position) < distanceBeforeSwarming)
				{
					MoveTo(GrabPositionOnACircleAroundTarget(abdu.transform.position, _isClockwise));
                    LookAt(CurrentWayPoint());
				}
				else
				{
                    MoveTo(abdu.transform.position);
                    LookAt(CurrentWayPoint());
				}
			}
        }
        else
        {
            // In attack range it stops and breathes fire if Abdu is in view, or else turns to face
            // him.
            StopMoving();

            if (IsTargetInFieldOfView(abdu.transform.position))
            {
                BreatheFire();
            }
            else
            {
                LookAt(abdu.transform.position);
            }
        }



    }

    void Heal()
    {
        // Skipped while Dodge is the current behaviour.
        if (enemyBehaviour != EnemyBehaviour.Dodge)
        {
            if (myAgent.healingWard)
            {
                // Example: with heal radius 5 and Abdu 3 units from the ward it attacks; at 6
                // units it waits.
                if (Vector3.Distance(abdu.transform.position, myAgent.healingWard.transform.position) < myAgent.healingWard.healRadius)
                {
                    AttackAbdu();
                }
                else
                {
                    StopMoving();
                }
            }
            else
            {
                enemyBehaviour = EnemyBehaviour.AttackAbdu;
            }
        }
    }


    void FireBreath()
    {
        LookAt(abdu.transform.position);
    }
}
