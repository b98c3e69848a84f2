/*
 * Runs the blade puzzle game as a set of modes: a main menu with level-select and shop screens,
 * stage play, and a pause or result menu. Each mode has its own update and draw path, chosen by
 * the mMainMenuOn, mMenuOn, mGameOver and mShowBlades flags. The constructor stores the instance
 * in the static mBladeGame, and onStart loads sprites and opens the main menu; after that,
 * execute() and render() run every frame. StageCreator builds each stage from a name in mStages
 * into Blade objects held in mBladeRoot, and the Base layer system runs and draws them. gameOver()
 * ends a stage, records the result in Game.mSavedData, moves the stage index through the
 * purchase-gated packs and starts the fade that leads to a menu.
 */
using System.Collections.Generic;
using UnityEngine;


public class BladeGame
{
	/// <summary>
	/// Static handle set by the constructor; loadStage also calls through it.
	/// </summary>
	public static BladeGame mBladeGame;
	/// <summary>
	/// Stage names indexed by stage number, 60 entries (0 to 59). loadStage passes mStages[aStage]
	/// to StageCreator.createStage, and doLevelselect clamps requested numbers to this length.
	/// </summary>
	public static readonly string[] mStages = new string[]
	{
		"Dumb",
		"Tutorial Move",
		"One Guillotine",		//	2
		"One Knife",			//	3
		"Two Guillotines one Blade",	//	4
		"Two Scissors",			//	5
		"Scissor Two Buttons",	//	6
		"Linked",				//	7
		"Four Blades",			//	8
		"Scissor Clockwork",	//	9
		"Six Ball",				//	10
		"Linked Two",			//	11
		"Four Blades Fun",		//	12
		"Radial",				//	13
		"Two Swords",			//	14
		"Do Not",				//	15
		"Four Blades Cross",	//	16
		"Butterflies",			//	17
		"PendulumB",			//	18
		"Blende B",				//	19
		"Four Blades Clockwork",//	20
		"Four Blades Rot",		//	21
		"Two Blades Combo",		//	22
		"Linked Three",			//	23
		"Nine B",				//	24
		"Two Scissors Clockwork",//	25
		"Five Blades",			//	26
		"Six Blades Clockwork",	//	27
		"Harmonika",			//	28
		"Two Scissors Fun",		//	29
		"Cross 4",				//	30
		"Snake",				//	31
		"Five To One",			//	32
		"Marocco",				//	33
		"Comb",					//	34
		"Clock",				//	35
		"Diagonal",				//	36
		"X Four",				//	37
		"Six Fun",				//	38
		"Five Blades one Guillotine",//39
		"Grid B",				//	40
		"Overlap",				//	41
		"Pendulum",				//	42
		"Blende",				//	43
		"Grid",					//	44
		"Six Blades One Pin",	//	45
		"Big Cissors",			//	46
		"What",					//	47
		"doNotLock",			//	48
		"slowMotion",			//	49
		"linkedTwo",			//	50
		"pivot",				//	51
		"triRot",				//	52
		"nine",					//	53
		"sixPin",				//	54
		"waves",				//	55
		"multiRot",				//	56
		"staticBlades",			//	57
		"Fan",					//	58
		"wiper",
	};
	/// <summary>
	/// Filled from StageCreator.getStagecount() in the constructor.
	/// </summary>
	public static int mStageMax = 0;
	public static uint CHEATMASK = 0xffff;
	/// <summary>
	/// Request read by doLevelselect: -1 means none, values below 1000 are stage numbers, and 1000
	/// and up are shop requests.
	/// </summary>
	public static int mRequestedStage = -1;

	/// <summary>
	/// Stage counts of the three packs: stages 0-11 are always open, 12-35 need purchase bit 1 and
	/// 36-59 need purchase bit 2, as isNextLevel, getNextLevel and getPrevLevel apply them.
	/// </summary>
	private int mPack0 = 12;
	private int mPack1 = 24;
	private int mPack2 = 24;

	/// <summary>
	/// True while the main menu, level select or shop owns execute and render; mMainMenuType picks
	/// which of them (0 main, 1 level select, 2 shop).
	/// </summary>
	private bool mMainMenuOn;
	/// <summary>
	/// Delay timer between a button press and its action: 0 means idle, and any positive value
	/// counts up until it passes 0.2.
	/// </summary>
	private float mMainMenuCnt;
	private int mMainMenuType;
	/// <summary>
	/// Sign-in state seen on the last frame; doMainMenu compares it each frame and swaps the
	/// sign-in, achievement and leaderboard buttons when it changes.
	/// </summary>
	private bool mGameConnection;

	/// <summary>
	/// Resets play state and stage data only; render draws sprites that onStart creates later.
	/// </summary>
	public BladeGame()
	{
		mBladeGame = this;

		mTable = null;
		mBlood = null;
		mBloodFrom = null;
		mFade = null;
		mGameOver = false;
		mGameOverCnt = 0.0f;
		mRenderBlood = false;
		// Default blood origin at screen centre, kept when gameOver receives a null position.
		mGameOverPos = new VectF(Game.mScreenX * 0.5f, Game.mScreenY * 0.5f);
		mGameOverDir = new VectF(0.0f, 1.0f);
		mAct_Stage = 0;
		mFadeAlpha = 0.0f;
		mFadeOn = 0;
		mShowBlades = false;
		mShowBladesCnt = 0.0f;
		// Passed to Base.renderLayers as the draw limit; startShowBlades lowers it to Layer0, and
		// execute raises it layer by layer until it is back at RenderLayerMax.
		mShowBladesLayer = ((int)RenderLayer.RenderLayerMax);
		mPulse = 0.0f;
		mWasLoadStage = 0;

		// StageCreator must be initialised before its stage count is read.
		StageCreator.init();
		mStageMax = StageCreator.getStagecount();

		mMenuBackground = null;
		mMenuOn = false;
		mMainMenuOn = false;
	}

	/// <summary>
	/// Loads the shared sprites, starts the slide sound at zero volume, restores the saved stage
	/// and the vibration setting, and opens the main menu.
	/// </summary>
	public void onStart()
	{

		mTable = new Sprite();
		mTable.loadSprite("table", 1);
		mTable.setOffsetTopLeft();
		mFade = new Sprite();
		mFade.loadSprite("fade", 0);
		// Stretches the fade sprite over the screen; a 1920 by 1080 screen gives scales of 1920/32
		// = 60 and 1080/32 = 33.75.
		mFade.setScale(Game.mScreenX / 32.0f, Game.mScreenY / 32.0f);
		mFade.setOffsetTopLeft();
		mNumbers = new Sprite();
		mNumbers.loadSprite("numbers", 0);
		// Ten frames side by side, one per digit 0-9, chosen by writeNumber.
		mNumbers.setAnimHorizontalTiled(10);
		mNumbers.setOffsetBottomLeft();
		mNumbersC = new Sprite();
		mNumbersC.loadSprite("clock-digit", 0);
		// Fourteen frames: writeNumber uses 0-9, and writeTime draws frame 11 between its two
		// number groups.
		mNumbersC.setAnimHorizontalTiled(14);
		mNumbersC.setOffsetBottomLeft();
		mFingerTip = new Sprite();
		mFingerTip.loadSprite("fingerprint", 0);
		mFingerTip.setOffsetCenter();
		mController = new Sprite();
		mController.loadSprite("controller", 0);
		mController.setOffsetCenter();

		// Both volumes start equal, so execute pushes a volume to the sound only after setSlideSFX
		// or doSlideSFX changes mSlideVolume.
		mPrevSlideVolume = mSlideVolume = 0.0f;
		Game.mGame.playSFX(SFX.Sliding);
		Game.mGame.setSFXVolume(SFX.Sliding, mSlideVolume);

		mAct_Stage = Game.mSavedData.mActStage;

		mMFDummy = new Sprite();
		mMFDummy.loadSprite("fadeB", 0);

		// Defaults to 1 (on) when no value is stored.
		mVibration = PlayerPrefs.GetInt("vibration", 1);

		startMainMenu();
	}

