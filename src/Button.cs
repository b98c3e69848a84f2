/*
 * Manages a list of on-screen sprite buttons that callers build with AddNew and then drive once
 * per frame with executeAll (hit testing and press timing) and renderAll (sprite choice and
 * drawing). A press puts a button into High for a few frames with mIsPressed set; callers poll
 * getPressedId and may consume presses with clearAllPressed. The static helpers find buttons by id
 * in the caller's list, and the orientation value picks landscape or portrait positions. Optional
 * behaviour comes from setters: toggling, firing on release after a short move, lock overlays,
 * forced highlight, compound drawing and a randomly timed bobbing motion.
 */
using System.Collections.Generic;
using UnityEngine;

public class Button
{
    /// <summary>
    /// Number of shared lock overlay slots; setLockSprite wraps its index into this range.
    /// </summary>
    public const int MAXLOCK = 3;

    /// <summary>
    /// Upper limit of mMovPos, the extra Y offset a moving button reaches before it sinks back.
    /// </summary>
    public const int MOVING = 30;

    /// <summary>
    /// When nonzero, touch coordinates are negated before the hit test.
    /// </summary>
    static int gUpSideDown = 0;

    Sprite mSpriteBase;

    Sprite mSpriteHigh;

    Sprite mSpriteHide;

    /// <summary>
    /// Shared by every Button and created by the first constructor, so setLockSprite needs at least
    /// one Button to exist first.
    /// </summary>
    static Sprite[] mLockSprite;

    /// <summary>
    /// Index of the overlay in mLockSprite; -1 means unlocked, and any value of 0 or more also
    /// blocks touch handling in execute.
    /// </summary>
    int mLock;

    /// <summary>
    /// Values above 2 select mPosLand and others mPosPort; it starts at 4, so landscape is the
    /// default.
    /// </summary>
    int mOrient;

    VectF mPosLand;

    VectF mPosPort;

    ButtonState mState;

    bool mIsPressed;

    int mId;

    int mHighTick;

    bool mIsToggleButton;

    bool mToggle;

    bool mForceHigh;

    VectF mOffset;

    bool mTouchUpActive;

    /// <summary>
    /// Set while a touch-up button is held inside its bounds with little movement; the release then
    /// fires the press.
    /// </summary>
    bool mWasTouch;

    bool mHideToggle;

    /// <summary>
    /// Moving phase: 0 is off, 1 is waiting or rising, 2 is sinking.
    /// </summary>
    int mMovingButton;

    float mMovingCnt;

    float mMovPos;

    bool mCompound;

    public Button()
    {
        if (mLockSprite == null)
        {
            mLockSprite = new Sprite[MAXLOCK];
        }

        mSpriteBase = null;
        mSpriteHigh = null;
        mSpriteHide = null;
        mLock = -1;
        mState = ButtonState.Wait;
        mIsPressed = false;
        mId = 0;
        mOrient = 4;
        mHighTick = 0;
        mToggle = false;
        mIsToggleButton = false;
        mForceHigh = false;
        mTouchUpActive = false;
        mWasTouch = false;
        mHideToggle = false;
        mOffset = new VectF(0f, 0f);
        mMovingButton = 0;
        mMovingCnt = 0f;
        mMovPos = 0f;
        mCompound = false;
    }

    ~Button()
    {
        mSpriteBase = null;
        mSpriteHigh = null;
        mSpriteHide = null;
    }

    /// <summary>
    /// The base picture is required because execute and render use it unchecked; a null aPicHigh or
    /// aPicHide leaves that state without a sprite, so nothing is drawn in it.
    /// </summary>
    public static Button AddNew(List<Button> aRoot, string aPicBase, string aPicHigh, string aPicHide, int aId)
    {
        Button lRetval = new Button();
        if (lRetval != null)
        {
            aRoot.Add(lRetval);
            lRetval.mId = aId;
            lRetval.mSpriteBase = new Sprite();
            lRetval.mSpriteBase.loadSprite(aPicBase, 0);
            lRetval.mSpriteBase.setOffsetCenter();

            if (aPicHigh != null)
            {
                lRetval.mSpriteHigh = new Sprite();
                lRetval.mSpriteHigh.loadSprite(aPicHigh, 0);
                lRetval.mSpriteHigh.setOffsetCenter();
            }

            if (aPicHide != null)
            {
                lRetval.mSpriteHide = new Sprite();
                lRetval.mSpriteHide.loadSprite(aPicHide, 0);
                lRetval.mSpriteHide.setOffsetCenter();
            }
        }

        return lRetval;
    }

