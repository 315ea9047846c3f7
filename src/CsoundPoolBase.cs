/*
 * Supplies do-nothing static sound pool calls: the loads and Play return -1, and both IsLoad calls
 * return false. A derived class hides them with working versions.
 */
using UnityEngine;

public class CsoundPoolBase
{
	public static void Init(int streamMax)
	{
	}

	public static void Term()
	{
	}

	public static int Load(string filename)
	{
		return -1;
	}

	public static int LoadResource(string dir, string filename)
	{
		return -1;
	}

	public static void Unload(int resNo)
	{
	}

	public static bool IsLoad(int resNo)
	{
		return false;
	}

	public static bool IsLoad()
	{
		return false;
	}

	public static int Play(int resNo, bool loop)
	{
		return -1;
	}

	public static void Stop(int playNo)
	{
		
	}

	public static void Pause(int playNo, bool pause)
	{
		
	}
}
