/*
 * Runs a god detail screen with a status page and a zoomed picture page, stepped once per frame by
 * Run as a small state machine. SetGodIdToMax, SetGodUniqueId and SetGodId each build a CgodParam
 * and pass it to SetGodParam. SetGodParam records resource ids in _loadId, starts their loads and
 * tracks each id in _loadFileList. SetSprite then polls those loads every frame and pushes
 * finished sprites into the GUI. Closing runs staged waits that cancel, wait for, then unload
 * those files. _guiAll must be cached by Setting, SetGuiInput or SetBtnEnableAll before
 * SetGodParam or SetParamUpFlag, which use it unchecked.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using elrinex.entity;

using prironor.ui;

public class CgodStatus : CcoverBase
{
	/// <summary>
	/// Scale shared by the zoom GUI and by the element effect while zoomed; the status page plays
	/// the effect at 1.0 instead.
	/// </summary>
	private const float	cEFFECT_SCALE		= 1.5f;


	/// <summary>
	/// _scrPad is handed to _guiAll as its scroll pad. A tap on _godpad flips between status and
	/// zoom, and SetState sets its screen rect flag off for status and on for zoom.
	/// </summary>
	[ SerializeField ] private CbuttonCtrl _scrPad	= null;
	[ SerializeField ] private CbuttonCtrl _godpad	= null;

	/// <summary>
	/// Registered with CeffectManager in Setting and removed again in Term.
	/// </summary>
	[ SerializeField ] private Cresources _effectRes	= null;

	/// <summary>
	/// Top-level states stepped by Run. close walks through _wait stages 0 to 3 and ends by
	/// switching to non.
	/// </summary>
	private enum eState
	{
		non,
		status,
		zoom,
		dialog,
		close,
	};

	/// <summary>
	/// Indexes into the main state manager's GUI list; num is the count of entries before it.
	/// </summary>
	private enum eGui
	{
		title,
		status,
		back,
		fade,
		god_zoom,

		num,
	};

	private enum eStateType
	{
		main,
	};
	
	private enum eInput
	{
		input,
		scroll,
	};
	
	/// <summary>
	/// States sent to the state manager. dialog and close have no entry here, so SetState leaves
	/// the manager in its previous state for them.
	/// </summary>
	private enum eManagerState
	{
		non,
		status,
		zoom,
	};

	/// <summary>
	/// Resource ids for the god on screen. Zero means nothing was requested, and SetSprite and
	/// InitSprite skip zero entries. ability is indexed by slot among non-zero ability ids, vaild
	/// holds up to three kind icons, and gem runs parallel to _gemId.
	/// </summary>
	private struct sLoad
	{
		public int		effect;
		
		public int		board;
		public int		status;

		public int		charaIcon;
		public int		evoIcon;
		public int		beforeIcon;

		public int		str;
		public int		coopStr;
		public int[]	ability;
		public int[]	gem;
		public int[]	vaild;
		
		public int		statusRes;
	};


	private eState	_state			= eState.non;
	/// <summary>
	/// Sub-step counter inside the current state, reset to 0 by SetState. In status, 1 means a
	/// favourite request is pending; in close it counts the teardown stages.
	/// </summary>
	private byte	_wait			= 0;
	private float	_time			= 0.0f;
	/// <summary>
	/// When true, Run adds zero to _time for the frame.
	/// </summary>
	private bool	_pause			= false;

	private long	_uniqueId		= 0;
	private bool	_favo			= false;

	private CguiStgAll				_guiAll	= null;
	private CguiStgAbilityPanel		_guiAbi	= null;
	private CbuttonCtrl				_btnBack;

	private List<int> 	_loadFileList	= null;
	private sLoad		_loadId;

	/// <summary>
	/// Stays false until one SetSprite pass finds every requested load finished; Run keeps calling
	/// SetSprite until then.
	/// </summary>
	private bool					_loadEnd	= false;

	/// <summary>
	/// Same role as _loadEnd for the element icons, which are polled by SetElement.
	/// </summary>
	private bool					_elementEnd	= false;
	private bool _dictionary;
	private List<ElementMasterData> _eleList;
	/// <summary>
	/// Handle of the playing element effect, -1 when none. SetSprite starts it once, and the god
	/// buttons kill it so it is replayed for the new god.
	/// </summary>
	private int						_effectID;

	/// <summary>
	/// When set, Open starts on the zoom page instead of the status page.
	/// </summary>
	private bool _training		= false;
	/// <summary>
	/// Set when the page changes while an effect is alive, so Run moves and rescales the effect
	/// once the target GUI object reaches idle.
	/// </summary>
	private bool _openCheck		= false;

	/// <summary>
	/// Evolution target ids. They are filled only in dictionary mode and stay 0 otherwise.
	/// </summary>
	private long			_evoId		= 0;
	private long			_beforeId	= 0;
		
	/// <summary>
	/// Voice playback handle, -1 when none. Run resets it once playback has ended.
	/// </summary>
	private int				_playId		= -1;
	private int				_voiceIdx	= 0;
	/// <summary>
	/// _voicePlay requests a voice. _void_dl records that the streaming download was started, so
	/// later frames only wait for it to end.
	/// </summary>
	private bool			_voicePlay	= false;
	private bool			_void_dl	= false;

	/// <summary>
	/// Values 0 and 1 choose which master text pair the move help dialog shows.
	/// </summary>
	private int				_moveType;
		
	private int				_strId		= 0;
	private int				_coopStrId	= 0;
	private int[]			_gemId;
	private int				_charaId;

	/// <summary>
	/// Picks the start page from _training, enables input, and clears the voice request state.
	/// </summary>
	public override void Open()
	{
		if( _training == false ){
			SetState( eState.status );
		}else{
			SetState( eState.zoom );
		}
		SetBtnEnableAll( true );

		_voiceIdx	= 0;
		_voicePlay	= false;

		_playId		= -1;
	}

	public void MoveStatus()
	{
		SetState( eState.status );
	}

	public void SetUniqueData( long userBoxId, bool favo )
	{
		_uniqueId	= userBoxId;
		_favo		= favo;
	}

	public void MoveZoom()
	{
		SetState( eState.zoom );
	}

	public override void Close()
	{
		SetState( eState.close );
	}

	public override bool IsEnd()
	{
		// Finished once the fade GUI is no longer drawn.
		return	!_stateMgr[ (int)eStateType.main ].IsDraw( (int)eGui.fade );	
	}

	public int IsState()
	{
	 	// Returns the eState ordinal, e.g. 2 while zoomed.
	 	return (int)_state;
	}

	/// <summary>
	/// Mirrors status, zoom and non to the state manager and sets the god pad rect to match the
	/// page. Resetting _wait and _time makes every state start at step 0.
	/// </summary>
	private void SetState( eState state )
	{
		_state	= state;
		switch( state )
		{
		case eState.non:
			_stateMgr[ (int)eStateType.main ].SetState( (int)eManagerState.non );
			break;

		case eState.status:
			_stateMgr[ (int)eStateType.main ].SetState( (int)eManagerState.status );
			_godpad.SetRectScreenAll( false );
			break;

		case eState.zoom:
			_stateMgr[ (int)eStateType.main ].SetState( (int)eManagerState.zoom );
			_godpad.SetRectScreenAll( true );
			break;
		}
		_wait	= 0;
		_time	= 0.0f;
	}

	/// <summary>
	/// Called from Begin. Registers effect resources, caches the GUI objects, and starts loading
	/// the first resource of each element for SetElement to pick up. It sets a black fade at 0.7
	/// alpha and scales the zoom GUI.
	/// </summary>
	private void Setting()
	{
		CeffectManager.Instance.AddResources( _effectRes );

		if( _guiAll == null ){
			_guiAll	= (CguiStgAll)_stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.status );
			_guiAbi = _guiAll.GetAbiPanelClass();
		}
		_btnBack = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.back ).GetButtonCtrl();

		_guiAll.SetScrollPad( _scrPad );
		
		_elementEnd	= false;
		// The same list is walked again by SetElement and UnloadFile, so unloads match these loads
		// one to one.
		_eleList	= Cserver.GetMasterElementSimple( false );
		for( int i=0; i<_eleList.Count; i++  ){
			if( _eleList[ i ].resourceId != null && 0 < _eleList[ i ].resourceId.Length ){
				CresourceManager.Instance.Load( (int)_eleList[ i ].resourceId[ 0 ], true );
			}
		}

		CfadeCtrl fadeCtrl = (CfadeCtrl)_stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.fade );
		fadeCtrl.SetFadeColor( new Color( 0.0f, 0.0f, 0.0f, 0.7f ) );
		_stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.god_zoom ).SetScale( new Vector3( cEFFECT_SCALE, cEFFECT_SCALE, 1.0f ) );

		// タッチ抑制
		SetBtnEnableAll( false );
	}

	/// <summary>
	/// Fetches _guiAll if it is not yet cached, the same way Setting does, so every button group is
	/// toggled together.
	/// </summary>
	public void SetBtnEnableAll( bool flg )
	{
		_scrPad.SetBtnEnable( flg );
		_godpad.SetBtnEnable( flg );

		if( _guiAll != null ){
			_guiAll.SetBtnEnableAll( flg );
		}else{
			if( _guiAll == null ){
				_guiAll	= (CguiStgAll)_stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.status );
				_guiAbi = _guiAll.GetAbiPanelClass();
			}
			_guiAll.SetBtnEnableAll( flg );
		}
		_stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.back ).GetButtonCtrl().SetBtnEnable( flg );
	}

	/// <summary>
	/// Routes the event system to the status and back GUIs, the data scroll and the god pad. The
	/// scroll pad gets its own input through SetScrollInput.
	/// </summary>
	public override void SetGuiInput( CmtUIEventSystem input )
	{
		if( _guiAll == null ){
			_guiAll	= (CguiStgAll)_stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.status );
			_guiAbi = _guiAll.GetAbiPanelClass();
		}
		_guiAll.SetDataScrEventSystem( input );

		_stateMgr[ (int)eStateType.main ].SetGuiInput( (int)eGui.status, input );
		_stateMgr[ (int)eStateType.main ].SetGuiInput( (int)eGui.back, input );
		_godpad.SetEventSystem( input );
	}

	public override void SetScrollInput( CmtUIEventSystem input )
	{
		_scrPad.SetEventSystem( input );
	}

	public void SetTrainingFlag( bool flg )
	{
		_training = flg;
	}

	public void SetParamUpFlag( bool up_hp, bool up_def, bool up_speed, bool up_str, bool up_coop )
	{
		// Uses _guiAll without a null check, so it must already be cached.
		_guiAll.SetGodUpData( up_hp, up_def, up_speed, up_str, up_coop );
	}

	/// usability

	protected override void Init()
	{
		// Resets the state machine and creates _loadFileList, which UnloadFile and SetGodParam use
		// without null checks.
		_state		= eState.non;
		_time		= 0.0f;
		_wait		= 0;
		_pause		= false;

		_loadFileList	= new List<int>();

		_effectID = -1;
		
		_playId = -1;
	}

	/// <summary>
	/// Unloads every tracked file and the first resource of each element loaded in Setting. After a
	/// close the tracked list is already empty, so only the element unloads remain.
	/// </summary>
	protected override void UnloadFile()
	{
		int i;
		for( i=0; i<_loadFileList.Count; i++ ){
			CresourceManager.Instance.Unload( _loadFileList[ i ] );
		}

		for( i=0; i<_eleList.Count; i++  ){
			if( _eleList[ i ].resourceId != null && 0 < _eleList[ i ].resourceId.Length ){
				CresourceManager.Instance.Unload( (int)_eleList[ i ].resourceId[ 0 ] );
			}
		}
		
		_loadFileList.Clear();
	}

	protected override void Term()
	{
		// Stops a voice that is still playing. CeffectManager.Instance is checked for null before
		// resources are removed.
		if( _playId != -1 && CsoundManagerCri.Instance.IsPlay( _playId ) ){
			CsoundManagerCri.Instance.Stop( _playId );
			_playId = -1;
		}

		if( CeffectManager.Instance != null ){
			CeffectManager.Instance.RemoveResources( _effectRes );
		}
	}

	protected override void Begin()
	{
		Setting();
	}

	/// <summary>
	/// Per-frame step. In order it polls element icons, drops a finished voice handle and handles
	/// Escape, then runs the state switch, the voice request and sprite polling. Last it advances
	/// _time.
	/// </summary>
	protected override void Run()
	{
		int	i;
		float fTime = Ctime.GetUpdate();

		if( _pause == true ){
			fTime	= 0.0f;
		}

		if( _elementEnd == false ){
			SetElement();
		}

		if( _playId != -1 && CsoundManagerCri.Instance.IsPlay( _playId ) == false ){
			_playId = -1;
		}

		// Escape closes only when the fade and title dialogs are done and no resource load is
		// pending.
		if( IsEndDialog( (int)eGui.fade ) == true && IsEndDialog( (int)eGui.title ) == true
		 && CresourceManager.Instance.IsEnd() == true && Input.GetKeyDown( KeyCode.Escape ) ){
			Close();
		}

		switch( _state )
		{
		case eState.non:
			break;

		case eState.close:
			// Stage 0 disables input. Stage 1 cancels unfinished loads. Stage 2 waits until each
			// file is finished or cancelled. Stage 3 kills the effect, switches to non, unloads
			// and stops the voice.
			if( _wait == 0 ){
				SetBtnEnableAll( false );
				_wait = 1;
			}else if( _wait == 1 ){
				_wait = 2;
				for( i=0; i<_loadFileList.Count; i++ ){
					if( CresourceManager.Instance.IsEnd( _loadFileList[ i ] ) == false ){
						CresourceManager.Instance.Cancel( _loadFileList[ i ] );
					}
				}
			}else if( _wait == 2 ){
				bool bNextTrg = true;
				for( i=0; i<_loadFileList.Count; i++ ){
					if( CresourceManager.Instance.IsEnd( _loadFileList[ i ] ) == false
					&& CresourceManager.Instance.IsCancel( _loadFileList[ i ] ) == false  ){
						bNextTrg = false;
						break;
					}
				}
				if( bNextTrg == true ){
					_wait = 3;
				}
			}else if( _wait == 3 ){
				_wait = 4;

				if( _effectID != -1 ){
					CeffectManager.Instance.Kill( _effectID );
				}
				_effectID = -1;
					
				SetState( eState.non );

				for( i=0; i<_loadFileList.Count; i++ ){
					CresourceManager.Instance.Unload( _loadFileList[ i ] );
				}
				_loadFileList.Clear();
					
				if( _playId != -1 && CsoundManagerCri.Instance.IsPlay( _playId ) ){
					CsoundManagerCri.Instance.Stop( _playId );
					_playId = -1;
				}
			}
			break;
					
		case eState.status:
			if( _wait == 0 ){
				// After a page switch the effect is re-placed on the status god object at scale
				// 1.0, 50 units further on z, once that object is idle.
				if( _openCheck == true ){
						
					CguiObject godObj = _guiAll.GetGodObj();
					
					if( _effectID != -1 && godObj.GetState() == eGuiState.idle ){
						CeffectManager.Instance.SetScale( _effectID, 1.0f );
						_openCheck = false;
						Vector3 pos = godObj.transform.position;
						pos.z += 50.0f;
						CeffectManager.Instance.SetPosition( _effectID, pos );
					}
				}

				if( _godpad.ChangeButtonState( eButtonState.fix ) == true ){
					SetState( eState.zoom );

					if( _effectID != -1 ){
						_openCheck = true;
					}
					
					_godpad.SetRectScreenAll( true );
				}

                // i holds the pressed menu button or -1. Each later check runs only while i is
                // still -1, so at most one input is acted on per frame.
                i = _guiAll.GetMenuCtrl().GetPushBtn();

				switch ((CguiStgAll.eBtn)i)
				{
					// Switches the shown god to its evolution target, or to the previous form when
					// there is no target. The effect is killed first so SetSprite replays it for
					// the new god.
					case CguiStgAll.eBtn.godu:
						if (_effectID != -1)
						{
							CeffectManager.Instance.Kill(_effectID);
						}
						_effectID = -1;
						if (_evoId == 0)
						{
							SetGodIdToMax(_beforeId);
						}
						else
						{
							SetGodIdToMax(_evoId);
						}
						_voicePlay = false;
						if (_playId != -1 && CsoundManagerCri.Instance.IsPlay(_playId))
						{
							CsoundManagerCri.Instance.Stop(_playId);
							_playId = -1;
						}
						break;
					case CguiStgAll.eBtn.godd:
						if (_effectID != -1)
						{
							CeffectManager.Instance.Kill(_effectID);
						}
						_effectID = -1;
						SetGodIdToMax(_beforeId);
						_voicePlay = false;
						if (_playId != -1 && CsoundManagerCri.Instance.IsPlay(_playId))
						{
							CsoundManagerCri.Instance.Stop(_playId);
							_playId = -1;
						}
						break;
					case CguiStgAll.eBtn.favo:
						// _wait = 1 stops status input until the favourite request finishes. _favo
						// and its icon are flipped only after the server reports success; a
						// failure leaves them as they were.
						_wait = 1;
						Cserver.RequestGodFavorite(_uniqueId, !_favo);
						break;
					default:
						break;
				}

                //ボイス
				if( i == -1 ){
					i	= _guiAll.GetStatusPush();
					switch( i ){
					case 0:
						// Only raises the request; the voice block after the switch waits for the
						// download and plays it.
						_voicePlay	= true;
						_void_dl	= false;
						break;
							
					case (int)CguiStgStatusPanel.eBtn.move:
						SetState( eState.dialog );
						ClearDialogInfo( (int)eGui.title );
						if( _moveType == 0 ){
							RequestDialog( (int)eGui.title, Cserver.GetMasterTextText( 308 ), Cserver.GetMasterTextText( 386 ), new CflowBase.sDlgConvBtnInfo[]{
								new CflowBase.sDlgConvBtnInfo( (int)eGui.title, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true  ) } );
						}else if( _moveType == 1 ){
							RequestDialog( (int)eGui.title, Cserver.GetMasterTextText( 309 ), Cserver.GetMasterTextText( 387 ), new CflowBase.sDlgConvBtnInfo[]{
								new CflowBase.sDlgConvBtnInfo( (int)eGui.title, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true  ) } );
						}
						
						StartDialog( (int)eGui.title, -962.0f );
						break;

					case (int)CguiStgStatusPanel.eBtn.shot:
						AttackMasterData	coopStr	= Cserver.GetMasterAttack( _coopStrId );
						if( coopStr != null ){
							SetState( eState.dialog );
							ClearDialogInfo( (int)eGui.title );
							RequestDialog( (int)eGui.title, coopStr.name, coopStr.description, new CflowBase.sDlgConvBtnInfo[]{
								new CflowBase.sDlgConvBtnInfo( (int)eGui.title, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true  ) } );
							StartDialog( (int)eGui.title, -962.0f );
						}
						break;

					default:
						if( (int)CguiStgStatusPanel.eBtn.gem1 <= i && i <= (int)CguiStgStatusPanel.eBtn.gem10 ){
							// The gem buttons map onto consecutive ids from gem1 through gem10.
							// For example, the button at gem1 + 2 opens the help for _gemId[2].
							int	pos	= i - (int)CguiStgStatusPanel.eBtn.gem1;
							OrbMasterData	gem	= Cserver.GetMasterOrb( _gemId[ pos ] );
							if( gem != null ){
								SetState( eState.dialog );
								ClearDialogInfo( (int)eGui.title );
								RequestDialog( (int)eGui.title, gem.name, gem.description, new CflowBase.sDlgConvBtnInfo[]{
									new CflowBase.sDlgConvBtnInfo( (int)eGui.title, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ) } );
								StartDialog( (int)eGui.title, -962.0f );
							}
						}
						break;
					}
				}

                // メインショット
				if (i == -1)
				{
					i = _guiAll.GetMainShotPress();
					if (i != -1)
					{
						AttackMasterData str = Cserver.GetMasterAttack(_strId);
						if (str != null)
						{
							SetState(eState.dialog);
							ClearDialogInfo((int)eGui.title);
							RequestDialog((int)eGui.title, str.name, str.description, new CflowBase.sDlgConvBtnInfo[] {
							new CflowBase.sDlgConvBtnInfo((int)eGui.title, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true) });
							StartDialog((int)eGui.title, -962.0f);
						}
					}
				}

				// The back button closes the screen while in status.
				if( _state != eState.non && _btnBack.ChangeButtonState( eButtonState.fix ) == true ){
					Close();
				}
			}else if( _wait == 1 ){
				// Waits for the favourite request from the favo case to finish.
				if( IsEndServer() == true ){
					if( Cserver.IsSuccess == true ){
						_favo = !_favo;
						_guiAll.SetFavoFlag( _favo );
					}
					_wait = 0;
				}
			}
			break;

		case eState.zoom:
			// Same re-placement as on the status page, but on the zoom GUI at cEFFECT_SCALE and 75
			// units further on z.
			if( _openCheck == true ){
					
				CguiObject id = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.god_zoom );
				
				if( _effectID != -1 && id.GetState() == eGuiState.idle ){
					CeffectManager.Instance.SetScale( _effectID, cEFFECT_SCALE );
					_openCheck = false;
					Vector3 pos = id.transform.position;
					pos.z += 75.0f;
					CeffectManager.Instance.SetPosition( _effectID, pos );
				}
			}

			if( _godpad.ChangeButtonState( eButtonState.fix ) == true ){
				SetState( eState.status );
				_godpad.SetRectScreenAll( false );

				if( _effectID != -1 ){
					_openCheck = true;
				}
			}
			break;
					
		case eState.dialog:
			// Returns to status once the title dialog has closed.
			if( IsEndDialog( (int)eGui.title ) == true ) {
				SetState( eState.status );
			}
			break;
		}

		// Needs the status resource to be loaded. The first pass starts the streaming download and
		// later passes wait for it to end. Then entry _voiceIdx of the sound list is played,
		// stopping any earlier voice. _voicePlay stays true until the download ends, so the block
		// retries each frame.
		if( _voicePlay == true && _loadId.statusRes != 0 && CresourceManager.Instance.IsEnd( _loadId.statusRes ) == true ){
			GameObject	statusObj = (GameObject)CresourceManager.Instance.GetAsset( _loadId.statusRes );
			CgodStatusRes	status	= statusObj.GetComponent<CgodStatusRes>();
			if( status.sound.res != null && 0 < status.sound.res.Length ){
				
				if( _void_dl == false ){
					_void_dl	= true;
					CstreamingManager.Instance.Download();
					
				}else if( CstreamingManager.Instance.IsEnd() == true ){
					_voicePlay	= false;

					if( status.sound != null && _voiceIdx < status.sound.res.Length ){
						if( _playId != -1 && CsoundManagerCri.Instance.IsPlay( _playId ) ){
							CsoundManagerCri.Instance.Stop( _playId );
						}
						_playId = CsoundManagerCri.Instance.Play( status.sound.res[ _voiceIdx ], false, 0.0f, (int)CsoundManagerCri.eCategory.GODVOICE, (int)CsoundManagerCri.eCue.GODVOICE_1, 5 );
					}
				}
			}
		}

		// Sprite polling runs only while the screen is active and loads remain.
		if( _state != eState.non && _loadEnd == false ){
			SetSprite();
		}

		_time += fTime;
	}
	
	protected override void CalcGui()
	{
	}

	/// setting

	public void SetGodIdToMax( long godId )
	{
		CgodParam param		= Cserver.CreateGodParam( godId, -1 );
		SetGodParam( param );
	}

	public void SetGodUniqueId( long uniqueId )
	{
		CgodParam	param	= CgodBox.Instance.GetParam( uniqueId );
		SetGodParam( param );
	}

	public void SetGodId( int charaId, int charaLv, int over, bool[] abilityFlg )
	{
		CgodParam param		= Cserver.CreateGodParam( charaId, charaLv, over, abilityFlg, null );
		SetGodParam( param );
	}

	/// <summary>
	/// A null param is ignored. The str, rarity, god, element and coop attack lookups are
	/// dereferenced, so each must exist. Ids of the previous god stay in _loadFileList and are
	/// unloaded only on close or UnloadFile. Contains keeps each id loaded once.
	/// </summary>
	public void SetGodParam( CgodParam param )
	{
		if( param != null ){
			_guiAll.SetFavoView( false );
			_guiAll.SetVioceUse( true );

			AttackMasterData	str			= Cserver.GetMasterAttack( param.strID );
			RarityMasterData	rarity		= Cserver.GetMasterRarity( param.godRarityID );
			GodMasterData		god			= Cserver.GetMasterGod( param.godID );
			ElementMasterData	element		= Cserver.GetMasterElement( param.elementID );
			AttackMasterData	coopStr		= Cserver.GetMasterAttack( param.coopStrID );

			_guiAbi.SetText( CguiStgAbilityPanel.eFont.No, god.dictionaryNo.ToString() );
			_guiAll.SetGodData( param );

			// 先にデータ設定しておかないと他の要素取得時に不具合出る
			_loadEnd		= false;
			// A fresh sLoad zeroes every id, so SetSprite no longer polls the previous god's
			// files.
			_loadId			= new sLoad();
			
			_moveType		= god.moveType;

			_strId = (int)str.id;
			if( str.gameResourceId != 0L ){
				_loadId.str	= (int)str.gameResourceId;

				if( !_loadFileList.Contains( _loadId.str ) ){
					_loadFileList.Add( _loadId.str );
					CresourceManager.Instance.Load( _loadId.str, true );
				}
			}

			_evoId		= 0;
			_beforeId	= 0;
			bool 	visibleEvo		= false;
			bool	visibleBeforeEvo	= false;
			// Evolution data is read only in dictionary mode; otherwise both evolution buttons are
			// hidden.
			if( _dictionary == true ){
				_evoId		= god.evolAfterId;
				if( _evoId != 0L ){
					visibleEvo	= true;
				}

				_beforeId	= god.evolBeforeId;
				if( _beforeId != 0L ){
					visibleBeforeEvo	= true;
				}
			}
			_guiAll.SetEvo( visibleEvo, visibleBeforeEvo );

			_coopStrId = (int)coopStr.id;
			if( coopStr.gameResourceId != 0L ){
				_loadId.coopStr = (int)coopStr.gameResourceId;
				
				if( !_loadFileList.Contains( _loadId.coopStr ) ){
					_loadFileList.Add( _loadId.coopStr );
					CresourceManager.Instance.Load( _loadId.coopStr, true );
				}
			}

			// Board art uses slot 4 for rarities above three stars and slot 5 otherwise, when the
			// element has that slot.
			if( element.resourceId.Length > ( rarity.starNum > 3 ? 4 : 5 ) ){
				if( rarity.starNum > 3 ){
					_loadId.board	= (int)element.resourceId[ 4 ];		
				}else{
					_loadId.board	= (int)element.resourceId[ 5 ];
				}
				if( !_loadFileList.Contains( _loadId.board ) ){
					_loadFileList.Add( _loadId.board );
					CresourceManager.Instance.Load( _loadId.board, true );
				}
			}
			
			if( param.res_status != 0L ){
				_loadId.status	= param.res_status;
				
				if( !_loadFileList.Contains( _loadId.status ) ){
					_loadFileList.Add( _loadId.status );
					CresourceManager.Instance.Load( _loadId.status, true );
				}
			}

			if( _dictionary == true ){
				if( god.evolAfterId != 0L ){
					GodMasterData	evo	= Cserver.GetMasterGod( god.evolAfterId );
					_loadId.evoIcon		= (int)evo.iconResourceId;
					if( !_loadFileList.Contains( _loadId.evoIcon ) ){
						_loadFileList.Add( _loadId.evoIcon );
						CresourceManager.Instance.Load( _loadId.evoIcon, true );
					}
				}
				
				if( god.evolBeforeId != 0L ){
					GodMasterData	befEvo	= Cserver.GetMasterGod( god.evolBeforeId );
					_loadId.beforeIcon		= (int)befEvo.iconResourceId;
					if( !_loadFileList.Contains( _loadId.beforeIcon ) ){
						_loadFileList.Add( _loadId.beforeIcon );
						CresourceManager.Instance.Load( _loadId.beforeIcon, true );
					}
				}
			}
			
			if( param.chargeCharaID != 0L ){
				StudentMasterData	charaMaster	= Cserver.GetMasterChara( param.chargeCharaID );
				_charaId				= (int)charaMaster.id;
				_loadId.charaIcon		= (int)charaMaster.resourceId[ 1 ];
				if( !_loadFileList.Contains( _loadId.charaIcon ) ){
					_loadFileList.Add( _loadId.charaIcon );
					CresourceManager.Instance.Load( _loadId.charaIcon, true );
				}
			}
			
			if( element != null && element.resourceId != null ){
				// The element's effect prefab is taken from its resource index 2.
				_loadId.effect			= (int)element.resourceId[ 2 ];
				if( !_loadFileList.Contains( _loadId.effect ) ){
					_loadFileList.Add( _loadId.effect );
					CresourceManager.Instance.Load( _loadId.effect, true );
				}
			}
			
			// Two passes: the first counts non-zero ids to size the arrays and the scroll, the
			// second fills them. For ids {5, 0, 7}, cnt is 2 and the abilities get slots 0 and 1.
			if( param.abilityID != null ){
				int cnt		= 0;
				int	valid	= 0;
				int	i;

				for( i=0; i<param.abilityID.Length; i++ ){
					if( param.abilityID[ i ] != 0 ){
						cnt++;
					}
				}
				
				_guiAbi.SetScrollNum( cnt );
				
				_loadId.ability	= new int[ cnt ];
				_loadId.vaild	= new int[ 3 ];
				cnt	= 0;
				for( i=0; i<param.abilityID.Length; i++ ){
					if( param.abilityID[ i ] != 0 ){
						// Slots follow the non-zero ids in order.
						int	slot	= cnt++;
						AbilityMasterData	ability	= Cserver.GetMasterAbility( param.abilityID[ i ] );
						if( ability == null || ability.resourceId == null ){
							continue;
						}

						_guiAbi.SetAbiData( slot, ability.name, ability.description );
						
						if( 0 < ability.resourceId.Length ){
							_loadId.ability[ slot ]	= (int)ability.resourceId[ 0 ];

							if( !_loadFileList.Contains( _loadId.ability[ slot ] ) ){
								_loadFileList.Add( _loadId.ability[ slot ] );
								CresourceManager.Instance.Load( _loadId.ability[ slot ], true );
							}
							// Only type 0 abilities whose kind has an icon fill vaild, in order,
							// and at most three of them.
							if( ability.type == 0 && valid < 3 ){
								KindMasterData	kind	= Cserver.GetMasterKind( ability.value1 );
								if( kind != null && 1 <= kind.iconFileId.Length ){
									_loadId.vaild[ valid ]	= (int)kind.iconFileId[ 0 ];
									if( !_loadFileList.Contains( _loadId.vaild[ valid ] ) ){
										_loadFileList.Add( _loadId.vaild[ valid ] );
										CresourceManager.Instance.Load( _loadId.vaild[ valid ], true );
									}
									valid++;
								}
							}
						}
					}
				}
			}

			if( param.gemID != null ){
				_loadId.gem		= new int[ param.gemID.Length ];
				// _gemId keeps every id, including gems without an icon, so a gem button index
				// maps straight onto it. Those gems keep a zero in _loadId.gem and SetSprite skips
				// them.
				_gemId			= new int[ param.gemID.Length ];
				for( int i=0; i<param.gemID.Length; i++ ){
					OrbMasterData	gem	= Cserver.GetMasterOrb( param.gemID[ i ] );
					_gemId[ i ]	= param.gemID[ i ];
					if( gem != null && gem.iconFileId[ 0 ] != 0L ){
						_loadId.gem[ i ]	= (int)gem.iconFileId[ 0 ];

						if( !_loadFileList.Contains( _loadId.gem[ i ] ) ){
							_loadFileList.Add( _loadId.gem[ i ] );
							CresourceManager.Instance.Load( _loadId.gem[ i ], true );
						}
					}
				}
			}
			else
			{
				_guiAbi.InitSetObjectNum( 0 );
			}
			
			
			if( god.resourceId != null && 0 < god.resourceId.Length ){
				// This prefab carries CgodStatusRes. SetSprite reads its god icon and Run reads
				// its voice list.
				_loadId.statusRes			= (int)god.resourceId[ 0 ];
				if( !_loadFileList.Contains( _loadId.statusRes ) ){
					_loadFileList.Add( _loadId.statusRes );
					CresourceManager.Instance.Load( _loadId.statusRes, true );
				}
			}

			// Clears the previous god's images first, then fills whatever has already loaded.
			InitSprite();
			SetSprite();
		}
	}

	/// <summary>
	/// For each non-zero id, a finished load has its asset pushed to the GUI and an unfinished one
	/// marks the pass incomplete. Repeat calls reassign the same sprites. Ability data is refreshed
	/// only on the pass where all loads have finished.
	/// </summary>
	private void SetSprite()
	{
		int	i;
		bool	loadEnd = true;
		Sprite	sprite = null;

		if( _loadId.board != 0 ){
			if( CresourceManager.Instance.IsEnd( _loadId.board ) == true ){
				sprite	= (Sprite)CresourceManager.Instance.GetAsset( _loadId.board );
				_guiAll.SetGodNameBoard( sprite );
			}else{
				loadEnd = false;
			}
		}

		if( _loadId.str != 0 ){
			if( CresourceManager.Instance.IsEnd( _loadId.str ) == true ){
				sprite	= (Sprite)CresourceManager.Instance.GetAsset( _loadId.str );
				_guiAll.SetStrIcon( sprite );
			}else{
				loadEnd = false;
			}
		}

		if( _loadId.coopStr != 0 ){
			if( CresourceManager.Instance.IsEnd( _loadId.coopStr ) == true ){
				sprite	= (Sprite)CresourceManager.Instance.GetAsset( _loadId.coopStr );
				_guiAll.SetCoopStrIcon( sprite );
			}else{
				loadEnd = false;
			}
		}

		if( _loadId.status != 0 ){
			if( CresourceManager.Instance.IsEnd( _loadId.status ) == true ){
				sprite	= (Sprite)CresourceManager.Instance.GetAsset( _loadId.status );
				_guiAll.SetGodPic( sprite );
				CguiCoGodPic zoomGod = (CguiCoGodPic)_stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.god_zoom );
				zoomGod.SetSprite( sprite );
			}else{
				loadEnd = false;
			}
		}

		if( _loadId.charaIcon != 0 ){
			if( CresourceManager.Instance.IsEnd( _loadId.charaIcon ) == true ){
				sprite	= (Sprite)CresourceManager.Instance.GetAsset( _loadId.charaIcon );
				_guiAll.SetCharaIcon( sprite, _charaId );
			}else{
				loadEnd = false;
			}
		}

		if( _loadId.evoIcon != 0 ){
			if( CresourceManager.Instance.IsEnd( _loadId.evoIcon ) == true ){
				sprite	= (Sprite)CresourceManager.Instance.GetAsset( _loadId.evoIcon );
				_guiAll.SetEvoIcon( sprite, (int)_evoId );
			}else{
				loadEnd = false;
			}
		}

		if( _loadId.beforeIcon != 0 ){
			if( CresourceManager.Instance.IsEnd( _loadId.beforeIcon ) == true ){
				sprite	= (Sprite)CresourceManager.Instance.GetAsset( _loadId.beforeIcon );
				_guiAll.SetBeforeIcon( sprite, (int)_beforeId );
			}else{
				loadEnd = false;
			}
		}

		if( _loadId.statusRes != 0 ){
			if( CresourceManager.Instance.IsEnd( _loadId.statusRes ) == true ){
				GameObject	statusObj = (GameObject)CresourceManager.Instance.GetAsset( _loadId.statusRes );
				// A missing asset counts as unfinished, so the next frame tries again.
				if( statusObj != null ){
					CgodStatusRes	status	= statusObj.GetComponent<CgodStatusRes>();
					_guiAll.SetGodIcon( status.sprite[ 0 ] );
				}else{
					loadEnd = false;
				}
				
			}else{
				loadEnd = false;
			}
		}

		if( _loadId.effect != 0 && _effectID == -1 ){
			// データを作った後にすぐに再生させると位置がずれたエフェクトが再生されるため
			GameObject	effect	= (GameObject)CresourceManager.Instance.GetAsset( _loadId.effect );
			CguiObject	obj	= null;
			// Outside status and zoom there is no target object, so the pass stays incomplete and
			// the effect starts after returning to a page.
			switch( _state ){
			case eState.status:
				obj	= _guiAll.GetGodObj();
				break;
			case eState.zoom:
				obj	= _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.god_zoom );
				break;
			}
			if( effect != null && obj != null && obj.GetState() == eGuiState.idle ){
				CelementRes	elementRes	= effect.GetComponent<CelementRes>();
				_effectID = CeffectManager.Instance.Play( elementRes.Obj[ 0 ], 1.0f, 2 );
				if( _effectID != -1 ){
					Vector3 pos = obj.transform.position;
					
					switch( _state )
					{
					case eState.status:
						CeffectManager.Instance.SetScale( _effectID, 1.0f );
						pos.z += 50.0f;
						break;
						
					case eState.zoom:
						CeffectManager.Instance.SetScale( _effectID, cEFFECT_SCALE );
						pos.z += 75.0f;
						break;
					}
					CeffectManager.Instance.SetPosition( _effectID, pos );
				}
			}else{
				loadEnd = false;
			}
		}

		if( _loadId.ability != null ){
			for( i=0; i<_loadId.ability.Length; i++ ){
				if( _loadId.ability[ i ] != 0 ){
					if( CresourceManager.Instance.IsEnd( _loadId.ability[ i ] ) == true ){
						sprite	= (Sprite)CresourceManager.Instance.GetAsset( _loadId.ability[ i ] );
						_guiAbi.SetAbiIcon( i, sprite );
					}else{
						loadEnd = false;
					}
				}
			}
		}
		if( _loadId.vaild != null ){
			for( i=0; i<_loadId.vaild.Length; i++ ){
				if( _loadId.vaild[ i ] != 0 ){
					if( CresourceManager.Instance.IsEnd( _loadId.vaild[ i ] ) == true ){
						sprite	= (Sprite)CresourceManager.Instance.GetAsset( _loadId.vaild[ i ] );
						_guiAll.SetValidIcon( i, sprite );
					}else{
						loadEnd = false;
					}
				}
			}
		}
		if( _loadId.gem != null ){
			for( i=0; i<_loadId.gem.Length; i++ ){
				if( _loadId.gem[ i ] != 0 ){
					if( CresourceManager.Instance.IsEnd( _loadId.gem[ i ] ) == true ){
						sprite	= (Sprite)CresourceManager.Instance.GetAsset( _loadId.gem[ i ] );
						_guiAll.SetGemIcon( i, sprite, _gemId[ i ] );
					}else{
						loadEnd = false;
					}
				}
			}
		}
		_loadEnd	= loadEnd;		

 		if (_loadEnd == true ){
			_guiAbi.UpdateAbi();
		}

	}

	/// <summary>
	/// Blanks every image slot, using the array lengths of the new _loadId, so old pictures do not
	/// show while new loads arrive.
	/// </summary>
	private void InitSprite()
	{
		Sprite	sprite = null;

		_guiAll.SetGodNameBoard( null );

		_guiAll.SetStrIcon( null );
		_guiAll.SetCoopStrIcon( null );

		_guiAll.SetGodPic( null );
		CguiCoGodPic zoomGod = (CguiCoGodPic)_stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.god_zoom );
		zoomGod.SetSprite( sprite );
		
		_guiAll.SetCharaIcon( null, 0 );
		_guiAll.SetEvoIcon( null, 0 );
		_guiAll.SetBeforeIcon( null, 0 );
		
		_guiAll.SetGodIcon( sprite );

		int i;
		if( _loadId.ability != null ){
			for( i=0; i<_loadId.ability.Length; i++ ){
				_guiAbi.SetAbiIcon( i, sprite );
			}
		}
		if( _loadId.vaild != null ){
			for( i=0; i<_loadId.vaild.Length; i++ ){
				_guiAll.SetValidIcon( i, sprite );
			}
		}
		if( _loadId.gem != null ){
			for( i=0; i<_loadId.gem.Length; i++ ){
				_guiAll.SetGemIcon( i, sprite, 0 );	// データは領域外の数値が入ってしまうから
			}
		}
	}

	/// <summary>
	/// Polls element icon loads; GUI slot i matches entry i of _eleList.
	/// </summary>
	private void SetElement()
	{
		int		i;
		bool	loadEnd = true;
		for( i=0; i<_eleList.Count; i++  ){
			if( _eleList[ i ].resourceId != null && 0 < _eleList[ i ].resourceId.Length ){
				if( CresourceManager.Instance.IsEnd( (int)_eleList[ i ].resourceId[ 0 ] ) == true ){
					_guiAll.SetElementIcon( i, (Sprite)CresourceManager.Instance.GetAsset( (int)_eleList[ i ].resourceId[ 0 ] ) );
				}else{
					loadEnd	= false;
				}
			}	
		}
		_elementEnd		= loadEnd;		
	}

	/// <summary>
	/// Must be set before SetGodParam, which reads it to decide whether evolution data is loaded.
	/// </summary>
	public void SetDictionary( bool flg )
	{
		_dictionary	= flg;
	}
}
