/// <summary>
/// Holds the static gamePausedByAd flag next to pause and resume entry points.
/// </summary>
public static class GamePauseTool
{
	public static bool gamePausedByAd = false;
	
	public static void PauseTheGame()
	{
	}
	
	public static void ResumeTheGame()
	{
	}
}