    public static void executeAll(List<Button> aRoot)
    {
        foreach (Button lB in aRoot)
        {
            lB.execute();
        }
    }

    public static void renderAll(List<Button> aRoot)
    {
        foreach (Button lB in aRoot)
        {
            lB.render();
        }
    }

    /// <summary>
    /// Returns the first pressed id in list order, or 0 when none is pressed, so a button with id 0
    /// cannot be told apart from no press.
    /// </summary>
    public static int getPressedId(List<Button> aRoot)
    {
        foreach (Button lB in aRoot)
        {
            if (lB.mIsPressed)
                return lB.mId;
        }

        return 0;
    }

    /// <summary>
    /// Lets the caller consume a press; otherwise mIsPressed stays set until the High ticks run
    /// out.
    /// </summary>
    public static void clearAllPressed(List<Button> aRoot)
    {
        foreach (Button lB in aRoot)
        {
            lB.mIsPressed = false;
        }
    }

    /// <summary>
    /// Unlike the other id setters, this applies to every button with aId, not only the first.
    /// </summary>
    public static void setButtonOnOff(List<Button> aRoot, int aId, bool aOnOff)
    {
        foreach (Button lB in aRoot)
        {
            if (lB.mId == aId)
            {
                lB.setButtonOnOff(aOnOff);
            }
        }
    }

    /// <summary>
    /// Reads the first match's position for its orientation, e.g. mOrient 4 gives mPosLand, without
    /// mOffset or mMovPos; yields 0,0 when no id matches.
    /// </summary>
    public static void getButtonPos(List<Button> aRoot, int aId, out float aPosX, out float aPosY)
    {
        foreach (Button lB in aRoot)
        {
            if (lB.mId == aId)
            {
                if (lB.mOrient > 2)
                {
                    aPosX = lB.mPosLand.mX;
                    aPosY = lB.mPosLand.mY;
                }
                else
                {
                    aPosX = lB.mPosPort.mX;
                    aPosY = lB.mPosPort.mY;
                }

                return;
            }
        }

        aPosX = 0.0f;
        aPosY = 0.0f;
    }

    /// <summary>
    /// Each button gets its own copy, so later changes to aOffset do not move them.
    /// </summary>
    public static void setOffset(List<Button> aRoot, VectF aOffset)
    {
        foreach (Button lB in aRoot)
        {
            lB.mOffset = new VectF(aOffset);
        }
    }

    public static bool getToggle(List<Button> aRoot, int aId)
    {
        foreach (Button lB in aRoot)
        {
            if (lB.mId == aId)
            {
                return lB.mToggle;
            }
        }

        return false;
    }

    public static void setToggle(List<Button> aRoot, int aId, bool aOnOff)
    {
        foreach (Button lB in aRoot)
        {
            if (lB.mId == aId)
            {
                lB.mToggle = aOnOff;
                return;
            }
        }
    }

    public static void setLock(List<Button> aRoot, int aId, int aLock)
    {
        foreach (Button lB in aRoot)
        {
            if (lB.mId == aId)
            {
                lB.mLock = aLock;
                return;
            }
        }
    }

    public static void setOrient(List<Button> aRoot, int aOrient)
    {
        foreach (Button lB in aRoot)
        {
            lB.mOrient = aOrient;
        }
    }

    public static void setForceHigh(List<Button> aRoot, int aId, bool aOnOff)
    {
        foreach (Button lB in aRoot)
        {
            if (lB.mId == aId)
            {
                lB.mForceHigh = aOnOff;
                return;
            }
        }
    }

