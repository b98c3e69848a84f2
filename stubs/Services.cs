// Stand-ins of the outside services the game talks to: the game service (sign-in, achievements,
// leaderboards), Facebook and the analytics service. None can be had here; each keeps what it
// was given and logs it through StandIn so that the host can print it. They compute nothing for
// the game.
using System.Collections.Generic;

/// <summary>
/// The game service: signs the local player in when asked, keeps achievement steps and scores,
/// and "shows" its screens by logging them.
/// </summary>
public static class GameService
{
	public static bool mSignedIn;
	public static Dictionary<int, int> mSteps = new Dictionary<int, int>();
	public static Dictionary<int, int> mScores = new Dictionary<int, int>();

	public static void signIn()
	{
		mSignedIn = true;
		StandIn.log("game service: signed in");
	}

	public static void incrementAchievement(int aId)
	{
		int steps;
		mSteps.TryGetValue(aId, out steps);
		mSteps[aId] = steps + 1;
		StandIn.log("game service: achievement " + aId + " step " + (steps + 1));
	}

	public static void submitScore(int aBoard, int aScore)
	{
		mScores[aBoard] = aScore;
		StandIn.log("game service: leaderboard " + aBoard + " score " + aScore);
	}

	public static void showAchievements()
	{
		StandIn.log("game service: achievements screen");
	}

	public static void showLeaderboards()
	{
		StandIn.log("game service: leaderboard screen");
	}
}

/// <summary>Facebook: takes a post.</summary>
public static class Facebook
{
	public static void post(string aMessage)
	{
		StandIn.log("facebook post: " + aMessage);
	}
}

/// <summary>The analytics service: takes an event.</summary>
public static class Analytics
{
	public static void logEvent(string aName)
	{
		StandIn.log("analytics: " + aName);
	}
}
