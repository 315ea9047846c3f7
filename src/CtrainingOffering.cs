/*
 * Drives the screen that fits orbs into the selected god's gem slots. LoadFile loads the god's
 * status and element sprites. Begin calls Setting, which draws the god, starts loading icons of
 * orbs already fitted and fills the ten slot displays; UnloadFile releases all of these plus the
 * auto-fill icons. Run is a state machine: start polls back, auto, slot and long-press input; auto
 * picks orbs with GetAutoOrbUniqID and asks for confirmation with a cost; autoDlg sends the
 * set-orb request; orbWait returns to start once the server is done, and start then redraws the
 * slots.
 */
using prironor.ui;
using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;

public class CtrainingOffering : CflowBase {
	public CtrainingOffering() : base() { }

	private const float kTIME_FADE = 0.25f;	// フェード時間(秒)

	/// <summary>
	/// start polls input, autoDlg waits on the auto-fill confirmation dialog, orbWait waits for the
	/// set-orb server reply, and end does nothing once the flow has been handed off.
	/// </summary>
	enum eState {
		non = -1,	// 無し
		start = 0,	// 初期化中
		autoDlg = 1,
		orbWait = 2,
		end = 3,	// 終了待ち
	}

	enum eStateType {
		main = 0,	// 表示のみ
	}

	enum eInput {
		input = 0,	// touch enable / disable
		scroll = 1,	// touch drag enable / disable
	}

	enum eGui {
		all = 0,	// すべて
		num = 1,	// 残り切り替え
	}

	enum eCover {
		godStatus = 0,
	}


	private eState			_state;			//!< 作業ステート
	private float			_time;			//!< ステート中の時間

	private eFlowList		_nextFlow;		//!< 次のフロー名

	private bool			_pause;			//!< ポーズON/OFF

	[SerializeField] private CmtUIEventSystem[]	_input;			//!< 操作キー情報

	/// <summary>
	/// Icon resource IDs loaded by LoadInitOrb, indexed by the god's gem slot; a zero entry marks a
	/// slot that had no orb and is skipped when unloading.
	/// </summary>
	private int[]			_loadGemResID;

	/// <summary>
	/// Icon resource IDs loaded by auto-fill, accumulated over repeated auto-fills in one visit so
	/// UnloadFile can release each of them.
	/// </summary>
	private int[]			_loadAutoGemResID;

	/// <summary>
	/// Indices of the empty gem slots found when auto was pressed; entry n is the slot that
	/// receives _orbArray[n].
	/// </summary>
	private List<int>		_setAutoGemSlot;

	/// <summary>
	/// Unique IDs of the orbs picked for auto-fill, kept from the start state through the
	/// confirmation dialog until the request is sent.
	/// </summary>
	private long[]			_orbArray;

	/// <summary>
	/// True once SettingOrb reports every slot icon as ready; while false, the start state redraws
	/// the slots every frame.
	/// </summary>
	private bool			_setOrbSpr;


