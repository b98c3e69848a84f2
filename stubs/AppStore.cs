// Stand-in of the app store (the phone's in-app billing): it connects, reports nothing owned and
// answers every purchase unpaid, unless a test sets mPays. It logs what it was given through
// StandIn and computes nothing for the game.

/// <summary>The app store: items are the shop's entries 0..3.</summary>
public static class AppStore
{
	/// <summary>Set by a test only: purchases are answered paid.</summary>
	public static bool mPays;

	/// <summary>Connects and answers the items owned: none.</summary>
	public static int[] connect()
	{
		StandIn.log("store: connected, nothing owned");
		return new int[0];
	}

	public static bool buy(int aItem)
	{
		StandIn.log("store: buy item " + aItem + (mPays ? ", paid" : ", unpaid"));
		return mPays;
	}
}