	/// <summary>
	/// Says whether a later stage can be reached from mAct_Stage under the purchase bits. With only
	/// bit 2 bought, stage 11 gives true because pack three follows, and stage 59 gives false.
	/// </summary>
	bool isNextLevel()
	{
		if (mAct_Stage < mPack0 - 1) return true;
		if ((Game.mSavedData.mPurchases & 1) != 0)
		{
			if (mAct_Stage < mPack0 + mPack1 - 1) return true;
		}

		if ((Game.mSavedData.mPurchases & 2) != 0)
		{
			if (mAct_Stage < mPack0 + mPack1 + mPack2 - 1) return true;
		}
	
		return false;
	}
	/// <summary>
	/// Moves mAct_Stage on by the same rules. With bit 2 set and bit 1 clear, stage 11 jumps
	/// straight to 36 and skips 12-35. When no rule applies, the stage stays as it is, so gameOver
	/// checks isNextLevel first.
	/// </summary>
	void getNextLevel()
	{
		if (mAct_Stage < mPack0 - 1)
		{
			mAct_Stage++;
		}
		else if ((Game.mSavedData.mPurchases & 1) != 0 && mAct_Stage < mPack0 + mPack1 - 1)
		{
			mAct_Stage++;
		}
		else if ((Game.mSavedData.mPurchases & 2) != 0)
		{
			if (mAct_Stage == mPack0 - 1)
			{
				mAct_Stage=mPack0 + mPack1;
			} else	if (mAct_Stage < mPack0 + mPack1 + mPack2 - 1)
			{
				mAct_Stage++;
			}
		
		}
	}
	/// <summary>
	/// Reverses the 11-to-36 jump: at stage 36 without purchase bit 1 it returns 11, otherwise
	/// mAct_Stage - 1. Callers guard against stage 0.
	/// </summary>
	int getPrevLevel()
	{
		if (mAct_Stage == mPack0 + mPack1 && (Game.mSavedData.mPurchases & 1) == 0) return mPack0-1;
	
		return mAct_Stage - 1;
	}

	/// <summary>
	/// Per-frame update, in this order: the score notice timer, the main menu, the fade, the pause
	/// menu, the back key, the game-over wait and the blade reveal. Touch input and blade execution
	/// come last. Each earlier mode returns early, so it blocks play for that frame.
	/// </summary>
	public void execute()
	{
		//	フェード
		if (mScoreCnt > 0)
		{
			// Counts up while the score notice shows; renderScoreSent sets it back to 0 after 3.5
			// seconds.
			mScoreCnt += Game.DT;
		}
		if (mMainMenuOn == true)
		{
			doMainMenu();
			return;
		}
		if (mFadeOn == 1)// フェードイン
		{
			if (mFadeAlpha < 1.0f)
			{
				// At 0.7 per second, a full fade takes about 1.43 seconds.
				mFadeAlpha += Game.DT * 0.7f;
				if (mFadeAlpha > 1.0f) mFadeAlpha = 1.0f;
				mFade.setAlphaFade(mFadeAlpha);
			}
		}
		else
			if (mFadeOn == 2)//フェードアウト
		{
			if (mFadeAlpha > 0.0f)
			{
				mFadeAlpha -= Game.DT * 0.7f;
				if (mFadeAlpha < 0.0f)
				{
					mFadeAlpha = 0.0f;
					// Ending the fade-out sets mFadeOn to 0, which the blade reveal and the
					// game-over fade both wait for.
					mFadeOn = 0;
				}
				mFade.setAlphaFade(mFadeAlpha);
			}
		}
		if (mMenuOn == true)
		{
			doMenu();
			return;
		}

		// The Android back key opens the pause menu during play, but not after a game over.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && mGameOver == false)
		{
			startMenu();
			doSlideSFX();
			return;
		}

		// After a win, gameOver has already called fadeOn; after a loss with blood, the fade
		// starts at 2.5 seconds. In both cases the menu opens once mFadeAlpha reaches 1.
		if (mGameOver == true)
		{
			mGameOverCnt += Game.DT;
			if (mRenderBlood == true)
			{
				if (mGameOverCnt > 2.5 && mFadeOn == 0)
				{
					fadeOn();
				}
				if (mFadeAlpha >= 1.0f)
				{
					startMenu();
				}
			}
			else
			{
				if (mFadeAlpha >= 1.0f)
				{
					startMenu();
				}
			}
			doSlideSFX();
			return;
		}

		// The reveal waits for the fade-out to end. It then steps to the next active render layer
		// with a sound, first after 0.5 s and then every 0.45 s, skipping inactive layers.
		// Reaching RenderLayerMax ends the reveal and lets play begin.
		if (mShowBlades)
		{
			if (mFadeOn <= 0)
			{
				mShowBladesCnt -= Game.DT;
				if (mShowBladesCnt <= 0)
				{
					mShowBladesCnt = 0.45f;
					Game.mGame.playSFX(SFX.Huss);
					mShowBladesLayer++;
					while (mShowBladesLayer < ((int)RenderLayer.RenderLayerMax) && !Base.isActiveLayer((RenderLayer)mShowBladesLayer)) mShowBladesLayer++;
					if (mShowBladesLayer >= ((int)RenderLayer.RenderLayerMax))
					{
						mShowBladesLayer = ((int)RenderLayer.RenderLayerMax);
						mShowBlades = false;
					}
				}
			}
			doSlideSFX();
			return;
		}

		//	PlayerTime
		Game.mGame.countPlayedSec();

		////	ブレードに対するインプット
		if (Game.mGame.isTouch() == true)
		{
			// Touches go to blades from the topmost active layer down to layer 1, since the loop
			// stops at i > 0. Each blade on a layer gets every touch slot whose state is not
			// Cancel.
			int i;
			for (i = ((int)RenderLayer.RenderLayerMax) - 1; i > 0; i--)
			{
				RenderLayer renderLayer = (RenderLayer)i;
				if (Base.isActiveLayer(renderLayer) == false) continue;
				foreach (Blade aBlade in mBladeRoot)
				{
					if (aBlade.getLayer() != renderLayer) continue;
					int j;
					for (j = 0; j < Game.TOUCHMAX; j++)
					{
						if (Game.mGame.mInput[j].mState != TouchEvent.Cancel)
						{
							aBlade.handleInput(Game.mGame.mInput[j]);
						}
					}
				}
			}
		}

		//	ブレードの処理
		Base.executeLayers();

		// The volume is sent to the sound system only when it changed since the last frame.
		if (mPrevSlideVolume != mSlideVolume)
		{
			mPrevSlideVolume = mSlideVolume;
			Game.mGame.setSFXVolume(SFX.Sliding, mSlideVolume);
		}

		//	SE
		doSlideSFX();
	}
	/// <summary>
	/// Fades the notice in over 0.5 s, holds it until 3 s, fades it out until 3.5 s, then drops the
	/// sprite. At mScoreCnt 3.2 the alpha is (3.5 - 3.2) * 2 = 0.6.
	/// </summary>
	private void renderScoreSent()
	{
		if (mScoreCnt > 0)
		{
			if (mScoreCnt < 0.5f)
			{
				mScoreSent.setAlphaFade(mScoreCnt * 2.0f);
			}
			else if (mScoreCnt < 3.0f)
			{
				mScoreSent.setAlphaFade(1.0f);
			}
			else if (mScoreCnt < 3.5f)
			{
				mScoreSent.setAlphaFade((3.5f - mScoreCnt) * 2.0f);
			}
			else
			{
				mScoreCnt = 0.0f;
				mScoreSent = null;
			}
			if (mScoreSent != null)
			{
				VectF pos = new VectF(Game.mScreenX*0.5f, 120.0f);
				mScoreSent.render(pos);
			}
		}
	}
	/// <summary>
	/// Draws only the active mode. The main and pause menus return early; play draws the table, the
	/// blades up to the reveal limit, the blood, the fade and the notice, from back to front.
	/// </summary>
	public void render()
	{
		if (mMainMenuOn == true)
		{
			renderMainMenu();
			renderScoreSent();
			return;
		}

		if (mMenuOn == true)
		{
			renderMenu();
			renderScoreSent();
			return;
		}

		VectF pos = new VectF( 0, 0);
		mTable.render(pos);
		mMFDummy.render(new VectF(-100,0));

		Base.renderLayers((RenderLayer)mShowBladesLayer);

		//	GameOverの場合
		if (mRenderBlood == true)
		{
			mBlood.render(pos);
			// Each frame mPulse becomes 1.2 * mPulse + 0.5, so the splash scale 0.25 + 0.03 *
			// mPulse hits its 1.0 cap once mPulse reaches 25. Starting from 0, as loadStage sets
			// it, that takes 14 frames.
			mPulse += 0.5f + 0.2f * mPulse;
			float sc = 0.25f + 0.03f * mPulse;
			if (sc > 1.0f) sc = 1.0f;
			mBloodFrom.setScale(sc, sc);
			mBloodFrom.render(mGameOverPos);
		}

		if (mFadeOn != 0)
		{
			pos.@set(0, 0);
			mFade.render(pos);
		}
		renderScoreSent();
	}