	/*===========================================================================*/
	/*!
	 *  @brief      所持している神石から強い順にnum個並べる
	 *  @param[in]  num		: 個数
	 *  @retval     ユニークIDのリスト
	 *  @note       ギリギリ処理となってしまう可能性がある
	 */
	/*===========================================================================*/
	private long[] GetAutoOrbUniqID( int num )
	{
		// Null for a missing box or a zero request; the caller treats null and an empty array the
		// same way.
		if( (CorbBox.Instance == null)||(num == 0) ) {
			return null;
		}

		long[] uniqID = new long[num];
		long[] base_uniqID = null;

		// The box is sorted once up front; when two orbs tie on effect stage and type, the one met
		// first in this order wins, because the comparison below is strict.
		CorbBox.Instance.Sort( 0, eSortOrder.ascending );

		int i;
		// Each pass scans the whole box and takes the best orb not already chosen, so results come
		// out strongest first.
		for( i=0; i<num; i++ ) {

			// With these start values an orb at effect stage above 0 wins outright, while one at
			// stage 0 wins only if its type is below 1000.
			int		sel_type = 1000;
			int		sel_rare = 0;

			long	resID = 0;

			int j, k;
			for( j=0; j<CorbBox.Instance.GetParamCount(); j++ ) {
				CorbParam orb_param = CorbBox.Instance.GetParam( j );
				if( orb_param == null ) {
					continue;
				}

				// Orbs without master data are never picked.
				OrbMasterData orb_mdat = Cserver.GetMasterOrb( orb_param.orbID );

				if( orb_mdat == null ) {
					continue;
				}

				//! 神石スロットに装備できるもの
				if( orb_mdat.effectStage < 4 ) {
					//! レア度で検出
					if( (sel_rare < orb_mdat.effectStage )||
						( (sel_rare == orb_mdat.effectStage )&&(orb_mdat.type < sel_type) ) ) {

						// Only orbs with effect stage below 4 are ranked: higher stage first, then
						// lower type. Example: orbs at stage 3 type 5, stage 3 type 2 and stage 1
						// are picked in the order type 2, type 5, then the stage 1 orb.
						bool is_find = false;

						//! すでに検出しているか
						for( k=0; k<i; k++ ) {
							if( uniqID[k] == orb_param.uniqueID ) {
								is_find = true;
								break;
							}
						}

						if( is_find == false ) {
							sel_type = orb_mdat.type;
							sel_rare = orb_mdat.effectStage;
							resID = orb_param.uniqueID;
						}
					}

				}

			}

			// No unpicked eligible orb is left, so fewer than num are returned.
			if( resID == 0 ) {
				break;
			}

			uniqID[i] = resID;
		}

		// Trims the result to the i orbs found, or returns null when none was found. Example: num
		// 3 with only two eligible orbs gives a two-element array.
		if( i > 0 ) {
			base_uniqID = new long[i];
			for( i=0; i<base_uniqID.Length; i++ ) {
				base_uniqID[i] = uniqID[i];
			}
		}

		return base_uniqID;
	}

	/// <summary>
	/// Maps each orb unique ID to the first icon file ID of its master orb, leaving 0 where the orb
	/// or its master data is missing; null or empty input gives null.
	/// </summary>
	private int[] GetOrbResID( long[] uniqID )
	{
		if( (uniqID == null)||(uniqID.Length == 0) ) {
			return null;
		}

		int i;
		int[] resID = new int[uniqID.Length];

		for( i=0; i<uniqID.Length; i++ ) {
			resID[i] = 0;
			CorbParam param = CorbBox.Instance.GetParam( uniqID[i] );
			if( param != null ) {
				OrbMasterData mdat = Cserver.GetMasterOrb( param.orbID );
				if( mdat != null ) {
					resID[i] = (int)mdat.iconFileId[0];
				}
			}
		}

		return resID;
	}

	/// <summary>
	/// Draws slots from master orb IDs. A slot with an orb gets its icon, a name made of text 357
	/// plus the 1-based slot number, its description and the ability's value1. A slot whose ID is 0
	/// or lies past the array end gets only the name. Returns whether the icons checked were ready.
	/// </summary>
	private bool SettingOrb( int[] orbID )
	{
		int i;

		bool is_end = true;

		CguiTrOfDspAll gui_tr_ofdisp = _stateMgr[(int)eStateType.main].GetGui( (int)eGui.all ) as CguiTrOfDspAll;

		// The loop covers 10 slots whatever the god's gemSlot count is.
		for( i=0; i<10; i++ ) {
			int set_id = 0;
			if( orbID != null ) {
				if( orbID.Length > i ) {
					set_id = orbID[i];
				}
			}
			if( set_id != 0 ) {
				OrbMasterData mdat = Cserver.GetMasterOrb( set_id );
				if( mdat != null ) {
					AbilityMasterData abl_dat = Cserver.GetMasterAbility( mdat.abilityId );
					if( abl_dat != null ) {
						// Once one icon reports not ready, is_end stays false and later icons are
						// no longer checked, though they are still drawn.
						if( is_end ) {
							is_end = CresourceManager.Instance.IsEnd( (int)mdat.iconFileId[0] );
						}
						gui_tr_ofdisp.SetGemInfo( i, CresourceManager.Instance.GetAsset( (int)mdat.iconFileId[0] ) as Sprite,
													Cserver.GetMasterTextText( 357 ) + (i+1), mdat.description, abl_dat.value1, set_id );
					}
				}
			} else {
				gui_tr_ofdisp.SetGemName( i, Cserver.GetMasterTextText( 357 ) + (i+1) );
			}
		}

		return is_end;
	}

