// Stand-in of the Unity engine: only the UnityEngine members that the game's scripts call, plus
// the few that the host (example/) uses to feed touches and keys and to read what was drawn and
// played. It renders nothing: it records each draw and each sound so that the host can show them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class Component : Object
	{
		public GameObject gameObject;
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class GameObject : Object
	{
		public GameObject(string aName)
		{
			name = aName;
		}

		public Component AddComponent(Type aType)
		{
			Component component = (Component)Activator.CreateInstance(aType);
			component.gameObject = this;
			return component;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1.0f;

		public void Play()
		{
			StandIn.log("sound " + (clip != null ? clip.name : "(none)"));
		}

		public void Stop()
		{
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
	}

	/// <summary>
	/// Unity's Resources folder: the Resources directory next to the program. A texture is a PNG
	/// whose size is read from its header, a clip a WAV; a missing file gives null, as in Unity.
	/// </summary>
	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string aPath, Type aType)
		{
			if (aType == typeof(AudioClip))
			{
				return File.Exists(Path.Combine(folder, aPath + ".wav")) ? new AudioClip { name = aPath } : null;
			}
			string file = Path.Combine(folder, aPath + ".png");
			if (!File.Exists(file))
			{
				return null;
			}
			byte[] head = new byte[24];
			using (FileStream stream = File.OpenRead(file))
			{
				stream.Read(head, 0, 24);
			}
			// PNG: the IHDR chunk holds width and height big-endian at bytes 16 and 20.
			return new Texture2D
			{
				name = aPath,
				width = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19],
				height = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23],
			};
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Clamp01(float f) { return Math.Max(0.0f, Math.Min(1.0f, f)); }
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float aX, float aY)
		{
			x = aX;
			y = aY;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float aX, float aY, float aZ)
		{
			x = aX;
			y = aY;
			z = aZ;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float aX, float aY, float aWidth, float aHeight)
		{
			x = aX;
			y = aY;
			width = aWidth;
			height = aHeight;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float aR, float aG, float aB, float aA)
		{
			r = aR;
			g = aG;
			b = aB;
			a = aA;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public static class Debug
	{
		public static void Log(object aMessage)
		{
			StandIn.log("log " + aMessage);
		}

		/// <summary>
		/// A scene-view aid in Unity, never seen in the game: the stand-in takes it and draws nothing.
		/// </summary>
		public static void DrawLine(Vector3 aStart, Vector3 aEnd)
		{
		}
	}

	/// <summary>
	/// Keeps its keys in a plain text file, one "key=value" a line, read on every get and written
	/// on every set, so that values last between runs of the program.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, string> read()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (File.Exists(filePath))
			{
				foreach (string line in File.ReadAllLines(filePath))
				{
					int split = line.IndexOf('=');
					if (split > 0)
					{
						values[line.Substring(0, split)] = line.Substring(split + 1);
					}
				}
			}
			return values;
		}

		public static int GetInt(string aKey, int aDefault)
		{
			string value;
			return read().TryGetValue(aKey, out value) ? int.Parse(value) : aDefault;
		}

		public static void SetInt(string aKey, int aValue)
		{
			Dictionary<string, string> values = read();
			values[aKey] = aValue.ToString();
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(filePath, lines);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		WindowsEditor,
		IPhonePlayer,
		Android,
	}

	public static class Application
	{
		/// <summary>Set by the host; the example runs as an Android device.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool quitRequested;

		public static void Quit()
		{
			quitRequested = true;
			StandIn.log("quit");
		}
	}

	public enum KeyCode
	{
		None,
		Escape,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// The touches and keys of the current frame, in Unity's pixels from the bottom-left; the host
	/// sets them before each Update.
	/// </summary>
	public static class Input
	{
		public static List<Touch> touches = new List<Touch>();
		public static List<KeyCode> keysDown = new List<KeyCode>();

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int aIndex)
		{
			return touches[aIndex];
		}

		public static bool GetKeyDown(KeyCode aKey)
		{
			return keysDown.Contains(aKey);
		}
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			StandIn.log("vibrate");
		}
	}

	public enum EventType
	{
		Layout,
		Repaint,
	}

	public class Event
	{
		public EventType type;

		/// <summary>The host calls OnGUI once a frame, for the Repaint event.</summary>
		public static Event current = new Event { type = EventType.Repaint };
	}

	/// <summary>
	/// One recorded draw: the picture, its rectangle before turning, the turn in degrees (clockwise
	/// on screen) around the pivot, and its alpha.
	/// </summary>
	public class Draw
	{
		public string mName;
		public Rect mRect;
		public float mAngle;
		public Vector2 mPivot;
		public float mAlpha;

		/// <summary>
		/// The picture's centre on screen after the turn, its size, turn and alpha.
		/// </summary>
		public override string ToString()
		{
			double turn = mAngle * Math.PI / 180.0;
			float x = mRect.x + mRect.width / 2 - mPivot.x;
			float y = mRect.y + mRect.height / 2 - mPivot.y;
			return string.Format("{0} at {1:0},{2:0} size {3:0}x{4:0} turn {5:0.#} alpha {6:0.##}", mName,
				mPivot.x + x * Math.Cos(turn) - y * Math.Sin(turn), mPivot.y + x * Math.Sin(turn) + y * Math.Cos(turn),
				mRect.width, mRect.height, mAngle, mAlpha);
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		/// <summary>The draws of the frame so far; the host clears it before each OnGUI.</summary>
		public static List<Draw> draws = new List<Draw>();

		public static void DrawTextureWithTexCoords(Rect aPosition, Texture aImage, Rect aTexCoords)
		{
			draws.Add(new Draw
			{
				mName = aImage != null ? aImage.name : "(none)",
				mRect = aPosition,
				mAngle = GUIUtility.angle,
				mPivot = GUIUtility.pivot,
				mAlpha = color.a,
			});
		}
	}

	public static class GUIUtility
	{
		internal static float angle;
		internal static Vector2 pivot;

		/// <summary>
		/// Turns what is drawn next by aAngle degrees, clockwise on screen, around aPivot. The
		/// stand-in keeps one pivot; a turn back to 0 ends it.
		/// </summary>
		public static void RotateAroundPivot(float aAngle, Vector2 aPivot)
		{
			angle += aAngle;
			pivot = aPivot;
		}
	}
}

/// <summary>
/// What the stand-ins were given (sounds, vibrations, log lines, store, game service, Facebook,
/// analytics), in order, for the host to print; the host empties it.
/// </summary>
public static class StandIn
{
	public static List<string> mLog = new List<string>();

	public static void log(string aLine)
	{
		mLog.Add(aLine);
	}
}
