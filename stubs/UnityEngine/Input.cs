// Stand-in for the engine's Input: no touch, mouse button or key is ever down; the gyroscope is a device held still.
namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum TouchScreenKeyboardType { Default, NumbersAndPunctuation = 2, NumberPad = 4, NamePhonePad = 6, EmailAddress }

	public struct Touch
	{
		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }

		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static Gyroscope gyro { get; } = new Gyroscope();
	}

	// The device's gyroscope, held still: it keeps its settings and reads no acceleration from the user.
	public class Gyroscope
	{
		public bool enabled { get; set; }
		public float updateInterval { get; set; }
		public Vector3 userAcceleration { get { return Vector3.zero; } }
	}
}
