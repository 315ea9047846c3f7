// Stand-in for the engine's Input: no touch, mouse or key unless the host or a test gives one (SetTouches, SetMouse, SetKey).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] touches = new Touch[0];
		// Per button/key: held now, frame it went down, frame it went up.
		static readonly Dictionary<object, (bool held, int down, int up)> buttons = new Dictionary<object, (bool, int, int)>();

		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// Stand-in only: the touches seen from the next frame on (none to lift every finger).
		public static void SetTouches(params Touch[] list) { touches = list ?? new Touch[0]; }

		// Stand-in only: moves the mouse and presses/releases button 0 from the next frame on.
		public static void SetMouse(Vector3 position, bool buttonDown) { mousePosition = position; Set(0, buttonDown); }

		// Stand-in only: presses/releases a key from the next frame on.
		public static void SetKey(KeyCode key, bool down) { Set(key, down); }

		static void Set(object id, bool down)
		{
			buttons.TryGetValue(id, out var s);
			if (s.held == down) return;
			int next = Time.frameCount + 1;
			buttons[id] = down ? (true, next, s.up) : (false, s.down, next);
		}

		static bool Held(object id) { return buttons.TryGetValue(id, out var s) && s.held; }
		static bool Down(object id) { return buttons.TryGetValue(id, out var s) && s.down == Time.frameCount; }
		static bool Up(object id) { return buttons.TryGetValue(id, out var s) && s.up == Time.frameCount; }

		public static bool GetMouseButton(int button) { return Held(button); }
		public static bool GetMouseButtonDown(int button) { return Down(button); }
		public static bool GetMouseButtonUp(int button) { return Up(button); }
		public static bool GetKeyDown(KeyCode key) { return Down(key); }
		public static bool GetKeyUp(KeyCode key) { return Up(key); }
		public static Gyroscope gyro { get; } = new Gyroscope();

		internal static void ResetState() { touches = new Touch[0]; buttons.Clear(); mousePosition = Vector3.zero; }
	}

	// The device's gyroscope, held still: it keeps its settings and reads no acceleration from the user.
	public class Gyroscope
	{
		public bool enabled { get; set; }
		public float updateInterval { get; set; }
		public Vector3 userAcceleration { get { return Vector3.zero; } }
	}
}
