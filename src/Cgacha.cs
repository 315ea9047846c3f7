/*
 * Runs the gacha screen. LoadFile turns the server's gacha list into filtered, sorted entries, and
 * Setting picks a gate type (restored, forced by tutorial, forced by availability or chosen on a
 * selection screen). CreateViewList then narrows the entries to that gate for a scrolling
 * carousel. Run drives a state machine each frame: `_state` picks the screen, and `_wait` steps
 * through dialogs, buy and reset requests before EndProc hands off to another flow. LateRun keeps
 * the carousel index in step with scrolling and reapplies textures until queued resources finish
 * loading. Setting depends on `_baseGachaList` and `_gachaList` already built by LoadFile, and the
 * static fields carry the focused entry and gate across visits.
 */
using UnityEngine;
using System.Collections.Generic;
using prironor.ui;
using elrinex.entity;

/// <summary>
/// Registers itself as eFlowList.gacha in Init and detaches in Term.
/// </summary>
public class Cgacha : CflowBase
{
	// UI操作
	private enum eState
	{
		non = -1,
		start,
		main,
		connect,
		type,
		
		end,
	};

	private enum eStateType
	{
		main = 0,
	};

	private enum eGuiState
	{
		main = 0,
		type = 1,

		num,
	};

	/// <summary>
	/// Indexes `_coverBase`; the webview slot is cast to CwebViewManager to show an entry's detail
	/// page.
	/// </summary>
	private enum eCover
	{
		webview = 0,
		
		num,
	};

	/// <summary>
	/// Indexes `_stateMgr[0].GetGui`; Setting gives all four the main input system.
	/// </summary>
	private enum eGui
	{
		main = 0,
		summary = 1,
		list = 2,
		type = 3,
		
		num,
	};

	public enum eReturnType
	{
		non = 0,
		ikesu_event = 1,

		num,
	};

	/// <summary>
	/// DialogSetting builds a yes/no confirm for lotCheck and check_reset and a single close button
	/// for end_reset.
	/// </summary>
	private enum eDlgID
	{
		lotCheck = 0,
		error_notDia,
		error_notData,
		check_reset,
		end_reset,
		end,
	};

	/// <summary>
	/// Indexes `_inputTable`, so the serialized array needs at least two entries.
	/// </summary>
	private enum eInput
	{
		main = 0,
		scroll,
	};

	/// Values of the gacha master's priceType (an int): which diamonds pay for a pull.
	public static class ePriceType
	{
		public const int allDia = 0;			// paid and free
		public const int payDia = 1;			// paid only
		public const int freeAndBonusDia = 2;	// free and bonus
	};

	/// <summary>
	/// Payment kind of one pull button; the connect state maps it to the drawType sent with the buy
	/// request.
	/// </summary>
	public enum ePayType
	{
		non = -1,
		freedia,
		dia,
		money,
		helpPoint,
		item,
		free,

		num,
	};

	[SerializeField]
	CmtUIEventSystem[]	_inputTable	= null;

	[SerializeField]
	CbuttonCtrl _scrPad = null;

	private eState	_state		= eState.non;
	/// <summary>
	/// Substep within the current state; in main, 0 is idle input and 1 to 9 track dialogs, shop
	/// and reset requests.
	/// </summary>
	private byte	_wait		= 0;
	/// <summary>
	/// Accumulates frame time at the end of Run, stays put while `_pause` is set, and is reset by
	/// SetState.
	/// </summary>
	private float	_time		= 0;
	/// <summary>
	/// Destination handed to EndProc; main's idle step clears it each frame before reading input.
	/// </summary>
	private eFlowList _nextFlow = eFlowList.non;

	private CguiGacMenu		_guiMenu	= null;
	private CguiGacTypeSelect _guiTypeSele = null;

	/// <summary>
	/// Index into `_gachaList` of the entry centred in the carousel.
	/// </summary>
	private int			_gachaIdx	= 0;

	/// <summary>
	/// Entries currently shown. It starts as every entry in LoadFile and is rebuilt by
	/// CreateViewList with only the chosen gate's entries.
	/// </summary>
	private CgachaData[] _gachaList = null;

	/// <summary>
	/// Server entries that passed CheckView, sorted in place by orderNo in CreateGachaList.
	/// </summary>
	private List<elrinex.entity.GachaRecieveData> _baseGachaList = null;

	/// <summary>
	/// Purchase parameters copied from the pressed button by SetBuyGacha and read by the lot dialog
	/// and the buy request.
	/// </summary>
	private ePayType	_payType	= ePayType.non;
	private long		_price		= 0;
	private long		_useItemID	= 0;
	private bool		_xFlag		= false;

	/// <summary>
	/// Entry to focus on the next time Setting runs; set by SetGachaId or before leaving to the
	/// list or animation flow, and cleared once used.
	/// </summary>
	private static long _initGachaId	= 0;

	private bool		_playCheck	= false;
	private bool		_pause		= false;
	private int			_buyCnt		= 0;
	private int			_lotCnt		= 0;

	private static int _prevGachaIdx		= 0;

	private string[]	_urlList	= null;
	private int			_connectCnt	= 0;
	private int			_prevDia	= 0;

	/// <summary>
	/// Gate type to restore on the next Setting, with -1 meaning none; Setting consumes it and
	/// resets it to -1.
	/// </summary>
	private static int _prevType = -1;
	/// <summary>
	/// Chosen gate, compared against each entry's portalType; -1 means the type selection screen
	/// must be shown.
	/// </summary>
	private int _selectGateType = -1;