	/// <summary>
	/// Copies mAct_Stage into the save data so that a later save records it.
	/// </summary>
	public void prepareSave()
	{
		Game.mSavedData.mActStage = mAct_Stage;
	}

	/// <summary>
	/// Shows the score notice only when signed in; the small start value 0.001 makes mScoreCnt
	/// positive, so execute starts counting it.
	/// </summary>
	private void ScoreSent()
	{
		if (BladeGameCenter.IsSignedIn())
		{
			if (mScoreSent == null)
			{
				mScoreSent = new Sprite();
				mScoreSent.loadSprite("score_sent", 0);
			}
			mScoreCnt = 0.001f;
		}
	}

	/// <summary>
	/// Ends the stage: aBlood true is a loss, false a win. A loss plays sounds, may vibrate, counts
	/// the lost finger and bumps achievements. A win marks the stage cleared, sends pack-end
	/// scores, and moves mAct_Stage on or back to 0 when nothing follows. The game is saved at the
	/// end in both cases.
	/// </summary>
	public void gameOver(bool aBlood, VectF aPos, VectF aDir)
	{
		Game.mGame.freeAllInput();

		mSlideVolume = 0.0f;
		mGameOver = true;
		mRenderBlood = aBlood;
		// A null aPos keeps the previous origin. Acos of the direction's x component gives the
		// splash rotation in radians.
		if (aPos != null)
		{
			mGameOverPos.@set(aPos);
			mGameOverDir.@set(aDir);
			mBloodFrom.setRotation(Mathf.Acos(mGameOverDir.mX));
		}
		// A large negative step clamps the slide volume to 0 at once.
		setSlideSFX(-9999);

		if (aBlood == true)
		{
			Game.mGame.FlurryLog("Level Lost");
			Game.mSavedData.mFingerLost++;
			// For a nonnegative rnd value this is 0 or 1, which picks which voice clip follows the
			// squish.
			int i = ((Game.rnd() >> 4) % 2) ;	//	フェイバリット音を作る
			Game.mGame.playSFX(SFX.Squish);
			if (i == 0 )
			{
				Game.mGame.playSFX(SFX.AAAA);
			}
			else
				if (i == 1)
			{
				Game.mGame.playSFX(SFX.AUUU);
			}
			else
			{
				Game.mGame.playSFX(SFX.Laf);
			}
			if (mVibration != 0)Handheld.Vibrate();
			// Achievement 4 is bumped on every loss, 5 as well once the total passes 100, and 6 as
			// well past 1000. A total of 150 bumps 4 and 5.
			int sum = Game.mSavedData.mAllFingerLost + Game.mSavedData.mFingerLost;
			if (sum <= 100)
			{
				BladeGameCenter.IncrementAchievement(4);
			}
			else if (sum <= 1000)
			{
				BladeGameCenter.IncrementAchievement(4);
				BladeGameCenter.IncrementAchievement(5);
			}
			else
			{
				BladeGameCenter.IncrementAchievement(4);
				BladeGameCenter.IncrementAchievement(5);
				BladeGameCenter.IncrementAchievement(6);
			}
		}
		else
		{
			Game.mGame.FlurryLog("Level Win");
			// Achievement 0 counts first clears only; the saved bit for the stage stops replays
			// from counting twice.
			if (Game.mSavedData.isBit(mAct_Stage) == false)
			{
				Game.mSavedData.setBit(mAct_Stage);
				BladeGameCenter.IncrementAchievement(0);
			}

			Game.mGame.playSFX(SFX.CheerB);
			// With no further stage, the next menu opens the shop, and the stage index wraps to 0.
			if (isNextLevel() == false)
			{
				mToShop = true;
				if (Game.mSavedData.mCheat == 0)
				{
					Game.mGame.FlurryLog("Game Finished");
					// Stages 11, 35 and 59 end the three packs. Outside cheat mode, ending one
					// sends the played seconds to score board 0, 1 or 2, and may bump achievement
					// 1, 2 or 3 when no finger was lost.
					if (mAct_Stage == 11)
					{
						BladeGameCenter.SendScore(0, Game.mSavedData.mPlayedSec);
						ScoreSent();
						if (Game.mSavedData.mFingerLost == 0 && Game.mSavedData.mPerfect0 < 12)
						{
							BladeGameCenter.IncrementAchievement(1);
						}
					}
					else if (mAct_Stage == 35)
					{
						BladeGameCenter.SendScore(1, Game.mSavedData.mPlayedSec);
						ScoreSent();
						if (Game.mSavedData.mFingerLost == 0 && Game.mSavedData.mPerfect1 < 24)
						{
							BladeGameCenter.IncrementAchievement(2);
						}
					}
					else if (mAct_Stage == 59 && (Game.mSavedData.mPurchases & 1) != 0)
					{
						Debug.Log("#####final score sent:");
						BladeGameCenter.SendScore(2, Game.mSavedData.mPlayedSec);
						ScoreSent();
						if (Game.mSavedData.mFingerLost == 0 && Game.mSavedData.mPerfect2 < 24)
						{
							BladeGameCenter.IncrementAchievement(3);
						}
					}
					Game.mGame.resetGameStat(true);
					fadeOn();
				}
				else
				{
					Game.mGame.resetGameStat(true);
					fadeOn();
				}
				mAct_Stage = 0;
			}
			else
			{
				// More stages follow here. Stages 11 and 35 still send their scores. With no
				// finger lost, achievement 1, 2 or 3 is bumped when that pack's mPerfect counter
				// is at most the stage's index within the pack; stage 14, for example, compares
				// mPerfect1 to 2.
				if (Game.mSavedData.mCheat == 0)
				{
					if (mAct_Stage == 11)
					{
						BladeGameCenter.SendScore(0, Game.mSavedData.mPlayedSec);
						ScoreSent();
					}
					else if (mAct_Stage == 35)
					{
						BladeGameCenter.SendScore(1, Game.mSavedData.mPlayedSec);
						ScoreSent();
					}
					if (Game.mSavedData.mFingerLost == 0)
					{
						if (mAct_Stage <= 11)
						{
							if (Game.mSavedData.mPerfect0 <= mAct_Stage)
							{
								BladeGameCenter.IncrementAchievement(1);
							}
						}
						else if (mAct_Stage <= 35)
						{
							if (Game.mSavedData.mPerfect1 <= mAct_Stage - 12)
							{
								BladeGameCenter.IncrementAchievement(2);
							}
						}
						else if ((Game.mSavedData.mPurchases & 1) != 0)
						{
							if (Game.mSavedData.mPerfect2 <= mAct_Stage - 12 - 24)
							{
								BladeGameCenter.IncrementAchievement(3);
							}
						}
					}
				}
				// mAct_Stage moves on now, so the menu shown after the fade already holds the next
				// stage.
				getNextLevel();
				fadeOn();
			}
		}
		Game.mGame.save();
	}

