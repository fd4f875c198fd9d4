// Part of the plain engine stand-in: stands in for Input, KeyCode, Touch and TouchPhase, read from a device the host feeds.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Return,
		Escape,
		Space,
		B, G, R, S, T, W, X, Y,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F4, F6, F7, F8, F9
	}

	public enum TouchPhase
	{
		Began,
		Stationary
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// A key or button is "down" in the first frame it is held and "up" in the first frame after.
	/// </summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> last = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();
		static bool[] buttons = new bool[3];
		static bool[] lastButtons = new bool[3];
		static bool[] buttonsDown = new bool[3];
		static bool[] buttonsUp = new bool[3];
		static Touch[] current = new Touch[0];
		static bool freshTouches;

		public static Vector3 mousePosition { get; internal set; }
		public static bool multiTouchEnabled { get; set; }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }

		internal static void SetKey(KeyCode key, bool isHeld)
		{
			if (isHeld) {
				held.Add(key);
			} else {
				held.Remove(key);
			}
		}

		internal static void SetMouseButton(int button, bool isHeld)
		{
			buttons[button] = isHeld;
		}

		/// <summary>
		/// On a phone the first touch also drives the mouse: its position, and the button held while it lasts.
		/// </summary>
		internal static void SetTouches(Touch[] touches)
		{
			current = (Touch[])touches.Clone();
			freshTouches = true;
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				if (touches.Length > 0) {
					mousePosition = touches[0].position;
				}
				buttons[0] = touches.Length > 0;
			}
		}

		/// <summary>
		/// Works out this frame's edges; a touch that began in an earlier frame is now stationary.
		/// </summary>
		internal static void NextFrame()
		{
			down = new HashSet<KeyCode>(held);
			down.ExceptWith(last);
			up = new HashSet<KeyCode>(last);
			up.ExceptWith(held);
			last = new HashSet<KeyCode>(held);
			for (int i = 0; i < buttons.Length; i++) {
				buttonsDown[i] = buttons[i] && !lastButtons[i];
				buttonsUp[i] = !buttons[i] && lastButtons[i];
				lastButtons[i] = buttons[i];
			}
			if (!freshTouches) {
				for (int i = 0; i < current.Length; i++) {
					if (current[i].phase == TouchPhase.Began) {
						current[i].phase = TouchPhase.Stationary;
					}
				}
			}
			freshTouches = false;
		}
	}
}