	/// <summary>
	/// Resource ids queued by LoadSet. Duplicates are skipped, and UnloadFile releases each one.
	/// </summary>
	private List<int> _loadFile = null;
	private bool _loadEnd = false;
	/// <summary>
	/// True when entries exist for more than one gate type, so back returns to type selection
	/// instead of leaving.
	/// </summary>
	private bool _typeflow = false;

	private CgachaData[] _viewGachaList;

	private bool _prevIsScr = false;

	private static eReturnType _returnType = eReturnType.non;

	/// <summary>
	/// Resetting `_wait` and `_time` here means a state entered twice never resumes a stale
	/// substep.
	/// </summary>
	void SetState( eState state )
	{
		_state	= state;
		_wait	= 0;
		_time	= 0;
	}

	/// <summary>
	/// Wires input systems and buttons, settles the gate type, then enters either start or type
	/// selection.
	/// </summary>
	void Setting()
	{
		_guiMenu = _stateMgr[0].GetGui( ( int )eGui.main ) as CguiGacMenu;
		_guiTypeSele = _stateMgr[0].GetGui( ( int )eGui.type ) as CguiGacTypeSelect;
		
		_stateMgr[0].SetGuiInput( ( int )eGui.main, _inputTable[(int)eInput.main] );
		_stateMgr[0].SetGuiInput( ( int )eGui.summary, _inputTable[(int)eInput.main] );
		_stateMgr[0].SetGuiInput( ( int )eGui.list, _inputTable[(int)eInput.main] );
		_stateMgr[0].SetGuiInput(( int )eGui.type, _inputTable[(int)eInput.main] );
		_scrPad.SetEventSystem( _inputTable[(int)eInput.main] );

		SetMainMenuInput( _inputTable[(int)eInput.main] );
		SetScrollInput(_inputTable[(int)eInput.scroll]);

		_guiMenu.SetEventSystem( _inputTable[( int )eInput.main] );

		
		// テロップ設定
		SetTelopID( Cserver.eTelopDisplayID.gacha );

		// ボタン設定
		CguiCoBtnDetail detBtn = _stateMgr[0].GetGui(( int )eGui.summary) as CguiCoBtnDetail;
		detBtn.SetType( CguiCoBtnDetail.eType.detail );
		
		CguiCoBtnChange chgBtn = _stateMgr[0].GetGui(( int )eGui.list) as CguiCoBtnChange;
		chgBtn.SetType( CguiCoBtnChange.eType.list );

		// Precedence runs from lowest to highest: restored `_prevType`, then the tutorial's 0,
		// then SetGate forcing the only available gate, then the portalType of the entry matching
		// `_initGachaId`.
		if( _prevType != -1 ) _selectGateType = _prevType;
		else _selectGateType = -1;

		if(IsTutorial()) _selectGateType = 0;

		_prevType = -1;

		SetGate();

		if( _initGachaId != 0 )
		{
			// No break, so the last matching entry wins; with no match the earlier choice stands.
			for( int i0=0; i0<_baseGachaList.Count; ++i0 )
			{
				if( _baseGachaList[i0].gachaMasterData.id == _initGachaId ) _selectGateType = _baseGachaList[i0].gachaMasterData.portalType;
			}
		}

		// Baseline diamond count; main's idle step compares against it to notice a change such as
		// a shop purchase.
		_prevDia = CuserStatus.GetUserData().allDia;

		_scrPad.SetHoldOutSide( true );
		_guiMenu.SetPad(_scrPad);

		SetBaseBackLock(true);

		// `_initGachaId` must still be set here for CreateViewList to focus it, which is why it is
		// cleared only afterwards.
		if( _selectGateType != -1 )
		{
			SetState(eState.start);
			CreateViewList(_selectGateType,_initGachaId);
		}
		else
		{
			SetState(eState.type);
			_stateMgr[0].SetState(1,false);
		}
		// Cleared so the focus request applies to this visit only.
		_initGachaId = 0;

		FadeIn(0.25f);
	}

	// 初期化
	protected override void Init()
	{
		_flowMgr.AttachFlow( eFlowList.gacha, this );
		_state		= eState.non;
		_time		= 0;
		_wait		= 0;
		_pause		= false;

		// Two loops, matching the two cases RequestServer issues.
		_requestServerLoopNum = 2;
		
		_loadFile = new List<int>();
	}

	// 終了
	protected override void Term()
	{
		_flowMgr.DetachFlow( eFlowList.gacha, false );
	}

	// サーバーリクエスト
	protected override void RequestServer()
	{
		switch( _requestServerIdx )
		{
		case 0:
			// ガチャ一覧を取得
			Cserver.RequestGachaList( false );
			break;

		case 1:
			// テロップ取得
			Cserver.RequestHomeTelopList(2, CmenuStatus.telopVersion);
			break;

		default:
			break;
		}
	}
		
	// サーバー情報設定
	protected override void SettingServerInfo()
	{
		switch( _requestServerIdx )
		{
		case 0:
			break;

		case 1:
			break;

		default:
			break;
		}
	}

	// ファイル読み込み
	protected override void LoadFile()
	{
		// A null response or null data leaves an empty list; SetGachaData then builds the full
		// sorted `_gachaList`.
		_baseGachaList = new List<GachaRecieveData>();
		if( Cserver.gachaResponse != null )
		{
			if( Cserver.gachaResponse.data != null )
			{
				for( int i0=0; i0<Cserver.gachaResponse.data.Count; ++i0 )
				{
					if( CgachaData.CheckView(Cserver.gachaResponse.data[i0]) )
					{
						_baseGachaList.Add( Cserver.gachaResponse.data[i0] );
					}
				}
			}
		}

		SetGachaData();
	}

