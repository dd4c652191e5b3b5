// Stand-in for the GameCircle plug-in (Amazon achievements): the overlay is not shown, the request is recorded.
public static class GameCircle
{
	// How many times the game asked for the achievements overlay.
	public static int achievementsOverlayRequests { get; private set; }

	public static void showAchievementsOverlay()
	{
		achievementsOverlayRequests++;
	}
}
