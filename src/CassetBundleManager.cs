/*
 * Runs queued CassetBundle jobs one at a time on the Unity frame loop. Load and LoadAsset return
 * synchronous jobs already finished and queue only the async ones, while Download always queues.
 * Each frame, Update looks at the head of _list. Once the head has finished, Update removes it
 * along with every cancelled entry, unloading those cancelled entries. If the new head is still in
 * state non, Update starts the coroutine that matches its process kind. Callers poll IsEnd,
 * GetCount or the job's own state to learn when work is done.
 */
using System.Collections.Generic;
using UnityEngine;

// アセットバンドルの管理クラス
public class CassetBundleManager : MonoBehaviour
{
    /// <summary>
    /// Job queue; only the entry at index 0 is ever running.
    /// </summary>
    protected List<CassetBundle>    _list;
    // Use this for initialization

    void Awake()
    {
        _list = new List<CassetBundle>();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if( _list.Count>0 )
        {
            // 終了済みのタスクを削除し、カレントタスクを実行状態へ
            eAssetState state = _list[0].GetState();
            // Any state other than non and load (success, failure or cancel) counts as finished.
            if( state != eAssetState.non && state != eAssetState.load )
            {
                // 終了した場合はカレントのコルーチンを無効
                _list[0].coroutine = null;

                // リストから除外
                for( int i=_list.Count-1; i>=0; i-- )
                {
                    if( _list[i].cancel )
                    {
                        _list[i].Unload(true);
                    }
                    if( i==0 || _list[i].cancel )
                    {
                        _list.RemoveAt(i);
                    }
                }
            }
            if( _list.Count>0 )
            {
                state = _list[0].GetState();
                // Starting only from non keeps an already running head from being started twice.
                if (state==eAssetState.non)
                {
                    // 処理の種類でコルーチンを使い分ける
                    // 開始の場合のみstartCoroutineとする
                    if( _list[0].process == CassetBundle.eProcess.download )
                    {
                        _list[0].coroutine = StartCoroutine(_list[0].DownloadCoroutine());
                    }
                    else if( _list[0].process == CassetBundle.eProcess.load )
                    {
                        _list[0].coroutine = StartCoroutine(_list[0].LoadCoroutine());
                    }
                    else
                    {
                        // Every other process kind, here asset, goes to LoadAssetCoroutine.
                        _list[0].coroutine = StartCoroutine(_list[0].LoadAssetCoroutine());
                    }
                }
            }
        }
    }

    /// <summary>
    /// アセットをロードして、アセットバンドルを返す
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public virtual CassetBundle Load(ePath path, string filename, bool async)
    {
        CassetBundle assetBundle = new CassetBundle();
        assetBundle.Load( path, filename, async );
        // A synchronous load is already finished and never enters the queue.
        if( async )
        {
            _list.Add(assetBundle);
        }
        return assetBundle;
    }

    /// <summary>
    /// アセットを取得して、アセットバンドルを返す
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public CassetBundle LoadAsset(CassetBundle assetBundle, string filename, bool async)
    {
        // When LoadAsset returns false because no bundle is loaded, nothing is queued and the same
        // object comes back with its state unchanged.
        if( assetBundle.LoadAsset(filename, async) )
        {
            if( async )
            {
                _list.Add(assetBundle);
            }
        }
        return assetBundle;
    }

    /// <summary>
    /// url と filenameを指定してバンドルファイルをダウンロードする
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public CassetBundle Download( string url, string filename )
    {
        CassetBundle    bundle = new CassetBundle();
        bundle.Download( url, filename );
        // Downloads have no synchronous path, so they are always queued.
        _list.Add(bundle);
        return bundle;
    }

    /// <summary>
    /// ロード（ダウンロード）終了の確認
    /// </summary>
    /// <returns></returns>
    public bool IsEnd()
    {
        // The last job leaves the queue only on the frame after it finishes, so IsEnd can lag by
        // one frame.
        return (_list.Count==0);
    }

    /// <summary>
    /// 処理中アセットバンドル数を返す
    /// </summary>
    /// <returns></returns>
    public int GetCount()
    {
        return _list.Count;
    }

    /// <summary>
    /// 指定のアセットバンドルのロード（ダウンロード）をキャンセルする
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public void Cancel(CassetBundle assetBundle)
    {
        for( int i=0; i<_list.Count; ++i )
        {
            // Matches by reference and marks only the first hit; a job not in the queue is
            // ignored.
            if( _list[i] == assetBundle )
            {
                _list[i].cancel = true;
                break;
            }
        }
    }

    /// <summary>
    /// 指定の番地のアセットバンドルのロード（ダウンロード）がキャンセル済みか確認
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public bool IsCancel(CassetBundle assetBundle)
    {
        bool bRet = false;
        for( int i=0; i<_list.Count; ++i )
        {
            if( _list[i] == assetBundle && _list[i].cancel )
            {
                bRet = true;
                break;
            }
        }
        return bRet;
    }

    /// <summary>
    /// ロード（ダウンロード）を全てキャンセルする
    /// </summary>
    /// <returns></returns>
    public void Cancel()
    {
        for( int i=0; i<_list.Count; ++i )
        {
            _list[i].cancel = true;
        }
    }

    /// <summary>
    /// ロード（ダウンロード）が全てキャンセル済みか確認
    /// </summary>
    /// <returns></returns>
    public bool IsCancel()
    {
        bool bRet = false;
        // Returns true if at least one queued entry is marked; an empty queue gives false.
        for( int i=0; i<_list.Count; ++i )
        {
            if( _list[i].cancel )
            {
                bRet = true;
                break;
            }
        }
        return bRet;
    }
};