    public void setPositions(VectF aLandscape, VectF aPortrait)
    {
        mPosLand = new VectF(aLandscape);
        mPosPort = new VectF(aPortrait);
    }

    /// <summary>
    /// Marks the button as a toggle whatever aOnOff is; aOnOff only sets the starting toggle state.
    /// </summary>
    public void setToggleButton(bool aOnOff)
    {
        mIsToggleButton = true;
        mToggle = aOnOff;
    }

    public void setTouchUpActive(bool aOnOff)
    {
        mTouchUpActive = aOnOff;
    }

    public void setHideToggleButton(bool aOnOff)
    {
        mHideToggle = aOnOff;
    }

    public void setCompound()
    {
        mCompound = true;
    }

    /// <summary>
    /// Each slot loads once; a later call for a filled slot keeps the old sprite. Indices wrap,
    /// e.g. aNdx 4 loads slot 1.
    /// </summary>
    public static void setLockSprite(int aNdx, string aName)
    {
        aNdx %= MAXLOCK;
        if (mLockSprite[aNdx] == null)
        {
            mLockSprite[aNdx] = new Sprite();
            mLockSprite[aNdx].loadSprite(aName, 0);
            mLockSprite[aNdx].setOffsetCenter();
        }
    }

    public void setLock(int aLock)
    {
        mLock = aLock;
    }

    public void setMovingButton()
    {
        mMovingButton = 1;
        mMovingCnt = 2.0f + Game.fRnd();
        mMovPos = 0.0f;
    }

    /// <summary>
    /// Turning on only revives a hidden button and leaves a High one running; turning off hides it
    /// and drops any pending press.
    /// </summary>
    public void setButtonOnOff(bool aOnOff)
    {
        if (aOnOff)
        {
            if (mState == ButtonState.Hide)
            {
                mState = ButtonState.Wait;
                mIsPressed = false;
            }
        }
        else
        {
            mState = ButtonState.Hide;
            mIsPressed = false;
        }
    }

    public static void deleteAll(List<Button> aRoot)
    {
		aRoot.Clear();
    }

    void execute()
    {
        if (mMovingButton > 0)
        {
            if (mMovingCnt > 0.0f)
            {
                mMovingCnt = mMovingCnt - Game.DT;
            }
            else if (mMovingButton == 1)
            {
                // Phase 1 runs after the countdown and grows by DT*4 plus 30% of itself, so it
                // speeds up; with DT 0.02 from 0 it goes to 0.08, then 0.08+0.08+0.024 = 0.184.
                mMovPos = mMovPos + Game.DT * 4.0f + mMovPos * 0.3f;
                if (mMovPos > MOVING)
                {
                    mMovPos = MOVING;
                    mMovingButton++;
                }
            }
            else
            {
                // Phase 2 sinks by DT*1.5 plus 10% of the offset, slowing near 0; going below 0
                // clamps and restarts phase 1 with a fresh wait of 2 + 5*Game.fRnd().
                mMovPos = mMovPos - (Game.DT * 1.5f + mMovPos * 0.1f);
                if (mMovPos < 0.0f)
                {
                    mMovPos = 0.0f;
                    mMovingButton = 1;
                    mMovingCnt = 2.0f + Game.fRnd() * 5.0f;
                }
            }
        }

        if (mState == ButtonState.Wait && mLock < 0)
        {
            float x, y;
            int ndx = -1;

            if (Game.mGame.isTouched(out x, out y, out ndx))
            {
                float x1, x2;
                float y1, y2;

                // Base-sprite rectangle centred on mPosPort; position (100,200) with a 64x32
                // sprite accepts x in (68,132) and y in (184,216), edges excluded.
                x1 = mPosPort.mX - (float)mSpriteBase.mWidth / 2.0f;
                x2 = mPosPort.mX + (float)mSpriteBase.mWidth / 2.0f;
                y1 = mPosPort.mY - (float)mSpriteBase.mHeight / 2.0f;
                y2 = mPosPort.mY + (float)mSpriteBase.mHeight / 2.0f;

                if (gUpSideDown != 0)
                {
                    x *= -1.0f;
                    y *= -1.0f;
                }

                if (x > x1 && x < x2 && y > y1 && y < y2)
                {
                    // Touch-up buttons do not fire on contact; each frame inside the rectangle
                    // records whether the finger moved under 20 units (|dx|+|dy|) from its start,
                    // so a drift of 12,5 counts as a tap but 15,10 does not.
                    if (mTouchUpActive)
                    {
                        // With no touch index the previous mWasTouch is kept.
                        if (ndx >= 0)
                        {
                            float xx = Game.mGame.mInput[ndx].mIStartPosX - Game.mGame.mInput[ndx].mIPosX;
                            float yy = Game.mGame.mInput[ndx].mIStartPosY - Game.mGame.mInput[ndx].mIPosY;

                            if ((Mathf.Abs(xx) + Mathf.Abs(yy)) < 20.0f)
                            {
                                mWasTouch = true;
                            }
                            else
                            {
                                mWasTouch = false;
                            }
                        }
                    }
                    else
                    {
                        doPressed();
                    }
                }
            }
            else if (mWasTouch)
            {
                mWasTouch = false;
                doPressed();
            }
        }
        else if (mState == ButtonState.High)
        {
            // Decrements before comparing, so a tick of 5 returns to Wait on the fifth execute
            // after the press.
            if ((mHighTick = mHighTick - 1) <= 0)
            {
                mState = ButtonState.Wait;
                mIsPressed = false;
            }
        }
    }

