using UnityEngine;

/// <summary>
/// The start class: Unity creates it on a GameObject, calls Start once, then Update and OnGUI
/// every frame. It keeps the saved data, the touch slots and the sounds, and runs BladeGame.
/// Game coordinates: x right, y down, origin top-left, 640 wide.
/// </summary>
public class Game : MonoBehaviour
{
	public const float DT = 1.0f / 60.0f;
	public const int TOUCHMAX = 10;

	public static Game mGame;
	public static SavedData mSavedData;
	public static float mScreenX;
	public static float mScreenY;

	public InputData[] mInput;
	public GameMode mGameMode;
	public GameModePhase mGameModePhase;

	private static System.Random mRandom = new System.Random();
	private Sfx mSfx;
	private float mPlayedTime;

	public void Start()
	{
		mGame = this;
		mSavedData = load();
		mScreenX = 640.0f;
		mScreenY = 640.0f * Screen.height / Screen.width;
		mInput = new InputData[TOUCHMAX];
		for (int i = 0; i < TOUCHMAX; i++)
		{
			mInput[i] = new InputData();
		}
		mSfx = new Sfx(gameObject);
		new BladeGame();
		BladeGame.mBladeGame.onStart();
	}

	public void Update()
	{
		readTouches();
		BladeGame.mBladeGame.execute();
	}

	public void OnGUI()
	{
		if (Event.current.type == EventType.Repaint)
		{
			BladeGame.mBladeGame.render();
		}
	}

