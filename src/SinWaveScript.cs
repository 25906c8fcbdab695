/*
 * Bobs the object's world height on a sine of time; with isUseAbs the height stays between
 * floatAroundPosition and that value plus positionOffset, otherwise it swings to either side of
 * it.
 */
using UnityEngine;

public class SinWaveScript : MonoBehaviour
{
	public float speed;

	public float positionOffset;

	public float floatAroundPosition;

	public bool isUseAbs;

	private void Update()
	{
		float wave;
		if (this.isUseAbs)
		{
			wave = Mathf.Abs(Mathf.Sin(Time.time * this.speed));
		}
		else
		{
			wave = Mathf.Sin(Time.time * this.speed);
		}
		Vector3 position = base.transform.position;
		position.y = wave * this.positionOffset + this.floatAroundPosition;
		base.transform.position = position;
	}
}
