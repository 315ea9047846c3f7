/*
 * Wraps a Java sound pool object through Unity's Android bridge: Init builds it once against the
 * current activity, the load and play calls forward to it and return its int results, and Term
 * releases it. All state is static, so there is one pool per process. Every call other than Init
 * and Term assumes Init has already succeeded, since m_objSoundPool is null before Init and after
 * Term.
 */
using UnityEngine;

namespace prironor.audio
{
	/// <summary>
	/// サウンドプール
	/// </summary>
	public class CmtSoundPoolAndroid : CmtSoundPoolBase
	{
		/// <summary>
		/// サウンドプール
		/// </summary>
		protected static AndroidJavaObject	m_objSoundPool;

		/// <summary>
		/// アクティビティ
		/// </summary>
		protected static AndroidJavaObject	m_activity;

		/// <summary>
		/// This guards Init and Term so repeated calls do nothing; Term clears it so that Init can
		/// build a new pool.
		/// </summary>
		protected static bool				m_initialized;

		protected const string ZAN_SOUND_POOL_CLASS = "com.elvilor.android.audio.ZanSoundPool";

		protected const string ZAN_SOUND_POOL_METHOD_INIT = "Init";
		protected const string ZAN_SOUND_POOL_METHOD_TERM = "Term";
		protected const string ZAN_SOUND_POOL_METHOD_LOAD = "Load";
		protected const string ZAN_SOUND_POOL_METHOD_LOADRAW = "LoadRaw";
		protected const string ZAN_SOUND_POOL_METHOD_LOADASSET = "LoadAsset";
		protected const string ZAN_SOUND_POOL_METHOD_UNLOAD = "Unload";
		protected const string ZAN_SOUND_POOL_METHOD_PLAY = "Play";
		protected const string ZAN_SOUND_POOL_METHOD_SETVOLUME = "SetVolume";

		protected const int ANDROID_STREAM_MUSIC		= 3; // 音楽ストリーム
		protected const int ANDROID_STREAM_NOTIFICATION	= 5; // 通知ストリーム


		/// <summary>
		/// 初期化
		/// </summary>
		public static void Init()
		{
			if ( m_initialized )
			{
				return;
			}
			
			// Activityの取得
			AndroidJavaClass cls = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
			m_activity = cls.GetStatic<AndroidJavaObject>( "currentActivity" );

			// 初期化
			m_objSoundPool = new AndroidJavaObject( ZAN_SOUND_POOL_CLASS );
			// The activity is passed along with the stream type, here the music stream.
			m_objSoundPool.Call( ZAN_SOUND_POOL_METHOD_INIT, m_activity, ANDROID_STREAM_MUSIC );

			m_initialized = true;
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public static void Term()
		{
			if ( !m_initialized )
			{
				return;
			}

			m_objSoundPool.Call( ZAN_SOUND_POOL_METHOD_TERM );

			// m_activity is left set; only the pool reference and the flag are reset.
			m_objSoundPool = null;
			m_initialized = false;
		}

		public static int Load( string filepath )
		{
			return m_objSoundPool.Call<int>( ZAN_SOUND_POOL_METHOD_LOAD, filepath );
		}

		public static int LoadRaw( string filename )
		{
			return m_objSoundPool.Call<int>( ZAN_SOUND_POOL_METHOD_LOADRAW, filename );
		}

		public static int LoadAsset( string filename )
		{
			return m_objSoundPool.Call<int>( ZAN_SOUND_POOL_METHOD_LOADASSET, filename );
		}

		public static int Play( int id )
		{
			return m_objSoundPool.Call<int>( ZAN_SOUND_POOL_METHOD_PLAY, id );
		}

		public static void Unload( int id )
		{
			m_objSoundPool.Call( ZAN_SOUND_POOL_METHOD_UNLOAD, id );
		}

		public static void SetVolume( float volume )
		{
			m_objSoundPool.Call( ZAN_SOUND_POOL_METHOD_SETVOLUME, volume );
		}
	}
}
