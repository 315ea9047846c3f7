/*
 * Keeps a persistent Unity singleton that downloads movie files from a server into the cache and
 * tracks which ones are current. Callers queue IDs with Request, start them with Download, then
 * poll IsEnd, IsError, IsSuccess and Progress while Update drives each entry through Run. A cached
 * file counts as current when it exists and its stored version is at least the table version.
 * Successful downloads raise the in-memory version map, which only reaches disk when
 * SaveVersionData is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ダウンローダ
/// </summary>
public class CmovieDownloader : MonoBehaviour
{
	/// <summary>
	/// 初期化
	/// </summary>
	public static void Initialize( string path )
	{
		// Only the first call creates the instance; after OnDestroy clears it, a later call builds
		// a new one from the prefab.
		if(_movieDownloader == null)
		{
			GameObject obj = Instantiate( Resources.Load(path) ) as GameObject;
			if(obj != null)
			{
				obj.name="movieDownloader";
				_movieDownloader = obj.GetComponent<CmovieDownloader>();
				// Awake has already run during Instantiate for an active prefab, so the dictionary
				// and asset bundle manager exist before Init loads versions.
				_movieDownloader.Init();
			}
		}
	}
	
	/// <summary>
	/// Movieダウンロード情報
	/// </summary>
	private class CmovieInfo
	{
		public int movieID;
		public eState state;
		/// <summary>
		/// Acts as a flag in Run: 0 means no request has been issued yet, 1 means the request is in
		/// flight and its state is being polled.
		/// </summary>
		public byte wait;
		public CassetBundle assetBundle;
	}
	
	enum eState
	{
		/// <summary>
		/// An entry in this state has been queued or cancelled, and IsEnd treats it as finished.
		/// </summary>
		non = -1,
		download,
		success,
		failure,
	}

	/// <summary>
	/// 接続ホスト
	/// </summary>
	private static string _url = "/asset/CriWare";

	/// <summary>
	/// Movieバージョンデータのファイル名
	/// </summary>
	private static readonly string cVersionFileName = "MovieVer.ssav";

    /// <summary>
    /// インスタンス
    /// </summary>
    private static CmovieDownloader _movieDownloader;
	
	private CassetBundleManager	_assetBundleMgr;
	
	/// <summary>
	/// Pending movies by ID; Update removes an entry as soon as it succeeds.
	/// </summary>
	private Dictionary<int,CmovieInfo>  _movieDic;
	
	private int _downloadNum;
	
	private int _downloadedCount;
	
	private float _progress;

	[SerializeField]
	private	bool	_dispDownloadLog;
	
	/// <summary>
	/// Maps a file ID to the version last downloaded, e.g. {7: 3}.
	/// </summary>
	private Dictionary<int, int>		_ver;			// Movieデータのバージョン

	private string						_dataVerCode;

	public static CmovieDownloader Instance
	{
		get { return _movieDownloader; }
	}

	/// <summary>
	/// バージョンデータ読み込み
	/// </summary>
	public void LoadVersionData()
	{
		if( CsaveData.ExistData(ePath.cache, cVersionFileName) == true )
		{
			_ver = CsaveData.LoadData(ePath.cache, cVersionFileName) as Dictionary<int, int>;
		}

		// Covers both a missing file and saved data that is not this dictionary type, so later
		// lookups never see null.
		if( _ver == null )
		{
			_ver = new Dictionary<int, int>();
		}
	}
	
	/// <summary>
	/// バージョンデータ保存
	/// </summary>
	public void SaveVersionData()
	{
		if(_ver != null)
		{
			CsaveData.SaveData(ePath.cache, cVersionFileName, _ver);
		}
	}
	
    /// <summary>
    /// ダウンロードするMovieの情報をセットする
    /// </summary>
    /// <param name='movieID'>
    /// MovieID
    /// </param>
	public void Request(int movieID)
	{
		ZDS_TMovieList	movielist = CdataTable.Instance.GetMovieList(movieID);
		// IDs unknown to the data table are ignored, and a duplicate request leaves the existing
		// entry and its state untouched.
		if( movielist == null )		return;
		
		if( _movieDic.ContainsKey(movieID) == false )
		{
			CmovieInfo	info = new CmovieInfo();
			info.movieID	= movieID;
			info.state		= eState.non;
			_movieDic.Add(movieID, info);
		}
	}
	
	/// <summary>
	/// 既にダウンロードされている最新のMovieか
	/// </summary>
	/// <returns></returns>
	public bool IsDownloadedAndNewest(int movieID)
	{
		ZDS_TMovieList	movielist = CdataTable.Instance.GetMovieList(movieID);
		bool	result = false;
		
		if(movielist != null)
		{
			// An ID with no table entry yields false.
			result = IsDownloadedAndNewest(movieID, movielist, ref _ver );
		}
		
		return	result;
	}
	
	/// <summary>
	/// 既にダウンロードされている最新のファイルか
	/// </summary>
	/// <param name='movieID'>
	/// MovieID
	/// </param>
	/// <param name='movielist'>
	/// MovieID対応リストテーブル
	/// </param>
	/// <param name='ver'>
	/// MovieバージョンDictionary
	/// </param> 
	/// <returns></returns>
	private bool IsDownloadedAndNewest(int movieID, ZDS_TMovieList movielist, ref Dictionary<int,int> ver)
	{
		string	path= Cpath.GetPath(ePath.cache)+"/"+movielist.filename+".usme";
		bool	result = System.IO.File.Exists(path);

		if(result == true)
		{
			// Example: the file exists but the stored version is 3 while the table says 4, so the
			// result is false and the movie is fetched again.
			if( (ver.ContainsKey(movielist.fileID) == false)||(ver[movielist.fileID] < movielist.ver) )
			{
				result = false;
			}
		}
		
		return	result;
	}
	
	
	
	/// <summary>
	/// Movieのダウンロードを開始する
	/// </summary>
	/// <param name='movieID'>
	/// Movie ID
	/// </param>
	/// <param name='movielist'>
	/// Movie対応リストテーブル
	/// </param>
	/// <param name='info'>
	/// Movie管理情報
	/// </param>
	private void DownloadMovie(int movieID, ZDS_TMovieList movielist, ref CmovieInfo info, ref Dictionary<int,int> ver)
	{
		bool	download = IsDownloadedAndNewest(movieID, movielist, ref ver );
		if(download == false)
		{
			info.state		= eState.download;
			info.wait		= 0;
		}
		else
		{
			info.state		= eState.success;
			info.wait		= 0;
		}
	}
	
	
	/// <summary>
	/// Movieのダウンロードを開始する
	/// </summary>
	public void Download()
	{
		CmovieInfo	info;
		ZDS_TMovieList	movielist;
		
		// The total is fixed here and used as the divisor for Progress, so requests added
		// afterwards are not counted until Download is called again.
		_downloadNum = _movieDic.Keys.Count;
		_downloadedCount = 0;
		_progress = 0.0f;
	
		foreach(int key in _movieDic.Keys)
		{
			info		= _movieDic[key];
			movielist	= CdataTable.Instance.GetMovieList(key);
			
			// Already current files are marked success without a network request, and Update then
			// removes them.
			if( info.state != eState.success )
			{
				DownloadMovie(key, movielist, ref info, ref _ver);
			}
		}
	}

	/// <summary>
	/// ダウンロード中止
	/// </summary>
	public void CancelAll()
	{
		// Failed and succeeded entries keep their state; only pending ones return to non, which
		// IsEnd reports as finished.
		_assetBundleMgr.Cancel();

		foreach(int key in _movieDic.Keys)
		{
			CmovieInfo	info = _movieDic[key];
			
			if((info.state != eState.success)&&(info.state != eState.failure))
			{
				info.state = eState.non;
			}
		}
	}

	/// <summary>
	/// キャンセルしたか？
	/// </summary>
	public bool IsCancel()
	{
		return _assetBundleMgr.IsCancel();
	}

	/// <summary>
	/// 成功したか？
	/// </summary>
	public bool IsSuccess(int movieID)
	{
		bool		result = false;
		
		if( _movieDic.ContainsKey(movieID) == true )
		{
			CmovieInfo	info = _movieDic[movieID];
			if( info.state == eState.success )
			{
				result = true;
			}
		}
		else
		{
			// Succeeded movies are removed from the dictionary, so an ID that is no longer present
			// counts as succeeded.
			result = true;
		}
		
		return result;
	}

	/// <summary>
	/// 終了したか？
	/// </summary>
	public bool IsEnd(int movieID, bool error = false)
	{
		bool		result = false;
		
		if( _movieDic.ContainsKey(movieID) == true )
		{
			CmovieInfo	info = _movieDic[movieID];
			// A failure only ends the wait when the caller passes error as true; otherwise a
			// failed entry keeps IsEnd false.
			if((info.state == eState.non)|| ( info.state == eState.success )|| ((info.state == eState.failure)&&(error==true)))
			{
				result = true;
			}
		}
		else
		{
			// Missing IDs, including succeeded entries that Update removed, count as finished.
			result = true;
		}
		
		return result;
	}
	
	/// <summary>
	/// 終了したか？
	/// </summary>
	public bool IsEnd(bool error = false)
	{
		bool	result = true;
		
		// With an empty queue the result stays true.
		foreach(int key in _movieDic.Keys)
		{
			if( IsEnd(key, error ) == false )
			{
				result = false;
				break;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// ダウンロード失敗したか？
	/// </summary>
	/// <returns></returns>
	public bool IsError(int movieID)
	{
		bool	result = false;
		
		if(_movieDic.ContainsKey(movieID) == true)
		{
			CmovieInfo	info = _movieDic[movieID];
			if(info.state == eState.failure )
			{
				result = true;
			}
		}

		return result;
	}
	
	/// <summary>
	/// ダウンロード失敗したか？
	/// </summary>
	/// <returns></returns>
	public bool IsError()
	{
		bool	result = false;
		
		foreach(int key in _movieDic.Keys)
		{
			if( IsError(key) == true )
			{
				result = true;
				break;
			}
		}

		return result;
	}
	
	/// <summary>
	/// 進捗度を取得する
	/// </summary>
	public float Progress
	{
		get { return _progress; }
	}
	
	/// <summary>
	/// ファイルのダウンロード完了のログ
	/// </summary>
	private void DispDownloadFileLog()
	{
	}
	
	public void DispLog()
	{
	}

	public void Init()
	{
		LoadVersionData();
		_dataVerCode = "v02201100";
	}

	/// <summary>
	/// Movieのダウンロードを開始する
	/// </summary>
	private void Run(CmovieInfo info, ZDS_TMovieList movielist)
	{
		eState	state = info.state;
			
		// Only the download state does work; success and failure are terminal and left alone here.
		switch(state)
		{
		case eState.non :
			break;
			
		case eState.download :
			if(info.wait == 0)
			{
				// The URL is built from the server base, the fixed path and the data version code,
				// and the file name gets the .usme extension.
				info.assetBundle = _assetBundleMgr.Download( LorvariaHttp.GetAWSUrl()+_url+"/"+_dataVerCode+"/Movie", movielist.filename+".usme" );
				info.wait = 1;
			}
			else if(info.assetBundle.GetState() == eAssetState.success)
			{
				info.state = eState.success;
				info.wait = 0;
				info.assetBundle.Unload( false );
				
				// The stored version is only raised, never lowered, so an older table value cannot
				// overwrite a newer record.
				if(_ver.ContainsKey(movielist.fileID))
				{
					if(_ver[movielist.fileID] < movielist.ver)
					{
						_ver[movielist.fileID] = movielist.ver;
					}
				}
				else
				{
					_ver.Add(movielist.fileID, movielist.ver);
				}
			}
			else if(info.assetBundle.GetState() == eAssetState.failure)
			{
				info.state = eState.failure;
				info.wait = 0;
			}
			
			break;
		}
	}

	// Use this for initialization
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		_assetBundleMgr = gameObject.GetComponent<CassetBundleManager>();
		_movieDic = new Dictionary<int, CmovieInfo>();
	}
	
	// Update is called once per frame
	void Update()
	{
		bool	error = false;
		float	download = 0.0f;
		
		foreach(int key in _movieDic.Keys)
		{
			CmovieInfo	info = _movieDic[key];
			ZDS_TMovieList	movielist = CdataTable.Instance.GetMovieList( key );
			eState	prevState = info.state;
			// ファイル振り分け
			Run(info, movielist);
			// The entry is removed inside the loop, so the loop must break at once to avoid using
			// an invalidated enumerator; other entries are handled on later frames.
			if(info.state == eState.success)
			{
				_movieDic.Remove(key);
				_downloadedCount++;
				break;
			}
			else if((info.state == eState.failure)&&(prevState != eState.failure))
			{
				_downloadedCount++;
				error = true;
			}
			else if((info.state == eState.download)&&(info.assetBundle != null))
			{
				// Each in-flight file adds its share of one file's weight to the partial progress.
				download += info.assetBundle.progress/_downloadNum;
			}
		}
		
		if(_downloadNum > 0)
		{
			// Example: 4 files, 1 completed and one at half progress gives 1/4 + 0.5/4 = 0.375.
			_progress = (float)_downloadedCount/(float)_downloadNum + download;
		}
		
		if(_dispDownloadLog == true)
		{
			_dispDownloadLog = false;
			DispDownloadFileLog();
		}
	}

    /// <summary>
    /// インスタンスを消す
    /// </summary>
    void OnDestroy()
    {
        // Clearing the static reference lets Initialize create a fresh instance later.
        _movieDownloader = null;
    }

}
