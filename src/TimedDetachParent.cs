/*
 * Detaches the object from its parent after detachTime when detach is set. Detaching can also stop
 * child particle emission and schedule destruction destructTime later, while selfDestruct instead
 * counts destructTime from Start. Detach is public, so other code can trigger it earlier.
 */
using UnityEngine;
using System.Collections;

public class TimedDetachParent : MonoBehaviour {

    public bool selfDestruct;
    public bool selfDestructOnDetach;
    public bool detach = true;
    public bool stopParticleEmit;
    public float detachTime;
    public float destructTime;

	// Use this for initialization
	void Start () {
	    if (detach)
        {
            StartCoroutine(WaitForDetach());
        }
        if (selfDestruct)
            Destroy(gameObject, destructTime);
	}

    public void Detach()
    {
        // Setting the parent to null keeps the world position, so the object stays where it is but
        // no longer follows the parent.
        transform.parent = null;

        if (selfDestructOnDetach)
        {
            Destroy(gameObject, destructTime);
        }
        if (stopParticleEmit)
        {
            ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
            {
                // Emission stops, but live particles finish their course.
                ps[i].enableEmission = false;
            }
        }
    }

    IEnumerator WaitForDetach()
    {
        yield return new WaitForSeconds(detachTime);
        Detach();
    }
}
