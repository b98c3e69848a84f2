using UnityEngine;

/// <summary>
/// One element of the level select or shop strip, drawn from its top-left. Type 0: page k, stages
/// 12k..12k+11 in 3 x 4 cells over its 554 x 904 (or its lock); type 1: shop item k (pack 2, pack 3,
/// dragon skin, gold skin) over its 600 x 800, marked when purchase bit 1 << k is owned.
/// </summary>
public class LevelSelect : ScrollElement
{
	private const float CELLW = 554.0f / 3;
	private const float CELLH = 904.0f / 4;

	private int mIndex;
	private int mType;
	private bool mLocked;
	private Sprite mBack;
	private Sprite mMark;
	private Sprite mCell;
	private Sprite mNumbers;

	/// <summary>
	/// The page picture holds the open and the locked page, the shop picture the four items.
	/// </summary>
	public void setup(int aIndex, int aType, bool aLocked)
	{
		mIndex = aIndex;
		mType = aType;
		mLocked = aLocked;
		mBack = load(aType == 0 ? "page" : "shop");
		mMark = load(aType == 0 ? "cleared" : "owned");
		mBack.setAnimHorizontalTiled(aType == 0 ? 2 : 4);
		mBack.setFrame(aType == 0 ? (aLocked ? 1 : 0) : aIndex);
		mCell = load("cell");
		mNumbers = load("numbers");
		mNumbers.setAnimHorizontalTiled(10);
		mNumbers.setScale(0.6f, 0.6f);
	}

	private static Sprite load(string aName)
	{
		Sprite sprite = new Sprite();
		sprite.loadSprite(aName, 0);
		return sprite;
	}

	public bool special(Scroller aScroller)
	{
		return false;
	}

	/// <summary>
	/// A stage cell asks BladeGame for its stage, a locked page for the shop (1000 + page), an item
	/// not owned is bought.
	/// </summary>
	public void touched(VectF aPos, Scroller aScroller)
	{
		if (mType == 1)
		{
			if (!isOwned())
			{
				BladeInAppPurchase.buy(mIndex);
			}
		}
		else if (mLocked)
		{
			BladeGame.mRequestedStage = 1000 + mIndex;
		}
		else
		{
			BladeGame.mRequestedStage = mIndex * 12 + (int)(aPos.mY / CELLH) * 3 + (int)(aPos.mX / CELLW);
		}
	}

	public void render(VectF aPos, Scroller aScroller)
	{
		if (mType == 1)
		{
			mBack.render(new VectF(aPos.mX + 300, aPos.mY + 400));
			if (isOwned())
			{
				mMark.render(new VectF(aPos.mX + 300, aPos.mY + 700));
			}
			return;
		}
		mBack.render(new VectF(aPos.mX + 277, aPos.mY + 452));
		if (mLocked)
		{
			return;
		}
		for (int i = 0; i < 12; i++)
		{
			int stage = mIndex * 12 + i;
			VectF p = new VectF(aPos.mX + (i % 3 + 0.5f) * CELLW, aPos.mY + (i / 3 + 0.5f) * CELLH);
			mCell.render(p);
			string text = (stage + 1).ToString();
			for (int d = 0; d < text.Length; d++)
			{
				mNumbers.setFrame(text[d] - '0');
				mNumbers.render(new VectF(p.mX + (d - (text.Length - 1) * 0.5f) * 45, p.mY));
			}
			if (Game.mSavedData.isBit(stage))
			{
				mMark.render(new VectF(p.mX + 55, p.mY - 55));
			}
		}
	}

	public int getType()
	{
		return mType;
	}

	private bool isOwned()
	{
		return (Game.mSavedData.mPurchases & (1 << mIndex)) != 0;
	}
}