	// ファイル破棄
	protected override void UnloadFile()
	{
		for( int i0=0; i0<_loadFile.Count; ++i0 )
		{
			CresourceManager.Instance.Unload( _loadFile[i0], true );
		}
		// Clearing prevents a second call from unloading the same ids again.
		_loadFile.Clear();
	}

	// 開始
	protected override void Begin()
	{
		Setting();
	}

	// 前更新
	protected override void Run()
	{
		float time_delta = Ctime.GetUpdate();
	
		if( _pause )
		{
			time_delta = 0.0f;
		}

		// Each case handles one state per frame; state changes take effect on the next frame's
		// pass.
		switch( _state )
		{
		// One frame only: fills the carousel at the `_gachaIdx` chosen by CreateViewList, enables
		// the pad and shows GUI state 0.
		case eState.start:
			SetGachaData(_gachaIdx);
			SetState(eState.main);
			_scrPad.SetBtnEnable(true);
			_stateMgr[0].SetState(0,false);
			break;

		// `_wait` 0 waits for back or a type button, and `_wait` 1 builds the list once the
		// selection GUI's IsFix turns false.
		case eState.type:
			if(_wait == 0)
			{
				if(GetPushBackBtn() != -1)
				{
					_nextFlow = eFlowList.home;
					// This break leaves the whole switch, so the move to end happens on a later
					// frame's check below.
					break;
				}

				int idx = _guiTypeSele.GetMenuCtrl().GetPushBtn();
				if(idx != -1)
				{
					// GetPushConvert turns the pressed button index into the gate type number used
					// to filter by portalType.
					_selectGateType = (int)_guiTypeSele.GetPushConvert(idx);
					_wait = 1;
				}
			}
			else if(_wait == 1)
			{
				if(!_guiTypeSele.IsFix())
				{
					CreateViewList(_selectGateType);
					SetState(eState.start);
				}
			}

			if( _nextFlow != eFlowList.non )
			{
				SetState( eState.end );
			}
			break;

		case eState.main:
			// Idle input. Each later check runs only while `selCtrlBtn` is still -1, so at most
			// one action is taken per frame.
			if( _wait == 0 )
			{
				_nextFlow = eFlowList.non;

				// Diamonds changed since the snapshot, so each entry's buttons are rebuilt from
				// the stored server data and redrawn.
				if(_prevDia != CuserStatus.GetUserData().allDia)
				{
					_prevDia = CuserStatus.GetUserData().allDia;
					ReloadData();
					SetGachaData(_gachaIdx);
				}

				if( GetPushBackBtn() != -1 )
				{
					// A visit entered from ikesu_event returns there; otherwise back goes to type
					// selection when several gates exist, else home.
					if(_flowMgr.GetExceptionPrevFlow() != eFlowList.ikesu_event)
					{
						if(_typeflow)
						{
							SetState(eState.type);
							_stateMgr[0].SetState(1,false);
							_selectGateType = -1;
						}
						else
						{
							_nextFlow = eFlowList.home;
							SetState( eState.end );
						}
					}
					else
					{
						_nextFlow = eFlowList.ikesu_event;
						SetState( eState.end );
					}
					// Leaves the switch, skipping the remaining button checks and the end check
					// for this frame.
					break;
				}
				else
				{
					if(GetPushMenuBtn() == 4)
					{
						if(_typeflow)
						{
							SetState(eState.type);
							_stateMgr[0].SetState(1,false);
							_selectGateType = -1;
						}
					}
				}

				int selCtrlBtn = _guiMenu.GetPushBtn();
				switch( selCtrlBtn )
				{
				case 0:
					// 左側選択
					if(!(_guiMenu.IsScroll()))	_guiMenu.MoveScroll(true);
					break;

				case 1:
					// 右側選択
					if(!(_guiMenu.IsScroll()))	_guiMenu.MoveScroll(false);
					break;

				default:
					break;
				}

				if(selCtrlBtn == -1)
				{
					// Left (0) and centre (2) both use btnData[0] and right uses btnData[1],
					// matching SetGachaBtn's layout: one button goes to the centre, two go left
					// and right.
					selCtrlBtn = _guiMenu.GetPushPlayBtn();
					switch( selCtrlBtn )
					{
					case 0:
						// 左ボタン選択
						SetBuyGacha(0,_gachaIdx);
						break;

					case 2:
						// 中央ボタン選択
						SetBuyGacha(0,_gachaIdx);
						break;

					case 1:
						// 右ボタン選択
						SetBuyGacha(1,_gachaIdx);
						break;

					default:
						break;
					}
				}

				if(selCtrlBtn == -1)
				{
					// 提供割合が押された
					CguiCoBtnDetail detBtn = _stateMgr[0].GetGui(( int )eGui.summary) as CguiCoBtnDetail;
					selCtrlBtn = detBtn.GetMenuCtrl().GetPushBtn();
					if( selCtrlBtn != -1 )
					{
						// Opens the detail page only when the previous cover has finished and the
						// entry has a urlId; 0 means none.
						if(_coverBase[(int)eCover.webview].IsEnd())
						{
							CwebViewManager cover = _coverBase[(int)eCover.webview] as CwebViewManager;
							if(_gachaList[_gachaIdx].urlId != 0)
							{
								cover.SetUrlId(_gachaList[_gachaIdx].urlId);
								_coverBase[(int)eCover.webview].Open();
							}
						}
					}
				}

				if(selCtrlBtn == -1)
				{
					// キャラ一覧が押された
					CguiCoBtnChange chngBtn = _stateMgr[0].GetGui(( int )eGui.list) as CguiCoBtnChange;
					selCtrlBtn = chngBtn.GetMenuCtrl().GetPushBtn();
					if( selCtrlBtn != -1 )
					{
						// Remembers this entry so returning from the list flow lands on it, and
						// hands id, type and reset info to CgachaList.
						_initGachaId = _gachaList[_gachaIdx].id;
						CgachaList.SetGachaID(_gachaList[_gachaIdx].id);
						CgachaList.SetGachaType(_gachaList[_gachaIdx].gachaType);
						CgachaList.SetResetNum(_gachaList[_gachaIdx].resetPlayNum,_gachaList[_gachaIdx].resetView);
						_nextFlow = eFlowList.gacha_list;
						SetState(eState.end);
					}
				}

				if(selCtrlBtn == -1)
				{
					selCtrlBtn = _guiMenu.GetPushTop();
					switch( selCtrlBtn )
					{
					case 0:	// リセット押下
						DialogSetting( eDlgID.check_reset );
						StartDialog( -900 );
						_wait = 6;
						break;

					default:
						break;
					}
				}
			}
			else if( _wait == 1 )
			{
				// Lot confirm dialog: Yes moves to 2, and No returns to idle with the pad
				// re-enabled.
				int selBtn = this.GetDlgPushBtn( GetDispDialogIdx() );
				
				if( selBtn != -1 )
				{
					_wait = 0;
					if( selBtn == 0 )
					{
						// Yes
						_wait = 2;
					}
					if( selBtn == 1 )
					{
						// No
						_scrPad.SetBtnEnable(true);
					}
				}
			}
			else if( _wait == 2 )
			{
				// Waits for the dialog to close before sending the buy request.
				if( IsEndDialog() )
				{
					SetState(eState.connect);
				}
			}
			else if( _wait == 3 )
			{
				if( IsEndDialog() )
				{
					_wait = 4;
					DialogSetting( eDlgID.error_notDia );
					StartDialog( -900 );
				}
			}
			else if( _wait == 4 )
			{
				int selBtn = GetDlgPushBtn( GetDispDialogIdx() );

				if( selBtn != -1 )
				{
					_wait = 0;

					// Only diamond pulls offer the shop (button 0 goes to 5); every other pay type
					// just returns to idle.
					switch( _payType )
					{
					case ePayType.dia:
						if( selBtn == 0 )
						{
							// ショップへいく
							_wait = 5;
						}
						if( selBtn == 1 )
						{
							_scrPad.SetBtnEnable(true);
						}
						break;
					default:
						_scrPad.SetBtnEnable(true);
						break;
					}
				}
			}
			else if( _wait == 5 )
			{
				if( IsEndDialog() )
				{
					_wait = 0;
					_scrPad.SetBtnEnable(true);
					// The shop opens only if a shop manager exists; any purchase there is picked
					// up by the `_prevDia` check at idle.
					if( _shopMgr != null ) _shopMgr.Open( CpurchaseView.eType.purchase );
				}
			}
			else if( _wait == 6 )
			{
				// Reset confirm dialog: Yes moves to 7 to send the reset, and No returns to idle.
				int selBtn = this.GetDlgPushBtn( GetDispDialogIdx() );
				
				if( selBtn != -1 )
				{
					_wait = 0;
					if( selBtn == 0 )
					{
						// Yes
						_wait = 7;
					}
					if( selBtn == 1 )
					{
						// No
						_scrPad.SetBtnEnable(true);
					}
				}
			}
			else if( _wait == 7 )
			{
				if( IsEndDialog() )
				{
					// Sent only after the dialog closes; step 8 polls for the reply.
					Cserver.RequestGachaReset( _gachaList[_gachaIdx].id );
					_wait = 8;
				}
			}
			else if( _wait == 8 )
			{
				if( IsEndServer() )
				{
					// On success the entry is rebuilt from the response and a completion dialog is
					// shown; on failure input returns.
					if(IsSuccessServer())
					{
						_wait = 9;
						UpdateGachaData(_gachaList[_gachaIdx].id,Cserver.gachaResponse.data);
						DialogSetting(eDlgID.end_reset);
						StartDialog( -900 );
					}
					else
					{
						_scrPad.SetBtnEnable(true);
						_wait = 0;
					}
				}
			}
			else if( _wait == 9 )
			{
				int selBtn = this.GetDlgPushBtn( GetDispDialogIdx() );
				
				if( selBtn != -1 )
				{
					_wait = 0;
				}
			}

			if( _nextFlow != eFlowList.non )
			{
				SetState( eState.end );
			}
			break;

		case eState.connect:
			// Computes drawType. Price 0 gives 0 whatever the pay type; otherwise dia or freedia
			// gives 1, money 2, helpPoint 3 and item 4. For example, an item button costing 1
			// sends 4.
			if( _wait == 0 )
			{
				int drawType = -1;
				if( _price == 0) drawType = 0;
				else if( _payType == ePayType.dia || _payType == ePayType.freedia ) drawType = 1;
				else if( _payType == ePayType.money ) drawType = 2;
				else if( _payType == ePayType.helpPoint ) drawType = 3;
				else if( _payType == ePayType.item ) drawType = 4;

				_nextFlow = eFlowList.gacha_anim;
				Cserver.RequestGachaBuy( _gachaList[_gachaIdx].id, _useItemID, _buyCnt, drawType, _xFlag );
				_wait = 1;
			}
			// `if` rather than `else if`, so the server is polled in the same frame the request
			// was sent.
			if( _wait == 1 )
			{
				if( IsEndServer() )
				{
					if( Cserver.IsSuccess )
					{
						// Going back to main also discards the gacha_anim destination set above,
						// because main's idle step clears `_nextFlow` before its end check.
						if(IsNotEnoughError())
						{
							// 購入できないエラー表示
							SetState( eState.main );
							_scrPad.SetBtnEnable(true);
						}
						else
						{
							// Stores the entry and gate statically so the next visit reopens on
							// them.
							_initGachaId = _gachaList[_gachaIdx].id;
							_prevType = _selectGateType;
							_nextFlow = eFlowList.gacha_anim;
							SetState( eState.end );
							SetTutorialCommand( CtutorialCtrl.eCommand.server_end,true,0.0f );
							StartTutorialSave(true);
						}
					}
					else
					{
						SetState( eState.main );
						_scrPad.SetBtnEnable(true);
					}
				}
			}
			break;

		case eState.end:
			switch( _wait )
			{
			// Runs once; `_wait` 1 stops input disabling and EndProc from repeating on later
			// frames.
			case 0:
				_wait = 1;
				_time = 0;
				for( int i0=0; i0<_inputTable.Length; ++i0 ) _inputTable[i0].Enabled = false;
				EndProc(_nextFlow, 0.3f, 0.25f, true );
				break;
			}
			break;

		default:
			break;
		}

		_time += time_delta;
	}

