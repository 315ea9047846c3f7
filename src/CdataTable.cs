//*************************************************
//マスターデータテーブル処理
//cdataを読込んで、テーブルに展開して参照出来るようにするクラス
//*************************************************
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the game's master data as lookup tables: Init parses every serialized TextAsset at once,
/// while the InitXxxList methods can refill the file, sound, event sound and movie tables later
/// over several frames. One instance is shared through the static Initialize/Instance pair.
/// </summary>
public class CdataTable : MonoBehaviour {
	/// <summary>
	/// The values double as indexes. Init imports _dataList[ii] into _ds[ii], so the order of the
	/// assets in the serialized array must follow this enum. num is the slot count.
	/// </summary>
	private enum eDataList {
		constant,		//定数
		path,			//パス情報
		file,			//ファイル情報
		flow,			//シーケンス情報
		sound,			//ゲーム音情報
		eventSound,		//イベント音声情報
		tutorial,		//チュートリアル
		localText,		//ローカライズ文言
		movie,			//動画
		enemy,			//敵
		localErrCode,	//ローカルエラーコード文言
		num,
	};
	[SerializeField]
	private TextAsset[] _dataList = null;
	/// <summary>
	/// One parser per eDataList slot. It is used only while Init runs, cleared at Init's end and
	/// released in OnDestroy.
	/// </summary>
	private CdataStruct[] _ds = null;

	private List<ZDS_TConstant> _constant = null;
    private Dictionary<int, ZDS_TPathList> _pathlist = null;
	private Dictionary<int, ZDS_TFileList> _filelist = null;
	private Dictionary<int, ZDS_TFlowList> _flowlist = null;
    private Dictionary<int, ZDS_TSoundList> _soundlist = null;
    private Dictionary<int, ZDS_TSoundList> _eventSoundlist = null;	//イベントボイスは、常時保持する必要がない為別で管理する
	private Dictionary<int, ZDS_TTutorialList> _tutoriallist = null;
	private Dictionary<int, ZDS_TLocalTextList> _localtextlist = null;
	private Dictionary<int, ZDS_TMovieList> _movielist = null;
	private Dictionary<int, ZDS_TEnemyList> _enemylist = null;
	/// <summary>
	/// The only table keyed by a string; its key is the row's code field.
	/// </summary>
	private Dictionary<string, ZDS_TLocalErrorCode> _localerrcodelist = null;

	//--------------------------------------------------
	// singleton pattern
	//--------------------------------------------------
	private static CdataTable _dataTable = null;
    /// <summary>
    /// GetFileList(int) answers this ID with the entry built by GetFileListList and never looks in
    /// _filelist for it.
    /// </summary>
    private const int FileListResourceID = 3231;
	
	/**
	* サウンドリストを取得
	* @param asset: Cdata filename: ファイル名
	* @ret ZDS_TSoundList: サウンドリスト
	*/
	public static ZDS_TSoundList GetSoundList( TextAsset asset, string filename ) {
		// Works without an instance: it parses the whole asset on each call and returns the first
		// row whose filename matches exactly, or null if none does. Later rows with the same
		// filename are not read.
		CdataStruct ds = new CdataStruct();
		ds.ImportData( asset );
		ZDS_TSoundList ret = null;
		for( int ii = 0; ii < ds.GetDataCount(); ii++ ) {
			ZDS_TSoundList cc = new ZDS_TSoundList();
			cc.Parse( ds, ii );
			if( cc.filename == filename ) {
				ret = cc;
				break;
			}
		}
		return ret;
    }

	/**
	* 生成と初期化
	*/
	public static CdataTable Initialize() {
		// Unity's overloaded == also treats a destroyed component as null, so after the object is
		// destroyed the next call builds a fresh instance.
		if( _dataTable == null ) {
			Debug.Log( "Create CdataTable" );
			GameObject go = GameObject.Instantiate(Resources.Load("system/dataTable")) as GameObject;
			go.name = "dataTable";
			_dataTable = go.GetComponent<CdataTable>();
			// Init runs synchronously here, so the tables it fills are ready when Initialize
			// returns.
			_dataTable.Init();
		}
		return _dataTable;
	}

