// Stands in for Unity's Input (touches, keys, mouse buttons, acceleration), which the host sets before a frame.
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

	/// <summary>
	/// Declares only some of Unity's key codes, each at Unity's own value; function keys, modifier
	/// keys and Unity's other keys are absent here.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0], s_NextTouches = new Touch[0];
		static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_NextKeys = new HashSet<KeyCode>();
		static HashSet<int> s_Buttons = new HashSet<int>(), s_NextButtons = new HashSet<int>();
		static Vector3 s_Acceleration;

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return s_Buttons.Contains(button); }
		public static Vector3 acceleration { get { return s_Acceleration; } }

		// For the host: what the next frame sees (touches, key and button presses last that frame only).
		public static void SetTouches(params Touch[] touches) { s_NextTouches = touches ?? new Touch[0]; }
		public static void PressKey(KeyCode key) { s_NextKeys.Add(key); }
		public static void SetMouseButtonDown(int button) { s_NextButtons.Add(button); }
		public static void SetAcceleration(Vector3 acceleration) { s_Acceleration = acceleration; }

		internal static void BeginFrame()
		{
			s_Touches = s_NextTouches;
			s_Keys = s_NextKeys;
			s_Buttons = s_NextButtons;
			s_NextTouches = new Touch[0];
			s_NextKeys = new HashSet<KeyCode>();
			s_NextButtons = new HashSet<int>();
		}

		internal static void EndFrame()
		{
			s_Touches = new Touch[0];
			s_Keys = new HashSet<KeyCode>();
			s_Buttons = new HashSet<int>();
		}

		internal static void Reset()
		{
			BeginFrame();
			EndFrame();
			s_Acceleration = Vector3.zero;
		}
	}
}
