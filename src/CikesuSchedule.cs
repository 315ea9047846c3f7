/*
 * Runs a Unity screen that asks the server for area schedules, lists them with filter tabs, shows
 * a detail dialog or a boss view for a chosen row, and lets the user mark rows as reserved. Open
 * resets the state and sends the request. Run polls every frame; once the response arrives it
 * copies the schedule list, loads the icons it will need and calls Setting to build the list.
 * After that, Run drives a state machine over start, detail, btn, boss, ikesu and end. Reserved
 * rows are collected in _sav. Save writes them back to CsaveData.schedule and CmenuStatus.schedule
 * once per Open, and Close also releases the loaded icons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.entity;

//================================================================================
/**
*	@brief		行けすのスケジュール管理.
*/
//================================================================================
public class CikesuSchedule : CcoverBase {
	// private.
	private enum eManagerState {
		/// <summary>
		/// Cast to int and handed to _stateMgr[0].SetState: Open sets idle, choosing a schedule
		/// sets detail, Close sets end, and the btn delay returns it to idle.
		/// </summary>
		non		= -1,
		idle	= 0,
		detail,
		boss,
		end,
	}
	private enum eGui {
		/// <summary>
		/// Each value is cast to int and used as the index for _stateMgr[0].GetGui, SetGuiInput and
		/// SetDraw, so the numbering has to line up with the controls that manager holds.
		/// </summary>
		schedule		= 0,
		tab,
		day,
		eve,
		dlg,
		scrBar,
		fade1,
		fade2,
		cont,
		num,
	}
	private enum eInput {
		input	= 0,
		scroll,
	}
	private enum eState {
		/// <summary>
		/// The screen's own state, changed only through SetState and read by Run. IsEnd treats both
		/// end and ikesu as finished, and btn is a 0.3 second hold before moving to _next.
		/// </summary>
		non		= -1,
		start	= 0,
		detail,
		boss,
		ikesu,
		end,
		btn,
	}
	private enum eStateType {
		main	= 0,
	}
	private eState		_state;
	/// <summary>
	/// Reset to zero by every SetState and advanced at the end of each Run, so it measures the time
	/// spent in the current state.
	/// </summary>
	private float		_time;

	private string		_id;
	private string		_pw;

	/// <summary>
	/// State entered when the btn hold expires; only the detail state sets it, always to start.
	/// </summary>
	private eState		_next;
	/// <summary>
	/// True from Close until the next Open; IsPushEnd exposes it.
	/// </summary>
	private bool		_end;
	/// <summary>
	/// Set by Open and cleared once the response has been processed; together with a null
	/// _scheduleData it gates the polling block in Run.
	/// </summary>
	private bool		_request;
	/// <summary>
	/// When true, every SetState hides the eve control.
	/// </summary>
	private bool		_hideBtn;

	/// <summary>
	/// Guard that limits Save to one write per Open; Open clears it, and the first Save after that
	/// sets it.
	/// </summary>
	private bool		_save;

	/// <summary>
	/// Filter tab last applied by DispSetting. Open does not reset it, so Setting reapplies the
	/// previous tab when new data arrives.
	/// </summary>
	private int			_tab;
	/// <summary>
	/// List offset whose start date is shown in the day text; -1 forces a refresh on the first Run
	/// after data exists.
	/// </summary>
	private int			_dateIdx;
	/// <summary>
	/// enemyId of the area behind the last pushed boss button, returned by GetBossID.
	/// </summary>
	private long		_enemyID;
	/// <summary>
	/// Null until Run processes the response, and nulled again by Close and Term; a non-null
	/// _scheduleMaster turns on the per-frame icon and date refresh in Run.
	/// </summary>
	private List<AreaScheduleData>		_scheduleData;
	private List<AreaScheduleMasterData>	_scheduleMaster;
	/// <summary>
	/// One entry per CresourceManager.Load call in Run, so an id loaded twice is also unloaded
	/// twice in Close.
	/// </summary>
	private List<int>					_fileID;
	/// <summary>
	/// Rewards whose icons were loaded in Run; Close unloads each one and clears the list.
	/// </summary>
	private List<RewardData>			_reward;

