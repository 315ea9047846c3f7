using UnityEngine;
using prironor.ui;
using System.Collections.Generic;
using elrinex.entity;
using System;
using elrinex;

//*****************************************************************************
//!	@file	CeventSelect.cs
//*****************************************************************************

// EventSelect
public class CeventSelect : CflowBase
{
	//----------------------------------------------------------
	enum eInput
	{
		main = 0,
		scroll,
	}
	//----------------------------------------------------------
	enum eGui
	{
		type = 0,
		main,
		chara,
		num,
	}
	//----------------------------------------------------------
	enum eState
	{
		non = -1,
		type,
		main,
		chara,
		eventSce,
		jingle,
		end,
	}
	//----------------------------------------------------------
	enum eStateType
	{
		main = 0,
		fade,
	}
	//----------------------------------------------------------
	enum eMainSce
	{
		select_wait = 0,
		dialog_wait,
		request,
		request_wait,
		resources_wait,
		fade_in,
	}
	//----------------------------------------------------------
	enum eCharaSce
	{
		select_wait = 0,
		dialog_wait,
		request,
		request_wait,
		resources_wait,
		fade_in,
		charaSelect,
		charaStatus,
	}
	//----------------------------------------------------------
	enum eEveSce
	{
		select_wait = 0,
		dialog_wait,
		request,
		request_wait,
		resources_wait,
		fade_in,
	}
	//---------------------------
	enum eDlgID
	{
		notOpen = 0,
		nonEvent,
		num,
	}
	//----------------------------------------------------------
	enum eTypeSelect{
		select_wait = 0,
		move_main,
		move_chara,
		move_event,
		fade_in,
		charaSelect,
		charaStatus,
		eveReq,
		eveReqWait,
	}
	//----------------------------------------------------------
	enum eCover{
		charaSelect = 0,
		charaStatus,

	}
	//---------------------------
	enum eSceHomeType
	{
		main		= 1,
		eventt		= 6,
	}
	//----------------------------------------------------------
	// State
	eState			_state;
	// 待ち
	byte			_wait;
	// 経過時間
	float			_time;

	eFlowList		_nextFlow;
	bool			_pause;

	bool			_initState;
	[SerializeField] private prironor.ui.CmtUIEventSystem[]	_inputTable;
	[SerializeField] private CbuttonCtrl	_sceScrPad;
	[SerializeField] private CbuttonCtrl	_scrPad2;
	[SerializeField] private CbuttonCtrl[]	_touchStopper;

	[SerializeField] private Sprite[]	_lockBody;
	[SerializeField] private Sprite[]	_lockHaps;
	[SerializeField] private Sprite[]	_key;

	List<ScenarioMasterData>			_sceList;
	List<ScenarioDetailMasterData>[]	_sceDetaList;

	List<StudentScenarioDetailData>		_nextStudentDetailData;

	CcrCharaSelect						_charaSelect;
	CcharaStatus						_charaStatus;

	// ページ
	int _initPage;
	int		_pageIdx;
	long	_selectCharaId;

	// 選んだシナリオ
	int _sceIdx;
	bool	_isKeyTex;

	// gui
	CguiEvsMainMenu		_guiMainSce;
	CguiEvsCharaMenu	_guiCharaSce;
	// wipe
	CguiCoWipeWave		_wipe;

	int		_keyLoadId;
	int		_lockLoadId;

	int		_initScrIdx;
	bool	_loadSet;
	bool	_firstSet;
	bool	_charaOpen;


	//----------------------------------------------------------
	void SetState( eState state )
	{
		_state = state;
		_wait = 0;
		_time = 0.0f;
		SetScrBtnEnable( _state );
		SetInputEnable( false );
		// Before the first fade-in the screen has not been shown yet, so no fade-out is started
		// and the caller sets _wait itself.
		if( _initState )
	        switch( state )
	        {
	        case eState.type:
				if( IsTutorial() ){
					_wait = (byte)eTypeSelect.fade_in;
				}else{
					_wait = (byte)eTypeSelect.eveReq;
				}
				fadeout();
				break;
	        case eState.main:
				_wait = (byte)eMainSce.request;
				fadeout();
				break;
	        case eState.chara:
				_wait = (byte)eCharaSce.request;
				fadeout();
				break;
	        case eState.eventSce:
				_wait = (byte)eEveSce.request;
				fadeout();
				break;
			}
	}

	void fadeout()
	{
		_stateMgr[(int)eStateType.fade].SetDraw(0, true, 0.0f, false );
	}
	//----------------------------------------------------------
	void fadein()
	{
		_stateMgr[(int)eStateType.fade].SetDraw(0, false, 0.0f, false );
	}



	bool isfade()
	{
		CguiObject	gui = _stateMgr[(int)eStateType.fade].GetGui(0);
		if(	gui.GetState() == eGuiState.idle ){
			return true;
		}
		return false;
	}


