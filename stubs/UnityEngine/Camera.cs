// Stand-in for the Unity engine: Camera (holds its settings; plain projection, renders nothing).
namespace UnityEngine {
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }
	public class Camera : Behaviour {
		/// <summary>
		/// aspect starts at a fixed 16:9 here; Unity derives it from the screen or render target.
		/// </summary>
		public float fieldOfView = 60f, aspect = 16f / 9f, orthographicSize = 5f, depth;
		public bool orthographic;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera") return c;
				return null;
			}
		}
		float HalfHeight(float z) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
		public Vector3 WorldToViewportPoint(Vector3 position) {
			Transform t = transform;
			Vector3 v = position - t.position;
			float z = Vector3.Dot(v, t.forward), h = HalfHeight(z);
			return new Vector3(Vector3.Dot(v, t.right) / (h * aspect) * 0.5f + 0.5f, Vector3.Dot(v, t.up) / h * 0.5f + 0.5f, z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Transform t = transform;
			float h = HalfHeight(position.z);
			return t.position + t.right * ((position.x - 0.5f) * 2f * h * aspect) + t.up * ((position.y - 0.5f) * 2f * h) + t.forward * position.z;
		}
		public void CopyFrom(Camera other) {
			fieldOfView = other.fieldOfView; aspect = other.aspect;
			orthographicSize = other.orthographicSize; depth = other.depth; orthographic = other.orthographic; clearFlags = other.clearFlags;
			renderingPath = other.renderingPath;
			transform.position = other.transform.position; transform.rotation = other.transform.rotation; gameObject.layer = other.gameObject.layer;
		}
		/// <summary>
		/// Both shader calls have empty bodies in this stub, whereas Unity renders the camera with
		/// the replacement shader.
		/// </summary>
		public void SetReplacementShader(Shader shader, string replacementTag) { }
		public void RenderWithShader(Shader shader, string replacementTag) { }
	}
}
