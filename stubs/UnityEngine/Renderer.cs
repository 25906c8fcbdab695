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
		public Vector3[] positions = new Vector3[2];
		/// <summary>
		/// An out-of-range index throws here; Unity just logs an error.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}
	public class TrailRenderer : Renderer {
	}
}
