// Stand-in for the Unity engine: Screen.
namespace UnityEngine {
	public static class Screen {
		public static bool showCursor { get; set; } = true;
	}
}
