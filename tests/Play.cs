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

	public static bool logged(string aLine)
	{
		return StandIn.mLog.Exists(line => line.Contains(aLine));
	}

	public static bool drawn(string aName)
	{
		return GUI.draws.Exists(draw => draw.mName == aName);
	}
}
