/// <summary>
/// The game's side of the game service. Achievements 0..6 and leaderboards 0..2 reach the service
/// only while signed in. Achievements 1..3 are the perfect-run steps of packs 0..2, also counted in
/// the saved mPerfect0..2, which the win code reads before it asks for the next step.
/// </summary>
public class BladeGameCenter
{
	public static bool IsSignedIn()
	{
		return GameService.mSignedIn;
	}

	public static void InitGameServices()
	{
		GameService.signIn();
	}

	public static void IncrementAchievement(int aId)
	{
		if (aId == 1)
		{
			Game.mSavedData.mPerfect0++;
		}
		else if (aId == 2)
		{
			Game.mSavedData.mPerfect1++;
		}
		else if (aId == 3)
		{
			Game.mSavedData.mPerfect2++;
		}
		if (IsSignedIn())
		{
			GameService.incrementAchievement(aId);
		}
	}

	public static void SendScore(int aBoard, int aSeconds)
	{
		if (IsSignedIn())
		{
			GameService.submitScore(aBoard, aSeconds);
		}
	}

	public static void ShowAchievements()
	{
		GameService.showAchievements();
	}

	public static void ShowLeaderBoard()
	{
		GameService.showLeaderboards();
	}
}