	/**
	* 自身のインスタンスを返す
	* @ret _dataTable: 自身のインスタンス
	*/
	public static CdataTable Instance {
		// Null until Initialize has run.
		get { return _dataTable; }
	}
	
	//--------------------------------------------------
	// リスト取得関数
	//--------------------------------------------------
	/**
	* 定数情報取得
	* @ret ZDS_TConstant: 定数情報一リスト
	*/
	public ZDS_TConstant GetConstant() {
		// Only the first constant row is used. With no rows, or before Init, the indexer throws
		// instead of returning null.
		return _constant[0];
	}

    /**
     * パス情報取得
     * @param pathID: パスID
     * @ret ZDS_TPathList: パスリスト一
     */
    public ZDS_TPathList GetPathList( int pathID ) {
		// Like the other ID lookups, this logs a warning and returns null when the table has not
		// been built or the key is absent, so callers must check for null.
		if( _pathlist == null || !_pathlist.ContainsKey( pathID ) ) {
			Debug.LogWarning( "不正な番号です[" + pathID + "]"  );
			return null;
		}
        return _pathlist[pathID];
    }

	/**
	* ファイル情報取得
	* @ret ZDS_TFileList: ファイル情報一リスト
	*/
	public List<ZDS_TFileList> GetFileList() {
		// Returns a new list copied from the dictionary, so changes to it do not touch the table.
		// It throws if neither Init nor InitFileList has created the table.
		return new List<ZDS_TFileList>( _filelist.Values );
	}

	/**
	* ファイル情報取得
	* @param fileID: ファイルID
	* @ret ZDS_TFileList: ファイル情報一
	*/
	public ZDS_TFileList GetFileList( int fileID ) {
		// This check comes before the dictionary lookup, so this ID gets the built-in entry even
		// when no file list is loaded or a loaded row has the same ID.
		if( fileID == FileListResourceID) {
			return GetFileListList();
		}
		if( _filelist == null || !_filelist.ContainsKey( fileID ) ) {
			Debug.LogWarning( "不正な番号です[" + fileID + "]"  );
			return null;
		}
		return _filelist[fileID];
	}

	/**
	* ファイルリスト取得
	* @ret ZDS_TFileList: ファイルリスト一
	*/
	public ZDS_TFileList GetFileListList() {
		// Every field is fixed here rather than read from data, and each call returns a new
		// object, so callers can change it without affecting later calls.
		return new ZDS_TFileList() {
			fileID = FileListResourceID,
			filename = "FileList",
			ext = "bytes",
			pathID = 46,
			fileType = -1,
			assetbundle = 1,
			ver = 0,
			downloadNo = 2,
			error = 0,
		};
	}
		
	/**
	* シーケンス情報取得
	* @param flowID: シーケンスID
	* @ret ZDS_TFlowList: シーケンス情報一
	*/
	public ZDS_TFlowList GetFlowList( int flowID ) {
		if( _flowlist == null || !_flowlist.ContainsKey( flowID ) ) {
			Debug.LogWarning( "不正な番号です[" + flowID + "]"  );
			return null;
		}
		return _flowlist[flowID];
	}

	/**
	* チュートリアル情報取得
	* @param tutorialID: チュートリアルID
	* @ret ZDS_TTutorialList: チュートリアル情報一
	*/
	public ZDS_TTutorialList GetTutorialList( int tutorialID ) {
		if( _tutoriallist == null || !_tutoriallist.ContainsKey( tutorialID ) ) {
			Debug.LogWarning( "不正な番号です[" + tutorialID + "]"  );
			return null;
		}
		return _tutoriallist[tutorialID];
	}

	/**
	* ローカライズ文言情報取得
	* @param localTextId: ローカライズ文言ID
	* @ret string: ローカライズ文言
	*/
	public string GetLocalText( eLocalTextList localTextId ) {
		// The enum value cast to int is the textID key. The method returns only the row's text, or
		// null when the ID is missing.
		if( _localtextlist == null || !_localtextlist.ContainsKey( (int)localTextId ) ) {
			Debug.LogWarning( "不正な番号です[" + localTextId + "]"  );
			return null;
		}
		return _localtextlist[(int)localTextId].text;
	}

