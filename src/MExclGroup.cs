// PLACEHOLDER: issue 3 writes this file.
public class Finger
{
	public void set(VectF aPos0, VectF aPos1, float aRadius) { }
}

public class ExcludeResult
{
	public bool mIsCutter;
	public VectF mNewCenterF = new VectF();
	public VectF mNormalF = new VectF();
}

public class MExclGroup
{
	public void add(int aCount, int[] aPoints, bool aFlip, float aWidth) { }
	public void setScale(float aX, float aY) { }
	public void setPivot(VectF aPivot) { }
	public void setPos(VectF aPos, float aRot) { }
	public bool isIn(VectF aPos) { return false; }
	public bool exclude(Finger aFinger, ExcludeResult aResult) { return false; }
	public void render() { }
}
