/*
 * Defines a draggable blade obstacle and the description that configures it. buildIt picks a
 * sprite, a shadow and an exclusion outline for one of four kinds. setup then applies a BladeDesc,
 * decides whether the blade slides along a segment or turns between two angles, and places it. The
 * host passes touches to handleInput, which claims them through InputData.mOwner and drags the
 * blade toward its end pose. execute then tests fingers against the outline, runs the
 * Wait/Controlled/Locked/Hit/Auto state machine and sends TOUCHED, LOCK, TRIGGER and RESET events,
 * while a blade linked by LINK or INVLINK copies another blade's progress instead.
 */
using UnityEngine;


/// <summary>
/// Placement and timing for one blade, read by Blade.setup; mPos0/mRot0 is the rest pose and
/// mPos1/mRot1 the end pose the user drags toward. Blade keeps this object by reference, so a GOEND
/// event that changes mLockTime changes it for the caller too.
/// </summary>
public class BladeDesc
{
    public float mScale;
    public VectF mPos0;
    public VectF mPos1;
    public float mRot0;
    public float mRot1;
    public RenderLayer mLayer;

    /// <summary>
    /// Seconds the blade stays locked after reaching the end pose; zero or less means no lock, and
    /// an auto run then returns at once.
    /// </summary>
    public float mLockTime;
    /// <summary>
    /// Seconds a full return or auto run takes; moveBack and moveAuto divide by it, so it must not
    /// be zero.
    /// </summary>
    public float mMoveBackTime;
    /// <summary>
    /// Passed to every outline part and used by setPivot to mirror the pivot and the sprites.
    /// </summary>
    public bool mFlip;
    /// <summary>
    /// Suppresses the slide sound in moveMe, goBack, goAuto and checkFingers; the lock and trigger
    /// sounds still play.
    /// </summary>
    public bool mSilent;
    public bool mAuto; //  条件が満たすと self-run or return
    public float mJustRot; //  そのままローテーションしつづける
    /// <summary>
    /// When above zero, setup starts the blade in Locked at the end pose with this many seconds on
    /// the lock timer.
    /// </summary>
    public float mLocked;

    /// <summary>
    /// With both positions at (0,0) but angles 0 and 1, these defaults make setup treat the blade
    /// as rotatable rather than sliding.
    /// </summary>
    public BladeDesc()
    {
        mScale = 1.0f;
        mPos0 = new VectF(0.0f, 0.0f);
        mPos1 = new VectF(0.0f, 0.0f);
        mRot0 = 0.0f;
        mRot1 = 1.0f;
        mLockTime = 1.0f;
        mMoveBackTime = 1.0f;
        mFlip = false;
        mSilent = false;
        mAuto = false;
        mLocked = 0.0f;
        mJustRot = 0.0f;
    }
}

public class Blade : Base
{
    /// <summary>
    /// Offsets folded into the pivots chosen by the build methods.
    /// </summary>
    const int X0 = 66;
    const int Y0 = 8;

    /// <summary>
    /// Indexed at 2 × (int)BladeType for the blade and the next entry for its shadow, so the order
    /// has to follow BladeType's values.
    /// </summary>
    readonly string[] bladeNames =
    {
        "blade_v01_",
        "blade_v01_shadow",
        "guillotine",
        "guillotine_shadow",
        "tu",
        "tu_shadow",
        "sword",
        "sword_shadow"
    };

    /// <summary>
    /// Outline tables for the exclusion group; every add call passes a count equal to half the
    /// table's length, so editing a table means updating its count too.
    /// </summary>
    readonly int[] t0p0 = { 1, 0, 55, 26, 113, 74, 173, 163, 231, 321, 142, 324, 57, 126, 1, 0 };
    readonly int[] t0p1 = { 56, 126, 142, 324, 212, 574, 77, 585, 57, 126 };
    readonly int[] t0p2 = { 142, 324, 231, 321, 273, 547, 213, 574, 142, 324 };
    readonly int[] t0p3 = { 76, 585, 213, 574, 299, 622, 393, 828, 295, 839, 76, 585 };
    readonly int[] t0p4 = { 76, 586, 228, 763, 172, 1006, 36, 1008, 76, 585 };

    readonly int[] t1p0 = { 87, 0, 632, 0, 588, 666, 115, 756, 71, 742, 87, 0 };
    readonly int[] t1p1 = { 588, 666, 698, 709, 724, 848, 725, 1059, 1, 1236, 0, 877, 114, 756 };

    readonly int[] t2p0 = { 37, 7, 41, 7, 49, 96, 51, 275, 50, 420, 30, 421, 13, 422, 13, 244, 19, 129, 29, 49, 37, 7 };
    readonly int[] t2p1 = { 5, 421, 56, 420, 59, 972, 52, 1011, 38, 1022, 20, 1011, 4, 421 };

    readonly int[] t3p0 = { 61, 2, 65, 2, 87, 165, 107, 351, 119, 575, 121, 1022, 64, 1022, 7, 1022, 7, 575, 21, 351, 43, 165, 61, 2 };

    /// <summary>
    /// Written into InputData.mLayer when this blade claims a touch; checkFingers also compares
    /// touch layers against it.
    /// </summary>
    RenderLayer mLayer;

    Sprite mSprite;
    Sprite mSpriteShadow;
    MExclGroup mExclGroup;