	/**
	* 敵情報取得
	* @ret ZDS_TEnemyList: 敵情報一リスト
	*/
	public List<ZDS_TEnemyList> GetEnemyList() {
		return new List<ZDS_TEnemyList>( _enemylist.Values );
	}

	/**
	* 敵情報取得
	* @param enemyID: 敵ID
	* @ret ZDS_TEnemyList: 敵情報一
	*/
	public ZDS_TEnemyList GetEnemyList( int enemyID ) {
		if( _enemylist == null || !_enemylist.ContainsKey( enemyID ) ) {
			Debug.LogWarning( "不正な番号です[" + enemyID + "]"  );
			return null;
		}
		return _enemylist[enemyID];
	}

	/**
	* ローカルエラーコード情報取得
	* @param errCode: エラーコード
	* @ret ZDS_TLocalErrorCode: エラーコード情報一
	*/
	public ZDS_TLocalErrorCode GetLocalErrCode( string errCode ) {
		// Null or empty codes are rejected before ContainsKey, because Dictionary throws on a null
		// key.
		if( _localerrcodelist == null || string.IsNullOrEmpty(errCode) || !_localerrcodelist.ContainsKey( errCode ) ) {
			Debug.LogWarning( "不正な番号です[" + errCode + "]"  );
			return null;
		}
		return _localerrcodelist[errCode];
	}

    /**
     * サウンド情報取得
     * @ret ZDS_TSoundList: サウンド情報一リスト
     */
    public List<ZDS_TSoundList> GetSoundList() {
        return new List<ZDS_TSoundList>( _soundlist.Values );
    }

    /**
     * サウンド情報取得
     * @param soundID: サウンドID
     * @ret ZDS_TSoundList: サウンド情報一
     */
    public ZDS_TSoundList GetSoundList( int soundID, bool log = true ) {
        if( _soundlist == null || !_soundlist.ContainsKey( soundID ) ) {
			if(log)
			{
	            Debug.LogWarning( "不正な番号です[" + soundID + "]"  );
			}
            return null;
        }
        return _soundlist[soundID];
    }

    /**
     * サウンド情報取得
     * @param soundID: サウンドID
     * @ret ZDS_TSoundList: サウンド情報一
     */
    public ZDS_TSoundList GetEventSoundList( int soundID ) {
        // Reads the separately loaded event sound table, not _soundlist.
        if( _eventSoundlist == null || !_eventSoundlist.ContainsKey( soundID ) ) {
            Debug.LogWarning( "不正な番号です[" + soundID + "]"  );
            return null;
        }
        return _eventSoundlist[soundID];
    }

    /**
     * ムービー情報取得
     * @param movieID: ムービーID
     * @ret ZDS_TMovieList: ムービー情報一
     */
    public ZDS_TMovieList GetMovieList( int movieID ) {
        if( _movielist == null || !_movielist.ContainsKey( movieID ) ) {
            Debug.LogWarning( "不正な番号です[" + movieID + "]"  );
            return null;
        }
        return _movielist[movieID];
    }