	/// <summary>
	/// Reserved rows for the current session, seeded from CsaveData.schedule by DispSetting and
	/// capped at 100 entries in Run.
	/// </summary>
	private List<CsaveData.Cschedule>		_sav;

	private RewardData		_initClear;

	[SerializeField]
	private CbuttonCtrl[]	_scrollPad;

	/// <summary>
	/// Container supplied through SetCont; its buttons are hidden from Open until Close.
	/// </summary>
	private CguiCoCont	_cont;

	//================================================================================
	/**
	*	@brief	開く.
	*	@param	なし.
	*	@return	なし.
	*/
	//================================================================================
	public override void Open()
	{
		// Manager and own state are reset before the request is sent; _request then makes Run poll
		// for the response. _scheduleData must be null for polling to start, which holds on first
		// use and after Close.
		_stateMgr[0].SetState( (int)eManagerState.idle );
		SetState( eState.start );
		Cserver.RequestAreaSchedule();
		_request = true;
		_end = false;

		// -1 matches no list offset, so the date text is refreshed as soon as data exists.
		_dateIdx = -1;
		if( _cont != null ){
			_cont.SetBtnHIde( true );
		}
		_save = false;
		// This is the screen's own cont control, not _cont; its menu buttons are cleared for the
		// new session.
		CguiCoCont cont = (CguiCoCont)_stateMgr[0].GetGui( (int)eGui.cont );
		cont.GetMenuCtrl().ClearBtnAll();
	}

	//================================================================================
	/**
	*	@brief	閉じる.
	*	@param	なし.
	*	@return	なし.
	*/
	//================================================================================
	public override void Close()
	{
		// Both scroll pads are disabled and the list is emptied with InitSetObjectNum(0), so rows
		// from this session are not shown at the next Open.
		_stateMgr[0].SetState( (int)eManagerState.end );
		_scrollPad[0].SetBtnEnable( false );
		_scrollPad[1].SetBtnEnable( false );
		_end = true;

		_scheduleData = null;
		_scheduleMaster = null;

		CguiEsWaku waku = _stateMgr[0].GetGui( (int)eGui.schedule ) as CguiEsWaku;
		waku.InitSetObjectNum( 0 );
		waku.UpdateSet();

		// Releases every icon that Run loaded for the schedule rows; the CresourceManager.Instance
		// check skips the unload when no instance exists.
		for( int i = 0; i < _fileID.Count; i ++ ){
			if( CresourceManager.Instance != null ){
				CresourceManager.Instance.Unload( _fileID[i], true );
			}
		}
		_fileID.Clear();
		for( int i = 0; i < _reward.Count; i ++ ){
			CmenuUtility.UnloadRewardDataIcon( _reward[i] );
		}
		_reward.Clear();
		// Save runs before the state changes to end; it does nothing if it has already run since
		// the last Open.
		Save();

		SetState( eState.end );
		if( _cont != null ){
			_cont.SetBtnHIde( false );
		}
	}

	//================================================================================
	/**
	*	@brief	終了チェック.
	*	@param	なし.
	*	@return	なし.
	*/
	//================================================================================
	public override bool IsEnd()
	{
		// The eve button path calls Close and then enters ikesu, so callers see the screen as
		// finished in either case; IsIkesu tells the two apart.
		return ( _state == eState.end || _state == eState.ikesu );
	}

	//================================================================================
	/**
	*	@brief	終了チェック.
	*	@param	なし.
	*	@return	なし.
	*/
	//================================================================================
	public bool IsPushEnd()
	{
		return _end;
	}

	//================================================================================
	/**
	 *	@brief	ボスステータスチェック.
	 *	@param	なし.
	 *	@return	なし.
	 */
	//================================================================================
	public bool IsBossStatus()
	{
		return _state == eState.boss;
	}