    /// <summary>
    /// Set by setup; handleInput and setPivot dereference it, so setup must run before touches or
    /// pivot events arrive.
    /// </summary>
    BladeDesc mDesc;

    /// <summary>
    /// Rotation pivot in sprite pixels, set by the build methods and by X, Y and INCREASE events,
    /// then applied by setPivot.
    /// </summary>
    VectF mPivot;
    VectF mLayerOffset;


    //  位置変化
    VectF mPos;
    double mRot;

    /// <summary>
    /// Pose before the latest setPos; checkFingers restores it when a finger hits a non-cutting
    /// part.
    /// </summary>
    VectF mPrevPos;
    double mPrevRot;


    //  move
    public BladeState mState;

    /// <summary>
    /// Refreshed to 2 by each handled touch update and counted down by execute; reaching 0 while
    /// Controlled means updates stopped, and the blade returns.
    /// </summary>
    int mControlledCnt;

    /// <summary>
    /// One setup call enables at most one of these: sliding when the end position is more than one
    /// unit from the start, otherwise turning when the angles differ by more than 0.1.
    /// </summary>
    bool mCanMove;
    bool mCanRot;

    /// <summary>
    /// Unit direction from mPos0 to mPos1 once setup has found the blade movable.
    /// </summary>
    VectF mDMove;
    float mDRot;

    //  ユーザー設定のブレードの位置と回転
    VectF mPos0;
    double mRot0;
    VectF mPos1;
    double mRot1;

    /// <summary>
    /// Set when a drag, return or auto step changed the pose; execute re-applies that pose after
    /// checkFingers, which makes it the pose a later revert goes back to.
    /// </summary>
    bool mMoved;

    /// <summary>
    /// Countdown in seconds while Locked.
    /// </summary>
    float mLockTime;

    /// <summary>
    /// Per-call step shared by the return (goBack) and the auto run (goAuto), computed once by
    /// moveBack or moveAuto.
    /// </summary>
    VectF mBackStep;
    double mBackTurn;

    VectF mV;

    /// <summary>
    /// Counts consecutive handled updates outside the outline while Controlled.
    /// </summary>
    int mOutCnt;

    /// <summary>
    /// Id of the blade whose progress this one copies; 0 means not linked.
    /// </summary>
    ushort mLinkedTo;
    bool mInverseLink;

    float mJustRot;

    /// <summary>
    /// Leaves the blade in Wait with no sprites, outline or description; buildIt and then setup
    /// must follow before it reacts to touches.
    /// </summary>
    public Blade(ushort aId, ExecuteLayer aExecuteLayer, RenderLayer aRenderLayer)
        : base(aId, aExecuteLayer, aRenderLayer)
    {
        mLayer = aRenderLayer;

        mSprite = null;
        mSpriteShadow = null;
        mExclGroup = null;

        mDesc = null;

        mPos = new VectF(0.0f, 0.0f);
        mPrevPos = new VectF(0.0f, 0.0f);

        mPivot = new VectF(0.0f, 0.0f);

        mRot = 0.0;

        mDMove = new VectF(0.0f, 0.0f);

        mPos0 = new VectF(0.0f, 0.0f);
        mPos1 = new VectF(0.0f, 0.0f);

        mBackStep = new VectF(0.0f, 0.0f);

        //  user input
        mState = BladeState.Wait;
        mControlledCnt = 0;

        mCanMove = false;
        mCanRot = false;

        mMoved = false;

        mLockTime = 0.0f;

        mBackStep.zero();

        mBackTurn = 0.0;

        mV = new VectF(0.0f, 0.0f);

        mLayerOffset = new VectF(0.0f, 0.0f);

        mOutCnt = 0;

        mLinkedTo = 0;
        mInverseLink = false;
    }

