using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 8 and 9: the level select and the shop. Pages are 554 x 904 from y 116, page 0 from x 43;
/// shop items 600 x 800 from y 168, item 0 from x 20; the corner button is at (608, 32).
/// </summary>
public class LevelSelectTests
{
	[Fact]
	public void TappedStagePlaysAsCheatAndCornerGoesBack()
	{
		Host host = Play.start();
		host.tap(320, 340);
		host.frames(20);
		host.tap(608, 32);
		host.frames(20);
		Assert.True(Play.drawn("level-up"));
		host.tap(320, 340);
		host.frames(20);
		host.tap(320, 455);
		host.frames(2);
		Assert.True(Play.logged("Start Level: 4 "));
		Assert.Equal(1, Game.mSavedData.mCheat);
	}

	[Fact]
	public void LockedPageOpensShopWhereOnlyPaidBuySetsBit()
	{
		Host host = Play.start();
		Game.mSavedData.mPurchases = 12;
		host.tap(320, 340);
		host.frames(20);
		host.down(0, 500, 568);
		host.move(0, 100, 568, 20);
		host.up(0);
		host.frames(60);
		host.tap(320, 568);
		host.frames(20);
		host.tap(320, 568);
		Assert.True(Play.logged("store: buy item 0, unpaid"));
		Assert.Equal(12, Game.mSavedData.mPurchases);
		AppStore.mPays = true;
		host.tap(320, 568);
		AppStore.mPays = false;
		Assert.Equal(13, PlayerPrefs.GetInt("mPurchases", 0));
		host.tap(608, 32);
		host.frames(20);
		Assert.True(Play.drawn("level-up"));
	}
}
