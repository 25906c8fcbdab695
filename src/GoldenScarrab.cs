/*
 * Wanders between spawn points kept away from Abdu, pausing briefly at each, and vanishes after
 * lifeTime seconds. Update forces Idle behaviour every frame. It skips the behaviour while the
 * agent is invincible and halts while stunned.
 */
using UnityEngine;
using System.Collections;

public class GoldenScarrab : NPCController {

    bool _isIdleDestinationSet = false;
    /// <summary>
    /// Set while the pause coroutine runs, so that arriving on each frame does not start another
    /// one.
    /// </summary>
    bool _isCorutineSet = false;

    int _safeRadiusFromAbdu = 8;

    public int lifeTime = 25;

    float _waitForNewDestination = 0.6f;

    protected override void Start () 
    {
        base.Start();
        StartCoroutine(LifeTime(lifeTime));
    }
	
	protected override void Update () 
    {
        base.Update();

        if(myAgent.isInvincible)
            return;

        enemyBehaviour = EnemyBehaviour.Idle;

        if (timedState == NPCTimedStates.None)
        {
            if (enemyBehaviour == EnemyBehaviour.Idle)
                Idle();

        } else if (timedState == NPCTimedStates.Stunned)
        {
            //Stop Stunned
            StopMoving();
        }
	}

    void Idle()
    {
        if (!_isIdleDestinationSet)
        {
            // A new destination is picked only once per pause; the coroutine clears the flag after
            // _waitForNewDestination, 0.6 seconds by default.
            MoveTo(CalculateSpawnPointToMoveTo(_safeRadiusFromAbdu));
            _isIdleDestinationSet = true;
        }
        else
        {
            if (ArrivedAtDestination(0.8f))
            {
                StopMoving();

                if(!_isCorutineSet)
                    StartCoroutine(WaitForTimeBeforeSettingNewIdleDestination(_waitForNewDestination));
            }
        }

        LookAt(CurrentWayPoint());
    }

    IEnumerator WaitForTimeBeforeSettingNewIdleDestination(float t)
    {
        _isCorutineSet = true;
        yield return new WaitForSeconds(t);
        _isIdleDestinationSet = false;
        _isCorutineSet = false;
    }

    /// <summary>
    /// Started once from Start, so lifeTime is read at that moment; later changes to it have no
    /// effect.
    /// </summary>
    IEnumerator LifeTime(float t)
    {
        yield return new WaitForSeconds(t);
        Dissapear();
    }
}