    /// <summary>
    /// Decides whether this blade owns a touch: mOwner 0 means unclaimed, and a claim writes this
    /// blade's id and render layer into the input. Auto blades only claim free touches over their
    /// outline and are never dragged; linked blades claim any touch over them, even one owned
    /// elsewhere, and drop it once it leaves; other blades go through the state machine.
    /// </summary>
    public void handleInput(InputData aInput)
    {
        // Nothing to test against until buildIt has made the outline.
        if (mExclGroup == null)
        {
            return;
        }

        if (mDesc.mAuto)
        {
            VectF pos = new VectF(aInput.mIPosX, aInput.mIPosY);

            if (mExclGroup.isIn(pos) && aInput.mOwner == 0)
            {
                aInput.mOwner = mControlData.mId;
                aInput.mLayer = (int)mLayer;
            }
        }
        else if (mLinkedTo > 0)
        {
            VectF pos = new VectF(aInput.mIPosX, aInput.mIPosY);
            if (mExclGroup.isIn(pos) == true)
            {
                aInput.mOwner = mControlData.mId;
                aInput.mLayer = (int)mLayer;
            }
            else if (aInput.mOwner == mControlData.mId)
            {
                aInput.mOwner = 0;
            }
        }
        else
        {
            switch (mState)
            {
                case BladeState.Wait:
                    if (aInput.mOwner == 0)
                    {
                        VectF pos = new VectF(aInput.mIPosX, aInput.mIPosY);
                        if (mExclGroup.isIn(pos) == true)
                        {
                            // Touches on a blade that can neither slide nor turn are neither
                            // claimed nor reported.
                            if (mCanMove || mCanRot)
                            {
                                if (mLinkedTo <= 0)
                                {
                                    mOutCnt = 0;
                                    aInput.mOwner = mControlData.mId;
                                    aInput.mLayer = (int)mLayer;
                                    mState = BladeState.Controlled;
                                    // Two execute calls of grace: if no touch update refreshes
                                    // this before then, execute sends the blade back.
                                    mControlledCnt = 2;
                                }

                                // TOUCHED goes out on the first grab of a free touch over the
                                // blade.
                                setEvent(ControlEvent.TOUCHED);
                                setValue(0.0f);
                                sendEvent(getControlData());
                            }
                        }
                    }

                    if (mLinkedTo > 0)
                    {
                        return;
                    }

                    break;

                case BladeState.Controlled:
                    if (aInput.mOwner == mControlData.mId)
                    {
                        VectF pos = new VectF(aInput.mIPosX, aInput.mIPosY);
                        mControlledCnt = 2;

                        // Drag since the last applied point (mOX, mOY); that point advances only
                        // when a drag is applied, so moves of 1.5 units or less add up until they
                        // pass the threshold.
                        VectF mov = new VectF(aInput.mIPosX - aInput.mOX, aInput.mIPosY - aInput.mOY);
                        if (mov.getLen() > 1.5f)
                        {
                            moveMe(mov, new VectF(aInput.mOX, aInput.mOY));
                            aInput.mOX = aInput.mIPosX;
                            aInput.mOY = aInput.mIPosY;
                        }

                        if (mExclGroup.isIn(pos) == true)
                        {
                            mOutCnt = 0;
                        }
                        else
                        {
                            mOutCnt++;
                            // After more than 20 straight updates off the outline, the touch is
                            // released and the blade heads back, leaving Controlled for Hit.
                            if (mOutCnt > 20)
                            {
                                mOutCnt = 0;
                                aInput.mOwner = 0;
                                moveBack();
                            }
                        }
                    }
                    else if (aInput.mOwner == 0)
                    {
                        // A free touch landing on a held blade is claimed and keeps it held; it
                        // drags only on its following updates.
                        VectF pos = new VectF(aInput.mIPosX, aInput.mIPosY);
                        if (mExclGroup.isIn(pos) == true)
                        {
                            mControlledCnt = 2;
                            aInput.mOwner = mControlData.mId;
                            aInput.mLayer = (int)mLayer;
                        }
                    }
                    break;

                case BladeState.Locked:
                    // While locked, touching the blade only keeps mControlledCnt up, which stops
                    // the lock timer from running out; dragging does nothing.
                    if (aInput.mOwner == 0)
                    {
                        VectF pos = new VectF(aInput.mIPosX, aInput.mIPosY);
                        if (mExclGroup.isIn(pos) == true)
                        {
                            aInput.mOwner = mControlData.mId;
                            aInput.mLayer = (int)mLayer;
                            mControlledCnt = 2;
                        }
                    }
                    else if (aInput.mOwner == mControlData.mId)
                    {
                        VectF pos = new VectF(aInput.mIPosX, aInput.mIPosY);
                        if (mExclGroup.isIn(pos) == true)
                        {
                            mControlledCnt = 2;
                        }
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// Runs once per game step of Game.DT. The order matters: checkFingers may undo the last drag
    /// before the pose is committed, and continuous spin and linking return before the state
    /// machine's timers and return or auto motion run.
    /// </summary>
    public override void execute()
    {
        checkFingers();

        if (mJustRot != 0.0f)
        {
            // Continuous spin: mRot0 grows by mJustRot on each call and the blade is placed at its
            // start position, so its move and lock settings go unused while it spins.
            mRot0 += mJustRot;
            setPos(mPos0, mRot0);
            return;
        }

        if (mLinkedTo > 0)
        {
            // Progress v of the leader is the fraction of its track covered, measured by distance
            // for a sliding leader or by raw angle difference for a turning one, capped at 1.
            // Example: a leader going from (0,0) to (100,0) and standing at (25,0) gives v 0.25,
            // and a non-inverse follower sits a quarter of the way along its own track.
            Blade b = BladeGame.mBladeGame.getBlade(mLinkedTo);

            if (b != null)
            {
                // A leader that neither slides nor turns leaves v at 0, so the follower stays at
                // its start pose.
                float v = 0.0f;

                if (b.mCanMove == true)
                {
                    float len0 = (b.mPos1 - b.mPos0).getLen();
                    float len1 = (b.mPos - b.mPos0).getLen();
                    v = len1 / len0;
                }

                if (b.mCanRot == true)
                {
                    float len0 = Mathf.Abs((float)(b.mRot1 - b.mRot0));
                    float len1 = Mathf.Abs((float)(b.mRot - b.mRot0));
                    v = len1 / len0;
                }

                if (v > 1.0f)
                {
                    v = 1.0f;
                }

                if (mCanMove == true)
                {
                    if (mInverseLink == false)
                    {
                        mPos = mPos0 + (mPos1 - mPos0) * v;
                    }
                    else
                    {
                        // An inverse link mirrors the offset through mPos0, so the follower moves
                        // away from mPos1 instead of toward it.
                        mPos = mPos0 - (mPos1 - mPos0) * v;
                    }
                }

                if (mCanRot == true)
                {
                    // A wrapped signed span, so the follower turns the short way round even when
                    // the raw angles differ by more than PI.
                    double d = angleDist(mRot1, mRot0);

                    if (mInverseLink == false)
                    {
                        mRot = mRot0 + d * v;
                    }
                    else
                    {
                        mRot = mRot0 - d * v;
                    }
                }

                setPos(mPos, mRot);
            }

            return;
        }

        if (mMoved == true)
        {
            mMoved = false;
            setPos(mPos, mRot);
        }

        switch (mState)
        {
            case BladeState.Controlled:
                // The grace count from handleInput runs out when touch updates stop, which starts
                // the return.
                if (mControlledCnt > 0)
                {
                    mControlledCnt--;
                    if (mControlledCnt <= 0)
                    {
                        moveBack();
                    }
                }
                break;

            case BladeState.Locked:
                // While the blade is held, the timer still drops but never to one step or below,
                // so the lock can only expire after release. After release it counts down, and at
                // zero the blade returns, plays the move sound and sends TRIGGER.
                if (mLockTime > 0.0f)
                {
                    if (mControlledCnt > 0)
                    {
                        mControlledCnt--;
                        if (mLockTime > Game.DT)
                        {
                            mLockTime -= Game.DT;
                        }
                    }
                    else
                    {
                        mLockTime -= Game.DT;
                        if (mLockTime <= 0.0f)
                        {
                            moveBack();
                            Game.mGame.playSFX(SFX.Move);
                            setEvent(ControlEvent.TRIGGER);
                            setValue(0.0f);
                            sendEvent(getControlData());
                        }
                    }
                }
                break;

            case BladeState.Hit:
                // Hit means returning; goBack advances one step per call until the start is
                // reached.
                goBack();
                break;

            case BladeState.Auto:
                goAuto();
                break;
        }
    }

    /// <summary>
    /// Draws the shadow first, offset by (12, 17) from the blade, so the blade sits on top; the
    /// outline's own render follows.
    /// </summary>
    public override void render()
    {
        if (mSprite != null)
        {
            VectF pos = new VectF(mPos);
            pos += mLayerOffset;

            VectF sp = new VectF(pos);
            sp.mX += 12.0f;
            sp.mY += 17.0f;

            if (mSpriteShadow != null)
            {
                mSpriteShadow.render(sp);
                mSprite.render(pos);
            }
            else
            {
                mSprite.render(pos);
            }
        }

        if (mExclGroup != null)
        {
            mExclGroup.render();
        }
    }

    /// <summary>
    /// Handles commands sent by other controls; GOSTART, TOUCHED and READY are accepted and
    /// ignored.
    /// </summary>
    public override void receiveEvent(ControlData aControlData)
    {
        ControlEvent evt = (ControlEvent)aControlData.mEvent;
        switch (evt)
        {
            case ControlEvent.GOEND:
                // A positive value replaces the lock time in the shared BladeDesc before the auto
                // run starts; zero or less keeps the old one.
                if (aControlData.mValue > 0.0f)
                {
                    mDesc.mLockTime = aControlData.mValue;
                }
                moveAuto();
                break;

            case ControlEvent.GOSTART:
                break;

            case ControlEvent.TOUCHED:
                break;

            case ControlEvent.UNLOCK:
                if (mState == BladeState.Locked)
                {
                    // A tiny remaining time makes the next execute expire the lock, unless the
                    // blade is being held.
                    mLockTime = 0.001f;
                }
                break;

            case ControlEvent.READY:
                break;

            case ControlEvent.LINK:
                // The value carries a blade id rounded to the nearest integer; a value that rounds
                // to 0 leaves the blade unlinked.
                mLinkedTo = (ushort)Mathf.Round(aControlData.mValue);
                mInverseLink = false;
                break;

            case ControlEvent.INVLINK:
                mLinkedTo = (ushort)Mathf.Round(aControlData.mValue);
                mInverseLink = true;
                break;

            case ControlEvent.X:
                // X, Y and INCREASE change the pivot, and setPivot re-applies it to the outline
                // and sprites.
                mPivot.mX = aControlData.mValue;
                setPivot();
                break;

            case ControlEvent.Y:
                mPivot.mY = aControlData.mValue;
                setPivot();
                break;
            case ControlEvent.INCREASE:
                mPivot.mY += aControlData.mValue;
                setPivot();
                break;

            case ControlEvent.KILL:
                Base.kill(this);
                break;
        }
    }

    /// <summary>
    /// Must run before setup, since setup's scale and pivot calls act on the sprites and outline
    /// made here; a type with no case leaves the blade without either.
    /// </summary>
    public void buildIt(BladeType aType, BladeDesc aDesc)
    {
        switch (aType)
        {
            case BladeType.Base:
                buildBase(aDesc);
                break;

            case BladeType.Guillotine:
                buildGuillotine(aDesc);
                break;

            case BladeType.Pin:
                buildPin(aDesc);
                break;
            case BladeType.Sword:
                buildSword(aDesc);
                break;
        }
    }

    /// <summary>
    /// Applies scale and pivot before the first setPos, so the initial pose lands on the right
    /// pivot. setPos runs twice so that both the current pose and the previous pose that
    /// checkFingers reverts to equal the start.
    /// </summary>
    public void setup(BladeDesc aDesc)
    {
        mDesc = aDesc;
        setScale(mDesc.mScale);
        setPivot();

        mJustRot = aDesc.mJustRot;

        setPos(mDesc.mPos0, mDesc.mRot0);
        setPos(mDesc.mPos0, mDesc.mRot0);

        //  とりあえずユーザー指定位置でinit
        mPos0.set(mDesc.mPos0);
        mPos1.set(mDesc.mPos1);
        mRot0 = mDesc.mRot0;
        mRot1 = mDesc.mRot1;

        // Example: mPos0 (0,0) and mPos1 (0,0.5) are only 0.5 apart, so the blade cannot slide and
        // falls through to the rotation test.
        mDMove = mDesc.mPos1 - mDesc.mPos0;
        if (mDMove.getLen() > 1.0f)
        {
            mCanMove = true;
            mDMove.normalize();
        }
        else
        {
            mDRot = mDesc.mRot1 - mDesc.mRot0;
            if (Mathf.Abs(mDRot) > 0.1f)
            {
                mCanRot = true;
            }
        }

        if (mDesc.mLocked > 0.0f)
        {
            mState = BladeState.Locked;
            mLockTime = mDesc.mLocked;

            // A pre-locked blade starts at the end pose with both the pose and the previous pose
            // set there.
            mPos.set(mPos1);
            mRot = mRot1;

            setPos(mPos, mRot);
            setPos(mPos, mRot);
        }
    }

    public RenderLayer getLayer()
    {
        return mLayer;
    }

    /// <summary>
    /// Loads the blade image for a kind, taking a skin prefix from the saved skin bits.
    /// </summary>
    Sprite getBladeSprite(BladeType aType)
    {
        Sprite spr = new Sprite();

        string name = bladeNames[(int)aType * 2];

        // Bit 1 wins when both skin bits are set; the shadow sprite never takes a prefix.
        if ((Game.mSavedData.mSkin & 1) != 0)
        {
            name = "d_" + name;
        }
        else if ((Game.mSavedData.mSkin & 2) != 0)
        {
            name = "g_" + name;
        }

        spr.loadSprite(name, 0);

        return spr;
    }

    Sprite getShadowSprite(BladeType aType)
    {
        Sprite spr = new Sprite();
        spr.loadSprite(bladeNames[(int)aType * 2 + 1], 0);
        return spr;
    }

    /// <summary>
    /// Returns true when a finger built from the two points and the radius meets no part of the
    /// outline; buildIt must have made the outline first.
    /// </summary>
    public bool checkCircleClear(VectF aPos0, VectF aPos1, float aRadius)
    {
        Finger f = new Finger();
        if (f != null)
        {
            f.set(aPos0, aPos1, aRadius);

            ExcludeResult r = new ExcludeResult();
            if (mExclGroup.exclude(f, r) == true)
            {
                return false;
            }
        }

        return true;
    }

    public bool isIn(VectF aPos)
    {
        return (mExclGroup.isIn(aPos));
    }

    /// <summary>
    /// Each build method loads the kind's sprite and shadow, builds the outline from its tables,
    /// passing mFlip and the sprite width to each part, and sets the pivot. The shadow's scale of 4
    /// matches setScale and the quarter offsets in setPivot.
    /// </summary>
    private void buildBase(BladeDesc aDesc)
    {
        mSprite = getBladeSprite(BladeType.Base);
        mSpriteShadow = getShadowSprite(BladeType.Base);
        mSpriteShadow.setScale(4.0f, 4.0f);


        mExclGroup = new MExclGroup();
        mExclGroup.add(8, t0p0, aDesc.mFlip, mSprite.mWidth);
        mExclGroup.add(5, t0p1, aDesc.mFlip, mSprite.mWidth);
        mExclGroup.add(5, t0p2, aDesc.mFlip, mSprite.mWidth);
        mExclGroup.add(6, t0p3, aDesc.mFlip, mSprite.mWidth);
        mExclGroup.add(5, t0p4, aDesc.mFlip, mSprite.mWidth);

        mPivot.set(X0 + 36, Y0 + 934);
    }

    private void buildGuillotine(BladeDesc aDesc)
    {
        mSprite = getBladeSprite(BladeType.Guillotine);
        mSpriteShadow = getShadowSprite(BladeType.Guillotine);
        mSpriteShadow.setScale(4.0f, 4.0f);

        mExclGroup = new MExclGroup();
        mExclGroup.add(6, t1p0, aDesc.mFlip, mSprite.mWidth);
        mExclGroup.add(7, t1p1, aDesc.mFlip, mSprite.mWidth);

        mPivot.set(X0 + 297, 0);
    }

    private void buildPin(BladeDesc aDesc)
    {
        mSprite = getBladeSprite(BladeType.Pin);
        mSpriteShadow = getShadowSprite(BladeType.Pin);
        mSpriteShadow.setScale(4.0f, 4.0f);

        mExclGroup = new MExclGroup();
        mExclGroup.add(11, t2p0, aDesc.mFlip, mSprite.mWidth);
        mExclGroup.add(7, t2p1, aDesc.mFlip, mSprite.mWidth);

        mPivot.set(38, Y0 + 982);
    }

    private void buildSword(BladeDesc aDesc)
    {
        mSprite = getBladeSprite(BladeType.Sword);
        mSpriteShadow = getShadowSprite(BladeType.Sword);
        mSpriteShadow.setScale(4.0f, 4.0f);

        mExclGroup = new MExclGroup();
        mExclGroup.add(12, t3p0, aDesc.mFlip, mSprite.mWidth);

        mPivot.set(64, Y0 + 1012);
    }

    /// <summary>
    /// Keeps the shadow at four times the blade's scale; setPivot divides the shadow offset by 4 to
    /// match.
    /// </summary>
    private void setScale(float aScale)
    {
        if (mSprite != null)
        {
            mSprite.setScale(aScale, aScale);
        }

        if (mSpriteShadow != null)
        {
            mSpriteShadow.setScale(aScale * 4.0f, aScale * 4.0f);
        }

        if (mExclGroup != null)
        {
            mExclGroup.setScale(aScale, aScale);
        }
    }

    /// <summary>
    /// Pushes a pose to the sprites and the outline, after first saving the old pose as the
    /// previous one. Sprites get the negated angle while the outline gets it as is, and the two
    /// stay aligned only with this sign pairing.
    /// </summary>
    private void setPos(VectF aPos, double aRot)
    {
        mPrevPos.set(mPos);
        mPrevRot = mRot;

        mPos.set(aPos);
        mRot = aRot;

        if (mSprite != null)
        {
            mSprite.setRotation((float)-mRot);
        }

        if (mSpriteShadow != null)
        {
            mSpriteShadow.setRotation((float)-(mRot));
        }

        if (mExclGroup != null)
        {
            mExclGroup.setPos(mPos, (float)mRot);
        }
    }

    /// <summary>
    /// Applies one drag step aMov that started at aBase. Sliding counts only the part of the drag
    /// along mDMove and only forward toward mPos1; turning uses the angle the drag sweeps around
    /// the blade position, only when it turns toward mRot1. Reaching the end on the enabled axis
    /// calls movedToEnd(0).
    /// </summary>
    private void moveMe(VectF aMov, VectF aBase)
    {
        bool imoved = false;
        VectF newPos = new VectF(mPos);
        double newRot = mRot;

        // Both start true so an axis the blade lacks counts as finished; an enabled axis counts as
        // finished only when this step hits its end.
        bool initmove = true;
        bool initrot = true;


        if (mCanMove == true)
        {
            initmove = false;
            // Dot product of the drag and the direction. Example: mDMove (1,0) and a drag of (3,4)
            // give d 3 and a 3-unit move; a drag of (-3,4) gives -3 and is ignored.
            float d = aMov * mDMove;
            if (d > 0.0f)
            {
                //  移動量を求める
                imoved = true;
                VectF v = new VectF(mDMove * d);
                newPos = newPos + v;

                //  移動制限をする
                float len0 = (mPos1 - mPos0).getLen();
                float len1 = (newPos - mPos0).getLen();
                // Distance from the start is compared with the track length, so the blade snaps to
                // mPos1 rather than going past it.
                if (len1 >= len0)
                {
                    newPos.set(mPos1);
                    initmove = true;
                }
            }
        }

        if (mCanRot == true)
        {
            initrot = false;
            //  移動量を求める
            VectF pos = new VectF(mPos);
            VectF b = aBase - pos;
            VectF mv = new VectF();

            //    mPivotから中心までの位置
            float r = b.getLen();
            // Drags that start within 5 units of the blade position produce no turn.
            if (r > 5.0f)
            {
                imoved = true;
                // mv is b turned by 90 degrees the way a growing angle turns the blade, the tangent
                // of the circle around the pivot; its dot product with the motion tells the
                // turning direction.
                mv.mX = -b.mY;
                mv.mY = b.mX;
                float d0 = mv * aMov;
                float d1 = (float)angleDist(mRot1, mRot0);

                // Drags that would turn the blade back toward mRot0 are ignored.
                if (d0 * d1 >= 0.0f)
                {
                    VectF c = aBase + aMov - pos;
                    // Angle between the old and new drag points seen from the blade position.
                    // Example: b (10,0) and a drag of (0,10) give c (10,10), a cosine of about
                    // 0.707 and theta about 0.785.
                    double theta = b * c;
                    theta /= b.getLen() * c.getLen();

                    //  Mathf.Acosに範囲外を渡すとエラーになる
                    if(theta > 1.0)
                    {
                        theta = 1.0;
                    }
                    if(theta < -1.0)
                    {
                        theta = -1.0;
                    }

                    theta = Mathf.Acos((float)theta);
                    // The sign comes from the span to mRot1, because the direction check above
                    // already matched the drag to it.
                    if (d1 > 0.0f) newRot += theta;
                    else newRot -= theta;

                    //  移動制限をする
                    float len0 = Mathf.Abs((float)(mRot1 - mRot0));
                    float len1 = Mathf.Abs((float)(newRot - mRot0));
                    if (len1 >= len0)
                    {
                        newRot = mRot1;
                        initrot = true;
                    }
                }
            }
        }

        if (initmove == true && initrot == true)
        {
            // In mode 0 with no lock time, the blade simply stays at the end while it is held.
            movedToEnd(0);
        }

        if (imoved == true)
        {
            if (mDesc.mSilent == false)
            {
                // The drag length is passed on to the slide sound.
                BladeGame.mBladeGame.setSlideSFX(aMov.getLen());
            }
            setPos(newPos, newRot);
            mMoved = true;
        }
    }

    /// <summary>
    /// aMode 0 comes from a drag and 1 from an auto run; only the auto run returns at once when
    /// there is no lock time.
    /// </summary>
    void movedToEnd(int aMode)
    {
        if (mDesc.mLockTime > 0.0f)
        {
            mState = BladeState.Locked;
            mLockTime = mDesc.mLockTime;

            Game.mGame.playSFX(SFX.Katt);
            setEvent(ControlEvent.LOCK);
            setValue(0.0f);
            sendEvent(getControlData());
        }
        else if (aMode != 0)
        {
            moveBack();
        }
    }

    void movedToBegin()
    {
        // Back at the start: the blade accepts new touches, and listeners get RESET.
        mState = BladeState.Wait;
        setEvent(ControlEvent.RESET);
        setValue(0.0f);
        sendEvent(getControlData());
    }

    /// <summary>
    /// Enters Hit and computes the return step once; goBack applies it on each execute. Example: a
    /// 100-unit track, the blade 50 units from the start, mMoveBackTime 1 and DT 1/60 give a step
    /// of 50 × (1/60) × (100/50), about 1.67 units, so every return moves at the full-track speed.
    /// </summary>
    void moveBack()
    {
        mState = BladeState.Hit;

        if (mCanMove == true)
        {
            mBackStep = mPos0 - mPos;
            mBackStep *= Game.DT / mDesc.mMoveBackTime;
            float l0 = (mPos0 - mPos1).getLen();
            float l1 = (mPos0 - mPos).getLen();
            // A floor of 1 keeps the scale factor finite when the blade is already at the start.
            if (l1 < 1.0f)
            {
                l1 = 1.0f;
            }
            mBackStep *= l0 / l1;
        }


        if (mCanRot == true)
        {
            // The turn step takes its sign from angleDist(mRot0, mRot), heading toward mRot0, and
            // grows as the blade nears the start. Example: mRot0 0, mRot1 1, mRot 0.5,
            // mMoveBackTime 1, DT 1/60 give -1 × (1/60) × (-1 / -0.5), which is -1/30 per call.
            mBackTurn = angleDist(mRot0, mRot1);
            mBackTurn *= Game.DT / mDesc.mMoveBackTime;

            double len0 = angleDist(mRot0, mRot1);
            double len1 = angleDist(mRot0, mRot);
            if (Mathf.Abs((float)len1) > 0.001f)
            {
                mBackTurn *= len0 / len1;
            }
        }
    }

    /// <summary>
    /// A return ends once the distance from the end is at least the full span, meaning the blade
    /// reached or passed the start; it then snaps there and movedToBegin sends RESET.
    /// </summary>
    void goBack()
    {
        bool imoved = false;
        VectF newPos = new VectF(mPos);
        double newRot = mRot;

        float vo = 0.0f;

        if (mCanMove == true)
        {
            imoved = true;
            newPos = newPos + mBackStep;
            // A fixed 30 is passed to the slide sound during return and auto motion.
            vo = 30.0f;

            float len0 = (mPos0 - mPos1).getLen();
            float len1 = (newPos - mPos1).getLen();
            if (len1 >= len0)
            {
                newPos.set(mPos0);
                movedToBegin();
            }
        }

        if (mCanRot == true)
        {
            imoved = true;
            newRot += mBackTurn;
            vo = 30.0f;
            float len0 = Mathf.Abs((float)(mRot0 - mRot1));
            float len1 = Mathf.Abs((float)(newRot - mRot1));
            if (len1 >= len0)
            {
                newRot = mRot0;
                movedToBegin();
            }
        }

        if (imoved == true)
        {
            if (mDesc.mSilent == false)
            {
                BladeGame.mBladeGame.setSlideSFX(vo);
            }
            setPos(newPos, newRot);
            mMoved = true;
        }
    }

    /// <summary>
    /// Mirror of moveBack toward the end pose, entered on GOEND; a sliding blade again covers its
    /// whole track in mMoveBackTime.
    /// </summary>
    void moveAuto()
    {
        mState = BladeState.Auto;

        if (mCanMove == true)
        {
            mBackStep = mPos1 - mPos;
            mBackStep *= Game.DT / mDesc.mMoveBackTime;
            float l0 = (mPos1 - mPos0).getLen();
            float l1 = (mPos1 - mPos).getLen();
            if (l1 < 1.0f)
            {
                l1 = 1.0f;
            }
            mBackStep *= l0 / l1;
        }


        if (mCanRot == true)
        {
            mBackTurn = angleDist(mRot1, mRot0);
            mBackTurn *= Game.DT / mDesc.mMoveBackTime;

            double len0 = angleDist(mRot1, mRot0);
            double len1 = angleDist(mRot1, mRot);
            if (Mathf.Abs((float)len1) > 0.001f)
            {
                mBackTurn *= len0 / len1;
            }
        }
    }

    /// <summary>
    /// Applies the auto step on each execute; reaching the end calls movedToEnd(1), which locks or,
    /// with no lock time, starts the return.
    /// </summary>
    void goAuto()
    {
        bool imoved = false;
        VectF newPos = new VectF(mPos);
        double newRot = mRot;

        float vo = 0.0f;

        if (mCanMove == true)
        {
            imoved = true;
            newPos = newPos + mBackStep;

            float len0 = (mPos1 - mPos0).getLen();
            float len1 = (newPos - mPos0).getLen();
            vo = 30.0f;
            if (len1 >= len0)
            {
                newPos.set(mPos1);
                movedToEnd(1);
            }
        }

        if (mCanRot == true)
        {
            imoved = true;
            newRot += mBackTurn;
            vo = 30.0f;
            float len0 = Mathf.Abs((float)(mRot1 - mRot0));
            float len1 = Mathf.Abs((float)(newRot - mRot0));
            if (len1 >= len0)
            {
                newRot = mRot1;
                movedToEnd(1);
            }
        }

        if (imoved == true)
        {
            if (mDesc.mSilent == false)
            {
                BladeGame.mBladeGame.setSlideSFX(vo);
            }
            setPos(newPos, newRot);
            mMoved = true;
        }
    }

    /// <summary>
    /// Tests up to 10 touch slots against the outline, skipping cancelled touches and those owned
    /// at this blade's layer or higher, so the touch dragging this blade never counts as a hit on
    /// it.
    /// </summary>
    private void checkFingers()
    {
        if (mExclGroup == null)
        {
            return;
        }

        Finger f = new Finger();

        if (f != null)
        {
            for (int i = 0; i < 10; i++)
            {
                if (Game.mGame.mInput[i].mState != TouchEvent.Cancel)
                {
                    InputData input = Game.mGame.mInput[i];
                    if (input.mOwner == 0 || input.mLayer < (int)mLayer)
                    {
                        VectF pos = new VectF(input.mIPosX, input.mIPosY);
                        VectF prev = new VectF(input.mIPrevPosX, input.mIPrevPosY);
                        // The finger is built from the current and previous touch points with
                        // radius 15.
                        f.set(pos, prev, 15f);

                        ExcludeResult r = new ExcludeResult();
                        if (mExclGroup.exclude(f, r) == true)
                        {
                            // A cutting part ends the game at the reported contact point and
                            // normal; any other part undoes the blade's latest pose, unless it is
                            // an auto blade.
                            if (r.mIsCutter == true)
                            {
                                VectF npos = new VectF(r.mNewCenterF);
                                BladeGame.mBladeGame.gameOver(true, npos, r.mNormalF);
                            }
                            else
                            {
                                if (mDesc.mSilent == false)
                                {
                                    BladeGame.mBladeGame.setSlideSFX(-90f);
                                }

                                if (mDesc.mAuto == false)
                                {
                                    setPos(mPrevPos, mPrevRot);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private void setLayerOffset()
    {
    }

    /// <summary>
    /// Applies mPivot to the outline and the sprites. With mFlip set, x is mirrored about the
    /// sprite center, becoming width minus x; example: width 200 and pivot x 102 give 98.
    /// </summary>
    private void setPivot()
    {
        if (mDesc.mFlip == true)
        {
            mPivot.mX += 2.0f * (mSprite.mWidth * 0.5f - mPivot.mX);
        }

        if (mExclGroup != null)
        {
            mExclGroup.setPivot(mPivot);
        }

        if (mSprite != null)
        {
            //  mSpriteの左上から偏差で設定しているので、mExclGroupとはずれる…
            float px = -(mPivot.mX - mSprite.mWidth * 0.5f);
            float py = mPivot.mY - mSprite.mHeight * 0.5f;
            // The offset is the pivot's distance from the sprite center, with x negated. Example:
            // pivot (98, 942) on a 200 by 1000 sprite gives (2, 442).
            mSprite.setOffset(px, py);
            if (mSpriteShadow != null)
            {
                // Quarter offsets pair with the shadow's four-times scale.
                mSpriteShadow.setOffset(px / 4f, py / 4f);
            }

            if (mDesc.mFlip == true)
            {
                mSprite.flipX();
                if (mSpriteShadow != null)
                {
                    mSpriteShadow.flipX();
                }
            }
        }
    }

    /// <summary>
    /// Wraps an angle into [-PI, PI]. Values already in range return unchanged; larger ones are
    /// first stepped by 2PI until within [-2PI, 2PI], then shifted by a full turn. Example: 3.5
    /// becomes 3.5 - 2PI, about -2.78.
    /// </summary>
    private double anglenorm(double ang)
    {
        const double PI = Mathf.PI;

        if (ang >= -PI && ang <= PI)
        {
            return ang;
        }

        double d = ang;
        while(d < -2.0 * PI)
        {
            d += 2.0 * PI;
        }

        while (d > 2.0 * PI)
        {
            d -= 2.0 * PI;
        }

        if (d < -PI)
        {
            return 2 * PI + d;
        }
        if (d > PI)
        {
            return d - 2 * PI;
        }
        return d;
    }

    /// <summary>
    /// Signed difference A minus B, wrapped into [-PI, PI]. Example: A 3 and B -3 give 6, which
    /// wraps to about -0.28.
    /// </summary>
    private double angleDist(double A, double B)
    {
        return anglenorm(A - B);
    }
}
