using System;
using UnityEngine;

public static class CalculationLab {
	public struct MoodieCast {
		public Vector3 collisionPosition;
		public Vector3 collisionPoint;
		public Vector3 normal;
		public Vector3 tangent;
	}

	// Calculates how the velocity will be determined. 
	// "targetVelocity" is the spot to which you would like to move.
	// "acceleration" is the maximum speed at which the object will reach its moving direction.
	// "currentVelocity" is the current velocity value, which is whether 0,0,0, or the value we got at the last frame.
	public static Vector3 VelocityCalculation( Vector3 targetVelocity, float acceleration, Vector3 currentVelocity ) {
		Vector3 tempVelocity = Vector3.zero;

		// Moves at most "acceleration" toward the target per call, regardless of frame time.
		// Example: current (0,0,0), target (10,0,0), acceleration 2 gives (2,0,0), then (4,0,0) on
		// the next call.
		tempVelocity = targetVelocity - currentVelocity;
		tempVelocity = Vector3.ClampMagnitude( tempVelocity, acceleration );

		Vector3 cachedVelocity = tempVelocity + currentVelocity;

		return cachedVelocity;
	}

	// Checks for the Nav Mesh, while returning velocity at the direction we should be moving.
	public static Vector3 NavMeshCheck( Vector3 currentPos, Vector3 velocity, Vector3 edgePos ) {
		// Position one frame ahead at this velocity; the slide below runs only if that spot has no
		// nav mesh below it.
		Vector3 predictddPosition = currentPos + velocity * Time.deltaTime;
		// If the thing is the corner, we need to do the corner calculation.
		if ( !CheckForNavMeshBelow( predictddPosition, 3 ) ) {
			// If he's at the corner, these are the steps that we need to perform.
			// First of all, we should get the ontop of the floor so that we can perform a linecast.
			Vector3 ontopOfFloor = Vector3.up * (0.1f);
			// We'll need to find the edge of the closest navmesh, by going into the position given.
			NavMeshHit hit;
			// The edge is searched around edgePos, not currentPos, within 1 unit on area mask 1.
			NavMesh.FindClosestEdge( edgePos, out hit, 1 );
			// Make some draw rays to see what it looks like now. Draw them inside of Scene not Gameplay.
			Debug.DrawRay( hit.position + ontopOfFloor, hit.normal, Color.blue );

			// Get the cross product of the hit normal which is usually perpendicular. Usually the hit normal direction will get us to
			// the corner, NOT along the edge of the nav mesh. We have to get the direction that is parallel to the normal, so we can grab a direction
			// along the edge of the nav mesh.
			Vector3 parallelNormal = Vector3.zero;
			// Crossing the edge normal with up gives a horizontal direction running along the
			// edge.
			parallelNormal = Vector3.Cross( hit.normal, Vector3.up );
			// The cross product can point either way along the edge, so it is flipped to agree
			// with the movement direction.
			if ( Vector3.Dot( parallelNormal, velocity.normalized ) < 0 ) {
				parallelNormal = -parallelNormal;
			}
			Debug.DrawRay( hit.position + ontopOfFloor, parallelNormal * 1.2f, Color.green );
			#region
			// Get the Dot value between the velocity direction and the parallel normal. 
			// Velocity = outputDir * velocity magnitude * Parallel normal.
			// Most of the steps work similar to any of the calculations that we have done in physics.
			velocity = Vector3.Dot( parallelNormal, velocity.normalized ) * velocity.magnitude * parallelNormal;
			
		}
		// Even after sliding, the step can still leave the mesh, for example past a corner, so
		// movement stops entirely.
		if ( !CheckForNavMeshBelow( (velocity * Time.deltaTime) + currentPos, 3 ) ) {
			velocity = Vector3.zero;
		}
		#endregion

		return velocity;
	}

	// Creates a rotation from Vector3 "from" to "target" to look at. While ignoring the y-axis.
	public static Quaternion CreateRotationToLookAt( Vector3 target, Vector3 from ) {
		target.y = from.y;	// Not to affect the y since we're not going to be changing the height.
		Vector3 myDirection = ( target - from ).normalized;		// Reassign the direction, while ignoring the y axis.
		Quaternion targetRotation = Quaternion.LookRotation( myDirection, Vector3.up );	// Assign the target rotation.
		return targetRotation;
	}

	/// <summary>
	/// True when NavMesh.Raycast from pos to dist units straight below reports no hit on area mask
	/// 1.
	/// </summary>
	public static bool CheckForNavMeshBelow( Vector3 pos, float dist ) {
		NavMeshHit hit;
		return !NavMesh.Raycast( pos, pos + -Vector3.up * dist, out hit, 1 );
	}

	// Converts the input direction inside of a camera's parameter.
	public static Vector3 ConvertDirectionRelativeToCam( Vector3 dir ) {
		// Convert the input direction based on the camera's perspective.
		Vector3 forward = Camera.main.transform.TransformDirection( Vector3.forward );
		// Flattening stops a pitched camera from shrinking or lifting movement. Example: forward
		// (0,-0.71,0.71) becomes (0,0,0.71), then (0,0,1) after normalizing.
		forward.y = 0;

		// Normalize for speeds.
		forward = forward.normalized;
		
		// Create a variable that represents the right hand side of the character that the player is controlling.
		Vector3 right = new Vector3( forward.z, 0, -forward.x );
		
		// Align the direction to the camera.
		dir = forward * dir.z + right * dir.x;
		
		return dir;
	}

	// Draws a ring gizoms with the given position and radius.
	public static void GizmoDrawRing( Vector3 position, float radius ) {
		// 32 points on the XZ plane, starting at +Z.
		int gradation = 32;
		Vector3[] positions = new Vector3[gradation];

		for ( int i = 0; i < gradation; i++ ) {
			float ratio = i / ( float )gradation;
			float radian = ratio * Mathf.PI * 2.0f;
			float outerX = Mathf.Sin( radian );
			float outerZ = Mathf.Cos( radian );

			positions[i] = new Vector3( outerX, 0, outerZ ).normalized * radius;
		}

		for ( int i = 0; i < gradation; i++ ) {
			Vector3 a = positions[i];
			// The modulo joins the last point (i = 31) back to point 0, which closes the ring.
			Vector3 b = positions[( i + 1 ) % gradation];
			Gizmos.DrawLine( position + a, position + b );
		}
	}
}