	/*===========================================================================*/
	/*!
	 *  @brief      神石はロード済みだから読み込む
	 *  @param      なし
	 *  @retval     なし
	 *  @note       てきとー！
	 */
	/*===========================================================================*/
	private void LoadInitOrb()
	{
		// Starts loading the icon of each orb already fitted to the selected god and records its
		// resource ID by slot, so UnloadFile can release it.
		int i;
		long god_unique_id = CmenuStatus.SelectGodBoxUniqueID;
		if( god_unique_id != 0 ) {
			CgodParam param = CgodBox.Instance.GetParam( god_unique_id );

			if( param.gemID != null ) {
				_loadGemResID = new int[param.gemID.Length];

				for( i=0; i<param.gemID.Length; i++ ) {
					if( param.gemID[i] != 0 ) {
						OrbMasterData mdat = Cserver.GetMasterOrb( param.gemID[i] );
						CresourceManager.Instance.Load( (int)mdat.iconFileId[0], true );
						_loadGemResID[i] = (int)mdat.iconFileId[0];
					}
				}
			}
		}
	}

		

	/*===========================================================================*/
	/*!
	 *  @brief		ステートを切り替える
	 *  @param[in]	state			: 切り替え先のステート
	 *  @return		なし
	 *  @attention	
	 */
	/*===========================================================================*/
	void SetState( eState state )
	{
		_state = state;
		_time = 0;
	}

	/*===========================================================================*/
	/*!
	 *  @brief		画面の初期設定
	 *  @param		なし
	 *  @return		なし
	 *  @attention	
	 */
	/*===========================================================================*/
	private void Setting()
	{
		//! ヘルプ
		SetTelopID( Cserver.eTelopDisplayID.trainingOffering );

		//! 操作準備
		SetInput( _input[(int)eInput.input] );
		SetScrollInput( _input[(int)eInput.scroll] );
		_stateMgr[(int)eStateType.main].SetGuiInput( (int)eGui.all, _input[(int)eInput.input] );

		CguiTrOfDspAll gui_tr_ofdisp = _stateMgr[(int)eStateType.main].GetGui( (int)eGui.all ) as CguiTrOfDspAll;

		gui_tr_ofdisp.SetCampainFlag( CmenuUtility.GetCampainFlag( CmenuStatus.homeResponse, CmenuUtility.eCampainPlace.offering ) );

		//! 神表示
		long god_unique_id = CmenuStatus.SelectGodBoxUniqueID;
		// With no god selected, god info and slots are left undrawn; only input, initial GUI
		// state, fade and state are set.
		if( god_unique_id != 0 ) {
			CgodParam param = CgodBox.Instance.GetParam( god_unique_id );

			Sprite seiyu_spr = null;
			Sprite genso_spr = null;

			// GetAsset here relies on LoadFile having loaded the same status and element
			// resources.
			gui_tr_ofdisp.SetGodSprite( CresourceManager.Instance.GetAsset( param.res_status ) as Sprite );

			int star_num = 0;
			RarityMasterData rare_mdat = Cserver.GetMasterRarity( param.godRarityID );
			if( rare_mdat != null ) {
				star_num = rare_mdat.starNum;
			}

			ElementMasterData elm_mdat = Cserver.GetMasterElement( param.elementID );

			if( elm_mdat != null ) {
				if( elm_mdat.resourceId != null ) {
					if( elm_mdat.resourceId.Length > 0 ) {
						seiyu_spr = CresourceManager.Instance.GetAsset( (int)elm_mdat.resourceId[0] ) as Sprite;
					}
					
					// Element resource 4 is used for gods above 3 stars and resource 5 otherwise,
					// and only when at least six entries exist. LoadFile and UnloadFile make the
					// same choice, so all three must change together. Example: a 4-star god uses
					// resourceId[4].
					if( elm_mdat.resourceId.Length > 5 ) {
						RarityMasterData rare = Cserver.GetMasterRarity( param.godRarityID );
						if( rare != null ) {
							if( rare.starNum > 3 ) {
								genso_spr = CresourceManager.Instance.GetAsset( (int)elm_mdat.resourceId[4] ) as Sprite;
							} else {
								genso_spr = CresourceManager.Instance.GetAsset( (int)elm_mdat.resourceId[5] ) as Sprite;
							}
						}
					}
				}
			}

			gui_tr_ofdisp.SetGodInfo( param.name, param.kana, star_num, seiyu_spr, genso_spr, CmenuUtility.IsGodBefore( param.godID ) );

			// The icon loads started here may still be pending, so SettingOrb's result is ignored;
			// the start state repeats SettingOrb until it reports ready.
			LoadInitOrb();

			gui_tr_ofdisp.SetEnableGemNum( param.gemSlot );

			SettingOrb( param.gemID );
		}
			
		//! 初期状態
		_stateMgr[(int)eStateType.main].SetState((int)eGui.all, false );

		//! フェードイン開始
		FadeIn(kTIME_FADE);

		SetState( eState.start );
	}


