/*
 * Runs the character room screen as a state machine that advances one step per call of Run: it
 * shows a character model, lets the player turn it by touch, drag gifts or costumes onto it, buy
 * shop items, switch characters or costumes, open status and selection covers, and start a
 * scenario event. Two character slots in _loadChara are switched by _dispToggle, so a new
 * character or costume loads into the hidden slot while a fade or curtain covers the swap. Gift
 * and costume lists merge owned items with purchasable shop entries, and their icon resources are
 * requested up front. SettingLoadData, called after every state step, keeps pushing loaded sprites
 * into the GUI until _loadSetFlg marks them done. Server calls are started in one state and polled
 * in a following wait state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using prironor.ui;

/// <summary>
/// Attaches itself as the chara_room flow in Init and detaches in Term; all screen logic is driven
/// from the Run override through the _state switch.
/// </summary>
public class CcharaRoom : CflowBase
{
	//==============================================================
	// enum.
	//==============================================================
	//--------------------------------------------------------------
	// シーンの状態.
	private enum eState
	{
		/// <summary>
		/// Set by Init; Run's switch does nothing for this value, so no screen logic runs until
		/// Setting moves to start.
		/// </summary>
		non = -1,

		/// <summary>
		/// Idle state that reads every input group; all other branches eventually return here.
		/// </summary>
		start = 0,
		hideAll,

		/// <summary>
		/// Waits for the status cover opened from the main button row to finish, then returns to
		/// start.
		/// </summary>
		charaStatus,

		charaSelect,
		/// <summary>
		/// Shares its Run case with changeCostume: fade out, swap slots, wait for the motion load,
		/// fade in.
		/// </summary>
		changeChara,

		changeCostume,

		/// <summary>
		/// Status cover opened from inside character select; when it finishes, the select cover is
		/// reopened instead of returning to start.
		/// </summary>
		charaSelectStatus,

		/// <summary>
		/// Waits for the favourite toggle request, then rereads the flag from the character box.
		/// </summary>
		favoServerWait,

		/// <summary>
		/// Purchase chain: buyDialog asks for confirmation, shopRequest sends the buy,
		/// shopServerWait checks the result and continues into giftServerSend.
		/// </summary>
		buyDialog,
		shopRequest,
		shopServerWait,

		/// <summary>
		/// giftServerSend picks the owned item id and sends it; giftServerWait waits for the reply
		/// and for reaction streaming before playing effects and refreshing lists.
		/// </summary>
		giftServerSend,
		giftServerWait,

		scenarioListWait,

		/// <summary>
		/// Three sub-steps over _wait that fetch shop data and then the gift or costume list the
		/// first time a window type is opened.
		/// </summary>
		requestList,

		/// <summary>
		/// scenarioWait chooses the next playable scenario or shows a dialog; scenarioDlg waits for
		/// that dialog to close.
		/// </summary>
		scenarioWait,
		scenarioDlg,

		/// <summary>
		/// Terminal state after EndProc has been requested; Run's switch does nothing here.
		/// </summary>
		end
	}

	//--------------------------------------------------------------
	// store_typeで使用する定数値.
	//--------------------------------------------------------------
	private enum eStoreType
	{
		ikesu = 1,      // いけす.
		syutyou = 2,    // 出張アトリエ.
		gift = 3,       // 贈呈品.
		costume = 4,    // 服.
		gem = 5,        // 宝石.
		/// <summary>
		/// Only these two values are compared against shopMaster.storeType, separating shop gift
		/// entries from shop costume entries.
		/// </summary>
		charaRoomGift = 103,	// 姿見ギフト.
		charaRoomCostume = 104	// 姿見コスチューム.
	}

	//--------------------------------------------------------------
	// デートの購入状態.
	private enum eBuyState
	{
		disable = 0,
		/// <summary>
		/// Shop entries are listed only when their buyState equals enable; other values are skipped
		/// by both list builders.
		/// </summary>
		enable = 1,
		limitEnd = 2,
	}

	//--------------------------------------------------------------
	// 部屋の状態.
	private enum eBgIdx
	{
		frontRoom = 0,
	}

	//--------------------------------------------------------------
	// GUI
	private enum eGui
	{
		/// <summary>
		/// Indices into the main state manager's GUI table, passed to GetGui, SetDraw and
		/// SetGuiInput.
		/// </summary>
		name = 0,
		charaBtn,
		heart,
		item,
		changeFade,
		gift,
		curtain,
		contain,

		num,
	}

	//--------------------------------------------------------------
	// カバー.
	private enum eCover
	{
		charaSelect = 0,
		charaStatus,
	}

	//--------------------------------------------------------------
	// 状態.
	private enum eStateType
	{
		main = 0,
	}

	//--------------------------------------------------------------
	// 入力.
	private enum eInput
	{
		/// <summary>
		/// Indices into the serialized _input array, so that array needs at least three entries.
		/// </summary>
		input   = 0,
		scroll,
		chara,
	}
	//--------------------------------------------------------------
	// ロードセットフラグ.
	private enum eLoadSetFlg
	{
		/// <summary>
		/// Bits in _loadSetFlg; a set bit means the matching sprites or icons have already been
		/// pushed into the GUI, and clearing it makes SettingLoadData or Run apply them again.
		/// </summary>
		chara = 0x01,
		gift = 0x02,
		costume = 0x04,
		scenario = 0x08,
	}

	//--------------------------------------------------------------
	// 演出制御の状態.
	private enum eEffState
	{
		non = -1,

		/// <summary>
		/// born waits for the trust particle effect, gauge waits for the heart gauge animation, end
		/// is idle.
		/// </summary>
		born = 0,
		gauge,

		end
	}

	//--------------------------------------------------------------
	// ウィンドウの演出制御の状態.
	private enum eWindowState
	{
		non = -1,

		/// <summary>
		/// change is set by GiftSetting; RunWindowEff then resolves it into open, close, skip or
		/// non.
		/// </summary>
		change = 0,

		open,
		close,

		skip,
	}

	//--------------------------------------------------------------
	// リクエストフラグ.
	private enum eReqFlg
	{
		/// <summary>
		/// Bits in _requestFlg; a set bit means that list has already been fetched from the server,
		/// so GiftSetting can show the window directly.
		/// </summary>
		gift = 0x01,
		costume = 0x02,
	}

	//--------------------------------------------------------------
	// ダイアログのボタンインデックス.
	private enum eDlgBtnIdx
	{
		/// <summary>
		/// Used both as the ids given to the dialog buttons and as the value compared with
		/// GetDlgPushBtn.
		/// </summary>
		yes = 0,
		no = 1,
	}

	//==============================================================
	// struct.
	//==============================================================
	//--------------------------------------------------------------
	// 服情報.
	private struct sCostumeInfo
	{
		/// <summary>
		/// uniqeID is 0 for a shop entry the player does not own yet; giftServerSend then looks up
		/// the owned id by master id after purchase.
		/// </summary>
		public long		uniqeID;
		public long		shopMasterID;
		public long		costumeMasterID;
		/// <summary>
		/// Resource id of the icon; 0 means no icon is loaded or unloaded for the entry.
		/// </summary>
		public int		res_costume;
		/// <summary>
		/// 2 puts an owned costume in the closet list, any other nonzero value in the costume list,
		/// and 0 marks a shop entry.
		/// </summary>
		public int		haveType;
		/// <summary>
		/// Holds shopMaster.price, or shopMaster.yen when the price is 0, in which case coin is
		/// true.
		/// </summary>
		public int		cost;
		public string	name;
		public bool		coin;
	}

	//--------------------------------------------------------------
	// ドラッグ情報.
	private struct sDragInfo
	{
		/// <summary>
		/// Non-null only while a drag is in progress; it is an instantiated copy of the pressed
		/// item, destroyed on release.
		/// </summary>
		public GameObject	obj;
		public Vector3		initTouchPos;
		public Vector3		endTouchPos;
		public Vector3		initIconPos;
		/// <summary>
		/// Index into whichever list matches _giftDispType at drag start; every later state uses it
		/// with that same list.
		/// </summary>
		public int			listNo;
		/// <summary>
		/// Quantity read from the gift window at drag start, multiplied into the price shown in the
		/// buy dialog.
		/// </summary>
		public int			selectNum;
	}

	//--------------------------------------------------------------
	// ギフト情報.
	private struct sGiftInfo
	{
		public long		uniqeID;
		public long		shopMasterID;
		public long		giftMasterID;
		public int		res_giftIcon;
		public int		res_effIcon;
		/// <summary>
		/// For owned gifts this is the stock count; for shop gifts it is shopMaster.value2.
		/// </summary>
		public int		num;
		/// <summary>
		/// Remaining purchases for shop gifts, or -1 when the shop entry has no limit; not set for
		/// owned gifts.
		/// </summary>
		public int		buyCount;
		public int		cost;
		/// <summary>
		/// Effect duration from the effect master; a nonzero value sends the entry to _specialList
		/// instead of _giftList.
		/// </summary>
		public int		effSec;
		public string	name;
		public bool		coin;
	}

	//--------------------------------------------------------------
	// ロードしたキャラ情報.
	private struct sLoadChara
	{
		/// <summary>
		/// Filled by CreactionGet in LoadChara and used to pick the lottery reaction array handed
		/// to the motion manager.
		/// </summary>
		public CreactionInfo	reactionInfo;
		public long				charaUniqID;
		public long				giftID;
		/// <summary>
		/// Costume master id, replaced by the user costume's master id when one is worn; compared
		/// against closet entries to skip re-dressing in the same costume.
		/// </summary>
		public int				costumeID;
		public int				res_name;
		public int				res_bg;
		public int				res_eff;
		public int				res_scenario;
		public int				presentReactionID;
		/// <summary>
		/// 0 asks SettingLoadData to start a streaming download, 1 waits for it to finish, 2 means
		/// ready; giftServerWait only proceeds at 2.
		/// </summary>
		public int				streamingState;
		public int				charaID;
		/// <summary>
		/// Trust gain of the dragged gift for this character, used as the amount of the trust
		/// effect after a successful gift.
		/// </summary>
		public int				trustUpVal;
		/// <summary>
		/// When true, DrawChangeFade uses the curtain GUI instead of the black fade during a
		/// costume change.
		/// </summary>
		public bool				curtain;
		/// <summary>
		/// Instantiated background object; created once by SettingLoadData and destroyed by
		/// UnloadChara.
		/// </summary>
		public CguiAe			bgAe;
		public CmotionRes[]		reactionRes;
	}

	//--------------------------------------------------------------
	// ウィンドウ情報.
	private struct sWindowInfo
	{
		/// <summary>
		/// Flips between 0 and 1 on every window change and is handed to the gift window via
		/// SetToggle.
		/// </summary>
		public int							windowToggle;
		public eWindowState					state;
		public CguiCrCpFrmGift.eDispType	dispType;
		/// <summary>
		/// Type shown before the latest change; RunWindowEff compares it with dispType to choose
		/// skip, frame change or close-and-reopen.
		/// </summary>
		public CguiCrCpFrmGift.eDispType	preDispType;
	}


	//-------------------------------------------------------------------
	// 変数.
	//-------------------------------------------------------------------
	private const int c_charaEvent = 5;
	/// <summary>
	/// Change through SetState so _wait and _time are reset together.
	/// </summary>
	private eState                  _state;
	private eEffState				_effState;
	/// <summary>
	/// Sub-step counter inside the current state; states use it to run their entry code once and
	/// then poll.
	/// </summary>
	private byte					_wait;
	private float					_time;
	private eFlowList               _nextFlow;
	/// <summary>
	/// When true, Run treats the frame's update time as 0, freezing _time and the effect update
	/// arguments.
	/// </summary>
	private bool                    _pause;
	[SerializeField]
	private CmtUIEventSystem[]		_input;
	[SerializeField]
	private CbuttonCtrl[]			_boxPad;
	[SerializeField]
	private CbuttonCtrl				_charaDirPad = null;
	/// <summary>
	/// Remembers a long press on pad1 so the following release does not count as a tap that
	/// restores the hidden GUI.
	/// </summary>
	private bool					_hideLongPress;
	//-------------------------------------------------------------------
	private sDragInfo				_dragInfo;
	private sWindowInfo				_windowInfo;
	//-------------------------------------------------------------------
	private bool						_loadModel;
	[SerializeField]
	private Transform					_live2DDir;
	//-------------------------------------------------------------------
	private List <sGiftInfo>        _giftList       = null;
	/// <summary>
	/// Gifts with effect time, shown on the special tab.
	/// </summary>
	private List <sGiftInfo>        _specialList    = null;
	/// <summary>
	/// Owned non-closet costumes and shop costumes for the displayed character.
	/// </summary>
	private List <sCostumeInfo>		_costumeList	= null;
	/// <summary>
	/// Owned costumes whose haveType is 2, shown in the closet window and worn by drag.
	/// </summary>
	private List <sCostumeInfo>		_closetList		= null;
	/// <summary>
	/// Shop data from the last shop list or purchase response; both list builders read it to append
	/// purchasable entries.
	/// </summary>
	private List <elrinex.entity.ShopData> _shopDataList = null;
	//-------------------------------------------------------------------
	private sLoadChara[]			_loadChara;
	private CguiCrCpFrmGift.eDispType	_giftDispType;
	private bool						_charaFavorite;
	/// <summary>
	/// Index of the visible slot, always 0 or 1 because it is only ever set to 0 or to 1 minus
	/// itself.
	/// </summary>
	private int                         _dispToggle     = 0;
	//-------------------------------------------------------------------
	private int							_requestFlg		= 0;	// 今回おくられてくるリクエスト.
	private int                         _loadSetFlg     = 0;    // このシーンに戻ってきている読み込みの状態.

	//===================================================================
	// private.
	//===================================================================
	//-------------------------------------------------------------------
	// 状態の設定.
	//-------------------------------------------------------------------
	private void SetState( eState state )
	{
		// Resetting _wait here is what makes each state's _wait == 0 entry code run exactly once
		// after a transition.
		_state = state;
		_wait  = 0;
		_time  = 0;
	}
	/// <summary>
	/// Only RunEffect reads this state; giftServerWait starts it at born.
	/// </summary>
	private void SetEffectState( eEffState state )
	{
		_effState = state;
	}

	//-------------------------------------------------------------------
	// セッティング.
	//-------------------------------------------------------------------
	private void Setting()
	{
		// Binds inputs before anything else, since later GUI calls and button pads read from these
		// event systems.
		SetTelopID( Cserver.eTelopDisplayID.charaRoom );

		if( _charaDirPad != null ){
			_charaDirPad.SetEventSystem( _input[ (int)eInput.input ] );
		}
		SetInput( _input[ (int)eInput.input ] );
		SetScrollInput( _input[ (int)eInput.scroll ] );
		_stateMgr[ (int)eStateType.main ].SetGuiInput( (int)eGui.name, _input[ (int)eInput.input ] );
		_stateMgr[ (int)eStateType.main ].SetGuiInput( (int)eGui.charaBtn, _input[ (int)eInput.input ] );
		_stateMgr[ (int)eStateType.main ].SetGuiInput( (int)eGui.heart, _input[ (int)eInput.input ] );
		_stateMgr[ (int)eStateType.main ].SetGuiInput( (int)eGui.item, _input[ (int)eInput.input ] );
		_stateMgr[ (int)eStateType.main ].SetGuiInput( (int)eGui.gift, _input[ (int)eInput.input ] );
		//-------------------------
		_boxPad[ (int)eButtonPad.pad1 ].SetEventSystem( _input[ (int)eInput.chara ] );
		_boxPad[ (int)eButtonPad.pad2 ].SetEventSystem( _input[ (int)eInput.input ] );
		SetBoxPadEnable( false );
		//-------------------------
		_stateMgr[ (int)eStateType.main ].SetState( (int)eGui.changeFade, false );
		CfadeCtrl fade = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.changeFade ) as CfadeCtrl;
		fade.SetFadeColor( new Color( 0,0,0,1 ) );
		fade.SetMaxTime( 0.5f );
		//-------------------------
		CharaGuiSetting();

		// セッティング完了.
		FadeIn( 0.25f );
		// The state becomes start before the scenario list request, so idle input works while the
		// request runs; Run marks event icons once it has succeeded.
		SetState( eState.start );

		//=============================================================
		// リクエスト.
		//=============================================================
		Cserver.RequestScenarioList( c_charaEvent, 0 );
	}

	//-------------------------------------------------------------------
	private void UpdateEventUpdIcn()
	{
		// Checks every character in the box for scenario events, sets the update icon on the
		// select cover, and also updates the item GUI for the character in the visible slot.
		CcrCharaSelect cover = _coverBase[(int)eCover.charaSelect] as CcrCharaSelect;
		// Sorted first so GetParam(i) walks the box in ascending order.
		CcharaBox.Instance.Sort( 0, eSortOrder.ascending );	// 通し番号で整列させる.
		bool updateFlg = false;
		bool eventFlg  = false;
		for ( int i = 0; i < CcharaBox.Instance.GetParamCount(); ++i ) {
			int charaID = CcharaBox.Instance.GetParam( i ).charaID;
			IsEvent( charaID, ref updateFlg, ref eventFlg );
			cover.SetUpdateIcon( charaID, eventFlg );
			if ( _loadChara[ _dispToggle ].charaID == charaID ) {
				CguiCrMnItem item = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.item ) as CguiCrMnItem;
				item.SetEnableEvent( updateFlg, eventFlg );
			}
		}
	}

	//-------------------------------------------------------------------
	private void DrawHideAllGui( bool draw )
	{
		// メインメニュー.
		CmainMenu.Instance.GetStateMgr().SetDraw( (int)CmainMenu.eGui.contain, draw );
		// Hides or shows the main menu parts and this screen's HUD; the gift window is hidden in
		// both cases, so restoring the GUI never reopens it.
		CmainMenu.Instance.GetStateMgr().SetDraw( (int)CmainMenu.eGui.parameter, draw );
		CmainMenu.Instance.GetStateMgr().SetDraw( (int)CmainMenu.eGui.menu, draw );

		// 姿見画面.
		_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.charaBtn, draw );
		_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.gift, false );
		_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.heart, draw );
		_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.item, draw );
		_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.name, draw );
	}

	//-------------------------------------------------------------------
	private void SetBoxPadInput( CmtUIEventSystem input )
	{
		// Rebinds every box pad to the given event system.
		for ( int i = 0; i < _boxPad.Length; ++i ) {
			_boxPad[ i ].SetEventSystem( input );
		}
	}

	/// <summary>
	/// Turns every box pad on or off together.
	/// </summary>
	private void SetBoxPadEnable( bool enable )
	{
		for ( int i = 0; i < _boxPad.Length; ++i ) {
			_boxPad[ i ].SetBtnEnable( enable );
		}
	}

	//-------------------------------------------------------------------
	private void SetBoxPadLayer( int layer )
	{
		for ( int i = 0; i < _boxPad.Length; ++i ) {
			// Pads accept input only on layer 0, so any higher layer such as a dialog blocks them.
			_boxPad[ i ].SetLayerEnable( layer == 0 );
		}
	}

	//-------------------------------------------------------------------
	private int GetPushBoxPad()
	{
		// Returns 0 when the character direction pad reports the fix button state, otherwise -1;
		// Run treats 0 as a request to close the gift window.
		int pushBtn = -1;

		if ( _charaDirPad.ChangeButtonState( eButtonState.fix ) )
		{
			pushBtn = 0;
		}

		return pushBtn;
	}

	//-------------------------------------------------------------------
	// ギフト一覧を更新する.
	//-------------------------------------------------------------------
	private void UpdateGiftList()
	{
		// Rebuilds _giftList and _specialList from the gift box, then appends enabled shop gift
		// entries whose master id is not already listed.
		int paramNum	= CgiftBox.Instance.GetParamCount();

		CgiftBox.Instance.Sort( 0, eSortOrder.ascending );
		// ギフト.
		_giftList.Clear();
		_specialList.Clear();
		for ( int i = 0; i < paramNum; ++i ) {
			CgiftParam param = CgiftBox.Instance.GetParam( i );
			// Gifts with zero stock are left out, so only usable owned gifts appear.
			if ( param.count > 0 ) {
				 elrinex.entity.GiftMasterData giftMaster = Cserver.GetMasterGift( param.giftID );
				elrinex.entity.GiftEffectMasterData effMaster = null;
				// An effect master is looked up only for a nonzero effect id; otherwise effMaster
				// stays null and the gift lands in _giftList.
				if ( giftMaster.giftEffectId != 0) {
					effMaster = Cserver.GetMasterGiftEffect( giftMaster.giftEffectId );
				}
				AddGiftList( param.uniqueID, param.count, giftMaster, effMaster );
			}
		}
		// ショップギフト.
		if ( _shopDataList != null ) {
			elrinex.entity.ShopMasterData shopMaster = null;
			elrinex.entity.GiftMasterData giftMaster = null;
			elrinex.entity.GiftEffectMasterData effMaster = null;
			int                            buyCount;

			for ( int i = 0; i < _shopDataList.Count; ++i ) {
				// Reset per entry; -1 stands for an unlimited shop item and is kept when times is
				// -1. Example: times 3 with count 1 gives buyCount 2.
				buyCount = -1;
				if ( _shopDataList[ i ].buyState == (int)eBuyState.enable ) {
					shopMaster = Cserver.GetMasterShop( _shopDataList[ i ].shopId );
					if( shopMaster != null ) {
						if ( shopMaster.storeType == (int)eStoreType.charaRoomGift ) {
							giftMaster = Cserver.GetMasterGift( shopMaster.value1 );
							if ( giftMaster != null ) {
								bool sameCheck = true;
								if ( shopMaster.times != -1 ) {
									buyCount = shopMaster.times - _shopDataList[ i ].count;
								}
								effMaster = Cserver.GetMasterGiftEffect( giftMaster.giftEffectId );
								// Checks the list the entry is headed for: _specialList when the
								// effect time is positive, else _giftList; a match there
								// suppresses the shop entry.
								if ( effMaster != null && effMaster.effectTime > 0 ) {
									for (int j = 0; j < _specialList.Count; ++j) {
										if ( _specialList[ j ].giftMasterID == giftMaster.id ) {
											sameCheck = false;
											break;
										}
									}
								}
								else {
									for (int j = 0; j < _giftList.Count; ++j) {
										if ( _giftList[ j ].giftMasterID == giftMaster.id ) {
											sameCheck = false;
											break;
										}
									}
								}
								if ( sameCheck ) {
									// uniqueID 0 marks the entry as a shop item, which the drop
									// handler sends to buyDialog.
									AddGiftList( 0, buyCount, giftMaster, effMaster, shopMaster );
								}
							}
						}
					}
				}
			}
		}
	}

	//-------------------------------------------------------------------
	private void AddGiftList( long uniqueID, int num, 
								elrinex.entity.GiftMasterData giftMaster, 
								elrinex.entity.GiftEffectMasterData effMaster, 
								elrinex.entity.ShopMasterData shopMaster = null )
	{
		// A null gift master adds nothing; otherwise builds one sGiftInfo and routes it by effect
		// time.
		if ( giftMaster == null ) return;
		// Uses the first icon id, so iconFileId needs at least one element.
		int                    giftIcon = (int)giftMaster.iconFileId[ 0 ];
		long                   shopID = 0;
		int                    price = 0;
		CcharaRoom.sGiftInfo		callObj;
		callObj = new sGiftInfo();
		if ( shopMaster != null ) {
			shopID = shopMaster.id;
			price = shopMaster.price;
			// A price of 0 means the item is sold for yen: coin is set and the yen amount becomes
			// the cost. Example: price 0, yen 120 gives cost 120 with coin true.
			if( price == 0 ) {
				callObj.coin = true;
				price = shopMaster.yen;
			}
			callObj.num = (int)shopMaster.value2;
		}
		callObj.uniqeID				= uniqueID;
		callObj.shopMasterID		= shopID;
		callObj.giftMasterID		= giftMaster.id;
		callObj.res_giftIcon		= giftIcon;
		callObj.res_effIcon			= 0;
		callObj.effSec				= 0;
		if ( effMaster != null ) {
			callObj.res_effIcon		= (int)effMaster.iconFileId[ 0 ];
			callObj.effSec			= effMaster.effectTime;
		}
		callObj.name				= giftMaster.name;
		// Owned gifts take num as their count; shop gifts keep value2 as num and store num as the
		// remaining purchase count.
		if ( callObj.shopMasterID == 0 ) {
			callObj.num = num;
		}
		else {
			callObj.buyCount = num;
		}
		callObj.cost				= price;
		// An effect time of 0, including when there is no effect master, puts the gift in
		// _giftList; anything else goes to _specialList.
		if ( callObj.effSec == 0 ) {
			_giftList.Add( callObj );
		}
		else {
			_specialList.Add( callObj );
		}
	}

	//-------------------------------------------------------------------
	// コスチューム一覧を更新する.
	//-------------------------------------------------------------------
	private void UpdateCostumeList()
	{
		// Rebuilds both costume lists for the character in the visible slot only, so it has to run
		// again after a slot swap.
		int paramNum	= CcostumeBox.Instance.GetParamCount();

		CcostumeBox.Instance.Sort( 0, eSortOrder.ascending );
		_closetList.Clear();
		_costumeList.Clear();
		// コスチューム.
		for ( int i = 0; i < paramNum; ++i ) {
			CcostumeParam param = CcostumeBox.Instance.GetParam( i );
			// A haveType of 0 is not listed from the box.
			if ( param.charaID == _loadChara[ _dispToggle ].charaID && param.haveType != 0 ) {
				CcharaRoom.sCostumeInfo	instInfo;
				instInfo			= new sCostumeInfo();
				instInfo.uniqeID	= param.uniqueID;
				instInfo.costumeMasterID	= param.costumeID;
				instInfo.res_costume		= param.res_icon;
				instInfo.haveType			= param.haveType;
				instInfo.name				= param.name;
				if ( param.haveType == 2 ) {
					_closetList.Add( instInfo );
				}
				else {
					_costumeList.Add( instInfo );
				}
			}
		}
		// ギフト.
		if ( _shopDataList != null ) {
			elrinex.entity.ShopMasterData	shopMaster		= null;
			elrinex.entity.CostumeMasterData	costumeMaster	= null;
			for ( int i = 0; i < _shopDataList.Count; ++i ) {
				if ( _shopDataList[ i ].buyState == (int)CcharaRoom.eBuyState.enable ) {
					shopMaster		= Cserver.GetMasterShop( _shopDataList[ i ].shopId );
					if( shopMaster != null ) {
						if ( shopMaster.storeType == (int)eStoreType.charaRoomCostume ) {
							costumeMaster = Cserver.GetMasterCostume( shopMaster.value1 );
							// Shop costumes are listed only when the costume's studentId matches
							// the visible character.
							if ( costumeMaster != null && costumeMaster.studentId == _loadChara[ _dispToggle ].charaID )
							{
								sCostumeInfo	instInfo;
								instInfo				= new sCostumeInfo();
								instInfo.uniqeID		= 0;
								instInfo.shopMasterID	= shopMaster.id;
								instInfo.costumeMasterID = costumeMaster.id;
								instInfo.cost			= shopMaster.price;
								// Same price rule as gifts: price 0 switches to yen and marks
								// coin.
								if( instInfo.cost == 0 ) {
									instInfo.coin = true;
									instInfo.cost = shopMaster.yen;
								}
								// res_costume stays 0 when the master has no resource id, so no
								// icon load is attempted.
								if ( costumeMaster.resourceId != null && costumeMaster.resourceId.Length > 0 ) {
									instInfo.res_costume = (int)costumeMaster.resourceId[ 0 ];
								}
								instInfo.haveType		= 0;
								instInfo.name			= costumeMaster.name;
								_costumeList.Add( instInfo );
							}
						}
					}
				}
			}
		}
	}

	//-------------------------------------------------------------------
	// キャラデータをロードする.
	//-------------------------------------------------------------------
	private void LoadChara( int index, CcharaParam cp, bool modelActive = true, Clive2DModel model = null, bool loadFile = false )
	{
		// A null parameter loads nothing but still clears the chara bit at the end.
		if( cp != null ) {
			//-------------------------
			elrinex.entity.GiftMasterData	giftMaster	= null;
			elrinex.entity.GiftEffectMasterData	effMaster	= null;

			int									resEff		= 0;
			giftMaster		= Cserver.GetMasterGift( cp.giftID );
			// The equipped gift's effect icon is loaded only when the gift has an effect id and
			// its master exists.
			if ( giftMaster != null && giftMaster.giftEffectId != 0 ) {
				effMaster = Cserver.GetMasterGiftEffect( giftMaster.giftEffectId );
				if ( effMaster != null ) {
					resEff		= (int)effMaster.iconFileId[ 0 ];
				}
			}
			//-------------------------
			if ( _motionResMgr != null ) {
				// The stored reaction record supplies the motivation flag used in the reaction
				// lottery; without one it is false.
				CreactionRec rec	= CreactionRec.GetReactionRec( cp.charaID, CmenuStatus.reactionRecList );
				bool		motFlag	= false;
				if ( rec != null ) {
					motFlag = rec.motivation;
				}
				//-------------------------
				int costumeID = cp.costumeID;
				// A worn user costume overrides the base costume for the reaction lookup.
				if ( cp.userCostumeID != 0) {
					CcostumeParam costumeInfo = CcostumeBox.Instance.GetParam( cp.userCostumeID );
					if ( costumeInfo != null) {
						costumeID = costumeInfo.costumeID;
					}
				}
				//-------------------------
				CreactionGet.GetReactionID( ref _loadChara[index].reactionInfo, Cserver.GetMasterReactionAll(), cp.charaID, 0, cp.trust, cp.motivation, motFlag, System.DateTime.Now, true, false, costumeID );
				int[] reaction = _loadChara[ index ].reactionInfo.GetLotteryReactionArray( false );
				//-------------------------
				_motionResMgr.Load( index, cp.charaID, _flowMgr.GetFlow(), reaction, model, false, loadFile );
				if ( rec != null ) {
					rec.SettingReactionInfo( cp.charaID, reaction, false );
				}
				//-------------------------
				_motionResMgr.SetModelActive( index, modelActive );
			}
			//-------------------------
			_loadChara[index].charaUniqID		= cp.uniqueID;
			_loadChara[index].res_name			= cp.res_name;
			_loadChara[index].res_scenario		= cp.res_date;
			_loadChara[index].giftID			= cp.giftID;
			_loadChara[index].charaID			= cp.charaID;
			_loadChara[index].costumeID			= cp.costumeID;
			// Same override as above, stored in the slot so closet drops can tell which costume is
			// worn.
			if ( cp.userCostumeID != 0 ) {
				//-------------------------
				// ユーザーコスチュームを適用している場合.
				CcostumeParam	costume	= CcostumeBox.Instance.GetParam( cp.userCostumeID );
				if ( costume != null ) {
					_loadChara[index].costumeID	= costume.costumeID;
				}
			}
			// Background defaults to none; a resource is set only when the background master has
			// at least one resource id.
			_loadChara[index].res_bg			= 0;
			_loadChara[index].res_eff			= resEff;
			_loadChara[index].presentReactionID = 0;
			//-------------------------
			// 背景情報.
			elrinex.entity.BgMasterData bgMaster = Cserver.GetMasterBg( _flowMgr.GetDispBgMasterID( (int)c_charaEvent, cp.charaID ) );
			if ( bgMaster != null && bgMaster.resourceId != null &&
				 bgMaster.resourceId.Length > 0 )
			{
				_loadChara[ index ].res_bg		= (int)bgMaster.resourceId[ 0 ];
				_loadChara[ index ].curtain		= false;
			}
			//-------------------------
			// ロード.
			if ( cp.res_name != 0 ) {
				CresourceManager.Instance.Load( cp.res_name, true, true );
			}
			if ( resEff != 0 ) {
				CresourceManager.Instance.Load( resEff, true, true );
			}
			if ( _loadChara[index].res_scenario != 0 ) {
				CresourceManager.Instance.Load( _loadChara[index].res_scenario, true, true );
			}
			if ( _loadChara[ index ].res_bg != 0 ) {
				CresourceManager.Instance.Load( _loadChara[ index ].res_bg, true, true );
			}
		}
		// Clears the chara bit in _loadSetFlg.
		_loadSetFlg &= ~(0x01);	// キャラはロードセットしていない.
	}

	//-------------------------------------------------------------------
	private void LoadGift()
	{
		//-------------------------
		// プレゼント情報.
		int				cntNum;
		// Requests the icon and effect icon of every listed gift; clearing the gift bit afterwards
		// makes SettingLoadData push the sprites into the window again.
		cntNum			= _giftList.Count;
		for ( int i = 0; i < cntNum; ++i ) {
			if ( _giftList[ i ].res_giftIcon != 0 ) {
				CresourceManager.Instance.Load( _giftList[ i ].res_giftIcon, true, true );
			}
			if ( _giftList[ i ].res_effIcon != 0 ) {
				CresourceManager.Instance.Load( _giftList[ i ].res_effIcon, true, true );
			}
		}
		cntNum			= _specialList.Count;
		for ( int i = 0; i < cntNum; ++i ) {
			if ( _specialList[ i ].res_giftIcon != 0 ) {
				CresourceManager.Instance.Load( _specialList[ i ].res_giftIcon, true, true );
			}
			if ( _specialList[ i ].res_effIcon != 0 ) {
				CresourceManager.Instance.Load( _specialList[ i ].res_effIcon, true, true );
			}
		}

		//-------------------------
		// プレゼント情報.
		_loadSetFlg &= ~(0x02);	// プレゼント設定をしていない.
	}

	//-------------------------------------------------------------------
	private void LoadCostume()
	{
		//-------------------------
		// 服情報.
		int				cntNum;
		// Requests every costume icon in both lists, then clears the costume bit so
		// SettingLoadData reapplies the sprites.
		cntNum			= _costumeList.Count;
		for ( int i = 0; i < cntNum; ++i ) {
			if ( _costumeList[ i ].res_costume != 0 ) {
				CresourceManager.Instance.Load( _costumeList[ i ].res_costume, true, true );
			}
		}

		cntNum			= _closetList.Count;
		for ( int i = 0; i < cntNum; ++i ) {
			if ( _closetList[ i ].res_costume != 0 ) {
				CresourceManager.Instance.Load( _closetList[ i ].res_costume, true, true );
			}
		}

		//-------------------------
		// 服情報.
		_loadSetFlg &= ~(0x04);	// コスチューム設定をしていない.
	}

	//-------------------------------------------------------------------
	// アンロードする.
	//-------------------------------------------------------------------
	private void UnloadChara( int index, bool unloadFile = false )
	{
		//-------------------------
		_loadChara[index].giftID = 0;

		//-------------------------
		if ( _loadChara[index].res_name != 0 ) {
			// Each resource is unloaded and its id zeroed, so a second call on the same slot skips
			// it.
			CresourceManager.Instance.Unload( _loadChara[ index ].res_name, true );
			_loadChara[ index ].res_name = 0;
		}
		if ( _loadChara[ index ].res_bg != 0 ) {
			CresourceManager.Instance.Unload( _loadChara[ index ].res_bg, true );
			_loadChara[ index ].res_bg = 0;
		}
		if ( _loadChara[index].res_eff != 0 ) {
			CresourceManager.Instance.Unload( _loadChara[index].res_eff, true );
			_loadChara[index].res_eff = 0;
		}

		// The event icon is cleared from the item GUI before its sprite resource is unloaded.
		if( _loadChara[index].res_scenario != 0 ) {
			 CguiCrMnItem item = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.item ) as CguiCrMnItem;
			item.SetEventIcn( null );
			CresourceManager.Instance.Unload( _loadChara[ index ].res_scenario, true );
			_loadChara[ index ].res_scenario = 0;
		}

		//-------------------------
		// リアクションの終了.
		//-------------------------
		if ( _loadChara[ index ].presentReactionID != 0 ) {
			// Unloads the gift reaction resources and marks the slot as having no reaction.
			UnloadReaction( _loadChara[ index ].presentReactionID );

			_loadChara[ index ].presentReactionID = 0;
			_loadChara[index].streamingState = 0;
		}
		//-------------------------
		// 背景をアンロード.
		//-------------------------
		if ( _loadChara[ index ].bgAe != null ) {
			// Destroys the background instance created by SettingLoadData; its resource was
			// unloaded above.
			UnityEngine.Object.Destroy( _loadChara[ index ].bgAe.gameObject );
			_loadChara[ index ].bgAe = null;
		}

		//-------------------------
		// リアクション.
		//-------------------------
		if ( _loadChara[ index ].reactionRes != null ) {
			// Drops references to the reaction components; the objects themselves are not
			// destroyed here.
			for (int i = 0; i < _loadChara[ index ].reactionRes.Length; ++i ) {
				if ( _loadChara[ index ].reactionRes[ i ] != null ) {
					_loadChara[ index ].reactionRes[ i ] = null;
				}
			}
			_loadChara[ index ].reactionRes = null;
		}

		// With unloadFile true the motion manager unload is skipped; UnloadFile uses that after
		// calling the manager's Term.
		if ( !unloadFile ) {
			if ( _motionResMgr != null ) {
				_motionResMgr.Unload( index );
			}
		}
	}

	//-------------------------------------------------------------------
	// ギフトをアンロードする.
	//-------------------------------------------------------------------
	private void UnloadGift()
	{
		// Releases icons of both gift lists and empties them.
		UnloadGiftAtList( _giftList );
		_giftList.Clear();
		UnloadGiftAtList( _specialList );
		_specialList.Clear();
	}
	//-------------------------------------------------------------------
	private void UnloadGiftAtList( List <sGiftInfo> delList )
	{
		// Unloads every entry's gift icon and any nonzero effect icon, then clears the list;
		// callers pass snapshot copies so freshly built lists stay loaded.
		for ( int i = 0; i < delList.Count; ++i ) {
			CresourceManager.Instance.Unload( delList[ i ].res_giftIcon, true );
			if ( delList[ i ].res_effIcon != 0 ) {
				CresourceManager.Instance.Unload( delList[ i ].res_effIcon, true );
			}
		}
		delList.Clear();
	}

	//-------------------------------------------------------------------
	// 服をアンロードする.
	//-------------------------------------------------------------------
	private void UnloadCostume()
	{
		// Releases both costume lists and empties them.
		UnloadCostumeAtList( _costumeList );
		_costumeList.Clear();
		UnloadCostumeAtList( _closetList );
		_closetList.Clear();
	}
	//-------------------------------------------------------------------
	private void UnloadCostumeAtList( List <sCostumeInfo> delList )
	{
		// Unloads each nonzero costume icon, then clears the list passed in.
		for ( int i = 0; i < delList.Count; ++i ) {
			if ( delList[ i ].res_costume != 0 ) {
				CresourceManager.Instance.Unload( delList[ i ].res_costume, true );
			}
		}
		delList.Clear();
	}

	// キャラ情報設定.
	private void CharaGuiSetting( bool giftEffect = false )
	{
		// Fills favourite, motivation, level, trust, background and event flags for the character
		// in the visible slot, read from the box by unique id.
		CguiCrMnItem item = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.item ) as CguiCrMnItem;
		CguiCrDspName hudName = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.name ) as CguiCrDspName;
		CguiCrMnHeart hudHeart = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.heart ) as CguiCrMnHeart;
		//-------------------------
		long         charaID    = _loadChara[ _dispToggle ].charaUniqID;
		CcharaParam  param      = CcharaBox.Instance.GetParam( charaID );
		elrinex.entity.GiftMasterData  giftMaster = null;
		elrinex.entity.GiftEffectMasterData  effMaster  = null;
		// With no effect gift the end time stays now, which gives the item GUI an effect end time
		// that has already passed.
		DateTime     dateTime   = DateTime.Now;
		if ( param != null ) {
			if ( param.giftID != 0 ) {
				giftMaster = Cserver.GetMasterGift( param.giftID );
				if ( giftMaster != null && giftMaster.giftEffectId != 0 ) {
					effMaster = Cserver.GetMasterGiftEffect( giftMaster.giftEffectId );
					// The end time comes from the character only when the equipped gift has an
					// effect.
					dateTime   = param.giftendEffectTime;
				}
			}
			_charaFavorite = param.favorite;
			item.SetFavorite( _charaFavorite );
			hudName.SetMotivationIcn( CmenuUtility.GetMotIcon( param.motivation ) );
			Sprite nameSpr = null;
			// The name is cleared here; SettingLoadData sets the sprite once the name resource is
			// available.
			hudName.SetCharaName( nameSpr );
			hudName.SetCharaLv( param.lv );
			// After a gift (giftEffect true) the trust value is not set here, leaving the change
			// to the gauge animation started in RunEffect.
			if ( !giftEffect ) {
				hudHeart.SetTrust( param.trust );
			}
			//-------------------------
			// 背景の設定.
			if ( _loadChara[ _dispToggle ].res_bg == 0 ) {
				_flowMgr.SetBgIndex( (int)eBgIdx.frontRoom, Color.white );
			}
			//-------------------------
			// イベント.
			bool updateFlg = false;
			bool eventFlg  = false;
			IsEvent( param.charaID, ref updateFlg, ref eventFlg );
			item.SetEnableEvent( updateFlg, eventFlg );
		}
		// Effect size is set only when both masters exist; the end time is always set.
		if ( giftMaster != null && effMaster != null ) {
			CmenuUtility.eEffSize effSize	= CmenuUtility.GetEffType( effMaster );
			item.SetEffSize( effSize );
		}
		item.SetEffEndTime( dateTime );
	}
	/// ----------------------------------------------------------
	/// <summary> 指定したキャラIDがイベント対象かのチェック </summary>
	/// <param name="charaID">キャラID</param>
	/// <param name="eventEnable">bool</param>
	/// <param name="updateFlg">bool</param>
	/// ----------------------------------------------------------
	private void IsEvent( int charaID, ref bool eventEnable, ref bool updateFlg )
	{
		// Both outputs start false and stay false when no response, no successful request or no
		// matching scenario exists.
		eventEnable	= false;
		updateFlg	= false;
		if ( Cserver.scenarioResponse == null || Cserver.scenarioResponse.data == null ) {
			return;
		}
		if (Cserver.IsReqSuccess( Cserver.eRequestType.scenarioList )) {
			int dataNum = Cserver.scenarioResponse.data.Count;
			for ( int i = 0; i < dataNum; ++i ) {
				elrinex.entity.ScenarioMasterData scenarioMaster  = Cserver.GetMasterScenario( Cserver.scenarioResponse.data[ i ].scenarioId );
				if ( scenarioMaster == null ) continue;
				// Only scenarios for this character with the event type c_charaEvent count.
				if( charaID != (int)scenarioMaster.studentId || scenarioMaster.type != c_charaEvent ) {
					continue;
				}
				int detailNum = Cserver.scenarioResponse.data[ i ].detailData.Count;
				for ( int j = 0; j < detailNum; ++j ) {
					// For each detail, a play-possible flag sets the first output and an
					// unfinished state sets the second; any single detail is enough.
					elrinex.entity.ScenarioDetailData detailData = CbaseParam<elrinex.entity.ScenarioDetailData>.GetParam( Cserver.scenarioResponse.data[ i ].detailData[ j ].scenarioDetailId );
					//----------------------------------
					// 再生可能かのチェック.
					if ( detailData.playPossibleFlag ) {
						eventEnable = true;
					}
					//----------------------------------
					// 未完了かのチェック.
					if ( detailData.state == (int)elrinex.constant.WeddingEventStatusType.UNFINISHED ) {
						updateFlg = true;
					}
				}
			}
		}
	}

	// コスチューム.
	private void GiftSetting( CguiCrCpFrmGift.eDispType type )
	{
		// ギフトウィンドウ.
		CguiCrCpDspGift giftCp = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.gift ) as CguiCrCpDspGift;

		//-------------------------
		_giftDispType = type;

		//-------------------------
		// 必要に応じてリクエスト.
		//-------------------------
		int				reqFlg		= 0;
		// Maps the window type to its request bit; closet shares the costume bit, so opening
		// either costume window fetches the data for both.
		switch ( type ) {
		case CguiCrCpFrmGift.eDispType.costume:
		case CguiCrCpFrmGift.eDispType.closet:
			reqFlg		= (int)eReqFlg.costume;
			break;
		case CguiCrCpFrmGift.eDispType.gift:
		case CguiCrCpFrmGift.eDispType.special:
			reqFlg		= (int)eReqFlg.gift;
			break;
		default:
			break;
		}
		// The first time a type's data is needed, the bit is set and requestList fetches it;
		// requestList ends by calling GiftSetting again, which then takes the display branch.
		if ( (_requestFlg & reqFlg) == 0 ) {
			_requestFlg |= reqFlg;	// リクエストフラグを立てる
			SetState( eState.requestList );
		}
		else
		{
			//-------------------------
			// 現在の表示ページ数を覚えておく.
			int				dispPage	= giftCp.GetDispPage();

			//-------------------------
			// ウィンドウ演出制御.
			_windowInfo.windowToggle	= 1 - _windowInfo.windowToggle;
			_windowInfo.state			= eWindowState.change;		// チェンジ.
			_windowInfo.preDispType		= _windowInfo.dispType;
			_windowInfo.dispType		= _giftDispType;
			//-------------------------
			giftCp.SetToggle( _windowInfo.windowToggle );
			giftCp.SetDispType( type );
			// The old items are cleared and the list for the chosen type is written slot by slot
			// with its price icon: gold by default, yen for coin items.
			giftCp.ClearInfo();
			Sprite sell = null;
			switch ( type ) {
			case CguiCrCpFrmGift.eDispType.gift:
				SetTelopID( Cserver.eTelopDisplayID.charaRoomGift );
				// item of present.
				giftCp.InitSetItemNum( _giftList.Count );
				for( int i = 0; i < _giftList.Count; ++i ) {
					sell = CmainMenu.Instance.GetCmnSmallIcon( CmainMenu.eCmnSmallIcon.gold );
					if ( _giftList[ i ].coin ) {
						sell = CmainMenu.Instance.GetCmnSmallIcon( CmainMenu.eCmnSmallIcon.yen );
					}
					giftCp.SetItemInfo( i, _giftList[ i ].giftMasterID, _giftList[ i ].name, _giftList[ i ].cost, _giftList[ i ].buyCount, _giftList[ i ].effSec, _giftList[ i ].num, false, sell );
				}

				// Clearing the gift bit makes SettingLoadData push sprites for the new items.
				_loadSetFlg &= ~(0x02);	// プレゼント設定をしていない.
				break;
			case CguiCrCpFrmGift.eDispType.special:
				SetTelopID( Cserver.eTelopDisplayID.charaRoomGift );
				// item of present.
				giftCp.InitSetItemNum( _specialList.Count );
				for( int i = 0; i < _specialList.Count; ++i ) {
					sell = CmainMenu.Instance.GetCmnSmallIcon( CmainMenu.eCmnSmallIcon.gold );
					if ( _specialList[ i ].coin ) {
						sell = CmainMenu.Instance.GetCmnSmallIcon( CmainMenu.eCmnSmallIcon.yen );
					}
					giftCp.SetItemInfo( i, _specialList[ i ].giftMasterID, _specialList[ i ].name, _specialList[ i ].cost, _specialList[ i ].buyCount, _specialList[ i ].effSec, _specialList[ i ].num, false, sell );
				}

				_loadSetFlg &= ~(0x02);	// プレゼント設定をしていない.
				break;
			case CguiCrCpFrmGift.eDispType.costume:
				SetTelopID( Cserver.eTelopDisplayID.charaRoomGift );
				// item of costume.
				giftCp.InitSetItemNum( _costumeList.Count );
				for( int i = 0; i < _costumeList.Count; ++i ) {
					sell = CmainMenu.Instance.GetCmnSmallIcon( CmainMenu.eCmnSmallIcon.gold );
					if ( _costumeList[ i ].coin ) {
						sell = CmainMenu.Instance.GetCmnSmallIcon( CmainMenu.eCmnSmallIcon.yen );
					}
					// Costumes have no purchase limit (-1), no effect time and a quantity of 1.
					giftCp.SetItemInfo( i, _costumeList[ i ].costumeMasterID, _costumeList[ i ].name, _costumeList[ i ].cost, -1, 0, 1, false, sell );
				}

				_loadSetFlg &= ~(0x04);	// コスチューム設定をしていない.
				break;
			case CguiCrCpFrmGift.eDispType.closet:
				SetTelopID( Cserver.eTelopDisplayID.charaRoomCloset );
				// item of costume.
				giftCp.InitSetItemNum( _closetList.Count );
				for( int i = 0; i < _closetList.Count; ++i ) {
					// Closet entries show no cost (-1) and no price icon.
					giftCp.SetItemInfo( i, _closetList[ i ].costumeMasterID, _closetList[ i ].name, -1, -1, 0, 1, false, null );
				}

				_loadSetFlg &= ~(0x04);	// コスチューム設定をしていない.
				break;
			}
			// The page is kept only when the same type is shown again, so refreshing after a gift
			// stays on the page the player was on.
			if ( _windowInfo.preDispType == _windowInfo.dispType ) {
				giftCp.SetPage( dispPage );
			}
		}
	}

	// ロードデータのセッティング.
	private void SettingLoadData()
	{
		// Runs after every state step and applies whatever has finished loading for the visible
		// slot; each part is gated on its own resource id or flag, so repeated calls are harmless.
		int                 i;
		//-------------------------
		// 名前情報反映.
		//-------------------------
		if ( _loadChara[ _dispToggle ].res_name != 0 ) {
			CguiCrDspName hudName = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.name ) as CguiCrDspName;
			Sprite nameSpr = CresourceManager.Instance.GetAsset( _loadChara[ _dispToggle ].res_name ) as Sprite;
			hudName.SetCharaName( nameSpr );
		}
		//-------------------------
		// 背景情報反映.
		//-------------------------
		if ( _loadChara[ _dispToggle ].res_bg != 0 && _loadChara[ _dispToggle ].bgAe == null ) {
			// The background is instantiated only once per slot, since bgAe stays non-null until
			// UnloadChara destroys it.
			GameObject bgObj = CresourceManager.Instance.GetAsset( _loadChara[ _dispToggle ].res_bg ) as GameObject;
			if ( bgObj != null ) {
				bgObj = Instantiate<GameObject>( bgObj );
				_loadChara[ _dispToggle ].bgAe = bgObj.GetComponent<CguiAe>();
				_flowMgr.SetBgObject( _loadChara[ _dispToggle ].bgAe );
			}
		}
		//-------------------------
		// プレゼント情報反映.
		//-------------------------
		if ( _loadChara[ _dispToggle ].res_eff != 0 ) {
			CguiCrMnItem item = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.item ) as CguiCrMnItem;
			Sprite effSpr = CresourceManager.Instance.GetAsset( _loadChara[ _dispToggle ].res_eff ) as Sprite;
			item.SetItemSpr( effSpr );
		}
		//-------------------------
		// イベント情報反映.
		//-------------------------
		if ( _loadChara[ _dispToggle ].res_scenario != 0 ) {
			CguiCrMnItem item = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.item ) as CguiCrMnItem;
			item.SetEventIcn( CresourceManager.Instance.GetAsset( _loadChara[ _dispToggle ].res_scenario ) as Sprite );
		}
		//-------------------------
		// リアクションの反映.
		//-------------------------
		if ( _loadChara[ _dispToggle ].presentReactionID != 0 ) {
			// Streaming starts only after the reaction resources have finished loading: 0 calls
			// Download and moves to 1, 1 moves to 2 once the streaming manager is done.
			if ( IsEndReactionLoad( _loadChara[ _dispToggle ].presentReactionID ) ) {

				switch ( _loadChara[ _dispToggle ].streamingState ) {
				case 0:
					CstreamingManager.Instance.Download();
					_loadChara[ _dispToggle ].streamingState = 1;
					break;
				case 1:
					if ( CstreamingManager.Instance.IsEnd() ) {
						_loadChara[ _dispToggle ].streamingState = 2;
					}
					break;
				case 2:
					break;
				}
			}
		}
		else {
			// With no gift reaction there is nothing to stream, so the slot is immediately ready
			// for giftServerWait.
			_loadChara[ _dispToggle ].streamingState = 2;
		}

		//-------------------------
		CguiCrCpDspGift giftCp = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.gift ) as CguiCrCpDspGift;
		//-------------------------
		// ギフト画像の反映.
		//-------------------------
		if ( ( _loadSetFlg & (byte)eLoadSetFlg.gift ) == 0 ) {
			// Gift sprites are applied until every nonzero icon returns an asset; if any is still
			// missing the bit stays clear and the pass is repeated on the next call.
			bool	sellOk;
			sellOk = true;
			Sprite	sell = null;
			Sprite	eff = null;

			// The gift tab fills from _giftList; any other window type fills from _specialList.
			if ( _giftDispType == CguiCrCpFrmGift.eDispType.gift ) {
				for ( i = 0; i < _giftList.Count; ++i ) {
					sell = CresourceManager.Instance.GetAsset( _giftList[ i ].res_giftIcon ) as Sprite;
					eff = CresourceManager.Instance.GetAsset( _giftList[ i ].res_effIcon ) as Sprite;
					giftCp.SetItemSprite( i, sell );
					giftCp.SetEffectSprite( i, eff );
					// Example: an item with res_giftIcon 5 whose asset is not ready yet gives a
					// null sprite, so sellOk becomes false and the pass runs again.
					if( _giftList[ i ].res_giftIcon != 0 && sell == null ){
						sellOk = false;
					}
					if( _giftList[ i ].res_effIcon != 0 && eff == null ){
						sellOk = false;
					}
				}
			}
			else {
				for ( i = 0; i < _specialList.Count; ++i ) {
					sell = CresourceManager.Instance.GetAsset( _specialList[ i ].res_giftIcon ) as Sprite;
					eff = CresourceManager.Instance.GetAsset( _specialList[ i ].res_effIcon ) as Sprite;
					giftCp.SetItemSprite( i, sell );
					giftCp.SetEffectSprite( i, eff );
					// Special items require both the gift and effect sprites to be non-null before
					// the bit is set.
					if( sell == null || eff == null ){
						sellOk = false;
					}
				}
			}
 			if ( sellOk ) {
				_loadSetFlg |= (int)eLoadSetFlg.gift;
			}
		}
		//-------------------------
		// コスチューム画像の反映.
		// ギフト一覧.
		//-------------------------
		if ( ( _loadSetFlg & (int)eLoadSetFlg.costume ) == 0 ) {
			// Costume icons follow the same retry rule: the costume tab reads _costumeList, any
			// other type reads _closetList, and the bit is set only when no sprite is null.
			bool	sellOk;
			sellOk = true;
			Sprite	sell;
			sell = null;

			if ( _giftDispType == CguiCrCpFrmGift.eDispType.costume ) {
				for ( i = 0; i < _costumeList.Count; ++i ) {
					sell = CresourceManager.Instance.GetAsset( _costumeList[ i ].res_costume ) as Sprite;
					giftCp.SetItemSprite( i, sell );
					if ( sell == null ) {
						sellOk = false;
					}
				}
			}
			else {
				for ( i = 0; i < _closetList.Count; ++i ) {
					sell = CresourceManager.Instance.GetAsset( _closetList[ i ].res_costume ) as Sprite;
					giftCp.SetItemSprite( i, sell );
					if ( sell == null ) {
						sellOk = false;
					}
				}
			}
			if ( sellOk ) {
				_loadSetFlg |= (int)eLoadSetFlg.costume;
			}
		}
	}

	//-------------------------------------------------------------------
	// 描画切り替え演出.
	private void DrawChangeFade( bool draw )
	{
		// Shows the black fade, or the curtain in changeCostume when the slot's curtain flag is
		// set; hiding always turns both off.
		if ( draw ) {
			int fadeNo		= (int)eGui.changeFade;
			switch ( _state ) {
			case eState.changeCostume:
				if ( _loadChara[ _dispToggle ].curtain ) {
					fadeNo	= (int)eGui.curtain;
				}
				break;
			default:
				break;
			}
			_stateMgr[ (int)eStateType.main ].SetDraw( fadeNo, draw );
		}
		else {
			_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.changeFade, false );
			_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.curtain, false );
		}

	}

	//-------------------------------------------------------------------
	// フェードアウトが完了しているかのチェック
	private bool IsFadeOut()
	{
		//-------------------------
		bool result = false;
		// Returns true when either the fade control reports fade-out or the curtain GUI is in the
		// open state.
		CfadeCtrl fade = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.changeFade ) as CfadeCtrl;
		if ( fade.IsFadeOut() ) {
			result = true;
		}
		//-------------------------
		CguiAe curtain = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.curtain ) as CguiAe;
		if ( curtain.GetState() == eGuiState.open ) {
			result = true;
		}
		//-------------------------
		return result;
	}

	//-------------------------------------------------------------------
	// フェードインが完了しているかのチェック
	private bool IsFadeIn()
	{
		//-------------------------
		bool result = false;
		// Returns true when either the fade control reports fade-in or the curtain GUI is in the
		// closed state.
		CfadeCtrl fade = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.changeFade ) as CfadeCtrl;
		if ( fade.IsFadeIn() ) {
			result = true;
		}
		//-------------------------
		CguiAe curtain = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.curtain ) as CguiAe;
		if ( curtain.GetState() == eGuiState.close ) {
			result = true;
		}
		//-------------------------
		return result;
	}

	//-------------------------------------------------------------------
	// プレゼント用リアクションの変更.
	//-------------------------------------------------------------------
	private void ChangePresentReaction( int dispToggle, int reactionID )
	{
		// Does nothing when the reaction is unchanged, so repeated drags of the same item do not
		// reload it.
		if ( _loadChara[ dispToggle ].presentReactionID != reactionID ) {
			//-------------------------
			// リアクションの終了.
			UnloadReaction( _loadChara[ dispToggle ].presentReactionID );
			if ( _loadChara[ dispToggle ].reactionRes != null ) {
				for (int i = 0; i < _loadChara[ dispToggle ].reactionRes.Length; ++i ) {
					if ( _loadChara[ dispToggle ].reactionRes[ i ] != null ) {
						_loadChara[ dispToggle ].reactionRes[ i ] = null;
					}
				}
				_loadChara[ dispToggle ].reactionRes = null;
			}

			//-------------------------
			LoadReaction( reactionID );
			_loadChara[ dispToggle ].presentReactionID = reactionID;
			// Reaction 0 means no reaction, so streaming is marked ready; otherwise it restarts at
			// 0 and SettingLoadData drives the download.
			if ( reactionID == 0 ) {
				_loadChara[ dispToggle ].streamingState = 2;
			}
			else {
				_loadChara[ dispToggle ].streamingState = 0;
			}
		}
	}

	// プレゼントを渡したときのモーションを開始する.
	private void PlayPresentMotion()
	{
		// Plays only when a reaction is set and all its resources have finished loading.
		if ( _loadChara[ _dispToggle ].presentReactionID != 0 && IsEndReactionLoad( _loadChara[ _dispToggle ].presentReactionID ) ) {
			GameObject[] reactObjects = GetReactionObj( _loadChara[ _dispToggle ].presentReactionID );
			if ( reactObjects != null ) {
				int		i;
				int		cntNum;
				cntNum = reactObjects.Length;
				// The component array has one entry per loaded object, null where an object has no
				// CmotionRes, and is handed to the motion manager as an interrupt motion.
				_loadChara[ _dispToggle ].reactionRes = new CmotionRes[ cntNum ];
				for ( i = 0; i < cntNum; ++i ) {
					GameObject reactObj = reactObjects[ i ];
					if ( reactObj != null ) {
						_loadChara[ _dispToggle ].reactionRes[ i ] = reactObj.GetComponent<CmotionRes>();
						if ( _loadChara[ _dispToggle ].reactionRes[ i ] == null ) {
							reactObj = null;
						}
					}
				}
				// リアクション開始.
				_motionResMgr.SetInterruptMot( _dispToggle, _loadChara[ _dispToggle ].reactionRes );
			}
		}
	}

	// プレゼント.
	private void LoadReaction( int reactionID )
	{
		// Requests every nonzero resource id of the reaction master; a missing master loads
		// nothing.
		elrinex.entity.ReactionMasterData reactionMaster = Cserver.GetMasterReaction( reactionID );
		int           i;
		if ( reactionMaster != null && reactionMaster.resourceId != null ) {
			for ( i = 0; i < reactionMaster.resourceId.Length; ++i ) {
				if ( reactionMaster.resourceId[ i ] != 0 ){
					CresourceManager.Instance.Load( (int)reactionMaster.resourceId[ i ], true, true );
				}
			}
		}
	}
	//---------------------------------------------------------------
	private bool IsEndReactionLoad( int reactionID )
	{
		// Returns true unless some nonzero resource is still loading; a missing master or an empty
		// list also counts as loaded.
		elrinex.entity.ReactionMasterData reactionMaster = Cserver.GetMasterReaction( reactionID );
		int           i;
		//-------------------------
		bool          loadOK = true;
		if ( reactionMaster != null && reactionMaster.resourceId != null ) {
			for ( i = 0; i < reactionMaster.resourceId.Length; ++i ) {
				if ( reactionMaster.resourceId[ i ] != 0 && !CresourceManager.Instance.IsEnd( (int)reactionMaster.resourceId[ i ] ) ) {
					loadOK = false; break;
				}
			}
		}
		return loadOK;
	}
	private GameObject[]	GetReactionObj( int reactionID )
	{
		// Collects assets only for nonzero ids that have finished loading, so the array can be
		// shorter than the resource id list.
		elrinex.entity.ReactionMasterData reactionMaster = Cserver.GetMasterReaction( reactionID );
		int           i;
		List <GameObject>	reactionObjs;
		reactionObjs		= new List<GameObject>();
		if ( reactionMaster != null && reactionMaster.resourceId != null ) {
			for ( i = 0; i < reactionMaster.resourceId.Length; ++i ) {
				if ( reactionMaster.resourceId[ i ] != 0 && CresourceManager.Instance.IsEnd( (int)reactionMaster.resourceId[ i ] ) ) {
					reactionObjs.Add( CresourceManager.Instance.GetAsset( (int)reactionMaster.resourceId[ i ] ) as GameObject );
				}
			}
		}
		return reactionObjs.ToArray();
	}
	//---------------------------------------------------------------
	private void UnloadReaction( int reactionID )
	{
		// Finished resources are unloaded and unfinished ones are cancelled.
		elrinex.entity.ReactionMasterData reactionMaster = Cserver.GetMasterReaction( reactionID );
		int           i;
		//-------------------------
		if ( reactionMaster != null && reactionMaster.resourceId != null ) {
			for ( i = 0; i < reactionMaster.resourceId.Length; ++i ) {
				if ( reactionMaster.resourceId[ i ] != 0 ) {
					if ( CresourceManager.Instance.IsEnd( (int)reactionMaster.resourceId[ i ] ) ) {
						CresourceManager.Instance.Unload( (int)reactionMaster.resourceId[ i ], true );
					}
					else {
						CresourceManager.Instance.Cancel( (int)reactionMaster.resourceId[ i ] );
					}
				}
			}
		}
	}

	//===================================================================
	// override.
	//===================================================================
	//-------------------------------------------------------------------
	// 初期化処理.
	protected override void Init()
	{
		//-------------------------
		_flowMgr.AttachFlow( eFlowList.chara_room, this );

		//-------------------------
		_nextFlow		        = eFlowList.non;
		// Starting at non keeps Run idle until Begin calls Setting.
		_state			        = eState.non;
		_time			        = 0;
		_wait			        = 0;
		_pause			        = false;
		//-------------------------
		_loadChara              = new sLoadChara[ 2 ];
		// Both slots start empty with their own reaction info, since LoadChara writes into
		// reactionInfo by reference.
		for ( int i = 0; i < _loadChara.Length; ++i ) {
			_loadChara[ i ]				            = new sLoadChara();
			_loadChara[ i ].reactionInfo			= new CreactionInfo();
			_loadChara[ i ].res_name                = 0;
			_loadChara[ i ].res_bg                  = 0;
			_loadChara[ i ].res_eff                 = 0;
			_loadChara[ i ].res_scenario			= 0;
			_loadChara[ i ].giftID                  = 0;
			_loadChara[ i ].presentReactionID       = 0;
			_loadChara[ i ].charaID                 = 0;
			_loadChara[ i ].charaUniqID             = 0;
			_loadChara[ i ].costumeID               = 0;
		}

		//-------------------------
		_giftList		        = new List<sGiftInfo>();
		// Lists are created here and only cleared later, so the list builders and unloaders never
		// see null lists.
		_specialList		    = new List<sGiftInfo>();
		_costumeList	        = new List<sCostumeInfo>();
		_closetList				= new List<sCostumeInfo>();
		//-------------------------
		_charaFavorite			= false;
		_dispToggle				= 0;
		//-------------------------
		_windowInfo				= new sWindowInfo();
		// Both window types start at non, so the first GiftSetting is treated as a change from
		// non.
		_windowInfo.state		= eWindowState.non;
		_windowInfo.preDispType	= CguiCrCpFrmGift.eDispType.non;
		_windowInfo.dispType	= CguiCrCpFrmGift.eDispType.non;
	}

	//-------------------------------------------------------------------
	// 解放処理.
	protected override void Term()
	{
		// 部屋へ戻るときは、使いまわす.
		if( NextFlowNo != eFlowList.home && CmenuStatus.model != null ) {
			// The model is kept when returning home, where it is reused; otherwise it is destroyed
			// and the reference cleared.
			Destroy( CmenuStatus.model.gameObject );
			CmenuStatus.model = null;
		}
		//-------------------------
		_flowMgr.DetachFlow( eFlowList.chara_room );
	}

	//-------------------------------------------------------------------
	// ファイルのロードを行う.
	protected override void LoadFile()
	{
		//-------------------------
		if ( _motionResMgr != null ) {
			// Prepares the motion manager for two character slots, matching the two entries in
			// _loadChara.
			_motionResMgr.InitSetCharaNum( 2 );
			_motionResMgr.InitSetInfo(
				_input[ 0 ],
				CmainMenu.Instance.transform,
				_live2DDir );
		}

		//-------------------------
		// ロードしてから色々するとバグるみたいだ(・ω・`)
		long         charaID    = CcharaBox.Instance.CheckChara( CmenuStatus.dispHomeCharaId );
		// CheckChara returns 0 when the home character is not in the box; then nothing is loaded
		// and _loadModel stays false.
		if ( charaID != 0 ) {
			_loadModel = true;
			LoadChara( _dispToggle, CcharaBox.Instance.GetParam( charaID ), true, CmenuStatus.model, true );
		}
	}

	//-------------------------------------------------------------------
	// ファイルのアンロードを行う.
	protected override void UnloadFile()
	{
		//-------------------------
		if ( _motionResMgr != null ) {
			// The motion manager's Term runs first, and UnloadChara is then called with unloadFile
			// true so that manager is not asked to unload the slot again.
			_motionResMgr.Term();
		}
		//-------------------------
		UnloadChara( _dispToggle, true );
		//-------------------------
		UnloadGift();
		//-------------------------
		UnloadCostume();
	}

	//-------------------------------------------------------------------
	// 開始処理を行う.
	//-------------------------------------------------------------------
	protected override void Begin()
	{
		Setting();
	}

	//-------------------------------------------------------------------
	// 処理中処理を行う.
	protected override void Run()
	{
		// Pausing zeroes the update time passed to effects and added to _time, but the state
		// switch still runs.
		float	update;
		//-------------------------
		update = Ctime.GetUpdate();
		if( _pause ) {
			update = 0;
		}

		//-------------------------
		CguiCrMnHeart		hudHeart;
		CguiCrMnCharaBtn	btnCp;
		CguiCrMnItem		item;
		CcrCharaSelect		selectCp;
		CguiCrCpDspGift		giftCp;

		hudHeart	= _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.heart ) as CguiCrMnHeart;
		btnCp		= _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.charaBtn ) as CguiCrMnCharaBtn;
		item		= _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.item ) as CguiCrMnItem;
		selectCp	= null;
		giftCp		= _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.gift ) as CguiCrCpDspGift;

		CcharaParam     changeCp        = null;
		int				pushBtn			= -1;

		//-------------------------
		// イベントボタン表示.
		if ( IsEndServer() && ( _loadSetFlg & (byte)eLoadSetFlg.scenario ) == 0 ) {
			// Event icons are refreshed once per successful scenario list; the scenario bit blocks
			// repeats until scenarioListWait clears it.
			if( Cserver.IsReqSuccess( Cserver.eRequestType.scenarioList ) ){
				UpdateEventUpdIcn();
				_loadSetFlg |= (byte)eLoadSetFlg.scenario;
			}
		}
		// In start, the input groups below are read in order and each one only when pushBtn is
		// still -1, so at most one action is taken per call.
		switch ( _state ) {
		// スタート.
		// ---------------------------------------------
		// 待機.
		// ---------------------------------------------
		case eState.start:
			//-------------------------
			// パッド動きまわる.
			if( _charaDirPad != null ) {
				// The direction pad works only on layer 0; while held, the touch is scaled and
				// sent to the model. Example: touch x 160 gives 160 / 320 * 0.95 = 0.475.
				_charaDirPad.SetBtnEnable( GetCurrentMasterLayer() == 0 );
				if (_charaDirPad.GetButtonState() == eButtonState.select) {
					bool longPress = false;
					if ( _charaDirPad.ChangeButtonState( eButtonState.select ) ) {
						longPress = true;
					}
					UnityEngine.Vector2 touchPos;
					touchPos = new UnityEngine.Vector2();
					touchPos.x = _charaDirPad.GetTouchPosition().x;
					touchPos.y = _charaDirPad.GetTouchPosition().y;
					touchPos.x = touchPos.x / 320 * 0.95f;
					touchPos.y = touchPos.y / 568 * 0.95f;
					_motionResMgr.SetCharaDir( _dispToggle, touchPos, true, true, longPress );
				}
			}
			//-------------------------
			// ギフトボタン.
			if ( pushBtn == -1 ) {
				// A pressed item in the gift window begins or continues a drag; when no item is
				// held and a drag copy exists, the release code below runs.
				pushBtn = giftCp.GetSelectBtnIdx();
				if ( pushBtn != -1 ) {
					//-------------------------
					// ドラッグ中では、ギフトではない.
					CguiCrCpDspContain	contain;
					contain		= _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.contain ) as CguiCrCpDspContain;
					// Drag setup runs only on the first call of a drag, when no copy exists yet.
					if ( _dragInfo.obj == null ) {
						//-------------------------
						_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.contain, true );
						_dragInfo.listNo		= giftCp.GetSelectInfoNo();
						_dragInfo.initIconPos	= giftCp.GetDragObj( pushBtn ).transform.position;
						_dragInfo.initTouchPos	= CmainMenu.Instance.GetTouchPos();
						_dragInfo.selectNum		= giftCp.GetSelectNum( _dragInfo.listNo );
						//-------------------------
						string		restStr		= giftCp.GetRestStr( pushBtn );
						Vector3		itemScale	= giftCp.GetItemScale( pushBtn );
						if ( ( _giftDispType == CguiCrCpFrmGift.eDispType.gift ) || ( _giftDispType == CguiCrCpFrmGift.eDispType.special ) ) {
							CguiCoItemSet	srcGiftBtn;
							srcGiftBtn	= giftCp.GetDragObj( pushBtn ).GetComponent<CguiCoItemSet>();
							if ( srcGiftBtn != null ) {
								// The source item's text is cleared before it is cloned so the
								// copy starts without it; the copy then shows the selected
								// quantity and the source gets the remaining count.
								srcGiftBtn.SetText( String.Empty );
							}
						}
						//-------------------------
						// reference sprite.
						_dragInfo.obj = Instantiate<GameObject>( giftCp.GetDragObj( pushBtn ) );
						if ( ( _giftDispType == CguiCrCpFrmGift.eDispType.gift ) || ( _giftDispType == CguiCrCpFrmGift.eDispType.special ) ) {
							CguiCoItemSet	temp;
							temp	= _dragInfo.obj.GetComponent<CguiCoItemSet>();
							if ( temp != null ) {
								temp.Open();
								temp.SetValue( _dragInfo.selectNum, false );
								temp.SetText( null );
								temp.SetItemScale( itemScale );
							}
							temp	= giftCp.GetDragObj( pushBtn ).GetComponent<CguiCoItemSet>();
							if ( temp != null ) {
								temp.SetText( restStr );
							}
						}
						else {
							CguiChangeSprite	temp;
							temp	= _dragInfo.obj.GetComponent<CguiChangeSprite>();
							if ( temp != null ) {
								temp.Open();
								prironor.ae.CmtAELayer tempLayer = temp.GetLayer( 0 );
								tempLayer.SetScale( itemScale );
							}
						}
						//-------------------------
						// trust up setting.
						_loadChara[ _dispToggle ].trustUpVal		= 0;
						// Trust gain and reaction type are read per character: indexNo selects
						// from the gift master's arrays only when it is within their length,
						// otherwise they stay 0.
						int				reactionType	= 0;
						elrinex.entity.StudentMasterData	studentMaster	= Cserver.GetMasterChara( _loadChara[ _dispToggle ].charaID );

						// Closet items keep reaction type 0; after this switch the reaction is
						// loaded in advance through ChangePresentReaction and a placeholder is
						// shown at the dragged list position.
						switch ( _giftDispType ) {
						case CguiCrCpFrmGift.eDispType.gift:
							elrinex.entity.GiftMasterData giftMaster	= Cserver.GetMasterGift( _giftList[ _dragInfo.listNo ].giftMasterID );
							if ( giftMaster != null && studentMaster != null ) {
								if ( studentMaster.indexNo < giftMaster.reactionType.Length ) {
									reactionType			= giftMaster.reactionType[ studentMaster.indexNo ];
								}
								if ( studentMaster.indexNo < giftMaster.trustUp.Length ) {
									_loadChara[ _dispToggle ].trustUpVal	= giftMaster.trustUp[ studentMaster.indexNo ];
								}
								contain.SetItemName( giftMaster.name );
								contain.SetItemContain( giftMaster.description );
							}
							break;
						case CguiCrCpFrmGift.eDispType.special:
							elrinex.entity.GiftMasterData spMaster	= Cserver.GetMasterGift( _specialList[ _dragInfo.listNo ].giftMasterID );
							if ( spMaster != null && studentMaster != null ) {
								if ( studentMaster.indexNo < spMaster.reactionType.Length ) {
									reactionType			= spMaster.reactionType[ studentMaster.indexNo ];
								}
								if ( studentMaster.indexNo < spMaster.trustUp.Length ) {
									_loadChara[ _dispToggle ].trustUpVal	= spMaster.trustUp[ studentMaster.indexNo ];
								}
								contain.SetItemName( spMaster.name );
								contain.SetItemContain( spMaster.description );
							}
							break;
						case CguiCrCpFrmGift.eDispType.costume:
							elrinex.entity.CostumeMasterData			costumeMaster	= Cserver.GetMasterCostume( _costumeList[ _dragInfo.listNo ].costumeMasterID );
							if ( costumeMaster != null ) {
								reactionType	= costumeMaster.reactionType;
								contain.SetItemName( costumeMaster.name );
								contain.SetItemContain( costumeMaster.description );
							}
							break;
						case CguiCrCpFrmGift.eDispType.closet:
							//-------------------------
							elrinex.entity.CostumeMasterData			masterClosetInfo	= Cserver.GetMasterCostume( _closetList[ _dragInfo.listNo ].costumeMasterID );
							if ( masterClosetInfo != null ) {
								contain.SetItemName( masterClosetInfo.name );
								contain.SetItemContain( masterClosetInfo.description );
							}
							break;
						}

						//-------------------------
						// パンッみたいな.
						ChangePresentReaction( _dispToggle, reactionType );

						//-------------------------
						// ダミー表示.
						giftCp.SetTempMinNo( _dragInfo.listNo );
					}
					//-------------------------
					Vector3		dragAmount	= CmainMenu.Instance.GetTouchPos() - _dragInfo.initTouchPos;
					// The copy follows the finger from its starting icon position. Example: icon
					// at (10, 20), touch moved by (5, -3), gives (15, 17) with z lowered by 250.
					Vector3		dragPos		= _dragInfo.initIconPos + dragAmount;
					dragPos.z	-= 250;
					_dragInfo.obj.transform.position	= dragPos;
					//-------------------------
					// 選択ボタンインデックスを保持する.
					contain.SetSelectBtnIdx( pushBtn );
					//-------------------------
					if ( CmainMenu.Instance.GetTouchPos().y > -170 ) {
						// The description panel is shown only while the touch stays at or below y
						// -170.
						_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.contain, false );
					}
				}
				else if ( _dragInfo.obj != null ) {
					// On release the copy is destroyed and the release position kept as the
					// starting point of the trust effect.
					_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.contain, false );
					Destroy( _dragInfo.obj );
					_dragInfo.obj		= null;
					_dragInfo.endTouchPos	= CmainMenu.Instance.GetTouchPos();
					//-------------------------
					if ( CmainMenu.Instance.GetTouchPos().y > -170 ) {
						// A drop above y -170 acts on the item: shop entries go to buyDialog and
						// owned ones to giftServerSend; a closet item is sent only when it differs
						// from the worn costume.
						switch ( _giftDispType ) {
						case CguiCrCpFrmGift.eDispType.gift:
							if( _giftList[ _dragInfo.listNo ].shopMasterID != 0 ) {
								SetState( eState.buyDialog );
							}else{
								SetState( eState.giftServerSend );
							}
							break;
						case CguiCrCpFrmGift.eDispType.special:
							if( _specialList[ _dragInfo.listNo ].shopMasterID != 0 ) {
								SetState( eState.buyDialog );
							}else{
								SetState( eState.giftServerSend );
							}
							break;
						case CguiCrCpFrmGift.eDispType.costume:
							if( _costumeList[ _dragInfo.listNo ].shopMasterID != 0 ) {
								SetState( eState.buyDialog );
							}else{
								SetState( eState.giftServerSend );
							}
							break;
						case CguiCrCpFrmGift.eDispType.closet:
							//-------------------------
							// 今現在着ていない服の場合.
							if ( _loadChara[ _dispToggle ].costumeID != _closetList[ _dragInfo.listNo ].costumeMasterID ) {
								Cserver.RequestSetCostume( _loadChara[ _dispToggle ].charaUniqID, _closetList[ _dragInfo.listNo ].uniqeID );
								SetState( eState.giftServerWait );
							}
							break;
						default:
							break;
						}
					}
					else {
						giftCp.SetTempMinNo( -1 );
					}
				}
			}
			//-------------------------
			// キャラ変更ボタン.
			if ( pushBtn == -1 ) {
				// Button 0 opens character select, 1 opens the closet, 2 opens gifts and 3 opens
				// the status cover for the visible character.
				pushBtn = btnCp.GetPushBtn();
				switch ( pushBtn ) {
				case 0:		// キャラ選択.
					_coverBase[ (int)eCover.charaSelect ].Open();
					SetState( eState.charaSelect );
					break;
				case 1:		// ロッカー.
					GiftSetting( CguiCrCpFrmGift.eDispType.closet );
					SetBoxPadEnable( true );
					break;
				case 2:		// ギフト.
					GiftSetting( CguiCrCpFrmGift.eDispType.gift );
					SetBoxPadEnable( true );
					break;
				case 3:		// ステータス.
					CcharaStatus	statusCover;
					statusCover		= _coverBase[ (int)eCover.charaStatus ] as CcharaStatus;
					CcharaParam		statusCp;
					statusCp		= CcharaBox.Instance.GetParam( _loadChara[ _dispToggle ].charaUniqID );
					statusCover.SetCharaUniqueId( statusCp.uniqueID );
					statusCover.Open();
					SetState( eState.charaStatus );
					break;
				default:
					// Nothing is done.
					break;
				}
			}
			//-------------------------
			// デートボタン.
			if ( pushBtn == -1 ) {
				// Tab buttons switch window type; button 2 stays on the closet when the closet is
				// shown, and a switch to the current type does nothing.
				pushBtn = giftCp.GetMenuCtrl().GetPushBtn();
				CguiCrCpFrmGift.eDispType toType;
				toType = CguiCrCpFrmGift.eDispType.non;
				switch ( pushBtn ) {
				case 2:
					if( _giftDispType == CguiCrCpFrmGift.eDispType.closet ){
						toType = CguiCrCpFrmGift.eDispType.closet;
					}else{
						toType = CguiCrCpFrmGift.eDispType.gift;
					}
					break;
				case 3:
					toType = CguiCrCpFrmGift.eDispType.special;
					break;
				case 4:
					toType = CguiCrCpFrmGift.eDispType.costume;
					break;
				default:
					// Nothing is done.
					break;
				}
				if ( toType != CguiCrCpFrmGift.eDispType.non &&
					 toType != _giftDispType )
				{
					GiftSetting( toType );
				}
			}
			//-------------------------
			// アイテムエフェクト.
			if ( pushBtn == -1 ) {
				// Button 2 toggles favourite only when IsEndServer returns true, button 1 starts
				// the scenario search and button 0 hides the GUI so the character can be touched.
				pushBtn = item.GetPushBtn();
				switch ( pushBtn ) {
				case 2:
					if ( IsEndServer() ) {
						Cserver.RequestSetCharaFavorite( _loadChara[ _dispToggle ].charaUniqID, !_charaFavorite );
						SetState( eState.favoServerWait );
					}
					break;
				case 1:
					SetState( eState.scenarioWait );
					break;
				case 0:
					SetState( eState.hideAll );
					_boxPad[ (int)eButtonPad.pad1 ].SetBtnEnable( true );
					DrawHideAllGui( false );
					break;
				default:
					// Nothing is done.
					break;
				}
			}
			//-------------------------
			// ボックスパッド.
			if ( pushBtn == -1 ) {
				// A fix on the direction pad closes the gift window, restores the room telop and
				// disables the box pads.
				pushBtn = GetPushBoxPad();
				if ( pushBtn != -1 ) {
					_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.gift, false );
					SetTelopID( Cserver.eTelopDisplayID.charaRoom );
					SetBoxPadEnable( false );
				}
			}
			//-------------------------
			if ( _nextFlow != eFlowList.non ) {
				// Leaving the screen disables all inputs so no further touches are handled during
				// the exit.
				EndProc( _nextFlow, 0.30f, 0.25f );
				for ( int i = 0; i < _input.Length; ++i ) {
					_input[ i ].Enabled = false;
				}
				SetState( eState.end );
			}
			break;
		// ---------------------------------------------
		// 暗転.
		case eState.hideAll:
			// While hidden, pad1 turns the model like the direction pad; a plain tap that does not
			// hit the character restores the GUI.
			if ( _wait == 0 ) {
				bool revert = false;
				if( _boxPad[ (int)eButtonPad.pad1 ] != null ) {
					_boxPad[ (int)eButtonPad.pad1 ].SetBtnEnable( GetCurrentMasterLayer() == 0 );
					if( _boxPad[ (int)eButtonPad.pad1 ].GetButtonState() == eButtonState.select ) {
						_hideLongPress = _boxPad[ (int)eButtonPad.pad1 ].IsLongPress();
						bool longPress = false;
						if ( _boxPad[ (int)eButtonPad.pad1 ].ChangeButtonState( eButtonState.select ) ) {
							longPress = true;
						}
						UnityEngine.Vector2 touchPos;
						touchPos = new UnityEngine.Vector2();
						touchPos.x = _boxPad[ (int)eButtonPad.pad1 ].GetTouchPosition().x;
						touchPos.y = _boxPad[ (int)eButtonPad.pad1 ].GetTouchPosition().y;
						touchPos.x = touchPos.x / 320 * 0.95f;
						touchPos.y = touchPos.y / 568 * 0.95f;
						_motionResMgr.SetCharaDir( _dispToggle, touchPos, true, true, longPress );
					}
					else if ( !_hideLongPress && _boxPad[ (int)eButtonPad.pad1 ].ChangeButtonState( eButtonState.fix ) ) {
						// A tap after a long press is ignored, and a tap on the character keeps
						// the GUI hidden.
						if ( !_motionResMgr.IsPushChara( _dispToggle ) ){
							revert = true;
						}
					}
				}

				if ( revert ) {
					_boxPad[ (int)eButtonPad.pad1 ].SetBtnEnable( false );
					DrawHideAllGui( true );
					_wait = 1;
				}
			}
			else {
				//-------------------------
				btnCp.Skip();
				// The call after the GUI is restored skips the button and item animations before
				// returning to start.
				item.Skip();
				SetState( eState.start );
			}
			break;
		// ---------------------------------------------
		// キャラ情報.
		case eState.charaStatus:
		case eState.charaSelectStatus:
			// When the status cover finishes, the state decides whether to return to start or
			// reopen character select.
			if( _coverBase[ (int)eCover.charaStatus ].IsEnd() ) {
				if ( _state == eState.charaStatus ) {
					SetState( eState.start );
				}
				else {
					_coverBase[ (int)eCover.charaSelect ].Open();
					SetState( eState.charaSelect );
				}
			}
			break;
		// ---------------------------------------------
		// キャラ選択画面(開く).
		case eState.charaSelect:
			// A picked character is loaded inactive into the hidden slot and changeChara performs
			// the swap.
			selectCp		= _coverBase[ (int)eCover.charaSelect ] as CcrCharaSelect;
			changeCp		= selectCp.GetPushCharaCp();

			if ( _coverBase[ (int)eCover.charaSelect ].IsEnd() ) {
				SetState( eState.start );
			}
			else if ( changeCp != null ) {
				LoadChara( 1 - _dispToggle, changeCp, false );
				SetState( eState.changeChara );
			}
			else {
				// The status request from the select list closes the select cover and opens the
				// status cover, returning to select afterwards.
				changeCp	    = selectCp.GetPushCharaStatusCp();
				if( changeCp != null ) {
					_coverBase[ (int)eCover.charaSelect ].Close();
					CcharaStatus	statusCover;
					statusCover		= _coverBase[ (int)eCover.charaStatus ] as CcharaStatus;
					statusCover.SetCharaUniqueId( changeCp.uniqueID );
					statusCover.Open();
					SetState( eState.charaSelectStatus );
				}
			}
			break;
		// ---------------------------------------------
		// キャラ変更.
		case eState.changeChara:
		case eState.changeCostume:
			//-------------------------
			selectCp		= _coverBase[ (int)eCover.charaSelect ] as CcrCharaSelect;
			//-------------------------
			if ( _wait == 0 ) {
				// Step 0 draws the fade or curtain and moves directly to step 2.
				DrawChangeFade( true );
				_wait = 2;
			}
			else if ( _wait == 1 ) {
				_wait = 2;
			}
			// フェードアウト監視.
			else if ( _wait == 2 ) {
				if ( !IsFadeOut() && CstreamingManager.Instance.IsEnd() ) {
					// The swap waits until IsFadeOut returns false and streaming has finished;
					// then the gift window is closed and the visible slot unloaded before
					// _dispToggle flips, since both slots can refer to the same resources.
					_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.gift, false );
					SetBoxPadEnable( false );
					//-------------------------
					_coverBase[ (int)eCover.charaSelect ].Close();
					// イベントで被っている可能性があるので先にアンロード.
					UnloadChara( _dispToggle );
					_dispToggle = 1 - _dispToggle;
					//-------------------------
					if ( ( _requestFlg & (byte)eReqFlg.costume ) != 0 ) {
						// エラー対応.
						List <sCostumeInfo>	oldCostume;		// 旧ギフト.
						List <sCostumeInfo>	oldCloset;		// 旧ギフト.
						// Once costume data was fetched, costume lists are rebuilt for the new
						// character; new icons are requested before the copies of the old lists
						// are unloaded.
						oldCostume		= new List<sCostumeInfo>( _costumeList );
						oldCloset		= new List<sCostumeInfo>( _closetList );

						UpdateCostumeList();
						LoadCostume();

						UnloadCostumeAtList( oldCostume );
						UnloadCostumeAtList( oldCloset );
					}
					// The HUD is refilled for the newly visible slot before waiting for its model.
					CharaGuiSetting();
					_wait = 3;
				}
			}
			// ロード完了監視.
			else if ( _wait == 3 ) {
				// When the motion load finishes, the covers and gift window are skipped to their
				// end, the model is activated and the fade removed.
				if ( _motionResMgr.IsLoadEnd( _dispToggle, _flowMgr.GetFlow() ) ) {
					selectCp.Skip();
					giftCp.Skip();
					_motionResMgr.SetModelActive( _dispToggle, true );
					DrawChangeFade( false );
					_wait = 5;
				}
			}
			// どちらかが有効でいないとだめw.
			else if ( _wait == 4 ) {
				_wait = 5;
			}
			else if ( !IsFadeIn() ) {
				// Step 5 returns to start once IsFadeIn returns false.
				SetState( eState.start );
			}
			break;
		//-------------------------
		case eState.favoServerWait:
			// The favourite state is reread from the character box rather than toggled locally, so
			// the HUD matches the server result.
			if ( IsEndServer() ) {
				_charaFavorite = CcharaBox.Instance.GetParam( _loadChara[ _dispToggle ].charaUniqID ).favorite;
				item.SetFavorite( _charaFavorite );
				SetState( eState.start );
			}
			break;
		case eState.buyDialog:	// デート購入.
			// The dialog text is built once on entry from the dragged entry's name and cost;
			// closet entries never reach this state.
			if ( _wait == 0 ) {
				string			itemName;
				int				price;
				bool			coin;
				int				num;
				itemName		= String.Empty;
				price			= 0;
				coin			= false;
				num				= _dragInfo.selectNum;
				//-------------------------
				switch ( _giftDispType ) {
				case CguiCrCpFrmGift.eDispType.gift:
					itemName	= _giftList[ _dragInfo.listNo ].name;
					price		= _giftList[ _dragInfo.listNo ].cost;
					coin		= _giftList[ _dragInfo.listNo ].coin;
					break;
				case CguiCrCpFrmGift.eDispType.special:
					itemName	= _specialList[ _dragInfo.listNo ].name;
					price		= _specialList[ _dragInfo.listNo ].cost;
					coin		= _specialList[ _dragInfo.listNo ].coin;
					break;
				case CguiCrCpFrmGift.eDispType.costume:
					itemName	= _costumeList[ _dragInfo.listNo ].name;
					price		= _costumeList[ _dragInfo.listNo ].cost;
					coin		= _costumeList[ _dragInfo.listNo ].coin;
					break;
				}
				// Example: cost 300 with a selected quantity of 2 shows 600.
				price	*= num;
				//-------------------------
				ClearDialogInfo();
				string			text;
				// Different master texts are used for yen and for in-game currency purchases; both
				// are formatted with name and total price.
				if( coin ) {
					text		= Cserver.GetMasterTextText( 408 );
				}else{
					text		= Cserver.GetMasterTextText( 407 );
				}
				text			= String.Format( text, itemName, price );
				RequestDialog( CguiCoDlgConv.eTitle.confirm, text, new sDlgConvBtnInfo[]{
					new sDlgConvBtnInfo( (int)eDlgBtnIdx.yes, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue ),
					new sDlgConvBtnInfo( (int)eDlgBtnIdx.no, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink )
				} );
				StartDialog();
				_wait = 1;
			}
			else if ( IsEndDialog() ) {
				// Yes continues to the purchase; anything else returns to start without buying.
				if ( GetDlgPushBtn(0) == (int)eDlgBtnIdx.yes ) {
					SetState( eState.shopRequest );
				}
				else {
					SetState( eState.start );
				}
			}
			break;
		case eState.shopRequest:	// デートリクエスト.
			// Sends a purchase of one unit of the dragged shop entry.
			switch ( _giftDispType ) {
			case CguiCrCpFrmGift.eDispType.gift:
				Cserver.RequestShopBuy( _giftList[ _dragInfo.listNo ].shopMasterID, 1 );
				break;
			case CguiCrCpFrmGift.eDispType.special:
				Cserver.RequestShopBuy( _specialList[ _dragInfo.listNo ].shopMasterID, 1 );
				break;
			case CguiCrCpFrmGift.eDispType.costume:
				Cserver.RequestShopBuy( _costumeList[ _dragInfo.listNo ].shopMasterID, 1 );
				break;
			}
			SetState( eState.shopServerWait );
			break;
		case eState.shopServerWait:	// デートの応答がきました.
			if ( IsEndServer() ) {
				// A not-enough error or a failed request returns to start; success stores the new
				// shop data and continues to give the item.
				if ( IsNotEnoughError() || !Cserver.IsSuccess ) {
					SetState( eState.start );
				}
				else {
					_shopDataList	= Cserver.shopResponse.shopData;
					SetState( eState.giftServerSend );
				}
			}
			break;
		case eState.giftServerSend:	// ギフトリクエスト.
			int					cntNum;
			long                listID  = 0;
			//-------------------------
			switch ( _giftDispType ) {
			case CguiCrCpFrmGift.eDispType.gift:
				// A just-bought shop item has uniqeID 0, so the owned id is looked up as the first
				// box entry with the same master id after sorting.
				listID				    = _giftList[ _dragInfo.listNo ].uniqeID;
				if ( listID == 0 ) {
					CgiftBox.Instance.Sort( 0, eSortOrder.ascending );
					cntNum          = CgiftBox.Instance.GetParamCount();
					for ( int i = 0; i < cntNum; ++i ) {
						CgiftParam param	= CgiftBox.Instance.GetParam( i );
						if ( param.giftID == _giftList[ _dragInfo.listNo ].giftMasterID ) {
							listID		= param.uniqueID;
							break;
						}
					}
				}
				// The request is sent only when an owned id was found; the state moves to
				// giftServerWait either way.
				if ( listID != 0 ) {
					Cserver.RequestGiftCostume( _loadChara[ _dispToggle ].charaUniqID, 0, listID, 1 );
				}
				break;
			case CguiCrCpFrmGift.eDispType.special:
				listID				    = _specialList[ _dragInfo.listNo ].uniqeID;
				if ( listID == 0 ) {
					CgiftBox.Instance.Sort( 0, eSortOrder.ascending );
					cntNum          = CgiftBox.Instance.GetParamCount();
					for ( int i = 0; i < cntNum; ++i ) {
						CgiftParam param	= CgiftBox.Instance.GetParam( i );
						if ( param.giftID == _specialList[ _dragInfo.listNo ].giftMasterID ) {
							listID		= param.uniqueID;
							break;
						}
					}
				}
				if ( listID != 0 ) {
					Cserver.RequestGiftCostume( _loadChara[ _dispToggle ].charaUniqID, 0, listID, 1 );
				}
				break;
			case CguiCrCpFrmGift.eDispType.costume:
				listID				    = _costumeList[ _dragInfo.listNo ].uniqeID;
				if ( listID == 0 ) {
					CcostumeBox.Instance.Sort( 0, eSortOrder.ascending );
					cntNum          = CcostumeBox.Instance.GetParamCount();
					for ( int i = 0; i < cntNum; ++i ) {
						CcostumeParam param	= CcostumeBox.Instance.GetParam( i );
						if ( param.costumeID == _costumeList[ _dragInfo.listNo ].costumeMasterID ) {
							listID		= param.uniqueID;
							break;
						}
					}
				}
				if ( listID != 0 ) {
					// Costumes are sent in the costume argument with 0 for the gift argument, the
					// reverse of gifts.
					Cserver.RequestGiftCostume( _loadChara[ _dispToggle ].charaUniqID, listID, 0, 1 );
				}
				break;
			}
			SetState( eState.giftServerWait );
			break;
		case eState.giftServerWait:	// サーバー待ち.
			// Waits for both the server reply and the reaction streaming to be ready.
			if ( IsEndServer() && _loadChara[ _dispToggle ].streamingState == 2 ) {
				if ( Cserver.IsSuccess ) {
					// On success the trust effect flies from the drop point to the heart and
					// RunEffect starts its sequence.
					CtrustEffManager.Instance.Create( _dragInfo.endTouchPos, hudHeart.GetHeartPos(), _loadChara[ _dispToggle ].trustUpVal );
					SetEffectState( eEffState.born );
					//-------------------------
					// リアクション.
					PlayPresentMotion();
					//-------------------------
					// ダミーを非表示に.
					giftCp.SetTempMinNo( -1 );
					//-------------------------
					// 贈呈品変更チェック.
					CcharaParam	chara	= CcharaBox.Instance.GetParam( _loadChara[ _dispToggle ].charaUniqID );
					// If the server changed the equipped gift, the old effect icon is released and
					// the new one requested; SettingLoadData shows it later.
					if ( chara != null && _loadChara[ _dispToggle ].giftID != chara.giftID ) {
						//-------------------------
						elrinex.entity.GiftMasterData	giftInfo	= null;
						elrinex.entity.GiftEffectMasterData	effInfo	= null;
						if ( _loadChara[ _dispToggle ].res_eff != 0 ) {
							CresourceManager.Instance.Unload( _loadChara[ _dispToggle ].res_eff, true );
							_loadChara[ _dispToggle ].res_eff = 0;
							item.SetItemSpr( null );
						}
						_loadChara[ _dispToggle ].giftID	= chara.giftID;
						giftInfo		= Cserver.GetMasterGift( chara.giftID );
						if ( giftInfo != null && giftInfo.giftEffectId != 0 ) {
							effInfo			= Cserver.GetMasterGiftEffect( giftInfo.giftEffectId );
							if ( effInfo != null ) {
								_loadChara[ _dispToggle ].res_eff	= (int)effInfo.iconFileId[ 0 ];
								if ( _loadChara[ _dispToggle ].res_eff != 0 ) {
									CresourceManager.Instance.Load( _loadChara[ _dispToggle ].res_eff, true, true );
								}
							}
						}
					}
				}
				//-------------------------
				switch ( _giftDispType ) {
				case CguiCrCpFrmGift.eDispType.closet:
					// 服着替え.
					changeCp		= CcharaBox.Instance.GetParam( _loadChara[ _dispToggle ].charaUniqID );
					// A worn closet costume reloads the same character into the hidden slot and
					// reuses the swap sequence through changeCostume.
					if ( changeCp != null ) {
						LoadChara( 1 - _dispToggle, changeCp, false );
					}
					SetState( eState.changeCostume );
					break;
				case CguiCrCpFrmGift.eDispType.gift:
				case CguiCrCpFrmGift.eDispType.special:
				case CguiCrCpFrmGift.eDispType.costume:
					switch ( _giftDispType ) {
					case CguiCrCpFrmGift.eDispType.costume:
						List <sCostumeInfo>	oldCostume;		// 旧ギフト.
						List <sCostumeInfo>	oldCloset;		// 旧ギフト.
						// Rebuilds the affected lists and loads them before unloading the
						// snapshots of the old lists.
						oldCostume		= new List<sCostumeInfo>( _costumeList );
						oldCloset		= new List<sCostumeInfo>( _closetList );

						UpdateCostumeList();
						LoadCostume();

						UnloadCostumeAtList( oldCostume );
						UnloadCostumeAtList( oldCloset );
						break;
					case CguiCrCpFrmGift.eDispType.gift:
					case CguiCrCpFrmGift.eDispType.special:
						List <sGiftInfo>	oldGift;		// 旧ギフト.
						List <sGiftInfo>	oldSpecial;		// 旧ギフト.
						oldGift			= new List<sGiftInfo>( _giftList );
						oldSpecial		= new List<sGiftInfo>( _specialList );

						UpdateGiftList();
						LoadGift();

						UnloadGiftAtList( oldGift );
						UnloadGiftAtList( oldSpecial );
						break;
					}

					// Trust is skipped here so the gauge animation shows the change, the window is
					// refreshed, and the scenario list is requested again since events may have
					// changed.
					CharaGuiSetting( true );
					GiftSetting( _giftDispType );
					Cserver.RequestScenarioList( c_charaEvent, 0 );
					SetState( eState.scenarioListWait );
					break;
				}
			}
			break;
		case eState.scenarioListWait:
			if ( IsEndServer() ) {
				// Clearing the scenario bit lets Run refresh event icons from the new response.
				_loadSetFlg &= ~(int)eLoadSetFlg.scenario;	// デートイベントはロードセットしていない.
				SetState( eState.start );
			}
			break;
		case eState.requestList:	// リクエスト.
			if ( IsEndServer() ) {
				// Each step waits for IsEndServer: step 0 requests the shop list (not for the
				// closet), step 1 stores it and requests the gift or costume list, later steps
				// build and load the lists.
				if ( _wait == 0 ) {
					switch ( _giftDispType ) {
					case CguiCrCpFrmGift.eDispType.closet:
						break;
					case CguiCrCpFrmGift.eDispType.gift:
					case CguiCrCpFrmGift.eDispType.special:
					case CguiCrCpFrmGift.eDispType.costume:
						Cserver.RequestShopList();
						break;
					}
					_wait = 1;
				}
				else if ( _wait == 1 ) {
					switch ( _giftDispType ) {
					case CguiCrCpFrmGift.eDispType.closet:
						break;
					case CguiCrCpFrmGift.eDispType.gift:
					case CguiCrCpFrmGift.eDispType.special:
					case CguiCrCpFrmGift.eDispType.costume:
						_shopDataList	= Cserver.shopResponse.shopData;
						break;
					}
					_wait = 2;
					switch ( _giftDispType ) {
					case CguiCrCpFrmGift.eDispType.costume:
					case CguiCrCpFrmGift.eDispType.closet:
						Cserver.ReceiveCostumeList();
						break;
					case CguiCrCpFrmGift.eDispType.gift:
					case CguiCrCpFrmGift.eDispType.special:
						Cserver.RequestGiftList();
						break;
					}
				}
				else {
					//-------------------------
					switch ( _giftDispType ) {
					case CguiCrCpFrmGift.eDispType.costume:
					case CguiCrCpFrmGift.eDispType.closet:
						UpdateCostumeList();
						LoadCostume();
						break;
					case CguiCrCpFrmGift.eDispType.gift:
					case CguiCrCpFrmGift.eDispType.special:
						UpdateGiftList();
						LoadGift();
						break;
					}

					// GiftSetting now finds the request bit set and displays the window.
					GiftSetting( _giftDispType );
					SetState( eState.start );
				}
			}
			break;
		case eState.scenarioWait:
			// Searches the last scenario response for playable details of the visible character
			// and keeps the one whose scenario has the lowest orderNo.
			if( IsEndServer() ) {
				//----------------------------
				// 次のイベント.
				int				firstID		= 0;
				int				minOrder	= -1;
				int				dataNum;
				int				state		= 0;

				dataNum			= Cserver.scenarioResponse.data.Count;
				for ( int i = 0; i < dataNum; ++i ) {
					elrinex.entity.ScenarioMasterData  scenarioMaster	= Cserver.GetMasterScenario( Cserver.scenarioResponse.data[ i ].scenarioId );
					if ( scenarioMaster == null ) continue;
					if ( _loadChara[ _dispToggle ].charaID != (int)scenarioMaster.studentId  || scenarioMaster.type != c_charaEvent ) {
						continue;
					}
					int				detailNum;
					detailNum		= Cserver.scenarioResponse.data[ i ].detailData.Count;
					for ( int j = 0; j < detailNum; ++j ) {
						elrinex.entity.ScenarioDetailData	detailData	= CbaseParam<elrinex.entity.ScenarioDetailData>.GetParam( Cserver.scenarioResponse.data[ i ].detailData[ j ].scenarioDetailId );
						//----------------------------------
						// 再生可能かのチェック.
						if ( detailData.playPossibleFlag ) {
							//----------------------------------
							// 一番順番が若いデートに飛ばす.
							if ( minOrder == -1 || scenarioMaster.orderNo < minOrder ) {
								// An error is logged when a playable scenario with a lower order
								// replaces one already chosen.
								if( minOrder != -1 ) {
                                    Debug.LogError("デートシナリオが複数存在している");
								}
								state	= detailData.state;
								minOrder	= scenarioMaster.orderNo;
								firstID		= (int)detailData.scenarioDetailId;
							}
						}
					}
				}

				if ( firstID != 0 ) {
						// The chosen scenario and the character's level, experience and trust are
						// stored in static status so the event and result flows can read them.
						CscenarioStatus.selectSceDataID	= firstID;
						CscenarioStatus.prevState = state;
						CcharaParam	cp		= CcharaBox.Instance.GetParam( _loadChara[ _dispToggle ].charaUniqID );
						CscenarioStatus.selectUserCharaID	= cp.uniqueID;
						CscenarioStatus.prevCharaLv 		= cp.lv;
						CscenarioStatus.prevCharaExp 		= cp.exp;
						CscenarioStatus.prevCharaTrust 		= cp.trust;
						CloadGame.SetCharaID( cp.charaID );
					// The result flow runs after the event, and the exit starts with all inputs
					// disabled.
					Cevent.SetEventAfterFlow( eFlowList.event_result );
					CscenarioStatus.eventResultNext	= 35;
					EndProc( eFlowList.eventt, 0.30f, 0.25f );
					for ( int i = 0; i < _input.Length; ++i ) {
						_input[ i ].Enabled = false;
					}
					SetState( eState.end );
				}
				else {
					// With no playable scenario, a close-only dialog is shown and the item GUI's
					// event flags are updated.
					ClearDialogInfo();
					 
					RequestDialog( CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText( 372 ), new sDlgConvBtnInfo[] {
						new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink )
					} );
					StartDialog();
					SetState( eState.scenarioDlg );
					item.SetEnableEvent( true, false );
				}
			}
			break;
		case eState.scenarioDlg:
			if ( IsEndDialog() ) {
				SetState( eState.start );
			}
			break;
		//-------------------------
		case eState.end:
		default:
			break;
		}

		// Effects, window transitions and loaded-data application run after the state step on
		// every call, whatever the state.
		RunEffect( update );
		RunWindowEff( update );

		//-------------------------
		// ロードしているデータのセッティング.
		SettingLoadData();

		//-------------------------
		_motionResMgr.SetTouchEnable( GetCurrentMasterLayer() == 0 && IsEndServer() );
		// Model touch needs layer 0 and IsEndServer returning true; box pads are gated by layer
		// alone.
		SetBoxPadLayer( GetCurrentMasterLayer() );
		//-------------------------
		_time += update;
		//-------------------------
	}

	//-------------------------------------------------------------------
	// 演出処理を行う.
	void RunEffect( float update )
	{
		// born waits for the trust effect to end, starts the heart gauge toward the character's
		// current trust, then gauge waits for that animation.
		CguiCrMnHeart hudHeart = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.heart ) as CguiCrMnHeart;
		switch ( _effState ) {
		case eEffState.born:
			if ( CtrustEffManager.Instance.IsEnd() ) {
				long         charaID = _loadChara[ _dispToggle ].charaUniqID;
				CcharaParam  cp      = CcharaBox.Instance.GetParam( charaID );
				if ( cp != null ) {
					hudHeart.StartGaugeAnim( cp.trust );
				}
				SetEffectState( eEffState.gauge );
			}
			break;
		case eEffState.gauge:
			if ( hudHeart.IsEndEffect() ) {
				SetEffectState( eEffState.end );
			}
			break;
		case eEffState.end:
			break;
		default:
			break;
		}
	}

	//-------------------------------------------------------------------
	// ウィンドウの演出処理を行う.
	void RunWindowEff( float update )
	{
		CguiCrCpDspGift	giftCp;
		giftCp	= _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.gift ) as CguiCrCpDspGift;
		// change decides how the gift window moves between types; it is set by GiftSetting and
		// consumed here on the same call.
		switch ( _windowInfo.state ) {
		case eWindowState.change:
			//-------------------------
			// 最初に開かれる時のみ.
			if ( !_stateMgr[ (int)eStateType.main ].IsDraw( (int)eGui.gift ) ) {
				// A hidden window simply opens.
				_windowInfo.state	= eWindowState.open;
			}
			//-------------------------
			// 前と同じ種類のチェック.
			else if ( _windowInfo.preDispType == _windowInfo.dispType ) {
				// The same type again only skips the frame animation.
				_windowInfo.state	= eWindowState.skip;
			}
			//-------------------------
			// 前がロッカーではない場合.
			else if ( _windowInfo.preDispType != CguiCrCpFrmGift.eDispType.closet ) {
				//-------------------------
				// ロッカーを開こうとした場合.
				if ( _windowInfo.dispType == CguiCrCpFrmGift.eDispType.closet ) {
					// Switching into the closet hides the window and waits for it to close before
					// reopening.
					_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.gift, false );
					_windowInfo.state	= eWindowState.close;
				}
				else {
					// Switching between non-closet types changes the frame in place.
					giftCp.ChangeFrame();
					_windowInfo.state	= eWindowState.non;
				}
			}
			//-------------------------
			// 前がロッカーで、ロッカーではないものを開こうとした場合.
			else if ( _windowInfo.dispType != CguiCrCpFrmGift.eDispType.closet ) {
				if ( _windowInfo.preDispType == CguiCrCpFrmGift.eDispType.closet ) {
					// Leaving the closet for another type also closes and reopens the window.
					_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.gift, false );
					_windowInfo.state	= eWindowState.close;
				}
				else {
					giftCp.ChangeFrame();
					_windowInfo.state	= eWindowState.non;
				}
			}
			break;
		case eWindowState.open:
			// Drawing the window starts its open animation; the state then returns to idle.
			_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.gift, true );
			_windowInfo.state = eWindowState.non;
			break;
		case eWindowState.close:
			// The window reopens once its GUI state reaches 0.
			if ( (int)giftCp.GetState() == 0 ) {
				_windowInfo.state	= eWindowState.open;
			}
			break;
		case eWindowState.skip:
			giftCp.SkipFrame();
			_windowInfo.state	= eWindowState.non;
			break;
		default:
			break;
		}
	}

	//-------------------------------------------------------------------
	// iHUD情報を計算する.
	//-------------------------------------------------------------------
	protected override void CalcGui()
	{
	}

	//-------------------------------------------------------------------
	// 終了処理.
	//-------------------------------------------------------------------
	protected override void EndFlowProc()
	{
		//-------------------------
		if ( _loadModel ) {
			// モデルは大変だから残してしまおうが((+_+))
			CmenuStatus.dispHomeCharaId	= _loadChara[ _dispToggle ].charaID;
			// When a home model was loaded here, the visible character, costume and model are
			// saved to the static menu status for the home screen.
			CmenuStatus.dispHomeCostumeId	= _loadChara[ _dispToggle ].costumeID;
			CmenuStatus.model = _motionResMgr.GetModel( _dispToggle );
		}
		// When not returning home, the home costume is unloaded if no model was loaded here, and
		// the home ids are cleared unless the next flow is the event flow.
		if( NextFlowNo != eFlowList.home ) {
			if ( !_loadModel ) {
				CcostumeLoader.UnloadCostumeAtCostumeID( CmenuStatus.dispHomeCharaId, CmenuStatus.dispHomeCostumeId );
			}
			if ( NextFlowNo != eFlowList.eventt ) {
				CmenuStatus.dispHomeCharaId	= 0;
				CmenuStatus.dispHomeCostumeId	= 0;
			}
		}
	}
}
