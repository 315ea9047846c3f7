/*
 * Keeps a list of load entries that survives scene changes and drives CresourceManager so that
 * entries inside a window around a current index stay loaded. Callers fill the list with
 * AddFileID, call InitSetLoadNum to set the window size, then move the window with SetCurrent.
 * Each of these sets an update step that Update works through over the next frames. Step 1 cancels
 * requested loads. Step 2 waits for those cancels, drops failed loads, then requests or releases
 * entries by their window position and goes idle. GetAsset reads finished assets back, and Unload,
 * Stop and Clear release, halt or forget the list.
 */
using UnityEngine;
using System.Collections.Generic;

//********************************************************************
// ロード管理
//********************************************************************
public class CloadManager : MonoBehaviour
{
    // 読み込み用構造体
    private struct sLoad
    {
        /// <summary>
        /// Resource IDs that are loaded and released together as one entry; AddFileID keeps the
        /// caller's array as given, and a first ID of 0 marks an entry that Update never loads or
        /// retries.
        /// </summary>
        public int[]    fileID;
        /// <summary>
        /// True once Update has asked CresourceManager to load this entry's files; Unload only
        /// releases entries with this flag set.
        /// </summary>
        public bool     request;
    };

    //============================================================
    // 初期化
    //============================================================
    public static void Initialize( string path )
    {
        // Creates the instance only once; later calls with any path do nothing. Awake runs during
        // Instantiate, so the object is already marked to survive scene loads before it is stored
        // here.
        if( _loadMgr == null ){
            GameObject    obj = Instantiate( Resources.Load( path ) ) as GameObject;
            if( obj != null ){
                obj.name = "loadManager";
                _loadMgr = obj.GetComponent< CloadManager >();
            }
        }
    }

    //============================================================
    // インスタンス取得
    //============================================================
    public static CloadManager  Instance{
        get{ return _loadMgr; }
    }

    //============================================================
    // ロード数を取得
    //============================================================
    public int  LoadNum
    {
        get{ return _loadNum; }
    }

    //============================================================
    // ロード処理の初期設定
    //============================================================
    public void InitSetLoadNum( int loadNum, bool async = true )
    {
        // Resets the window for a new list: step 1 makes the next Update cancel outstanding
        // requests before recomputing, and clearing _end lets Update run again after Stop. Repeat
        // mode is switched off here, so SetRepeat must be called after this.
        _loadNum    = loadNum;
        _async      = async;
        _update     = 1;
        _current    = 0;
        _end        = false;
        _repeat     = false;
    }

    //============================================================
    // リピートモード設定
    //============================================================
    public void SetRepeat( bool repeat )
    {
        _repeat = repeat;
    }

    //============================================================
    // ロード開始
    //============================================================
    public void StartLoad()
    {
        // Step 2 skips the cancel pass; the next Update goes straight to checking cancels,
        // dropping failures and applying the window.
        _update = 2;
    }

    //============================================================
    // カレントインデックスを変更
    //============================================================
    public void SetCurrent( int current )
    {
        // Setting the same index again does nothing; a new index schedules a full
        // cancel-and-recompute pass starting at step 1.
        if( _current != current )
        {
            _current    = current;
            _update     = 1;
        }
    }

    //============================================================
    // ファイルIDを追加
    //============================================================
    public void AddFileID( params int[] fileID )
    {
        sLoad   load;

        load        = new sLoad();
        // The entry's index is its position in the list, which SetCurrent, GetAsset and the window
        // test count in; request starts false, so the entry waits for Update to load it.
        load.fileID = fileID;
        _load.Add( load );
    }

    //============================================================
    // アセットを複数個引っこ抜く
    //============================================================
    public Object   GetAsset( int idx, int fileIdx = 0 )
    {
        Object  obj = null;

        // Returns null when fileIdx is past the entry's file list or when that file has not
        // finished loading; idx itself must be a valid list index.
        if( fileIdx >= _load[ idx ].fileID.Length ){
            return null;
        }

        if( CresourceManager.Instance.IsEnd( _load[ idx ].fileID[ fileIdx ] ) ){
            obj = CresourceManager.Instance.GetAsset( _load[ idx ].fileID[ fileIdx ] );
        }

        return obj;
    }

    //============================================================
    // アンロード
    //============================================================
    public void Unload()
    {
        foreach( sLoad load in _load )
        {
            // Only requested entries are released, and nothing is released when CresourceManager
            // has no instance; the list is emptied afterwards either way.
            if( CresourceManager.Instance != null && load.request ){
                foreach( int id in load.fileID )
                {
                    CresourceManager.Instance.Unload( id );
                }
            }
        }

        _load.Clear();
    }

    //============================================================
    // 一時停止！
    //============================================================
    public void Stop()
    {
        // Setting _end makes Update return at once until InitSetLoadNum clears it; every file of
        // every entry is cancelled, requested or not.
        _end = true;
        foreach( sLoad load in _load )
        {
            if( CresourceManager.Instance != null ){
                foreach( int id in load.fileID )
                {
                    CresourceManager.Instance.Cancel( id );
                }
            }
        }
    }

    //============================================================
    // ロードリストを削除
    //============================================================
    public void Clear()
    {
        // Forgets the entries without any CresourceManager call, unlike Unload.
        _load.Clear();
    }

