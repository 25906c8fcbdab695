/// <summary>
/// Static so the flags outlive a scene load.
/// </summary>
public static class GameStates
{
	public static bool isGamePaused;
	public static bool isBetweenWaves;
	public static bool isCutScene;
	public static bool isAbduDead;
	public static bool isAbduWon;
	public static bool isUICanvasAnimationPlaying;
	public static bool isAddedAnimationEvents;
}
