/// <summary>
/// The game's side of the app store. Shop entry i is purchase bit 1 << i; only what the store
/// reports owned or paid sets a bit.
/// </summary>
public class BladeInAppPurchase
{
	/// <summary>True once the store has answered.</summary>
	public static bool mIsOk;

	/// <summary>Connects to the store and sets the bits of the items it reports owned.</summary>
	public static void Retry()
	{
		foreach (int item in AppStore.connect())
		{
			Game.mSavedData.mPurchases |= 1 << item;
		}
		mIsOk = true;
	}

	/// <summary>Buys item aItem; when the store answers it paid, its bit is set and saved.</summary>
	public static void buy(int aItem)
	{
		if (AppStore.buy(aItem))
		{
			Game.mSavedData.mPurchases |= 1 << aItem;
			Game.mGame.save();
		}
	}
}