	/*===========================================================================*/
	/*!
	 *  @brief		overridable initialize function 
	 *  @param		なし
	 *  @return		なし
	 *  @attention	管理クラスから自分を登録しておく
	 */
	/*===========================================================================*/
	protected override void Init()
	{
		// Resets per-visit state; _setAutoGemSlot is created here because the auto button clears
		// it before use.
		_flowMgr.AttachFlow( eFlowList.training_offering, this );

		_state								= eState.non;
		_time								= 0;

		_pause								= false;

		_setOrbSpr							= false;

		_loadAutoGemResID					= null;
		_orbArray							= null;

		_setAutoGemSlot						= new List<int>();
	}

	/*===========================================================================*/
	/*!
	 *  @brief		overridable terminate function
	 *  @param		なし
	 *  @return		なし
	 *  @attention	管理クラスから自分を解除しておく
	 */
	/*===========================================================================*/
	protected override void Term()
	{
		_flowMgr.DetachFlow( eFlowList.training_offering );
	}

	/*===========================================================================*/
	/*!
	 *  @brief		overridable サーバーへのリクエスト発行
	 *  @param		なし
	 *  @return		なし
	 *  @attention	継承してリクエスト発行する
	 */
	/*===========================================================================*/
	protected override void RequestServer()
	{
		Cserver.RequestGodOrbList();
	}

	/*===========================================================================*/
	/*!
	 *  @brief		overridable ファイル読み込み処理
	 *  @param		なし
	 *  @return		なし
	 *  @attention	継承してファイル読み込み処理行う
	 */
	/*===========================================================================*/
	protected override void LoadFile()
	{
		// Loads the god and element resources that Setting reads through GetAsset.
		long god_unique_id = CmenuStatus.SelectGodBoxUniqueID;
		if( god_unique_id != 0 ) {
			CgodParam param = CgodBox.Instance.GetParam( god_unique_id );
			CresourceManager.Instance.Load( param.res_status, true );

			ElementMasterData elm_mdat = Cserver.GetMasterElement( param.elementID );

			if( elm_mdat != null ) {
				if( elm_mdat.resourceId != null ) {
					if( elm_mdat.resourceId.Length > 0 ) {
						CresourceManager.Instance.Load( (int)elm_mdat.resourceId[0], true );
					}

					RarityMasterData rare = Cserver.GetMasterRarity( param.godRarityID );
					if( (rare != null)&&(elm_mdat.resourceId.Length > 5) ) {
						if( rare.starNum > 3 ) {
							CresourceManager.Instance.Load( (int)elm_mdat.resourceId[4], true );
						} else {
							CresourceManager.Instance.Load( (int)elm_mdat.resourceId[5], true );
						}
					}
				}
			}
		}
	}

