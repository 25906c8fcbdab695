/*
 * Ranged enemy that shoots Abdu from range. When he comes within runAwayRange it flees for a
 * while, turns to fire, and flees again until it reaches safeDistance. Update runs the current
 * behaviour, then re-chooses it for the next frame, leaving Healing alone. Stunning only stops
 * movement.
 */
using UnityEngine;

public class PharoahHead : NPCController 
{
	public float runAwayRange;
	public float safeDistance;

    bool _isClockwise = true;

    float timeToShootBack;
    float timeToShootBackCD = 2;

	bool _isRunningAllowed = true;
	bool _isRunningAway;

	float distanceToCheckForAgents = 1;

	protected override void Start()
	{
		base.Start();
        _isClockwise = Probability(50);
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
			else if(enemyBehaviour == EnemyBehaviour.RunAway)
			{
                RunAway();
			}
            else if (enemyBehaviour == EnemyBehaviour.Healing)
            {
                Heal();
            }

        }

		// Once _isRunningAway is set, it stays in RunAway even after Abdu leaves runAwayRange,
		// until RunAway clears the flag at safeDistance.
		if(enemyBehaviour != EnemyBehaviour.Healing)
		{
			if(DistanceToPosition(abdu.transform.position) < runAwayRange && _isRunningAllowed == true)
			{
				enemyBehaviour = EnemyBehaviour.RunAway;
			}
			else
			{
				if(_isRunningAway != true)
				{
					enemyBehaviour = EnemyBehaviour.AttackAbdu;
				}
				else
				{
					enemyBehaviour = EnemyBehaviour.RunAway;
				}
			}
		}
		// Kept apart from the choice above, so a stun stops movement whatever behaviour is set.
		if (timedState == NPCTimedStates.Stunned)
        {
            //Stop Stunned
            StopMoving();
        }
    }

    void AttackAbdu()
    {
		
		if (!IsTargetWithinAttackRange(abdu.transform.position))
        {
			
            // Approaches directly unless agents are ahead, in which case it circles Abdu in its
            // chosen direction.
            if (!isAgentsAhead(abdu.transform.position, distanceToCheckForAgents, 4, 1))
            {
                MoveTo(abdu.transform.position);
                LookAt(CurrentWayPoint());
            }
            else
            {
				MoveTo(GrabPositionOnACircleAroundTarget(abdu.transform.position, _isClockwise));
			    LookAt(CurrentWayPoint());
            }
        }
		else
		{

			if(IsObstacleToTarget(abdu.transform.position))
			{
				MoveTo(GrabPositionOnACircleAroundTarget(abdu.transform.position, _isClockwise));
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
	                RangeAttack();
	            }
			}
		}

		
    }
	
	void RunAway()
	{
		// timeToShootBack counts flight time: with the 2-second cooldown it flees about 2 seconds,
		// then stops to shoot, and a shot resets the count. Until it has a clear, in-view line it
		// circles or turns, and the count stays at its limit.
		if(timeToShootBack < timeToShootBackCD)
		{
			_isRunningAway = true;
			
			RunAwayFrom(abdu.transform.position);
			timeToShootBack += Time.deltaTime;	
		}
		else
		{
            if (IsObstacleToTarget(abdu.transform.position))
            {
				MoveTo(GrabPositionOnACircleAroundTarget(abdu.transform.position, _isClockwise));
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
	                RangeAttack();
                    timeToShootBack = 0;
	            }
			}
		}


		// Reaching safeDistance ends the flight and resets the timer, so the next retreat starts
		// fresh.
		if(DistanceToPosition(abdu.transform.position) >= safeDistance)
		{
			timeToShootBack = 0;
			_isRunningAway = false;
		}
	}

    void Heal()
    {
        if (myAgent.healingWard)
        {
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
