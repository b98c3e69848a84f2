using Xunit;

/// <summary>
/// The stages: every name in BladeGame.mStages builds, and a stage that a timer opens is won.
/// </summary>
public class StageTests
{
	[Fact]
	public void EveryStageBuildsBladesAndAFinalButton()
	{
		Play.start();
		Assert.Equal(BladeGame.mStages.Length, StageCreator.getStagecount());
		foreach (string name in BladeGame.mStages)
		{
			new RouteManager();
			StageCreator.createStage(name);
			ControlData init = new ControlData();
			init.mId = 1;
			init.mEvent = (ushort)ControlEvent.INIT;
			RouteManager.mRouteManager.processEvent(init);
			RouteManager.mRouteManager.processInitEvents();
			Assert.True(BladeGame.mBladeGame.getBlade(2) != null, name);
			Assert.True(Base.isActiveLayer(RenderLayer.Layer1), name);
			Assert.True(FinalButton.mButtons > 0, name);
			FinalButton.mButtons = 0;
			FinalButton.mActiveButtons = 0;
			BladeGame.mBladeGame.removeAllBlade();
			Base.cleanup();
			RouteManager.mRouteManager = null;
		}
	}

	/// <summary>
	/// Four Blades Clockwork (stage 20): a timer sends three blades off one after another, so the
	/// button is clear only once they are all locked away and the fourth is dragged off.
	/// </summary>
	[Fact]
	public void ClockworkStageIsWonOnceItsTimerHasSentTheBladesOff()
	{
		Host host = Play.startAt(20, 15);
		Assert.True(Play.logged("Start Level: 20 "));
		host.down(1, 320, 568);
		host.move(1, 320, 900, 20);
		host.up(1);
		host.tap(320, 568);
		Assert.False(Play.logged("Level Win"));
		host.frames(230);
		host.tap(320, 568);
		Assert.True(Play.logged("Level Win"));
	}
}