	/// <summary>
	/// True when every blade is Locked, and also for an empty list.
	/// </summary>
	private bool isAllBladeDone()
	{
		foreach (Blade aBlade in mBladeRoot)
		{
			if (aBlade.mState != BladeState.Locked)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Checks that no blade covers the finger area around aPos0. It tests the centre and the four
	/// corners of a square whose half-side is 5/8 of aRadius, plus the four edges with a margin of
	/// aRadius/8 through checkCircleClear. An aRadius of 80 puts the corners 50 units out on each
	/// axis with a margin of 10. Returns false at the first hit and true for an empty list.
	/// </summary>
	public bool isAllBladeGone(VectF aPos0, VectF aPos1, float aRadius)
	{
		foreach (Blade aBlade in mBladeRoot)
		{
			// 中心点チェック
			if (aBlade.isIn(aPos0) == true) return false;

			// 中心点から左上右上をそれぞれ結ぶ線分が干渉するかチェック
			float margin = aRadius / 8.0f; // 余裕を持たせるため、少し太くする
			float diff = aRadius * 5.0f / 8.0f; // 中心点と左上右上をそれぞれ結んだ線上の指の移動可能な位置
			VectF posLU = new VectF(aPos0);
			posLU.mX -= diff;
			posLU.mY -= diff;
			if (aBlade.isIn(posLU) == true) return false;
			VectF posRU = new VectF(aPos0);
			posRU.mX += diff;
			posRU.mY -= diff;
			if (aBlade.isIn(posRU) == true) return false;
			if (aBlade.checkCircleClear(posLU, posRU, margin) == false) return false;

			// 右上右下をそれぞれ結ぶ線分が干渉するかチェック
			VectF posRD = new VectF(aPos0);
			posRD.mX += diff;
			posRD.mY += diff;
			if (aBlade.isIn(posRD) == true) return false;
			if (aBlade.checkCircleClear(posRU, posRD, margin) == false) return false;

			// 右下左下をそれぞれ結ぶ線分が干渉するかチェック
			VectF posLD = new VectF(aPos0);
			posLD.mX -= diff;
			posLD.mY += diff;
			if (aBlade.isIn(posLD) == true) return false;
			if (aBlade.checkCircleClear(posRD, posLD, margin) == false) return false;

			// 左下左上をそれぞれ結ぶ線分が干渉するかチェック
			if (aBlade.checkCircleClear(posLD, posLU, margin) == false) return false;
		}
		return true;
	}

	/// <summary>
	/// Walks backwards, so removing entries does not shift the indices still to visit. Each blade
	/// is killed in Base before it leaves the list.
	/// </summary>
	public void removeAllBlade()
	{
		for (int i = mBladeRoot.Count - 1; i >= 0; i--)
		{
			Base.kill(mBladeRoot[i]);
			mBladeRoot.Remove(mBladeRoot[i]);
		}
	}

	/// <summary>
	/// Linear search by control id; returns the first match or null.
	/// </summary>
	public Blade getBlade(ushort aId)
	{
		foreach (Blade aBlade in mBladeRoot)
		{
			if (aBlade.mControlData.mId == aId)
			{
				return aBlade;
			}
		}
		return null;
	}

	/// <summary>
	/// Blades of the current stage, added by createBlade and emptied by removeAllBlade.
	/// </summary>
	List<Blade> mBladeRoot = new List<Blade>();
	/// <summary>
	/// Buttons of the main menu, which level select and shop also reuse for their back button.
	/// </summary>
	List<Button> mRootMainMenu = new List<Button>();
	/// <summary>
	/// Buttons of the pause or result menu.
	/// </summary>
	List<Button> mRootMenu = new List<Button>();

	Sprite mBloodFrom;
	Sprite mTable;


	Sprite mBlood;
	/// <summary>
	/// Scratch buffer for writeNumber's digits, least significant first.
	/// </summary>
	int[] mNum = new int[20];
	Sprite mNumbers;
	Sprite mNumbersC;

	Sprite mFingerTip;
	Sprite mFade;
	Sprite mController;
	Scroller mScroller;

	float mFadeAlpha;
	/// <summary>
	/// Fade state: 0 none, 1 fading to dark (fadeOn), 2 fading from dark (fadeOff).
	/// </summary>
	int mFadeOn;

	bool mShowBlades;
	float mShowBladesCnt;
	int mShowBladesLayer;

	int mWasLoadStage;

	float mPulse;

	bool mGameOver;
	float mGameOverCnt;
	bool mRenderBlood;
	VectF mGameOverPos;
	VectF mGameOverDir;
	/// <summary>
	/// Index into mStages of the stage being played or about to be played; saved through
	/// Game.mSavedData.mActStage.
	/// </summary>
	int mAct_Stage;

	/// <summary>
	/// Slide sound volume from 0 to 1; setSlideSFX raises it and doSlideSFX lowers it each frame.
	/// </summary>
	float mSlideVolume;
	float mPrevSlideVolume;



	bool mMenuOn;
	Sprite mMenuBackground;
	float mMenuCnt;
	/// <summary>
	/// Button id chosen in a menu, acted on once the 0.2 s delay has passed.
	/// </summary>
	int mMenuAction;

	/// <summary>
	/// 1 when vibration is on; stored in PlayerPrefs.
	/// </summary>
	int mVibration;

	/// <summary>
	/// Adds 2% of aVal and clamps to 0..1, so aVal 10 raises the volume by 0.2 and -9999 sets it to
	/// 0.
	/// </summary>
	public void setSlideSFX(float aVal)
	{
		mSlideVolume += aVal * 0.02f;
		if (mSlideVolume < 0) mSlideVolume = 0;
		if (mSlideVolume > 1) mSlideVolume = 1;
	}

	/// <summary>
	/// Every blade runs on ExecuteLayer.Layer0 and draws on the layer from aDesc. It joins
	/// mBladeRoot before buildIt and setup, so getBlade already finds it while it is being built.
	/// </summary>
	public void createBlade(int aUnicId, BladeType aType, BladeDesc aDesc)
	{
		Blade aBlade = new Blade((ushort)aUnicId, ExecuteLayer.Layer0, (RenderLayer)aDesc.mLayer);
		if (aBlade != null)
		{
			mBladeRoot.Add(aBlade);
			aBlade.buildIt(aType, aDesc);
			aBlade.setup(aDesc);
		}
	}

	/// <summary>
	/// Returns to the title mode: clears the stage, sets the stage to 0 and marks a game over, so
	/// execute skips blade play.
	/// </summary>
	private void reset()
	{
		mAct_Stage = 0;
		cleanupStage();

		mGameOver = true;
		mGameOverCnt = 3;
		fadeOff();

		setSlideSFX(-9999);
		Game.mGame.resetGameStat(true);
		Game.mGame.mGameMode = GameMode.TittleScreen;
		Game.mGame.mGameModePhase = GameModePhase.Init;
	}

	/// <summary>
	/// Clears the static button counters, the blades, the Base layers and the route manager; every
	/// stage load in this class comes after a call to it.
	/// </summary>
	private void cleanupStage()
	{
		FinalButton.mButtons = 0;
		FinalButton.mActiveButtons = 0;
		removeAllBlade();
		Base.cleanup();
		RouteManager.mRouteManager = null;
	}

	/// <summary>
	/// The route manager is created before StageCreator builds the stage, and the init event is
	/// sent and processed only once all blades exist. The blood sprites are rebuilt only when the
	/// skin differs from the last load.
	/// </summary>
	private void loadStage(int aStage)
	{
		Game.freeMemory();

		mPulse = 0.0f;
		mWasLoadStage++;
		mBladeGame.setSlideSFX(-9999);

		if (mPrevSkin != Game.mSavedData.mSkin)
		{
			mPrevSkin = Game.mSavedData.mSkin;
			mBlood = new Sprite();
			// Skin bit 1 selects the other blood sprite set.
			if ((Game.mSavedData.mSkin & 1) != 0)
			{
				mBlood.loadSprite("blood_dragon", 0);
			}
			else
			{
				mBlood.loadSprite("blood", 0);
			}
			mBlood.setOffsetTopLeft();
			mBloodFrom = new Sprite();
			if ((Game.mSavedData.mSkin & 1) != 0)
			{
				mBloodFrom.loadSprite("bloodFrom_dragon", 0);
			}
			else
			{
				mBloodFrom.loadSprite("bloodFrom", 0);
			}
			mBloodFrom.setOffset(-18.0f, 36.0f);
		}
		Game.mGame.freeAllInput();
		mRenderBlood = false;
		fadeOff();
		startShowBlades();
		new RouteManager();

		// ステージ生成
		StageCreator.createStage(mStages[aStage]);

		string name = "Start Level: " + aStage + ' ' + mStages[aStage];
		Game.mGame.FlurryLog(name);
		sendInitEvent();
		RouteManager.mRouteManager.processInitEvents();
		Game.mGame.initPlayedSec();
	}

	/// <summary>
	/// Splits aNum into decimal digits and pads with zeros to 2 digits for the clock font or 3 for
	/// the plain font. It draws the most significant digit first and moves right 73 or 75 pixels
	/// per digit. In the plain font, 7 draws 0, 0, 7, starting 1.5 digit widths left of aPos and
	/// half a height lower.
	/// </summary>
	private void writeNumber(VectF aPos, int aNum, bool aClock)
	{
		VectF p = new VectF(aPos);

		int len = 0;
		if (aClock == false)
		{
			p.mX -= 1.5f * mNumbers.mWidth;
			p.mY += 0.5f * mNumbers.mHeight;
		}
		do
		{
			mNum[len++] = aNum % 10;
			aNum /= 10;
		} while (aNum > 0);

		if (aClock == true)
		{
			while (len < 2)
			{
				mNum[len++] = 0;
			}
			while ((--len) >= 0)
			{
				mNumbersC.setFrame(mNum[len]);
				mNumbersC.render(p);
				p.mX += 73;
			}
		}
		else
		{
			while (len < 3)
			{
				mNum[len++] = 0;
			}
			while ((--len) >= 0)
			{
				mNumbers.setFrame(mNum[len]);
				mNumbers.render(p);
				p.mX += 75;
			}
		}
	}

	/// <summary>
	/// Starts a fade to dark from alpha 0.
	/// </summary>
	private void fadeOn()
	{
		mFadeAlpha = 0.0f;
		mFadeOn = 1;
	}

	/// <summary>
	/// Starts a fade from full dark back to clear.
	/// </summary>
	private void fadeOff()
	{
		mFadeAlpha = 1.0f;
		mFadeOn = 2;
	}

	private void fadeDisable()
	{
		mFadeOn = 0;
	}

	/// <summary>
	/// Starts the layer-by-layer reveal with the draw limit at Layer0.
	/// </summary>
	private void startShowBlades()
	{
		mShowBlades = true;
		mShowBladesCnt = 0.5f;
		mShowBladesLayer = ((int)RenderLayer.Layer0);
	}

	/// <summary>
	/// Lowers the volume by 0.05 plus 20% of itself each frame, so 0.5 drops to 0.35.
	/// </summary>
	private void doSlideSFX()
	{
		if (mSlideVolume > 0)
		{
			mSlideVolume -= 0.05f + mSlideVolume * 0.2f;
		}
	}
	/// <summary>
	/// Draws aNum / 60 on the left and aNum % 60 on the right, capped at 99 and 59. The right group
	/// sits at aPos, frame 11 is 68 pixels to its left, and the left group is 204 pixels to its
	/// left. 125 draws 02 and 05.
	/// </summary>
	private void writeTime(VectF aPos, int aNum)
	{
		VectF p = new VectF( aPos);

		int digit;
		int hour;
		digit = aNum % 60;
		hour = aNum / 60;
		if (hour > 99) { hour = 99; digit = 59; }
		writeNumber(p, digit, true);
		p.mX -= 68;
		mNumbersC.setFrame(11);
		mNumbersC.render(p);
		p.mX -= 136;
		writeNumber(p, hour, true);
	}

	/// <summary>
	/// Opens the pause or result menu. If mToShop is set and a pack is still unbought, the main
	/// menu and shop open instead, with mShopEntry 0 when bit 1 is missing or 1 when only bit 2 is
	/// missing.
	/// </summary>
	private void startMenu()
	{
		if (mToShop)
		{
			mToShop = false;
			if ((Game.mSavedData.mPurchases & 1) == 0)
			{
				mShopEntry = 0;
			}
			else if ((Game.mSavedData.mPurchases & 2) == 0)
			{
				mShopEntry = 1;
			}
			else
			{
				mShopEntry = -1;
			}
			// With both packs bought, mShopEntry is -1 and the normal menu opens.
			if (mShopEntry >= 0)
			{
				startMainMenu();
				startShop();
				return;
			}
		}
		mMenuOn = true;
		Game.freeMemory();
		Game.mGame.playSFX(SFX.Title);

		mMenuBackground = new Sprite();
		mMenuBackground.loadSprite("gamemenu", 1);
		mMenuBackground.setOffsetCenter();
		Button button;
		VectF pos = new VectF();
		int startY = (int)(Game.mScreenY * 0.5f);
		int stepY = (int)(Game.mScreenY * 0.16f);
		// The Continue button (id 2) appears only without blood, that is after a win or a pause,
		// and it pushes the Replay (1) and Main (3) buttons down one step.
		if (mRenderBlood == false)
		{
			button = Button.AddNew(mRootMenu, "conti-up", "conti-dn", null, 2);
			pos.@set(Game.mScreenX * 0.5f, startY);
			if (button != null)
			{
				button.setPositions(pos, pos);
			}
			startY += stepY;
		}
		button = Button.AddNew(mRootMenu, "replay-up", "replay-dn", null, 1);
		pos.@set(Game.mScreenX * 0.5f-18, startY);
		if (button != null)
		{
			button.setPositions(pos, pos);
		}
		startY += stepY;
		button = Button.AddNew(mRootMenu, "main-up", "main-dn", null, 3);
		pos.@set(Game.mScreenX * 0.5f, startY);
		if (button != null)
		{
			button.setPositions(pos, pos);
		}

		mMenuCnt = 0.0f;
		mMenuAction = 0;
		Game.mGame.save();
	}

	/// <summary>
	/// A press is stored, and mMenuCnt starts at a small positive value; the action runs once 0.2 s
	/// have passed. The back key goes to the main menu without loading a stage.
	/// </summary>
	private void doMenu()
	{
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			stopMenu(false);
			startMainMenu();
			return;
		}
		if (mMenuCnt > 0)
		{
			mMenuCnt += Game.DT;
			if (mMenuCnt > 0.2)
			{
				if (mMenuAction == 1) //リプレイ
				{
					Game.mGame.FlurryLog("Replay");
					if (mRenderBlood == false && mGameOver)
					{
						// After a win, mAct_Stage already points to the next stage, so replay
						// steps back. After a loss or a pause, the stage is reloaded as it is.
						if (mAct_Stage>0)mAct_Stage=getPrevLevel();
					}
					stopMenu(true);
				}
				else if (mMenuAction == 2) //続行
				{
					Game.mGame.FlurryLog("Next Level");
					// mAct_Stage is used as it is: after a win it already holds the next stage,
					// and after a pause the current stage is reloaded.
					stopMenu(true);
				}
				else if (mMenuAction == 3) //メニューに戻る
				{
					stopMenu(false);
					startMainMenu();
				}
			}
		}
		else
		{
			Button.executeAll(mRootMenu);
			int aId = Button.getPressedId(mRootMenu);
			if (aId > 0)
			{
				Button.clearAllPressed(mRootMenu);
				Game.mGame.freeAllInput();
				Game.mGame.playSFX(SFX.Huss);
				mMenuCnt = 0.0001f;
				mMenuAction = aId;
			}
		}
	}

	/// <summary>
	/// Draws the background, the 1-based level number, the played time and the menu buttons.
	/// </summary>
	private void renderMenu()
	{
		VectF p = new VectF(Game.mScreenX*0.5f,Game.mScreenY*0.5f);
		mMenuBackground.render(p);
		p.@set(Game.mScreenX - 565, Game.mScreenY * 0.5f + 40 - 17 + 5);
		if (mAct_Stage < 0)
		{
			p.mY += 17;
		}
		// In cheat mode the fingertip sprite is drawn at the level number's position.
		if (Game.mSavedData.mCheat != 0)
		{
			p = new VectF(Game.mScreenX * 0.5f, Game.mScreenY * 0.14f);
			mFingerTip.render(p);
		}
		
		p.@set( Game.mScreenX*0.5f,Game.mScreenY*0.14f);
		int level = mAct_Stage;
		// After a win, shows the stage just cleared, not the next one, matching the replay rule.
		// The number is 1-based.
		if (mRenderBlood == false && mGameOver && level > 0)
		{
			level = getPrevLevel();
		}
		writeNumber(p, level + 1, false);
		p.mX=Game.mScreenX * 0.54f;
		p.mY += Game.mScreenY*0.246f;
		writeTime( p, Game.mSavedData.mPlayedSec);

		Button.renderAll(mRootMenu);
	}


	/// <summary>
	/// Closes the menu and always clears the stage. With aLoad true it reloads mAct_Stage and
	/// clears the game-over state; otherwise the caller opens another screen.
	/// </summary>
	private void stopMenu(bool aLoad)
	{
		mMenuBackground = null;
		mMenuOn = false;
		Button.deleteAll(mRootMenu);
		cleanupStage();
		if (aLoad)
		{
			loadStage(mAct_Stage);
			mGameOverCnt = 0.0f;
			mGameOver = false;
		}
		Game.mGame.stopSFX(SFX.Title);
	}

	/// <summary>
	/// Builds the buttons whose ids doMainMenu acts on: 1 new game, 2 continue (only when the saved
	/// stage is past 0), 3 level select, 4 shop, 5 social, 6 achievements, 7 leaderboard, 8 and 88
	/// sign-in, 9 vibration, 10 and 11 skins.
	/// </summary>
	public void startMainMenu()
	{
		mMainMenuOn = true;
		mMainMenuCnt = 0;
		mMenuAction = 0;
		mMainMenuType = 0;
		// Retries in-app purchase setup each time the menu opens while it is not ready.
		if (!BladeInAppPurchase.mIsOk)
		{
			BladeInAppPurchase.Retry();
		}

		Game.freeMemory();
		Game.mGame.playSFX(SFX.Title);
		Game.mGame.FlurryLog("Main Menu");
		mMenuBackground = new Sprite();
		mMenuBackground.loadSprite("mainmenu", 1);
		mMenuBackground.setOffsetCenter();
		Button button;
		VectF pos = new VectF();
		int startY = (int)(Game.mScreenY * 0.14f);
		int stepY = (int)(Game.mScreenY * 0.16f);
		button = Button.AddNew(mRootMainMenu, "newgame-up", "newgame-dn", null, 1);
		pos.@set(Game.mScreenX * 0.5f, startY);
		if (button != null)
		{
			button.setPositions(pos, pos);
		}
		if (mAct_Stage > 0)
		{
			startY += stepY;
			button = Button.AddNew(mRootMainMenu, "conti-up", "conti-dn", null, 2);
			pos.@set(Game.mScreenX * 0.5f, startY);
			if (button != null)
			{
				button.setPositions(pos, pos);
			}
		}
		startY += stepY;
		button = Button.AddNew(mRootMainMenu, "level-up", "level-dn", null, 3);
		pos.@set(Game.mScreenX * 0.5f, startY);
		if (button != null)
		{
			button.setPositions(pos, pos);
		}
		startY += stepY;
		button = Button.AddNew(mRootMainMenu, "score-up", "score-dn", null, 4);
		pos.@set(Game.mScreenX * 0.5f, startY);
		if (button != null)
		{
			button.setPositions(pos, pos);
		}
		startY += stepY;
		float x = 85;
		float y = 74;
		button = Button.AddNew(mRootMainMenu, "f2", null, null, 5);
		pos.@set(Game.mScreenX * 0.5f, Game.mScreenY - 170);
		if (button != null)
		{
			button.setPositions(pos, pos);
		}
		button = Button.AddNew(mRootMainMenu, "vibe_off", "vibe", null, 9);
		pos.@set(Game.mScreenX - x, Game.mScreenY - y);
		if (button != null)
		{
			button.setToggleButton(true);
			Button.setToggle(mRootMainMenu, 9, mVibration != 0);

			button.setPositions(pos, pos);
		}
		// The sign-in state at build time decides which of buttons 6, 7, 8 and 88 start disabled;
		// doMainMenu keeps them in step afterwards.
		mGameConnection = BladeGameCenter.IsSignedIn();
		button = Button.AddNew(mRootMainMenu, "Achi", "Achi-dn", "Achi_hide", 6);
		pos.@set(Game.mScreenX - x * 2, Game.mScreenY - y);
		if (button != null)
		{
			if (!BladeGameCenter.IsSignedIn()) button.setButtonOnOff(false);
			button.setPositions(pos, pos);
			button.setCompound();
		}
		button = Button.AddNew(mRootMainMenu, "score", "Achi-dn", "score_hide", 7);
		pos.@set(Game.mScreenX - x * 3, Game.mScreenY - y);
		if (button != null)
		{
			if (!BladeGameCenter.IsSignedIn()) button.setButtonOnOff(false);
			button.setPositions(pos, pos);
			button.setCompound();
		}
		button = Button.AddNew(mRootMainMenu, "gplus", "gplus_dn", "gplus_hide", 8);
		pos.@set(Game.mScreenX - x, Game.mScreenY - y - 78);
		if (button != null)
		{
			if (BladeGameCenter.IsSignedIn()) button.setButtonOnOff(false);
			button.setPositions(pos, pos);
		}
		button = Button.AddNew(mRootMainMenu, "g2", null, null, 88);
		pos.@set(Game.mScreenX*0.5f+170, Game.mScreenY-112);
		if (button != null)
		{
			if (BladeGameCenter.IsSignedIn()) button.setButtonOnOff(false);
			button.setPositions(pos, pos);
		}
		x = 88;
		button = Button.AddNew(mRootMainMenu, "dragon_off", "dragon_on", "dragon_none", 10);
		pos.@set(x, Game.mScreenY - x);
		if (button != null)
		{
			button.setPositions(pos, pos);
			// A skin button is enabled only when its purchase bit (4 or 8) is set; its toggle
			// shows whether that skin bit is on.
			if ((Game.mSavedData.mPurchases & 4) != 0)
			{
				if ((Game.mSavedData.mSkin & 1) != 0)
				{
					button.setToggleButton(true);
				}
				else
				{
					button.setToggleButton(false);
				}
			}
			else
			{
				button.setButtonOnOff(false);
			}
		}
		button = Button.AddNew(mRootMainMenu, "gold_off", "gold_on", "gold_none", 11);
		pos.@set(x + x*1.3f, Game.mScreenY - x);
		if (button != null)
		{
			button.setPositions(pos, pos);
			if ((Game.mSavedData.mPurchases & 8) != 0)
			{
				if ((Game.mSavedData.mSkin & 2) != 0)
				{
					button.setToggleButton(true);
				}
				else
				{
					button.setToggleButton(false);
				}
			}
			else
			{
				button.setButtonOnOff(false);
			}
		}
	}

	/// <summary>
	/// Hands off to level select or shop by mMainMenuType. Otherwise the back key quits, sign-in
	/// changes flip the buttons, and presses run after the same 0.2 s delay as the pause menu.
	/// </summary>
	private void doMainMenu()
	{
		if (mMainMenuType == 1)
		{
			doLevelselect();
			return;
		}
		if (mMainMenuType == 2)
		{
			doShop();
			return;
		}

		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();

		}

		if (mGameConnection)
		{
			if (!BladeGameCenter.IsSignedIn())
			{
				mGameConnection = false;
				Button.setButtonOnOff(mRootMainMenu, 6, false);
				Button.setButtonOnOff(mRootMainMenu, 7, false);
				Button.setButtonOnOff(mRootMainMenu, 8, true);
				Button.setButtonOnOff(mRootMainMenu, 88, true);
			}
		}
		else
		{
			if (BladeGameCenter.IsSignedIn())
			{
				mGameConnection = true;
				Button.setButtonOnOff(mRootMainMenu, 6, true);
				Button.setButtonOnOff(mRootMainMenu, 7, true);
				Button.setButtonOnOff(mRootMainMenu, 8, false);
				Button.setButtonOnOff(mRootMainMenu, 88, false);
			}
		}

		if (mMainMenuCnt > 0)
		{
			mMainMenuCnt += Game.DT;
			if (mMainMenuCnt > 0.2f)
			{
				// New game clears cheat mode and stats and loads stage 0.
				if (mMenuAction == 1) //New game
				{
					Game.mGame.FlurryLog("New Game");
					Game.mSavedData.mCheat = 0;
					mAct_Stage = 0;
					Game.mGame.resetGameStat(true);
					stopMainMenu();
				}
				else if (mMenuAction == 2) //Continue
				{
					Game.mGame.FlurryLog("Continue");
					stopMainMenu();
				}
				else if (mMenuAction == 3) //Level Select
				{
					Game.mGame.FlurryLog("Level Select");
					startLevelselect();
				}
				else if (mMenuAction == 4) //Shop
				{
					Game.mGame.FlurryLog("Shop");
					startShop();
				}
				else if (mMenuAction == 5) //Social
				{
					Game.mGame.FlurryLog("FaceBook");
					Game.mGame.startFacebook();
					// Actions that open an outside view set the timer back to 0, so the main menu
					// stays and takes new presses.
					mMainMenuCnt = 0;
				}
				else if (mMenuAction == 6) //Achievement
				{
					Game.mGame.FlurryLog("Achievement");
					BladeGameCenter.ShowAchievements();
					mMainMenuCnt = 0;
				}
				else if (mMenuAction == 7) //Leaderboard
				{
					Game.mGame.FlurryLog("Leaderboard");
					BladeGameCenter.ShowLeaderBoard();
					mMainMenuCnt = 0;
				}
				else if (mMenuAction == 8 || mMenuAction == 88) //Gplus
				{
					BladeGameCenter.InitGameServices();
					Game.mGame.FlurryLog("Gplus");
					mMainMenuCnt = 0;
				}
				else if (mMenuAction == 9) // vibrate
				{
					if (mVibration != 0)
					{
						mVibration = 0;
					}
					else
					{
						mVibration = 1;
						Handheld.Vibrate();
					}
					PlayerPrefs.SetInt("vibration", mVibration);
					Button.setToggle(mRootMainMenu, 9, mVibration != 0);
					Game.mGame.FlurryLog("Vibration" + mVibration);
					mMainMenuCnt = 0;
				}
				else if (mMenuAction == 10)	// skin setting 10
				{
					// Skin values exclude each other: choosing skin 1 sets mSkin to 1 and
					// untoggles button 11, and a second press sets it back to 0.
					if ((Game.mSavedData.mSkin & 1) == 0)
					{
						Game.mSavedData.mSkin = 1;
						Button.setToggle(mRootMainMenu, 11, false);
					}
					else
					{
						Game.mSavedData.mSkin = 0;
					}
					Game.mGame.SetGutter();
					mMainMenuCnt = 0;
				}
				else if (mMenuAction == 11)	// skin setting 11
				{
					if ((Game.mSavedData.mSkin & 2) == 0)
					{
						Game.mSavedData.mSkin = 2;
						Button.setToggle(mRootMainMenu, 10, false);
					}
					else
					{
						Game.mSavedData.mSkin = 0;
					}
					Game.mGame.SetGutter();
					mMainMenuCnt = 0;
				}
			}
		}
		else
		{
			//各スキンの設定を有効化
			float x = 0;
			float y = 0;
			int i;
			// Before the normal button pass, a touch within 50 units of an unbought skin's button
			// counts as a shop request: action 4 with mShopEntry 2 for button 10 or 3 for button
			// 11.
			if (Game.mGame.isTouched(out x, out y))
			{
				for (i = 0; i < 2; i++)
				{
					bool enable = false;
					if (i ==0 )
					{
						if ((Game.mSavedData.mPurchases & 4) == 0)
						{
							enable = true;
						}
					}
					else
					if (i ==1)
					{
						if ((Game.mSavedData.mPurchases & 8) == 0)
						{
							enable = true;
						}
					}
					if (enable)
					{
						// タップ位置が非表示Buttonと重なるかチェック
						float bX =0;
						float bY = 0;
						Button.getButtonPos(mRootMainMenu, 10 + i, out bX, out bY);
						VectF touchInPos = new VectF(x - bX, y - bY);
						if (touchInPos.getLen() < 50.0f)
						{
							Game.mGame.freeAllInput();
							Game.mGame.playSFX(SFX.Huss);
							mMenuAction = 4;
							mMainMenuCnt = 0.0001f;
							mShopEntry = i+2;

							// Returning skips the button pass for this frame.
							return;
						}
					}
				}
			}
			Button.executeAll(mRootMainMenu);
			int aId = Button.getPressedId(mRootMainMenu);
			if (aId > 0)
			{
				Button.clearAllPressed(mRootMainMenu);
				Game.mGame.freeAllInput();
				Game.mGame.playSFX(SFX.Huss);
				mMainMenuCnt = 0.0001f;
				mMenuAction = aId;
			}
		}
	}

