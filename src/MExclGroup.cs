using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A finger as a swept circle: the segment from mPos0 (where it is now) to mPos1 (where it was),
/// widened by mRadius.
/// </summary>
public class Finger
{
	public VectF mPos0 = new VectF(0.0f, 0.0f);
	public VectF mPos1 = new VectF(0.0f, 0.0f);
	public float mRadius;

	public void set(VectF aPos0, VectF aPos1, float aRadius)
	{
		mPos0.set(aPos0);
		mPos1.set(aPos1);
		mRadius = aRadius;
	}
}

/// <summary>
/// What MExclGroup.exclude found: whether the contact cuts, the finger's centre pushed out of the
/// nearest edge to its radius, and the unit normal from that edge toward the centre.
/// </summary>
public class ExcludeResult
{
	public bool mIsCutter;
	public VectF mNewCenterF = new VectF(0.0f, 0.0f);
	public VectF mNormalF = new VectF(0.0f, 1.0f);
}

/// <summary>
/// The collision shapes of a blade: polygons in texture pixels, placed in the world as
/// pos + R(rot) * (scale * (point - pivot)), R turning x' = x cos - y sin, y' = x sin + y cos.
/// </summary>
public class MExclGroup
{
	private List<VectF[]> mShapes = new List<VectF[]>();
	private List<VectF[]> mWorld = new List<VectF[]>();
	private float mScaleX = 1.0f;
	private float mScaleY = 1.0f;
	private VectF mPivot = new VectF(0.0f, 0.0f);
	private VectF mPos = new VectF(0.0f, 0.0f);
	private float mRot;

	/// <summary>
	/// Adds one polygon of aCount points, x and y pairs in aPoints; x is mirrored to aWidth - x
	/// when aFlip is set.
	/// </summary>
	public void add(int aCount, int[] aPoints, bool aFlip, float aWidth)
	{
		VectF[] shape = new VectF[aCount];
		VectF[] world = new VectF[aCount];
		for (int i = 0; i < aCount; i++)
		{
			float x = aPoints[i * 2];
			shape[i] = new VectF(aFlip ? aWidth - x : x, aPoints[i * 2 + 1]);
			world[i] = new VectF(0.0f, 0.0f);
		}
		mShapes.Add(shape);
		mWorld.Add(world);
		place();
	}

	public void setScale(float aX, float aY)
	{
		mScaleX = aX;
		mScaleY = aY;
		place();
	}

	public void setPivot(VectF aPivot)
	{
		mPivot.set(aPivot);
		place();
	}

	public void setPos(VectF aPos, float aRot)
	{
		mPos.set(aPos);
		mRot = aRot;
		place();
	}

	private void place()
	{
		float c = Mathf.Cos(mRot);
		float s = Mathf.Sin(mRot);
		for (int n = 0; n < mShapes.Count; n++)
		{
			for (int i = 0; i < mShapes[n].Length; i++)
			{
				float x = (mShapes[n][i].mX - mPivot.mX) * mScaleX;
				float y = (mShapes[n][i].mY - mPivot.mY) * mScaleY;
				mWorld[n][i].set(mPos.mX + x * c - y * s, mPos.mY + x * s + y * c);
			}
		}
	}

	public bool isIn(VectF aPos)
	{
		foreach (VectF[] shape in mWorld)
		{
			if (isIn(shape, aPos))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Even-odd rule: a ray to the right crosses the outline an odd number of times.
	/// </summary>
	private static bool isIn(VectF[] aShape, VectF aPos)
	{
		bool inside = false;
		for (int i = 0, j = aShape.Length - 1; i < aShape.Length; j = i++)
		{
			VectF a = aShape[i];
			VectF b = aShape[j];
			if ((a.mY > aPos.mY) != (b.mY > aPos.mY) &&
				aPos.mX < a.mX + (aPos.mY - a.mY) * (b.mX - a.mX) / (b.mY - a.mY))
			{
				inside = !inside;
			}
		}
		return inside;
	}

	/// <summary>
	/// True when the finger's swept circle touches a polygon. A finger whose current circle touches
	/// one is cut; one that only crossed a polygon between frames bumps. The result takes the
	/// nearest edge to the finger's current centre of the polygon that decided.
	/// </summary>
	public bool exclude(Finger aFinger, ExcludeResult aResult)
	{
		bool touched = false;
		foreach (VectF[] shape in mWorld)
		{
			bool inside = isIn(shape, aFinger.mPos0);
			VectF nearest = null;
			float best = float.MaxValue;
			float sweep = float.MaxValue;
			for (int i = 0, j = shape.Length - 1; i < shape.Length; j = i++)
			{
				VectF q = closest(shape[j], shape[i], aFinger.mPos0);
				float d = (aFinger.mPos0 - q).getLen();
				if (d < best)
				{
					best = d;
					nearest = q;
				}
				sweep = Mathf.Min(sweep, segmentDistance(shape[j], shape[i], aFinger.mPos0, aFinger.mPos1));
			}
			bool cut = inside || best < aFinger.mRadius;
			if (!cut && sweep >= aFinger.mRadius && !isIn(shape, aFinger.mPos1))
			{
				continue;
			}
			if (!touched || cut && !aResult.mIsCutter)
			{
				touched = true;
				aResult.mIsCutter = cut;
				VectF normal = aFinger.mPos0 - nearest;
				normal.normalize();
				if (inside)
				{
					normal = normal * -1.0f;
				}
				aResult.mNormalF.set(normal);
				aResult.mNewCenterF.set(nearest + normal * aFinger.mRadius);
			}
		}
		return touched;
	}

	/// <summary>
	/// The point of segment a-b nearest to p.
	/// </summary>
	private static VectF closest(VectF aA, VectF aB, VectF aP)
	{
		VectF ab = aB - aA;
		float len2 = ab.getLen2();
		float t = len2 > VectF.ZERO ? ((aP - aA) * ab) / len2 : 0.0f;
		t = Mathf.Clamp01(t);
		return aA + ab * t;
	}

	private static float cross(VectF aA, VectF aB)
	{
		return aA.mX * aB.mY - aA.mY * aB.mX;
	}

	/// <summary>
	/// Distance between segments a-b and c-d: 0 when they cross.
	/// </summary>
	private static float segmentDistance(VectF aA, VectF aB, VectF aC, VectF aD)
	{
		float d1 = cross(aB - aA, aC - aA);
		float d2 = cross(aB - aA, aD - aA);
		float d3 = cross(aD - aC, aA - aC);
		float d4 = cross(aD - aC, aB - aC);
		if (d1 * d2 < 0.0f && d3 * d4 < 0.0f)
		{
			return 0.0f;
		}
		float d = (closest(aA, aB, aC) - aC).getLen();
		d = Mathf.Min(d, (closest(aA, aB, aD) - aD).getLen());
		d = Mathf.Min(d, (closest(aC, aD, aA) - aA).getLen());
		return Mathf.Min(d, (closest(aC, aD, aB) - aB).getLen());
	}

	/// <summary>
	/// Draws the outlines with Debug.DrawLine, a scene-view aid.
	/// </summary>
	public void render()
	{
		foreach (VectF[] shape in mWorld)
		{
			for (int i = 0, j = shape.Length - 1; i < shape.Length; j = i++)
			{
				Debug.DrawLine(new Vector3(shape[j].mX, shape[j].mY, 0.0f), new Vector3(shape[i].mX, shape[i].mY, 0.0f));
			}
		}
	}
}
