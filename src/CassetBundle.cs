/*
 * Tracks one AssetBundle job: loading a bundle from a local folder, loading one asset from that
 * bundle, or downloading a bundle file into the cache folder. Load, LoadAsset and Download store
 * the target, set the process kind and reset the state to non. The synchronous branches finish at
 * once. Otherwise the matching coroutine (LoadCoroutine, LoadAssetCoroutine or DownloadCoroutine)
 * must be started later, and it reads the stored fields. Each coroutine sets the state to load
 * while it runs and then to success, failure or cancel. The cancel flag is polled only by
 * DownloadCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ロードしたAssetBundleの管理クラス
public class CassetBundle
{
    //===============================================================================
    // 定義(定数、列挙、構造体)
    //===============================================================================
    /// <summary>
    /// 処理実行中のコルーチンの種類
    /// </summary>
    public enum eProcess
    {
        download,   // ダウンロード
        load,       // ロード
        asset,      // アセット
    }

    /// <summary>
    /// Slots for timing measurements. num is the number of slots, not a slot itself.
    /// </summary>
    public enum eTime
    {
        download,   // ダウンロード
        load,       // ロード
        asset,      // アセット
        etc01,      // その他
        etc02,      // その他
        etc03,      // その他
        num,        // 計測項目数
    }

    //===============================================================================
    // パブリック関数
    //===============================================================================
    public CassetBundle()
    {
        // _progress and _cancel are not set here and keep their defaults of 0 and false.
        _state      = eAssetState.non;
        _url        = null;
        _filename   = null;
        _assetBundle= null;
        _asset      = null;
    }

    /// <summary>
    /// 時間計測開始位置を取得
    /// </summary>
    /// <returns></returns>
    protected float StartTime(int timeNo)
    {
        // StartTime always returns 0 and EndTime stores nothing, so GetTime returns 0 for every
        // slot.
        return 0.0f;
    }
    /// <summary>
    /// 時間計測終了位置で計測時間を設定
    /// </summary>
    /// <returns></returns>
    protected void EndTime(int timeNo, float startTime)
    {
    }

    public float GetTime(int timeNo)
    {
        return 0.0f;
    }

    // ロード状態を返す
    public eAssetState GetState()
    {
        return _state;
    }

    /// <summary>
    /// アセットバンドルを返す
    /// </summary>
    public AssetBundle assetBundle
    {
        get { return _assetBundle; }
    }

    /// <summary>
    /// アセットを返す
    /// </summary>
    public UnityEngine.Object asset
    {
        get { return _asset; }
    }

    /// <summary>
    /// 進捗を返す
    /// </summary>
    public float progress
    {
        get { return _progress; }
    }

    /// <summary>
    /// コルーチンを返す
    /// </summary>
    public Coroutine coroutine
    {
        get { return _coroutine; }
        set { _coroutine = value; }
    }

    /// <summary>
    /// 処理の種類を返す
    /// </summary>
    public eProcess process
    {
        get { return _process; }
    }

    /// <summary>
    /// ファイル名を返す
    /// </summary>
    public string filename
    {
        get { return _filename; }
    }

    /// <summary>
    /// Cancelを返す
    /// </summary>
    public bool cancel
    {
        set { _cancel = value; }
        get { return _cancel; }
    }

    /// <summary>
    /// unloadを実行する
    /// </summary>
    /// <returns></returns>
    public void Unload(bool all)
    {
        // With all false, the bundle reference is kept after the unload; only Unload(true) clears
        // it.
        if( _assetBundle!=null )
        {
            _assetBundle.Unload(all);
        }
        if( all )
        {
            _assetBundle = null;
        }
    }

    /// <summary>
    /// assetBundleをロード
    /// </summary>
    /// <returns></returns>
    public virtual void Load(ePath path, string filename, bool async )
    {
        // The state is reset to non because the manager starts a coroutine for a queued job only
        // while its state is non.
        _state   = eAssetState.non;
        _process = eProcess.load;
        _filename= filename;
        _url = Cpath.GetPath(path);
        // For ePath.data the path from Cpath is replaced with one built from Application.dataPath:
        // "/Raw" on iOS, else "!assets", the in-archive asset folder on Android builds.
        if( path==ePath.data )
        {
            _url = Application.dataPath + (Application.platform == RuntimePlatform.IPhonePlayer ? "/Raw" : "!assets");
        }

        // When async is true, only _url and _filename are stored here. The state stays non until
        // LoadCoroutine runs and reads them.
        if( !async )
        {
            // 同期でロード
            _assetBundle = AssetBundle.LoadFromFile(_url + "/" + _filename);
            // Comparing against a typed null uses Unity's object equality, so a destroyed bundle
            // also counts as a failure.
            if( _assetBundle!=(AssetBundle)null )
            {
                _state=eAssetState.success;
            }
            else
            {
                _state=eAssetState.failure;
            }
        }
        else
        {
            // 非同期のためどうにかする
        }
    }

    public virtual IEnumerator LoadCoroutine()
    {
        _state=eAssetState.load;
        // For ePath.data on iOS with filename "a", the request path is dataPath + "/Raw/a".
        AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(_url + "/" + _filename);
        yield return request;
        _assetBundle = request.assetBundle;
		if (_assetBundle != (AssetBundle)null)
		{
			_state = eAssetState.success;
		}
		else
		{
			_state = eAssetState.failure;
		}
	}

    /// <summary>
    /// アセットをロードする
    /// </summary>
    /// <returns></returns>
    public bool LoadAsset(string filename, bool async)
    {
        // Returns false without touching the state, and the manager then does not queue the job.
        if( _assetBundle==null )
        {
            Debug.LogWarning("アセットがロードされていません");
            return false;
        }
        _state   = eAssetState.non;
        _process = eProcess.asset;
        // _filename is overwritten with the asset name. From now on the filename property returns
        // that name, and LoadAssetCoroutine uses it.
        _filename= filename;
        if( !async )
        {
            // 同期で取得
            _asset = _assetBundle.LoadAsset(_filename);
            if( _asset!=(UnityEngine.Object)null )
            {
                _state=eAssetState.success;
            }
            else
            {
                _state=eAssetState.failure;
            }
        }
        else
        {
            // 非同期のためどうにかする
        }
        return true;
    }

    /// <summary>
    /// Relies on LoadAsset having checked that _assetBundle is not null.
    /// </summary>
    public IEnumerator LoadAssetCoroutine()
    {
        _state=eAssetState.load;
        AssetBundleRequest request = _assetBundle.LoadAssetAsync(_filename);
        yield return request;
        _asset = request.asset;
        if( _asset!=(UnityEngine.Object)null )
        {
            _state=eAssetState.success;
        }
        else
        {
            _state=eAssetState.failure;
        }
    }

    /// <summary>
    /// ダウンロード
    /// </summary>
    /// <returns></returns>
    public void Download(string url, string filename)
    {
        // Only records the job; no network traffic happens until DownloadCoroutine runs.
        _state   = eAssetState.non;
        _process = eProcess.download;
        _progress= 0.0f;
        _url     = url;
        _filename= filename;
    }

    public IEnumerator DownloadCoroutine()
    {
        _state = eAssetState.load;
        // The file is saved in the cache folder under the same name, replacing any earlier copy.
        string save = Cpath.GetPath(ePath.cache) + "/" + _filename;
        // A hash of the current time is appended as a query, so the request URL differs from one
        // call to the next.
        string path = _url + "/" + _filename+"?time="+DateTime.Now.GetHashCode();
        using (WWW www = new WWW(path))
        {
            while( !www.isDone )
            {
                // Cancel is checked once per frame. Breaking out leaves the request unfinished and
                // skips saving.
                if( _cancel )
                {
                    break;
                }
                _progress = www.progress;
                yield return null;
            }
            // Errors are checked before cancel. The exception ends the coroutine, but the state is
            // already failure, so the manager still treats the job as finished.
            if( www.error != null )
            {
                _state = eAssetState.failure;
                throw new Exception("WWW download had an error: " + www.error);
            }
            if( _cancel )
            {
                www.Dispose();
                _state = eAssetState.cancel;
            }
            else
            {
                // The old file is deleted first, then the whole downloaded body is written in one
                // call.
                System.IO.File.Delete(save);
                System.IO.File.WriteAllBytes(save, www.bytes);
                www.Dispose();
                _state = eAssetState.success;
            }
        }
        yield return null;
    }

    protected eAssetState   _state;         // エラー状態
    protected string        _url;           // アセットバンドルのURL
    protected string        _filename;      // ダウンロードしたファイル(アセットバンドル)の名前
    protected AssetBundle   _assetBundle;   // ロードしたアセットバンドル
    protected UnityEngine.Object _asset;    // ロードしたアセット
    protected float         _progress;      // ダウンロード進捗
    /// <summary>
    /// Set from outside through the cancel property. The manager also reads it to drop and unload
    /// queued jobs.
    /// </summary>
    protected bool          _cancel;        // true:キャンセル
    protected eProcess      _process;       // 処理実行中のコルーチンの種類
    protected Coroutine     _coroutine;     // コルーチン
}