	private void renderMainMenu()
	{
		if (mMainMenuType == 1)
		{
			renderLevelselect();
			return;
		}
		if (mMainMenuType == 2)
		{
			renderShop();
			return;
		}
		VectF p = new VectF( Game.mScreenX * 0.5f, Game.mScreenY * 0.5f);
		mMenuBackground.render(p);

		p.mX = Game.mScreenX - 175 - 37.5f;
		p.mY = Game.mScreenY - 74 - 78;
		mController.render(p);

		Button.renderAll(mRootMainMenu);
	}

	/// <summary>
	/// Leaves the menu for play: clears leftovers, clamps a negative stage to 0, loads it and
	/// clears the game-over state.
	/// </summary>
	private void stopMainMenu()
	{
		mMenuBackground = null;
		mMainMenuOn = false;
		Button.deleteAll(mRootMainMenu);
		cleanupStage();
		if (mAct_Stage < 0)
		{
			mAct_Stage = 0;
		}
		loadStage(mAct_Stage);
		mGameOverCnt = 0.0f;
		mGameOver = false;
		Game.mGame.stopSFX(SFX.Title);
	}

	/// <summary>
	/// Replaces the menu buttons with one back button (id 1) and builds a scroller of five
	/// LevelSelect pages. Page 0 is always open; pages 1-2 are flagged while bit 1 is missing and
	/// pages 3-4 while bit 2 is missing, so counter ends at 5.
	/// </summary>
	private void startLevelselect()
	{
		Button.deleteAll(mRootMainMenu);

		Game.freeMemory();

		mMainMenuCnt = 0;
		mMenuAction = 0;
		mMainMenuType = 1;
		// Cleared so that doLevelselect waits for a new request.
		mRequestedStage = -1;

		Button button;
		VectF pos = new VectF();

		button = Button.AddNew(mRootMainMenu, "buttonMenu", null, null, 1);
		pos.@set(Game.mScreenX - 32, 32);
		if (button != null)
		{
			button.setPositions(pos, pos);
		}

		List<ScrollElement> ele = new List<ScrollElement>();

		int counter = 1;
		LevelSelect select = new LevelSelect();
		ele.Add(select);
		select.setup( 0, 0, false);
		bool flag = (Game.mSavedData.mPurchases & 1) == 0;
		for (int i = 0; i < 2; i++)
		{
			select = new LevelSelect();
			ele.Add(select);
			select.setup(1 + i, 0, flag);
			counter++;
		}

		flag = (Game.mSavedData.mPurchases & 2) == 0;
		for (int i = 0; i < 2; i++)
		{
			select = new LevelSelect();
			ele.Add(select);
			select.setup(3 + i, 0, flag);
			counter++;
		}

		VectF positionElements = new VectF(554, 904);
		mScroller = new Scroller(0, Game.mScreenX, 34, counter,
			positionElements,
			(Game.mScreenY - 904) / 2.0f, ele);
	}

