// Stand-in for the Unity engine: Physics.Raycast against collider bounds, RaycastHit, LayerMask.
using System.Linq;
namespace UnityEngine {
	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = new RaycastHit();
			bool found = false;
			direction = direction.normalized;
			// Every enabled collider is tested as its axis-aligned bounds box, unlike Unity, which
			// tests the collider's real shape, so spheres, capsules and rotated boxes are hit
			// early here.
			foreach (var c in Engine.Live().OfType<Collider>())
				if (c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && Hit(c.bounds, origin, direction, distance, out float t, out Vector3 normal)) {
					found = true;
					distance = t;
					hitInfo = new RaycastHit { point = origin + direction * t, normal = normal, distance = t, collider = c };
				}
			return found;
		}
		static bool Hit(Bounds b, Vector3 o, Vector3 d, float max, out float tmin, out Vector3 normal) {
			tmin = 0f;
			normal = Vector3.zero;
			int axis = -1;
			for (int i = 0; i < 3; i++) {
				float lo = b.min[i], hi = b.max[i];
				if (Mathf.Abs(d[i]) < 1e-8f) {
					if (o[i] < lo || o[i] > hi) return false;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i], s = -1f;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; normal = Vector3.zero; normal[i] = s; }
				max = Mathf.Min(max, t2);
				if (tmin > max) return false;
			}
			return axis >= 0;
		}
	}
	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}
	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}
}
