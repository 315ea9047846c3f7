/*
 * Keeps a list of streamed sound files to fetch, checks each against the local cache and a saved
 * version table, and downloads the rest over several frames. Request or Download(eDownload) queues
 * sound IDs, and Download() then removes those whose cached .awb file is already current. Update
 * calls Run for each remaining entry every frame, removing successes and counting failures toward
 * Progress. The version table is loaded in Init and updated in memory after each success, so
 * SaveVersionData must be called to keep it for later sessions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CstreamingManager : MonoBehaviour
{
	/// <summary>
	/// Single instance, set only by Initialize and cleared in OnDestroy.
	/// </summary>
	private static CstreamingManager			_streamingManager;
	private CassetBundleManager					_assetBundleMgr;
	private static string						_url = "/asset/CriWare";
	static private readonly string cVersionFileName = "StreamingVer.ssav";

	/// <summary>
	/// CstreamingManagerの生成
	/// </summary>
	public static void Initialize( string path )
	{
		if( _streamingManager == null )
		{
			// Unity runs Awake during Instantiate, so the dictionary and bundle manager exist
			// before Init loads the version table.
			GameObject obj = Instantiate( Resources.Load( path ) ) as GameObject;
			if( obj != null )
			{
				obj.name = "streamingManager";
				// CstreamingManager
				_streamingManager = obj.GetComponent<CstreamingManager>();
				_streamingManager.Init();
			}
		}
	}

//-------------------------------
// プロパティ

	/// <summary>
	/// CstreamingManagerの取得
	/// </summary>
	public static CstreamingManager Instance { get{ return _streamingManager; } }

	/// <summary>
	/// STREAMINGバージョンファイルの読み込み
	/// </summary>
	public void LoadVersionData()
	{
		// A missing or unreadable file leaves _ver null, and the fallback below then gives an
		// empty table, so every cached file counts as outdated.
		if( CsaveData.ExistData( ePath.cache, cVersionFileName ) == true )
		{
			_ver = CsaveData.LoadData( ePath.cache, cVersionFileName ) as Dictionary<int,int>;
		}
		if( _ver == null )
		{
			_ver = new Dictionary<int, int>();
		}
	}

	/// <summary>
	/// STREAMINGバージョンファイルの保存
	/// </summary>
	public void SaveVersionData()
	{
		if( _ver != null )
		{
			CsaveData.SaveData( ePath.cache, cVersionFileName, _ver );
		};
	}

	/// <summary>
	/// sound
	/// </summary>
	public void Request( int soundID )
	{
		// IDs are looked up in the normal sound table first, then in the event table; an ID found
		// in neither, or not flagged as streaming, is ignored.
		ZDS_TSoundList soundlist = CdataTable.Instance.GetSoundList( soundID );
		if( soundlist == null )
		{
			soundlist = CdataTable.Instance.GetEventSoundList( soundID );
		}
		if( soundlist == null )
		{
			return;
		}
		if( soundlist.streaming == 0 )
		{
			return;
		}
		// A duplicate request is ignored, so the existing entry keeps its state.
		if( _streamingDic.ContainsKey( soundID ) == false )
		{
			CstreamingInfo	info = new CstreamingInfo();
			info.soundID = soundID;
			info.state = eState.non;
			_streamingDic.Add( soundID, info );
		}
	}

	/// <summary>
	/// STREAMINGファイルの個別ダウンロード
	/// キャッシュが無かったら
	/// </summary>
	private void DownloadStreaming( int soundID, ZDS_TSoundList soundlist, ref CstreamingInfo info, ref Dictionary<int, int> ver )
	{
		if( soundlist.streaming == 0 )
		{
			return;
		}

		// The cached copy is valid only if a version is recorded for this ID and is not older than
		// the table's; for example recorded 2 against table 3 forces a download.
		string	filepath = Cpath.GetPath( ePath.cache ) + "/" + soundlist.filename + ".awb";
		bool result = File.Exists( filepath );
		if( result == true )
		{
			//更新されていないか確認する
			if( ver.ContainsKey( soundID ) == false || ver[soundID] < soundlist.ver )
			{
				result = false;
			}
		}
		if( result == false )
		{
			info.state = eState.download;
			info.wait = 0;
		}
		else
		{
			info.state = eState.success;
			info.wait = 0;
		}
	}

	/// <summary>
	/// キャッチしているSTREAMINGファイル郡を非同期でダウンロード
	/// </summary>
	public void Download()
	{
		CstreamingInfo info = null;
		ZDS_TSoundList soundlist = null;
		List<int> eraseKeyList = new List<int>();
		// The download total starts at every queued entry and drops below by the number already
		// satisfied from cache.
		_downloadNum = _streamingDic.Keys.Count;
		_downloadedCount = 0;
		_progress = 0;
		foreach( int id in _streamingDic.Keys )
		{
			info = _streamingDic[id];
			soundlist = CdataTable.Instance.GetSoundList( id );
			if( soundlist == null )
			{
				soundlist = CdataTable.Instance.GetEventSoundList( id );
			}
			// Entries already downloading or done keep their state, so calling Download again does
			// not restart them.
			if( info.state != eState.download && info.state != eState.success )
			{
				// キャッシュされているAssetBundleをチェック
				DownloadStreaming( id, soundlist, ref info, ref _ver );
			}
			// キャッシュにあるのでリストから消去
			if( info.state == eState.success )
			{
				eraseKeyList.Add( id );
			}
		}
		// キャッシュにあるので消去
		for( int i = 0 ; i < eraseKeyList.Count ; i ++ )
		{
			// Removal happens after the loop because a Dictionary cannot be changed while it is
			// being enumerated.
			_streamingDic.Remove( eraseKeyList[i] );
		}

		_downloadNum -= eraseKeyList.Count;
		//キャッシュファイルしかないので強制で終了させる
		if( _downloadNum <= 0 )
		{
			// With nothing left to fetch, progress jumps to complete because Update only
			// recomputes it when _downloadNum is above zero.
			_progress = 1;
		}
	}

	/// <summary>
	/// 指定の種類のSTREAMINGファイル郡を非同期でダウンロード
	/// </summary>
	public void Download( eDownload downloadNo )
	{
		List<ZDS_TSoundList> list = CdataTable.Instance.GetSoundList();
		for( int i = 0 ; i < list.Count ; i ++ )
		{
			// Only entries whose download level is at or below the given kind are queued; with
			// downloadNo cast to 2, levels 0, 1 and 2 are requested.
			if( list[i].download > (int)( downloadNo ) )
			{
				continue;
			}
			Request( list[i].seNo );
		}
		Download();
	}

	/// <summary>
	/// 実行中のダウンロードをキャンセル
	/// </summary>
	public void CancelAll()
	{
		_assetBundleMgr.Cancel();

		foreach( int id in _streamingDic.Keys )
		{
			CstreamingInfo	info = _streamingDic[id];
			// Unfinished entries go back to non, which Run ignores and IsEnd reports as ended; a
			// later Download passes them through DownloadStreaming again, which resets wait.
			if( info.state != eState.success && info.state != eState.failure )
			{
				info.state = eState.non;
			}
		}
	}

	/// <summary>
	/// キャンセル中か
	/// </summary>
	public bool IsCancel()
	{
		return _assetBundleMgr.IsCancel();
	}

	/// <summary>
	/// 成功判定
	/// </summary>
	public bool IsSuccess( int soundID )
	{
		bool result = false;
		// An ID not in the list counts as success, since entries leave the list when found in
		// cache or downloaded.
		if( _streamingDic.ContainsKey( soundID ) == true )
		{
			CstreamingInfo	info = _streamingDic[soundID];
			if( info.state == eState.success )
			{
				result = true;
			}
		}
		else
		{
			//キャッシュにある
			result = true;
		}
		return result;
	}

	/// <summary>
	/// 終了判定
	/// </summary>
	public bool IsEnd( int soundID, bool error = false )
	{
		bool result = false;
		if( _streamingDic.ContainsKey( soundID ) == true )
		{
			CstreamingInfo	info = _streamingDic[soundID];
			// Non counts as ended so cancelled or never-started entries do not block; failure ends
			// only when the caller passes error as true.
			if( info.state == eState.non || info.state == eState.success )
			{
				result = true;
			}
			if( info.state == eState.failure && error == true )
			{
				result = true;
			}
		}
		else
		{
			//キャッシュにある
			result = true;
		}
		return result;
	}

	/// <summary>
	/// 終了判定
	/// </summary>
	public bool IsEnd( bool error = false )
	{
		// An empty list is reported as ended.
		bool result = true;
		foreach( int id in _streamingDic.Keys )
		{
			if( IsEnd( id, error ) == false )
			{
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// エラー判定
	/// </summary>
	public bool IsError( int soundID )
	{
		bool result = false;
		if( _streamingDic.ContainsKey( soundID ) == true )
		{
			CstreamingInfo	info = _streamingDic[soundID];
			if( info.state == eState.failure )
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// エラー判定
	/// </summary>
	public bool IsError()
	{
		bool result = false;
		foreach( int id in _streamingDic.Keys )
		{
			if( IsError( id ) == true )
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// ダウンロード対象数の取得
	/// </summary>
	public int GetRequestCount()
	{
		return _streamingDic.Count;
	}

	/// <summary>
	/// ダウンロード対象数の取得
	/// </summary>
	public int GetDownloadCount()
	{
		return _downloadNum;
	}

	/// <summary>
	/// ダウンロード済み個数取得
	/// </summary>
	public int GetDownloadedCount()
	{
		return _downloadedCount;
	}

	/// <summary>
	/// ダウンロードの進行度合
	/// </summary>
	public float Progress { get{ return _progress; } }

	private void DispDownloadFileLog()
	{

	}

	[SerializeField]
	private bool		_dispDownloadLog;

	public void DispLog()
	{
	}

	/// <summary>
	/// Sound ID to the version last downloaded into the cache, saved to and loaded from the cache
	/// file.
	/// </summary>
	private Dictionary<int, int>	_ver;

	/// <summary>
	/// Path segment inserted between the base URL and the Sound folder when building download URLs.
	/// </summary>
	private string		_dataVerCode;
	private	Dictionary<int, CstreamingInfo> _streamingDic;
	private int _downloadNum;
	private int _downloadedCount = 0;
	private float _progress = 0f;

	public void Init()
	{
		LoadVersionData();
		_dataVerCode = "v02201100";
	}

	private void Run( CstreamingInfo info, ZDS_TSoundList soundlist )
	{
		eState state = info.state;

		switch( state )
		{
			case eState.non:
				break;
			case eState.download:
			{
				// wait is a one-shot flag: 0 means the request is still to be issued, 1 means the
				// bundle is being polled each frame.
				if( info.wait == 0 )
				{
					info.assetBundle = _assetBundleMgr.Download( LorvariaHttp.GetAWSUrl() + _url + "/" + _dataVerCode + "/Sound", soundlist.filename + ".awb" );
					info.wait = 1;
				}
				else
				{
					if( info.assetBundle.GetState() == eAssetState.success )
					{
						info.state = eState.success;
						info.wait = 0;
						info.assetBundle.Unload( false );

						//ssav更新
						if( _ver.ContainsKey( soundlist.seNo ) == true )
						{
							if( _ver[soundlist.seNo] < soundlist.ver )
							{
								_ver[soundlist.seNo] = soundlist.ver;
							}
						}
						else
						{
							_ver.Add( soundlist.seNo, soundlist.ver );
						}
					}
					else if( info.assetBundle.GetState() == eAssetState.failure )
					{
						info.state = eState.failure;
						info.wait = 0;
					}
				}
			}
			break;
		}
	}

	private void Awake()
	{
		DontDestroyOnLoad( this.gameObject );

		_assetBundleMgr = this.gameObject.GetComponent<CassetBundleManager>();
		_streamingDic = new Dictionary<int, CstreamingInfo>();
	}

	private void Update()
	{
		bool error = false;
		float progres = 0f;

		// Progress example: with _downloadNum 4, one finished and one bundle at 0.5, this gives
		// 1/4 + 0.5/4 = 0.375.
		foreach( int id in _streamingDic.Keys )
		{
			CstreamingInfo	info = _streamingDic[id];
			ZDS_TSoundList soundlist = CdataTable.Instance.GetSoundList( id );
			if( soundlist == null )
			{
				soundlist = CdataTable.Instance.GetEventSoundList( id );
			}
			eState prevState = info.state;
			Run( info, soundlist );
			if( info.state == eState.success )
			{
				//ダウンロード成功なのでリストから消去
				_streamingDic.Remove(id);
				_downloadedCount ++;
				// Removing an entry invalidates the enumerator, so the loop stops here and the
				// remaining entries are handled on the next frame.
				break;
			}
			if( info.state == eState.failure && prevState != eState.failure )
			{
				// A failure stays in the list, so IsError reports it, and is counted once.
				_downloadedCount ++;
				error = true;
			}
			if( info.state == eState.download && info.assetBundle != null )
			{
				// Each in-flight bundle adds its fraction scaled by the total, so a finished file
				// and an active one both weigh 1/_downloadNum.
				progres += info.assetBundle.progress / (float)(_downloadNum);
			}
		}

		if( _downloadNum > 0 )
		{
			_progress = (float)(_downloadedCount) / (float)(_downloadNum) + progres;
		}

		if( _dispDownloadLog )
		{
			_dispDownloadLog = false;
			DispDownloadFileLog();
		}
	}

	private enum eState
	{
		non			= -1,
		download	=  0,
		success		=  1,
		failure		=  2,
	}

	private class CstreamingInfo
	{
		public int						soundID;
		public eState					state;
		public byte						wait;
		public CassetBundle			assetBundle;
	}

	private void OnDestroy()
	{
		// Clearing the static lets a later Initialize create a new manager.
		_streamingManager = null;
	}
}
