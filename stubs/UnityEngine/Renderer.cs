// Stand-in for the Unity engine: Renderer, LineRenderer, TrailRenderer (they draw nothing).
namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		Material _material = new Material();
		public Material sharedMaterial { get => _material; set => _material = value; }
		public Material material {
			get {
				if (!_material || _material.owner != this) _material = new Material(_material ?? new Material()) { owner = this };
				return _material;
			}
			set => _material = value;
		}
	}
	public class LineRenderer : Renderer {
		public bool useWorldSpace = true;
		public Vector3[] positions = new Vector3[2];
		public float startWidth = 1f, endWidth = 1f;
		public Color startColor = Color.white, endColor = Color.white;
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}
	public class TrailRenderer : Renderer {
		public float time = 5f, startWidth = 1f, endWidth = 1f;
	}
}
