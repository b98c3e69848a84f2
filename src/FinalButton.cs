using UnityEngine;

/// <summary>
/// The button a stage is won on, under every blade (render layer 0). Every frame it looks for a
/// touch that no blade owns, within its radius, on a spot clear of blades; while it has one it
/// counts in mActiveButtons. When every final button of the stage is held, the stage is won.
/// </summary>
public class FinalButton : Base
{
	public const float RADIUS = 80.0f;

	public static int mButtons;
	public static int mActiveButtons;

	private VectF mPos;
	private bool mHeld;
	private Sprite mSprite;
	private Sprite mSpritePressed;

	public FinalButton(float aX, float aY)
		: base((ushort)(90 + mButtons), ExecuteLayer.Layer1, RenderLayer.Layer0)
	{
		mButtons++;
		mPos = new VectF(aX, aY);
		mSprite = new Sprite();
		mSprite.loadSprite("finalbutton", 0);
		mSprite.setOffsetCenter();
		mSpritePressed = new Sprite();
		mSpritePressed.loadSprite("finalbutton_dn", 0);
		mSpritePressed.setOffsetCenter();
	}

	public override void execute()
	{
		bool held = false;
		for (int i = 0; i < Game.TOUCHMAX; i++)
		{
			InputData input = Game.mGame.mInput[i];
			if (input.mState != TouchEvent.Cancel && input.mOwner == 0)
			{
				VectF pos = new VectF(input.mIPosX, input.mIPosY);
				if ((pos - mPos).getLen() < RADIUS && BladeGame.mBladeGame.isAllBladeGone(pos, pos, RADIUS))
				{
					held = true;
				}
			}
		}
		if (held != mHeld)
		{
			mHeld = held;
			mActiveButtons += held ? 1 : -1;
			if (held && mActiveButtons == mButtons)
			{
				BladeGame.mBladeGame.gameOver(false, null, null);
			}
		}
	}

	public override void render()
	{
		(mHeld ? mSpritePressed : mSprite).render(mPos);
	}
}