	//================================================================================
	/**
	*	@brief	行けすチェック.
	*	@param	なし.
	*	@return	なし.
	*/
	//================================================================================
	public bool IsIkesu()
	{
		return _state == eState.ikesu;
	}

	//================================================================================
	/**
	*	@brief	ボスステータス終了.
	*	@param	なし.
	*	@return	なし.
	*/
	//================================================================================
	public void EndBossStatus()
	{
		// Run does nothing while in boss, so the caller must call this to return to the list,
		// which also re-enables the list's scroll pad.
		SetState( eState.start );
	}

	//================================================================================
	/**
	 *	@brief	ボスID取得.
	 *	@param	なし.
	 *	@return	なし.
	 */
	//================================================================================
	public long GetBossID()
	{
		return _enemyID;
	}

	//================================================================================
	/**
	*	@brief	コンテナセット.
	*	@param	cont	コンテナ.
	*	@return	なし.
	*/
	//================================================================================
	public void SetCont( CguiCoCont cont )
	{
		_cont = cont;
	}

	//================================================================================
	/**
	*	@brief	メニューボタンの非表示化.
	*	@param	hide	非表示化(true==非表示).
	*	@return	なし.
	*/
	//================================================================================
	public void SetBtnHide( bool hide )
	{
		_hideBtn = hide;
	}

	//================================================================================
	/**
	*	@brief	ステートの設定.
	*	@param	state	状態.
	*	@return	なし.
	*/
	//================================================================================
	private void SetState( eState state )
	{
		// Every change resets the timer. States not named below (ikesu, end, btn) leave the pads
		// as they were, so during btn the dialog pad stays enabled.
		_state = state;
		_time = 0.0f;
		switch( _state ){
		case eState.start:
			_scrollPad[0].SetBtnEnable( true );
			_scrollPad[1].SetBtnEnable( false );
			break;
		case eState.detail:
			_scrollPad[0].SetBtnEnable( false );
			_scrollPad[1].SetBtnEnable( true );
			break;
		case eState.boss:
			_scrollPad[0].SetBtnEnable( false );
			_scrollPad[1].SetBtnEnable( false );
			break;
		}
		// The hide flag is applied only at a state change, so a SetBtnHide call takes effect at
		// the next SetState.
		if( _hideBtn == true ){
			_stateMgr[0].SetDraw( (int)eGui.eve, false, 0.0f );
		}
	}

	//================================================================================
	/**
	*	@brief	設定.
	*	@param	なし.
	*	@return	なし.
	*/
	//================================================================================
	private void Setting()
	{
		// Called once from Run after the response is processed. It connects the list and dialog to
		// their scroll pads and the scroll bar, sets fade times and colours, then builds the list
		// with load=true so saved reservations are restored.
		SetState( eState.start );
		CguiEsWaku waku = _stateMgr[0].GetGui( (int)eGui.schedule ) as CguiEsWaku;
		waku.SetScrollPad( _scrollPad[0] );
		waku.SetScrollBar( _stateMgr[0].GetGui( (int)eGui.scrBar ) );
		waku.ScrollBarSetting();
		CguiParent dlg = _stateMgr[0].GetGui( (int)eGui.dlg ) as CguiParent;
		CguiEsDlg esDlg = dlg.GetChild( 0 ) as CguiEsDlg;
		esDlg.SetScrollPad( _scrollPad[1] );
		CfadeCtrl fade = _stateMgr[0].GetGui( (int)eGui.fade1 ) as CfadeCtrl;
		fade.SetMaxTime( 0.3f );
		fade.SetFadeColor( new Color( 0.0f, 0.0f, 0.0f, 0.4f ) );
		fade = _stateMgr[0].GetGui( (int)eGui.fade2 ) as CfadeCtrl;
		fade.SetInTime( 0.3f );
		fade.SetOutTime( 0.2f );
		fade.SetFadeColor( new Color( 0.0f, 0.0f, 0.0f, 0.4f ) );
		DispSetting( _tab, true );
		_scrollPad[0].SetPowerLength( 400 );
	}

