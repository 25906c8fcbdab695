/*
 * Ranged enemy that shoots Abdu from range. When he is within 10 units and cover is nearby, it
 * hides behind a cover point and steps out to a point on the cover circle to fire. CoverLogic
 * holds _isTakingCover for _timeToTakeCover seconds and flips the circling direction. TakeCover
 * gives up cover for good when the cover point is far from Abdu or he gets within 5 units.
 */
using UnityEngine;
using System.Collections;

public class RangedSkeleton : NPCController 
{
	bool _isTakingCover = false;
	bool _canTakeCover = true;
	bool _isClockwise = true;
	bool _isCoStarted = false;

    float _timeToTakeCover = 3;
    float _distToTargetToCancelCover = 15;

	float distanceToCheckForAgents = 1;

	protected override void Start()
	{
		base.Start();
		// Cover points are gathered before any cover check in AttackAbdu runs.
		GatherAllCoverPoints();
		// Probability(100) is always true, so every skeleton may take cover.
		_canTakeCover = Probability(100);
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
            else if (enemyBehaviour == EnemyBehaviour.TakeCover)
            {
                TakeCover();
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

    }

    void AttackAbdu()
    {
		
		if (!IsTargetWithinAttackRange(abdu.transform.position))
        {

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

			// A blocked line makes it walk toward Abdu rather than shoot.
			if(IsObstacleToTarget(abdu.transform.position))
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
	                RangeAttack();
	            }
			}
		}
		
		// Example: with Abdu 8 units away, IsCoverCloseBy(15) true and cover allowed, it switches
		// to TakeCover and starts the 3-second hiding timer.
		if(DistanceToPosition(abdu.transform.position) < 10)
		{
            if (IsCoverCloseBy(_distToTargetToCancelCover))
            {
                if (_canTakeCover)
                {
                    enemyBehaviour = EnemyBehaviour.TakeCover;
                    StartCoroutine(CoverLogic());
                }
            }
		}
    }

    void TakeCover()
    {
		// Hides while the timer runs or while Abdu is beyond attackRange plus the cover radius:
		// with range 8 and radius 3 it stays hidden past 11 units.
		if(_isTakingCover || DistanceToPosition(abdu.transform.position) > npcProperties.attackRange + currentCoverPoint.radius)
		{

			TakeCoverFromTarget(abdu.transform.position);
		}
		else
		{
            MoveTo(FindAttackPointOnCoverCircle(abdu.transform.position, _isClockwise));
			LookAt(CurrentWayPoint());

            if (ArrivedAtDestination(0.8f))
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

                    // After a shot from the cover circle, a new hiding period begins unless one is
                    // already counting.
                    if (!_isCoStarted)
                        StartCoroutine(CoverLogic());
                }
            }
		}


		// _canTakeCover becomes false and nothing here sets it back, so this skeleton never takes
		// cover again.
		if(Vector3.Distance(currentCoverPoint.transform.position, abdu.transform.position) >= _distToTargetToCancelCover || DistanceToPosition(abdu.transform.position) < 5)
		{
			CancelCover();
			_canTakeCover = false;
		}
    }

    IEnumerator CoverLogic()
    {
		_isCoStarted = true;
		_isTakingCover = true;
        yield return new WaitForSeconds(_timeToTakeCover);
        _isTakingCover = false;
		_isCoStarted = false;
		// Picks a new circling direction for the next peek, 50/50.
		_isClockwise = Probability(50);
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
