/*
 * Horizontal carousel of equally sized elements between mX0 and mX1, driven from the shared touch
 * array each frame. A touch starting inside the band is claimed by setting its user flag to 7.
 * While it is held, its x movement moves the strip and sets a velocity. After release the strip
 * coasts, bounces off the ends and eases into a slot. A short tap reported through inputDone is
 * tested against drawn elements at the next render, and queued removals and insertions run at the
 * start of execute.
 */
using System.Collections.Generic;

public class Scroller : InputDataCallback
{
	private float mX0;
	private float			mX1;
	private float			mY;
	private float			mGapX;
	private bool mScrolling;
	private int				mNeedToFit;
	private float			mLockX;
	private float			mVX;
	private int				mActNdx;

	static	private	bool mCheckTouch = false;
	static	private VectF mCheckPos = new VectF(0,0);
	private List<ScrollElement> mElements;
	private int				mCount;
	private VectF			mSize = new VectF();
	private VectF			mScrollSize = new VectF();
	private ScrollElement mRemoveIt;
	private ScrollElement mInsertAfterThis;
	private int				mInsertCount;
	private List<ScrollElement> mInsertElements;
	private int				mCallSpecial;
	private bool mScrollHome;
	/// <summary>
	/// Left edge of the first element; element i starts at mBaseX + i * (width + gap). Static, so
	/// all scrollers share it.
	/// </summary>
	static public float mBaseX = -100000000;	

	// ----------------------------------------------

	public Scroller(float aX0, float aX1, float aGapX, int aCount, VectF aSize, float aY, List<ScrollElement> aElements)

	{
		mCount = aCount;
		mX0 = aX0;
		mX1 = aX1;
		mScrollSize = mSize = aSize;
		mY = aY;
		mGapX = aGapX;
		// Centres the first element: with mX0 0, mX1 1000 and width 200, mBaseX is 400.
		mBaseX = (mX0 + mX1) / 2 - mSize.mX / 2;
		mNeedToFit = 0;
		mElements = aElements;
		mScrolling = false;
		mVX = 0;
		mActNdx = 0;
	}

	void InputDataCallback.inputDone(InputData aInputData)
	{
		// Only touches this scroller claimed count here. Movement under 7 pixels between start and
		// end is a tap; larger moves are drags.
		if (aInputData.mUserFlag == 7)
		{
			Game.mGame.stopSFX(SFX.Huss);

			VectF dV = new VectF(aInputData.mIStartPosX - aInputData.mIPosX, aInputData.mIStartPosY - aInputData.mIPosY);
			if (dV.getLen() < 7)
			{
				mCheckTouch = true;
				mCheckPos.set(aInputData.mIPosX, aInputData.mIPosY);
			}
		}
	}

	~Scroller()
	{
		for (int index = mElements.Count - 1; index >= 0; index--)
		{
			mElements.Remove (mElements [index]);
		}
		mElements = null;
	}

	public void execute()
	{
		// Deferred edits run first, before input handling and drawing use mCount.
		if (mRemoveIt != null)
		{
			doRemove();
		}
		if (mInsertCount > 0)
		{
			doInsert();
		}
		// Moves 40 per frame toward -width/2 and skips the rest of execute until it arrives.
		if (mScrollHome)
		{
			if ((mBaseX += 40) >= -mSize.mX / 2)
			{
				mBaseX = -mSize.mX / 2;
				mScrollHome = false;
			}
			else
			{
				return;
			}
		}
		if (mCallSpecial > 0)
		{
			mCallSpecial--;
			// Offers the call to elements in order; the first one that returns true ends it for
			// this frame.
			foreach(ScrollElement S in mElements)
			{
				if (S.special(this))
				{
					break;
				}
			}
		}
		if (mScrolling)
		{
			bool check = false;
			for (int cycles = 0; cycles < 10; cycles ++)
			{
				if ((Game.mGame.mInput[cycles].mState != TouchEvent.Cancel) &&
					(Game.mGame.mInput[cycles].mUserFlag == 7))
				{
					// A claimed touch that moves out of the band is released to flag 1. Scrolling
					// ends once no claimed touch remains, which starts the snap.
					if (Game.mGame.mInput[cycles].mIPosY > mY && Game.mGame.mInput[cycles].mIPosY < (mY + mScrollSize.mY))
					{
						check = true;
						float dX = Game.mGame.mInput[cycles].mIPosX - Game.mGame.mInput[cycles].mIPrevPosX;
						mBaseX += mVX = dX;
					}
					else
					{
						Game.mGame.mInput[cycles].mUserFlag = 1;
					}
				}
			}
			if (!check)
			{
				mScrolling = false;
				mNeedToFit = 1;
			}
		}
		else
		{
			for (int cycles = 0; cycles < 10; cycles ++)
			{
				// Only free touches (flag 0) inside the rectangle are claimed; the end callback
				// routes their release to inputDone.
				if (Game.mGame.mInput[cycles].mState != TouchEvent.Cancel &&
					Game.mGame.mInput[cycles].mUserFlag == 0 &&
					Game.mGame.mInput[cycles].mIPosY > mY && Game.mGame.mInput[cycles].mIPosY < (mY + mScrollSize.mY) &&
					Game.mGame.mInput[cycles].mIPosX > mX0 && Game.mGame.mInput[cycles].mIPosX < mX1
				)
				{
					Game.mGame.mInput[cycles].mUserFlag = 7;
					mScrolling = true;
					mNeedToFit = 0;
					Game.mGame.playSFX(SFX.Huss);
					Game.mGame.mInput[cycles].mUserEndCallback = this;
				}
			}
		}
		const float BOUNCE = -0.35f;
		if (mScrolling || mVX != 0)
		{
			if (!mScrolling)
			{
				mBaseX += mVX;
				mVX *= 0.9f;
			}
			// With mX0 0, mX1 1000, width 200, gap 20 and 5 elements, the upper limit is 790 and
			// the lower is 0 - 4 * 220 + 10 = -870. Hitting either limit reverses velocity and
			// scales it by 0.35.
			float lim = mX1 - mSize.mX - mGapX / 2;
			if (mBaseX > lim)
			{
				mBaseX = lim;
				mVX *= BOUNCE;
			}
			else
			{
				lim = mX0 - (mCount-1)*(mSize.mX + mGapX) + mGapX/2;
				if (mBaseX < lim)
				{
					mBaseX = lim;
					mVX *= BOUNCE;
				}
			}
		}
		if (mNeedToFit > 0)
		{
			if (mNeedToFit == 1)
			{
				// Phase 1 waits until speed drops below 1.2, then picks a slot index truncated
				// toward zero. For example, mBaseX -100 gives -600 / 220 = -2.7, so index -2 and
				// target -40. Phase 2 eases by 15% of the remaining distance each frame.
				if (UnityEngine.Mathf.Abs(mVX) < 1.2f)
				{
					mNeedToFit++;
					int newNdx = (int)((mBaseX - (mX0+mX1)/2) / (mSize.mX + mGapX));
					mLockX = newNdx * (mSize.mX + mGapX);
					mLockX += (mX0+mX1)/2;
					mLockX -= mSize.mX / 2;
				}
			}
			else
			{
				float delta = mLockX - mBaseX;
				mBaseX += delta * 0.15f;
				mVX += delta * 0.07f;
				mVX*= 0.9f;
			}
		}
		mActNdx = (int) ((Game.mScreenX / 2  - mBaseX) / (Game.mScreenY - 2*mGapX) + 0.5f);
	}