	void Setting()
	{
		CscenarioStatus.CreateWorkList();

		// Returning from a main story that was unread before playing and has now changed state;
		// progress is reported only when it is the scenario with the id the server returns for
		// this query.
		if( CscenarioStatus.menuNo == 1 && CscenarioStatus.prevState == 0 && CscenarioStatus.state != 0 ){
			long getMianId = Cserver.GetScenarioDataId ( 0, 3 );
			if( CscenarioStatus.selectSceDataID == getMianId ){
				CadjustManager.Instance.SetProgress( "Main_Story");
			}
		}

        _guiMainSce		= _stateMgr[(int)eStateType.main].GetGui( (int)eGui.main )as CguiEvsMainMenu;
        _guiCharaSce	= _stateMgr[(int)eStateType.main].GetGui( (int)eGui.chara )as CguiEvsCharaMenu;

        _charaSelect	= _coverBase[(int)eCover.charaSelect] as CcrCharaSelect;
        _charaStatus	= _coverBase[(int)eCover.charaStatus] as CcharaStatus;
	
		_wipe			= _stateMgr[(int)eStateType.fade].GetGui(0) as CguiCoWipeWave;


		// Input
		_stateMgr[(int)eStateType.main].SetGuiInput(0, _inputTable[0]);
		_stateMgr[(int)eStateType.main].SetGuiInput(1, _inputTable[0]);
		_stateMgr[(int)eStateType.main].SetGuiInput(2, _inputTable[0]);
		SetMainMenuInput( _inputTable[0] );

		_sceScrPad.SetEventSystem( _inputTable[(int)eInput.scroll]);
		_sceScrPad.SetHoldOutSide( true );
		_scrPad2.SetEventSystem( _inputTable[(int)eInput.scroll]);
		_scrPad2.SetHoldOutSide( true );
		for( int i=0; i<_touchStopper.Length; i++ ){
			_touchStopper[i].SetEventSystem( _inputTable[(int)eInput.main]);
		}
		SetScrollInput( _inputTable[(int)eInput.scroll] );

		_guiMainSce.SetScrBtn( _sceScrPad );
		_guiCharaSce.SetScrBtn( _sceScrPad );
		_guiMainSce.SetScrollPad( _scrPad2 );
		_guiCharaSce.SetScrollPad( _scrPad2 );

		// 初期ページ.
		switch( CscenarioStatus.menuNo )
		{
		case 1:
		case 2:
			_initPage = CscenarioStatus.pageIdx;
			_initScrIdx = CscenarioStatus.ScrIdx;
			_firstSet = true;
			break;
		default:
			_firstSet = false;
			break;
		}

		// A character stored by the chara menu before leaving is restored; otherwise the first
		// owned character is the default.
		if( 0 != CscenarioStatus.selectUserCharaID )
		{
			_selectCharaId = CscenarioStatus.selectUserCharaID;
		}
		else
		{
			int index = 0;

			_selectCharaId = CcharaBox.Instance.GetParam( index ).uniqueID;
		}
		// Restored values are consumed here so a later entry to the screen starts fresh.
		CscenarioStatus.selectUserCharaID = 0;
		CscenarioStatus.ScrIdx = 0;

		// menuNo is set before a story starts; 1, 2 and 3 reopen the main, chara and event lists,
		// anything else opens the type menu.
		switch( CscenarioStatus.menuNo ){
		case 1:
			SetTelopID(Cserver.eTelopDisplayID.scenarioMain);
			SetState( eState.main );
			SetBaseBackLock( true );
			SetContainTexture( CguiCoCont.eTexture.mainScenario );
			// SetState skips its own setup while _initState is false, so the first sub-state is
			// set here by hand.
			_wait = (byte)eMainSce.request;
			break;
		case 2:
			SetTelopID(Cserver.eTelopDisplayID.scenarioChara);
			SetState( eState.chara );
			SetBaseBackLock( true );
			SetContainTexture( CguiCoCont.eTexture.charScenario );
			_wait = (byte)eCharaSce.request;
			break;
		case 3:
			SetTelopID(Cserver.eTelopDisplayID.eventScenairo);
			SetState( eState.eventSce );
			SetBaseBackLock( true );
			SetContainTexture( CguiCoCont.eTexture.event_scena );
			_wait = (byte)eEveSce.request;
			break;
		default:
			SetState( eState.type );
			SetBaseBackLock( false );
			SetContainTexture( CguiCoCont.eTexture.scenario );
			if( IsTutorial() ){
				_wait = (byte)eTypeSelect.fade_in;
			}else{
				_wait = (byte)eTypeSelect.eveReq;
			}
			break;
		}
		// Cleared only after every field needed above has been read.
		CscenarioStatus.Clear();
		CscenarioStatus.menuNo = 0;

		CcharaBox.Instance.Sort( 0, eSortOrder.ascending );
		for (int i = 0; i < CcharaBox.Instance.GetParamCount (); i++)
		{
			_charaSelect.SetUpdateIcon ( CcharaBox.Instance.GetParam (i).charaID, IsEvent ( CcharaBox.Instance.GetParam (i).charaID ));
		}
	}
	//----------------------------------------------------------
	void SetScenario(int guiState , int pageIdx, int scrPint=0 )
	{
		// A pending start page from SetUnReadIdx or a restored status is used once, then reset to
		// -1 so later calls honour the page passed in.
		if( _initPage != -1 ){
			_pageIdx = _initPage;
			_initPage = -1;
		}else{
			_pageIdx = pageIdx;
		}
		if( guiState == (int)eGui.main ){
			_guiMainSce.SetData(_sceList,_sceDetaList, _nextStudentDetailData );
			_guiMainSce.UpdateView( _pageIdx );
			_guiMainSce.SetPos( _pageIdx, scrPint );
		}else if( guiState == (int)eGui.chara ){
			_guiCharaSce.SetData(_sceList,_sceDetaList, _nextStudentDetailData );
			_guiCharaSce.UpdateView( _pageIdx );
			_guiCharaSce.SetPos( _pageIdx, scrPint );
		}
	}
	//----------------------------------------------------------
	void SetScrBtnEnable(eState state )
	{
		switch( state ){
		case eState.main:
			// チュートリアル中は無効.
			if( !IsTutorial() ){
				_sceScrPad.SetBtnEnable( true );
				_scrPad2.SetBtnEnable( true );
			}else{
				_sceScrPad.SetBtnEnable( false );
				_scrPad2.SetBtnEnable( false );
			}
			break;
		case eState.chara:
			_sceScrPad.SetBtnEnable( true );
			_scrPad2.SetBtnEnable( true );
			break;
		case eState.eventSce:
			_sceScrPad.SetBtnEnable( true );
			_scrPad2.SetBtnEnable( true );
			break;
		default:
			_sceScrPad.SetBtnEnable( false );
			_scrPad2.SetBtnEnable( false );
			break;
		}
	}
	//----------------------------------------------------------
	// 初期化
	protected override void Init()
	{
        _flowMgr.AttachFlow( eFlowList.event_select, this );
		
		_state		= eState.non;
		_time		= 0.0f;
		_wait		= 0;
		_pause		= false;
		
        _guiMainSce			= _stateMgr[(int)eStateType.main].GetGui( (int)eGui.main )as CguiEvsMainMenu;
        _guiCharaSce		= _stateMgr[(int)eStateType.main].GetGui( (int)eGui.chara )as CguiEvsCharaMenu;
	}
	//----------------------------------------------------------
	// 終了
	protected override void Term()
	{
        CscenarioStatus.ClearWorkList();

        _flowMgr.DetachFlow( eFlowList.event_select, false );
	}
	//----------------------------------------------------------
	protected override void UnloadFile()
	{
		if( CresourceManager.Instance != null )
		if( _loadSet ){
			UnLoad();
		}
	}

	//----------------------------------------------------------
	// サーバーへのリクエスト
	protected override void RequestServer(){}

	//----------------------------------------------------------
	// Fileのロード
	protected override void LoadFile(){}

	//----------------------------------------------------------
	// 開始
	protected override void Begin()
	{
		Setting();
	}

