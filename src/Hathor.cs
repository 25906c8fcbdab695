/*
 * Support enemy that wanders to spawn points away from Abdu until other enemies gather near him.
 * It then follows their average position and drops healing wards on it. Update dispatches on
 * enemyBehaviour, refreshes the ward cooldown from _lastWardFired, and turns AttackAbdu into
 * Support, so it never attacks directly. Heal behaves exactly like Support.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hathor : NPCController 
{
    public HealingWard ward;
    public float wardCoolDown;

    //variables for the ward attack

    bool _isCoolDownOff = true;

    float _lastWardFired;

    bool _isIdleDestinationSet = false;

    int _safeRadiusFromAbdu = 8;

    float _waitForNewDestination = 1;

    bool _isCorutineSet = false;

    List<SpawnPoint> possibleSpawnPoints;

    //not compenent
    public Transform spawnEventCastWard;
    public EventorSchedule eventCastWard;


    //Private Variables
    Vector3 _spawnWardPos;

    protected override void Start()
    {
        base.Start();
        // The cooldown starts at spawn, so the first ward waits wardCoolDown seconds.
        _lastWardFired = Time.time;
        enemyBehaviour = EnemyBehaviour.Idle;
    }

    protected override void Update()
    {
        base.Update();

        if (timedState == NPCTimedStates.None)
        {
            if (enemyBehaviour == EnemyBehaviour.Idle)
                Idle();
            else if (enemyBehaviour == EnemyBehaviour.Support)
                Support();
            else if (enemyBehaviour == EnemyBehaviour.Healing)
                Heal();

        }
        else if (timedState == NPCTimedStates.Stunned)
        {
            //Stop Stunned
            StopMoving();

        }
        else
        {
            // In any other timed state it keeps facing the last ward spawn position.
            LookAt(_spawnWardPos);
        }


        // Example: with wardCoolDown 5 and the last ward at 10 s, the cooldown is off from just
        // after 15 s.
        if (Time.time - _lastWardFired > wardCoolDown)
        {
            _isCoolDownOff = true;
        }
        else
        {
            _isCoolDownOff = false;
        }

        if (enemyBehaviour == EnemyBehaviour.AttackAbdu)
        {
            enemyBehaviour = EnemyBehaviour.Support;
        }
    }


    #region enemyLogic
    void Idle()
    { 


        if (!_isIdleDestinationSet)
        {
            Vector3 spawnPointToMoveTo = CalculateSpawnPointToMoveTo(_safeRadiusFromAbdu);
            MoveTo(spawnPointToMoveTo);
            _isIdleDestinationSet = true;
        }
        else
        {
            if (ArrivedAtDestination(0.8f))
            {
                StopMoving();
                // Called on every frame while arrived; the guard inside the coroutine keeps only
                // one pause timer running.
                StartCoroutine(WaitForTimeBeforeSettingNewIdleDestination(_waitForNewDestination));
            }
        }

        LookAt(CurrentWayPoint());


        SetEnemiesCloseToAbdu();

        // Any enemy near Abdu switches it to Support.
        if (enemiesCloseToAbdu.Count != 0)
        {
            enemyBehaviour = EnemyBehaviour.Support;

        }
    }
    void Support()
    {
        SetEnemiesCloseToAbdu();

        if (enemiesCloseToAbdu.Count == 0)
        {
            enemyBehaviour = EnemyBehaviour.Idle;
        }
        else
        {
            Debug.DrawLine(transform.position, GrabAveragePositionToSupport(0));

            MoveTo(GrabAveragePositionToSupport(npcProperties.attackRange));
            LookAt(CurrentWayPoint());

            if (_isCoolDownOff)
            {
                // Casts when within attackRange + 1.5 of the average, so with attackRange 6 that
                // means under 7.5 units. The timer is reset first, so the next cast waits a full
                // cooldown.
                if (DistanceToPosition(GrabAveragePositionToSupport(0)) < npcProperties.attackRange + 1.5f)
                {
                    _lastWardFired = Time.time;

                    _spawnWardPos = GrabAveragePositionToSupport(0);

                    if (eventCastWard)
                    {
                        // The cast effect is a temporary clone removed after 2 seconds; the ward
                        // itself spawns whether or not an effect is set.
                        EventorSchedule clone = Instantiate(eventCastWard, spawnEventCastWard.transform.position, eventCastWard.transform.rotation) as EventorSchedule;
                        Destroy(clone.gameObject, 2);
                    }

                    SpawnWard(_spawnWardPos, ward);
                }
            }
        }
    }
    IEnumerator WaitForTimeBeforeSettingNewIdleDestination(float t)
    {
        if (!_isCorutineSet)
        {
            _isCorutineSet = true;
            yield return new WaitForSeconds(t);
            _isIdleDestinationSet = false;
            _isCorutineSet = false;
            
        }
    }
    void Heal()
    {
        Support();
    }


    #endregion

}
