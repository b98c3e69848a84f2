using System.Collections.Generic;

/// <summary>
/// The stages by name. createStage loads a stage's rule table first (Base binds a receiver only to
/// rows already loaded), then makes its blades, final buttons, timers and counters. A rule row is
/// six ints: in id, in event, in value, out id, out event, out value; rows are grouped by in id.
/// Id 1 is the stage's INIT sender, blades take ids from 2, timers and counters from 20.
/// Positions are game coordinates (640 wide, y down), angles radians, clockwise on screen.
/// </summary>
public class StageCreator
{
	const int INIT = (int)ControlEvent.INIT;
	const int TRIGGER = (int)ControlEvent.TRIGGER;
	const int CHANGEDTO = (int)ControlEvent.CHANGEDTO;
	const int SET = (int)ControlEvent.SET;
	const int ADD = (int)ControlEvent.ADD;
	const int ADDRND = (int)ControlEvent.ADDRND;
	const int INCREASE = (int)ControlEvent.INCREASE;
	const int DECREASE = (int)ControlEvent.DECREASE;
	const int KILL = (int)ControlEvent.KILL;
	const int X = (int)ControlEvent.X;
	const int Y = (int)ControlEvent.Y;
	const int GOEND = (int)ControlEvent.GOEND;
	const int LOCK = (int)ControlEvent.LOCK;
	const int UNLOCK = (int)ControlEvent.UNLOCK;
	const int RESET = (int)ControlEvent.RESET;
	const int TOUCHED = (int)ControlEvent.TOUCHED;
	const int LINK = (int)ControlEvent.LINK;
	const int INVLINK = (int)ControlEvent.INVLINK;

	const BladeType BASE = BladeType.Base;
	const BladeType GUILLOTINE = BladeType.Guillotine;
	const BladeType PIN = BladeType.Pin;
	const BladeType SWORD = BladeType.Sword;

	private static Dictionary<string, System.Action> mStages;

	public static void init()
	{
		mStages = new Dictionary<string, System.Action>();
		mStages["Dumb"] = dumb;
	}

	public static int getStagecount()
	{
		return mStages.Count;
	}

	public static void createStage(string aName)
	{
		mStages[aName]();
	}

	private static void rules(params int[] aTable)
	{
		RouteManager.mRouteManager.loadRuleTableL(aTable.Length / 6, aTable);
	}

	/// <summary>
	/// A blade that slides from (aX0, aY0) to (aX1, aY1), turned by aRot.
	/// </summary>
	private static BladeDesc slide(int aLayer, float aScale, float aX0, float aY0, float aX1, float aY1, float aRot)
	{
		BladeDesc desc = new BladeDesc();
		desc.mLayer = (RenderLayer)aLayer;
		desc.mScale = aScale;
		desc.mPos0 = new VectF(aX0, aY0);
		desc.mPos1 = new VectF(aX1, aY1);
		desc.mRot0 = desc.mRot1 = aRot;
		return desc;
	}

	/// <summary>
	/// A blade that turns about its pivot at (aX, aY) from aRot0 to aRot1.
	/// </summary>
	private static BladeDesc turn(int aLayer, float aScale, float aX, float aY, float aRot0, float aRot1)
	{
		BladeDesc desc = slide(aLayer, aScale, aX, aY, aX, aY, aRot0);
		desc.mRot1 = aRot1;
		return desc;
	}

	private static void blade(int aId, BladeType aType, BladeDesc aDesc)
	{
		BladeGame.mBladeGame.createBlade(aId, aType, aDesc);
	}

	private static void timer(int aId)
	{
		new StageTimer((ushort)aId, ExecuteLayer.Layer1, RenderLayer.Layer0);
	}

	private static void counter(int aId)
	{
		new StageCounter((ushort)aId, ExecuteLayer.Layer1, RenderLayer.Layer0);
	}

	private static void button(float aX, float aY)
	{
		new FinalButton(aX, aY);
	}

	// ---- the first pack, stages 0-11 ----

	private static void dumb()
	{
		BladeDesc desc = slide(1, 0.5f, 296, 814, 560, 814, 0);
		desc.mLockTime = 3.0f;
		blade(2, BASE, desc);
		button(320, 568);
	}
}