	/// <summary>
	/// A request below 1000 is clamped into mStages and loaded. Stage 0 clears cheat mode and any
	/// other stage sets it, which gameOver checks before sending scores. A value of 1000 or more
	/// opens the shop at (value - 1001) / 2, so 1005 gives page 2.
	/// </summary>
	private void doLevelselect()
	{
		if (mRequestedStage >= 0)
		{
			stopLevelselect();
			if (mRequestedStage < 1000)
			{
				mAct_Stage = mRequestedStage;
				if (mAct_Stage < 0) mAct_Stage = 0;
				else if (mAct_Stage >= mStages.Length) mAct_Stage = mStages.Length - 1;
				if (mAct_Stage == 0)
				{
					Game.mSavedData.mCheat = 0;
				}
				else
				{
					Game.mSavedData.mCheat = 1;
				}
				stopMainMenu();
			}
			else
			{
				mRequestedStage -= 1001;
				mShopEntry = mRequestedStage / 2;
				startShop();
			}
		}
		else
		{
			Button.executeAll(mRootMainMenu);
			int aId = Button.getPressedId(mRootMainMenu);
			if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
			{
				// The back key acts like the back button, and the timer value 1 is already past
				// the delay, so it runs this frame.
				mMainMenuCnt = 1;
				mMenuAction = 1;
			}

			if (mMainMenuCnt > 0)
			{
				mMainMenuCnt += Game.DT;
				if (mMainMenuCnt > 0.2f)
				{
					if (mMenuAction == 1)
					{
						stopLevelselect();
						startMainMenu();
					}
					// While a press is past its delay, the scroller is not updated.
					return;
				}
			}
			if (aId > 0)
			{
				Button.clearAllPressed(mRootMainMenu);
				Game.mGame.freeAllInput();
				Game.mGame.playSFX(SFX.Huss);
				mMainMenuCnt = 0.0001f;
				mMenuAction = aId;
			}
			mScroller.execute();
		}
	}

