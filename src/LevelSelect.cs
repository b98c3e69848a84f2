// PLACEHOLDER: issue 5 writes this file.
public class LevelSelect : ScrollElement
{
	public void setup(int aIndex, int aType, bool aLocked) { }
	public bool special(Scroller aScroller) { return false; }
	public void touched(VectF aPos, Scroller aScroller) { }
	public void render(VectF aPos, Scroller aScroller) { }
	public int getType() { return 0; }
}

public class BladeInAppPurchase
{
	public static bool mIsOk;
	public static void Retry() { }
}
