/*
 * Plays stage 0 and saved stages through a Host, then checks RouteManager rule tables directly.
 * stageZero waits 20 frames with no blade drawn and 230 more until blade_v01_ appears, so later
 * steps act on a shown blade. Each rule test calls Base.cleanup, loads a table whose count matches
 * its six-int rows, and sends ControlData to Receiver objects that record what reaches them.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Jobs 2 to 6 through Game, then the event rules the stages rest on.
/// </summary>
public class PlayTests
{
	private static Host stageZero()
	{
		Host host = Play.start();
		host.tap(320, 159);
		host.frames(20);
		Assert.True(Play.logged("Start Level: 0 Dumb"));
		Assert.False(Play.drawn("blade_v01_"));
		host.frames(230);
		Assert.True(Play.drawn("blade_v01_"));
		return host;
	}

	private static Blade dragBladeToItsEnd(Host aHost)
	{
		// Finger 1 moves 320 px to the right along y 568; the first test shows blade 2 is Locked
		// right after this.
		aHost.down(1, 320, 568);
		aHost.move(1, 640, 568, 20);
		aHost.up(1);
		return BladeGame.mBladeGame.getBlade(2);
	}

	[Fact]
	public void DraggedBladeLocksThenReturnsAndPlayTimeCounts()
	{
		Host host = stageZero();
		Blade blade = dragBladeToItsEnd(host);
		Assert.Equal(BladeState.Locked, blade.mState);
		// Locked turns to Hit within 180 frames and to Wait 70 frames later; over the 500 frames
		// since the start, mPlayedSec must land between 5 and 8.
		host.frames(180);
		Assert.Equal(BladeState.Hit, blade.mState);
		host.frames(70);
		Assert.Equal(BladeState.Wait, blade.mState);
		Assert.InRange(Game.mSavedData.mPlayedSec, 5, 8);
	}

	[Fact]
	public void FreeFingerOnTheClearedButtonWinsAndContinueLoadsTheNextStage()
	{
		Host host = stageZero();
		dragBladeToItsEnd(host);
		// No frame is stepped between the drag and this tap, so the win is checked while the blade
		// is still locked.
		host.tap(320, 568);
		Assert.True(Play.logged("Level Win"));
		Assert.True(Game.mSavedData.isBit(0));
		host.frames(100);
		Assert.True(Play.drawn("conti-up"));
		host.tap(320, 568);
		host.frames(20);
		Assert.True(Play.logged("Start Level: 1 "));
	}

	[Fact]
	public void FingerWhereTheBladeReturnsIsLostAndReplayReloads()
	{
		Host host = stageZero();
		dragBladeToItsEnd(host);
		// Finger 2 stays down where the blade returns, so within the 240 frames the stage is lost,
		// a vibrate line is logged and mFingerLost counts 1.
		host.down(2, 450, 568);
		host.frames(240);
		Assert.True(Play.logged("Level Lost"));
		Assert.True(Play.logged("vibrate"));
		Assert.Equal(1, Game.mSavedData.mFingerLost);
		host.frames(250);
		Assert.True(Play.drawn("replay-up"));
		Assert.False(Play.drawn("conti-up"));
		// Cleared so that Start Level 0 can only come from the replay tap.
		StandIn.mLog.Clear();
		host.tap(302, 568);
		host.frames(20);
		Assert.True(Play.logged("Start Level: 0 "));
	}

	[Fact]
	public void BackKeyOpensTheMenuAndLeavesItToTheMainMenu()
	{
		Host host = stageZero();
		host.key(UnityEngine.KeyCode.Escape);
		Assert.True(Play.drawn("replay-up"));
		host.key(UnityEngine.KeyCode.Escape);
		host.frames(1);
		Assert.True(Play.drawn("newgame-up"));
		host.tap(320, 340);
		host.frames(20);
		host.key(UnityEngine.KeyCode.Escape);
		host.tap(320, 930);
		host.frames(20);
		Assert.True(Play.drawn("mainmenu"));
	}

	[Fact]
	public void ReplayAfterTheBackKeyReloadsTheStageInPlay()
	{
		Host host = Play.startAt(1, 15);
		host.key(UnityEngine.KeyCode.Escape);
		StandIn.mLog.Clear();
		host.tap(302, 749);
		host.frames(20);
		Assert.True(Play.logged("Start Level: 1 "));
		Assert.False(Play.logged("Start Level: 0 "));
	}

	/// <summary>Keeps the events it receives.</summary>
	private class Receiver : Base
	{
		public List<ControlEvent> mReceived = new List<ControlEvent>();

		public Receiver(ushort aId) : base(aId, ExecuteLayer.Layer0, RenderLayer.Layer0)
		{
		}

		public override void receiveEvent(ControlData aControlData)
		{
			mReceived.Add((ControlEvent)aControlData.mEvent);
		}
	}

	private static ControlData send(ushort aId, ControlEvent aEvent, float aValue)
	{
		ControlData data = new ControlData();
		data.mId = aId;
		data.mEvent = (ushort)aEvent;
		data.mValue = aValue;
		// send relies on RouteManager.mRouteManager being the RouteManager that the test has just
		// constructed.
		RouteManager.mRouteManager.processEvent(data);
		return data;
	}

	[Fact]
	public void ChangedToFiresOnlyOnItsValueAndInitWaits()
	{
		Base.cleanup();
		// Each row reads source id, event, value, target id, event, value; the CHANGEDTO row fires
		// only for the sent value 3, and the INIT row is held until processInitEvents runs.
		new RouteManager().loadRuleTableL(2, new int[] {
			1, (int)ControlEvent.INIT, 0, 5, (int)ControlEvent.SET, 0,
			2, (int)ControlEvent.CHANGEDTO, 3, 5, (int)ControlEvent.TRIGGER, 0 });
		Receiver receiver = new Receiver(5);
		send(1, ControlEvent.INIT, 0);
		send(2, ControlEvent.CHANGEDTO, 2);
		Assert.Empty(receiver.mReceived);
		send(2, ControlEvent.CHANGEDTO, 3);
		RouteManager.mRouteManager.processInitEvents();
		// TRIGGER comes before SET because the held INIT is routed only when processInitEvents
		// runs, after the CHANGEDTO 3 send.
		Assert.Equal(new[] { ControlEvent.TRIGGER, ControlEvent.SET }, receiver.mReceived);
	}

	[Fact]
	public void CounterAndTimerTriggerOnce()
	{
		Base.cleanup();
		new RouteManager().loadRuleTableL(4, new int[] {
			20, (int)ControlEvent.TRIGGER, 0, 5, (int)ControlEvent.TRIGGER, 0,
			21, (int)ControlEvent.TRIGGER, 0, 6, (int)ControlEvent.TRIGGER, 0,
			30, (int)ControlEvent.SET, 0, 20, (int)ControlEvent.SET, 2,
			30, (int)ControlEvent.ADD, 0, 21, (int)ControlEvent.ADD, 1 });
		Receiver counted = new Receiver(5);
		Receiver timed = new Receiver(6);
		new StageCounter(20, ExecuteLayer.Layer0, RenderLayer.Layer0);
		new StageTimer(21, ExecuteLayer.Layer0, RenderLayer.Layer0);
		send(30, ControlEvent.SET, 0);
		send(30, ControlEvent.ADD, 0);
		// Three DECREASE events go straight to the counter set to 2, bypassing the routes;
		// Assert.Single below shows it triggers once and not again on the third.
		for (int i = 0; i < 3; i++)
		{
			ControlData decrease = new ControlData();
			decrease.mEvent = (ushort)ControlEvent.DECREASE;
			Base.getObject(20).receiveEvent(decrease);
		}
		for (int i = 0; i < 120; i++)
		{
			Base.executeLayers();
		}
		Assert.Single(counted.mReceived);
		Assert.Single(timed.mReceived);
	}

	[Fact]
	public void KilledCounterNoLongerReceives()
	{
		Base.cleanup();
		new RouteManager().loadRuleTableL(3, new int[] {
			20, (int)ControlEvent.CHANGEDTO, 1, 5, (int)ControlEvent.TRIGGER, 0,
			30, (int)ControlEvent.KILL, 0, 20, (int)ControlEvent.KILL, 0,
			31, (int)ControlEvent.INCREASE, 0, 20, (int)ControlEvent.INCREASE, 0 });
		Receiver receiver = new Receiver(5);
		new StageCounter(20, ExecuteLayer.Layer0, RenderLayer.Layer0);
		// After KILL, an INCREASE routed to counter 20 must produce nothing at 5.
		send(30, ControlEvent.KILL, 0);
		send(31, ControlEvent.INCREASE, 0);
		Assert.Empty(receiver.mReceived);
	}

	[Fact]
	public void LinkedBladeFollowsItsLeadersFraction()
	{
		Host host = Play.startAt(7, 15);
		Blade follower = BladeGame.mBladeGame.getBlade(3);
		Assert.True(follower.isIn(new VectF(320, 544)));
		host.down(1, 320, 624);
		// Dragging finger 1 150 px down, from y 624 to 774, moves blade 3 up by the same 150 px,
		// from 544 to 394.
		host.move(1, 320, 774, 10);
		host.frames(2);
		Assert.True(follower.isIn(new VectF(320, 394)));
		Assert.False(follower.isIn(new VectF(320, 544)));
	}
}
