/// <summary>
/// Told when the finger of a touch slot that names it lifts, before the slot is cleared.
/// </summary>
public interface InputDataCallback
{
	void inputDone(InputData aInputData);
}

/// <summary>
/// One element of a Scroller strip. Positions handed in are the element's top-left, and a touch
/// point is relative to it.
/// </summary>
public interface ScrollElement
{
	bool special(Scroller aScroller);
	void touched(VectF aPos, Scroller aScroller);
	void render(VectF aPos, Scroller aScroller);
	int getType();
}
