// Stand-in for the Unity engine: Light (holds its values; lights nothing).
namespace UnityEngine {
	public class Light : Behaviour {
		public float intensity = 1f, range = 10f;
		public Color color = Color.white;
	}
}
