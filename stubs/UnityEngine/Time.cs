// Stand-in for the Unity engine: Time, stepped by the host's fixed frame step.
namespace UnityEngine {
	/// <summary>
	/// Real time here sums unscaled frame steps rather than reading the wall clock as Unity does.
	/// </summary>
	public static class Time {
		internal static double _time, _real;
		public static float deltaTime { get; private set; }
		public static float time { get { return (float)_time; } }
		public static float realtimeSinceStartup { get { return (float)_real; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static void Advance() {
			frameCount++;
			deltaTime = Engine.frameStep * timeScale;
			_time += deltaTime;
			_real += Engine.frameStep;
		}
		internal static void Reset() {
			_time = _real = 0;
			deltaTime = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
