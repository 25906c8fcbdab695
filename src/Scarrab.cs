/*
 * Swarming enemy that runs at Abdu and melee attacks once in range and facing him. It circles him
 * in a random direction when agents block the way and it is within distanceBeforeSwarming. While
 * Healing it fights only when Abdu is inside the ward's heal radius and otherwise holds still. It
 * returns to attacking once no ward is set.
 */
using UnityEngine;

public class Scarrab : NPCController 
{
	public float distanceBeforeSwarming = 3;
	
	bool _isClockwise = true;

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
			// Both conditions are needed: agents ahead alone, or being close alone, still means a
			// straight approach. With the default 3, circling starts under 3 units from Abdu.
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
        else
        {
            StopMoving();

            if (IsTargetInFieldOfView(abdu.transform.position))
            {
                MeleeAttack();
            }
            else
            {
                LookAt(abdu.transform.position);
            }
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
