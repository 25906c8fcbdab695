/*
 * Marks a spawn location with active and busy flags and a fixed 1.5 radius, drawn in the editor as
 * a green or red dot and a blue ring.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
	public bool isActive;

	public bool isBusy;

	private float _radiusOffset = 1.5f;

	public float radiusOffset
	{
		get
		{
			return this._radiusOffset;
		}
	}

	private void OnDrawGizmos()
	{
		if (this.isActive)
		{
			Gizmos.color = Color.green;
		}
		else
		{
			Gizmos.color = Color.red;
		}
		Gizmos.DrawSphere(base.transform.position, 0.1f);
		Gizmos.color = Color.blue;
		CalculationLab.GizmoDrawRing(base.transform.position, this._radiusOffset);
	}
}