	//----------------------------------------------------------
	// 実行中
	override protected void Run()
	{
		float deltaTime = Ctime.GetUpdate();

		int pushBtn;

		// Pausing freezes all timers in this flow by zeroing the frame step.
		if( _pause ){
			deltaTime = 0.0f;
		}
		
		switch ( _state ) {
		case eState.type:
		{
			CguiEvsTypeMenu	gui = _stateMgr[(int)eStateType.main].GetGui( (int)eGui.type )as CguiEvsTypeMenu;
			_nextFlow = eFlowList.non;
			if( _wait == 0 ){
				pushBtn = gui.GetPushBtn();
				switch( pushBtn ){
				case 0:
					_wait = (byte)eTypeSelect.move_main;
					_time = 0.0f;
					gui.GetMenuCtrl().SetBtnEnableAll( false );
					break;
				case 1:
					_charaSelect.Open();
					_wait = (byte)eTypeSelect.charaSelect;
					gui.GetMenuCtrl().SetBtnEnableAll( false );
					_time = 0.0f;
					break;
				case 2:
					_wait = (byte)eTypeSelect.move_event;
					_time = 0.0f;
					gui.GetMenuCtrl().SetBtnEnableAll( false );
					break;
				default:break;
				}
			}else if( _wait == (byte)eTypeSelect.move_main ){
				if( _time > 0.3f ){
					_pageIdx = 0;
					SetBaseBackLock( true );
					SetState( eState.main );
				}
			}else if( _wait == (byte)eTypeSelect.move_chara ){
				if( _time > 0.3f ){
					_pageIdx = 0;
					SetBaseBackLock( true );
					SetState( eState.chara );
				}
			}else if( _wait == (byte)eTypeSelect.move_event ){
				if( _time > 0.3f ){
					_pageIdx = 0;
					SetBaseBackLock( true );
					SetState( eState.eventSce );
					// Restores the wait that SetState replaced; the state is now eventSce, so this
					// value is read as eEveSce and matches its fade_in step, not its request step.
					_wait = (byte)eTypeSelect.move_event;
				}
			}else if( _wait == (byte)eTypeSelect.fade_in ){
				if( !_initState ){
					SetTopIn();
					FadeIn( 0.25f );
					_initState = true;
					gui.GetMenuCtrl().SetBtnEnableAll( true );
					SetInputEnable( true );
					_stateMgr[0].SetState( (int)eGui.type, false );
				}else if( !_wipe.IsPlaying( -1 ) && IsGuiDraw(0) ){
					SetTopIn();
					fadein();
					gui.GetMenuCtrl().SetBtnEnableAll( true );
					SetInputEnable( true );
				}else if( !_wipe.IsPlaying( -1 ) && isfade() ){
					_stateMgr[0].SetState( (int)eGui.type, false );
				}
			}else if( _wait == (byte)eTypeSelect.charaSelect ){
				CcharaParam pushChara = _charaSelect.GetPushCharaCp();
				CcharaParam pushCharaStatus = _charaSelect.GetPushCharaStatusCp();
				if( pushChara != null ){
					((CsoundManager)CsoundManagerCri.Instance).Play( 97, false, 0.0f, 8, 0, 5 );

					_selectCharaId = pushChara.uniqueID;

					// Page.
					_pageIdx = 0;

					// scene.
					fadeout();
					_wait = (byte)eTypeSelect.move_chara;
					_charaSelect.Close();
				}else if( pushCharaStatus != null ){
					_charaSelect.Close();
					_charaStatus.SetCharaParam( pushCharaStatus );
					_charaStatus.Open();
					_wait = (byte)eTypeSelect.charaStatus;
				}else if( _charaSelect.IsEnd() ){
					gui.GetMenuCtrl().SetBtnEnableAll( true );
					_wait =  0;
				}
			}else if( _wait == (byte)eTypeSelect.charaStatus ){
				if( _charaStatus.IsEnd() ){
					_charaSelect.Open();
					_wait = (byte)eTypeSelect.charaSelect;
				}
			}else if( _wait == (byte)eTypeSelect.eveReq ){
				// Type 6 is the event list; its result only decides whether the event button shows
				// as available.
				int listType = 6;
				Cserver.RequestScenarioList( listType, 0 );
				_wait = (byte)eTypeSelect.eveReqWait;
			}else if( _wait == (byte)eTypeSelect.eveReqWait ){
				if( IsEndServer()){
					_wait = (byte)eTypeSelect.fade_in;
					if(IsSuccessServer()){
						// An empty or missing event list, or a failed request, marks events as
						// unavailable; the screen then fades in either way.
						if( Cserver.scenarioResponse != null && Cserver.scenarioResponse.data != null && Cserver.scenarioResponse.data.Count > 0 ){
							gui.SetEvent( true );
						}else{
							gui.SetEvent( false );
						}
					}else{
						gui.SetEvent( false );
					}
				}
			}
			
			if( _nextFlow != eFlowList.non ){
				SetState( eState.end );
			}
		}
			break;
		case eState.main:
		{
			_pageIdx = _guiMainSce.GetScrIdx();
			if( GetPushBackBtn() != -1 ||
				GetPushMenuBtn() == 2	){
				SetState( eState.type );
				SetBaseBackLock( false );
			}else{
				if( _wait == 0 ){
					_nextFlow = eFlowList.non;
					
					pushBtn = _guiMainSce.GetPushBtn();
					switch( pushBtn ){
					case (int)CguiEvsMainMenu.eBtn.arrowL:
						if( !_guiMainSce.IsScroll() ){
							_guiMainSce.MoveScroll( true );
						}
						break;
					case (int)CguiEvsMainMenu.eBtn.arrowR:
						if( !_guiMainSce.IsScroll() ){
							_guiMainSce.MoveScroll( false );
						}
						break;
					default:break;
					}

					if( _guiMainSce.GetScePushBtn() != -1 ){
						// The pressed row is relative to the visible window, so the scroll offset
						// from GetIdx is added to get the index within the page's detail list.
						_sceIdx = _guiMainSce.GetScePushBtn() + _guiMainSce.GetIdx();

						ScenarioDetailData cp	= CbaseParam<elrinex.entity.ScenarioDetailData>.GetParam( _sceDetaList[_pageIdx][_sceIdx].id );
						bool	openChk			= true;
						// A story opens only when its player data exists and is flagged playable;
						// otherwise the locked dialog explains the unlock conditions.
						if( cp != null && cp.playPossibleFlag ){
							openChk = false;
						}

						if( !openChk ){
							SetInputEnable( false );
							((CsoundManager)CsoundManagerCri.Instance).Play( 100, false, 0.0f, 0, 1, 5 );
							_nextFlow = eFlowList.eventt;
							CloadGame.SetCharaID( 0 );
							
							// These values let Setting restore this menu, page and scroll position
							// when the flow comes back from the story.
							CscenarioStatus.menuNo = 1;
							CscenarioStatus.ScrIdx = _guiMainSce.GetIdx();
							CscenarioStatus.selectSceDataID = _sceDetaList[_pageIdx][_sceIdx].id;
							// prevState is compared on return in Setting to detect a first
							// completion of a main story.
							CscenarioStatus.prevState = cp.state;
							CscenarioStatus.SetLastRead( 0, _sceDetaList[_pageIdx][_sceIdx].id );
							Cevent.SetEventAfterFlow( eFlowList.event_result );
						}else{
							((CsoundManager)CsoundManagerCri.Instance).Play( 97, false, 0.0f, 0, 0, 5 );
							DialogSetting( eDlgID.notOpen );
							StartDialog( -900.0f );
							_wait = 1;
						}
					}
				}else if( _wait == 1 ){
					pushBtn = GetDlgPushBtn( GetDispDialogIdx() );
					if( pushBtn != -1 ){
						_wait = 0;
					}
				}else if( _wait == (byte)eMainSce.request ){
					Cserver.RequestScenarioList( 1, 0 );
					_wait = (byte)eMainSce.request_wait;
				}else if( _wait == (byte)eMainSce.request_wait ){
					// Waits for both the server reply and success; on failure this step keeps
					// polling and the list is never built.
					if( IsEndServer() && Cserver.IsSuccess )
					{
						CreateList();
						UpdateMark( 1 );
						// When the page and scroll came from a restored status, that position is
						// kept once instead of jumping to the first unread story.
						if( !_firstSet ){
							SetUnReadIdx();
						}else{
							_firstSet = false;
						}
						SetScenario( (int)eGui.main, _guiMainSce.GetScrIdx(), _initScrIdx );
						_initScrIdx = 0;
						_wait = (byte)eMainSce.resources_wait;

						//-- tutorial
						SetTutorialCommand( CtutorialCtrl.eCommand.main_scenario, true );
						if( IsSaveTutorial() ){
							StartTutorialSave();
						}
					}
				}else if( _wait == (byte)eMainSce.resources_wait ){
					bool next = false;
					// Sprites are bound only after all queued loads finish; on re-entry the
					// fade-out must also be complete so the swap is hidden.
					if( CresourceManager.Instance.IsEnd( false ) ){
						if( _initState ){
							if( isfade() ){
								next = true;	
							}
						}else{
							next = true;
						}
					}
					if( next ){
						SetSpriteM();
						// Redrawn after SetSpriteM so rows pick up the newly bound key and
						// resource assets.
						_guiMainSce.UpdateView( _guiMainSce.GetScrIdx() );
						_wait = (byte)eMainSce.fade_in;
						_stateMgr[0].SetState( (int)eGui.main, false );
					}

				}else if( _wait == (byte)eMainSce.fade_in ){
					// The first appearance uses the flow's full fade-in and marks the screen
					// initialised; later entries use the wipe instead.
					if( !_initState ){
						_wait = 0;
						FadeIn( 0.25f );
						_initState = true;
						SetInputEnable( true );
						SetTelopID(Cserver.eTelopDisplayID.scenarioMain);
					}else if( !_wipe.IsPlaying( -1 ) && IsGuiDraw(1) ){
						SetContainTexture( CguiCoCont.eTexture.mainScenario );
						fadein();
						_wait = 0;
						SetInputEnable( true );
						SetTelopID(Cserver.eTelopDisplayID.scenarioMain);
					}
				}
				
				// Starting a story goes through the jingle wait so the start sound plays; any
				// other exit ends directly.
				if( _nextFlow != eFlowList.non ){
					if( _nextFlow != eFlowList.eventt ){
						SetState( eState.end );
					}else{
						SetState( eState.jingle );
					}
				}
			}
		}
			break;
		case eState.chara:
		{
			_pageIdx = _guiCharaSce.GetScrIdx();
			if( GetPushBackBtn() != -1 ||
				GetPushMenuBtn() == 2	){
				SetState( eState.type );
				SetBaseBackLock( false );
				// Leaving the chara list reopens the character picker when the type menu appears.
				_charaOpen = true;
			}else{
				if( _wait == 0 ){
					_nextFlow = eFlowList.non;
					
					pushBtn = _guiCharaSce.GetPushBtn();
					switch( pushBtn ){
					case (int)CguiEvsCharaMenu.eBtn.arrowL:
						if( !_guiCharaSce.IsScroll() ){
							_guiCharaSce.MoveScroll( true );
						}
						break;
					case (int)CguiEvsCharaMenu.eBtn.arrowR:
						if( !_guiCharaSce.IsScroll() ){
							_guiCharaSce.MoveScroll( false );
						}
						break;
					case (int)CguiEvsCharaMenu.eBtn.btnChara:
						_charaSelect.Open();
						_wait = (byte)eCharaSce.charaSelect;
						break;
					default:break;
					}

					if( _guiCharaSce.GetScePushBtn() != -1 ){
						_sceIdx = _guiCharaSce.GetScePushBtn() + _guiCharaSce.GetIdx();
						ScenarioDetailData cp	= CbaseParam<elrinex.entity.ScenarioDetailData>.GetParam( _sceDetaList[_pageIdx][_sceIdx].id );
						bool	openChk			= true;
						if( cp != null && cp.playPossibleFlag ){
							openChk = false;
						}

						if( !openChk ){
							SetInputEnable( false );
							((CsoundManager)CsoundManagerCri.Instance).Play( 100, false, 0.0f, 0, 1, 5 );
							_nextFlow = eFlowList.eventt;

							CscenarioStatus.menuNo = 2;
							CscenarioStatus.ScrIdx = _guiCharaSce.GetIdx();
							CscenarioStatus.selectSceDataID = _sceDetaList[_pageIdx][_sceIdx].id;
							CscenarioStatus.prevState = cp.state;
							// Level, experience and trust are saved before playing, so the result
							// screen can compare them with the values after the story.
							CcharaParam	cp2 = CcharaBox.Instance.GetParam( _selectCharaId );
							CscenarioStatus.selectUserCharaID = cp2.uniqueID;
							CscenarioStatus.prevCharaLv = cp2.lv;
							CscenarioStatus.prevCharaExp = cp2.exp;
							CscenarioStatus.prevCharaTrust = cp2.trust;
							CloadGame.SetCharaID( cp2.charaID );
							CscenarioStatus.SetLastRead( cp2.charaID , _sceDetaList[_pageIdx][_sceIdx].id );
							Cevent.SetEventAfterFlow( eFlowList.event_result );
						}else{
							((CsoundManager)CsoundManagerCri.Instance).Play( 97, false, 0.0f, 8, 0, 5 );
							DialogSetting( eDlgID.notOpen );
							_wait = 1;
							StartDialog( -900.0f );
						}
					}
				}else if( _wait == 1 ){
					pushBtn = GetDlgPushBtn( GetDispDialogIdx() );
					if( pushBtn != -1 ){
						_wait = 0;
					}
				}else if( _wait == (byte)eCharaSce.request ){
					// Waits until the character picker has fully closed before requesting that
					// character's list.
					if( _charaSelect.IsEnd() ){
						CcharaParam cp = CcharaBox.Instance.GetParam( _selectCharaId );
						Cserver.RequestScenarioList( 2, cp.charaID );
						_wait = (byte)eCharaSce.request_wait;
					}
				}else if( _wait == (byte)eCharaSce.request_wait ){
					if( IsEndServer() && Cserver.IsSuccess ){
						CcharaParam cp = CcharaBox.Instance.GetParam( _selectCharaId );
						CreateList();
						UpdateMark( cp.charaID );
						if( !_firstSet ){
							SetUnReadIdx();
						}else{
							_firstSet = false;
						}
						SetScenario( (int)eGui.chara, _guiCharaSce.GetScrIdx(),_initScrIdx );
						_initScrIdx = 0;
						// Cleared after the list is built for the chosen character.
						_guiCharaSce.SetUnRead( false );
						_wait = (byte)eCharaSce.resources_wait;
					}
				}else if( _wait == (byte)eCharaSce.resources_wait ){
					bool next = false;
					if( CresourceManager.Instance.IsEnd( false ) ){
						if( _initState ){
							if( isfade() ){
								next = true;	
							}
						}else{
							next = true;
						}
					}
					if( next ){
						SetSpriteC();
						_guiCharaSce.UpdateView( _guiCharaSce.GetScrIdx() );
						_wait = (byte)eCharaSce.fade_in;
						_stateMgr[0].SetState( (int)eGui.chara, false );
					}
				}else if( _wait == (byte)eCharaSce.fade_in ){
					if( !_initState ){
						_wait = 0;
						SetTelopID(Cserver.eTelopDisplayID.scenarioChara);
						FadeIn( 0.25f );
						SetInputEnable( true );
						_initState = true;
					}else if( !_wipe.IsPlaying( -1 ) && IsGuiDraw(2) ){
						SetContainTexture( CguiCoCont.eTexture.charScenario );
						fadein();
						SetInputEnable( true );
						_wait = 0;
						SetTelopID(Cserver.eTelopDisplayID.scenarioChara);
					}
				}else if( _wait == (byte)eCharaSce.charaSelect ){
					CcharaParam pushChara = _charaSelect.GetPushCharaCp();
					CcharaParam pushCharaStatus = _charaSelect.GetPushCharaStatusCp();
					if( pushChara != null ){
						((CsoundManager)CsoundManagerCri.Instance).Play( 97, false, 0.0f, 8, 0, 5 );

						_selectCharaId = pushChara.uniqueID;
						// Page.
						_pageIdx = 0;

						// scene.
						fadeout();
						_wait = (byte)eCharaSce.request;
						_charaSelect.Close();
					}else if( pushCharaStatus != null ){
						_charaSelect.Close();
						_charaStatus.SetCharaParam( pushCharaStatus );
						_charaStatus.Open();
						_wait = (byte)eCharaSce.charaStatus;
					}else if( _charaSelect.IsEnd() ){
						_wait =  0;
					}
				}else if( _wait == (byte)eCharaSce.charaStatus ){
					if( _charaStatus.IsEnd() ){
						_charaSelect.Open();
						_wait = (byte)eCharaSce.charaSelect;
					}
				}
				if( _nextFlow != eFlowList.non ){
					if( _nextFlow != eFlowList.eventt ){
						SetState( eState.end );
					}else{
						SetState( eState.jingle );
					}
				}
			}
		}
			break;
		case eState.eventSce:
		{
			// The event list reuses the main-story gui, so scroll and page come from _guiMainSce.
			_pageIdx = _guiMainSce.GetScrIdx();
			if( GetPushBackBtn() != -1 ||
				GetPushMenuBtn() == 2	){
				SetState( eState.type );
				SetBaseBackLock( false );
			}else{
				if( _wait == 0 ){
					_nextFlow = eFlowList.non;
					
					pushBtn = _guiMainSce.GetPushBtn();
					switch( pushBtn ){
					case (int)CguiEvsMainMenu.eBtn.arrowL:
						if( !_guiMainSce.IsScroll() ){
							_guiMainSce.MoveScroll( true );
						}
						break;
					case (int)CguiEvsMainMenu.eBtn.arrowR:
						if( !_guiMainSce.IsScroll() ){
							_guiMainSce.MoveScroll( false );
						}
						break;
					default:break;
					}

					if( _guiMainSce.GetScePushBtn() != -1 ){
						_sceIdx = _guiMainSce.GetScePushBtn() + _guiMainSce.GetIdx();

						ScenarioDetailData cp	= CbaseParam<elrinex.entity.ScenarioDetailData>.GetParam( _sceDetaList[_pageIdx][_sceIdx].id );
						bool	openChk			= true;
						if( cp != null && cp.playPossibleFlag ){
							openChk = false;
						}

						if( !openChk ){
							SetInputEnable( false );
							((CsoundManager)CsoundManagerCri.Instance).Play( 100, false, 0.0f, 0, 1, 5 );
							_nextFlow = eFlowList.eventt;
							CloadGame.SetCharaID( 0 );

							CscenarioStatus.menuNo = 3;
							CscenarioStatus.ScrIdx = _guiMainSce.GetIdx();
							CscenarioStatus.selectSceDataID = _sceDetaList[_pageIdx][_sceIdx].id;
							CscenarioStatus.prevState = cp.state;
							CscenarioStatus.SetLastRead( 0, _sceDetaList[_pageIdx][_sceIdx].id );
							Cevent.SetEventAfterFlow( eFlowList.event_result );
						}else{
							((CsoundManager)CsoundManagerCri.Instance).Play( 97, false, 0.0f, 0, 0, 5 );
							DialogSetting( eDlgID.notOpen );
							StartDialog( -900.0f );
							_wait = 1;
						}
					}
				}else if( _wait == 1 ){
					pushBtn = GetDlgPushBtn( GetDispDialogIdx() );
					if( pushBtn != -1 ){
						_wait = 0;
					}
				}else if( _wait == (byte)eEveSce.request ){
					int listType = 6;
					Cserver.RequestScenarioList( listType, 0 );
					// Uses the main-menu request_wait value; it equals eEveSce.request_wait
					// because both enums share the same order.
					_wait = (byte)eMainSce.request_wait;
				}else if( _wait == (byte)eEveSce.request_wait ){
					if( IsEndServer() && Cserver.IsSuccess ){
						CreateList();
						// Event lists clear their home badge under scenario type 6.
						UpdateMark( (int)eSceHomeType.eventt );
						if( !_firstSet ){
							SetUnReadIdx();
						}else{
							_firstSet = false;
						}
						SetScenario( (int)eGui.main, _guiMainSce.GetScrIdx(), _initScrIdx );
						_initScrIdx = 0;
						// Same shared numbering; this equals eEveSce.resources_wait.
						_wait = (byte)eMainSce.resources_wait;
					}
				}else if( _wait == (byte)eEveSce.resources_wait ){
					bool next = false;
					if( CresourceManager.Instance.IsEnd( false ) ){
						if( _initState ){
							if( isfade() ){
								next = true;	
							}
						}else{
							next = true;
						}
					}
					if( next ){
						SetSpriteM();
						_guiMainSce.UpdateView( _guiMainSce.GetScrIdx() );
						_wait = (byte)eEveSce.fade_in;
						_stateMgr[0].SetState( (int)eGui.main, false );
					}
				}else if( _wait == (byte)eEveSce.fade_in ){
					if( !_initState ){
						_wait = 0;
						FadeIn( 0.25f );
						_initState = true;
						SetInputEnable( true );
						SetTelopID(Cserver.eTelopDisplayID.eventScenairo);
					}else if( !_wipe.IsPlaying( -1 ) && IsGuiDraw(1) ){
						SetContainTexture( CguiCoCont.eTexture.event_scena );
						fadein();
						_wait = 0;
						SetInputEnable( true );
						SetTelopID(Cserver.eTelopDisplayID.eventScenairo);
					}
				}
				
				if( _nextFlow != eFlowList.non ){
					if( _nextFlow != eFlowList.eventt ){
						SetState( eState.end );
					}else{
						SetState( eState.jingle );
					}
				}
			}
		}
			break;
		// Holds for one second after the start sound before ending the flow.
		case eState.jingle:
			if( _wait == 0 )
			{
				_wait = (byte)1;
				_time = (float)0;
			}
			else
			if( _time > 1.0f ){
				SetState( eState.end );
			}
			break;
		case eState.end:
			if( _wait == 0 ){
				_wait = 1;
				_time = 0.0f;
				SetInputEnable( false );
			}
			// Waits 0.3 s, then hands over once; _wait 2 stops EndProc from being called again.
			if( _wait == 1 ){
				if( _time > 0.3f ){
					// Saved so the same page is shown when the flow returns here.
					CscenarioStatus.pageIdx = _pageIdx;
					EndProc( _nextFlow, 0.0f, 0.25f, true );
					_wait = 2;
					_time = 0.0f;
				}
			}
			break;
		}

		_time += deltaTime;
	}
	
