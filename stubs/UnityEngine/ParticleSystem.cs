// Stand-in for the Unity engine: ParticleSystem (holds its values; emits nothing).
namespace UnityEngine {
	public class ParticleSystem : Renderer {
		public bool enableEmission = true;
		public float emissionRate = 10f, startSize = 1f, duration = 5f;
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; } = true;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}
}