    /// <summary>
    /// A toggle button also flips mToggle and gets a shorter highlight of 2 ticks.
    /// </summary>
    void doPressed()
    {
        mState = ButtonState.High;
        mHighTick = 5;
        mIsPressed = true;

        if (mIsToggleButton)
        {
            mToggle = !mToggle;
            mHighTick = 2;
        }
    }

    void render()
    {
        Sprite lSprite = null;
        VectF lPos;

        if (mOrient > 2)
        {
            lPos = new VectF(mPosLand);
        }
        else
        {
            lPos = new VectF(mPosPort);
        }

        if (mMovingButton > 0)
        {
            lPos.mY = lPos.mY + mMovPos;
        }

        // Toggle buttons draw base or high by mToggle, or with mHideToggle the base only while
        // toggled, then return early, so they never get a lock overlay or compound base; a hidden
        // toggle button draws nothing.
        if (mIsToggleButton)
        {
            if (mState != ButtonState.Hide)
            {
                lPos += mOffset;

                if (mHideToggle)
                {
                    if (mToggle)
                    {
                        mSpriteBase.render(lPos);
                    }
                }
                else
                {
                    if (mToggle)
                    {
                        if (mSpriteHigh != null) mSpriteHigh.render(lPos);
                    }
                    else
                        mSpriteBase.render(lPos);
                }

                return;
            }
        }
        else
        {
            // mForceHigh shows the high sprite in any state except Hide.
            if (mForceHigh && mState != ButtonState.Hide)
            {
                lSprite = mSpriteHigh;
            }
            else if (mState == ButtonState.Wait)
            {
                lSprite = mSpriteBase;
            }
            else if (mState == ButtonState.High)
            {
                lSprite = mSpriteHigh;
            }
            else if (mState == ButtonState.Hide)
            {
                lSprite = mSpriteHide;
            }
        }

        // A null sprite, such as a missing high or hide picture, skips all drawing, the lock
        // overlay included.
        if (lSprite != null)
        {
            lPos += mOffset;

            if (mCompound && mState != ButtonState.Hide)
            {
                mSpriteBase.render(lPos);
            }

            lSprite.render(lPos);

            // mLock must be below MAXLOCK with its slot loaded by setLockSprite, as the overlay is
            // drawn without checks.
            if (mLock >= 0)
            {
                mLockSprite[mLock].render(lPos);
            }
        }
    }
}
