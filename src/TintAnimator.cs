/*
 * Fades the alpha of the renderer's _TintColor between startAlpha and endAlpha: once from start to
 * end, or back and forth forever when isPingPong is set. The fade plays on each enable when
 * playOnAwake is set, or whenever Enable is called.
 */
using UnityEngine;
using System.Collections;

public class TintAnimator : MonoBehaviour {

    public bool playOnAwake;
    public bool isPingPong;

    public float endAlpha;
    public float startAlpha = 1f;
    public float speed = 1f;

	// Use this for initialization
	void OnEnable () {
        if (playOnAwake)
        {
            // Unity stops a component's coroutines when its object is deactivated, so each enable
            // starts a fresh fade.
            StartCoroutine(Blink());
        }
	}

    public void Enable()
    {
        // Each call starts another coroutine, and any that are already running keep writing the
        // alpha as well.
        StartCoroutine(Blink());
    }
	
	IEnumerator Blink()
    {
        if (isPingPong)
        {
            while (true)
            {
                float t = 0f;
                // t stops below 1, so the last alpha written falls just short of endAlpha.
                while (t < 1)
                {
                    float alpha = Mathf.Lerp(startAlpha, endAlpha, t);

                    // Only the alpha channel changes; the tint's RGB is read back and kept.
                    Color c = renderer.material.GetColor("_TintColor");
                    c.a = alpha;
                    renderer.material.SetColor("_TintColor", c);
                    // speed scales progress per second, so with a speed of 2 each half takes about
                    // 0.5 s.
                    t += Time.deltaTime * speed;
                    yield return null;
                }
                t = 0f;
                while (t < 1)
                {
                    float alpha = Mathf.Lerp(endAlpha, startAlpha, t);

                    Color c = renderer.material.GetColor("_TintColor");
                    c.a = alpha;
                    renderer.material.SetColor("_TintColor", c);
                    t += Time.deltaTime * speed;
                    yield return null;
                }
                // This extra frame adds a short pause before each new ping-pong cycle.
                yield return null;
            }
        }
        else
        {
            float t = 0f;
            while (t < 1)
            {
                float alpha = Mathf.Lerp(startAlpha, endAlpha, t);

                Color c = renderer.material.GetColor("_TintColor");
                c.a = alpha;
                renderer.material.SetColor("_TintColor", c);
                t += Time.deltaTime * speed;
                yield return null;
            }
        }
    }
}
