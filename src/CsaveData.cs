/*
 * Keeps one private Csave object in a static field and maps its members to static properties. Save
 * fills it from live menu, user, push and game state and writes it to disk. Load reads it back and
 * copies the values out again. Initialize must run before any property is used, since they all
 * read _save without checks. Writing uses a version file holding 1 and a data file, each
 * serialized with BinaryFormatter and passed through GKCrypto. Load proceeds only when the version
 * reads 1 and reports a missing or unreadable file through Error.
 */
using System.Collections.Generic;
using UnityEngine;

public class CsaveData
{
	/// <summary>
	/// non (-1) means no error; Load and LoadVer reset to it before reading.
	/// </summary>
	public enum eError
	{
		non = -1,

		notFound = 0,	//セーブデータがない場合
		broken,			//壊れていた場合
	}

	/// <summary>
	/// Bit masks combined into Csave.flg; each bool property below sets or clears one bit and
	/// leaves the others untouched.
	/// </summary>
	public enum eFlg
	{
		push		= 1 << 0,
		deck		= 1 << 1,
		shop		= 1 << 2,
		device		= 1 << 3,
		regster		= 1 << 4,
	};

	/// Indices of the item select sort flags; num is their count.
	public enum eItemSort
	{
		have	= 0,
		num		= 2,
	};

	/// <summary>
	/// Bit masks for reviewFlg; the reviewFlg property exposes the raw int, so callers combine and
	/// test these bits themselves.
	/// </summary>
	public enum eReviewFlg
	{
		ikesu05		= 1 << 0,
		bun			= 1 << 1,
	};

	/// <summary>
	/// BinaryFormatter stores the type and field names with the data, so renaming Csave or its
	/// fields can stop existing save files from loading.
	/// </summary>
	[System.Serializable]
	private class Csave
	{
		public CmenuOption	option;
		public CmenuItem	item;
		public int			flg;	// eFlg
		public int			agreementVer;
		public long			tutorialID;
		public List<int>	pushIdList;
		public int			count;
		public List<Cschedule>	schedule;
		public int			infoVersion;
		public int			reviewFlg;
		public int			selectDeckNo;
	}

	/// <summary>
	/// Serializable because Csave.schedule holds a list of these.
	/// </summary>
	[System.Serializable]
	public struct Cschedule
	{
		public int	scheduleID;
		public int	index;
	}

	[SerializeField]
	static private Csave	_save = null;

	/// <summary>
	/// Result of the last Load or LoadVer; it is only ever set to non, notFound or broken.
	/// </summary>
	static private eError	_error = eError.non;

	/// <summary>
	/// Both names are joined to Cpath.GetPath(ePath.save) with a slash.
	/// </summary>
	private static readonly string	_filename = "SAVEDATA.DAT";
	private static readonly string	_verfilename = "SAVEDATA.DATV";

	//=================================================================================
	public static void Initialize()
	{
		// Replaces any previous save object with fresh defaults and an empty schedule list.
		_save = new Csave();
		_save.schedule = new System.Collections.Generic.List<Cschedule>();
	}

	//=================================================================================
	public static bool PushCheck
	{
		// Example: flg 0b00101 (push and shop) reads PushCheck true; setting DeckSet true gives
		// 0b00111; then setting PushCheck false gives 0b00110.
		get{ return (_save.flg & (int)eFlg.push) != 0;}
		set{ if( value ) _save.flg |= (int)eFlg.push; else _save.flg &= ~(int)eFlg.push; }
	}
	
	//=================================================================================
	public static bool DeckSet
	{
		get{ return (_save.flg & (int)eFlg.deck) != 0;}
		set{ if( value ) _save.flg |= (int)eFlg.deck; else _save.flg &= ~(int)eFlg.deck; }
	}

	//=================================================================================
	public static bool Shop
	{
		get{ return (_save.flg & (int)eFlg.shop) != 0;}
		set{ if( value ) _save.flg |= (int)eFlg.shop; else _save.flg &= ~(int)eFlg.shop; }
	}
	//=================================================================================
	public static bool DeviceCheck
	{
		get{ return (_save.flg & (int)eFlg.device) != 0;}
		set{ if( value ) _save.flg |= (int)eFlg.device; else _save.flg &= ~(int)eFlg.device; }
	}
	//=================================================================================
	public static bool PushRegister
	{
		get{ return (_save.flg & (int)eFlg.regster) != 0;}
		set{ if( value ) _save.flg |= (int)eFlg.regster; else _save.flg &= ~(int)eFlg.regster; }
	}
	//=================================================================================
	public static int AgreementVer
	{
		get{ return _save.agreementVer;}
		set{ _save.agreementVer = value;}
	}
	//=================================================================================
	public static eError Error
	{
		get{ return _error; }
		set{ _error = value; }
	}

	//=================================================================================
	public static int count
	{
		get{ return _save.count; }
		set{ _save.count = value; }
	}