	/*===========================================================================*/
	/*!
	 *  @brief		overridable アンロードファイル処理
	 *  @param		なし
	 *  @return		なし
	 *  @attention	継承してアンロードファイル処理行う
	 */
	/*===========================================================================*/
	protected override void UnloadFile()
	{
		// Does nothing when the resource manager is gone. Otherwise it releases the resources
		// LoadFile loaded, then the fitted-orb icons and every auto-fill icon.
		if( CresourceManager.Instance != null ) {
			long god_unique_id = CmenuStatus.SelectGodBoxUniqueID;
			if( god_unique_id != 0 ) {
				CgodParam param = CgodBox.Instance.GetParam( god_unique_id );

				CresourceManager.Instance.Unload( param.res_status, true );

				ElementMasterData elm_mdat = Cserver.GetMasterElement( param.elementID );

				if( elm_mdat != null ) {
					if( elm_mdat.resourceId != null ) {
						if( elm_mdat.resourceId.Length > 0 ) {
							CresourceManager.Instance.Unload( (int)elm_mdat.resourceId[0], true );
						}

						RarityMasterData rare = Cserver.GetMasterRarity( param.godRarityID );
						if( (rare != null)&&(elm_mdat.resourceId.Length > 5) ) {
							if( rare.starNum > 3 ) {
								CresourceManager.Instance.Unload( (int)elm_mdat.resourceId[4], true );
							} else {
								CresourceManager.Instance.Unload( (int)elm_mdat.resourceId[5], true );
							}
						}
					}
				}
			}

			// Zero entries mark slots that had no orb when LoadInitOrb ran.
			if( _loadGemResID != null ) {
				for( int i=0; i<_loadGemResID.Length; i++ ) {
					if( _loadGemResID[i] != 0 ) {
						CresourceManager.Instance.Unload( _loadGemResID[i], true );
					}
				}
			}

			if( _loadAutoGemResID != null ) {
				for( int i=0; i<_loadAutoGemResID.Length; i++ ) {
					CresourceManager.Instance.Unload( _loadAutoGemResID[i], true );
				}
			}
		}
	}
	
	/*===========================================================================*/
	/*!
	 *  @brief		overridable begin function
	 *  @param		なし
	 *  @return		なし
	 *  @attention	継承して処理を記述
	 */
	/*===========================================================================*/
	protected override void Begin()
	{
		Setting();
	}
	
