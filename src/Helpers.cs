/*
 * Mutable 2D vector and axis-aligned box holders. VectF operators always return new instances,
 * while zero, set and normalize change the vector in place. Multiplying two vectors gives their
 * dot product.
 */
using System;

public class VectF
{
	/// <summary>
	/// Length at or below which normalize treats the vector as zero.
	/// </summary>
	static  public float ZERO = 0.00000000000001F;
	public float mX;
	public float mY;

	public VectF()
	{
	}

	public VectF(float aX, float aY)
	{
		mX = aX;
		mY = aY;
	}

	public VectF(VectF aVect)
	{
		mX = aVect.mX;
		mY = aVect.mY;
	}

	public void zero()
	{
		mX = mY = 0.0F;
	}

	public void set(float aX, float aY)
	{
		mX = aX;
		mY = aY;
	}

	public void set(VectF aV)
	{
		mX = aV.mX;
		mY = aV.mY;
	}

	public float getLen()
	{
		return UnityEngine.Mathf.Sqrt(mX * mX + mY * mY);
	}

	public float getLen2()
	{
		return mX * mX + mY * mY;
	}

	/// <summary>
	/// Scales to unit length and returns the length from before scaling: (3, 4) becomes (0.6, 0.8)
	/// and returns 5. At or below ZERO it sets (0, 1) instead.
	/// </summary>
	public float normalize()
	{
		float len = getLen();
		if (len > ZERO)
		{
			mX /= len;
			mY /= len;
		}
		else
		{
			mX = 0.0F;
			mY = 1.0F;
		}
		return len;
	}

	// big and sloooow
	public override bool Equals(System.Object obj)
	{
		// If parameter is null return false.
		if (obj == null)
		{
			return false;
		}

		// If parameter cannot be cast to Point return false.
		VectF p = obj as VectF;
		if ((System.Object)p == null)
			return false;
		if ((System.Object)this == (System.Object)p)
			return true;

		// Return true if the fields match:
		if (mX == p.mX && mY == p.mY)
			return true;
		return false;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode(); 
	}

	/// <summary>
	/// Compares references first, so two nulls are equal and one null is unequal; otherwise
	/// coordinates must match exactly.
	/// </summary>
	public static bool operator ==(VectF aV, VectF bV)
	{
		if ((System.Object)aV == (System.Object)bV)
			return true;
		if ((System.Object)aV == null || (System.Object)bV == null)
			return false;
		return aV.Equals(bV);
	}

	public static bool operator !=(VectF aV, VectF bV)
	{
		if ((System.Object)aV == (System.Object)bV)
			return false;
		if ((System.Object)aV == null || (System.Object)bV == null)
			return true;
		return !aV.Equals(bV);
	}

	public static VectF operator -(VectF aV, VectF bV)
	{
		VectF res = new VectF();
		res.mX = aV.mX - bV.mX;
		res.mY = aV.mY - bV.mY;
		return res;
	}

	public static VectF operator *(VectF aV, float m)
	{
		VectF res = new VectF();
		res.mX = aV.mX * m;
		res.mY = aV.mY * m;
		return res;
	}

	public static VectF operator +(VectF aV, VectF bV)
	{
		VectF res = new VectF();
		res.mX = bV.mX + aV.mX;
		res.mY = bV.mY + aV.mY;
		return res;
	}

	/// <summary>
	/// Dot product: (1, 2) * (3, 4) gives 11.
	/// </summary>
	public static float operator *(VectF aV, VectF bV)
	{
		return bV.mX * aV.mX + bV.mY * aV.mY ;
	}

	public static VectF operator /(VectF aV, float m)
	{
		VectF res = new VectF();
		res.mX = aV.mX / m;
		res.mY = aV.mY / m;
		return res;
	}
}

/// <summary>
/// Bounds as minimum and maximum corners; set copies all four values from another box.
/// </summary>
public class Box
{
	public float mMinX;
	public float mMinY;
	public float mMaxX;
	public float mMaxY;

	public Box()
	{
		mMinX = 0;
		mMinY = 0;
		mMaxX = 0;
		mMaxY = 0;
	}

	public void set(Box aBox)
	{
		mMinX = aBox.mMinX;
		mMinY = aBox.mMinY;
		mMaxX = aBox.mMaxX;
		mMaxY = aBox.mMaxY;
	}

}