	//=================================================================================
	public static List<Cschedule> schedule
	{
		get{ return _save.schedule; }
		set{ _save.schedule = value; }
	}

	//=================================================================================
	public static int infoVersion
	{
		get{ return _save.infoVersion; }
		set{ _save.infoVersion = value; }
	}

	//=================================================================================
	public static int reviewFlg
	{
		get{ return _save.reviewFlg; }
		set{ _save.reviewFlg = value; }
	}

	//=================================================================================
	public static void Save()
	{
		// The current option and item objects are assigned into the save before writing.
		_save.option			= CmenuStatus.option;
		_save.item				= CmenuStatus.item;
	
		Debug.Log( "セーブデータ保存[" + _filename + "]" );

		_save.tutorialID			= CuserStatus.GetUserData().tutorialID;

		_save.pushIdList			= CpushNotification.GetIdList();

		_save.selectDeckNo			= CgameStatus.deckNo;

		// The version file is written before the data file; Load reads the version first and skips
		// the data unless it is 1.
		SaveVer( ePath.save, _verfilename, 1 );
		SaveData( ePath.save, _filename, _save );
	}

	//=================================================================================
	public static bool Load()
	{
		// Load returns true after a successful read, and false when the data file is missing or
		// unreadable, with Error saying which.
		bool		err = false;
		_error = eError.non;

		int ver = LoadVer( ePath.save, _verfilename );
		// A version other than 1 returns true at once. This includes 0, which LoadVer gives for a
		// missing or unreadable version file. No data is read and Error stays non.
		if( ver != 1 ) return true;


		if( ExistData( ePath.save, _filename ) )
		{
			Debug.Log( "セーブデータ読み込み[" + _filename + "]" );
			// LoadData returns null on any read, decode or deserialize failure, and the as-cast
			// also gives null for another type; both cases count as broken.
			Csave	load = LoadData( ePath.save, _filename ) as Csave;
			if( load != null )
			{
				if( load.option != null )
				{
					// Values are copied field by field into the existing CmenuStatus.option rather
					// than replacing the object, so any option field not listed here keeps its
					// current value.
					CmenuStatus.option.gameBgmVolume = load.option.gameBgmVolume;
					CmenuStatus.option.gameSeVolume = load.option.gameSeVolume;
					CmenuStatus.option.gameVoiceVolume = load.option.gameVoiceVolume;
					CmenuStatus.option.menuBgmVolume = load.option.menuBgmVolume;
					CmenuStatus.option.menuSeVolume = load.option.menuSeVolume;
					CmenuStatus.option.menuVoiceVolume = load.option.menuVoiceVolume;
					CmenuStatus.option.eventBgmVolume = load.option.eventBgmVolume;
					CmenuStatus.option.eventSeVolume = load.option.eventSeVolume;
					CmenuStatus.option.eventVoiceVolume = load.option.eventVoiceVolume;

					CmenuStatus.option.hitSeverity = load.option.hitSeverity;
					CmenuStatus.option.vibration = load.option.vibration;

					CmenuStatus.option.pushAp		= load.option.pushAp;
					CmenuStatus.option.pushBp		= load.option.pushBp;
					CmenuStatus.option.pushLimited	= load.option.pushLimited;
					CmenuStatus.option.pushSchedule	= load.option.pushSchedule;
					CmenuStatus.option.pushInfo		= load.option.pushInfo;

					CmenuStatus.option.rejectTimeEnable	= load.option.rejectTimeEnable;
					CmenuStatus.option.rejectStart		= load.option.rejectStart;
					CmenuStatus.option.rejectEnd		= load.option.rejectEnd;

					CmenuStatus.option.scenarioAuto = load.option.scenarioAuto;
				}

				if( load.item != null )
				{
					CmenuStatus.item.useItemFlg	= load.item.useItemFlg;
					CmenuStatus.item.useItemID	= load.item.useItemID;
				}

				// Only these fields go back into _save; tutorialID, push IDs and deck number go to
				// their live owners instead.
				_save.flg						= load.flg;

				CpushNotification.Replace( load.pushIdList );
				_save.agreementVer				= load.agreementVer;
				CuserStatus.GetUserData().tutorialID	= load.tutorialID;
				_save.count						= load.count;
				_save.schedule					= load.schedule;
				_save.infoVersion				= load.infoVersion;
				_save.reviewFlg					= load.reviewFlg;

				CgameStatus.deckNo				= load.selectDeckNo;

				err = true;
			}
			else
			{
				_error = eError.broken;
			}
		}
		else
		{
			_error = eError.notFound;
		}
		return err;
	}

	//=================================================================================
	public static void Clear()
	{
		// Resets login data, flag bits, notifications, agreement version, tutorial progress, info
		// version and deck number, then writes the result. count, schedule and reviewFlg keep
		// their values and are written back unchanged.
		CloginState.GetLoginData().Clear();

		_save.flg					= 0;

		CpushNotification.CancelNotificationAll();
		_save.agreementVer			= 0;
		CuserStatus.GetUserData().tutorialID	= CtutorialCtrl.c_startTutorialID;
		_save.infoVersion			= 0;

		_save.selectDeckNo			= 0;

		// Persists the cleared state at once, writing both the version and data files.
		Save();
	}

