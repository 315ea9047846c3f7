/*
 * Supplies frame timing. GetUpdate returns Unity's time since the last frame, and GetUpdate2
 * returns a fixed step derived from the application frame rate.
 */
using UnityEngine;

/*---------------------------------------------------------------------------------------------
	static クラス定義
---------------------------------------------------------------------------------------------*/
public class Ctime
{
	/*=============================================================================================
		アクセス 関数
	=============================================================================================*/
	//----------------------------
	// 変数アクセス
	//----------------------------
	public static float	GetUpdate()		{return Time.deltaTime;}
	/// <summary>
	/// Gives the ideal frame length rather than the measured one. Example: at a frame rate of 60,
	/// it returns about 0.0167 s.
	/// </summary>
	public static float	GetUpdate2()	{return 1.0f/Capplication.frameRate;}

	//----------------------------
	// 時分秒を06:30:25の形に変換
	//----------------------------
	public static int ConvertTimeMS( int time )
	{
		int ms = time / 10;
		return (ms %10) + (ms %100) / 10;
	}
	public static int ConvertTimeS( int time )
	{
		int second = time / 1000;
		return (second %10) + (second %60) / 10;
	}
	public static int ConvertTimeM( int time )
	{
		int minutes = time / 1000;
		return ((minutes / 60)%10) + ( minutes / 600)%10;
	}
}
