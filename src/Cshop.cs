/*
 * Runs the shop screen as a flow. Begin builds a horizontally scrolling ring of store-type buttons
 * from the shop list response, and Run drives a select, anim, shop and web state machine. In
 * select the ring is dragged and snapped; a pushed, unlocked button animates and then opens the
 * purchase view for its type, while a banner push opens the web cover. If SetType was called
 * before the flow starts, the ring is skipped and the purchase view opens at once, returning to
 * the previous flow when it closes. Banner data is built in Run once the server reply arrives, and
 * its loaded files are released in UnloadFile.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using elrinex.entity;

public class Cshop : CflowBase{
	private enum eCover{
		web = 0,
	}

	private enum eGui{
		top = 0,
		num,
	}
	private enum eInput{
		input = 0,
		scroll,
	}
	private enum eState{
		non = -1,

		shop = 0,
		request,
		select,
		anim,
		web,
		end,
	}
	private eState _state 	;
	private float _time 	;

	private eFlowList _nextFlow	;

	private List<ShopBannerMasterData>	_bannerMaster;

	private const float cMoveX = 100;
	private const float cFlick = 1f;

	private int _btnNum;
	private float _xMax;
	private float _x;
	private float _touchPos;
	private float _touchStart;
	private List<int> _fileID;
	private int _btn;
	private bool _start;

	// 購入詳細.
	[SerializeField]
	private CpurchaseView _purchaseView = null;

	/// <summary>
	/// -1 means no direct open; any value of 0 or more is a CpurchaseView.eType cast to int, read
	/// by Setting and Run and cleared in Term.
	/// </summary>
	private static int	_directType 	= -1	;

	public static void SetType(CpurchaseView.eType type){
		_directType = (int)type;
	}

	private enum eStateType{
		main = 0,
	}

	[SerializeField]
	private prironor.ui.CmtUIEventSystem[] _input	= null;
	[SerializeField]
	private Sprite 	_defaultIcon = null;

	[SerializeField]
	private CbuttonCtrl _pad = null;

	private void SetState( eState state ){
		_state 	= state ;
		_time 	= 0f	;
	}

	/// <summary>
	/// Called once from Begin: wires both event systems, fades in and enters select, then sizes the
	/// button ring from the store types found.
	/// </summary>
	private void Setting()	{
		CguiShTop gui = _stateMgr[0].GetGui((int)eGui.top) as CguiShTop;

		SetInput(_input[(int)eInput.input]);
		SetScrollInput(_input[(int)eInput.scroll]);
		_stateMgr[0].SetGuiInput((int)eGui.top,_input[(int)eInput.input]);
		_pad.SetEventSystem(_input[(int)eInput.scroll]);
		_pad.SetPowerLength(400f);
		_purchaseView.SetEventSystem(_input[(int)eInput.input]);
		_purchaseView.SetScrollEventSystem(_input[(int)eInput.scroll]);
		_stateMgr[0].SetState((int)eStateType.main,false);

		FadeIn(0.25f);

		SetState(eState.select);

		// テロップ表示.
		SetTelopID( Cserver.eTelopDisplayID.shop );


		// アイコン制御
		List<int> shopType = new List<int>();
		// Store type 0 is always the first button, whether or not the response names it.
		shopType.Add(0);
		if (Cserver.shopResponse != null)
		{
			List<ShopData> shopDataList = Cserver.shopResponse.shopData;
			if( shopDataList != null ){						
				for (int i = 0; i < shopDataList.Count; i++) {
					ShopMasterData master = Cserver.GetMasterShop (shopDataList [i].shopId);
					if (master != null) {
						// Store types of 100 or more get no button, and repeats are added once in
						// first-seen order. Example: storeTypes 2, 0, 2, 105 give buttons 0 and 2.
						if (master.storeType >= 100) {
							continue;
						}
						if (shopType.FindIndex (a => a == master.storeType) == -1) {
							shopType.Add (master.storeType);
						}
				}				
			}
				_purchaseView.SetShopData(Cserver.shopResponse.shopData);				
			}
		}
		_btnNum = shopType.Count;
		// _xMax is the wrap length of the ring, one cMoveX step per button; three buttons give
		// 300.
		_xMax = _btnNum * cMoveX;
		gui.SetBtnNum(_btnNum);

		for( int i = 0; i < _btnNum; i++ ){
			gui.SetIconType(i, shopType[i]);
			gui.SetActiveUpdateIcn(shopType[i], false);
		}

		// アップデートアイコン
		if (CmenuStatus.homeResponse != null && CmenuStatus.homeResponse.mainData != null){
			// Update markers were switched off for every shown type above, and only types listed
			// in the home response are switched on.
			for (int i = 0; i < CmenuStatus.homeResponse.mainData.shopType.Length; i++){
				gui.SetActiveUpdateIcn(CmenuStatus.homeResponse.mainData.shopType[i], true);
			}
		}

		// Direct open: menu buttons are locked and the purchase view opens for the requested type,
		// so Run starts in shop rather than select.
		if (_directType >= 0) {
			gui.GetMenuCtrl ().SetBtnEnableAll (false);
			_purchaseView.Open ((CpurchaseView.eType)_directType);
			SetState (eState.shop);
		}				
		Cserver.RequestShopBannerList ();

		// Banners stay hidden until Run has built _bannerMaster and started loading its images.
		gui.HideBanner (true);
	}

	//===============================
	//protected method
	//===============================

	protected override void UnloadFile()	{
		for (int i = 0; i < _fileID.Count; i++) {
			CresourceManager.Instance.Unload (_fileID [i], true);
		}
	}

	protected override void Init(){
		_flowMgr.AttachFlow(eFlowList.shop,this);
		_state 		= eState.non	;
		_time 		= 0f			;
		_fileID = new List<int> ();
	}

	protected override void Term(){
		_flowMgr.DetachFlow(eFlowList.shop,false);
		// Clearing here makes a direct open apply to one shop entry only.
		_directType = -1;
	}

	protected override void Begin(){
		Setting();
	}

	protected override void Run(){
		CguiShTop cgui = _stateMgr[0].GetGui ((int)eGui.top) as CguiShTop;
		float deltaTime = Ctime.GetUpdate();
		CguiShTop gui = (_stateMgr [0].GetGui ((int)eGui.top) as CguiShTop);
		switch( _state ){
		case eState.select:								
			// The pad takes input only while _shopMgr reports end.
			_pad.SetBtnEnable (_shopMgr.IsEnd ());
			// Ring buttons stay enabled only while the current drag is less than 30 units from
			// where it began, so a swipe is not read as a press.
			gui.SetBtnEnabled (Mathf.Abs (_touchStart - _touchPos) < 30);
			if (_pad.GetButtonState () == eButtonState.select) {
				if (!gui.IsEnd ()) {					
					gui.SkipAnim();
					_x = gui.X;
				}
				float pos = _pad.GetTouchPosition ().x;
				// The first held frame records the start point, so the first delta is zero.
				if (!_start) {
					_touchStart = pos;
					_touchPos = pos;
					_start = true;
				}
				// Drag distance is scaled by 0.4 and _x is wrapped into the range 0 to _xMax.
				// Example: with _xMax 300 and _x 290, a 50-unit finger move adds 20 to give 310,
				// which wraps to 10.
				float value = (pos - _touchPos) * 0.4f;
				_x += value;
				if (_x >= _xMax) {
					_x -= _xMax;
				} else if (_x < 0) {
					_x += _xMax;
				}
				_touchPos = pos;
				gui.SetPositionX (_x);		
			} else if (_pad.ChangeButtonState (eButtonState.fix) || _pad.ChangeButtonState (eButtonState.wait)) {
				// 剰余分.
				float SET_VALUE = _pad.GetPow () * 80;
				// On release the pad power times 80 is added in the flick direction, then _x snaps
				// to the nearest cMoveX multiple: 230 with a rightward power of 0.5 becomes 270
				// and snaps to 300.
				if (_pad.GetDir ().x >= 0.1F) {					
						_x += SET_VALUE;					
				} else if (_pad.GetDir ().x <= -0.1F) {					
						_x -= SET_VALUE;					
				}
				_x = Mathf.Round (_x / cMoveX) * cMoveX;
				
				int btnNum = gui.GetMenuCtrl ().GetPushBtn ();
				// A pushed button is acted on only if unlocked; with no push, the ring animates to
				// the snapped position instead.
				if (btnNum != -1) {
					if (!gui.GetLock (btnNum)) {
						_state = eState.anim;
						gui.StartAnim (btnNum);
						_btn = btnNum;
					}
				} else {
					gui.StartAnim (_x);
				}
				// Touch tracking is reset so the next press starts a fresh drag.
				_touchPos = 0f;
				_touchStart = 0f;
				_start = false;
			}
			int bannerNum = gui.GetPushBanner ();
			if (bannerNum != -1) {
				// Banner pushes do nothing until banner data exists; pushes 0 and 1 open urlId1
				// and urlId2 of the first banner after sorting.
				if (_bannerMaster.Count > 0) {
					gui.StartAnim (_x);
					CwebViewManager cover = (_coverBase [(int)eCover.web] as CwebViewManager);

					switch (bannerNum) {
					case 0:
						cover.SetUrlId (_bannerMaster [0].urlId1);
						break;
					case 1:
						cover.SetUrlId (_bannerMaster [0].urlId2);
						break;
					}
					cover.Open ();
					SetState (eState.web);
				}
			}
			break;
		case eState.anim:
			// Waits for the ring animation, then adopts its final X so later drags continue from
			// it.
			if (gui.IsEnd ()) {
				_x = gui.X;
				gui.SetPositionX (_x);
				if (_btn != -1) {
					gui.PlayFix (_btn);
					_purchaseView.Open ((CpurchaseView.eType)cgui.GetType(_btn));					
					cgui.GetMenuCtrl ().SetBtnEnableAll (false);
					SetState (eState.shop);
				}
			}
			break;
		case eState.shop:
			if (_purchaseView.IsEnd ()) {			
				// A direct open ends the flow back to the previous one instead of returning to the
				// ring.
				if (_directType >= 0) {
					EndProc (_flowMgr.GetPrev(), 0.1f, 0.25f, true);
					SetState (eState.end);
				}else{
					SetState (eState.select);
					cgui.GetMenuCtrl ().SetBtnEnableAll (true);
				}
			}
			break;
		case eState.request:	
			break;
		case eState.web:
			if( _coverBase[(int)eCover.web].IsEnd() ){
				SetState( eState.select );
			}
			break;
		case eState.end:		
			break;
		}

		// _bannerMaster is built once, and stays null until the server request has finished and
		// the response carries banner data.
		if( _bannerMaster == null && IsEndServer() && Cserver.shopResponse.shopBannerData != null ){
			_bannerMaster = new List<ShopBannerMasterData>();
			for (int i = 0; i < Cserver.shopResponse.shopBannerData.Count; i++) {
				_bannerMaster.Add(Cserver.GetMasterShopBanner( Cserver.shopResponse.shopBannerData[i].shopBannerId ));
			}
			if(_bannerMaster.Count > 0){
				// Sorted by ascending id, so index 0, whose images are loaded and whose URLs the
				// banner buttons use, has the lowest id.
				_bannerMaster.Sort(delegate(ShopBannerMasterData a, ShopBannerMasterData b) {
					return (int)a.id - (int)b.id;
				} );
				for (int i = 0; i < _bannerMaster[0].resourceId.Length; i++) {
					CresourceManager.Instance.Load( (int)_bannerMaster[0].resourceId[i], true, true, -1);
					// Each loaded ID is recorded so UnloadFile can release it when the flow ends.
					_fileID.Add((int)_bannerMaster[0].resourceId[i]);
				}				
				gui.HideBanner(false);
			}
		}
		if (_bannerMaster != null && _bannerMaster.Count > 0) {
			// Sprites are reapplied every frame; banners with one or two resource IDs are shown,
			// and other counts set no sprite.
			if (_bannerMaster [0].resourceId.Length == 1) {
				gui.SetBanner (CresourceManager.Instance.GetAsset ((int)_bannerMaster [0].resourceId [0]) as Sprite);
			} else if (_bannerMaster [0].resourceId.Length == 2) {
				gui.SetBanner (CresourceManager.Instance.GetAsset ((int)_bannerMaster [0].resourceId [0]) as Sprite, CresourceManager.Instance.GetAsset((int)_bannerMaster [0].resourceId [1]) as Sprite);
			}
			gui.SetText (_bannerMaster[0].openStartDate, _bannerMaster[0].openEndDate);
		}

		_time 		+= deltaTime;

		// Purchase input is blocked while a server request is pending, and the purchase view's top
		// layer becomes this flow's master layer.
		_purchaseView.SetInputEnabled(IsEndServer());
		SetMasterLayer (_purchaseView.GetMaxLayer ());
		_purchaseView.SetMasterLayer (GetCurrentMasterLayer ());
	}

	protected override void CalcGui(){	}

	//=============================
	// サーバー通信
	//=============================
	protected override void RequestServer(){
		Cserver.RequestShopList ();
	}
}
