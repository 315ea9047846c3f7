/*
 * Drives the evolution screen for the god currently selected in CmenuStatus as a per-frame state
 * machine. Begin wires input and calls Setting. Setting fills the material, cost and level panels
 * from master data, records the materials used for the effect, and picks the god shown in the
 * status view. Run moves from a button press to a confirmation dialog, a server request, effect
 * playback and an icon reload, then calls Setting again. When the god has no further evolution
 * target, Run returns to the previous flow. Setting, LoadFile and UnloadFile share the icon file
 * IDs and material lists, so UnloadFile must run before LoadFile.
 */
using System.Collections.Generic;
using UnityEngine;

using mt;
using elrinex.entity;


/// <summary>
/// 進化画面.
/// </summary>
public class CtrainingEvolve : CflowBase
{
	//--------------------------------------------------------------------
	//		メンバ変数.
	//--------------------------------------------------------------------
	/// <summary>
	/// 汎用ボタン外れ値用コントロール.
	/// </summary>
	[SerializeField]
	private	CbuttonCtrl				_dummy;

	/// <summary>
	/// 入力制御配列.
	/// </summary>
	[SerializeField]
	private	prironor.ui.CmtUIEventSystem[]	_input	= null;


	/// <summary>
	/// 状態遷移.
	/// </summary>
	private	eState				_state		= eState.non;
	/// <summary>
	/// Seconds spent in the current state; SetState resets it to zero and Run adds each frame's
	/// delta at the end.
	/// </summary>
	private	float				_time		= 0.0f;
	/// <summary>
	/// 進化ID.
	/// </summary>
	private	long				_evolveID	= 0;
	/// <summary>
	/// 完了後パラメータ.
	/// </summary>
	private	CgodParam			_godParam	= null;
	/// <summary>
	/// 名前.
	/// </summary>
	private string				_beforeName = null;
	/// <summary>
	/// 次フロー.
	/// </summary>
	private	eFlowList			_nextFlow	= eFlowList.non;
	/// <summary>
	/// 素材ファイルID.
	/// </summary>
	private	List<int>			_fileID		= null;
	/// <summary>
	/// クエスト完了後用使用素材ID.
	/// </summary>
	private List<long>			_useItem	= null;
	/// <summary>
	/// クエスト完了後用使用素材個数.
	/// </summary>
	private List<int>			_useNum		= null;

