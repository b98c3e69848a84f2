using UnityEngine;

/// <summary>
/// A picture loaded by name from Resources, drawn through GUI at a point given in game
/// coordinates. The offset places the picture's centre at pos + (x, -y) times the scale, turned
/// with the picture; the rotation is in radians, positive counter-clockwise on screen, around the
/// point given to render. mWidth and mHeight are the frame size in texture pixels.
/// </summary>
public class Sprite
{
	public int mWidth;
	public int mHeight;

	private Texture2D mTexture;
	private FrameData[] mFrames;
	private int mFrame;
	private float mOffsetX;
	private float mOffsetY;
	private float mScaleX = 1.0f;
	private float mScaleY = 1.0f;
	private float mRotation;
	private float mAlpha = 1.0f;
	private bool mFlipX;

	/// <summary>
	/// Mode 1 stretches the picture to the screen.
	/// </summary>
	public void loadSprite(string aName, int aMode)
	{
		mTexture = (Texture2D)Resources.Load(aName, typeof(Texture2D));
		if (mTexture == null)
		{
			Debug.Log("missing picture " + aName);
			return;
		}
		setAnimHorizontalTiled(1);
		if (aMode == 1)
		{
			setScale(Game.mScreenX / mWidth, Game.mScreenY / mHeight);
		}
	}

	/// <summary>
	/// Splits the texture into aCount equal frames side by side and shows the first.
	/// </summary>
	public void setAnimHorizontalTiled(int aCount)
	{
		mFrames = new FrameData[aCount];
		for (int i = 0; i < aCount; i++)
		{
			FrameData frame = new FrameData();
			frame.mU0 = (float)i / aCount;
			frame.mU1 = (float)(i + 1) / aCount;
			frame.mV0 = 0.0f;
			frame.mV1 = 1.0f;
			frame.mWidth = mTexture.width / aCount;
			frame.mHeight = mTexture.height;
			mFrames[i] = frame;
		}
		mWidth = mTexture.width / aCount;
		mHeight = mTexture.height;
		mFrame = 0;
	}

	public void setFrame(int aFrame)
	{
		mFrame = aFrame;
	}

	public void setOffset(float aX, float aY)
	{
		mOffsetX = aX;
		mOffsetY = aY;
	}

	public void setOffsetCenter()
	{
		setOffset(0.0f, 0.0f);
	}

	public void setOffsetTopLeft()
	{
		setOffset(mWidth * 0.5f, -mHeight * 0.5f);
	}

	public void setOffsetBottomLeft()
	{
		setOffset(mWidth * 0.5f, mHeight * 0.5f);
	}

	public void setScale(float aX, float aY)
	{
		mScaleX = aX;
		mScaleY = aY;
	}

	public void setRotation(float aRadians)
	{
		mRotation = aRadians;
	}

	public void setAlphaFade(float aAlpha)
	{
		mAlpha = aAlpha;
	}

	/// <summary>
	/// Draws the picture mirrored left to right from now on.
	/// </summary>
	public void flipX()
	{
		mFlipX = true;
	}

	public void render(VectF aPos)
	{
		if (mTexture == null)
		{
			return;
		}
		FrameData frame = mFrames[mFrame];
		float width = frame.mWidth * mScaleX;
		float height = frame.mHeight * mScaleY;
		float centerX = aPos.mX + mOffsetX * mScaleX;
		float centerY = aPos.mY - mOffsetY * mScaleY;
		Rect texCoords = new Rect(frame.mU0, frame.mV0, frame.mU1 - frame.mU0, frame.mV1 - frame.mV0);
		if (mFlipX)
		{
			texCoords = new Rect(frame.mU1, frame.mV0, frame.mU0 - frame.mU1, frame.mV1 - frame.mV0);
		}
		// GUI turns clockwise for a positive angle in degrees.
		float angle = -mRotation * 180.0f / Mathf.PI;
		Vector2 pivot = new Vector2(aPos.mX, aPos.mY);
		GUI.color = new Color(1.0f, 1.0f, 1.0f, mAlpha);
		GUIUtility.RotateAroundPivot(angle, pivot);
		GUI.DrawTextureWithTexCoords(new Rect(centerX - width * 0.5f, centerY - height * 0.5f, width, height), mTexture, texCoords);
		GUIUtility.RotateAroundPivot(-angle, pivot);
		GUI.color = Color.white;
	}
}
