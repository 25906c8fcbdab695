// Stand-in for the Unity engine: Application (level loading, quit, URLs, data folder).
namespace UnityEngine {
	public static class Application {
		public static int loadedLevel { get; internal set; } = -1;
		public static string dataPath { get; set; } = System.IO.Directory.GetCurrentDirectory();
		public static void LoadLevel(int index) { Engine.pendingLoad = index; }
		public static void Quit() {
			Engine.quit = true;
			Engine.Print("Quit");
		}
		public static void OpenURL(string url) {
			Engine.lastURL = url;
			Engine.Print("Open URL: " + url);
		}
	}
}
