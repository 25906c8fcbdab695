/*
 * Simpler swarmer: outside timed states it chases Abdu, circles when agents are ahead and it is
 * within distanceBeforeSwarming, and melee attacks in range when he is in view. It adds no
 * handling of its own for stuns, healing or other behaviours.
 */
using UnityEngine;

public class ShortMummy : NPCController 
{

	public float distanceBeforeSwarming = 2.5f;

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
			AttackAbdu();
		}
    }

    void AttackAbdu()
    {
		// Acts only in AttackAbdu behaviour, even though Update calls this on every untimed frame.
		if (enemyBehaviour == EnemyBehaviour.AttackAbdu)
		{
	        if (!IsTargetWithinAttackRange(abdu.transform.position))
	        {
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



    }

}