	/// <summary>
	/// A finger that begins takes a free slot; one that moves or stays updates its slot; one that
	/// ends tells the slot's callback, then frees the slot. A finger whose slot was freed by
	/// freeAllInput is ignored until it lifts. Unity's pixels (from the bottom-left) become game
	/// coordinates.
	/// </summary>
	private void readTouches()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			float x = touch.position.x * mScreenX / Screen.width;
			float y = (Screen.height - touch.position.y) * mScreenX / Screen.width;
			InputData slot = findSlot(touch.fingerId);
			if (touch.phase == TouchPhase.Began)
			{
				if (slot == null)
				{
					slot = findSlot(-1);
				}
				if (slot != null)
				{
					slot.clear();
					slot.mId = touch.fingerId;
					slot.mState = TouchEvent.Began;
					slot.mIPosX = slot.mIPrevPosX = slot.mIStartPosX = slot.mOX = x;
					slot.mIPosY = slot.mIPrevPosY = slot.mIStartPosY = slot.mOY = y;
				}
			}
			else if (slot != null)
			{
				slot.mIPrevPosX = slot.mIPosX;
				slot.mIPrevPosY = slot.mIPosY;
				slot.mIPosX = x;
				slot.mIPosY = y;
				slot.mState = touch.phase == TouchPhase.Moved ? TouchEvent.Moved : TouchEvent.Stationary;
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					if (slot.mUserEndCallback != null)
					{
						slot.mUserEndCallback.inputDone(slot);
					}
					slot.clear();
				}
			}
		}
	}

	private InputData findSlot(int aId)
	{
		foreach (InputData slot in mInput)
		{
			if (slot.mId == aId)
			{
				return slot;
			}
		}
		return null;
	}

	public bool isTouch()
	{
		float x, y;
		return isTouched(out x, out y);
	}

	public bool isTouched(out float aX, out float aY)
	{
		int ndx;
		return isTouched(out aX, out aY, out ndx);
	}

	/// <summary>
	/// The first slot that holds a touch: its position and index; false and index -1 when none.
	/// </summary>
	public bool isTouched(out float aX, out float aY, out int aNdx)
	{
		for (aNdx = 0; aNdx < TOUCHMAX; aNdx++)
		{
			if (mInput[aNdx].mState != TouchEvent.Cancel)
			{
				aX = mInput[aNdx].mIPosX;
				aY = mInput[aNdx].mIPosY;
				return true;
			}
		}
		aNdx = -1;
		aX = aY = 0.0f;
		return false;
	}

	public void freeAllInput()
	{
		foreach (InputData slot in mInput)
		{
			slot.clear();
		}
	}

	public void playSFX(SFX aSFX)
	{
		mSfx.playSFX(aSFX);
	}

	public void stopSFX(SFX aSFX)
	{
		mSfx.stopSFX((int)aSFX);
	}

	public void setSFXVolume(SFX aSFX, float aVolume)
	{
		mSfx.setSFXVolume((int)aSFX, aVolume);
	}

	public static float fRnd()
	{
		return (float)mRandom.NextDouble();
	}

	public static int rnd()
	{
		return mRandom.Next();
	}

	public static void freeMemory()
	{
		System.GC.Collect();
	}

	/// <summary>
	/// A new run: the fingers lost so far go into the all-time count, and the play time and the
	/// perfect-run counts start again.
	/// </summary>
	public void resetGameStat(bool aNewRun)
	{
		if (aNewRun)
		{
			mSavedData.mAllFingerLost += mSavedData.mFingerLost;
			mSavedData.mFingerLost = 0;
			mSavedData.mPlayedSec = 0;
			mSavedData.mPerfect0 = 0;
			mSavedData.mPerfect1 = 0;
			mSavedData.mPerfect2 = 0;
		}
	}

	public void initPlayedSec()
	{
		mPlayedTime = 0.0f;
	}

	/// <summary>
	/// Adds one frame of play; each whole second goes into mPlayedSec.
	/// </summary>
	public void countPlayedSec()
	{
		mPlayedTime += DT;
		if (mPlayedTime >= 1.0f)
		{
			mPlayedTime -= 1.0f;
			mSavedData.mPlayedSec++;
		}
	}

	/// <summary>
	/// One PlayerPrefs int per SavedData field; a missing key keeps the SavedData default.
	/// </summary>
	private static SavedData load()
	{
		SavedData data = new SavedData();
		data.mCheat = PlayerPrefs.GetInt("mCheat", data.mCheat);
		data.mActStage = PlayerPrefs.GetInt("mActStage", data.mActStage);
		data.mPlayedSec = PlayerPrefs.GetInt("mPlayedSec", data.mPlayedSec);
		data.mPurchases = PlayerPrefs.GetInt("mPurchases", data.mPurchases);
		data.mSkin = PlayerPrefs.GetInt("mSkin", data.mSkin);
		data.mFingerLost = PlayerPrefs.GetInt("mFingerLost", data.mFingerLost);
		data.mAllFingerLost = PlayerPrefs.GetInt("mAllFingerLost", data.mAllFingerLost);
		for (int i = 0; i < data.mBits.Length; i++)
		{
			data.mBits[i] = PlayerPrefs.GetInt("mBits" + i, data.mBits[i]);
		}
		data.mPerfect0 = PlayerPrefs.GetInt("mPerfect0", data.mPerfect0);
		data.mPerfect1 = PlayerPrefs.GetInt("mPerfect1", data.mPerfect1);
		data.mPerfect2 = PlayerPrefs.GetInt("mPerfect2", data.mPerfect2);
		return data;
	}

	public void save()
	{
		BladeGame.mBladeGame.prepareSave();
		PlayerPrefs.SetInt("mCheat", mSavedData.mCheat);
		PlayerPrefs.SetInt("mActStage", mSavedData.mActStage);
		PlayerPrefs.SetInt("mPlayedSec", mSavedData.mPlayedSec);
		PlayerPrefs.SetInt("mPurchases", mSavedData.mPurchases);
		PlayerPrefs.SetInt("mSkin", mSavedData.mSkin);
		PlayerPrefs.SetInt("mFingerLost", mSavedData.mFingerLost);
		PlayerPrefs.SetInt("mAllFingerLost", mSavedData.mAllFingerLost);
		for (int i = 0; i < mSavedData.mBits.Length; i++)
		{
			PlayerPrefs.SetInt("mBits" + i, mSavedData.mBits[i]);
		}
		PlayerPrefs.SetInt("mPerfect0", mSavedData.mPerfect0);
		PlayerPrefs.SetInt("mPerfect1", mSavedData.mPerfect1);
		PlayerPrefs.SetInt("mPerfect2", mSavedData.mPerfect2);
	}

	/// <summary>Hands the event to the analytics service.</summary>
	public void FlurryLog(string aName)
	{
		Analytics.logEvent(aName);
	}

	/// <summary>Posts the player's progress, the stage reached, to Facebook.</summary>
	public void startFacebook()
	{
		Facebook.post("I reached stage " + (mSavedData.mActStage + 1) + " of " + BladeGame.mStages.Length + ".");
	}

	/// <summary>Runs right after a skin is chosen in the main menu: the choice is saved.</summary>
	public void SetGutter()
	{
		save();
	}
}
