/*
 * Shows or hides a charging-range indicator by setting its local scale to one or to zero. The
 * reset flag records which of the two was requested last, and it also stops the gradual LerpScale
 * coroutine, which snaps the scale to zero if reset ended it.
 */
using UnityEngine;
using System.Collections;

public class ChargingRange : MonoBehaviour {

	public float speed;
	bool reset;

	public void ScaleChargingRange()
	{
		reset = false;
		transform.localScale = Vector3.one;
	}
	
	public void ResetScaleChargingRange()
	{
		reset = true;
		transform.localScale = Vector3.zero;
	}

	IEnumerator LerpScale(Vector3 targetScale)
	{
		float t = 0;
		Vector3 currentScale = transform.localScale;
		float oldScaleX = currentScale.x;
		float oldScaleZ = currentScale.z;
		float oldScaleY = currentScale.y;

		while(t < 1 && !reset)
		{
			currentScale.x = Mathf.Lerp(oldScaleX, targetScale.x, t);
			currentScale.z = Mathf.Lerp(oldScaleZ, targetScale.z, t);
			currentScale.y = Mathf.Lerp(oldScaleY, targetScale.y, t);

			transform.localScale = currentScale;
			// t grows by speed per second, so with a speed of 2 the lerp finishes in half a
			// second.
			t += speed * Time.deltaTime;

			yield return null;
		}

		if(reset)
		{
			transform.localScale = Vector3.zero;
		}
	}
}
