// Stand-in for Unity's Input: there is no touch screen, mouse, keyboard or accelerometer here.
// The values are plain (no touches, pointer at the origin); a test or host may set them.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324 }

	public static class Input
	{
		/// <summary>The touches of this frame (the host or a test may fill them).</summary>
		public static readonly List<Touch> Touches = new List<Touch>();

		/// <summary>Keys and mouse buttons that went down or up this frame (the host or a test may fill them).</summary>
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		public static Touch[] touches
		{
			get { return Touches.ToArray(); }
		}

		public static int touchCount
		{
			get { return Touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return Touches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return KeysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return KeysDown.Contains(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return KeysUp.Contains(KeyCode.Mouse0 + button);
		}
	}
}
