/// <summary>
/// Stores save-game counters and flags; a new instance starts zeroed except mPurchases, and isBit
/// and setBit read and set single flags packed into the four ints of mBits.
/// </summary>
public class SavedData
{
    public int mCheat;
    
    public int mActStage;
    
    public int mPlayedSec;
    
    public int mPurchases;
    
    public int mSkin;
    
    public int mFingerLost;
    
    public int mAllFingerLost;
    
    /// <summary>
    /// aNdx passed to isBit or setBit must select one of these four ints, or the array access
    /// throws.
    /// </summary>
    public int[] mBits = new int[4];
    
    public int mPerfect0;
    
    public int mPerfect1;
    
    public int mPerfect2;

    public SavedData()
    {
        mCheat = 0;
        mActStage = 0;
        mPlayedSec = 0;
        mPurchases = 0x0f;
        mSkin = 0;
        mFingerLost = 0;
        mAllFingerLost = 0;

        for (int i = 0; i < 4; i++)
        {
            mBits[i] = 0;
        }

        mPerfect0 = 0;
        mPerfect1 = 0;
        mPerfect2 = 0;
    }

    public bool isBit(int aNdx)
    {
        int n1 = aNdx / 31;
        int n2 = aNdx % 32;
        return ((mBits[n1] & (1 << n2)) != 0);
    }

    public void setBit(int aNdx)
    {
        int n1 = aNdx / 31;
        int n2 = aNdx % 32;
        mBits[n1] |= (1 << (n2 & 0x1F));
    }
}