	/// <summary>
	/// Tab 0 shows every schedule; tabs 1 to 3 show schedules whose master type array contains the
	/// tab number. Any other tab value produces an empty list.
	/// </summary>
	private void DispSetting( int tab, bool load = false )
	{
		CguiEsWaku waku = _stateMgr[0].GetGui( (int)eGui.schedule ) as CguiEsWaku;
		List<AreaScheduleData> data = new List<AreaScheduleData>();
		switch( tab ){
		case 0:
			data.AddRange( _scheduleData );
			break;
		case 1:
			for( int i = 0; i < _scheduleData.Count; i ++ ){
				AreaScheduleMasterData master = Cserver.GetMasterAreaSchedule( _scheduleData[i].areaScheduleId );
				if( master.type != null ){
					for( int j = 0; j < master.type.Length; j ++ ){
						if( master.type[j] == 1 ){
							data.Add( _scheduleData[i] );
						}
					}
				}
			}
			break;
		case 2:
			for( int i = 0; i < _scheduleData.Count; i ++ ){
				AreaScheduleMasterData master = Cserver.GetMasterAreaSchedule( _scheduleData[i].areaScheduleId );
				if( master.type != null ){
					for( int j = 0; j < master.type.Length; j ++ ){
						if( master.type[j] == 2 ){
							data.Add( _scheduleData[i] );
						}
					}
				}
			}
			break;
		case 3:
			for( int i = 0; i < _scheduleData.Count; i ++ ){
				AreaScheduleMasterData master = Cserver.GetMasterAreaSchedule( _scheduleData[i].areaScheduleId );
				if( master.type != null ){
					for( int j = 0; j < master.type.Length; j ++ ){
						if( master.type[j] == 3 ){
							data.Add( _scheduleData[i] );
						}
					}
				}
			}
			break;
		}

		waku.InitSetObjectNum( data.Count );
		for( int i = 0; i < data.Count; i ++ ){
			// Rows are counted even when no master is found in _scheduleMaster, but such rows get
			// no info set.
			AreaScheduleMasterData master = _scheduleMaster.Find( (AreaScheduleMasterData a) => {
				return ( a.id == data[i].areaScheduleId );
			} );
			if( master != null ){
				waku.SetInfo( i, data[i].areaScheduleId, data[i].enableIndex, master.dispSchedule, master.discription, string.Empty, string.Empty );
			}
		}
		// On load, _sav is rebuilt from CsaveData.schedule, keeping only entries for which
		// waku.SetReserve returns true. For example, if saved entries A and B exist and only A is
		// accepted, _sav becomes [A].
		if( load == true ){
			_sav.Clear();
			for( int i = 0; i < CsaveData.schedule.Count; i ++ ){
				bool reserve = waku.SetReserve( CsaveData.schedule[i].scheduleID, CsaveData.schedule[i].index );
				if( reserve == true ){
					_sav.Add( CsaveData.schedule[i] );
				}
			}
		} else{
			// Without load, the current _sav marks are reapplied to the newly filtered rows.
			for( int i = 0; i < _sav.Count; i ++ ){
				waku.SetReserve( _sav[i].scheduleID, _sav[i].index );
			}
		}
		waku.UpdateSet();
		_tab = tab;
	}

	//================================================================================
	/**
	*	@brief	ゲームイベント入力のセット.
	*	@param	input	イベントシステム(NULL==無効).
	*	@return なし.
	*/
	//================================================================================
	public override void SetGuiInput( prironor.ui.CmtUIEventSystem input )
	{
		// The two fade controls are the only GUI entries that do not receive the event system.
		_stateMgr[0].SetGuiInput( (int)eGui.schedule, input );
		_stateMgr[0].SetGuiInput( (int)eGui.tab, input );
		_stateMgr[0].SetGuiInput( (int)eGui.eve, input );
		_stateMgr[0].SetGuiInput( (int)eGui.dlg, input );
		_stateMgr[0].SetGuiInput( (int)eGui.scrBar, input );
		_stateMgr[0].SetGuiInput( (int)eGui.cont, input );
	}

