/*
 * Places a timed healing area. The object destroys itself after lifeTime seconds, and until then a
 * coroutine heals each agent within healRadius once, then spends healCD seconds tagging in-range
 * agents with this ward before healing again. The shared LevelManager.agents list is read afresh
 * on every pass, so agents added later are picked up.
 */
using UnityEngine;
using System.Collections;

public class HealingWard : MonoBehaviour
{

    public float lifeTime;
    public float healCD;
    public float healAmount;
    public float healRadius;

    // Use this for initialization
    void Start()
    {
        // The delayed Destroy also ends the healing coroutine, since the coroutine runs on this
        // component.
        Destroy(gameObject, lifeTime);
        StartCoroutine(HealingOverTime());
    }

    IEnumerator HealingOverTime()
    {
        while (true)
        {
            Heal();

            float t = 0f;
            while (t < healCD)
            {
                for (int i = 0; i < LevelManager.agents.Count; i++)
                {
                    if (InRange(LevelManager.agents[i]))
                    {
                        // An agent that already holds a ward keeps it, and only an agent with none
                        // is given this one. Nothing here clears the reference when the agent
                        // leaves the radius.
                        if (!LevelManager.agents[i].healingWard)
                        {
                            LevelManager.agents[i].healingWard = this;
                        }
                    }
                }


                t += Time.deltaTime;
                yield return null;
            }
            // This extra frame means each heal cycle lasts slightly longer than healCD.
            yield return null;
        }
    }

    void Heal()
    {
        for (int i = 0; i < LevelManager.agents.Count; i++)
        {
            if (InRange(LevelManager.agents[i]))
            {
                // The amount is cast to int, so a healAmount of 2.9 heals 2 points.
                LevelManager.agents[i].health.GainHealth((int)CalculateHealthAddition(LevelManager.agents[i]));
            }
        }
    }

    bool InRange(Agent a)
    {
        // The distance is measured in full 3D, so a height difference counts against the radius.
        if (Vector3.Distance(a.transform.position, transform.position) <= healRadius)
        {
            return true;
        }
        return false;
    }

    float CalculateHealthAddition(Agent a)
    {
        return healAmount;
    }

    void OnDrawGizmos()
    {
        CalculationLab.GizmoDrawRing(transform.position, healRadius);
    }
}
