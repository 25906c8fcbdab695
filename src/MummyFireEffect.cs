/*
 * Switches a fire effect on and off as a unit. Start caches every child particle system and the
 * first child light, then turns them off, and the two public methods toggle emission and the light
 * together.
 */
using UnityEngine;

public class MummyFireEffect : MonoBehaviour {

	// Use this for initialization
    private ParticleSystem[] particleSystems;
    private Light spotLight;

    void Start()
    {
        particleSystems = transform.GetComponentsInChildren<ParticleSystem>();
        spotLight = transform.GetComponentInChildren<Light>();
        // Both public methods use these cached fields, so they need Start to have run first.
        DisableEffect();
    }

    public void DisableEffect()
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].enableEmission = false;
        }
        spotLight.enabled = false;
    }

    public void EnableEffect()
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].enableEmission = true;
        }
        spotLight.enabled = true;
    }
}
