/*
 * Runs a loading screen as a state machine that advances at most one step per Run call, each step
 * waiting for the resource manager, the streaming manager or the server to report completion. The
 * main path goes through the resource download, streaming data, the master data index and each
 * table, a chain of list requests, optional reloading of the file, sound and movie lists, and the
 * telop list. It then ends in a resume prompt or a move to the next flow. Setting, called from
 * Begin, fetches the tip sprites that LoadFile queued, resets the GUI and picks the first state;
 * after the splash flow only the title movie is downloaded. One gauge shows progress across all
 * stages, and _time drives both state timing and tip rotation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using prironor.ui;

public class Cdownload : CflowBase
{
	/// <summary>
	/// Only slot 0 is used; Setting and Run both fetch the GUI through GetGui(0) and cast it to
	/// CguiDlDispFull.
	/// </summary>
	enum eGui
	{
		download = 0, //< ƒ_ƒEƒ“ƒچپ[ƒhNUI
		num //< GUI گ”
	}

    /// <summary>
    /// Order matters: the gauge code at the end of Run treats every state from download up to, but
    /// not including, movie_check as the master data phase. A new state must be placed on the right
    /// side of movie_check to get the intended gauge. non is the value Init sets so Run does
    /// nothing useful before Setting picks a real state.
    /// </summary>
    enum eState
    {
        non = -1,
        aaaaaaa,
        bbbbbbb,
        start,
        index,
        download,
        god,
		chara,
        bg,
        cos,
        enemy,
		init_deck,
        deck,
        stamina,
		title,
		telop,	// // ‚®‚ç‚ق‚µژو“¾

		filelist_start,
		filelist,
		filelist_init,
		soundlist,
		eventsoundlist,
		movielist,
		list_end,
		
		item,

        resume,
        resume_dlg,
        
        end,

        movie_check,
        movie_download,
    }

    enum eStateType
    {
        main = 0
    }
    
    eState _state;			//< ڈَ‘شٹا—‌ Œ»چف‚جڈَ‘ش
    /// <summary>
    /// Seconds since the last SetState or tip change, advanced at the end of each Run; it is also
    /// the timer for rotating tips.
    /// </summary>
    float _time;			//< ڈQپ[ƒ€“à‘{ژZ—pڈ‡ٹشƒJƒEƒ“ƒ^

	/// <summary>
	/// Count of list requests that have completed, divided by cRequestNum to weight the last part
	/// of the gauge.
	/// </summary>
	int _requestNum;
    /// <summary>
    /// Number of master data types to fetch; Setting sets it to 71, so the download state requests
    /// types 0 to 70.
    /// </summary>
    int _total;				//< ƒ}ƒXƒ^پ[ƒfپ[ƒ^گ”
	/// <summary>
	/// Value returned by CresourceManager.Download; only a value above zero is used as a progress
	/// handle, and _download + _stream above zero selects the gauge weighting.
	/// </summary>
	int _download;
	/// <summary>
	/// Expected streaming file count; start waits until the downloaded count reaches it.
	/// </summary>
	int _stream;

    /// <summary>
    /// Index of the next master data type to request; it is also the numerator of the master data
    /// gauge.
    /// </summary>
    int _now;				//< DLofپ[ƒ}ƒXƒ^” (ƒLƒƒƒ‰ڈî•ٌ)
    int _initDeck;			//< ڈ‰گٹƒfƒbƒLDL‚جڈˆ—‌”
    /// <summary>
    /// Divisor for _requestNum in the gauge; as a float it keeps the division fractional, for
    /// example 3 / 15 = 0.2.
    /// </summary>
    const float cRequestNum = 15f;

	/// <summary>
	/// Indexed by deck slot in init_deck, giving the CcharaBox and CgodBox keys whose unique IDs
	/// are placed in that slot.
	/// </summary>
	readonly int[] _sortNo = { 3, 4, 5 };

    /// <summary>
    /// Index into _tipsTex of the tip being shown; it wraps to 0 at the array length.
    /// </summary>
    int _current;			//< ⎌ˆà•\ژ¦‚جگط‚è‘ض‚¦‚رگ”
    /// <summary>
    /// Sized to 6 in Init and filled in Setting from the IDs that LoadFile recorded in _fileID, one
    /// per slot.
    /// </summary>
    UnityEngine.Sprite[] _tipsTex;	//< ⎌چsگ”•ڈ‚جگ”
    int[] _fileID;

    /// <summary>
    /// Set only in movie_check; once it is true the master data gauge at the end of Run is skipped,
    /// so only the movie progress writes the gauge.
    /// </summary>
    bool _movie;
    /// <summary>
    /// Cached gauge value for the current download phase; during the movie download it holds
    /// Progress, and it is set to 1 when the movie finishes.
    /// </summary>
    float _tmp;

    [SerializeField] prironor.ui.CmtUIEventSystem _input;


    private eFlowList _nextFlow;

	/// <summary>
	/// Button input; a fix press in Run shows the next tip early.
	/// </summary>
	[SerializeField] private CbuttonCtrl _pad;

	/// <summary>
	/// Every transition goes through here so that _time restarts, which also restarts the
	/// eight-second tip timer.
	/// </summary>
	void SetState(eState state)
	{
		_state = state;
		_time = 0.0f;
	}

	/// <summary>
	/// Wires input to the pad, resets the main GUI state, resolves the tip sprites, shows the first
	/// tip and text, fades in, then chooses the first state.
	/// </summary>
	void Setting()
	{
		SetMainMenuInput( _input );

		// UIƒpƒbƒh‚جEventSystem‚ًگف’è‚·‚é
		_pad.SetEventSystem( _input );

		// گط‘شڈ‰ٹْ‰»
		_stateMgr[(int)eStateType.main].SetState( 0, false );

        // ƒeƒNƒXƒ`ƒƒژو“¾
        for (int i = 0; i < _tipsTex.Length; i++)
        {
            // Reads each sprite whose load LoadFile started, using the resource ID recorded for
            // the same slot.
            _tipsTex[i] = CresourceManager.Instance.GetAsset(_fileID[i]) as UnityEngine.Sprite;
        }

        // ƒeƒNƒXƒ`ƒƒگف’è
        CguiDlDispFull gui = _stateMgr[(int)eStateType.main].GetGui(0) as CguiDlDispFull;
		// Initial GUI content: no background, master text 409 as the explanation, and tip 0.
		gui.SetBG( false );
        gui.SetExplain( Cserver.GetMasterTextText( 409 ) );
        gui.SetTips( _tipsTex[0] );


		FadeIn( 0.25f );

		// Coming from the splash flow, only the title movie is downloaded; any other predecessor
		// runs the full download chain from aaaaaaa.
		if (_flowMgr.GetPrev() == eFlowList.splash) {
			SetState(eState.movie_check);
		}
		else {
			SetState(eState.aaaaaaa);
		}

		// Assigned here, not in Init, so Setting must have run before the download state compares
		// _now with it.
		_total = 71;
	}



    /// <summary>
    /// Queues one load per tip slot with consecutive IDs from 2628 and records each ID so that
    /// Setting and UnloadFile use the same values; for example slot 5 loads 2633.
    /// </summary>
    protected override void LoadFile()
    {
        // ƒeƒNƒXƒ`ƒƒ‚جن“±
        int num = _tipsTex.Length;
        for (int i = 0; i < num; i++)
        {
            int fileID = 2628 + i;
            CresourceManager.Instance.Load(fileID, true, true, -1);
            _fileID[i] = fileID;
        }
    }
    /// <summary>
    /// Unloads only slots with a nonzero ID, so slots that LoadFile never filled are skipped.
    /// </summary>
    protected override void UnloadFile()
    {
        for (int i = 0; i < _fileID.Length; i++)
        {
            if (_fileID[i] != 0)
            {
                CresourceManager.Instance.Unload(_fileID[i], true);
            }
        }
    }


    /// <summary>
    /// Registers this flow under download and creates the tip arrays that LoadFile and Setting
    /// write into; _state non keeps Run inert until Setting sets a real state.
    /// </summary>
    protected override void Init()
	{
		_flowMgr.AttachFlow(eFlowList.download, this);

		_state = eState.non;
		_time = 0.0f;

        _tipsTex = new UnityEngine.Sprite[6];
        _fileID = new int[6];
    }
    /// <summary>
    /// Removes the registration that Init made for the download flow.
    /// </summary>
    protected override void Term()
    {
        _flowMgr.DetachFlow(eFlowList.download, false);
    }

    protected override void Begin()
    {
        Setting();
    }

    /// <summary>
    /// Runs one state step, then the tip timer, then the master data gauge, and finally advances
    /// _time. The gauge block runs after the switch, so during states download to list_end it is
    /// the only code writing the gauge.
    /// </summary>
    protected override void Run()
    {
        float add = Ctime.GetUpdate();

        TextAsset downloaded;
        ZDS_TFileList fileListParam;

        CguiDlDispFull gui = _stateMgr[(int)eStateType.main].GetGui(0) as CguiDlDispFull;

        switch (_state)
        {
            // Starts the tutorial resource set or the normal one and keeps the returned value for
            // progress.
            case eState.aaaaaaa:
				if (IsTutorial()) {
					_download = CresourceManager.Instance.Download (eDownload.tutorial);	//< ƒ}ƒXƒ^پ[ƒfپ[ƒ^‚جDL
				}else {
                	_download = CresourceManager.Instance.Download (eDownload.download);	//< ƒ}ƒXƒ^پ[ƒfپ[ƒ^‚جDL
				}
                SetState (eState.bbbbbbb);
                break;
            case eState.bbbbbbb:
                // A resource error restarts the download by going back to aaaaaaa.
                if (CresourceManager.Instance.IsError ()) {											//< azuregeçژ‚
                    SetState (eState.aaaaaaa);
                } else if (CresourceManager.Instance.IsEndDownload ()) {							//< azureDLڈI—¹
                	if (IsTutorial ()) {
						CstreamingManager.Instance.Download (eDownload.tutorial);					//< streamingŒ`ژ®ƒfپ[ƒ^‚جDL
						_stream = CstreamingManager.Instance.GetDownloadCount ();

					}else {
						CstreamingManager.Instance.Download (eDownload.download);					//< streamingŒ`ژ®ƒfپ[ƒ^‚جDL
						_stream = CstreamingManager.Instance.GetDownloadCount ();
					}

                    SetState (eState.start);
					_tmp = 0.0f;
                }
				// The resource phase fills the first third of the gauge; for example, progress 0.5
				// shows about 0.167.
				if (_download > 0) {
					gui.SetGauge( CresourceManager.Instance.GetDownloadProgress( _download ) * 0.33333f );	//< 33%
				}else {
					gui.SetGauge( 0.0f );
				}
				
				break;
            case eState.start:
                // Waits for the streaming manager to finish and for the downloaded count to reach
                // the expected count; only then is the master data index requested.
                if (CstreamingManager.Instance.IsEnd (false) && CstreamingManager.Instance.GetDownloadedCount() >= _stream) {
                    SetState (eState.index);
                    Cserver.ReceiveMasterDataIndex (true);												//< ƒ}ƒXƒ^–ؑٹش”ٌ“¯ٹْژو“¾
                } else if(CstreamingManager.Instance.IsError())	{
                    SetState (eState.bbbbbbb);
                }
                // With no resource download, streaming covers 0 to 0.67; otherwise it covers 0.33
                // to 0.67. For example, 3 of 6 files with a resource download gives 0.5 * 0.33333
                // + 0.33333, about 0.5.
                if (_stream > 0) {
					if (_download <= 0) {
						gui.SetGauge( (float)CstreamingManager.Instance.GetDownloadedCount () / (float)_stream * 0.66666f );	//< 66%
					}else {
						gui.SetGauge( (float)CstreamingManager.Instance.GetDownloadedCount () / (float)_stream * 0.33333f + 0.33333f );	//< 66%
					}
                } else {
                    gui.SetGauge( 0.0f );
                }
                break;
            case eState.index:
                // Waits for a successful index response before the individual tables are fetched.
                if (Cserver.IsEnd && Cserver.IsSuccess) {
                    SetState (eState.download);
                }
                break;
            case eState.download:
                // One table is requested each time the previous request ended successfully, with
                // _now cast to the data type, so types 0 to 70 go out strictly in order. A
                // response that ends without success leaves the state where it is.
                if (Cserver.IsEnd && Cserver.IsSuccess && _now < _total) {
                    Cserver.ReceiveMasterData((Cserver.eMasterDataType)_now);

                    _now++;
                }
                // After the last table succeeds, the master version is saved and the list chain
                // starts with the god list.
                if (_now == _total && Cserver.IsEnd && Cserver.IsSuccess) {
                  
                    Cserver.SaveMasterVer ();
                    Cserver.ReceiveGodList ();
                    SetState (eState.god);
                }
                break;
            // From here each state waits for the request sent by the previous state, counts it in
            // _requestNum, sends the next request and moves on. A state's name does not always
            // match the request it sends; for example chara sends the costume list, bg the home
            // background list and cos the enemy list.
            case eState.god:
                if (Cserver.IsEnd && Cserver.IsSuccess) {
                    _requestNum++;
                    Cserver.ReceiveCharaList ();
                    SetState (eState.chara);
                }
                break;
				case eState.chara:
				if (Cserver.IsEnd && Cserver.IsSuccess) {
                    _requestNum++;
                    Cserver.ReceiveCostumeList ();
					SetState (eState.bg);
				}
				break;
            case eState.bg:
                if (Cserver.IsEnd && Cserver.IsSuccess) {
                    _requestNum++;
                    Cserver.RequestHomeBgList ();
                    SetState (eState.cos);
                }
                break;
            case eState.cos:
                if (Cserver.IsEnd && Cserver.IsSuccess) {
                    _requestNum++;
                    Cserver.ReceiveEnemyList ();
                    SetState (eState.enemy);
                }
                break;
            case eState.enemy:
                if (Cserver.IsEnd && Cserver.IsSuccess) {
                    _requestNum++;
                    // The deck list is always requested; CsaveData.DeckSet then decides whether a
                    // starter deck must also be sent.
                    Cserver.ReceiveDeckList ();
                    if (CsaveData.DeckSet) {
                        SetState (eState.deck);
                    } else {
                        SetState (eState.init_deck);
                    }
                }
                break;
		// Builds deck 1 from the chara and god records keyed by _sortNo, sends the first three
		// slots with SendSetDeck, and sets DeckSet so later runs go straight to deck.
		case eState.init_deck:
			Cdeck deck = CdeckStatus.GetDeck (1);
            	if (Cserver.IsEnd && Cserver.IsSuccess) {
                	
                	// The loop covers every slot except the last, using _sortNo[i] for slot i.
                	for (int i = 0; i < deck.units.Length - 1; i++) {
						CcharaParam chara = CcharaBox.Instance.GetParam ((int)_sortNo [i]);
						deck.units [i].charaNo = chara.uniqueID;
						
						CgodParam god = CgodBox.Instance.GetParam ((int)_sortNo [i]);
						deck.units [i].godNo = god.uniqueID;
                	}
                	Cserver.SendSetDeck (1, deck.units [0].charaNo, deck.units [1].charaNo, deck.units [2].charaNo,
                		deck.units [0].godNo, deck.units [1].godNo, deck.units [2].godNo);
							SetState (eState.deck);
							CsaveData.DeckSet = true;
                	SetState (eState.deck);
            	}
            	break;
            // Reached from enemy or from init_deck, and waits on whichever deck request was sent
            // last.
            case eState.deck:
                if (Cserver.IsEnd && Cserver.IsSuccess) {
                    _requestNum++;
                    Cserver.RequestGetPlayerStamina ();
                    SetState (eState.stamina);
                }
                break;
            case eState.stamina:
                if (Cserver.IsEnd && Cserver.IsSuccess) {
                    _requestNum++;
                    Cserver.RequestTitleList();

                    SetState(eState.title);
                }
                break;
            case eState.title:
                if (Cserver.IsEnd && Cserver.IsSuccess)
                {
                    _requestNum++;
                    Cserver.ReceiveItemList();
                    SetState(eState.telop);
                }
                break;
			// CmenuStatus.loadFileList chooses the long path that reloads the file, sound, event
			// sound and movie lists, or the short path that goes straight to the telop request.
			case eState.telop:
				if (Cserver.IsEnd && Cserver.IsSuccess) {
                    _requestNum++;
					if (CmenuStatus.loadFileList) {
						SetState (eState.filelist_start);
					} else {
						Cserver.RequestHomeTelopList (0, CmenuStatus.telopVersion);
						SetState (eState.item);
						// The long path adds one to _requestNum in each of filelist_init,
						// eventsoundlist, movielist and list_end; adding 4 here lets the short
						// path reach the same count.
						_requestNum += 4;
					}
				}
				break;

			// Unloading before loading forces the file list asset to be fetched again; filelist
			// then polls until the resource manager is idle.
			case eState.filelist_start:
				fileListParam = CdataTable.Instance.GetFileListList ();

				CresourceManager.Instance.Unload (fileListParam.fileID, true);
				CresourceManager.Instance.Load (fileListParam.fileID, true, false, 0);

				SetState (eState.filelist);
				break;
			case eState.filelist:
				// The loaded text asset is handed to CdataTable, and filelist_init polls until it
				// reports the file list is initialised.
				if (CresourceManager.Instance.IsEnd (false)) {
					fileListParam = CdataTable.Instance.GetFileListList ();

					downloaded = CresourceManager.Instance.GetAsset (fileListParam.fileID) as TextAsset;

					CdataTable.Instance.InitFileList (downloaded);

					SetState (eState.filelist_init);
				}
				break;
			case eState.filelist_init:
				if (CdataTable.Instance.IsEndInitFileList ()) {
	                // Fixed assets 3277, 3278 and 3279 are handled in turn: each state parses the
	                // asset loaded by the previous state and queues the next load, so loading
	                // overlaps with parsing.
	                CresourceManager.Instance.Unload(3277, true);
	                CresourceManager.Instance.Load(3277, true, false, -1);

					SetState (eState.soundlist);
                    _requestNum++;

				}
				break;
			case eState.soundlist:
                if (CresourceManager.Instance.IsEnd (false)) {
					downloaded = CresourceManager.Instance.GetAsset (3277) as TextAsset;

					CdataTable.Instance.InitSoundList (downloaded);

	                CresourceManager.Instance.Unload(3278, true);
	                CresourceManager.Instance.Load(3278, true, false, -1);

					SetState (eState.eventsoundlist);
				}
				break;
			case eState.eventsoundlist:
                // Also waits for the sound list parse started in soundlist, so only one list is
                // parsed at a time.
                if (CresourceManager.Instance.IsEnd (false) && CdataTable.Instance.IsEndInitSoundList()) {
					downloaded = CresourceManager.Instance.GetAsset (3278) as TextAsset;

					CdataTable.Instance.InitEventSoundList (downloaded);

	                CresourceManager.Instance.Unload(3279, true);
	                CresourceManager.Instance.Load(3279, true, false, -1);

					SetState (eState.movielist);
                    _requestNum++;
				}
				break;
			case eState.movielist:
                if (CresourceManager.Instance.IsEnd (false) && CdataTable.Instance.IsEndInitEventSoundList()) {
					downloaded = CresourceManager.Instance.GetAsset (3279) as TextAsset;

					CdataTable.Instance.InitMovieList (downloaded);

					SetState (eState.list_end);
                    _requestNum++;
				}
				break;
			case eState.list_end:
				// Clears loadFileList so later runs take the short path, then requests the telop
				// list just as the short path does.
				if (CdataTable.Instance.IsEndInitMovieList()) {
                    CmenuStatus.loadFileList = false;

                    Cserver.RequestHomeTelopList (0, CmenuStatus.telopVersion);
					SetState (eState.item);
                    _requestNum++;
				}
				break;

			// CloginState.Error being non together with a saved response marks a battle that was
			// left unfinished; the restart request matches the saved multi flag.
			case eState.item:
				if (Cserver.IsEnd && Cserver.IsSuccess) {
                    _requestNum++;
                    CsortState.Initialize ();
                    if (CloginState.Error == CsaveData.eError.non && CgameSaveData.data.response != null) {
                        // 途中からの継続
                        if (CgameSaveData.data.main.multi) {// マルチバトル
                            Cserver.RequestAreaRestartM(CgameSaveData.data.response.userPlayId);
                        } else {// シングルバトル
                            Cserver.RequestAreaRestartS(CgameSaveData.data.response.userPlayId);
                        }
                        SetState(eState.resume);
                    } else {
                        // With no saved battle, EndProc moves to the flow chosen by
                        // CheckTutorialDownLoadFlow with a 0.25 fade.
                        EndProc(CheckTutorialDownLoadFlow(), 0.0f, 0.25f, true);
						SetState (eState.end);
						_requestNum++;
					}
				}
				break;

            case eState.resume:
                if (IsEndServer()) {
                    _requestNum++;
                    // Only a resumable battle outside the tutorial asks the player; inside the
                    // tutorial the flow continues without asking.
                    if (Cserver.resume && !IsNotResumeGame())
                    {
                        if (!IsTutorial())
                        {
                            ClearDialogInfo();
                            RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(321), new sDlgConvBtnInfo[] {
                                new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
                                new sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true)
                            });
                            StartDialog(-900.0f);
                            SetState(eState.resume_dlg);
                        }
                        else
                        {
                            EndProc(CheckTutorialDownLoadFlow(), 0.0f, 0.25f, true);
                            SetState(eState.end);
                        }
                    }
                    else
                    {
                        // Both branches clear the saved battle with Save(null) and end the same
                        // way.
                        if (!IsTutorial())
                        {
                            CgameSaveData.Save(null);
                            EndProc(CheckTutorialDownLoadFlow(), 0.0f, 0.25f, true);
                            SetState(eState.end);
                        }
                        else
                        {
                            CgameSaveData.Save(null);
                            EndProc(CheckTutorialDownLoadFlow(), 0.0f, 0.25f, true);
                            SetState(eState.end);
                        }
                    }
                }
                break;
            // Button 0 resumes into game02 with CgameStatus.resume set; button 1 clears the save
            // and continues as if there were no battle; any other value keeps waiting.
            case eState.resume_dlg:
                switch (GetDlgPushBtn(0))
                {
                    case 0:
                        CgameStatus.resume = true;
                        EndProc(eFlowList.game02, 0.0f, 0.25f, true);
                        SetState(eState.end);
                        break;
                    case 1:
                        CgameSaveData.Save(null);
                        EndProc(CheckTutorialDownLoadFlow(), 0.0f, 0.25f, true);
                        SetState(eState.end);
                        break;
                }
                break;

            // Starts the title movie download and sets _movie so the master data gauge never
            // overwrites the movie gauge.
            case eState.movie_check:
                CtitleMovie.MovieDownload();
                SetState( eState.movie_download );
                _tmp = 0.0f;
                _movie = true;
                break;

            case eState.movie_download:
                // IsEnd(true) ends the flow into title_movie; until then the gauge shows Progress
                // clamped to 0..1.
                if (CmovieDownloader.Instance.IsEnd( true ))
                {
                    EndProc(eFlowList.title_movie, 0.0f, 0.25f, true);
                    SetState( eState.end );
                    _tmp = 1.0f;
                }
                else
                {
                    _tmp = CmovieDownloader.Instance.Progress; 
                }
                gui.SetGauge( Mathf.Clamp01( _tmp ) );
                break;
			case eState.end:
				break;
            default:
                break;
        }

		// After 8 seconds in any state, or on a fix press, the next tip is shown; the index wraps,
		// so with 6 tips index 5 goes back to 0.
		if (_time >= 8.0f || _pad.ChangeButtonState (eButtonState.fix)) {
			_time = 0.0f;
			++_current;
			if (_current >= _tipsTex.Length) {
				_current = 0;
			}
			gui.SetTips (_tipsTex [_current]);
		}

		if (!_movie) {
			// With any resource or streaming download, the master data tables fill 0.67 to 0.95
			// and the requests fill the last 0.05; with none, the tables get 0.85 and the requests
			// 0.15. For example, with downloads, _now 36 of 71, Progress 0.5 and _requestNum 3
			// give 35.5 / 71 * 0.28 + 3 / 15 * 0.05 + 0.67 = 0.82.
			if ((int)eState.download <= (int)_state && (int)eState.movie_check > (int)_state) { //< ollƒ_ƒEƒ“ƒچپ[ƒh
				if (_download + _stream > 0) {
					gui.SetGauge( 
						( (_now - 1) + Cserver.Progress ) / _total * 0.28f +
						( _requestNum / cRequestNum ) * 0.05f + 0.67f
					);
				} else {
					gui.SetGauge( 
						( (_now - 1) + Cserver.Progress ) / _total * 0.85f +
						( _requestNum / cRequestNum ) * 0.15f
					);
				}
			}
		}
		_time += add;
	}

	protected override void CalcGui()
	{
	}

	protected override void EndFlowProc()
	{
	}
	//--- End of File
}