	// 後更新
	protected override void LateRun()
	{
		switch( _state )
		{
		case eState.start:
		case eState.main:
			if(_guiMenu.GetUpdataFlag())
			{
				_gachaIdx = _guiMenu.GetScrIdx();
				SetGachaData(_gachaIdx);
			}

			if(!_loadEnd)
			{
				SetGachaTex( _gachaIdx );
				SetGachaBtn( _gachaList[_gachaIdx] );
				for( int i0=0; i0<_guiMenu.GetViewMax(); ++i0 )
				{
					// Slot i0 shows entry `_gachaIdx`+i0-1, wrapping only slots 0 and 2. With 4
					// entries and index 0 the slots show 3, 0, 1; with index 3 they show 2, 3, 0;
					// with 1 entry all three show entry 0.
					int idx = _gachaIdx + (i0 - 1);
					if( i0 == 0 && idx < 0)
					{
						idx = _gachaList.Length - 1;
					}
					else if( i0 == 2 && idx >= _gachaList.Length )
					{
						idx = 0;
					}

					SetGachaWin( _guiMenu.GetListClass(i0), _gachaList[idx] );
				}
				
					// Polled every frame, so textures that were missing earlier get applied once
					// their loads complete.
					_loadEnd = CresourceManager.Instance.IsEnd(false);
			}
			break;
		}
	}