	//----------------------------------------------------------
	// 
	protected override void LateRun()
	{
		switch ( _state ) {
		case eState.type:
			break;
		case eState.main:
			break;
		case eState.chara:
			break;
		case eState.eventSce:
			break;
		}
	}

	//----------------------------------------------------------
	// GUIの計算
	protected override void CalcGui(){}

	//----------------------------------------------------------
	// 終了後の処理
	protected override void EndFlowProc(){}
	//----------------------------------------------------------
	// 終了したか
	protected override bool IsEndFlow()
	{
		return true;
	}

	//----------------------------------------------------------
	// ダイアログの設定.
	void	DialogSetting( eDlgID state ){

		string msg = string.Empty;
		
		ClearDialogInfo();

		switch( state )
		{
		case eDlgID.notOpen:
			elrinex.entity.ScenarioDetailMasterData masterScenarioDetail = Cserver.GetMasterScenarioDetail( _sceDetaList[_pageIdx][_sceIdx].id );
			bool on = false;
			// Each unlock condition that is set adds one line; lines are joined with a newline
			// only from the second condition on.
			if( masterScenarioDetail.openAreaId != 0 ){
				elrinex.entity.AreaMasterData 			masterArea = Cserver.GetMasterArea( masterScenarioDetail.openAreaId );
				on = true;
				msg += string.Format( Cserver.GetMasterTextText( 287 ), masterArea.name );
			}
			if( masterScenarioDetail.openItemId != 0 ){
				elrinex.entity.ItemMasterData 			masterItem = Cserver.GetMasterItem( masterScenarioDetail.openItemId );
				if( on ){
					msg += "\n";
				}else{
					on = true;
				}
				msg += string.Format( Cserver.GetMasterTextText( 288 ), masterItem.name, masterScenarioDetail.openItemNum );
			}
			if( masterScenarioDetail.openScenarioId != 0 ){
				if( on ){
					msg += "\n";
				}else{
					on = true;
				}
				elrinex.entity.ScenarioDetailMasterData 	masterScenarioDetail2= Cserver.GetMasterScenarioDetail( masterScenarioDetail.openScenarioId );		
				msg += string.Format( Cserver.GetMasterTextText( 286 ), masterScenarioDetail2.title );
			}
			RequestDialog( Cserver.GetMasterTextText( 289 ), msg,
			              	new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true )});
			break;

