/*
 * Loads fixed sound clips from Resources and gives each one its own AudioSource on a single
 * GameObject, indexed by the SFX enum. Each sound has one source, so different sounds can play
 * together, but replaying a sound restarts it.
 */
using UnityEngine;

public class Sfx
{
	private GameObject mGameObject;
	private AudioClip[] mAudioClip;
	private AudioSource[] mAudioSource;

	public	Sfx(GameObject aGameObject)
	{
		mGameObject = aGameObject;
		// Fifteen slots, so every SFX value used must be below 15.
		mAudioClip = new AudioClip[15];
		mAudioClip[(int)SFX.AAAA] 	= (AudioClip) Resources.Load("sfx/aaaa", typeof(AudioClip));
		mAudioClip[(int)SFX.AUUU] 	= (AudioClip) Resources.Load("sfx/auuu", typeof(AudioClip));
		mAudioClip[(int)SFX.Cheer] 	= (AudioClip) Resources.Load("sfx/cheer", typeof(AudioClip));
		mAudioClip[(int)SFX.CheerB] = (AudioClip) Resources.Load("sfx/cheerB", typeof(AudioClip));
		mAudioClip[(int)SFX.Huss] 	= (AudioClip) Resources.Load("sfx/huss1", typeof(AudioClip));
		mAudioClip[(int)SFX.Laf] 	= (AudioClip) Resources.Load("sfx/laf1", typeof(AudioClip));
		mAudioClip[(int)SFX.Squish] = (AudioClip) Resources.Load("sfx/squish", typeof(AudioClip));
		mAudioClip[(int)SFX.Katt] 	= (AudioClip) Resources.Load("sfx/katt1", typeof(AudioClip));
		mAudioClip[(int)SFX.Ready] 	= (AudioClip) Resources.Load("sfx/ready", typeof(AudioClip));
		mAudioClip[(int)SFX.Down] 	= (AudioClip) Resources.Load("sfx/down", typeof(AudioClip));
		mAudioClip[(int)SFX.Move] 	= (AudioClip) Resources.Load("sfx/move", typeof(AudioClip));
		mAudioClip[(int)SFX.Splaf] 	= (AudioClip) Resources.Load("sfx/splaf", typeof(AudioClip));
		mAudioClip[(int)SFX.On] 	= (AudioClip) Resources.Load("sfx/on", typeof(AudioClip));
		mAudioClip[(int)SFX.Sliding]= (AudioClip) Resources.Load("sfx/sliding", typeof(AudioClip));
		mAudioClip[(int)SFX.Title]	= (AudioClip) Resources.Load("sfx/title", typeof(AudioClip));
		mAudioSource = new AudioSource[15];
		for(int index = 0; index < 15; index++)
		{
			mAudioSource[index] = (AudioSource) mGameObject.AddComponent(typeof(AudioSource));
			// Sliding and Title repeat until stopSFX is called; the others play once.
			if (index == (int)SFX.Sliding ||
				index == (int)SFX.Title )
			{
				mAudioSource[index].loop = true;
			}
			mAudioSource[index].clip = mAudioClip[index];
		}
	}

	public void playSFX(SFX aSFX)
	{
		mAudioSource[(int)aSFX].Play();
	}
	/// <summary>
	/// Takes a raw index, so callers cast the SFX value to int.
	/// </summary>
	public void setSFXVolume(int aSFX, float aVolume)
	{
		mAudioSource[aSFX].volume = aVolume;
	}
	public void stopSFX(int aSFX)
	{
		mAudioSource[aSFX].Stop();
	}
}
