using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class LightScaler : MonoBehaviour {

    public float targetValue;
    public float time = 1f;
    
    public bool intensity = true;
    public bool range = true;

	// Use this for initialization
	void Start () {
        StartCoroutine(UpdateRoutine());
	}

    IEnumerator UpdateRoutine()
    {
        Light l = GetComponent<Light>();
        float startI = l.intensity;
        float startR = l.range;

        float t = 0.0f;
        // Intensity and range, where their flags are set, head for the same targetValue. Lerp
        // clamps t / time at 1, so the last frame lands exactly on it. A time of zero skips the loop.
        while (t < time)
        {
            t += Time.deltaTime;
            if (intensity) l.intensity = Mathf.Lerp(startI, targetValue, t / time);
            if (range) l.range = Mathf.Lerp(startR, targetValue, t / time);
            yield return null;
        }
    }

}