		case eDlgID.nonEvent:
			msg = Cserver.GetMasterTextText( 48 );
			RequestDialog( CguiCoDlgConv.eTitle.confirm, msg,
			              	new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true )});
			break;

		}

	}

	//----------------------------------------------------------
	// 
	bool	IsGuiDraw( int no ){
		CguiAe	gui = _stateMgr[(int)eStateType.main].GetGui( no ) as CguiAe;
		return (gui.GetState() == eGuiState.idle)?  true: false;
	}

	void CreateList(){

		// Assets from the previous list are released before the list is rebuilt, because UnLoad
		// walks _sceList to know which resources to release.
		if( _loadSet ){
			UnLoad();
		}
		_sceList		= new List<ScenarioMasterData>();
		// Sized from the response count, so each sorted scenario gets exactly one detail list;
		// with an empty response both lists are empty and later indexing by page must not happen.
		_sceDetaList	= new List<ScenarioDetailMasterData>[ Cserver.scenarioResponse.data.Count ];
		_nextStudentDetailData = new List<elrinex.entity.StudentScenarioDetailData>();

		for( int i=0; i<Cserver.scenarioResponse.data.Count; i++ )
		{
			_sceList.Add( Cserver.GetMasterScenario( Cserver.scenarioResponse.data[i].scenarioId ) );
			_nextStudentDetailData.Add( Cserver.scenarioResponse.data[i].nextStudentDetailData );
		}

		// Sorts by subtracting orderNo values; ascending orderNo becomes page order, e.g. orderNo
		// 3 before 7.
		_sceList.Sort(
			delegate(ScenarioMasterData a, ScenarioMasterData b)
			{
				return a.orderNo - b.orderNo;
			}
		);

		for( int i=0; i<_sceList.Count; i++ )
		{
			int idx = Cserver.scenarioResponse.data.FindIndex(data => data.scenarioId == _sceList[i].id);

			_sceDetaList[i] = new List<ScenarioDetailMasterData>();
			for( int j=0; j< Cserver.scenarioResponse.data[idx].detailData.Count; j++ )
			{
				_sceDetaList[i].Add( Cserver.GetMasterScenarioDetail( Cserver.scenarioResponse.data[idx].detailData[j].scenarioDetailId ) );
			}
			_sceDetaList[i].Sort(
				delegate(ScenarioDetailMasterData a, ScenarioDetailMasterData b)
				{
					return a.orderNo - b.orderNo;
				}
			);
		}

		LoadSetting();
	}

	void LoadSetting(){
		for( int i=0; i<_sceList.Count; i++ ){
			// キー.
			if( _sceList[i].studentId != 0 ){
				elrinex.entity.StudentMasterData 	master = Cserver.GetMasterChara( _sceList[i].studentId );
				elrinex.entity.ItemMasterData 		key = Cserver.GetMasterItem( master.keyItemId );
				CresourceManager.Instance.Load( (int)key.iconFileId, true, true );
			}

			// ロードプレファブ.
			CresourceManager.Instance.Load( (int)_sceList[i].menuResourceId, true, true );
		}

		// BG.
		elrinex.entity.BgMasterData	masterBg = null;
		if( _sceList.Count > 0 ){
			// The background depends on the list type of the first scenario: 1 main, 2 per
			// character using its student, 6 event; other types load no background.
			switch( _sceList[0].type )
			{
			case 1:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 7, 0 ) );		break;
			case 2:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 8, (int)_sceList[0].studentId ) ); 	break;
			case 6:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 12, 0 ) );		break;
			}
			if( masterBg != null ){
				if( masterBg.resourceId != null && masterBg.resourceId.Length > 0 ){
					CresourceManager.Instance.Load( (int)masterBg.resourceId[0], true, true );
				}
			}
		}
		// Marks that the resources named by the current _sceList are held, so UnloadFile and the
		// next CreateList release them exactly once.
		_loadSet = true;
	}

	/// <summary>
	/// Must mirror LoadSetting resource for resource, using the same _sceList and the same
	/// background lookup, so every Load has a matching Unload.
	/// </summary>
	void	UnLoad(){
		// キー.
		for( int i=0; i<_sceList.Count; i++ ){
			if( _sceList[i].studentId != 0 ){
				elrinex.entity.StudentMasterData 	master = Cserver.GetMasterChara( _sceList[i].studentId );
				elrinex.entity.ItemMasterData 		key = Cserver.GetMasterItem( master.keyItemId );
				CresourceManager.Instance.Unload( (int)key.iconFileId, true );
			}

			// ロードプレファブ.
			CresourceManager.Instance.Unload( (int)_sceList[i].menuResourceId, true );
		}

		// BG.
		elrinex.entity.BgMasterData	masterBg = null;
		if( _sceList.Count > 0 ){
			switch( _sceList[0].type )
			{
			case 1:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 7, 0 ) );		break;
			case 2:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 8, (int)_sceList[0].studentId ) ); 	break;
			case 6:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 12, 0 ) );		break;
			}
			if( masterBg != null ){
				if( masterBg.resourceId != null && masterBg.resourceId.Length > 0 ){
					CresourceManager.Instance.Unload( (int)masterBg.resourceId[0], true );
				}
			}
		}
		// Cleared so a second UnLoad call is skipped by the _loadSet checks.
		_loadSet = false;
	}

	//----------------------------------------------------------
	// 
	void	SetSpriteC(){
		for( int i=0; i<_sceList.Count; i++ ){
			Sprite	keySpc = null;
			// キー.
			if( _sceList[i].studentId != 0 ){
				elrinex.entity.StudentMasterData 	master = Cserver.GetMasterChara( _sceList[i].studentId );
				elrinex.entity.ItemMasterData 		key = Cserver.GetMasterItem( master.keyItemId );
				keySpc = CresourceManager.Instance.GetAsset( (int)key.iconFileId ) as Sprite;
			}

			GameObject	goRes = CresourceManager.Instance.GetAsset( (int)_sceList[i].menuResourceId ) as GameObject;
			CscenarioRes	scenarioRes = goRes.GetComponent<CscenarioRes>();

			// Only one key sprite is kept by the gui, so the last scenario in the list with a
			// student decides it, and a later scenario without a student sets it back to null.
			_guiCharaSce.SetKey( keySpc );
			_guiCharaSce.SetRes( i, scenarioRes );
		}

		// BG.
		elrinex.entity.BgMasterData	masterBg = null;
		if( _sceList.Count > 0 ){
			switch( _sceList[0].type )
			{
			case 1:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 7, 0 ) );		break;
			case 2:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 8, (int)_sceList[0].studentId ) ); 	break;
			case 6:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 12, 0 ) );		break;
			}
			if( masterBg != null ){
				if( masterBg.resourceId != null && masterBg.resourceId.Length > 0 ){
					GameObject goBg = null;
					goBg = Instantiate( CresourceManager.Instance.GetAsset( (int)masterBg.resourceId[0] ) ) as GameObject;
				
					if( goBg != null ){
						CguiAe	gui = goBg.GetComponent<CguiAe>();
						_flowMgr.SetBgObject( gui );
					}
				}
			}
		}
	}

	//----------------------------------------------------------
	// 
	void	SetSpriteM(){
		for( int i=0; i<_sceList.Count; i++ ){
			Sprite	keySpc = null;
			// キー.
			if( _sceList[i].studentId != 0 ){
				elrinex.entity.StudentMasterData 	master = Cserver.GetMasterChara( _sceList[i].studentId );
				elrinex.entity.ItemMasterData 		key = Cserver.GetMasterItem( master.keyItemId );
				keySpc = CresourceManager.Instance.GetAsset( (int)key.iconFileId ) as Sprite;
			}

			GameObject	goRes = CresourceManager.Instance.GetAsset( (int)_sceList[i].menuResourceId ) as GameObject;
			CscenarioRes	scenarioRes = goRes.GetComponent<CscenarioRes>();
			
			_guiMainSce.SetKey( keySpc );
			_guiMainSce.SetRes( i, scenarioRes );
		}

		// BG.
		elrinex.entity.BgMasterData	masterBg = null;
		if( _sceList.Count > 0 ){
			switch( _sceList[0].type )
			{
			case 1:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 7, 0 ) );		break;
			case 2:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 8, (int)_sceList[0].studentId ) ); 	break;
			case 6:	masterBg = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( 12, 0 ) );		break;
			}
			if( masterBg != null ){
				if( masterBg.resourceId != null && masterBg.resourceId.Length > 0 ){
					GameObject goBg = null;
					goBg = Instantiate( CresourceManager.Instance.GetAsset( (int)masterBg.resourceId[0] ) ) as GameObject;
				
					if( goBg != null ){
						CguiAe	gui = goBg.GetComponent<CguiAe>();
						_flowMgr.SetBgObject( gui );
					}
				}
			}
		}
	}
	
	//----------------------------------------------------------
	// 
	void	SetUnReadIdx(){
		// Defaults to the first page and row when no scenario matches below.
		_initPage = 0;
		_initScrIdx = 0;

		int		lastPage = 0;
		int		lastScrIdx = 0;
		long	dataId = 0;
		int		readPage = 0;
		int		readScrIdx = 0;

		if( _state == eState.chara ){
			CcharaParam cp = CcharaBox.Instance.GetParam( _selectCharaId );
			dataId = CscenarioStatus.GetLastRead( cp.charaID );
		}else if( _state == eState.main ){
			dataId = CscenarioStatus.GetLastRead( 0 );
		}

		for( int i=0; i<_sceList.Count; i++ ){
			for( int j=0; j<_sceDetaList[i].Count; j++ ){
				ScenarioDetailData cp	= CbaseParam<elrinex.entity.ScenarioDetailData>.GetParam( _sceDetaList[i][j].id );
				// The first unread playable story, in page then row order, wins outright and ends
				// the search.
				if( cp != null && cp.state == 0 && cp.playPossibleFlag ){
					_initPage = i;
					_initScrIdx = j;
					return;
				}
				// Tracks the last playable story seen, used when nothing was read before.
				if( cp != null && cp.playPossibleFlag ){
					lastPage = i;
					lastScrIdx = j;
				}
				if( cp != null && cp.scenarioDetailId == dataId ){
					readPage = i;
					readScrIdx = j;
				}
			}
		}

		// With no unread story, a recorded last-read scenario takes priority over the last
		// playable one; an id of 0 means none recorded. Event lists always take the last-playable
		// path because dataId stays 0 outside main and chara.
		if( dataId != 0 ){
			_initPage = readPage;
			_initScrIdx = readScrIdx;
		}else{
			_initPage = lastPage;
			_initScrIdx = lastScrIdx;
		}
	}
	//----------------------------------------------------------
	// 
	void	SetTopIn()
	{
		SetTelopID(Cserver.eTelopDisplayID.scenarioTop);
		SetContainTexture( CguiCoCont.eTexture.scenario );
		if( _charaOpen ){
			// キャラ絞り込みを開く.
			CguiEvsTypeMenu gui = _stateMgr[0].GetGui( 0 ) as CguiEvsTypeMenu;
			_wait = (byte)eTypeSelect.charaSelect;
			_charaSelect.Open();
			gui.GetMenuCtrl().SetBtnEnableAll( false );
		}else{
			_wait = 0;
		}
		_charaOpen = false;
		_flowMgr.SetBgIndex( 0, new Color(1.0f,1.0f,1.0f,0.7f) );
		SetTopUpdate();
	}
	//----------------------------------------------------------
	// 
	void	SetTopUpdate()
	{
		int i=0;
		CguiEvsSceBtn cp;
		CguiEvsTypeMenu gui = _stateMgr[0].GetGui( 0 ) as CguiEvsTypeMenu;
		cp = gui.GetChildInfo(0).gui as CguiEvsSceBtn;
		cp.SetUpdate( IsEvent( 1 ) );

		bool isEvent = false;
		for( i=0; i<CcharaBox.Instance.GetParamCount(); i++ ){
			CcharaParam cp2 = CcharaBox.Instance.GetParam( i );
			if( IsEvent( cp2.charaID ) ){
				isEvent = true;
				break;
			}
		}
		cp = gui.GetChildInfo(1).gui as CguiEvsSceBtn;
		cp.SetUpdate( isEvent );


		cp = gui.GetChildInfo(2).gui as CguiEvsSceBtn;
		cp.SetUpdate( IsEvent( (int)eSceHomeType.eventt ) );
	}

	//----------------------------------------------------------
	// 
	bool	IsEvent( int scenarioType ){
		// A missing home response means no badges are shown.
		if( CmenuStatus.homeResponse == null || CmenuStatus.homeResponse.mainData == null || CmenuStatus.homeResponse.mainData.scenarioType == null ){
			return false;
		}
		
		bool isEvent = false;
		for( int i=0; i<CmenuStatus.homeResponse.mainData.scenarioType.Length; i++ ){
			if( CmenuStatus.homeResponse.mainData.scenarioType[i] == scenarioType ){
				isEvent = true;
				break;
			}
		}
		
		return isEvent;
	}

	//----------------------------------------------------------
	// 
	void	UpdateMark( int scenarioType ){
		bool unRead = false;
		for( int i=0; i<_sceList.Count; i++ ){
			for( int j=0; j<_sceDetaList[i].Count; j++ ){
				ScenarioDetailData cp	= CbaseParam<elrinex.entity.ScenarioDetailData>.GetParam( _sceDetaList[i][j].id );
				if( cp != null && cp.state == 0 && cp.playPossibleFlag ){
					unRead = true;
					break;
				}
			}
			if( unRead ){
				break;
			}
		}

		// When no playable story is unread, this type is cleared from the home badge list in place
		// so the home menu stops marking it.
		if( !unRead ){
			if( CmenuStatus.homeResponse != null && CmenuStatus.homeResponse.mainData != null && CmenuStatus.homeResponse.mainData.scenarioType != null ){
				for( int i=0; i<CmenuStatus.homeResponse.mainData.scenarioType.Length; i++ ){
					if( CmenuStatus.homeResponse.mainData.scenarioType[i] == scenarioType ){
						CmenuStatus.homeResponse.mainData.scenarioType[i] = 0;
					}
				}
			}
		}

		// The scenario menu badge stays on while any type in the list is still non-zero.
		unRead = false;
		if( CmenuStatus.homeResponse != null && CmenuStatus.homeResponse.mainData != null && CmenuStatus.homeResponse.mainData.scenarioType != null ){
			for( int i=0; i<CmenuStatus.homeResponse.mainData.scenarioType.Length; i++ ){
				if( CmenuStatus.homeResponse.mainData.scenarioType[i] != 0 ){
					unRead = true;
					break;
				}
			}
		}

		SetMenuBtnUpdate( CguiHoDspMenuBtn.eBtnIdx.scenario, unRead );

		for (int i = 0; i < CcharaBox.Instance.GetParamCount (); i++)
		{
			_charaSelect.SetUpdateIcon ( CcharaBox.Instance.GetParam (i).charaID, IsEvent ( CcharaBox.Instance.GetParam (i).charaID ));
		}
	}
	//----------------------------------------------------------
	// 
	void	SetInputEnable( bool flg ){
		// Disables or enables every input system, both main and scroll, together.
		for( int i=0; i<_inputTable.Length; i++ ){
			_inputTable[i].Enabled = flg;
		}
	}
}