	private void renderLevelselect()
	{
		VectF p = new VectF(Game.mScreenX * 0.5f, Game.mScreenY * 0.5f);
		mMenuBackground.render(p);
		mScroller.render();

		Button.renderAll(mRootMainMenu);
	}

	private void stopLevelselect()
	{
		Button.deleteAll(mRootMainMenu);
		mScroller = null;
	}

	/// <summary>
	/// Builds a four-page shop scroller. An mShopEntry above 0 goes to setBase and is then cleared;
	/// 0 or -1 leaves the scroller where it starts.
	/// </summary>
	private void startShop()
	{
		Button.deleteAll(mRootMainMenu);

		Game.freeMemory();

		mMainMenuCnt = 0;
		mMenuAction = 0;
		mMainMenuType = 2;
		mRequestedStage = -1;

		Button button;
		VectF pos = new VectF();

		button = Button.AddNew(mRootMainMenu, "buttonMenu", null, null, 1);
		pos.@set(Game.mScreenX - 32, 32);
		if (button != null)
		{
			button.setPositions(pos, pos);
		}

		List<ScrollElement> ele = new List<ScrollElement>();

		int counter = 4; //ショップの数はバイナリの数と一緒
		for (int i = 0; i < counter; i++)
		{
			LevelSelect select = new LevelSelect();
			ele.Add(select);
			select.setup(i, 1, false);
		}

		VectF positionElements = new VectF(600, 800);
		mScroller = new Scroller(0, Game.mScreenX, 30, counter,
			positionElements,
			(Game.mScreenY - 800) / 2.0f, ele);
		if (mShopEntry > 0)
		{
			mScroller.setBase(mShopEntry);
			mShopEntry = -1;
		}
	}

