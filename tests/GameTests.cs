/*
 * Drives Game through a Host started by Play.start, tapping, dragging and stepping frames. It then
 * reads the results from the sprite names in GUI.draws, the lines in StandIn.mLog, PlayerPrefs and
 * Game.mSavedData. A second new Host over the same prefs acts as a restart, so whatever survives
 * it must have been persisted. The Button test builds its own list and runs Button.executeAll
 * after each touch step before it reads the pressed id.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1, 7, 12 and 15 through Game as the example starts it, and the touch rules of Button and
/// Scroller.
/// </summary>
public class GameTests
{
	[Fact]
	public void StartShowsTheMainMenu()
	{
		Host host = Play.start();
		host.frames(1);
		// These names are expected on the first frame of a clean save; conti-up must be absent
		// because Play.start deleted the prefs file.
		string[] shown = { "mainmenu", "newgame-up", "level-up", "score-up", "f2", "vibe", "Achi_hide", "score_hide", "gplus", "g2", "dragon_off", "gold_off" };
		foreach (string name in shown)
		{
			Assert.True(Play.drawn(name), name);
		}
		Assert.False(Play.drawn("conti-up"));
		Assert.True(Play.logged("sound sfx/title"));
	}

	[Fact]
	public void ContinueResumesTheSavedStageAfterARestart()
	{
		Host host = Play.start();
		host.tap(320, 159);
		host.frames(250);
		host.down(1, 320, 568);
		host.move(1, 640, 568, 20);
		host.up(1);
		host.tap(320, 568);
		host.frames(120);
		host.tap(320, 930);
		host.frames(20);
		int played = Game.mSavedData.mPlayedSec;
		Assert.True(played > 0);

		// Cleared so that the Start Level line checked below can only come from the restarted
		// Host.
		StandIn.mLog.Clear();
		host = new Host();
		host.tap(320, 340);
		host.frames(20);
		Assert.True(Play.logged("Start Level: 1 "));
		Assert.True(Game.mSavedData.isBit(0));
		// The restart and the 20 frames after it must leave the saved play time exactly as it was.
		Assert.Equal(played, Game.mSavedData.mPlayedSec);
	}

	[Fact]
	public void VibrationToggleLasts()
	{
		Host host = Play.start();
		host.tap(555, 1062);
		host.frames(20);
		// The default of 1 means a 0 can only come from the toggle having written the key.
		Assert.Equal(0, PlayerPrefs.GetInt("vibration", 1));
		host = new Host();
		host.frames(1);
		Assert.True(Play.drawn("vibe_off"));
	}

	[Fact]
	public void TouchUpButtonIgnoresADrag()
	{
		Host host = Play.start();
		List<Button> root = new List<Button>();
		Button button = Button.AddNew(root, "newgame-up", null, null, 5);
		button.setPositions(new VectF(320, 850), new VectF(320, 850));
		button.setTouchUpActive(true);
		host.down(1, 320, 850);
		Button.executeAll(root);
		host.move(1, 350, 850);
		Button.executeAll(root);
		host.up(1);
		Button.executeAll(root);
		// A 30 px slide between down and up cancels the touch-up press, so the id stays 0; the
		// still tap that follows yields 5.
		Assert.Equal(0, Button.getPressedId(root));
		host.down(1, 320, 850);
		Button.executeAll(root);
		host.up(1);
		Button.executeAll(root);
		Assert.Equal(5, Button.getPressedId(root));
	}

	[Fact]
	public void ScrollerSnapsBackAndHoldsAtTheLastPage()
	{
		Host host = Play.start();
		host.tap(320, 340);
		host.frames(20);
		host.tap(20, 568);
		host.down(1, 400, 568);
		host.move(1, 350, 568, 10);
		host.up(1);
		host.frames(120);
		Assert.InRange(Scroller.mBaseX, 42, 44);
		Assert.False(Play.logged("Start Level"));
		for (int i = 0; i < 6; i++)
		{
			host.down(1, 600, 568);
			host.move(1, 200, 568, 10);
			host.up(1);
		}
		host.frames(240);
		// 43 − 4 × 588 = −2309, give or take 1: six swipes may move the pages only four steps, so
		// the later swipes must leave mBaseX where it is.
		Assert.InRange(Scroller.mBaseX, 43 - 4 * 588 - 1, 43 - 4 * 588 + 1);
	}
}