	/*===========================================================================*/
	/*!
	 *  @brief		overridable フロー毎の動作
	 *  @param		なし
	 *  @return		なし
	 *  @attention	継承して処理を記述
	 */
	/*===========================================================================*/
	protected override void Run()
	{
		float		dt	= Ctime.GetUpdate();

		if( _pause == true ) {
			dt = 0;
		}

		CguiTrOfDspAll gui_tr_ofdisp = _stateMgr[(int)eStateType.main].GetGui( (int)eGui.all ) as CguiTrOfDspAll;

		switch( _state )
		{
		//-------------------------------------------------
		// main functions
		//-------------------------------------------------
			case eState.start:
			{
				_nextFlow = eFlowList.non;

				// -1 means no menu button was pushed this frame; slot taps and long presses are
				// only checked in that case.
				int btn_sel = gui_tr_ofdisp.GetMenuCtrl().GetPushBtn();

				// Redraws the slots each frame until SettingOrb reports all icons ready. This
				// covers icons still loading after Setting and the reset done in orbWait.
				if( _setOrbSpr == false ) {

					long god_unique_id = CmenuStatus.SelectGodBoxUniqueID;
					CgodParam param = null;

					if( god_unique_id != 0 ) {
						param = CgodBox.Instance.GetParam( god_unique_id );
					}

					if( param != null ) {
						_setOrbSpr = SettingOrb( param.gemID );
					}
				}

				switch( btn_sel )
				{
					case 1:	// 戻る
					{
						// Back leaves only when the previous flow was god_box; from any other flow
						// the press does nothing.
						if( _flowMgr.GetPrev() == eFlowList.god_box ) {
							_nextFlow = eFlowList.god_box;
						}
					}
					break;

					// An empty orb box gets a message. Otherwise empty slots among the first
					// gemSlot are collected and GetAutoOrbUniqID picks at most that many orbs.
					// Only the cost confirmation moves to autoDlg; the other messages keep the
					// start state.
					case 0:	// auto
					{
						ClearDialogInfo();
						if( CorbBox.Instance.GetParamCount() == 0 ) {
							RequestDialog( CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(  109 ), 
							              new CflowBase.sDlgConvBtnInfo[] { new CflowBase.sDlgConvBtnInfo( (int)CguiCoDlgConv.eResult.btn0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ) } );
						} else {

							int cost = 0;

							long god_unique_id = CmenuStatus.SelectGodBoxUniqueID;
							CgodParam param = null;

							if( god_unique_id != 0 ) {
								param = CgodBox.Instance.GetParam( god_unique_id );
							}

							if( param != null ) {

								RarityMasterData r_mdat = Cserver.GetMasterRarity( param.godRarityID );
								if( r_mdat != null ) {
									cost = r_mdat.orbYen;
								}

								_setAutoGemSlot.Clear();
								for( int i=0; i<param.gemSlot; i++ ) {
									// Relies on gemID holding at least gemSlot entries; a 0 entry
									// is an empty slot.
									if( param.gemID[i] == 0 ) {
										_setAutoGemSlot.Add( i );
									}
								}

								if( _setAutoGemSlot.Count > 0 ) {
									_orbArray = GetAutoOrbUniqID( _setAutoGemSlot.Count );
							
									if( (_orbArray == null)||(_orbArray.Length == 0) ) {
										RequestDialog( CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(  382 ), 
									              	new CflowBase.sDlgConvBtnInfo[] { new CflowBase.sDlgConvBtnInfo( (int)CguiCoDlgConv.eResult.btn0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ) } );
									} else {
										// The cost is the rarity's orbYen times the number of orbs
										// picked. Example: orbYen 100 with three empty slots but
										// two eligible orbs gives 200.
										cost = cost * _orbArray.Length;

										string msg = Cserver.GetMasterTextText( 358 );

										msg = string.Format( msg, cost );

										RequestDialog( CguiCoDlgConv.eTitle.confirm, msg, 
											              new CflowBase.sDlgConvBtnInfo[] { new CflowBase.sDlgConvBtnInfo( (int)CguiCoDlgConv.eResult.btn0, Cserver.GetMasterTextText( 32 ), 
												                                                                  CguiGaBtnDlg.eTexture.blue, true ),
											                        new CflowBase.sDlgConvBtnInfo( (int)CguiCoDlgConv.eResult.btn1, Cserver.GetMasterTextText( 33 ), 
												                                                                  CguiGaBtnDlg.eTexture.red, true ) } );

										SetState( eState.autoDlg );
									}
								} else {
									RequestDialog( CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText( 383 ), 
									              new CflowBase.sDlgConvBtnInfo[] { new CflowBase.sDlgConvBtnInfo( (int)CguiCoDlgConv.eResult.btn0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ) } );
								}
							}
						}

						// Runs for whichever message was queued above, after ClearDialogInfo
						// dropped any earlier dialog info.
						StartDialog(-900);
					}
					break;
				}

				if( btn_sel == -1 ) {
					btn_sel = gui_tr_ofdisp.GetPushGemIdx();
					if( btn_sel != -1 ) {

						if( CorbBox.Instance.GetParamCount() == 0 ) {
							ClearDialogInfo();
							RequestDialog( CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(  109 ), 
							              new CflowBase.sDlgConvBtnInfo[] { new CflowBase.sDlgConvBtnInfo( (int)CguiCoDlgConv.eResult.btn0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ) } );
							StartDialog(-900);
						} else {
							// The tapped slot index is passed on through CmenuStatus, and the item
							// box is opened on the gem category.
							CmenuStatus.SelectSlotNo = btn_sel;
							CitemBoxFlow.SetCategory( (int)eItemCategory.gem );
							_nextFlow = eFlowList.item_box;
						}

					}
				}

				//! 長押しでスキル表示
				if( btn_sel == -1 ) {
					// A long press on menu button 1 opens the god status cover for the selected
					// god.
					int btn_no = gui_tr_ofdisp.GetMenuCtrl().GetLongPressBtn();
					if( btn_no == 1 ) {

						CgodStatus cover = _coverBase[(int)eCover.godStatus] as CgodStatus;
						if( cover != null ) {
							long god_unique_id = CmenuStatus.SelectGodBoxUniqueID;
							cover.SetGodUniqueId( god_unique_id );
							cover.Open();
						}
					}
				}


				//! frow end
				if( _nextFlow != eFlowList.non ) {
					//fade out
					EndProc( _nextFlow, 0, kTIME_FADE, true );

					// All inputs are disabled so nothing more is pushed during the fade out; the
					// end state then just idles.
					for( int i=0; i<_input.Length; i++ ) {
						_input[i].Enabled = false;
					}

					//! state change
					SetState( eState.end );
				}
			}
			break;

			case eState.autoDlg:
			{
				if( IsEndDialog() ) {
					// Button 0 confirms and sends the request; button 1 returns to start without
					// sending.
					switch( GetDlgPushBtn( 0 ) ) {
						case (int)CguiCoDlgConv.eResult.btn0:	// post
							if( (_orbArray != null)&&(_orbArray.Length > 0) ) {

								// The earlier auto-fill icon IDs are kept here because the next
								// line replaces the field.
								int[] prevResID = _loadAutoGemResID;
								_loadAutoGemResID = GetOrbResID( _orbArray );

								// Despite its name, this array holds slot indices: entry n is the
								// slot that receives _orbArray[n]. _setAutoGemSlot has at least as
								// many entries, since GetAutoOrbUniqID returns no more orbs than
								// asked.
								int[] resID = new int[_orbArray.Length];

								for( int i=0; i<resID.Length; i++ ) {
									resID[i] = _setAutoGemSlot[i];
								}

								Cserver.RequestGodSetOrb( CmenuStatus.SelectGodBoxUniqueID, _orbArray, resID );
								for( int i=0; i<_loadAutoGemResID.Length; i++ ) {
									CresourceManager.Instance.Load( _loadAutoGemResID[i], true );
								}

								// Icons from earlier auto-fills stay loaded while their gems are
								// equipped; all are released in UnloadFile.
								if( prevResID != null ) {
									List<int> allResID = new List<int>( prevResID );
									allResID.AddRange( _loadAutoGemResID );
									_loadAutoGemResID = allResID.ToArray();
								}

								SetState( eState.orbWait );

							} else {
								// With no orbs to send, the no-orb message is shown and the flow
								// returns to start.
								ClearDialogInfo();
								RequestDialog( CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(  382 ), 
								              new CflowBase.sDlgConvBtnInfo[] { new CflowBase.sDlgConvBtnInfo( (int)CguiCoDlgConv.eResult.btn0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ) } );

								StartDialog(-900);

								SetState( eState.start );
							}
						break;
						case (int)CguiCoDlgConv.eResult.btn1:	// 戻る
							SetState( eState.start );
						break;
					}
				}
			}
			break;

			case eState.orbWait:
			{
				// Returns to start when the server answers. _setOrbSpr is cleared then, so the
				// slots are redrawn.
				if( IsEndServer() ) {
					_setOrbSpr = false;
					SetState( eState.start );
				}
			}
			break;
			
		//-------------------------------------------------
		// ending functions
		//-------------------------------------------------
			case eState.end:
			break;
		}
		
		_time+=dt;
	}

	/*===========================================================================*/
	/*!
	 *  @brief		overridable 演出の計算
	 *  @param		なし
	 *  @return		なし
	 *  @attention	継承して処理を記述
	 */
	/*===========================================================================*/
	protected override void CalcGui()
	{
	}
}