	//================================================================================
	/**
	*	@brief	スクロールパッドのイベント入力セット.
	*	@param	input	イベントシステム(NULL==無効.
	*	@return なし.
	*/
	//================================================================================
	public override void SetScrollInput( prironor.ui.CmtUIEventSystem input )
	{
		_scrollPad[0].SetEventSystem( input );
		_scrollPad[1].SetEventSystem( input );
	}

	//================================================================================
	/**
	*	@brief	セーブ.
	*	@param	なし.
	*	@return	なし.
	*/
	//================================================================================
	private void Save()
	{
		// Close and Term both call Save, so the guard makes the second call a no-op until Open
		// clears _save.
		if( _save == true ){
			return;
		}
		// 保留情報をセーブ.
		CsaveData.schedule.Clear();
		// The saved list is replaced wholesale, so entries removed in this session are dropped
		// from the save as well.
		CsaveData.schedule.AddRange( _sav );

		List<string> msg = new List<string>();
		List<DateTime> date = new List<DateTime>();
		// Only entries whose index falls inside the master's dateilStartDate array produce a date.
		// A message is added only when the area master is also found, so msg can be shorter than
		// date.
		for( int i = 0; i < _sav.Count; i ++ ){
			AreaScheduleMasterData master = Cserver.GetMasterAreaSchedule( _sav[i].scheduleID );
			if( master != null ){
				if( _sav[i].index < master.dateilStartDate.Length ){
					AreaMasterData area = Cserver.GetMasterArea( master.areaId );
					if( area != null ){
						msg.Add( "「" + area.title + "」が開始されました" );
					}
					// DateTime.Parse throws FormatException if the master string is not a
					// recognisable date.
					date.Add( DateTime.Parse( master.dateilStartDate[_sav[i].index] ) );
				}
			}
		}
		CmenuStatus.schedule.msg = msg.ToArray();
		CmenuStatus.schedule.startDate = date.ToArray();
		_save = true;
	}

	//================================================================================
	/**
	*	@brief	初期化.
	*	@param	なし.
	*	@return	なし.
	*/
	//================================================================================
	protected override void Init()
	{
		// Lists are allocated here rather than in Open, so Close can always iterate them, even
		// before any data has arrived.
		_state = eState.non;
		_time = 0.0f;

		_scrollPad[0].SetBtnEnable( false );
		_scrollPad[1].SetBtnEnable( false );

		_fileID = new List<int>();

		_reward = new List<RewardData>();

		_sav = new List<CsaveData.Cschedule>();
	}

	//================================================================================
	/**
	*	@brief	後始末.
	*	@param	なし.
	*	@return	なし.
	*/
	//================================================================================
	protected override void Term()
	{
		// Drops the schedule lists and saves, but does not unload the icons; that happens only in
		// Close.
		_scheduleMaster = null;
		_scheduleData = null;

		Save();
	}

	//================================================================================
	/**
	*	@brief	監視開始.
	*	@param	なし.
	*	@return	なし.
	*/
	//================================================================================
	protected override void Begin()
	{
		// Sets the size and anchor of the day control's first text, which Run later fills with the
		// visible row's start date.
		CguiChangeSprite chg = _stateMgr[0].GetGui( (int)eGui.day ) as CguiChangeSprite;
		CfontObject font = chg.GetFontObject( 0 );
		font.SetFontSize( 18 );
		font.SetAnchor( eFontAnchor.ml );

		CguiCoCont cont = _stateMgr[0].GetGui( (int)eGui.cont ) as CguiCoCont;
		cont.SetHide( true );
	}