	public void render()
	{
		float pos = mBaseX;
		for (int cycles = 0;cycles < mCount; cycles ++)
		{
			// Only elements overlapping the band are drawn and tapped; the loop stops at the first
			// one starting past mX1.
			if ((pos + mSize.mX) > mX0)
			{
				if (pos < mX1)
				{
					VectF dPos = new VectF(pos, mY);
					if (mCheckTouch &&
						mCheckPos.mY > mY && mCheckPos.mY < (mY + mSize.mY) &&
						mCheckPos.mX > pos && mCheckPos.mX < (pos + mSize.mX) 
					)
					{
						// touched receives the tap relative to the element's top-left corner.
						VectF relInp = mCheckPos - dPos;
						
						
						mElements[cycles].touched(relInp, this);
					}
					
					mElements[cycles].render(dPos, this);
				}
				else
				{
					break;
				}
			}
			pos += mSize.mX + mGapX;
		}
		// A tap is tested once, against the elements drawn in the frame it ends; a tap that misses
		// every element is dropped.
		mCheckTouch = false;
	}

	private float getWidth()
	{
		return mSize.mX;
	}
	private float getHeight()
	{
		return mSize.mY;
	}

	private VectF getSize()
	{
		VectF vSize = new VectF(mSize);
		return vSize;
	}

	private int getActNdx()
	{
		return mActNdx;
	}

	private void setBase(float aBase)
	{
		mBaseX = aBase;
		mScrolling = true;
	}

	public void setBase(int aNdx)
	{
		mBaseX = (mX0 + mX1) / 2 - mSize.mX / 2;
		mBaseX -= aNdx * (mSize.mX + mGapX);
		mScrolling = true;
	}

	private void setScrollSizeY(float aY)
	{
		mScrollSize.mY = aY;
	}

	private void removeItAsync(ScrollElement aElement)
	{
		mRemoveIt = aElement;				
	}

	private void doRemove()
	{
		// The last remaining element is never removed; the request is just cleared.
		if (mCount > 1)
		{
			mElements.Remove(mRemoveIt);
			mCount = mElements.Count;
		}
		mRemoveIt = null;
	}

	private void insertElementsAsync(ScrollElement aAfterThis, int aCount, List<ScrollElement> aElements)
	{
		mInsertAfterThis = aAfterThis;
		mInsertCount = aCount;
		mInsertElements = aElements;
	}

	/// <summary>
	/// New elements go right after aAfterThis, in the given order. If it is not present nothing is
	/// inserted, but the request is still cleared.
	/// </summary>
	private void doInsert()
	{
		if (mInsertCount > 0)
		{
			int index = 0;
			for (int cycles = 0; cycles < mCount; cycles ++)
			{
				if (mElements[cycles] == mInsertAfterThis)
				{
					index = cycles + 1;
					mBaseX = -(index * (mSize.mX )) - mSize.mX/2;
					mVX = 0;
					mNeedToFit = 1;
					foreach (ScrollElement SE in mInsertElements)
					{
						mElements.Insert(index++, SE);
					}
				}
			}
			mCount = mElements.Count;
		}
		mInsertAfterThis = null;
		mInsertCount = 0;
		mInsertElements = null;
	}

	private ScrollElement getLastByType(int aType)
	{
		ScrollElement res = null;
		foreach(ScrollElement S in mElements)
		{
			if (S.getType() == aType)
			{
				res = S;
			}
		}
		return res;
	}

	private void callspecial(int aCount)
	{
		mCallSpecial = aCount;
	}

	private void ScrollHome(float aFrom)
	{
		mScrollHome = true;
		mBaseX = aFrom;
	}
}