	/// <summary>
	/// One-button dialog whose close button reports index 0; shown when evolution is impossible, so
	/// Run stays in the start state.
	/// </summary>
	readonly sDlgConvBtnInfo[] cDlg1 =
	{
		new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close,	CguiGaBtnDlg.eTexture.pink,	true),
	};

	/// <summary>
	/// Yes/no dialog: yes reports 0 and no reports 1, the values the confirm state in Run tests
	/// with GetDlgPushBtn.
	/// </summary>
	readonly sDlgConvBtnInfo[] cDlg2 =
	{
		new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue,	true),
		new sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink,		true),
	};

	//--------------------------------------------------------------------
	/// <summary>
	/// 状態遷移.
	/// </summary>
	/// <param name="state">ステート.</param>
	private void SetState( eState state )
	{
		_state	= state;
		// Resetting the timer keeps _time measuring time since the latest transition.
		_time	= 0.0f;
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// セットアップ.
	/// </summary>
	private void Setting()
	{
		// The param is read again on every call, so after a reload the panels reflect whatever
		// CgodBox holds for the selected unique ID.
		CgodParam					godParam	= CgodBox.Instance.GetParam( CmenuStatus.SelectGodBoxUniqueID );
		// Fetched outside the null check because the campaign setting at the end uses it even when
		// no god param is found.
		CguiTrEvMnUnder				gui			= (CguiTrEvMnUnder)_stateMgr[0].GetGui( (int)eGui.under );

		if( godParam != null ) {
			//----------------------------------.
			//	プロフィール情報設定.
			//----------------------------------.
			CtrCharaGuiManager.Instance.SetGodStatusCover( _coverBase[1] );
			CtrCharaGuiManager.Instance.SetGodID( CmenuStatus.SelectGodBoxUniqueID );
			CtrCharaGuiManager.Instance.SetCharaID( godParam.chargeCharaID );

			//----------------------------------.
			//	素材個数設定.
			//----------------------------------.
			CguiTrEvMnMat			mat		= gui.GetMnMat();
			GodMasterData			gm		= Cserver.GetMasterGod( godParam.godID );

			//----------------------------------.
			//	素材の所持数を取得.
			//----------------------------------.
			CitemBox.Instance.RequestItem( CitemBox.eCategory.evolve_element );	// 強化素材インベントリ.

			if( gm != null ) {
				// 錬成に必要な素材とそれぞれの個数を指定.
				if( gm.evolMaterialId != null && gm.evolMaterialNum != null ) {
					// num equals the loop bound, so the break fires only after the last entry. j
					// advances even for a missing item, so each material keeps its own slot: with
					// three materials and item 1 missing, slot 1 gets no text and slot 2 shows
					// item 2.
					int num		= gm.evolMaterialId.Length;
					int j		= 0;
					mat.SetItemCount( num );

					for( int i = 0; i < gm.evolMaterialId.Length; i++ ) {
						ItemMasterData	item	= Cserver.GetMasterItem( gm.evolMaterialId[i] );
						// A missing item master shows as an owned count of 0 instead of a lookup.
						int haveCnt				= item != null ? CitemBox.Instance.GetItemNum( (int)item.id ) : 0;
						
						if( item != null ) {
							mat.SetText( j, item.name, haveCnt, gm.evolMaterialNum[i] );
						}

						// Only materials that have an icon file are recorded in _useItem and
						// _useNum, which feed the effect icons. These lists only grow here and are
						// emptied by UnloadFile.
						if( item != null && item.iconFileId != 0 ) {
							mat.SetItem( j, CresourceManager.Instance.GetAsset( (int)item.iconFileId ) as Sprite, (int)item.id );
							_useItem.Add( (long)((int)item.id) );
							_useNum.Add( gm.evolMaterialNum[i] );
						}

						j++;
						if( j >= num ) {
							break;
						}
					}
				}
				else {
					mat.SetItemCount( 0 );
				}
			}

			// With an evolution target, _godParam is a preview of the evolved form built with the
			// current level, over count and initial ability flag. Otherwise it is the current god;
			// the left button shows it in the status view.
			if( gm == null || gm.evolAfterId == 0 ) {
				_godParam = CgodBox.Instance.GetParam( CmenuStatus.SelectGodBoxUniqueID );
			} else {
				_godParam = Cserver.CreateGodParam( gm.evolAfterId, godParam.lv, godParam.over, godParam.masterData.initAbilityFlag );
			}

			// 0 means no further evolution and controls the cost, the level requirement, which
			// dialog appears and the exit after the reload.
			_evolveID	= gm != null ? gm.evolAfterId : 0;
			_beforeName	= godParam.name;

			gui.SetButtonType( eFlowList.training_evolve );
			
			RarityMasterData	rm	= gm != null ? Cserver.GetMasterRarity( gm.rarityId ) : null;
			int					evolveYen	= rm != null ? rm.evolYen : 0;
			// Without a target no cost is shown, even if the rarity defines one.
			if( _evolveID == 0 ) {
				evolveYen	= 0;
			}
			mat.SetCost( evolveYen );

			int evolveLv		= 0;
			if( _evolveID != 0 ) {
				evolveLv		= rm.evolPossibleLevel;
			}
			// Level 0 is passed as the requirement when there is no target; the GUI receives both
			// the requirement and the current level.
			gui.SetEvolveEnableLv( evolveLv, godParam.lv );
		}

		CtrCharaGuiManager.Instance.Open();
		
		SetTelopID( Cserver.eTelopDisplayID.trainingEvolve );

		gui.SetCampaign(
			CmenuUtility.GetCampainFlag( CmenuStatus.homeResponse, CmenuUtility.eCampainPlace.evolve )
		);
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// 素材ファイル読み込み.
	/// </summary>
	protected override void LoadFile()
	{
		CgodParam					godParam	= CgodBox.Instance.GetParam( CmenuStatus.SelectGodBoxUniqueID );
		GodMasterData				gm			= Cserver.GetMasterGod( godParam.godID );
		//----------------------------------.
		//	素材の所持数を取得.
		//----------------------------------.
		CitemBox.Instance.RequestItem( CitemBox.eCategory.evolve_element );	// 強化素材インベントリ.


		if( gm != null ) {
			// 錬成に必要な素材とそれぞれの個数を指定.
			if( gm.evolMaterialId != null && gm.evolMaterialNum != null ) {
				int					num		= gm.evolMaterialId.Length;
				int					j		= 0;
				// Loads every material icon that Setting later fetches with GetAsset and records
				// each file ID so UnloadFile can release it. Run waits for CresourceManager.IsEnd
				// before calling Setting.
				for( int i = 0; i < gm.evolMaterialId.Length; i++ ) {
					ItemMasterData	item	= Cserver.GetMasterItem( gm.evolMaterialId[i] );
					if( item != null && item.iconFileId != 0 ) {
						CresourceManager.Instance.Load( (int)item.iconFileId, true, true );
						_fileID.Add( (int)item.iconFileId );
					}


					j++;
					if( j >= num ) {
						break;
					}
				}
			}
		}
	}

	//--------------------------------------------------------------------
	//		オーバーライドメソッド
	//--------------------------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Init()
	{
		_flowMgr.AttachFlow( eFlowList.training_evolve, this );

		_state	= eState.non;
		_time	= 0.0f;
		// The lists are created once here; later passes only clear and refill them, so Setting and
		// LoadFile can append without null checks.
		_fileID = new List<int>();
		_useItem = new List<long>();
		_useNum = new List<int>();
	}

	/// <summary>
	/// 終了.
	/// </summary>
	protected override void Term()
	{
		_flowMgr.DetachFlow( eFlowList.training_evolve );
	}

	/// <summary>
	/// 実行開始.
	/// </summary>
	protected override void Begin()
	{
		// _input is indexed by eInput: element 0 handles button input, element 1 handles
		// scrolling.
		SetInput( _input[(int)eInput.input] );
		SetScrollInput( _input[(int)eInput.scroll] );

		_stateMgr[0].SetGuiInput( (int)eGui.under, _input[(int)eInput.input] );
		_dummy.SetEventSystem( _input[(int)eInput.input] );

		_stateMgr[0].SetState( (int)eStateType.main, false );

		FadeIn( 0.25f );

		SetState( eState.start );

		Setting();
	}

	/// <summary>
	/// メイン実行.
	/// </summary>
	protected override void Run()
	{
		CguiTrEvMnUnder		gui		= (CguiTrEvMnUnder)_stateMgr[(int)eStateType.main].GetGui( (int)eGui.under );
		float				delta	= Ctime.GetUpdate();

		//.	遷移最初.
		switch( _state ) {
			// 通常.
			case eState.start :
			{
				int		btn	= gui.GetMenuCtrl().GetPushBtn();

				if( btn == (int)CguiTrEvMnUnder.eBtn.left ) {
					// The left button opens the status cover with the preview param, so it shows
					// the evolved form when a target exists.
					if( _godParam != null ) {
						// ステータス表示画面に移動.
						CgodStatus	s	= (CgodStatus)( _coverBase[(int)eCover.godstatus] );
						s.SetGodParam( _godParam );
						s.Open();
						s.MoveStatus();
					}
				}

				if( btn == (int)CguiTrEvMnUnder.eBtn.right ) {
					//.	強化ダイアログ表示.
					ClearDialogInfo();
					// With no target, the close-only dialog opens and the state stays start, so
					// the next press can open it again.
					if( _evolveID != 0 ) {
						string			tex		= Cserver.GetMasterTextText( 119 ) + "\n" + Cserver.GetMasterTextText( 117 );
						if( _godParam != null ) {
							// The combined master text is a format string whose placeholder
							// receives the pre-evolution name stored by Setting.
							tex	= string.Format( tex, _beforeName );
						}
						RequestDialog( CguiCoDlgConv.eTitle.confirm, tex, cDlg2 );
						SetState( eState.confirm );
					} else {
						RequestDialog( CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText( 377 ), cDlg1 );	// これ以上進化出来ません。
					}
					StartDialog( -900.0f );
				}
			}
			break;

			// 確認.
			case eState.confirm :
			{
				int		btn	= GetDlgPushBtn( 0 );
				// No returns at once. Yes sends the request only after IsEndDialog reports the
				// dialog finished, so this state may last several frames.
				if( btn == 1 ) {
					// NOボタン押下.
					SetState( eState.start );
				} else if( btn == 0 && IsEndDialog() ) {
					// YESボタン押下.
					Cserver.RequestGodCompEvolve( CmenuStatus.SelectGodBoxUniqueID );
					SetState( eState.server );
				}
			}
			break;
			
			// サーバー通信.
			case eState.server :
			{
				if( IsEndServer() ) {
					// On failure the screen returns to start, and the panels and lists stay as
					// they were.
					if( Cserver.IsSuccess ) {
						SetState( eState.eff_start );
					} else {
						// 失敗.
						SetState( eState.start );
					}
				}
			}
			break;

			// エフェクト初期化.
			case eState.eff_start :
			{
				// Passes the materials recorded by Setting so the effect can show what was
				// consumed.
				CtrCharaGuiManager.Instance.SetUseItemIcon( _useItem.ToArray(), _useNum.ToArray() );		// クエスト完了で使用したアイテムの設定.
				CtrCharaGuiManager.Instance.StartProduct( 0 );
				SetState( eState.eff );
			}
			break;

			// エフェクト監視.
			case eState.eff :
			{
					// The state changes to load before UnloadFile and LoadFile. UnloadFile must
					// come first because it clears _fileID; reversed, the freshly loaded icons
					// would be released.
					if( CtrCharaGuiManager.Instance.IsEndProduct() ) {
						SetState( eState.load );
						UnloadFile();
						LoadFile();
					}
				}
			break;

			// ファイル読み込み.
			case eState.load :
			{
				if( CresourceManager.Instance.IsEnd() ) {
					Setting();
					SetState( eState.start );
					// Setting has just recomputed _evolveID for the god after evolution. If that
					// form has no further target, the flow returns to the previous screen instead
					// of staying in start.
					if( _evolveID == 0 ) {
						// 元に戻る.
						EndProc( _flowMgr.GetPrev(), 0.0f, 0.25f, true );
						SetState( eState.end );
					}
				}
			}
			break;
		}

		//.	時間計測.
		_time	+= delta;
	}

	/// <summary>
	/// GUIの計算処理を記述.
	/// </summary>
	protected override void CalcGui()
	{
	}

	/// <summary>
	/// ファイルアンロード.
	/// </summary>
	protected override void UnloadFile()
	{
		for( int i = 0; i < _fileID.Count; i++ ) {
			CresourceManager.Instance.Unload( _fileID[i] );
		}

		_fileID.Clear();
		// Clearing the material lists lets the next Setting rebuild them without keeping entries
		// from the earlier form.
		_useItem.Clear();
		_useNum.Clear();
	}


	/// <summary>
	/// GUIレイヤー.
	/// </summary>
	private	enum eGui
	{
		/// <summary>
		/// Index of the lower GUI layer in the state manager; num counts the layers.
		/// </summary>
		under,
		num,
	}

	/// <summary>
	/// 入力制御.
	/// </summary>
	private enum eInput
	{
		/// <summary>
		/// Indices into the serialized _input array.
		/// </summary>
		input = 0,
		scroll,
	}


	/// <summary>
	/// ステータス.
	/// </summary>
	private enum eStateType
	{
		main,
	}

	/// <summary>
	/// 状態遷移.
	/// </summary>
	private enum eState
	{
		/// <summary>
		/// non is -1 so that start is 0; Init and the field initializer use it before Begin runs.
		/// </summary>
		non		= -1,

		start,
		confirm,
		server,
		eff_start,
		eff,
		load,
		end,
	}
}
