using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does the Unity player's part and the phone's: creates the GameObject with Game, calls Start
/// once, then Update and OnGUI every frame, and turns fingers given in game coordinates (from the
/// top-left, 640 wide) into Unity touches (pixels from the bottom-left).
/// </summary>
public class Host
{
	public Game mGame;
	public int mFrame;

	private Dictionary<int, Touch> mFingers = new Dictionary<int, Touch>();

	public Host()
	{
		Application.platform = RuntimePlatform.Android;
		GameObject gameObject = new GameObject("Game");
		mGame = (Game)gameObject.AddComponent(typeof(Game));
		mGame.Start();
	}

	public void frames(int aCount)
	{
		for (int i = 0; i < aCount; i++)
		{
			Input.touches = new List<Touch>(mFingers.Values);
			mGame.Update();
			GUI.draws.Clear();
			mGame.OnGUI();
			Input.keysDown.Clear();
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Ended)
				{
					mFingers.Remove(touch.fingerId);
				}
				else
				{
					finger(touch.fingerId, touch.position, TouchPhase.Stationary);
				}
			}
			mFrame++;
		}
	}

	private void finger(int aId, Vector2 aPosition, TouchPhase aPhase)
	{
		mFingers[aId] = new Touch { fingerId = aId, position = aPosition, phase = aPhase };
	}

	private static Vector2 pixels(float aX, float aY)
	{
		float scale = Screen.width / Game.mScreenX;
		return new Vector2(aX * scale, Screen.height - aY * scale);
	}

	public void down(int aId, float aX, float aY)
	{
		finger(aId, pixels(aX, aY), TouchPhase.Began);
		frames(1);
	}

	/// <summary>
	/// Glides the finger to (aX, aY) over aFrames frames.
	/// </summary>
	public void move(int aId, float aX, float aY, int aFrames = 1)
	{
		Vector2 from = mFingers[aId].position;
		Vector2 to = pixels(aX, aY);
		for (int i = 1; i <= aFrames; i++)
		{
			float t = (float)i / aFrames;
			finger(aId, new Vector2(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t), TouchPhase.Moved);
			frames(1);
		}
	}

	public void up(int aId)
	{
		finger(aId, mFingers[aId].position, TouchPhase.Ended);
		frames(1);
	}

	public void tap(float aX, float aY)
	{
		down(99, aX, aY);
		up(99);
	}

	public void key(KeyCode aKey)
	{
		Input.keysDown.Add(aKey);
		frames(1);
	}
}
