/*
 * Drives the limit-break screen for the selected god as a per-frame state machine. Setting reads
 * the god, element, rarity and limit-break master data. It fills two material slots with counts,
 * costs and icons, shows current and maximum level and over count, and sets _impsLimit when the
 * over count has reached its cap. Setting also resets input, fades in and sets the start state, so
 * calling it again after an effect fully refreshes the screen. Run sends a request for the pressed
 * slot, plays the effect using that slot's material, reloads icons and leaves once the cap is
 * reached.
 */
using System.Collections.Generic;
using UnityEngine;

using mt;
using elrinex.entity;

/// <summary>
/// 限界突破画面.
/// </summary>
public class CtrainingLimit : CflowBase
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

	//--------------------------------------------------------------------
	/// <summary>
	/// 状態.
	/// </summary>
	private	eState				_state		= eState.non;
	/// <summary>
	/// Seconds spent in the current state; reset by SetState and increased by each Run.
	/// </summary>
	private	float				_time		= 0.0f;
	/// <summary>
	/// 次フロー.
	/// </summary>
	private	eFlowList			_nextFlow	= eFlowList.non;
	/// <summary>
	/// 素材ファイルID.
	/// </summary>
	private	List<int>			_fileID		= null;
	/// <summary>
	/// 押下ボタン番号.
	/// </summary>
	private	int					_btn		= 0;
	/// <summary>
	/// 素材の属性ナンバー.
	/// </summary>
	private	int					_elementNo	= 0;
	/// <summary>
	/// 限界突破上限フラグ.
	/// </summary>
	private	bool				_impsLimit	= false;
	/// <summary>
	/// クエスト完了後用使用素材ID.
	/// </summary>
	private List<long>			_useItem	= null;
	/// <summary>
	/// クエスト完了後用使用素材個数.
	/// </summary>
	private List<int>			_useNum		= null;

	/// <summary>
	/// Close-only dialog, shown when the god is already at the limit-break cap.
	/// </summary>
	readonly sDlgConvBtnInfo[] cDlg1 =
	{
		new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close,	CguiGaBtnDlg.eTexture.pink,	true),
	};

	/// <summary>
	/// Yes reports 0 and no reports 1, matching the checks in the confirm state.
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
		// Resetting the timer keeps _time relative to the latest transition.
		_time	= 0.0f;
	}

	/// <summary>
	/// セットアップ.
	/// </summary>
	private void Setting()
	{
		// Because input, fade and state are set here, each call after a reload re-runs this setup
		// as if the screen had just begun.
		SetInput( _input[(int)eInput.input] );
		SetScrollInput( _input[(int)eInput.scroll] );

		_stateMgr[0].SetGuiInput( (int)eGui.under, _input[(int)eInput.input] );

		_stateMgr[0].SetState( (int)eStateType.main, false );

		FadeIn( 0.25f );

		SetState( eState.start );

		CgodParam					godParam	= CgodBox.Instance.GetParam( CmenuStatus.SelectGodBoxUniqueID );
		if( godParam != null ) {
			//----------------------------------.
			//	プロフィール情報設定.
			//----------------------------------.
			CtrCharaGuiManager.Instance.SetGodStatusCover( _coverBase[1] );
			CtrCharaGuiManager.Instance.SetGodID( CmenuStatus.SelectGodBoxUniqueID );
			CtrCharaGuiManager.Instance.SetCharaID( godParam.chargeCharaID );
		}

		CtrCharaGuiManager.Instance.Open();

		CguiParent					parent	= (CguiParent)_stateMgr[0].GetGui( (int)eGui.limit );
		CguiTrLiMnUnder				under	= (CguiTrLiMnUnder)_stateMgr[0].GetGui( (int)eGui.under );
		GodMasterData				gm		= Cserver.GetMasterGod( godParam.godID );
		ElementMasterData			em		= Cserver.GetMasterElement( gm.elementId );
		// The limit-break entry is selected by rarity and the first element number of the god's
		// element.
		GodOverMasterData			gom		= Cserver.GetMasterGodOver( gm.rarityId, em.elementNo[0] );
		RarityMasterData			rm		= Cserver.GetMasterRarity( gm.rarityId );

		CitemBox.Instance.RequestItem( CitemBox.eCategory.evolve_element );	// 強化素材インベントリ.

		// Kept for the server request, which sends the element number together with the slot.
		_elementNo		= em.elementNo[0];
		
		if( gom != null ) {
			//----------------------------------.
			//	素材の所持数を取得.
			//----------------------------------.
			ItemMasterData	item1	= Cserver.GetMasterItem( gom.materialId1[0] );
			// A missing item master counts as 0 owned.
			int				count1	= item1 != null ? CitemBox.Instance.GetItemNum( (int)item1.id ) : 0;

			if( item1 != null ) {
				under.SetItemText( 0, item1.name, count1, gom.materialNum1[0] );

				// 限界突破費用設定.
				if( godParam.over < rm.getOverYen.Length ) {
					under.SetCost( 0, rm.getOverYen[godParam.over] );
				} else {
					Debug.LogWarning( "限界突破数か、レアリティマスターデータの限界突破費用がまちがっています" );
				}

				if( item1.iconFileId != 0 ) {
					under.SetItem( 0, CresourceManager.Instance.GetAsset( (int)item1.iconFileId ) as Sprite, (int)item1.id );
					// Slot 0's material is added before slot 1's, so _btn can index _useItem and
					// _useNum in the effect state.
					_useItem.Add( (long)((int)item1.id) );
					_useNum.Add( gom.materialNum1[0] );
				}
			}
	
			if( gom.materialId2 != null && gom.materialId2.Length > 0 ) {
				ItemMasterData	item2	= Cserver.GetMasterItem( gom.materialId2[0] );
				int				count2	= item2 != null ? CitemBox.Instance.GetItemNum( (int)item2.id ) : 0;

				if( item2 != null ) {
					under.SetItemText( 1, item2.name, count2, gom.materialNum2[0] );

					// 限界突破費用設定.
					if( godParam.over < rm.getOverYen.Length ) {
						under.SetCost( 1, rm.getOverYen[godParam.over] );
					} else {
						Debug.LogWarning( "限界突破数か、レアリティマスターデータの限界突破費用がまちがっています" );
					}

					if( item2.iconFileId != 0 ) {
						under.SetItem( 1, CresourceManager.Instance.GetAsset( (int)item2.iconFileId ) as Sprite, (int)item2.id );
						_useItem.Add( (long)((int)item2.id) );
						_useNum.Add( gom.materialNum2[0] );
					}
				}
			} else {
				// Without a second material, slot 1 is hidden.
				under.SetActive( 1, false );
			}
			CguiTrMiGodInfo				info	= (CguiTrMiGodInfo)parent.GetChild( 0 );
			info.SetEvoLv( rm.evolPossibleLevel );
			// levelMax holds one level cap per over count. The maximum over count shown is its
			// length minus 1, so five entries give 4.
			info.SetText( CguiTrMiGodInfo.eFont.lv_max, rm.levelMax[godParam.over].ToString() );
			info.SetText( CguiTrMiGodInfo.eFont.lv_now, godParam.lv.ToString() );
			info.SetText( CguiTrMiGodInfo.eFont.over_max, ( rm.levelMax.Length - 1 ).ToString() );
			info.SetText( CguiTrMiGodInfo.eFont.over_now, godParam.over.ToString() );
		}

		under.SetCampaignFlg(
			CmenuUtility.GetCampainFlag( CmenuStatus.homeResponse, CmenuUtility.eCampainPlace.limit )
		);

		SetTelopID( Cserver.eTelopDisplayID.trainingLimit );

		// At the last over count the god can no longer break its limit. With five levelMax
		// entries, over 4 sets _impsLimit. The flag is only ever set to true here.
		if( godParam.over >= rm.levelMax.Length-1 ) {
			_impsLimit	= true;
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Init()
	{
		// Registers this screen under training_limit; Term detaches the same key.
		_flowMgr.AttachFlow( eFlowList.training_limit, this );

		_state	= eState.non;
		_time	= 0.0f;

		// Created once and later only cleared and refilled by UnloadFile and Setting.
		_fileID = new List<int>();
		_useItem = new List<long>();
		_useNum = new List<int>();
	}

	/// <summary>
	/// 終了.
	/// </summary>
	protected override void Term()
	{
		_flowMgr.DetachFlow( eFlowList.training_limit );
	}

	/// <summary>
	/// 実行開始.
	/// </summary>
	protected override void Begin()
	{
		// Begin adds only the dummy button's event system; everything else is in Setting.
		_dummy.SetEventSystem( _input[(int)eInput.input] );
		Setting();
	}

	/// <summary>
	/// メイン実行.
	/// </summary>
	protected override void Run()
	{
		CguiTrLiMnUnder		gui		= (CguiTrLiMnUnder)_stateMgr[(int)eStateType.main].GetGui( (int)eGui.under );
		float				delta	= Ctime.GetUpdate();

		//.	遷移最初.
		switch( _state ) {
			// 通常.
			case eState.start :
			{
				// -1 means no slot button was pressed this frame.
				int		btn	= gui.GetPushBtn();
				if( btn != -1 ) {
					//.	限界突破ボタン押下.
					ClearDialogInfo();
					// At the cap the close-only dialog opens and the state stays start.
					if( _impsLimit ) {
						RequestDialog( CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText( 378 ), cDlg1 );
					} else {
						CgodParam			gp		= CgodBox.Instance.GetParam( CmenuStatus.SelectGodBoxUniqueID );
						string				tex		= Cserver.GetMasterTextText( 118 )+"\n"+Cserver.GetMasterTextText( 117 );
						tex	= string.Format( tex , gp.name );
						RequestDialog( CguiCoDlgConv.eTitle.confirm, tex, cDlg2 );
						SetState( eState.confirm );
					}
					StartDialog( -900.0f );
					// Remembers which slot was pressed, for the request and the effect icon.
					_btn	= btn;
				}
			}
			break;

			// 確認.
			case eState.confirm :
			{
				int		btn	= GetDlgPushBtn( 0 );
				// No returns to start at once. Yes waits for IsEndDialog before sending the
				// request.
				if( btn == 1 ) {
					// NOボタン押下.
					SetState( eState.start );
				} else if( btn == 0 && IsEndDialog() ) {
					// YESボタン押下.
					Cserver.RequestGodCompOver( CmenuStatus.SelectGodBoxUniqueID, _btn +1, _elementNo );
					SetState( eState.server );
				}
			}
			break;
			
			// サーバー通信.
			case eState.server :
			{
				if( IsEndServer() ) {
					// On failure the screen returns to start without changes.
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
				// Only the pressed slot's material is shown in the effect, as a one-element array.
				long[]		itemId	= new long[] { _useItem[_btn] };
				int[]		itemNum	= new int[] { _useNum[_btn] };
				CtrCharaGuiManager.Instance.SetUseItemIcon( itemId, itemNum );		// クエスト完了で使用したアイテムの設定.
				CtrCharaGuiManager.Instance.StartProduct( 0 );
				SetState( eState.eff );
			}
			break;

			// エフェクト監視.
			case eState.eff :
			{
				if( CtrCharaGuiManager.Instance.IsEndProduct() ) {
					// UnloadFile must run before LoadFile because it clears _fileID and the
					// material lists; reversed, the new icons would be released.
					UnloadFile();
					LoadFile();
					SetState( eState.load );
				}
			}
			break;

			// ファイル読み込み.
			case eState.load :
			{
				// After the icons finish loading, Setting recomputes _impsLimit. If the new over
				// count is at the cap, the flow returns to the previous screen.
				if( CresourceManager.Instance.IsEnd() ) {
					SetState( eState.start );
					Setting();
					if( _impsLimit ) {
						//. 戻る.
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
	/// 素材ファイル読み込み.
	/// </summary>
	protected override void LoadFile()
	{
		CgodParam					godParam	= CgodBox.Instance.GetParam( CmenuStatus.SelectGodBoxUniqueID );
		GodMasterData				gm			= Cserver.GetMasterGod( godParam.godID );
		ElementMasterData			em			= Cserver.GetMasterElement( gm.elementId );
		GodOverMasterData			gom			= Cserver.GetMasterGodOver( gm.rarityId, em.elementNo[0] );

		if( gom != null ) {
			// Loads the same one or two icons that Setting fetches with GetAsset and records their
			// file IDs for UnloadFile.
			ItemMasterData item1 = Cserver.GetMasterItem( gom.materialId1[0] );
			if( item1 != null && item1.iconFileId != 0 ) {
				CresourceManager.Instance.Load( (int)item1.iconFileId, true, true );
				_fileID.Add( (int)item1.iconFileId );
			}

	
			if( gom.materialId2 != null && gom.materialId2.Length > 0 ) {
				ItemMasterData item2 = Cserver.GetMasterItem( gom.materialId2[0] );
				if( item2 != null && item2.iconFileId != 0 ) {
					CresourceManager.Instance.Load( (int)item2.iconFileId, true, true );
					_fileID.Add( (int)item2.iconFileId );
				}
			}
		}
	}

	/// <summary>
	/// ファイルアンロード.
	/// </summary>
	protected override void UnloadFile()
	{
		// Releases every loaded icon, then clears the file IDs and material lists so the next pass
		// starts empty.
		for( int i = 0; i < _fileID.Count; i++ ) {
			CresourceManager.Instance.Unload( _fileID[i] );
		}

		_fileID.Clear();
		_useItem.Clear();
		_useNum.Clear();
	}


	/// <summary>
	/// GUIレイヤー.
	/// </summary>
	private enum eGui
	{
		/// <summary>
		/// under and limit are indices of GUI layers in the state manager; num counts them.
		/// </summary>
		under,
		limit,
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
		/// non is -1 so that start is 0; it is the state before Begin.
		/// </summary>
		non	= -1,

		start,
		confirm,
		server,
		eff_start,
		eff,
		load,
		end,
	}
}
