/*
 * Runs the game-service, last-unlocked-stage, skin and Social paths through a Host, then checks
 * the logged lines, drawn names, Scroller.mBaseX and PlayerPrefs values they leave.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 10, 11, 13 and 14 through Game: the game service, the end of the unlocked stages, skins
/// and the Social button.
/// </summary>
public class ServiceTests
{
	[Fact]
	public void GplusSignsInAndSwapsToAchievementsAndLeaderboard()
	{
		Host host = Play.start();
		host.tap(555, 984);
		host.frames(20);
		Assert.True(BladeGameCenter.IsSignedIn());
		Assert.True(Play.drawn("Achi"));
		Assert.True(Play.drawn("gplus_hide"));
		host.tap(470, 1062);
		host.frames(20);
		Assert.True(Play.logged("achievements screen"));
		host.tap(385, 1062);
		host.frames(20);
		Assert.True(Play.logged("leaderboard screen"));
	}

	[Fact]
	public void WinOfTheLastUnlockedStageSendsTheScoreAndOpensTheShop()
	{
		Host host = Play.startAt(11, 12);
		// Called before the win, whose leaderboard and achievement lines are checked below.
		BladeGameCenter.InitGameServices();
		host.down(1, 292, 771);
		host.move(1, 200, 780, 10);
		host.move(1, 106, 805, 10);
		host.up(1);
		host.tap(320, 568);
		Assert.True(Play.logged("leaderboard 0 score"));
		Assert.True(Play.logged("achievement 1 step 1"));
		host.frames(30);
		Assert.True(Play.drawn("score_sent"));
		host.frames(100);
		Assert.True(Play.drawn("shop"));
		// The shop opens at item 0 (x 20), and the saved stage is reset to 0.
		Assert.Equal(20, Scroller.mBaseX);
		Assert.Equal(0, PlayerPrefs.GetInt("mActStage", -1));
	}

	[Fact]
	public void SkinToggleChangesTheNextStageAndLasts()
	{
		Host host = Play.start();
		host.tap(88, 1048);
		host.frames(20);
		// A new Host over the saved prefs shows that the skin choice was persisted and used by the
		// next stage, which is drawn as d_blade_v01_.
		host = new Host();
		host.frames(1);
		Assert.True(Play.drawn("dragon_on"));
		host.tap(320, 159);
		host.frames(250);
		Assert.True(Play.drawn("d_blade_v01_"));
	}

	[Fact]
	public void UnownedSkinOpensTheShopAtItsEntry()
	{
		Host host = Play.start();
		Game.mSavedData.mPurchases = 3;
		host.tap(202, 1048);
		host.frames(20);
		// With mPurchases at 3, the tap lands the scroller at 20 − 3 × 630 = −1870.
		Assert.Equal(20 - 3 * 630, Scroller.mBaseX);
	}

	[Fact]
	public void SocialButtonPosts()
	{
		Host host = Play.start();
		host.tap(320, 966);
		host.frames(20);
		Assert.True(Play.logged("facebook post"));
	}
}