	//==========================================================================↓
	// セーブ処理
	//==========================================================================↓
	public static bool SaveData( ePath path, string filename, object obj )
	{
		// Serializes obj, encodes the bytes with GKCrypto.Encode, and overwrites the file,
		// returning true once written. Only KeyNotFoundException is caught, so other I/O or
		// serialization exceptions reach the caller.
		bool bRet = false;

		string	strPath = Cpath.GetPath( path ) + "/" + filename;

		try
		{
			byte[]	strBuffer;
			WriteBinaryData( obj, out strBuffer );
            strBuffer = GKCrypto.Encode(strBuffer);
			System.IO.File.WriteAllBytes( strPath, strBuffer );
			bRet = true;
		}
		catch( System.Collections.Generic.KeyNotFoundException )
		{
			Debug.Log( "SaveBinaryFile catch error" );
		}
		
		return bRet;
	}

	//==========================================================================↓
	// ロード処理
	//==========================================================================↓
	public static object LoadData( ePath path, string filename )
	{
		// Reverses SaveData by reading, decoding with GKCrypto.Decode and deserializing.
		string	strPath = Cpath.GetPath( path ) + "/" + filename;
		object	objRet;
		
		try
		{
			byte[] strBuffer = System.IO.File.ReadAllBytes( strPath );
            strBuffer = GKCrypto.Decode(strBuffer);
			ReadBinaryData( strBuffer, out objRet );
		}
		catch( System.Exception )
		{
			Debug.Log( "LoadBinaryFile catch error" );
			// Every exception, including a missing file, is logged and turned into null, so
			// callers cannot tell the causes apart.
			objRet = null;
		}
		
		return objRet;
	}
	
	//==========================================================================↓
	// クラスをバイナリデータでシリアル化
	//==========================================================================↓
	public static void WriteBinaryData( object obj, out byte[] data )
	{
		// ToArray copies the whole stream contents, so the array stays valid after the stream is
		// closed.
		System.Runtime.Serialization.Formatters.Binary.BinaryFormatter	serializer;
		System.IO.MemoryStream											memStream;
		
		// シリアライザ作成
		serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		
		// バッファー作成
		memStream = new System.IO.MemoryStream();
		
		// バイナリデータへシリアライズ
		serializer.Serialize( memStream, obj );
		
		// 配列へコピー
		data = memStream.ToArray();
		
		// メモリストリーム破棄
		memStream.Close();
	}
	
	//==========================================================================↓
	// バイナリデータをクラスへデシリアライズ
	//==========================================================================↓
	public static void ReadBinaryData( byte[] data, out object obj )
	{
		// Deserializes from a stream over the given bytes; the runtime type of obj is whatever was
		// serialized.
		System.Runtime.Serialization.Formatters.Binary.BinaryFormatter	serializer;
		System.IO.MemoryStream											memStream;
		
		// シリアライザ作成
		serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		
		// バッファー作成
		memStream = new System.IO.MemoryStream( data );
		
		// シリアライザへバイト列を流し込んで破棄
		obj = serializer.Deserialize( memStream );
		memStream.Close();
	}
	
	//==========================================================================↓
	// ファイルの存在チェック
	//==========================================================================↓
	public static bool ExistData( ePath path, string filename )
	{
		// Builds the same path as SaveData and LoadData, and logs the path with the result.
		bool	bRet = false;
		
		// パスの取得
		string strPath = Cpath.GetPath( path ) + "/" + filename;
		
		try
		{
			// ファイルの存在チェック
			bRet = System.IO.File.Exists( strPath );
		}
		catch( System.Collections.Generic.KeyNotFoundException )
		{
			Debug.Log( "IsExistsFile catch error" );
		}

		Debug.Log( "$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ " + strPath + " is " + bRet );
		
		return bRet;
	}
	

	//=================================================================================
	public static void SaveVer( ePath path, string filename, int ver )
	{
		// Stores the version as a boxed int through the same serialize and encode path as the data
		// file.
		SaveData( path, filename, ver );
	}

	//=================================================================================
	public static int LoadVer( ePath path, string filename )
	{
		// Gives 0 when the file is missing or cannot be read. LoadVer also resets _error, although
		// it never sets an error itself.
		int ver = 0;
		_error = eError.non;

		if( ExistData( path, filename ) )
		{
			Debug.Log( "セーブデータ読み込み[" + filename + "]" );
			object	load = LoadData( ePath.save, filename );

			if( load != null )
			{
				// The unboxing cast needs the file to hold an int, as SaveVer writes it.
				ver = (int)load;
			}
		}
		
		return ver;
	}

}
