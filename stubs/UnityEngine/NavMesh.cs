// Stand-in for the Unity engine: navigation on the flat, fully walkable ground plane y = 0.
namespace UnityEngine {
	public struct NavMeshHit {
		public Vector3 position, normal;
		public float distance;
		public bool hit;
	}
	public static class NavMesh {
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int passableMask) { hit = new NavMeshHit { position = targetPosition }; return false; }
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int passableMask) { hit = new NavMeshHit { position = sourcePosition, distance = float.PositiveInfinity }; return false; }
	}
	public class NavMeshPath {
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f, acceleration = 8f, stoppingDistance, radius = 0.5f;
		public bool updateRotation = true;
		public Vector3 destination { get; private set; }
		public bool hasPath { get; private set; }
		public NavMeshPath path => new NavMeshPath { corners = hasPath ? new[] { transform.position, _pathEnd } : new Vector3[0] };
		Vector3 _pathEnd;
		bool _pathPending;
		Vector3 Flat => new Vector3(_pathEnd.x - transform.position.x, 0, _pathEnd.z - transform.position.z);
		// As in Unity, the path is computed later (here in the navigation update after the scripts' Update), not inside the call.
		public bool SetDestination(Vector3 target) { destination = target; _pathPending = true; return true; }
		internal override void EngineTick() {
			if (_pathPending) { _pathPending = false; _pathEnd = destination; hasPath = true; }
			if (!hasPath) return;
			Vector3 d = Flat;
			// The agent moves at full speed from the first frame, ignoring acceleration and
			// radius, whereas Unity's agent speeds up by its acceleration and avoids other agents.
			float dist = d.magnitude, step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
			if (step > 0) {
				Vector3 dir = d / dist;
				transform.position += dir * step;
				if (updateRotation) transform.rotation = Quaternion.LookRotation(dir);
			}
			if (dist - Mathf.Max(step, 0) < 0.01f) hasPath = false;
		}
	}
}
