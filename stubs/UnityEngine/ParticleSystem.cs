// Stand-in for the Unity engine: ParticleSystem (holds its values; emits nothing).
namespace UnityEngine {
	public class ParticleSystem : Renderer {
		public bool enableEmission = true;
		public float startSize = 1f, duration = 5f;
	}
}