	//================================================================================
	/**
	*	@brief	更新.
	*	@param	なし.
	*	@return なし.
	*/
	//================================================================================
	protected override void Run()
	{
		// Controls are fetched on every frame; eGui.cont is read here as a CguiAe to detect the
		// end button.
		CguiEsWaku waku = _stateMgr[0].GetGui( (int)eGui.schedule ) as CguiEsWaku;
		CguiParent parent = _stateMgr[0].GetGui( (int)eGui.dlg ) as CguiParent;
		CguiEsDlg dlg = parent.GetChild( 0 ) as CguiEsDlg;
		CguiAe end = _stateMgr[0].GetGui( (int)eGui.cont ) as CguiAe;
		CguiChangeSprite day = _stateMgr[0].GetGui( (int)eGui.day ) as CguiChangeSprite;
		CguiCoMnButton eve = _stateMgr[0].GetGui( (int)eGui.eve ) as CguiCoMnButton;
		float update = Ctime.GetUpdate();

		switch( _state ){
		// In start, the detail, reserve, eve, boss and end inputs are checked in that order within
		// one frame.
		case eState.start:
			// スケジュール詳細.
			int btn = waku.GetPushBtn();
			if( btn != -1 ){
				// Fills the dialog from the master and response data. The sprites come from
				// GetAsset on icons that the polling block below loaded when the response arrived.
				AreaScheduleMasterData scheduleMaster = Cserver.GetMasterAreaSchedule( waku.GetScheduleID( btn ) );
				if( scheduleMaster != null ){
					AreaScheduleData data = _scheduleData.Find( (AreaScheduleData a) => {
						return ( a.areaScheduleId == scheduleMaster.id );
					} );
					if( data != null ){
						if( data.allGateClearRewardData.Count > 0 ){
							_initClear = data.allGateClearRewardData[0];
							dlg.SetInitClear( CmenuUtility.GetRewardDataNum( _initClear ), CmenuUtility.GetRewardDataName( _initClear ), CmenuUtility.GetRewardDataIcon( _initClear, true ), false, (int)CmenuUtility.GetRewardDataMasterId( _initClear ) );
						} else{
							// When a schedule has no all-gate-clear reward, the dialog receives a
							// count of -1, a placeholder name and no icon.
							dlg.SetInitClear( -1, "無し", null, false, 0 );
						}

						dlg.SetDropNum( scheduleMaster.itemId.Length );
						for( int i = 0; i < scheduleMaster.itemId.Length; i ++ ){
							ItemMasterData master = Cserver.GetMasterItem( scheduleMaster.itemId[i] );
							if( master != null ){
								dlg.SetDrop( i, -1, master.name, CresourceManager.Instance.GetAsset( (int)master.iconFileId ) as Sprite, (int)master.id );
							}
						}
						dlg.SetGodNum( scheduleMaster.godId.Length );
						for( int i = 0; i < scheduleMaster.godId.Length; i ++ ){
							GodMasterData master = Cserver.GetMasterGod( scheduleMaster.godId[i] );
							if( master != null ){
								ElementMasterData emaster = Cserver.GetMasterElement( master.elementId );
								Sprite sprite = null;
								if( emaster != null ){
									// The element sprite is set only when the element master is
									// found; otherwise the god entry is shown without it.
									sprite = CresourceManager.Instance.GetAsset( (int)emaster.resourceId[0] ) as Sprite;
								}
								dlg.SetGod( i, Cserver.GetMasterRarity( master.rarityId ).starNum, CresourceManager.Instance.GetAsset( (int)master.iconResourceId ) as Sprite, sprite, (int)master.id );
							}
						}
						dlg.SetDate( scheduleMaster.dispSchedule );
						AreaBannerMasterData bannerMaster = Cserver.GetMasterAreaBanner( scheduleMaster.areaBannerId );
						if( bannerMaster != null ){
							if( bannerMaster.resourceId.Length > 0 ){
								dlg.SetBanner( CresourceManager.Instance.GetAsset( (int)bannerMaster.resourceId[0] ) as Sprite );
							}
						} else{
							dlg.HideBanner();
						}
					}
				}
				// The switch to detail happens even when the lookups above fail.
				_stateMgr[0].SetState( (int)eManagerState.detail );
				SetState( eState.detail );
			}

			// 保留選択.
			btn = waku.GetPushResBtn();
			if( btn != -1 ){
				// reserve holds the value before the toggle. False means the row has just been
				// reserved, so it is recorded; true means it was unreserved, so the first _sav
				// entry with the same schedule ID and index is removed. Once _sav holds 100
				// entries, further additions are not recorded.
				bool reserve = waku.GetReserve( btn );
				waku.SetReserve( btn, !reserve );
				if( reserve == false ){
					CsaveData.Cschedule save = new CsaveData.Cschedule();
					save.index		= waku.GetScheduleIdx( btn );
					save.scheduleID	= (int)waku.GetScheduleID( btn );
					if( _sav.Count < 100 ){
						_sav.Add( save );
					}
				} else{
					int savIdx = _sav.FindIndex( (CsaveData.Cschedule a) => {
						return ( a.scheduleID == (int)waku.GetScheduleID( btn ) && a.index == waku.GetScheduleIdx( btn ) );
					} );
					if( savIdx >= 0 ){
						_sav.RemoveAt( savIdx );
					}
				}
				waku.UpdateMenu();
			}

			btn = eve.GetMenuCtrl().GetPushBtn();
			if( btn >= 0 ){
				// CmenuStatus receives ikesuType 4 and ikesuTopId 3 before Close. Close sets the
				// state to end, and the SetState that follows overrides it with ikesu.
				CmenuStatus.ikesuType = 4;
				CmenuStatus.ikesuTopId = 3;
				Close();
				SetState( eState.ikesu );
			}

			// ボス.
			btn = waku.GetPushBossBtn();
			if( btn != -1 ){
				// If the schedule or area master is not found, _enemyID keeps its previous value.
				// The boss state disables both pads and waits for EndBossStatus.
				AreaScheduleMasterData scheduleMaster = _scheduleMaster.Find( (AreaScheduleMasterData a) => {
					return ( a.id == waku.GetScheduleID( btn ) );
				} );
				if( scheduleMaster != null ){
					AreaMasterData areaMaster = Cserver.GetMasterArea( scheduleMaster.areaId );
					if( areaMaster != null ){
						_enemyID = areaMaster.enemyId;
					}
				}
				SetState( eState.boss );
			}

			// The end button or Escape closes the screen only when IsEndDialog(3) returns true.
			if( end.GetMenuCtrl().GetPushBtn() != -1 || Input.GetKeyDown( KeyCode.Escape ) == true ){
				if( IsEndDialog( 3 ) == true ){
					SetState( eState.end );
					Close();
				}
			}
			break;
		case eState.detail:
			// Any dialog button or Escape starts the btn hold; after 0.3 seconds the manager
			// returns to idle and the state returns to start.
			if( dlg.GetPushBtn() != -1 || Input.GetKeyDown( KeyCode.Escape ) == true ){
				_next = eState.start;
				SetState( eState.btn );
			}
			break;
		case eState.end:
			break;
		case eState.btn:
			if( _time > 0.3f ){
				_stateMgr[0].SetState( (int)eManagerState.idle );
				SetState( _next );
			}
			break;
		case eState.boss:
			break;
		default:
			break;
		}

		// Polls each frame until the request finishes. If Cserver ends without success, _request
		// stays true and the screen keeps waiting with no list.
		if( _request == true && _scheduleData == null ){
			if( Cserver.IsEnd == true && Cserver.IsSuccess == true ){
				_scheduleData = new List<AreaScheduleData>( Cserver.areaResponse.areaScheduleData );
				_scheduleMaster = new List<AreaScheduleMasterData>();
				// For every schedule with a master: load the boss icon, the first clear reward's
				// icon, item icons, god and element icons, and the banner. Each id is recorded so
				// Close can unload it.
				for( int i = 0; i < _scheduleData.Count; i ++ ){
					AreaScheduleMasterData scheduleMaster = Cserver.GetMasterAreaSchedule( _scheduleData[i].areaScheduleId );
					if( scheduleMaster != null ){
						_scheduleMaster.Add( scheduleMaster );
						// アイコン.
						AreaMasterData areaMaster = Cserver.GetMasterArea( scheduleMaster.areaId );
						if( areaMaster != null ){
							CenemyParam cp = CenemyBox.Instance.GetParam( areaMaster.enemyId );
							if( cp != null ){
								CresourceManager.Instance.Load( (int)cp.res_ikesu_icon, true );
								_fileID.Add( (int)cp.res_ikesu_icon );
							}
						}
						// 初回報酬.
						AreaScheduleData data = _scheduleData.Find( (AreaScheduleData a) => {
							return ( a.areaScheduleId == scheduleMaster.id );
						} );
						if( data.allGateClearRewardData.Count > 0 ){
							CmenuUtility.LoadRewardDataIcon( data.allGateClearRewardData[0], true );
							_reward.Add( data.allGateClearRewardData[0] );
						}
						// アイテムアイコン.
						for( int j = 0; j < scheduleMaster.itemId.Length; j ++ ){
							ItemMasterData item = Cserver.GetMasterItem( scheduleMaster.itemId[j] );
							if( item != null ){
								CresourceManager.Instance.Load( (int)item.iconFileId, true );
								_fileID.Add( (int)item.iconFileId );
							}
						}
						// ゴッドアイコン.
						for( int j = 0; j < scheduleMaster.godId.Length; j ++ ){
							GodMasterData master = Cserver.GetMasterGod( scheduleMaster.godId[j] );
							if( master != null ){
								CresourceManager.Instance.Load( (int)master.iconResourceId, true );
								_fileID.Add( (int)master.iconResourceId );

								ElementMasterData emaster = Cserver.GetMasterElement( master.elementId );
								if( emaster != null ){
									CresourceManager.Instance.Load( (int)emaster.resourceId[0], true );
									_fileID.Add( (int)emaster.resourceId[0] );
								}
							}
						}

						// 銘板.
						AreaBannerMasterData bannerMaster = Cserver.GetMasterAreaBanner( scheduleMaster.areaBannerId );
						if( bannerMaster != null ){
							if( bannerMaster.resourceId.Length > 0 ){
								CresourceManager.Instance.Load( (int)bannerMaster.resourceId[0], true );
								_fileID.Add( (int)bannerMaster.resourceId[0] );
							}
						}
					}
				}
				// Setting runs only after all loads have been issued, so the rows it builds can
				// find their icons.
				Setting();
				_request = false;
			}
		}

		// Runs on every frame while data exists: each row's boss icon is set, with a flag that is
		// true when the enemy's downCount is above zero.
		if( _scheduleMaster != null ){
			// ボスアイコン.
			int num = waku.GetInfoNum();
			for( int i = 0; i < num; i ++ ){
				AreaScheduleMasterData scheduleMaster = Cserver.GetMasterAreaSchedule( waku.GetScheduleID( i ) );
				if( scheduleMaster != null ){
					AreaMasterData areaMaster = Cserver.GetMasterArea( scheduleMaster.areaId );
					if( areaMaster != null ){
						CenemyParam cp = CenemyBox.Instance.GetParam( areaMaster.enemyId );
						if( cp != null ){
							waku.SetBossIcn( i, CresourceManager.Instance.GetAsset( (int)cp.res_ikesu_icon ) as Sprite, ( cp.downCount > 0 ) );
						}
					}
				}
			}

			// 日程.
			int dispIdx = waku.GetOfsIdx();
			if( _dateIdx != dispIdx ){
				AreaScheduleMasterData master = Cserver.GetMasterAreaSchedule( waku.GetScheduleID( dispIdx ) );
				if( master != null ){
					int idx = waku.GetDateIdx( dispIdx );
					if( idx >= 0 ){
						DateTime date = DateTime.Parse( master.dateilStartDate[idx] );
						string str = string.Empty;
						str += date.Month.ToString() + "/" + date.Day.ToString();
						day.SetText( 0, str );
						_dateIdx = dispIdx;
					}
				}
			}
		}

		// The timer advances after the state handling, so the first frame after a SetState sees
		// zero, and the btn check uses the time accumulated up to the previous frame.
		_time += update;
	}
}
