/*
 * Tests MExclGroup geometry on its own. The square helper builds a 100 by 100 shape at the origin,
 * isIn is checked after scale, pivot, turn and flip, and exclude takes a Finger and fills an
 * ExcludeResult. The last test starts stage 0 and asks BladeGame whether a spot is clear of
 * blades.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The blade shapes: placing, inside tests and the finger contacts that cut or bump.
/// </summary>
public class MExclGroupTests
{
	private static MExclGroup square()
	{
		MExclGroup group = new MExclGroup();
		group.add(4, new int[] { 0, 0, 100, 0, 100, 100, 0, 100 }, false, 100);
		group.setPos(new VectF(0, 0), 0);
		return group;
	}

	[Fact]
	public void IsInFollowsTurnScaleAndFlip()
	{
		MExclGroup group = new MExclGroup();
		group.add(4, new int[] { 0, 0, 100, 0, 100, 100, 0, 100 }, true, 200);
		group.setScale(2, 2);
		group.setPivot(new VectF(100, 0));
		group.setPos(new VectF(300, 300), Mathf.PI / 2);
		// Texture (150, 50) of the mirrored square: (100, 100) from the pivot, turned clockwise.
		Assert.True(group.isIn(new VectF(200, 400)));
		Assert.False(group.isIn(new VectF(200, 200)));
		Assert.False(group.isIn(new VectF(400, 400)));
	}

	[Fact]
	public void StillFingerOnAnEdgeIsCutAndPushedOut()
	{
		// Whether the still finger starts 5 px outside the edge at x 100 or 10 px inside it, it is
		// pushed out to 100 + 15 = 115 along the outward normal (1, 0).
		foreach (float x in new float[] { 105, 90 })
		{
			Finger finger = new Finger();
			finger.set(new VectF(x, 50), new VectF(x, 50), 15);
			ExcludeResult result = new ExcludeResult();
			Assert.True(square().exclude(finger, result));
			Assert.True(result.mIsCutter);
			Assert.Equal(115, result.mNewCenterF.mX, 3);
			Assert.Equal(50, result.mNewCenterF.mY, 3);
			Assert.Equal(1, result.mNormalF.mX, 3);
			Assert.Equal(0, result.mNormalF.mY, 3);
		}
	}

	[Fact]
	public void SweepAcrossBumpsAndAMissIsClear()
	{
		Finger finger = new Finger();
		finger.set(new VectF(150, 50), new VectF(-50, 50), 15);
		ExcludeResult result = new ExcludeResult();
		Assert.True(square().exclude(finger, result));
		Assert.False(result.mIsCutter);
		// This finger stays at x 150, which is 50 from the edge and more than its radius of 15, so
		// exclude reports no contact.
		finger.set(new VectF(150, 50), new VectF(150, 60), 15);
		Assert.False(square().exclude(finger, new ExcludeResult()));
	}

	[Fact]
	public void FinalButtonSpotIsClearOnlyWithoutBlades()
	{
		Host host = Play.start();
		host.tap(320, 159);
		host.frames(20);
		Assert.False(BladeGame.mBladeGame.isAllBladeGone(new VectF(320, 568), new VectF(320, 568), 80));
		Assert.False(BladeGame.mBladeGame.isAllBladeGone(new VectF(250, 568), new VectF(250, 568), 80));
		Assert.True(BladeGame.mBladeGame.isAllBladeGone(new VectF(100, 200), new VectF(100, 200), 80));
	}
}
