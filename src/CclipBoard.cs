/*
 * Copies text to the Android clipboard through a static method of a Java plugin class.
 */
using UnityEngine;

public class CclipBoard {
	public static void SetClipBoard(string text){
		AndroidJavaObject clip = new AndroidJavaObject("com.studiozan.unityplugins.clipboard.Cclipboard");
		clip.CallStatic("SetText", text);
	}
}
