/*
 * Forwards each sound pool call to a Java object through AndroidJavaObject, hiding
 * CsoundPoolBase's empty versions. Init must run before any other method, because every call goes
 * through _soundPool.
 */
using UnityEngine;

public class CsoundPoolAndroid: CsoundPoolBase
{
	private static AndroidJavaObject _soundPool = null;


	public static void Init(int streamMax)
	{
		// A second Init replaces the stored Java object with a new one.
		_soundPool = new AndroidJavaObject("com.elvilor.unityplugins.sound.CsoundPool");
		
		_soundPool.Call("Init", streamMax);
	}

	public static void Term()
	{
		_soundPool.Call("Term");
	}

	public static int Load(string filename)
	{
		return _soundPool.Call<int>("Load", filename);
	}

	public static int LoadResource(string dir, string filename)
	{
		return _soundPool.Call<int>("LoadResource", dir, filename);
	}

	public static void Unload(int resNo)
	{
		_soundPool.Call("Unload", resNo);
	}

	public static bool IsLoad(int resNo)
	{
		return _soundPool.Call<bool>("IsLoad", resNo);
	}

	public static bool IsLoad()
	{
		return _soundPool.Call<bool>("IsLoad");
	}

	public static int Play(int resNo, bool loop)
	{
		return _soundPool.Call<int>("Play", resNo, loop);
	}

	public static void Stop(int playNo)
	{
		_soundPool.Call("Stop", playNo);
	}

	public static void Pause(int playNo, bool pause)
	{
		_soundPool.Call("Pause", playNo, pause);
	}

}