	//--------------------------------------------------
	// リスト初期化関数(load遅延対策)
	// リストの数が多いときに、コルーチン化しているInit()よりも
	// 特定のリストだけを遅延処理で読み込んでおく関数
	// 処理待ちしたい場合は、Is***に呼び出す
	//--------------------------------------------------
	/**
	* ファイル情報初期化
	* @param filelistData: ファイルリストデータ
	*/
	public void InitFileList( TextAsset filelistData ) {
		// The existing dictionary is kept, so rows already loaded by Init stay unless a new row
		// has the same fileID.
		if( _filelist == null ) {
			_filelist = new Dictionary<int, ZDS_TFileList>();
		}
		// Returns at once while parsing goes on across frames; callers poll IsEndInitFileList to
		// wait.
		StartCoroutine( InitFileListCoroutine(filelistData) );
	}
    /// <summary>
    /// Becomes true when the file list coroutine finishes. Nothing in this class sets it back to
    /// false.
    /// </summary>
    private bool _initializedFileList;
    /// <summary>
    /// Rows parsed per frame. The coroutine yields when ii % 10000 == 9999; with 25000 rows it
    /// yields after rows 9999 and 19999 and finishes in the third frame.
    /// </summary>
    private const int InitListCalcInterval = 10000;
	private IEnumerator InitFileListCoroutine( TextAsset filelistData ) {
		CdataStruct ds = new CdataStruct();
		ds.ImportData( filelistData );
		int count = ds.GetDataCount();
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TFileList list = new ZDS_TFileList();
			list.Parse( ds, ii );
			// A fileID of 0 marks a row that is not stored, the same rule Init uses.
			if( list.fileID != 0 ) {
				// A later row with an existing fileID replaces the earlier entry instead of
				// throwing, so a newer list can update entries loaded by Init.
				if( _filelist.ContainsKey( list.fileID ) ) {
					_filelist[list.fileID] = list;//重複チェック
				} else {
                    _filelist.Add( list.fileID, list );
                }
			}
            if (ii% InitListCalcInterval ==  InitListCalcInterval-1)
            {
                yield return null;
            }
        }
		//メモリの肝、とにかく破棄
		ds.ClearData();
		ds = null;
		_initializedFileList = true;
	}
    public bool IsEndInitFileList()
    {
        return _initializedFileList;
    }
    /**
     * サウンドリスト初期化
     * @param soundlistData: サウンドリストデータ
     */
    public void InitSoundList( TextAsset soundlistData ) {
		// Same pattern as InitFileList, keyed by seNo. Rows with seNo 0 are skipped and duplicates
		// overwrite.
		if( _soundlist == null ) {
			_soundlist = new Dictionary<int, ZDS_TSoundList>();
		}
		StartCoroutine( InitSoundListCoroutine(soundlistData) );
	}
    /// <summary>
    /// Becomes true when the sound list coroutine finishes; nothing in this class clears it.
    /// </summary>
    private bool _initializedSoundList;
    private IEnumerator InitSoundListCoroutine( TextAsset soundlistData ) {
		CdataStruct ds = new CdataStruct();
		ds.ImportData( soundlistData );
		int count = ds.GetDataCount();
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TSoundList sound = new ZDS_TSoundList();
			sound.Parse( ds, ii );
			if( sound.seNo != 0 ) {
				if( _soundlist.ContainsKey(sound.seNo) ) {
					_soundlist[sound.seNo] = sound;//重複チェック
				} else {
	                _soundlist.Add( sound.seNo, sound );
				}
            }
            if (ii % InitListCalcInterval == InitListCalcInterval-1)
            {
                yield return null;
            }
        }
		//メモリの肝、とにかく破棄
		ds.ClearData();
		ds = null;
		_initializedSoundList = true;
	}
    public bool IsEndInitSoundList()
    {
        return _initializedSoundList;
    }
    /**
     * ゲーム内音声リスト初期化
     * @param soundlistData: サウンドリストデータ
     */
    public void InitEventSoundList( TextAsset soundlistData ) {
		// Fills _eventSoundlist with the same seNo keying, skipping and overwriting rules as
		// InitSoundList.
		if( _eventSoundlist == null ) {
			_eventSoundlist = new Dictionary<int, ZDS_TSoundList>();
		}
		StartCoroutine( InitEventSoundListCoroutine(soundlistData) );
	}
    private bool _initializedEventSoundList;
    private IEnumerator InitEventSoundListCoroutine( TextAsset soundlistData ) {
		CdataStruct ds = new CdataStruct();
		ds.ImportData( soundlistData );
		int count = ds.GetDataCount();
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TSoundList sound = new ZDS_TSoundList();
			sound.Parse( ds, ii );
			if( sound.seNo != 0 ) {
				if( _eventSoundlist.ContainsKey(sound.seNo) ) {
					_eventSoundlist[sound.seNo] = sound;//重複チェック
				} else {
	                _eventSoundlist.Add( sound.seNo, sound );
				}
            }
            if (ii % InitListCalcInterval == InitListCalcInterval-1)
            {
                yield return null;
            }
        }
		//メモリの肝、とにかく破棄
		ds.ClearData();
		ds = null;
		_initializedEventSoundList = true;
	}
    public bool IsEndInitEventSoundList()
    {
        return _initializedEventSoundList;
    }
    /**
    * ムービーリスト初期化
    * @param movielistData: ムービーリストデータ
    */
    public void InitMovieList( TextAsset movielistData ) {
		// Movie rows are keyed by fileID. A fileID of 0 is skipped and duplicates overwrite, as in
		// the other coroutine loaders.
		if( _movielist == null ) {
			_movielist = new Dictionary<int, ZDS_TMovieList>();
		}
		StartCoroutine( InitMovieListCoroutine(movielistData) );
	}
    private bool _initializedMovieList;
    private IEnumerator InitMovieListCoroutine( TextAsset movielistData ) {
        CdataStruct ds = new CdataStruct();
		ds.ImportData( movielistData );
		int count = ds.GetDataCount();
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TMovieList lst = new ZDS_TMovieList();
			lst.Parse( ds, ii );
			if( lst.fileID != 0 ) {
				if( _movielist.ContainsKey(lst.fileID) ) {
					_movielist[lst.fileID] = lst;//重複チェック
				} else {
	                _movielist.Add( lst.fileID, lst );
				}
            }
            if (ii % InitListCalcInterval == InitListCalcInterval-1)
            {
                yield return null;
            }
        }
		//メモリの肝、とにかく破棄
		ds.ClearData();
		ds = null;
		_initializedMovieList = true;
	}
    public bool IsEndInitMovieList()
    {
        return _initializedMovieList;
    }
	//--------------------------------------------------
	// init
	//--------------------------------------------------
	/**
	* GameDataインスタンス初期化
	*/
	public void Init() {
		//メモリ確保
		_ds = new CdataStruct[(int)eDataList.num];
		// Every slot gets a parser, even one without an asset, so the GetDataCount calls below
		// always have an object to read.
		for( int ii = 0; ii < _ds.Length; ii++ ) {
			_ds[ii] = new CdataStruct();
		}

		// Asset ii goes into slot ii, so the inspector order decides which table each asset fills.
		if( _dataList != null ) {
			for( int ii = 0; ii < _dataList.Length; ii++ ) {
				if( _dataList[ii] != null ) {
					_ds[ii].ImportData( _dataList[ii] );
				}
			}
		}

		//----------

		//定数
		int count = _ds[(int)eDataList.constant].GetDataCount();
		// Constants are kept in row order as a list, not keyed; GetConstant reads only index 0.
		_constant = new List<ZDS_TConstant>();
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TConstant c = new ZDS_TConstant();
			c.Parse( _ds[(int)eDataList.constant], ii );
			_constant.Add(c);
		}

		//----------

        //パス情報セット
        count = _ds[(int)eDataList.path].GetDataCount();
        _pathlist = new Dictionary<int, ZDS_TPathList>();
        for( int ii = 0; ii < count; ii++ ) {
            ZDS_TPathList list = new ZDS_TPathList();
            list.Parse( _ds[(int)eDataList.path], ii );
            // Rows with ID 0 are skipped. Add throws on a repeated pathID, which stops Init and
            // leaves the later tables unbuilt; the other ID tables filled with Add below behave
            // the same way.
            if( list.pathID != 0 ) {
                _pathlist.Add( list.pathID, list );
            }
        }

		//ファイルリストセット
		count = _ds[(int)eDataList.file].GetDataCount();
		//サーバーから取得したファイルリストを格納するメモリを用意する
		if( _filelist == null ) {
			_filelist = new Dictionary<int, ZDS_TFileList>();
		}
		// If InitFileList ran before Init, its entries are still in this dictionary, and Add
		// throws when a row here has one of their fileIDs.
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TFileList list = new ZDS_TFileList();
			list.Parse( _ds[(int)eDataList.file], ii );
			if( list.fileID != 0 ) {
				_filelist.Add( list.fileID, list );
			}
		}

		//----------

		//シーケンスリストセット
		count = _ds[(int)eDataList.flow].GetDataCount();
		_flowlist = new Dictionary<int, ZDS_TFlowList>();
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TFlowList list = new ZDS_TFlowList();
			list.Parse( _ds[(int)eDataList.flow], ii );
			if( list.flowID != 0 ) {
				_flowlist.Add( list.flowID, list );
			}
		}

		//----------
		
		//Enemyリストセット
		count = _ds[(int)eDataList.enemy].GetDataCount();
		_enemylist = new Dictionary<int, ZDS_TEnemyList>();
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TEnemyList list = new ZDS_TEnemyList();
			list.Parse( _ds[(int)eDataList.enemy], ii );
			if( list.enemyID != 0 ) {
				_enemylist.Add( list.enemyID, list );
			}
		}

		//----------

		//音リストセット
		count = _ds[(int)eDataList.sound].GetDataCount();
		//サーバーから取得したファイルリストを格納するメモリを用意する
		if( _soundlist == null ) {
			// Reused if InitSoundList created it first, with the same Add rule as the file list.
			_soundlist = new Dictionary<int, ZDS_TSoundList>();
		}
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TSoundList list = new ZDS_TSoundList();
			list.Parse( _ds[(int)eDataList.sound], ii );
			if( list.seNo != 0 ) {
				_soundlist.Add( list.seNo, list );
			}
		}
		//音リストセット
		count = _ds[(int)eDataList.eventSound].GetDataCount();
		//サーバーから取得したファイルリストを格納するメモリを用意する
		if( _eventSoundlist == null ) {
			_eventSoundlist = new Dictionary<int, ZDS_TSoundList>();
		}
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TSoundList list = new ZDS_TSoundList();
			list.Parse( _ds[(int)eDataList.eventSound], ii );
			if( list.seNo != 0 ) {
				_eventSoundlist.Add( list.seNo, list );
			}
		}
		//----------

		//チュートリアルリストセット
		count = _ds[(int)eDataList.tutorial].GetDataCount();
		_tutoriallist = new Dictionary<int, ZDS_TTutorialList>();
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TTutorialList list = new ZDS_TTutorialList();
			list.Parse( _ds[(int)eDataList.tutorial], ii );
			if( list.tutorialID != 0 ) {
				_tutoriallist.Add( list.tutorialID, list );
			}
		}

		//----------

		//ローカライズ文言リストセット
		count = _ds[(int)eDataList.localText].GetDataCount();
		_localtextlist = new Dictionary<int, ZDS_TLocalTextList>();
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TLocalTextList list = new ZDS_TLocalTextList();
			list.Parse( _ds[(int)eDataList.localText], ii );
			if( list.textID != 0 ) {
				_localtextlist.Add( list.textID, list );
			}
		}

		//ローカルエラーコード文言リストセット
		count = _ds[(int)eDataList.localErrCode].GetDataCount();
		// Keyed by the code string. Rows with a null or empty code are skipped, which also keeps
		// null keys out of the dictionary.
		_localerrcodelist = new Dictionary<string, ZDS_TLocalErrorCode>();
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TLocalErrorCode list = new ZDS_TLocalErrorCode();
			list.Parse( _ds[(int)eDataList.localErrCode], ii );
			if( !string.IsNullOrEmpty(list.code) ) {
				_localerrcodelist.Add( list.code, list );
			}
		}

		//----------

		//ムービーリストセット
		count = _ds[(int)eDataList.movie].GetDataCount();
		// Reused if InitMovieList ran first, so rows loaded that way stay alongside the rows added
		// here.
		if( _movielist == null ) {
			_movielist = new Dictionary<int, ZDS_TMovieList>();
		}
		for( int ii = 0; ii < count; ii++ ) {
			ZDS_TMovieList list = new ZDS_TMovieList();
			list.Parse( _ds[(int)eDataList.movie], ii );
			if( list.fileID != 0 ) {
				_movielist.Add( list.fileID, list );
			}
		}

		//----------

		//メモリの肝、とにかく破棄
		for( int ii = 0; ii < _ds.Length; ii++ ) {
			_ds[ii].ClearData();
		}
	}

	//--------------------------------------------------
	// life cycle
	//--------------------------------------------------
	/**
	 * Awake
	 */
	void Awake() {
		// Keeps the single instance, and its tables, alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	/**
	 * Start
	 */
	void Start () {
	}

	/**
	 * 終了処理
	 */
	void OnDestroy() {
		//解放漏れ確認
		if( _ds != null ) {
			// Drops the references to the parsers. The static _dataTable is not changed here.
			for( int ii = 0; ii < _ds.Length; ii++ ) {
				_ds[ii] = null;
			}
			_ds = null;
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
