using UnityEngine;

/// <summary>
/// Application-wide settings: the game's frame rate (frame counts in data are divided by it, and it
/// sets the engine's target frame rate) and the clipboard.
/// </summary>
public class Capplication
{
	private static float _frameRate = 30f;

	public static float frameRate
	{
		get { return _frameRate; }
		set {
			_frameRate = value;
			Application.targetFrameRate = (int)value;
		}
	}

	// Copies text for the player (friend code, transfer id and password).
	public static string clipboard
	{
		set { CclipBoard.SetClipBoard( value ); }
	}
}
