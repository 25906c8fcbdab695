/*
 * Loops one named legacy Animation clip on a grandchild object at a speed derived from duration
 * and frequency, and stops it.
 */
using UnityEngine;

public class TrapAnimationController : MonoBehaviour
{
    public string animationName;
    public float animationDuration;
    public float animationFrequency;

    Animation _affectorZoneParts;

    void Awake ()
    {
        // Awake expects the first child of the first child to carry the Animation component.
        _affectorZoneParts = transform.GetChild(0).transform.GetChild(0).GetComponent<Animation>();
    }

    void StartAnimateTrap()
    {
        float animationSpeed;
        float animationTotalDuration = animationDuration / animationFrequency;
        // Speed works out to frequency squared over duration: duration 2 and frequency 4 give a
        // total of 0.5 and a speed of 8.
        animationSpeed = animationFrequency / animationTotalDuration;
        _affectorZoneParts[animationName].speed = animationSpeed;
        _affectorZoneParts[animationName].wrapMode = WrapMode.Loop;
        _affectorZoneParts.Play(animationName);
    }
    
    void StopAnimateTrap()
    {
        _affectorZoneParts.Stop();
    }
}
