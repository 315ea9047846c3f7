/*
 * Gives the Android sound pool a platform-neutral name, on top of a base class whose static calls
 * do nothing and return 0.
 */
using UnityEngine;

namespace prironor.audio
{
	/// <summary>
	/// Calls made through this class bind to the Android statics, which hide the base ones of the
	/// same names.
	/// </summary>
	public class CmtSoundPool : CmtSoundPoolAndroid
	{
	}

	public class CmtSoundPoolBase
	{
		/// <summary>
		/// 初期化
		/// </summary>
		public static void Init()
		{
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public static void Term()
		{}

		public static int Load( string filepath )
		{
			return 0;
		}

		public static int LoadRaw( string filename )
		{
			return 0;
		}

		public static int LoadAsset( string filename )
		{
			return 0;
		}

		public static int Play( int id )
		{
			return 0;
		}

		public static void Unload( int id )
		{ }

		public static void SetVolume( float volume )
		{ }
	}
}
