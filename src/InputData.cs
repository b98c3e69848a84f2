/// <summary>
/// Holds one input slot's touch state: current, previous and start positions (Button's execute
/// reads start minus current as drag distance), plus owner, layer, id and an end callback. clear()
/// resets the status fields but leaves positions, mOX, mOY and mLayer untouched.
/// </summary>
public class InputData
{
    public TouchEvent mState;
    
    public float mIPosX;
    
    public float mIPosY;
    
    public float mIPrevPosX;
    
    public float mIPrevPosY;
    
    public float mIStartPosX;
    
    public float mIStartPosY;
    
    public int mOwner;
    
    public float mOX;
    
    public float mOY;
    
    public int mLayer;
    
    public int mId;
    
    public int mPollCnt;
    
    public int mUserFlag;
    
    public InputDataCallback mUserEndCallback;

    public InputData()
    {
        clear();
    }

    public void clear()
    {
        mState = TouchEvent.Cancel;
        mOwner = 0;
        mId = -1;
        mPollCnt = -1;
        mUserFlag = 0;
        mUserEndCallback = null;
    }
}
