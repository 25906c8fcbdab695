/*
 * Marks a spot with a busy flag and a radius, drawn as a yellow ring in the editor.
 */
using UnityEngine;

public class CoverPoint : MonoBehaviour
{
	public bool isBusy;

	public float radius;

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		CalculationLab.GizmoDrawRing(transform.position, radius);
	}
}