	// UI計算
	protected override void CalcGui()
	{
	}

	// フロー終了
	protected override void EndFlowProc()
	{
	}

	//ダイアログ設定
	private void DialogSetting( eDlgID state )
	{
		string text = string.Empty;
		ClearDialogInfo();
		
		switch( state )
		{
		case eDlgID.lotCheck:
			string typeText = string.Empty;
	
			// The freedia and free pay types have no case here, so their label stays empty.
			switch(_payType)
			{
			case ePayType.dia:
				typeText = Cserver.GetMasterTextText(323);
				break;

			case ePayType.money:
				typeText = Cserver.GetMasterTextText(324);
				break;

			case ePayType.item:
				typeText = Cserver.GetMasterTextText(317);
				break;

			case ePayType.helpPoint:
				typeText = Cserver.GetMasterTextText(325);
				break;
			}

			text = Cserver.GetMasterTextText( 41 );
			// Master text 41 is formatted with the pay label, the price and the lot count.
			text = string.Format( text, typeText, _price, _lotCnt );

		RequestDialog( CguiCoDlgConv.eTitle.confirm, text, new CflowBase.sDlgConvBtnInfo[]{
				new CflowBase.sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true ),
				new CflowBase.sDlgConvBtnInfo( 1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true ) } );
			
			break;

		case eDlgID.check_reset:
			text = Cserver.GetMasterTextText( 433 );

			RequestDialog( CguiCoDlgConv.eTitle.confirm, text, new CflowBase.sDlgConvBtnInfo[]{
				new CflowBase.sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true ),
				new CflowBase.sDlgConvBtnInfo( 1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true ) } );
			
			
			break;

		case eDlgID.end_reset:
			text = Cserver.GetMasterTextText( 434 );
			
