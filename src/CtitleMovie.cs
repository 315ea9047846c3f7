/*
 * Plays a title movie from the cache while resource and streaming downloads start, then hands
 * control to the title flow. Run goes from start to play when IsMovieExist reports the movie
 * downloaded and newest, otherwise straight to nextflow. During play, _downloadState chains a
 * resource download and then a streaming download, each chosen as tutorial or normal by
 * IsTutorial. A fix press on the touch pad, or the player reaching PlayEnd or Stop, moves to
 * nextflow. That state calls EndProc once and disables input. The static members check for and
 * request the movie by MovieResourceID.
 */
using CriMana;
using UnityEngine;

public class CtitleMovie : CflowBase
{
    /// <summary>
    /// 定数
    /// </summary>
    enum eGui
    {
        menuDebug = 0,
        num,
    }

    enum eInput
    {
        input = 0,
        scroll,
    }

    enum eStateType
    {
        main = 0,
    }

    enum eState
    {
        non = -1,
        start = 0,
        play,
        nextflow,
        end,
    }
    /// <summary>
    /// Steps of the download chain run while the movie plays; end means nothing more is requested.
    /// </summary>
    enum eDownloadState
    {
        non = 0,
        resource,
        streaming,

        end,
    }
    /// <summary>
    /// Shared by the movie-list lookup in Run and the static existence check and download request.
    /// </summary>
    static int MovieResourceID = 1;

    /// <summary>
    /// 変数
    /// </summary>
    eState _state;
    float _time;
    bool _pause;

    [SerializeField] prironor.ui.CmtUIEventSystem[]   _input = null;
    [SerializeField] CbuttonCtrl                _touchPad = null;

    [SerializeField] CriManaMovieController     _moviePrefab = null;
    [SerializeField] Transform                  _movieParent = null;

    private CriManaMovieController _movie = null;
    /// <summary>
    /// Defaults to non, so the first play frame starts the resource download.
    /// </summary>
    eDownloadState _downloadState;
    /// <summary>
    /// 関数
    /// </summary>
    #region 関数
    /// <summary>
    /// ステートの変更
    /// </summary>
    void SetState(eState state)
    {
        _state = state;
        _time = 0;
    }

    /// <summary>
    /// 初期設定
    /// </summary>
    void Setting()
    {
        // 入力
        SetInput(_input[(int)eInput.input]);
        SetScrollInput(_input[(int)eInput.scroll]);

        // The touch pad reads the main input system, which nextflow later disables.
        _touchPad.SetEventSystem(_input[(int)eInput.input]);

        FadeIn(0.25f);

        SetState(eState.start);
    }

    #endregion

    /// <summary>
    /// コールバック
    /// </summary>
    #region コールバック
    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Init()
    {
        _flowMgr.AttachFlow(eFlowList.title_movie, this);
        _state = eState.non;
        _time = 0;

        // ムービーの生成
        GameObject movieObj = GameObject.Instantiate(_moviePrefab.gameObject);
        // The movie object is rotated -90 degrees about Z and parented without keeping world
        // position, so it takes _movieParent's space.
        movieObj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -90.0f);
        movieObj.transform.SetParent(_movieParent, false);
        _movie = movieObj.GetComponent<CriManaMovieController>();
        _pause = false;
    }

    /// <summary>
    /// 終了
    /// </summary>
    protected override void Term()
    {
        _flowMgr.DetachFlow(eFlowList.title_movie, false);
    }

    /// <summary>
    /// プロセスの開始
    /// </summary>
    protected override void Begin()
    {
        Setting();
    }

    /// <summary>
    /// 実行
    /// </summary>
    protected override void Run()
    {
        float deltaTime = Ctime.GetUpdate();

        if (_pause)
        {
            deltaTime = 0;
        }

        switch (_state)
        {
            // 開始
            case eState.start:

                // ムービーのファイルが有るか
                if (IsMovieExist() == true)
                {
                    // プレイヤーの定義
                    ZDS_TMovieList data = CdataTable.Instance.GetMovieList(MovieResourceID);
                    // The file is read from the cache folder under the movie list's filename with
                    // a .usme extension.
                    string path = System.IO.Path.Combine(Cpath.GetPath(ePath.cache), data.filename + ".usme");
                    _movie.player.SetFile(null, path);
                    _movie.player.Loop(false);
                    // Plays once at the menu BGM volume from the options.
                    _movie.player.SetVolume(CmenuStatus.option.menuBgmVolume);
                    _movie.Play();

                    SetState(eState.play);
                }
                else
                {
                    SetState(eState.nextflow);
                }
                break;

            // 再生中
            case eState.play:


                // ダウンロードの分岐
                switch (_downloadState)
                {
                    case eDownloadState.non:
                        // The state advances before the request, so the download is issued only
                        // once.
                        _downloadState = eDownloadState.resource;

                        if(IsTutorial() == true)
                        {
                            CresourceManager.Instance.Download(eDownload.tutorial);
                        }
                        else
                        {
                            CresourceManager.Instance.Download(eDownload.download);
                        }
                        break;

                    case eDownloadState.resource:
                        if (CresourceManager.Instance.IsEndDownload())
                        {
                            // The streaming download starts only after the resource download
                            // reports it has ended.
                            _downloadState = eDownloadState.streaming;

                            if (IsTutorial() == true)
                            {
                                CstreamingManager.Instance.Download(eDownload.tutorial);
                            }
                            else
                            {
                                CstreamingManager.Instance.Download(eDownload.download);
                            }
                        }
                        break;

                    case eDownloadState.streaming:
                        if (CstreamingManager.Instance.IsEnd() == true)
                        {
                            // After end, no branch of this switch issues further requests.
                            _downloadState = eDownloadState.end;
                        }
                        break;
                }


                // ムービーパッド
                if (_touchPad.ChangeButtonState(eButtonState.fix))
                {
                    // A fix press on the pad leaves before the movie ends.
                    SetState(eState.nextflow);
                }
                else if (_movie.player.status == Player.Status.PlayEnd
                    || _movie.player.status == Player.Status.Stop)
                {
                    // Natural end and a stopped player both move on.
                    SetState(eState.nextflow);
                }
                break;


            // 次シーン
            case eState.nextflow:
                // Fades out over 0.25 into the title flow and disables every input; moving to end
                // stops this branch from running again.
                EndProc(eFlowList.title, 0f, 0.25f, true);
                for (int i = 0; i < _input.Length; i++)
                {
                    _input[i].Enabled = false;
                }

                SetState(eState.end);

                break;

            // 終了
            case eState.end:
                // Idle until the flow manager switches flows.
                break;

            default:
                break;
        }

        _time += deltaTime;
    }

    /// <summary>
    /// UI計算
    /// </summary>
    protected override void CalcGui()
    {

    }
    #endregion

    #region 外部
    public static bool IsMovieExist()
    {
		// AssetBundleの方が新しくて、ファイルが存在しているか
		bool download = CmovieDownloader.Instance.IsDownloadedAndNewest(MovieResourceID);

		// The downloader's result decides whether the movie is played or skipped.
		return (download);
    }

    public static void MovieDownload()
    {
        // The movie ID is registered with the downloader before the download is started.
        CmovieDownloader.Instance.Request(MovieResourceID);

        CmovieDownloader.Instance.Download();
    }
    #endregion
}
