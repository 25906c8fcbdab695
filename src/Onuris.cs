using UnityEngine;

public class Onuris : NPCController {

    public Transform onurisShield;
    public Transform onurisShieldBone;

    /// <summary>
    /// The shield is snapped to the bone before base.Start so it already follows the bone from the
    /// first frame.
    /// </summary>
    protected override void Start()
    {
        if (onurisShield != null && onurisShieldBone != null)
        {
            onurisShield.parent = onurisShieldBone;
            onurisShield.position = onurisShieldBone.position;
            onurisShield.rotation = onurisShieldBone.rotation;
        }

        base.Start();

        //set bool shield to true for all scripts that damages abdu
        myAgent.isShieldedFromFront = true;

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
        // Heal reaches the attack too, while Abdu is inside the ward's heal radius.
        if (enemyBehaviour == EnemyBehaviour.AttackAbdu || enemyBehaviour == EnemyBehaviour.Healing)
        {
            if (!IsTargetWithinAttackRange(abdu.transform.position))
            {
                MoveTo(abdu.transform.position);
                LookAt(CurrentWayPoint());
            }
            else
            {
                StopMoving();

                // Onuris swings only when Abdu is in view; otherwise it turns to face him
                // first.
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

    /// <summary>
    /// The ward anchors the creature: it attacks only while Abdu is inside the heal radius.
    /// </summary>
    void Heal()
    {
        if (myAgent.healingWard )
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
            // With no ward, Onuris returns to attacking on the next frame.
            enemyBehaviour = EnemyBehaviour.AttackAbdu;
        }
    }
}