    //============================================================
    // 起床時処理
    //============================================================
    private void Awake()
    {
        _load       = new List< sLoad >();
        _loadNum    = 0;
        _current    = 0;
        _end        = false;
        _update     = 0;
        _async      = false;

        // Keeps the manager and its list alive across scene loads.
        DontDestroyOnLoad( gameObject );
    }

    //============================================================
    // 初期化
    //============================================================
    private void Start()
    {
    }

    //============================================================
    // 動作
    //============================================================
    private void Update()
    {
        // Nothing runs after Stop or while the list is empty; _update keeps its value, so a
        // pending step resumes once entries are added.
        if( _end == true || _load.Count == 0 ){
            return;
        }

        switch( _update )
        {
            case 1: // ロード関連情報の更新
                // ロードのキャンセルを依頼
                for( int i=0; i<_load.Count; i++ )
                {
                    // Only requested entries can have loads in flight, so only their files are
                    // cancelled.
                    if( _load[ i ].request == true ){
                        // すでに読みこんでたらキャンセルへ
                        foreach( int id in _load[ i ].fileID ){
                            CresourceManager.Instance.Cancel( id );
                        }
                    }
                }
                _update = 2;    // キャンセルチェックへ
                break;

            case 2:
                // キャンセルが終わっているかチェック
                bool    wait = false;

                for( int i=0; i<_load.Count; i++ )
                {
                    foreach( int id in _load[ i ].fileID ){
                        // A requested file whose cancel is still in progress makes this frame
                        // wait; the step stays at 2 and is checked again on the next Update.
                        if( _load[ i ].request == true && CresourceManager.Instance.IsCancel( id ) == true ){
                            wait = true;
                            break;
                        }
                    }
                }

                if( wait == false ){
                    // ロードをチェックして、エラーならアンロードへ
                    for( int i=0; i<_load.Count; i++ )
                    {
                        bool    retry = false;
                        if( _load[ i ].request == true ){
                            for( int k=0; k<_load[ i ].fileID.Length; k++ ){
                                // A requested entry with any file that did not succeed is released
                                // and marked unrequested, so the window pass below can request it
                                // again if it is still needed.
                                if( CresourceManager.Instance.IsSuccess( _load[ i ].fileID[ k ] ) == false ){
                                    retry = true;
                                    break;
                                }
                            }
                        }

                        if( retry == true ){
                            // Entries whose first ID is 0 are never released or retried here.
                            if( _load[ i ].fileID[ 0 ] == 0 ){
                                continue;
                            }

                            foreach( int id in _load[ i ].fileID ){
                                CresourceManager.Instance.Unload( id );
                            }

                            // sLoad is a struct, so the element is copied, changed and written
                            // back; without the write-back the list would keep the old flag.
                            sLoad   load = _load[ i ];

                            load.request = false;

                            _load[ i ]  = load;
                        }
                    }

                    // 新しくロードするものとアンロードするものを更新
                    for( int i=0; i<_load.Count; i++ ){
                        // An entry is needed when it lies strictly between _current - _loadNum - 1
                        // and _current + _loadNum * 2. With _loadNum 2 and _current 5, that is
                        // indexes 3 to 8. In repeat mode, indexes above Count + _current -
                        // _loadNum also count: with 10 entries, _current 0 and _loadNum 2, index 9
                        // is kept as well as 0 to 3.
                        if( (i < _current + _loadNum * 2 && i > _current - _loadNum - 1) || (_repeat == true && i > (_load.Count + _current - _loadNum)) ){
                            // 必要だからロード
                            if( _load[ i ].request == false ){
                                if( _load[ i ].fileID[ 0 ] == 0 ){
                                    continue;
                                }

                                // 新しく読み込むために、どっかにあふあふぅ
                                foreach( int fileID in _load[ i ].fileID ){
                                    CresourceManager.Instance.Load( fileID, true, true );
                                }

                                sLoad   load = _load[ i ];
                                load.request = true;
                                _load[ i ]   = load;
                            }
                        }
                        else if( _load[ i ].request == true ){
                            // An entry that is no longer needed is released only after its first
                            // file reports success; one still loading stays requested until a
                            // later pass.
                            if( CresourceManager.Instance.IsSuccess( _load[ i ].fileID[ 0 ] ) == true ){
                                // 必要なくなったのでアンロード
                                foreach( int fileID in _load[ i ].fileID ){
                                    CresourceManager.Instance.Unload( fileID );
                                }

                                sLoad   load = _load[ i ];
                                load.request = false;
                                _load[ i ]   = load;
                            }
                        }
                    }

                    // Step 0 leaves Update idle until SetCurrent, InitSetLoadNum or StartLoad sets
                    // a new step.
                    _update = 0;
                }
                break;

            default:
                break;
        }
    }

    // データ
    private static CloadManager _loadMgr;       // ロードマネージャー

    private List< sLoad >   _load;      // ロード対象リスト

    /// <summary>
    /// Window size: how many entries around _current are kept loaded.
    /// </summary>
    private int     _loadNum;
    private int     _current;           // カレントのインデックス
    /// <summary>
    /// 0 is idle, 1 is the cancel pass and 2 is the cancel check followed by the window update.
    /// </summary>
    private int     _update;            // アップデート方法
    private bool    _end;
    private bool    _async;
    private bool    _repeat;            // リピートモードかい？
}
