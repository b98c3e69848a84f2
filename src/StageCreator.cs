/*
 * Maps each stage name to a method that builds that stage through the small helpers below. init
 * must fill the table before getStagecount or createStage is called, and createStage runs exactly
 * the one builder named. The shape helpers slide, turn, away and spin only fill a BladeDesc. auto
 * and the extra fields set on it adjust that description, and blade hands it to
 * BladeGame.createBlade, which makes the blade at once. rules passes a flat int table to
 * RouteManager, and timer, counter and button construct their objects without keeping them here.
 */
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
	/// <summary>
	/// Each constant is the enum value cast to int, so the rule tables can be plain int arrays;
	/// reordering ControlEvent changes the meaning of every table below.
	/// </summary>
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

	/// <summary>
	/// Angles are radians, so HALF is a quarter turn.
	/// </summary>
	const float PI = UnityEngine.Mathf.PI;
	const float HALF = PI / 2;

	/// <summary>
	/// Null until init runs; before that, getStagecount and createStage throw
	/// NullReferenceException.
	/// </summary>
	private static Dictionary<string, System.Action> mStages;

	/// <summary>
	/// Calling init again replaces the table. The 60 keys are all distinct and compared
	/// case-sensitively, so "Linked Two" and "linkedTwo" name different stages.
	/// </summary>
	public static void init()
	{
		mStages = new Dictionary<string, System.Action>();
		mStages["Dumb"] = dumb;
		mStages["Tutorial Move"] = tutorialMove;
		mStages["One Guillotine"] = oneGuillotine;
		mStages["One Knife"] = oneKnife;
		mStages["Two Guillotines one Blade"] = twoGuillotinesOneBlade;
		mStages["Two Scissors"] = twoScissors;
		mStages["Scissor Two Buttons"] = scissorTwoButtons;
		mStages["Linked"] = linked;
		mStages["Four Blades"] = fourBlades;
		mStages["Scissor Clockwork"] = scissorClockwork;
		mStages["Six Ball"] = sixBall;
		mStages["Linked Two"] = linkedTwo;
		mStages["Four Blades Fun"] = fourBladesFun;
		mStages["Radial"] = radial;
		mStages["Two Swords"] = twoSwords;
		mStages["Do Not"] = doNot;
		mStages["Four Blades Cross"] = fourBladesCross;
		mStages["Butterflies"] = butterflies;
		mStages["PendulumB"] = pendulumB;
		mStages["Blende B"] = blendeB;
		mStages["Four Blades Clockwork"] = fourBladesClockwork;
		mStages["Four Blades Rot"] = fourBladesRot;
		mStages["Two Blades Combo"] = twoBladesCombo;
		mStages["Linked Three"] = linkedThree;
		mStages["Nine B"] = nineB;
		mStages["Two Scissors Clockwork"] = twoScissorsClockwork;
		mStages["Five Blades"] = fiveBlades;
		mStages["Six Blades Clockwork"] = sixBladesClockwork;
		mStages["Harmonika"] = harmonika;
		mStages["Two Scissors Fun"] = twoScissorsFun;
		mStages["Cross 4"] = cross4;
		mStages["Snake"] = snake;
		mStages["Five To One"] = fiveToOne;
		mStages["Marocco"] = marocco;
		mStages["Comb"] = comb;
		mStages["Clock"] = clock;
		mStages["Diagonal"] = diagonal;
		mStages["X Four"] = xFour;
		mStages["Six Fun"] = sixFun;
		mStages["Five Blades one Guillotine"] = fiveBladesOneGuillotine;
		mStages["Grid B"] = gridB;
		mStages["Overlap"] = overlap;
		mStages["Pendulum"] = pendulum;
		mStages["Blende"] = blende;
		mStages["Grid"] = grid;
		mStages["Six Blades One Pin"] = sixBladesOnePin;
		mStages["Big Cissors"] = bigCissors;
		mStages["What"] = what;
		mStages["doNotLock"] = doNotLock;
		mStages["slowMotion"] = slowMotion;
		mStages["linkedTwo"] = linkedTwoB;
		mStages["pivot"] = pivot;
		mStages["triRot"] = triRot;
		mStages["nine"] = nine;
		mStages["sixPin"] = sixPin;
		mStages["waves"] = waves;
		mStages["multiRot"] = multiRot;
		mStages["staticBlades"] = staticBlades;
		mStages["Fan"] = fan;
		mStages["wiper"] = wiper;
	}

	public static int getStagecount()
	{
		// 60 after init, one per distinct key.
		return mStages.Count;
	}

	public static void createStage(string aName)
	{
		// A name not in the table throws KeyNotFoundException from the dictionary indexer.
		mStages[aName]();
	}

	/// <summary>
	/// A blade that slides aDistance along its own length, backwards, from lying at aRot with the
	/// point aLength in front of its pivot on (aX, aY). A negative aDistance slides it forwards.
	/// </summary>
	private static BladeDesc away(int aLayer, float aScale, float aX, float aY, float aRot, float aLength, float aDistance)
	{
		// (dx, dy) is the unit vector the blade points along; at aRot 0 it is (0, -1), straight up
		// on screen. For away(1, 0.5f, 320, 568, 0, 300, 330) the pivot starts at (320, 868) and
		// ends at (320, 1198).
		float dx = UnityEngine.Mathf.Sin(aRot);
		float dy = -UnityEngine.Mathf.Cos(aRot);
		float x = aX - dx * aLength;
		float y = aY - dy * aLength;
		return slide(aLayer, aScale, x, y, x - dx * aDistance, y - dy * aDistance, aRot);
	}

	private static void rules(params int[] aTable)
	{
		// The row count uses integer division by six; a call with no values passes zero rows.
		RouteManager.mRouteManager.loadRuleTableL(aTable.Length / 6, aTable);
	}

	/// <summary>
	/// A blade that slides from (aX0, aY0) to (aX1, aY1), turned by aRot.
	/// </summary>
	private static BladeDesc slide(int aLayer, float aScale, float aX0, float aY0, float aX1, float aY1, float aRot)
	{
		// mRot0 and mRot1 are equal, so a slide only changes position.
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
		// Both positions are the pivot, so only the rotation changes.
		BladeDesc desc = slide(aLayer, aScale, aX, aY, aX, aY, aRot0);
		desc.mRot1 = aRot1;
		return desc;
	}

	private static void blade(int aId, BladeType aType, BladeDesc aDesc)
	{
		// This overload leaves mLockTime as the description already holds it.
		BladeGame.mBladeGame.createBlade(aId, aType, aDesc);
	}

	private static void blade(int aId, BladeType aType, BladeDesc aDesc, float aLockTime)
	{
		// Writes into the caller's description before the blade is made.
		aDesc.mLockTime = aLockTime;
		blade(aId, aType, aDesc);
	}

	/// <summary>
	/// A blade that runs only on GOEND and is never dragged.
	/// </summary>
	private static BladeDesc auto(BladeDesc aDesc)
	{
		// Returns the same object, so it can wrap a shape helper inline.
		aDesc.mAuto = true;
		return aDesc;
	}

	/// <summary>
	/// A blade that keeps turning about its pivot at (aX, aY) by aSpeed radians a frame.
	/// </summary>
	private static BladeDesc spin(int aLayer, float aScale, float aX, float aY, float aRot, float aSpeed)
	{
		// Start and end positions are equal; only mJustRot makes it move.
		BladeDesc desc = slide(aLayer, aScale, aX, aY, aX, aY, aRot);
		desc.mJustRot = aSpeed;
		return desc;
	}

	private static void timer(int aId)
	{
		// Same execute and render layers as a FinalButton; the object is not stored here.
		new StageTimer((ushort)aId, ExecuteLayer.Layer1, RenderLayer.Layer0);
	}

	private static void counter(int aId)
	{
		new StageCounter((ushort)aId, ExecuteLayer.Layer1, RenderLayer.Layer0);
	}

	private static void button(float aX, float aY)
	{
		// Each call adds one to FinalButton.mButtons and takes id 90 plus the count before it. If
		// the count starts at zero, two buttons take 90 and 91; the stage is won only while all of
		// them are held.
		new FinalButton(aX, aY);
	}

	// ---- the first pack, stages 0-11 ----

	private static void dumb()
	{
		// The blade slides right from (296, 814) to (560, 814) at rotation 0.
		blade(2, BASE, slide(1, 0.5f, 296, 814, 560, 814, 0), 3.0f);
		button(320, 568);
	}

	private static void tutorialMove()
	{
		// Turned a quarter, the blade slides down from y 544 to 844.
		blade(2, BASE, slide(1, 0.5f, 74, 544, 74, 844, HALF), 3.0f);
		button(320, 568);
	}

	private static void oneGuillotine()
	{
		// The guillotine slides up from y 250 to -200, off the top of the screen.
		blade(2, GUILLOTINE, slide(1, 0.4f, 320, 250, 320, -200, 0), 3.0f);
		button(320, 568);
	}

	private static void oneKnife()
	{
		blade(2, SWORD, slide(1, 0.6f, 320, 1000, 620, 1000, 0), 3.0f);
		button(320, 568);
	}

	private static void twoGuillotinesOneBlade()
	{
		// The two guillotines slide apart, one to x 60 and one to x 580, on layers 1 and 2; the
		// blade is on layer 3.
		blade(2, GUILLOTINE, slide(1, 0.4f, 260, 250, 60, 250, 0), 5.0f);
		blade(3, GUILLOTINE, slide(2, 0.4f, 380, 250, 580, 250, 0), 5.0f);
		blade(4, BASE, slide(3, 0.5f, 74, 544, 74, 844, HALF), 5.0f);
		button(320, 568);
	}

	private static void twoScissors()
	{
		// The pivots sit 140 apart and the angles mirror each other, so the pair opens like
		// scissors.
		blade(2, PIN, turn(1, 0.7f, 250, 1068, 0.14f, -0.5f), 4.0f);
		blade(3, PIN, turn(2, 0.7f, 390, 1068, -0.14f, 0.5f), 4.0f);
		button(320, 568);
	}

	private static void scissorTwoButtons()
	{
		// Two mirrored pins with one button each; both buttons must be held together.
		blade(2, PIN, turn(1, 0.7f, 200, 1000, 0, -0.6f), 5.0f);
		blade(3, PIN, turn(1, 0.7f, 440, 1000, 0, 0.6f), 5.0f);
		button(200, 500);
		button(440, 500);
	}

	private static void linked()
	{
		// Row: sender 1 on INIT with value 0 sends blade 3 LINK with value 2. Blade 3 gets no lock
		// time.
		rules(1, INIT, 0, 3, LINK, 2);
		blade(2, BASE, slide(1, 0.5f, 74, 600, 74, 900, HALF), 3.0f);
		blade(3, BASE, slide(1, 0.5f, 74, 520, 74, 220, HALF));
		button(320, 568);
	}

	private static void fourBlades()
	{
		// From the away trace: pivot (320, 868) sliding to (320, 1198); the last sword at -HALF
		// starts its pivot at (620, 568).
		blade(2, SWORD, away(1, 0.5f, 320, 568, 0, 300, 330), 8.0f);
		blade(3, GUILLOTINE, slide(2, 0.4f, 320, 300, 320, -200, 0), 8.0f);
		blade(4, BASE, slide(3, 0.5f, 74, 544, -246, 544, HALF), 8.0f);
		blade(5, SWORD, away(4, 0.5f, 320, 568, -HALF, 300, 300), 8.0f);
		button(320, 568);
	}

	private static void scissorClockwork()
	{
		// Routing: INIT sends timer 20 SET 2. The timer's TRIGGER sends blade 2 GOEND 3, and blade
		// 2's TRIGGER sends the timer SET 3.
		rules(
			1, INIT, 0, 20, SET, 2,
			2, TRIGGER, 0, 20, SET, 3,
			20, TRIGGER, 0, 2, GOEND, 3);
		blade(2, PIN, turn(1, 0.7f, 250, 1068, 0.14f, -0.5f));
		blade(3, PIN, turn(2, 0.7f, 390, 1068, -0.14f, 0.5f), 6.0f);
		timer(20);
		button(320, 568);
	}

	private static void sixBall()
	{
		for (int i = 0; i < 6; i++)
		{
			// Layers run 1 + i % 5, that is 1, 2, 3, 4, 5, 1, so the sixth sword shares layer 1
			// with the first. The angles step by 60 degrees.
			blade(2 + i, SWORD, away(1 + i % 5, 0.5f, 320, 568, i * PI / 3, 300, 330), 10.0f);
		}
		button(320, 568);
	}

	private static void linkedTwo()
	{
		// Same shape as linked, but blade 3 gets INVLINK to blade 2.
		rules(1, INIT, 0, 3, INVLINK, 2);
		blade(2, PIN, turn(1, 0.7f, 250, 1068, 0.14f, -0.5f), 3.0f);
		blade(3, PIN, turn(2, 0.7f, 390, 1068, -0.14f, -0.78f));
		button(320, 568);
	}

	// ---- the second pack, stages 12-35 ----

	private static void fourBladesFun()
	{
		blade(2, GUILLOTINE, slide(1, 0.4f, 320, 300, 320, -200, 0), 8.0f);
		blade(3, PIN, turn(2, 0.7f, 150, 1000, 0.38f, -0.3f), 8.0f);
		blade(4, SWORD, away(3, 0.5f, 320, 568, HALF, 300, 330), 8.0f);
		blade(5, BASE, slide(4, 0.5f, 74, 544, 74, 844, HALF), 8.0f);
		button(320, 568);
	}

	private static void radial()
	{
		// The spinning pin takes layer 1, and the four swords at 45 degrees plus quarter turns
		// take layers 2 to 5.
		blade(2, PIN, spin(1, 0.6f, 320, 1000, -HALF, 0.03f));
		for (int i = 0; i < 4; i++)
		{
			blade(3 + i, SWORD, away(2 + i, 0.5f, 320, 568, PI / 4 + i * HALF, 300, 330), 8.0f);
		}
		button(320, 568);
	}

	private static void twoSwords()
	{
		BladeDesc desc = turn(1, 0.6f, 200, 1100, 0.22f, -0.5f);
		// mFlip is set between turn and blade, since blade builds at once.
		desc.mFlip = true;
		blade(2, SWORD, desc, 5.0f);
		blade(3, SWORD, away(2, 0.6f, 320, 568, -0.6f, 350, 400), 5.0f);
		button(320, 568);
	}

	private static void doNot()
	{
		// Row: blade 3 TOUCHED sends blade 2 UNLOCK. Blade 3 gets no lock time.
		rules(3, TOUCHED, 0, 2, UNLOCK, 0);
		blade(2, GUILLOTINE, slide(1, 0.4f, 320, 300, 320, -200, 0), 6.0f);
		blade(3, BASE, slide(2, 0.4f, 280, 360, 620, 360, HALF));
		blade(4, SWORD, away(3, 0.5f, 320, 568, -HALF, 300, 330), 6.0f);
		button(320, 568);
	}

	private static void fourBladesCross()
	{
		blade(2, GUILLOTINE, slide(1, 0.4f, 320, 300, 320, -200, 0), 8.0f);
		blade(3, PIN, turn(2, 0.7f, 600, 1100, -0.484f, 0.2f), 8.0f);
		blade(4, SWORD, away(3, 0.5f, 320, 568, HALF, 300, 330), 8.0f);
		blade(5, SWORD, away(4, 0.5f, 320, 568, 0, 300, 330), 8.0f);
		button(320, 568);
	}

	private static void butterflies()
	{
		for (int i = 0; i < 4; i++)
		{
			// i / 2 is integer division and i % 2 * 2 - 1 gives -1 or 1. For i = 0 this is layer
			// 1, pivot (300, 600), turning 0 to -1, flipped; for i = 3 it is layer 4, pivot (340,
			// 1030), turning 0 to 1.
			BladeDesc desc = turn(1 + i, 0.45f, 300 + i % 2 * 40, 600 + i / 2 * 430, 0, i % 2 * 2 - 1);
			desc.mFlip = i % 2 == 0;
			blade(2 + i, BASE, desc, 8.0f);
		}
		button(320, 380);
		button(320, 800);
	}

	private static void pendulumB()
	{
		// Blade 2's RESET sends timer 20 SET 1 again, and the timer's TRIGGER sends blade 2 GOEND
		// 2.
		rules(
			1, INIT, 0, 20, SET, 1,
			2, RESET, 0, 20, SET, 1,
			20, TRIGGER, 0, 2, GOEND, 2);
		blade(2, SWORD, auto(turn(1, 0.6f, 320, 100, PI, PI + 0.8f)));
		blade(3, BASE, slide(2, 0.5f, 74, 544, 74, 844, HALF), 6.0f);
		timer(20);
		button(320, 568);
	}

	private static void blendeB()
	{
		rules(
			1, INIT, 0, 3, INVLINK, 2,
			1, INIT, 0, 4, INVLINK, 2,
			1, INIT, 0, 5, INVLINK, 2);
		// One pin sits near each corner and turns 0.7 from a diagonal; pins 3 to 5 get INVLINK to
		// pin 2 and have no lock time.
		blade(2, PIN, turn(4, 0.7f, 638, 886, -PI / 4, 0.7f - PI / 4), 5.0f);
		blade(3, PIN, turn(1, 0.7f, 2, 886, PI / 4, PI / 4 - 0.7f));
		blade(4, PIN, turn(2, 0.7f, 2, 250, 3 * PI / 4, 3 * PI / 4 - 0.7f));
		blade(5, PIN, turn(3, 0.7f, 638, 250, -3 * PI / 4, -3 * PI / 4 - 0.7f));
		button(320, 568);
	}

	private static void fourBladesClockwork()
	{
		// In the chain, locking blade 2 sends blade 3 GOEND 5, and locking blade 3 sends blade 4
		// GOEND 4; blade 2's RESET sends the timer SET 2.
		rules(
			1, INIT, 0, 20, SET, 1,
			2, LOCK, 0, 3, GOEND, 5,
			2, RESET, 0, 20, SET, 2,
			3, LOCK, 0, 4, GOEND, 4,
			20, TRIGGER, 0, 2, GOEND, 6);
		// Only blade 5 is not auto, so it is the only one dragged.
		blade(2, GUILLOTINE, auto(slide(1, 0.4f, 320, 300, 320, -200, 0)));
		blade(3, SWORD, auto(away(2, 0.5f, 320, 568, HALF, 300, 330)));
		blade(4, PIN, auto(turn(3, 0.7f, 150, 1000, 0.38f, -0.3f)));
		blade(5, BASE, slide(4, 0.5f, 74, 544, 74, 844, HALF), 6.0f);
		timer(20);
		button(320, 568);
	}

	private static void fourBladesRot()
	{
		// The spin pivots lie on the screen edges, at (0, 300) and (640, 836), turning 0.025 and
		// 0.035 a frame.
		blade(2, SWORD, spin(1, 0.5f, 0, 300, HALF, 0.025f));
		blade(3, SWORD, spin(1, 0.5f, 640, 836, -HALF, 0.035f));
		blade(4, SWORD, away(2, 0.5f, 320, 568, 0, 300, 330), 6.0f);
		blade(5, BASE, slide(3, 0.5f, 74, 544, 74, 244, HALF), 6.0f);
		button(320, 568);
	}

	private static void twoBladesCombo()
	{
		// Locking pin 2 sends sword 3 GOEND 4; sword 3 gets no lock time.
		rules(2, LOCK, 0, 3, GOEND, 4);
		blade(2, PIN, turn(2, 0.7f, 560, 1100, -0.424f, 0.3f), 5.0f);
		blade(3, SWORD, away(1, 0.6f, 320, 568, -HALF, 300, 450));
		button(320, 568);
	}

	private static void linkedThree()
	{
		// Blade 5 links to blade 3, which itself links to blade 2.
		rules(
			1, INIT, 0, 3, LINK, 2,
			1, INIT, 0, 4, INVLINK, 2,
			1, INIT, 0, 5, LINK, 3);
		blade(2, PIN, turn(4, 0.7f, 560, 1100, -0.424f, 0.3f), 5.0f);
		blade(3, BASE, slide(1, 0.5f, 74, 544, 74, 244, HALF));
		blade(4, GUILLOTINE, slide(2, 0.4f, 320, 300, 320, 800, 0));
		blade(5, SWORD, turn(3, 0.6f, 80, 1100, 0.424f, -0.3f));
		button(320, 568);
	}

	private static void nineB()
	{
		for (int i = 0; i < 9; i++)
		{
			// Even i gives a sword and odd i a pin. The angles step by 2π/9, 40 degrees, and the
			// layers run 1 to 5 and then 1 to 4.
			blade(2 + i, i % 2 == 0 ? SWORD : PIN, away(1 + i % 5, 0.5f, 320, 568, i * PI * 2 / 9, 300, 330), 10.0f);
		}
		button(320, 568);
	}

	private static void twoScissorsClockwork()
	{
		// Blade 2's RESET sends the timer ADDRND 2, and each TRIGGER sends GOEND 4 to both auto
		// pins.
		rules(
			1, INIT, 0, 20, SET, 1,
			2, RESET, 0, 20, ADDRND, 2,
			20, TRIGGER, 0, 2, GOEND, 4,
			20, TRIGGER, 0, 3, GOEND, 4);
		blade(2, PIN, auto(turn(1, 0.7f, 250, 1068, 0.14f, -0.5f)));
		blade(3, PIN, auto(turn(2, 0.7f, 390, 1068, -0.14f, 0.5f)));
		blade(4, PIN, turn(3, 0.7f, 250, 68, PI - 0.14f, PI + 0.5f), 6.0f);
		blade(5, PIN, turn(4, 0.7f, 390, 68, PI + 0.14f, PI - 0.5f), 6.0f);
		timer(20);
		button(320, 568);
	}

	private static void fiveBlades()
	{
		for (int i = 0; i < 5; i++)
		{
			// Pivots lie 400 from (320, 568). For i = 0, a is 0.3, giving about (201.8, 950.1),
			// turning 0.3 to 0.9.
			float a = i * PI * 2 / 5 + 0.3f;
			BladeDesc desc = turn(1 + i, 0.6f, 320 - 400 * UnityEngine.Mathf.Sin(a), 568 + 400 * UnityEngine.Mathf.Cos(a), a, a + 0.6f);
			desc.mSilent = true;
			blade(2 + i, PIN, desc, 8.0f);
		}
		button(320, 568);
	}

	private static void sixBladesClockwork()
	{
		rules(
			1, INIT, 0, 20, SET, 2,
			3, RESET, 0, 20, SET, 3,
			20, TRIGGER, 0, 3, GOEND, 4,
			20, TRIGGER, 0, 4, GOEND, 4,
			20, TRIGGER, 0, 5, GOEND, 4,
			20, TRIGGER, 0, 6, GOEND, 4,
			20, TRIGGER, 0, 7, GOEND, 4);
		for (int i = 0; i < 6; i++)
		{
			// The layers 5 - i % 5 run 5, 4, 3, 2, 1, 5. Only blade 2 (i = 0) is not auto, and the
			// timer sends GOEND to blades 3 to 7.
			BladeDesc desc = away(5 - i % 5, 0.5f, 320, 568, i * PI / 3, 300, 330);
			desc.mAuto = i > 0;
			blade(2 + i, SWORD, desc, 6.0f);
		}
		timer(20);
		button(320, 568);
	}

	private static void harmonika()
	{
		rules(
			1, INIT, 0, 3, LINK, 2,
			1, INIT, 0, 4, INVLINK, 2,
			1, INIT, 0, 5, INVLINK, 2);
		// Blades 3 to 5 have no lock time; 3 follows 2 by LINK, and 4 and 5 by INVLINK.
		blade(2, SWORD, slide(4, 0.5f, 410, 830, 610, 830, 0), 5.0f);
		blade(3, SWORD, slide(3, 0.5f, 350, 830, 450, 830, 0));
		blade(4, SWORD, slide(2, 0.5f, 290, 830, 390, 830, 0));
		blade(5, SWORD, slide(1, 0.5f, 230, 830, 430, 830, 0));
		button(320, 568);
	}

	private static void twoScissorsFun()
	{
		rules(
			1, INIT, 0, 3, LINK, 2,
			1, INIT, 0, 5, LINK, 4);
		// Each sword drives its partner by LINK, and each pin drives its partner the same way.
		blade(2, SWORD, turn(2, 0.6f, 390, 1100, -0.13f, 0.5f), 5.0f);
		blade(3, SWORD, turn(1, 0.6f, 250, 1100, 0.13f, -0.5f));
		blade(4, PIN, turn(4, 0.7f, 390, 68, PI + 0.14f, PI - 0.5f), 5.0f);
		blade(5, PIN, turn(3, 0.7f, 250, 68, PI - 0.14f, PI + 0.5f));
		button(320, 568);
	}

	private static void cross4()
	{
		// Each pin turns from its corner angle to straight up or down; ±2.669 turns to ±PI.
		blade(2, PIN, turn(1, 0.8f, 40, 1116, 0.472f, 0), 8.0f);
		blade(3, PIN, turn(2, 0.8f, 600, 1116, -0.472f, 0), 8.0f);
		blade(4, PIN, turn(3, 0.8f, 40, 20, 2.669f, PI), 8.0f);
		blade(5, PIN, turn(4, 0.8f, 600, 20, -2.669f, -PI), 8.0f);
		button(320, 568);
	}

	/// <summary>
	/// Every six frames the timer moves the snake's pivot on by 80 pixels, which carries the
	/// sword 40 along its length; the 24th step takes it back and rests two seconds.
	/// </summary>
	private static void snake()
	{
		// The counter 21 gets INCREASE on every timer TRIGGER. The three rows on CHANGEDTO 24 set
		// the sword's Y, rearm the timer with SET 2 and reset the counter to 0.
		rules(
			1, INIT, 0, 20, X, 6,
			20, TRIGGER, 0, 2, INCREASE, 80,
			20, TRIGGER, 0, 20, X, 6,
			20, TRIGGER, 0, 21, INCREASE, 0,
			21, CHANGEDTO, 24, 2, Y, 1020,
			21, CHANGEDTO, 24, 20, SET, 2,
			21, CHANGEDTO, 24, 21, SET, 0);
		// Start and end are the same point, off the left edge at x -520; only the rules move it.
		BladeDesc desc = slide(1, 0.5f, -520, 568, -520, 568, HALF);
		desc.mSilent = true;
		blade(2, SWORD, desc);
		blade(3, GUILLOTINE, slide(2, 0.4f, 320, 300, 320, -200, 0), 6.0f);
		timer(20);
		counter(21);
		button(320, 568);
	}

	/// <summary>
	/// The guillotine leaves only while all five swords are locked away at once.
	/// </summary>
	private static void fiveToOne()
	{
		// SET 5 starts the counter at 5; each sword's LOCK decreases it and its TRIGGER increases
		// it, and the counter's TRIGGER sends GOEND 3 to guillotine 7.
		rules(
			1, INIT, 0, 20, SET, 5,
			2, LOCK, 0, 20, DECREASE, 0,
			2, TRIGGER, 0, 20, INCREASE, 0,
			3, LOCK, 0, 20, DECREASE, 0,
			3, TRIGGER, 0, 20, INCREASE, 0,
			4, LOCK, 0, 20, DECREASE, 0,
			4, TRIGGER, 0, 20, INCREASE, 0,
			5, LOCK, 0, 20, DECREASE, 0,
			5, TRIGGER, 0, 20, INCREASE, 0,
			6, LOCK, 0, 20, DECREASE, 0,
			6, TRIGGER, 0, 20, INCREASE, 0,
			20, TRIGGER, 0, 7, GOEND, 3);
		for (int i = 0; i < 5; i++)
		{
			// Layers 2 + i % 4 run 2, 3, 4, 5, 2; the guillotine takes layer 1.
			blade(2 + i, SWORD, away(2 + i % 4, 0.5f, 320, 568, i * PI * 2 / 5, 300, 330), 8.0f);
		}
		blade(7, GUILLOTINE, auto(slide(1, 0.4f, 320, 300, 320, -200, 0)));
		counter(20);
		button(320, 568);
	}

	private static void marocco()
	{
		for (int i = 0; i < 4; i++)
		{
			// Odd i are flipped, and the distance 360 is longer than the 330 used for swords.
			BladeDesc desc = away(1 + i, 0.5f, 320, 568, i * HALF, 300, 360);
			desc.mFlip = i % 2 == 1;
			blade(2 + i, BASE, desc, 8.0f);
		}
		button(320, 568);
	}

	private static void comb()
	{
		rules(
			1, INIT, 0, 3, LINK, 2,
			1, INIT, 0, 4, LINK, 2,
			1, INIT, 0, 5, LINK, 2,
			1, INIT, 0, 6, LINK, 2,
			1, INIT, 0, 7, LINK, 2);
		blade(2, GUILLOTINE, slide(5, 0.4f, 320, -200, 620, -200, 0), 5.0f);
		for (int i = 0; i < 5; i++)
		{
			// Five pins at x 200, 260, 320, 380 and 440 each slide 300 right at rotation PI, on
			// layers 1, 2, 3, 4, 1; each follows the guillotine on layer 5.
			blade(3 + i, PIN, slide(1 + i % 4, 0.5f, 200 + 60 * i, 150, 500 + 60 * i, 150, PI));
		}
		button(320, 568);
	}

	private static void clock()
	{
		// Both spin about (320, 300), at 0.04 and 0.012 a frame.
		blade(2, SWORD, spin(1, 0.5f, 320, 300, 0, 0.04f));
		blade(3, PIN, spin(2, 0.5f, 320, 300, 2.0f, 0.012f));
		blade(4, BASE, slide(3, 0.5f, 74, 676, 74, 976, HALF), 6.0f);
		button(320, 700);
	}

	// ---- the third pack, stages 36-59 ----

	private static void diagonal()
	{
		for (int k = -1; k < 2; k++)
		{
			// k runs -1, 0, 1 and gives ids 2 to 4 on layers 1 to 3. The points step 50 along the
			// diagonal; the middle sword slides back 450, and the outer two slide forward 450
			// because the distance is negative.
			blade(3 + k, SWORD, away(2 + k, 0.5f, 320 + k * 50, 568 + k * 50, PI / 4, 300, k == 0 ? 450 : -450), 6.0f);
		}
		button(320, 568);
	}

	/// <summary>
	/// Two swords on each diagonal slide on past each other; one locked at its end is gone for good.
	/// </summary>
	private static void xFour()
	{
		rules(
			2, LOCK, 0, 2, KILL, 0,
			3, LOCK, 0, 3, KILL, 0,
			4, LOCK, 0, 4, KILL, 0,
			5, LOCK, 0, 5, KILL, 0);
		for (int i = 0; i < 4; i++)
		{
			// A distance of -520 slides each sword forward past its point; none gets a lock time.
			blade(2 + i, SWORD, away(1 + i, 0.5f, 320, 568, PI / 4 + i * HALF, 400, -520));
		}
		button(320, 568);
	}

	private static void sixFun()
	{
		// Each lock sends an auto partner GOEND 0: 2 to 3, 4 to 5 and 6 to 7.
		rules(
			2, LOCK, 0, 3, GOEND, 0,
			4, LOCK, 0, 5, GOEND, 0,
			6, LOCK, 0, 7, GOEND, 0);
		blade(2, SWORD, away(5, 0.5f, 320, 568, 0, 300, 330), 6.0f);
		blade(3, GUILLOTINE, auto(slide(1, 0.4f, 320, 300, 320, -200, 0)), 6.0f);
		blade(4, PIN, turn(4, 0.7f, 600, 1100, -0.484f, 0.2f), 6.0f);
		blade(5, BASE, auto(slide(2, 0.5f, 74, 544, 74, 244, HALF)), 6.0f);
		blade(6, SWORD, away(3, 0.5f, 320, 568, HALF, 300, 330), 6.0f);
		blade(7, PIN, auto(turn(2, 0.7f, 150, 1000, 0.38f, -0.3f)), 6.0f);
		button(320, 568);
	}

	/// <summary>
	/// The counter holds how many blades are locked; the first time all five are, the guillotine is
	/// sent off and the counter goes.
	/// </summary>
	private static void fiveBladesOneGuillotine()
	{
		// ADD 1 on LOCK and ADD -1 on TRIGGER keep the count; the two rows on CHANGEDTO 5 send the
		// guillotine GOEND 4 and kill the counter.
		rules(
			2, LOCK, 0, 20, ADD, 1,
			2, TRIGGER, 0, 20, ADD, -1,
			3, LOCK, 0, 20, ADD, 1,
			3, TRIGGER, 0, 20, ADD, -1,
			4, LOCK, 0, 20, ADD, 1,
			4, TRIGGER, 0, 20, ADD, -1,
			5, LOCK, 0, 20, ADD, 1,
			5, TRIGGER, 0, 20, ADD, -1,
			6, LOCK, 0, 20, ADD, 1,
			6, TRIGGER, 0, 20, ADD, -1,
			20, CHANGEDTO, 5, 7, GOEND, 4,
			20, CHANGEDTO, 5, 20, KILL, 0);
		for (int i = 0; i < 5; i++)
		{
			blade(2 + i, BASE, away(2 + i % 4, 0.5f, 320, 568, i * PI * 2 / 5 + 0.3f, 300, 360), 8.0f);
		}
		blade(7, GUILLOTINE, slide(1, 0.4f, 320, 300, 320, -200, 0), 4.0f);
		counter(20);
		button(320, 568);
	}

	private static void gridB()
	{
		blade(2, SWORD, away(1, 0.5f, 290, 568, 0, 300, 330), 8.0f);
		blade(3, SWORD, away(2, 0.5f, 350, 568, PI, 300, 330), 8.0f);
		for (int i = 0; i < 3; i++)
		{
			// (i % 2 * 2 - 1) * HALF gives -HALF, HALF, -HALF for pivots on rows y 508, 568 and
			// 628.
			blade(4 + i, PIN, away(3 + i, 0.5f, 320, 508 + 60 * i, (i % 2 * 2 - 1) * HALF, 300, 330), 8.0f);
		}
		button(320, 568);
	}

	private static void overlap()
	{
		blade(2, GUILLOTINE, slide(1, 0.4f, 320, 300, 320, -200, 0), 8.0f);
		// Only blade 3 is flipped, which mirrors the blade facing it at HALF.
		BladeDesc desc = away(2, 0.5f, 320, 568, -HALF, 300, 360);
		desc.mFlip = true;
		blade(3, BASE, desc, 8.0f);
		blade(4, BASE, away(3, 0.5f, 320, 568, HALF, 300, 360), 8.0f);
		blade(5, SWORD, away(4, 0.5f, 320, 568, PI, 300, 330), 8.0f);
		blade(6, SWORD, away(5, 0.5f, 320, 568, 0, 300, 330), 8.0f);
		button(320, 568);
	}

	/// <summary>
	/// Two pendulums on one pin: the second swings a second after the first has locked.
	/// </summary>
	private static void pendulum()
	{
		// Locking sword 2 sends timer 21 ADD 1, whose TRIGGER sends pin 3 GOEND 2; sword 2's RESET
		// sends timer 20 SET 2.
		rules(
			1, INIT, 0, 20, SET, 1,
			2, LOCK, 0, 21, ADD, 1,
			2, RESET, 0, 20, SET, 2,
			20, TRIGGER, 0, 2, GOEND, 4,
			21, TRIGGER, 0, 3, GOEND, 2);
		blade(2, SWORD, auto(turn(1, 0.6f, 320, 60, PI, PI + 0.8f)));
		blade(3, PIN, auto(turn(2, 0.6f, 320, 60, PI, PI - 0.8f)));
		blade(4, BASE, slide(3, 0.5f, 74, 544, 74, 844, HALF), 8.0f);
		timer(20);
		timer(21);
		button(320, 568);
	}

	private static void blende()
	{
		rules(
			1, INIT, 0, 3, LINK, 2,
			1, INIT, 0, 4, LINK, 2,
			1, INIT, 0, 5, LINK, 2);
		for (int i = 0; i < 4; i++)
		{
			float a = PI / 4 + i * HALF;
			// Layers are 4, 1, 2, 3. Pivots lie 420 from (320, 568) on the diagonals, and each
			// turns 0.8; blades 3 to 5 follow blade 2.
			BladeDesc desc = turn(i == 0 ? 4 : i, 0.5f, 320 - 420 * UnityEngine.Mathf.Sin(a), 568 + 420 * UnityEngine.Mathf.Cos(a), a, a + 0.8f);
			blade(2 + i, BASE, desc, 5.0f);
		}
		button(320, 568);
	}

	private static void grid()
	{
		// Each sword lies 40 from the button centre on its own side, pointing in.
		blade(2, SWORD, away(1, 0.5f, 360, 568, PI, 300, 330), 8.0f);
		blade(3, SWORD, away(2, 0.5f, 280, 568, 0, 300, 330), 8.0f);
		blade(4, SWORD, away(3, 0.5f, 320, 608, -HALF, 300, 330), 8.0f);
		blade(5, SWORD, away(4, 0.5f, 320, 528, HALF, 300, 330), 8.0f);
		button(320, 568);
	}

	/// <summary>
	/// Six pins on one pivot; the higher a pin's layer, the further out it turns, so each one
	/// turns clear of those already locked.
	/// </summary>
	private static void sixBladesOnePin()
	{
		for (int i = 0; i < 6; i++)
		{
			float side = i % 2 * 2 - 1;
			// For i = 0..5, the layers are 5, 4, 3, 3, 2, 1, and i / 2 gives 0, 0, 1, 1, 2, 2. The
			// pins therefore end at ±1.1, ±1.1, ±0.9, ±0.9, ±0.7, ±0.7.
			blade(2 + i, PIN, turn(5 - i + (i > 2 ? 1 : 0), 0.7f, 320, 1100, side * (0.1f - i / 2 * 0.04f), side * (1.1f - i / 2 * 0.2f)), 8.0f);
		}
		button(320, 568);
	}

	private static void bigCissors()
	{
		BladeDesc desc = turn(1, 1.0f, 120, 1120, 0.348f, -0.25f);
		// Each call to turn makes a new description, so desc is reused only as a variable.
		desc.mMoveBackTime = 3.0f;
		blade(2, PIN, desc, 4.0f);
		desc = turn(2, 1.0f, 520, 1120, -0.348f, 0.25f);
		desc.mMoveBackTime = 3.0f;
		blade(3, PIN, desc, 4.0f);
		button(320, 568);
	}

	/// <summary>
	/// A sword jumps onto the button every few seconds; locking the guillotine stops its timer,
	/// but makes it jump once more.
	/// </summary>
	private static void what()
	{
		rules(
			1, INIT, 0, 20, SET, 3,
			2, LOCK, 0, 20, KILL, 0,
			2, LOCK, 0, 3, GOEND, 1,
			3, RESET, 0, 20, SET, 3,
			20, TRIGGER, 0, 3, GOEND, 2);
		blade(2, GUILLOTINE, slide(2, 0.4f, 320, 300, 320, -200, 0), 6.0f);
		blade(3, SWORD, auto(slide(1, 0.5f, 950, 568, 650, 568, -HALF)));
		timer(20);
		button(320, 568);
	}

	/// <summary>
	/// Neither sword locks: two fingers hold them off while a third presses the button.
	/// </summary>
	private static void doNotLock()
	{
		// A lock time of 0 is passed explicitly.
		blade(2, SWORD, away(1, 0.5f, 320, 568, HALF, 300, 330), 0);
		blade(3, SWORD, away(2, 0.5f, 320, 568, 0, 300, 330), 0);
		button(320, 568);
	}

	private static void slowMotion()
	{
		// Every blade gets mMoveBackTime 6 and lock time 0.5.
		BladeDesc desc = slide(1, 0.4f, 320, 300, 320, -400, 0);
		desc.mMoveBackTime = 6.0f;
		blade(2, GUILLOTINE, desc, 0.5f);
		desc = away(2, 0.5f, 320, 568, HALF, 300, 460);
		desc.mMoveBackTime = 6.0f;
		blade(3, SWORD, desc, 0.5f);
		desc = slide(3, 0.5f, 74, 544, 74, 1044, HALF);
		desc.mMoveBackTime = 6.0f;
		blade(4, BASE, desc, 0.5f);
		button(320, 568);
	}

	/// <summary>
	/// A turning pin drives a sliding guillotine, a sliding blade drives a turning sword.
	/// </summary>
	private static void linkedTwoB()
	{
		rules(
			1, INIT, 0, 3, LINK, 2,
			1, INIT, 0, 5, INVLINK, 4);
		// Pin 2 drives guillotine 3 by LINK, and blade 4 drives sword 5 by INVLINK.
		blade(2, PIN, turn(4, 0.7f, 560, 1100, -0.424f, 0.3f), 5.0f);
		blade(3, GUILLOTINE, slide(1, 0.4f, 320, 300, 320, -200, 0));
		blade(4, BASE, slide(3, 0.5f, 74, 544, 74, 844, HALF), 5.0f);
		blade(5, SWORD, turn(2, 0.6f, 80, 1100, 0.424f, 1.148f));
		button(320, 568);
	}

	/// <summary>
	/// While the sword is locked away, the blade and the pin under it have their pivots moved so
	/// that they lie off the button.
	/// </summary>
	private static void pivot()
	{
		// LOCK moves blade 3 to X 520 and pin 4 to Y 600; TRIGGER sets X 102 and Y 990.
		rules(
			2, LOCK, 0, 3, X, 520,
			2, LOCK, 0, 4, Y, 600,
			2, TRIGGER, 0, 3, X, 102,
			2, TRIGGER, 0, 4, Y, 990);
		blade(2, SWORD, away(3, 0.5f, 320, 568, -HALF, 300, 330), 5.0f);
		// Start and end are equal for blades 3 and 4, so only the X and Y rules move them.
		blade(3, BASE, slide(1, 0.5f, 74, 544, 74, 544, HALF));
		blade(4, PIN, slide(2, 0.7f, 320, 1100, 320, 1100, 0));
		button(320, 568);
	}

	private static void triRot()
	{
		for (int i = 0; i < 3; i++)
		{
			// Pin in the middle, swords either side, 120 degrees apart from 1.0 radian, all
			// spinning 0.02 on layer 1.
			blade(2 + i, i == 1 ? PIN : SWORD, spin(1, 0.6f, 320, 960, i * PI * 2 / 3 + 1.0f, 0.02f));
		}
		blade(5, GUILLOTINE, slide(2, 0.4f, 320, 300, 320, -200, 0), 6.0f);
		button(320, 568);
	}

	private static void nine()
	{
		for (int i = 0; i < 9; i++)
		{
			// Odd i are flipped. Layers run 1 to 5 and then 1 to 4, and each blade has a lock time
			// of 12.
			BladeDesc desc = away(1 + i % 5, 0.5f, 320, 568, i * PI * 2 / 9, 300, 360);
			desc.mFlip = i % 2 == 1;
			blade(2 + i, BASE, desc, 12.0f);
		}
		button(320, 568);
	}

	/// <summary>
	/// A folding fan of six swords on one pin: the top one is dragged, the others follow it, each
	/// turning less than the one above it.
	/// </summary>
	private static void sixPin()
	{
		rules(
			1, INIT, 0, 3, LINK, 2,
			1, INIT, 0, 4, LINK, 2,
			1, INIT, 0, 5, LINK, 2,
			1, INIT, 0, 6, LINK, 2,
			1, INIT, 0, 7, LINK, 2);
		for (int k = 0; k < 6; k++)
		{
			// The layers 5 - min(k, 4) run 5, 4, 3, 2, 1, 1. The turns run 0.3 to 1.3, 0.15 to 1.1
			// and so on down to -0.45 to 0.3, so each sweep is 0.05 shorter.
			blade(2 + k, SWORD, turn(5 - System.Math.Min(k, 4), 0.5f, 320, 980, 0.3f - 0.15f * k, 1.3f - 0.2f * k), 5.0f);
		}
		button(320, 568);
	}

	/// <summary>
	/// Three swords rise over the button together, each at its own pace, at random intervals.
	/// </summary>
	private static void waves()
	{
		rules(
			1, INIT, 0, 20, SET, 2,
			2, RESET, 0, 20, ADDRND, 3,
			20, TRIGGER, 0, 2, GOEND, 0,
			20, TRIGGER, 0, 3, GOEND, 0,
			20, TRIGGER, 0, 4, GOEND, 0);
		for (int i = 0; i < 3; i++)
		{
			// The swords rise from y 1300 to 868 at x 260, 320 and 380, with move-back times 1.2,
			// 1.0 and 0.8.
			BladeDesc desc = auto(slide(1, 0.5f, 260 + 60 * i, 1300, 260 + 60 * i, 868, 0));
			desc.mMoveBackTime = 1.2f - 0.2f * i;
			blade(2 + i, SWORD, desc, 0.3f);
		}
		blade(5, GUILLOTINE, slide(2, 0.4f, 320, 300, 320, -200, 0), 6.0f);
		timer(20);
		button(320, 568);
	}

	/// <summary>
	/// The counter holds how many of the three blades are locked; while all three are, the
	/// spinning blades have their pivots moved far off, so they turn off the screen.
	/// </summary>
	private static void multiRot()
	{
		// The rows on CHANGEDTO 2 restore the spinning blades' Y values; the rows on CHANGEDTO 3
		// send them to -3000.
		rules(
			5, LOCK, 0, 20, INCREASE, 0,
			5, TRIGGER, 0, 20, DECREASE, 0,
			6, LOCK, 0, 20, INCREASE, 0,
			6, TRIGGER, 0, 20, DECREASE, 0,
			7, LOCK, 0, 20, INCREASE, 0,
			7, TRIGGER, 0, 20, DECREASE, 0,
			20, CHANGEDTO, 3, 2, Y, -3000,
			20, CHANGEDTO, 3, 3, Y, -3000,
			20, CHANGEDTO, 3, 4, Y, -3000,
			20, CHANGEDTO, 2, 2, Y, 1020,
			20, CHANGEDTO, 2, 3, Y, 990,
			20, CHANGEDTO, 2, 4, Y, 942);
		blade(2, SWORD, spin(1, 0.5f, 0, 300, HALF, 0.025f));
		blade(3, PIN, spin(1, 0.6f, 640, 836, -HALF, -0.03f));
		blade(4, BASE, spin(1, 0.45f, 320, 980, 0, 0.02f));
		blade(5, SWORD, away(2, 0.5f, 320, 568, 0, 300, 330), 6.0f);
		blade(6, BASE, slide(3, 0.5f, 74, 544, 74, 244, HALF), 6.0f);
		blade(7, SWORD, away(4, 0.5f, 320, 568, HALF, 300, 330), 6.0f);
		counter(20);
		button(320, 568);
	}

	/// <summary>
	/// Two swords stay locked for good above and below the button, so the blades over it can only
	/// be dragged off sideways between them.
	/// </summary>
	private static void staticBlades()
	{
		for (int i = 0; i < 2; i++)
		{
			// i = 0 gives layer 3 at (64, 440) turned HALF, and i = 1 gives layer 4 at (576, 700)
			// turned -HALF.
			BladeDesc desc = slide(3 + i, 0.5f, 64 + 512 * i, 440 + 260 * i, 64 + 512 * i, 440 + 260 * i, HALF - PI * i);
			desc.mLocked = 999.0f;
			blade(2 + i, SWORD, desc);
		}
		blade(4, GUILLOTINE, slide(1, 0.4f, 320, 300, -30, 300, 0), 6.0f);
		blade(5, SWORD, away(2, 0.5f, 320, 568, -HALF, 300, 330), 6.0f);
		button(320, 568);
	}

	private static void fan()
	{
		for (int i = 0; i < 4; i++)
		{
			// Four pins a quarter turn apart share one pivot and speed.
			blade(2 + i, PIN, spin(1, 0.6f, 320, 960, i * HALF + 0.8f, 0.015f));
		}
		blade(6, GUILLOTINE, slide(2, 0.4f, 320, 300, 320, -200, 0), 6.0f);
		blade(7, SWORD, away(3, 0.5f, 320, 568, HALF, 300, 330), 6.0f);
		button(320, 568);
	}

	private static void wiper()
	{
		// The pins sit at the bottom corners, full scale, turning 0.02 in opposite directions.
		blade(2, PIN, spin(1, 1.0f, 100, 1136, -HALF, 0.02f));
		blade(3, PIN, spin(1, 1.0f, 540, 1136, HALF, -0.02f));
		blade(4, BASE, slide(2, 0.5f, 74, 544, 74, 244, HALF), 6.0f);
		button(320, 568);
	}
}
