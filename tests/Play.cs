using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, from a clean save and signed out.
/// </summary>
public static class Play
{
	public static Host start()
	{
		File.Delete(PlayerPrefs.filePath);
		StandIn.mLog.Clear();
		GameService.mSignedIn = false;
		return new Host();
	}

	/// <summary>
	/// Starts with a save at stage aStage and the purchase bits aPurchases, and plays it through
	/// Continue, past its fade and reveal.
	/// </summary>
	public static Host startAt(int aStage, int aPurchases)
	{
		File.Delete(PlayerPrefs.filePath);
		PlayerPrefs.SetInt("mActStage", aStage);
		PlayerPrefs.SetInt("mPurchases", aPurchases);
		StandIn.mLog.Clear();
		GameService.mSignedIn = false;
		Host host = new Host();
		host.tap(320, 340);
		host.frames(250);
		return host;
	}

	public static bool logged(string aLine)
	{
		return StandIn.mLog.Exists(line => line.Contains(aLine));
	}

	public static bool drawn(string aName)
	{
		return GUI.draws.Exists(draw => draw.mName == aName);
	}
}