			RequestDialog( CguiCoDlgConv.eTitle.confirm, text, new CflowBase.sDlgConvBtnInfo[]{
				new CflowBase.sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ) } );
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Redraws all three carousel slots around gachaIdx, then the pull buttons and textures. The
	/// list button appears only when the entry has a lineup, and the detail button only when urlId
	/// is non-zero.
	/// </summary>
	private void SetGachaData(int gachaIdx)
	{
		for( int i0=0; i0<_guiMenu.GetViewMax(); ++i0 )
		{
			int idx = gachaIdx + (i0 - 1);
			if( i0 == 0 && idx < 0)
			{
				idx = _gachaList.Length - 1;
			}
			else if( i0 == 2 && idx >= _gachaList.Length )
			{
				idx = 0;
			}

			SetGachaWin( _guiMenu.GetListClass(i0), _gachaList[idx] );
		}
		
		SetGachaBtn(_gachaList[gachaIdx]);
		SetGachaTex(gachaIdx);

		switch( _payType )
		{
		case ePayType.dia:
			break;

		case ePayType.money:
			break;

		case ePayType.item:
			_guiMenu.SetIconTex( null );
			break;

		default:
			break;
		}

		CguiCoBtnChange chngBtn = _stateMgr[0].GetGui(( int )eGui.list) as CguiCoBtnChange;
		chngBtn.GetMenuCtrl().SetBtnEnableAll( _gachaList[gachaIdx].lineup );
		chngBtn.Hide( !_gachaList[gachaIdx].lineup );

		CguiCoBtnDetail detBtn = _stateMgr[0].GetGui(( int )eGui.summary) as CguiCoBtnDetail;
		if( _gachaList[gachaIdx].urlId != 0)
		{
			detBtn.GetMenuCtrl().SetBtnEnableAll( true );
			detBtn.Hide(false);
		}
		else
		{
			detBtn.GetMenuCtrl().SetBtnEnableAll( false );
			detBtn.Hide(true);
		}
	}

	/// <summary>
	/// Skips slots whose asset is not loaded yet, which is why LateRun retries. Resources are
	/// handed over keyed by entry index, not slot.
	/// </summary>
	private void SetGachaTex( int gachaIdx )
	{
		for( int i0=0; i0<_guiMenu.GetViewMax(); ++i0 )
		{
			int idx = gachaIdx + (i0 - 1);
			if( i0 == 0 && idx < 0)
			{
				idx = _gachaList.Length - 1;
			}
			else if( i0 == 2 && idx >= _gachaList.Length )
			{
				idx = 0;
			}
			
			GameObject obj = CresourceManager.Instance.GetAsset(_gachaList[idx].fileId) as GameObject;
			
			if(obj!=null)
			{
				CgachaRes gachaRes = obj.GetComponent<CgachaRes>();
				_guiMenu.SetGachaRes(idx,gachaRes);
			}
		}
	}

	/// <summary>
	/// The first button goes left when there are two or more and centre when it is alone; every
	/// later button goes to the right slot.
	/// </summary>
	private void SetGachaBtn( CgachaData gacha )
	{
		_guiMenu.SetupBtnNum(gacha.btnNum);

		Sprite icon = null;
		for(int i0=0;i0<gacha.btnNum;++i0)
		{
			switch(gacha.btnData[i0].type)
			{
			case ePayType.dia:
				icon = CmainMenu.Instance.GetCmnSmallIcon(CmainMenu.eCmnSmallIcon.gold);
				break;

			case ePayType.money:
				icon = CmainMenu.Instance.GetCmnSmallIcon(CmainMenu.eCmnSmallIcon.yen);
				break;

			case ePayType.helpPoint:
				icon = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.friendPoint);
				break;

			case ePayType.freedia:
				icon = CmainMenu.Instance.GetCmnSmallIcon(CmainMenu.eCmnSmallIcon.gold);
				break;

			case ePayType.item:
				ItemMasterData item = Cserver.GetMasterItem(gacha.btnData[i0].itemID);
				icon = CresourceManager.Instance.GetAsset(( int )item.iconFileId) as Sprite;
				break;
			}

			if(i0==0)
			{
				if(gacha.btnNum>1)
				{
					_guiMenu.SetupBtnView(CguiGacBtnList.eBtn.btnLeft,gacha.btnData[i0].lotCnt,gacha.btnData[i0].type,gacha.btnData[i0].itemID,icon,gacha.btnData[i0].cost,gacha.btnData[i0].publicity,gacha.btnData[i0].soldOut);
				}
				else
				{
					_guiMenu.SetupBtnView(CguiGacBtnList.eBtn.btnCenter,gacha.btnData[i0].lotCnt,gacha.btnData[i0].type,gacha.btnData[i0].itemID,icon,gacha.btnData[i0].cost,gacha.btnData[i0].publicity,gacha.btnData[i0].soldOut);
				}
			}
			else
			{
				_guiMenu.SetupBtnView(CguiGacBtnList.eBtn.btnRight,gacha.btnData[i0].lotCnt,gacha.btnData[i0].type,gacha.btnData[i0].itemID,icon,gacha.btnData[i0].cost,gacha.btnData[i0].publicity,gacha.btnData[i0].soldOut);
			}
		}
	}

	/// <summary>
	/// Fills an entry's balance windows and box display; a null entry hides both windows and shows
	/// the normal type.
	/// </summary>
	public static void SetGachaWin(CguiGacList gui,CgachaData gacha)
	{
		int i0;
		CuserData userData = CuserStatus.GetUserData();

		ePayType mainPay = ePayType.non;

		if (gacha == null)
		{
			gui.SetLeftWindow( false, ePayType.non, 0, null, string.Empty, 0 );
			gui.SetRightWindow( false, ePayType.non, 0, null, string.Empty, 0 );
			gui.SetType(CgachaData.eGachaType.normal);
			return;
		}

		// mainPay is the first button type that is neither item nor free, and stays non if no
		// button qualifies.
		for(i0=0;i0<gacha.btnData.Length;++i0)
		{
			if(gacha.btnData[i0].type != ePayType.item && gacha.btnData[i0].type != ePayType.free)
			{
				mainPay = gacha.btnData[i0].type;
				break;
			}
		}
		
		if(gacha.gachaType == CgachaData.eGachaType.box)
		{
			gui.SetBoxData(true,gacha.boxNum,gacha.boxNumMax);

			// リセット表示
			if(gacha.resetView)
			{

				gui.SetType(CgachaData.eGachaType.box);
				// resetPlayNum of -1 or lower means unlimited resets; 0 or more is shown as the
				// remaining count.
				if( gacha.resetPlayNum > -1 )
				{
					gui.SetResetUnlimited( false );
					gui.SetNokori(gacha.resetPlayNum);
				}
				else
				{
					gui.SetResetUnlimited( true );
					gui.SetNokori(-1);
				}
			}
			else
			{
				gui.SetType(CgachaData.eGachaType.normal);
			}

		}
		else
		{
			gui.SetType(CgachaData.eGachaType.normal);
			gui.SetBoxData(false,0,0);
		}

		// Item entries take precedence over the pay type and show how many of the first two items
		// the player owns; a missing param counts as 0.
		if( gacha.itemID != null && gacha.itemID.Length > 0 )
		{
			int item_count = 0;
			CitemParam itemPram = null;
			ItemMasterData item = null;

			itemPram = CitemBox.Instance.GetParam( gacha.itemID[0] );
			item = Cserver.GetMasterItem(gacha.itemID[0]);
			
			if ( itemPram != null )
			{
				item_count = itemPram.count;
			}
			
			gui.SetLeftWindow( true, ePayType.item, gacha.itemID[0], CresourceManager.Instance.GetAsset(( int )item.iconFileId) as Sprite, string.Empty, item_count );
			
			if( gacha.itemID.Length>1 )
			{
				item_count = 0;
				itemPram = CitemBox.Instance.GetParam( gacha.itemID[1] );
				item = Cserver.GetMasterItem(gacha.itemID[1]);
				
				if ( itemPram != null )
				{
					item_count = itemPram.count;
				}
				
				gui.SetRightWindow( true, ePayType.item, gacha.itemID[1], CresourceManager.Instance.GetAsset(( int )item.iconFileId) as Sprite, string.Empty, item_count );
			}
			else
			{
				gui.SetRightWindow( false, ePayType.item, 0, null, string.Empty, 0 );
			}
		}
		else if( mainPay == ePayType.helpPoint )
		{		
			gui.SetLeftWindow( true, ePayType.helpPoint, 0, CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.friendPoint), string.Empty, userData.friendPoint );
			gui.SetRightWindow( false, ePayType.helpPoint, 0, null, string.Empty, 0 );
		}
		else if( mainPay == ePayType.dia )
		{
			// Diamond pulls show paid diamonds on the left and free plus bonus on the right.
			gui.SetLeftWindow( true, ePayType.dia, 0, null, Cserver.GetMasterTextText(110) , userData.payDia );
			gui.SetRightWindow( true, ePayType.dia, 0, null, Cserver.GetMasterTextText(111) , userData.freeDia + userData.bonusDia);
		}
		else
		{
			gui.SetLeftWindow( false, ePayType.non, 0, null, string.Empty, 0 );
			gui.SetRightWindow( false, ePayType.non, 0, null, string.Empty, 0 );
		}
	}

	/// <summary>
	/// Sorts `_baseGachaList` by ascending orderNo in place, so later CreateViewList filtering
	/// keeps that order.
	/// </summary>
	private void CreateGachaList()
	{
		_baseGachaList.Sort((a, b) => { return (a.gachaMasterData.orderNo - b.gachaMasterData.orderNo); });

		_gachaList = new CgachaData[_baseGachaList.Count];
		for( int i0=0; i0<_baseGachaList.Count; ++i0 )
		{
			CgachaData gacha = new CgachaData();
			gacha.CreateGachaData(_baseGachaList[i0]);
			_gachaList[i0] = gacha;
		}
	}

	/// <summary>
	/// Finds the entry's index (the last match if ids repeat), then replaces it with one built from
	/// the matching response item and redraws.
	/// </summary>
	private void UpdateGachaData(long id,List<GachaRecieveData> res)
	{
		CgachaData gacha = null;
		
		int idx = -1;
		for(int i0=0;i0<_gachaList.Length;++i0)
		{
			if(_gachaList[i0].id == id)
			{
				idx = i0;
			}
		}
		
		// ガチャ更新
		if(idx != -1)
		{
			for(int i0=0;i0<res.Count;++i0)
			{
				if(res[i0].gachaMasterData.id == id)
				{
					gacha = new CgachaData();
					gacha.CreateGachaData(res[i0]);
					break;
				}
			}
			_gachaList[idx] = gacha;
			SetGachaData(_gachaIdx);
		}
	}

	/// <summary>
	/// Called before entering this flow to open on a specific entry; used once by Setting.
	/// </summary>
	public static void SetGachaId( long gachaId )
	{
		_initGachaId = gachaId;
	}

	/// <summary>
	/// Presets the gate type that Setting restores on the next visit.
	/// </summary>
	public static void SetGachaType( CgachaData.eGateType type )
	{
		_prevType = ( int )type;
	}

	public static void SetReturnType( eReturnType type )
	{
		_returnType = type;
	}

	public void SetGachaData()
	{
		CreateGachaList();
	}

	/// <summary>
	/// Refreshes only button data, matching entries to `_baseGachaList` by id; entries with no
	/// match keep their buttons.
	/// </summary>
	public void ReloadData()
	{
		for( int i0=0; i0<_gachaList.Length; ++i0 )
		{
			GachaRecieveData data = _baseGachaList.Find(i => { return _gachaList[i0].id == i.gachaMasterData.id; });
			if( data != null )
			{
				_gachaList[i0].btnData = CgachaBtn.CreateGachaBtnData( data );
				_gachaList[i0].btnNum = _gachaList[i0].btnData.Length;
			}
		}
	}

	/// <summary>
	/// True if any entry needs a menu mark; stops at the first one found.
	/// </summary>
	bool CheclMark()
	{
		bool flag = false;

		for( int i0=0; i0<_gachaList.Length; ++i0 )
		{
			flag = CgachaData.CheckMenuMark(_gachaList[i0]);
			if( flag ) break;
		}

		return flag;
	}

	/// <summary>
	/// Copies the pressed button's pull parameters and passes the animation resource and entry id
	/// ahead to CgachaAnim and CgachaResult.
	/// </summary>
	void SetBuyGacha(int btnIdx,int gachaIdx)
	{
		_buyCnt = _gachaList[gachaIdx].btnData[btnIdx].buyCnt;
		_lotCnt = _gachaList[gachaIdx].btnData[btnIdx].lotCnt;
		_price = _gachaList[gachaIdx].btnData[btnIdx].cost;
		_payType = _gachaList[gachaIdx].btnData[btnIdx].type;
		_xFlag = _gachaList[gachaIdx].btnData[btnIdx].Xflag;

		if(_payType == ePayType.item) _useItemID = _gachaList[gachaIdx].btnData[btnIdx].itemID;
		CgachaAnim.SetAnimResourceId(_gachaList[gachaIdx].animRes);
		CgachaResult.SetGachaId(new long[]{_gachaList[gachaIdx].id});

		_scrPad.SetBtnEnable(false);

		// Free or zero-cost pulls skip the confirm dialog and go straight to step 2, which moves
		// to connect once no dialog remains.
		if (_payType != ePayType.free && _price != 0)
		{
			DialogSetting( eDlgID.lotCheck );
			StartDialog( -900 );
			_wait = 1;
		}
		else
		{
			_wait = 2;
		}
	}

	/// <summary>
	/// Records which gate types have entries and sets `_typeflow` when there are two or more.
	/// </summary>
	void SetGate()
	{
		bool TopFlag = false;
		bool ElementFlag = false;
		bool GenerationFlag = false;

		for(int i0=0;i0<_gachaList.Length;++i0)
		{
			switch(_gachaList[i0].gateType)
			{
			case (int)CgachaData.eGateType.main:
				TopFlag = true;
				break;

			case (int)CgachaData.eGateType.costume:
				ElementFlag = true;
				break;

			case (int)CgachaData.eGateType.special:
				GenerationFlag = true;
				break;

			default:

				break;
			}
		}

		_guiTypeSele.SetFlag(TopFlag,ElementFlag,GenerationFlag);
		_guiTypeSele.SetUpdate(false,false,false);

		int check = 0;

		if(TopFlag) check++;
		if(ElementFlag) check++;
		if(GenerationFlag) check++;

		_typeflow = check>1;

		// When exactly one gate exists it is forced: 0 for main, 1 for costume, 2 for special.
		// With none, the selection is unchanged.
		if(check == 1)
		{
			if(TopFlag) _selectGateType = 0;
			else if(ElementFlag) _selectGateType = 1;
			else if(GenerationFlag) _selectGateType = 2;
		}
	}

	/// <summary>
	/// Marks loading as unfinished, then queues each entry's file and every item icon it lists,
	/// skipping ids already in `_loadFile`.
	/// </summary>
	void LoadSet()
	{
		_loadEnd = false;

		for( int i0=0; i0<_gachaList.Length; ++i0 )
		{
			if(!_loadFile.Contains(_gachaList[i0].fileId))
			{
				_loadFile.Add(_gachaList[i0].fileId);
				CresourceManager.Instance.Load( _gachaList[i0].fileId, true, true );
			}
		}

		for( int i0=0; i0<_gachaList.Length; ++i0 )
		{
			if( _gachaList[i0].itemID != null && _gachaList[i0].itemID.Length > 0 )
			{
				for(int i1=0;i1<_gachaList[i0].itemID.Length;++i1)
				{
					ItemMasterData item = Cserver.GetMasterItem(_gachaList[i0].itemID[i1]);
					if(!_loadFile.Contains((int)item.iconFileId))
					{
						_loadFile.Add((int)item.iconFileId);
						CresourceManager.Instance.Load( (int)item.iconFileId, true, true );
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts matching portalType entries first so the array is sized exactly, then fills it in
	/// `_baseGachaList` order.
	/// </summary>
	void CreateViewList(int type,long initGachaId=0)
	{
		int prevTotal = 0;
		for(int i0=0;i0<_baseGachaList.Count;++i0)
		{
			if(type == _baseGachaList[i0].gachaMasterData.portalType)
			{
				prevTotal++;
			}
		}

		_gachaIdx = 0;

		_gachaList = new CgachaData[prevTotal];

		prevTotal = 0;
		for(int i0=0;i0<_baseGachaList.Count;++i0)
		{
			if(type == _baseGachaList[i0].gachaMasterData.portalType)
			{
				_gachaList[prevTotal] = new CgachaData();
				_gachaList[prevTotal].CreateGachaData(_baseGachaList[i0]);
				prevTotal++;
			}
		}

		// Focuses the matching entry, or index 0 when initGachaId is 0 or absent.
		if(initGachaId != 0)
		{
			for(int i0=0;i0<_gachaList.Length;++i0)
			{
				if(_gachaList[i0].id == initGachaId)
				{
					_gachaIdx = i0;
				}
			}
		}

		// Arrows are shown only when there is more than one entry to scroll between.
		if(_gachaList.Length>1) _guiMenu.SetArrowView(true);
		else _guiMenu.SetArrowView(false);

		_guiMenu.SetGachaNum(_gachaList.Length);
		_guiMenu.SetItemNum(_gachaList.Length);
		_guiMenu.SetScrOfs(_gachaIdx);

		LoadSet();
	}
}