	private void doShop()
	{
		Button.executeAll(mRootMainMenu);
		int aId = Button.getPressedId(mRootMainMenu);
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			mMainMenuCnt = 1;
			mMenuAction = 1;
		}

		if (mMainMenuCnt > 0)
		{
			mMainMenuCnt += Game.DT;
			if (mMainMenuCnt > 0.2f)
			{
				if (mMenuAction == 1)
				{
					stopShop();
					startMainMenu();
				}
				return;
			}
		}
		if (aId > 0)
		{
			Button.clearAllPressed(mRootMainMenu);
			Game.mGame.freeAllInput();
			Game.mGame.playSFX(SFX.Huss);
			mMainMenuCnt = 0.0001f;
			mMenuAction = aId;
		}
		mScroller.execute();
	}

	private void renderShop()
	{
		VectF p = new VectF(Game.mScreenX * 0.5f, Game.mScreenY * 0.5f);
		mMenuBackground.render(p);
		mScroller.render();

		Button.renderAll(mRootMainMenu);
	}

	private void stopShop()
	{
		Button.deleteAll(mRootMainMenu);
		mScroller = null;
	}

	/// <summary>
	/// Sends event 1 with value 0 to control id 1 through the route manager; loadStage calls it
	/// after building the stage and before processing init events.
	/// </summary>
	private void sendInitEvent()
	{
		ControlData aControlData = new ControlData();
		aControlData.mId = 1;
		aControlData.mEvent = 1;
		aControlData.mValue = 0;
		if (RouteManager.mRouteManager != null)
		{
			RouteManager.mRouteManager.processEvent(aControlData);
		}
	}

	/// <summary>
	/// -1 matches none of the skin values set here (0, 1, 2), so the first loadStage always builds
	/// the blood sprites.
	/// </summary>
	private int mPrevSkin = -1;
	/// <summary>
	/// Shop page to open: 0 or 1 from startMenu, 2 or 3 from the skin shortcut, or a page derived
	/// in doLevelselect; -1 means none.
	/// </summary>
	private int mShopEntry = -1;

	private Sprite mMFDummy;
	/// <summary>
	/// Set when a win leaves no next stage; startMenu reads it and clears it.
	/// </summary>
	private bool mToShop;
	private Sprite mScoreSent;
	/// <summary>
	/// 0 while no score notice is showing.
	/// </summary>
	private float mScoreCnt;
}
