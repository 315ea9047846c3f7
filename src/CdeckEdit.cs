/*
 * Runs the deck editing screen as a flow: Init reads the exception flag, Begin builds the GUI, and
 * Run is called each frame to fill deck icons as their resources finish loading and then advance a
 * state machine. Input in the start state opens covers, the keyboard or the entrust dialog, or
 * picks the next flow. Each edit builds three character and three god numbers, sends them with
 * Cserver.SendSetDeck, and waits in a server state before refreshing the GUI. The exception flag
 * narrows the screen to one deck, and GetConvertDeckIdx maps GUI indices to real deck numbers
 * wherever a deck is looked up.
 */
using UnityEngine;
using prironor.ui;

public class CdeckEdit : CflowBase
{
	/// <summary>
	/// Run switches on these and SetState enters each one; non holds only between Init and the end
	/// of Setting.
	/// </summary>
	private enum eState
	{
		non = -1,
		start = 0,
		serverWait_mainDeck,
		serverWait_deckInfo,
		charaStatus,
		charaSelectStatus,
		charaSelect,
		godStatus,
		godStatusMini,
		entrustDlgWait,
		keyboard,
		webview,
		end,
	}

	private enum eStateType
	{
		main = 0,
	}

	private enum eGui
	{
		all = 0,
		num,
	}

	private enum eInput
	{
		input = 0,
		scroll = 1,
	}

	/// <summary>
	/// Indices into _coverBase, so their order must match the covers it holds.
	/// </summary>
	private enum eCover
	{
		webview = 0,
		charaSelect,
		charaStatus,
		godStatusMini,
		godStatus,
	}

	private eState _state;
	
	private float _time;
	
	/// <summary>
	/// Phase counter within a state, reset to zero by SetState; the keyboard state uses 0 for
	/// sending the name and anything above 0 for waiting on the server.
	/// </summary>
	private int _wait;
	
	private eFlowList _nextFlow;
	
	/// <summary>
	/// While true, Run adds no time to _time.
	/// </summary>
	private bool _pause;
	
	[SerializeField] private CmtUIEventSystem[] _input;
	
	[SerializeField] private CbuttonCtrl _scrollPad;

	[SerializeField] private CbuttonCtrl[] _lrPad;

	/// <summary>
	/// Scratch buffers of three unit numbers, filled before each SendSetDeck call; allocated in
	/// Init.
	/// </summary>
	private long[] _charaArray;

	private long[] _godArray;

	/// <summary>
	/// Slot index of the god last long-pressed, reused by the god status covers to reload the same
	/// unit.
	/// </summary>
	private int _pressNo;

	/// <summary>
	/// Set once in Init; when true only one deck is shown, and GUI index 0 stands for
	/// CgameStatus.deckNo.
	/// </summary>
	private bool _isExceptionPrevConfirm;
	
	//================================================================================
	// 関数(AL)
	//================================================================================

	private int GetConvertDeckIdx(int guiIdx)
	{
		// Example: with deckNo 2, a GUI index of 0 becomes 2, while index 1 stays 1.
		if (_isExceptionPrevConfirm && guiIdx == 0) {
			guiIdx = CgameStatus.deckNo;
		}
		return guiIdx;
	}

	private int GetMainDeckIdx()
	{
		int mainDeck = CuserStatus.GetUserData().mainDeck;
		// Reverse of GetConvertDeckIdx: if the main deck is the single shown deck, its GUI index 0
		// is returned.
		if (_isExceptionPrevConfirm && mainDeck == CgameStatus.deckNo) {
			mainDeck = 0;
		}
		return mainDeck;
	}
	
	//================================================================================
	// 関数
	//================================================================================

	/// <summary>
	/// 依頼ダイアログの設定
	/// </summary>
	private void SettingEntrustDlg()
	{
		// Only starts when no dialog is running; otherwise nothing happens this frame.
		if (IsEndDialog()) {
			ClearDialogInfo();
			
			// Button 0 is yes and 1 is no; CalcEntrust reads these ids.
			RequestDialog(CguiCoDlgConv.eTitle.confirm,
				Cserver.GetMasterTextText(451),
				new sDlgConvBtnInfo[] {
					new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
					new sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true),
				}
			);
			StartDialog(-900f);

			SetState(eState.entrustDlgWait);
		}
	}

	/// <summary>
	/// 依頼計算
	/// </summary>
	private void CalcEntrust()
	{
		// Called every frame in entrustDlgWait; if yes was pressed but the server is busy, it
		// returns and tries again next frame.
		if (IsEndDialog()) {
			if (GetDlgPushBtn(0) == 0) {
				if (IsEndServer()) {
					int i, j, k;
					CguiDsDspAll gui = _stateMgr[0].GetGui((int)eGui.all) as CguiDsDspAll;
					Cdeck curJ = CdeckStatus.GetDeck(GetConvertDeckIdx(gui.GetSelectIdx()));
					if (curJ == null) {
						return;
					}

					// Character IDs of the first three units are the input for the recommendation
					// search.
					int[] nos = new int[3];
					for (i=0; i<3; ++i) {
						nos[i] = curJ.units[i].cp.charaID;
					}
					CgodParam[] entrust = CsearchEntrust.GetEntrustGod(CsortState.eSortMenu.sum, nos);
					// Anything other than exactly three recommendations leaves the deck unchanged
					// and the state returns to start.
					if (entrust == null || entrust.Length != 3) {
						SetState(eState.start);
						return;
					}
					// Loads icons for the recommended gods, then unloads those of the gods
					// currently in the three slots.
					for (i=0; i<entrust.Length; ++i) {
						CloadDeckIcon.LoadDeckIconGod(entrust[i], true);
					}
					for (i=0; i<3; ++i) {
						CloadDeckIcon.UnloadDeckIconGod(curJ.units[i].gp);
					}
					// Zero marks a slot not yet filled.
					long[] ch = new long[3];
					for (i=0; i<ch.Length; ++i) {
						ch[i] = 0;
					}
					// 1回目：キャラ名が同じものを入れ配置
					// 2回目：位置で最初のものをもってくる
					for (k=0; k<2; ++k) {
						for (j=0; j<3; ++j) {
							if (ch[j] != 0) {
								continue;
							}
							for (i=0; i<entrust.Length; ++i) {
								if (entrust[i] == null) {
									continue;
								}
								// Example: deck characters A, B, C and gods charged to B, X, A.
								// The first pass puts the third god in slot 0 and the first in
								// slot 1; the second pass gives slot 2 the remaining god. Used
								// gods are nulled, so none is placed twice.
								if (k == 1 || curJ.units[j].cp.charaID == entrust[i].chargeCharaID) {
									ch[j] = entrust[i].uniqueID;
									entrust[i] = null;
									break;
								}
							}
						}
					}

					// サーバーからの応答を待つ
					Cserver.SendSetDeck(GetConvertDeckIdx(gui.GetSelectIdx()), curJ.units[0].charaNo, curJ.units[1].charaNo, curJ.units[2].charaNo, ch[0], ch[1], ch[2]);
					// Only the god numbers change; characters are resent as they are. Run redraws
					// this deck when the server is done.
					SetState(eState.serverWait_deckInfo);
				}
			}
			else {
				SetState(eState.start);
			}
		}
	}

	/// <summary>
	/// ステート設定
	/// </summary>
	/// <param name="state"></param>
	private void SetState(eState state)
	{
		_state = state;
		// Every state change restarts the timer and the phase counter.
		_time = 0.0f;
		_wait = 0;
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	private void Setting()
	{
		SetTelopID(Cserver.eTelopDisplayID.deckEdit);

		// The main GUI and both left/right pads share the input event system; only the scroll pad
		// uses the scroll one.
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.all, _input[(int)eInput.input]);
		_scrollPad.SetEventSystem(_input[(int)eInput.scroll]);
		_lrPad[0].SetEventSystem(_input[(int)eInput.input]);
		_lrPad[1].SetEventSystem(_input[(int)eInput.input]);

		SetInput(_input[(int)eInput.input]);
		SetScrollInput(_input[(int)eInput.scroll]);

		CguiDsDspAll gui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiDsDspAll;
		gui.SetDspType(CguiDsDspAll.eDspType.edit);
		gui.SetScrollPad(_scrollPad);
		gui.SetLRPad(_lrPad);
		elrinex.entity.UrlMasterData urlMasterData = Cserver.GetMasterURL(11);
		// Without a path for URL master 11, which the detail web view opens, the detail button is
		// hidden.
		if (urlMasterData == null || urlMasterData.path == null || urlMasterData.path == string.Empty) {
			gui.SetHideDetail(true);
		}
		
		//=========================
		// 選択中の帯
		//=========================
		gui.SetStartDeckIdx(CgameStatus.deckNo);

		// In exception mode the helper's character cannot be picked and points are hidden, and
		// deck icons are not loaded here.
		if (_isExceptionPrevConfirm) {
			if (CmenuStatus.SelectHelperCp != null) {
				CcrCharaSelect __select = _coverBase[(int)eCover.charaSelect] as CcrCharaSelect;
				__select.SetEnableStudent(CmenuStatus.SelectHelperCp.charaID, false);
			}
			gui.SetHidePoint(true);
		}
		else {
			CloadDeckIcon.LoadDeckIcon(eFlowList.deck_edit, false);
		}
		CloadDeckIcon.SettingAllDeckInfo(eFlowList.deck_edit,
		                                gui,
		                                null,
		                                null);

		_scrollPad.SetFlickFlg(12);

		_stateMgr[(int)eStateType.main].SetState((int)eGui.all, false);

		FadeIn(0.25f);
		
		SetState(eState.start);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{
		// Registers this flow under deck_edit; Term detaches it.
		_flowMgr.AttachFlow(eFlowList.deck_edit ,this);

		_state = eState.non;
		_time = 0;
		_pause = false;
		_nextFlow = eFlowList.non;
		_wait = 0;

		_godArray = new long[3];
		_charaArray = new long[3];

		// Read once here; every deck lookup through GetConvertDeckIdx depends on it.
		_isExceptionPrevConfirm = CloadDeckIcon.IsExceptionPrevConfirm();
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	protected override void Term()
	{
		_flowMgr.DetachFlow(eFlowList.deck_edit, false);
	}

	/// <summary>
	/// サーバーに送信
	/// </summary>
	protected override void RequestServer()
	{
		int i;
		bool isSend = false;
		// Starts from the current deck's unit numbers so a change to one slot keeps the others.
		Cdeck curJ = CdeckStatus.GetDeck(CgameStatus.deckNo);
		for (i=0; i<3; ++i) {
			_charaArray[i] = curJ.units[i].charaNo;
			_godArray[i] = curJ.units[i].godNo;
		}

		if (_flowMgr.GetPrev() == eFlowList.training_top) {
			// Coming back from training only reloads the deck list; nothing is sent.
			Cserver.ReceiveDeckList();
		}
		else if (_flowMgr.GetPrev() == eFlowList.god_box) {
			// Swap: a slot already holding the chosen god takes the god of the target slot.
			// Example: gods [5,6,7], target 0, chosen 7 gives [7,6,5]. A zero ID or out-of-range
			// index sends nothing.
			if (CmenuStatus.SelectGodBoxUniqueID != 0 && CmenuStatus.SelectDeckGodIdx >= 0 && CmenuStatus.SelectDeckGodIdx < curJ.units.Length) {
				for (i=0; i<3; ++i) {
					if (curJ.units[i].godNo == CmenuStatus.SelectGodBoxUniqueID) {
						_godArray[i] = _godArray[CmenuStatus.SelectDeckGodIdx];
					}
				}
				_godArray[CmenuStatus.SelectDeckGodIdx] = CmenuStatus.SelectGodBoxUniqueID;
				isSend = true;
			}
		}
		else if (_flowMgr.GetPrev() == eFlowList.chara_box) {
			// The chosen ID and slot come from the same menu-status fields as in the god case and
			// go into the character slot, with no swap.
			if (CmenuStatus.SelectGodBoxUniqueID != 0 && CmenuStatus.SelectDeckGodIdx >= 0 && CmenuStatus.SelectDeckGodIdx < curJ.units.Length) {
				_charaArray[CmenuStatus.SelectDeckGodIdx] = CmenuStatus.SelectGodBoxUniqueID;
				isSend = true;
			}
		}
		if (isSend) {
			Cserver.SendSetDeck(CgameStatus.deckNo, _charaArray[0], _charaArray[1], _charaArray[2], _godArray[0], _godArray[1], _godArray[2]);
		}
	}

	/// <summary>
	/// ファイルをロードする
	/// </summary>
	protected override void LoadFile()
	{
		// チーム編成に使用するアイコン
		CloadDeckIcon.LoadDeckIcon(eFlowList.deck_edit, true);
	}

	/// <summary>
	/// ファイルをアンロードする
	/// </summary>
	protected override void UnloadFile()
	{
		// Clears the character and god textures of every slot of every deck in the GUI before the
		// deck icons are unloaded.
		int allCount = CdeckStatus.GetDeckCount();
		int i, j;
		CguiDsDspAll gui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiDsDspAll;
		for (i=0; i<allCount; ++i) {
			Cdeck d = CdeckStatus.GetDeck(i);
			for (j=0; j<d.units.Length; ++j) {
				gui.SetDeckCharaTex(i, j, null);
				gui.SetDeckGodTex(i, j, null);
			}
		}

		CloadDeckIcon.UnloadDeckIcon(eFlowList.deck_edit);
	}

	/// <summary>
	/// 開始
	/// </summary>
	protected override void Begin()
	{
		Setting();
	}

	/// <summary>
	/// 処理する
	/// </summary>
	protected override void Run()
	{
		CguiDsDspAll guiDsDspAll = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiDsDspAll;
		CgodStatusMini coverGodStatusMini = _coverBase[(int)eCover.godStatusMini] as CgodStatusMini;
		CgodStatus coverGodStatus = _coverBase[(int)eCover.godStatus] as CgodStatus;
		float elapsedTime = Ctime.GetUpdate();
		// Pausing stops the timer only; the state machine still runs.
		if (_pause) {
			elapsedTime = 0.0f;
		}

		// チュートリアル対応(ディーをなぞって消してしまう事故防止)
		guiDsDspAll.SetTouchLock(IsTutorialLockDeckScroll());

		int m, i;
		int deckCount = CdeckStatus.GetDeckCount();
		// Exception mode shows one deck, so GUI index 0 holds CgameStatus.deckNo.
		if (_isExceptionPrevConfirm) {
			deckCount = 1;
		}
		for (m=0; m<deckCount; ++m) {
			Cdeck curK = null;
			if (_isExceptionPrevConfirm) {
				curK = CdeckStatus.GetDeck(CgameStatus.deckNo);
			}
			else {
				curK = CdeckStatus.GetDeck(m);
			}
			for (i=0; i<curK.units.Length; ++i) {
				// Only the first three units are displayed; the fourth is skipped.
				if (i == 3) {
					continue;
				}
				Cunit curU = curK.units[i];
				if (curU == null) {
					continue;
				}
				// Units lacking either parameter are skipped entirely.
				if (curU.gp == null || curU.cp == null) {
					continue;
				}
				// Each sprite is set once, on the first frame its slot is empty and its resource
				// has finished loading, so icons appear as loading completes.
				if (guiDsDspAll.IsEmptyIcon(m, i, true) && CresourceManager.Instance.IsEnd(curU.cp.res_icon)) {
					guiDsDspAll.SetDeckCharaTex(m, i, CresourceManager.Instance.GetAsset(curU.cp.res_icon) as Sprite);
				}
				if (guiDsDspAll.IsEmptyIcon(m, i, false) && CresourceManager.Instance.IsEnd(curU.gp.res_icon)) {
					guiDsDspAll.SetDeckGodTex(m, i, CresourceManager.Instance.GetAsset(curU.gp.res_icon) as Sprite);
				}

				if (guiDsDspAll.IsEmptyElement(m, i, true)) {
					// Element sprites use the first resource ID of the element master.
					elrinex.entity.ElementMasterData tmp = Cserver.GetMasterElement(curU.cp.elementID);
					if (tmp != null && tmp.resourceId != null) {
						guiDsDspAll.SetCharaElementSpr(m, i, CresourceManager.Instance.GetAsset((int)tmp.resourceId[0]) as Sprite);
					}
				}
				if (guiDsDspAll.IsEmptyElement(m, i, false)) {
					elrinex.entity.ElementMasterData tmp = Cserver.GetMasterElement(curU.gp.elementID);
					if (tmp != null && tmp.resourceId != null) {
						guiDsDspAll.SetGodElementSpr(m, i, CresourceManager.Instance.GetAsset((int)tmp.resourceId[0]) as Sprite);
					}
				}
				
				if (guiDsDspAll.IsEmptyMainAtk(m, i)) {
					elrinex.entity.AttackMasterData tmp = Cserver.GetMasterAttack(curU.gp.strID);
					// An attack with resource ID 0 has no icon, and the slot stays empty.
					if (tmp != null && tmp.gameResourceId != 0) {
						guiDsDspAll.SetAtkMainIcon(m, i, CresourceManager.Instance.GetAsset((int)tmp.gameResourceId) as Sprite);
					}
				}
				if (guiDsDspAll.IsEmptySubAtk(m, i)) {
					elrinex.entity.AttackMasterData tmp = Cserver.GetMasterAttack(curU.gp.coopStrID);
					if (tmp != null && tmp.gameResourceId != 0) {
						guiDsDspAll.SetAtkSubIcon(m, i, CresourceManager.Instance.GetAsset((int)tmp.gameResourceId) as Sprite);
					}
				}

				if (guiDsDspAll.IsEmptyRui(m, i)) {
					// Rui icons are set together, only when every kind found in the master has a
					// second icon ID and it has loaded; a kind with fewer than two IDs keeps the
					// whole set waiting. Kinds missing from the master are skipped and leave a
					// null entry.
					bool isEndIsland = true;
					long[] rui = curU.gp.ruiList;
					elrinex.entity.KindMasterData tmp;
					for (int j=0; j<rui.Length; ++j) {
						tmp = Cserver.GetMasterKind(rui[j]);
						if (tmp == null) {
							continue;
						}
						if (tmp.iconFileId.Length >= 2) {
							if (!CresourceManager.Instance.IsEnd((int)tmp.iconFileId[1])) {
								isEndIsland = false;
								break;
							}
						}
						else {
							isEndIsland = false;
							break;
						}
					}
					if (isEndIsland) {
						Sprite[] icon = new Sprite[rui.Length];
						for (int j=0; j<rui.Length; ++j) {
							tmp = Cserver.GetMasterKind(rui[j]);
							if (tmp != null && tmp.iconFileId.Length >= 2) {
								icon[j] = CresourceManager.Instance.GetAsset((int)tmp.iconFileId[1]) as Sprite;
							}
						}
						guiDsDspAll.SetGodRuiIcon(m, i, icon);
					}
				}
			}
		}

		switch (_state) {
			case eState.start:
				// Input is read only when the server is idle; the branches are checked in order,
				// so at most one action happens per frame.
				if (Cserver.IsEnd) {
					int guiPushBtn = guiDsDspAll.GetMenuCtrl().GetPushBtn();

					//---------------------
					// キャラを押した
					//---------------------
					if (guiDsDspAll.GetPushChara() != -1) {
						//====================
						// キャラ選択
						//====================
						CmenuStatus.SelectDeckGodIdx = guiDsDspAll.GetPushChara();
						_coverBase[(int)eCover.charaSelect].Open();
						SetState(eState.charaSelect);
					}
					else if (guiDsDspAll.GetPressChara() != -1 && !IsNotStatusTutorial()) {
						// チュートリアルにはステータス確認を付けない
						CcharaStatus coverChara = _coverBase[(int)eCover.charaStatus] as CcharaStatus;
						if (coverChara != null) {
							Cdeck curI = CdeckStatus.GetDeck(GetConvertDeckIdx(guiDsDspAll.GetSelectIdx()));
							int idx = guiDsDspAll.GetPressChara();
							// Only slots 0 to 2 open the status cover; the pressed flag is cleared
							// either way so it fires once.
							if (idx >= 0 && idx < 3) {
								coverChara.SetCharaParam(curI.units[idx].cp);
								coverChara.Open();
								SetState(eState.charaStatus);
							}
						}
						guiDsDspAll.ClearPressCharaBtn();
					}
					else if (guiDsDspAll.GetPushGod() != -1) {
						//====================
						// 帯一覧
						//====================
						CmenuStatus.SelectDeckGodIdx = guiDsDspAll.GetPushGod();
						// Leaving for the god box happens below, once _nextFlow is set.
						_nextFlow = eFlowList.god_box;
					}
					else if (guiDsDspAll.GetPressGod() != -1 && !IsTutorial()) {
						// チュートリアルにはステータス確認を付けない
						if (coverGodStatusMini != null) {
							Cdeck curJ = CdeckStatus.GetDeck(GetConvertDeckIdx(guiDsDspAll.GetSelectIdx()));
							int idx = guiDsDspAll.GetPressGod();
							if (idx >= 0 && idx < 3) {
								_pressNo = idx;
								coverGodStatusMini.SetDeckEdit(true);
								coverGodStatusMini.SetGodParam(curJ.units[idx].gp);
								coverGodStatusMini.Open();
								SetState(eState.godStatusMini);
							}
						}
						guiDsDspAll.ClearPressGodBtn();
					}
					else if (guiDsDspAll.IsPushNameBtn()) {
						//====
						// チーム名変更
						//====
						Cdeck curK = CdeckStatus.GetDeck(GetConvertDeckIdx(guiDsDspAll.GetSelectIdx()));
						Ckeyboard.Instance.Open(curK.teamName, string.Empty, TouchScreenKeyboardType.Default);
						// Both event systems stay off while the keyboard is open; the keyboard
						// state turns them back on.
						_input[0].Enabled = false;
						_input[1].Enabled = false;
						
						SetState(eState.keyboard);
					}
					else if (guiDsDspAll.IsPushMain()) {
						int chgDeck = GetConvertDeckIdx(guiDsDspAll.GetSelectIdx());
						//====
						// メインチーム変更
						//====
						if (chgDeck != CuserStatus.GetUserData().mainDeck) {
							Cserver.SendSetDeckMain(chgDeck);
							SetState(eState.serverWait_mainDeck);
						}
					}
					else if (guiDsDspAll.IsPushDetailBtn()) {
						//====
						// WEB_VIEW
						//====
						CwebViewManager coverWebView = _coverBase[(int)eCover.webview] as CwebViewManager;
						coverWebView.SetUrlId(11);
						coverWebView.Open();
						SetState(eState.webview);
					}
					else if (guiPushBtn == (int)CguiDsDspAll.eDsBtnIdx.entrust) {
						//====
						// 依頼ダイアログ
						//====
						SettingEntrustDlg();
					}

					// Also reached after godStatusMini sets _nextFlow and returns to start, so the
					// flow ends on the next frame the server is idle.
					if (_nextFlow != eFlowList.non) {
						EndProc(_nextFlow, 0.0f, 0.25f, true);
						SetState(eState.end);
					}
				}
				break;
			
			case eState.serverWait_mainDeck:
			case eState.serverWait_deckInfo:
				// Both waits end the same way: deckInfo redraws the selected deck, and mainDeck
				// moves the main marker using the shown index.
				if (IsEndServer()) {
					if (_state == eState.serverWait_deckInfo) {
						CloadDeckIcon.SettingDeckInfo(eFlowList.deck_edit, guiDsDspAll, GetConvertDeckIdx(guiDsDspAll.GetSelectIdx()), guiDsDspAll.GetSelectIdx(), 1.0f);
					}
					else {
						guiDsDspAll.SetDeckMain(GetMainDeckIdx());
					}
					SetState(eState.start);
				}
				break;
			
			case eState.charaStatus:
			case eState.charaSelectStatus:
				// charaSelectStatus came from the select cover, so closing the status reopens it.
				if (_coverBase[(int)eCover.charaStatus].IsEnd()) {
					if (_state == eState.charaStatus) {
						SetState(eState.start);
					}
					else {
						_coverBase[(int)eCover.charaSelect].Open();
						SetState(eState.charaSelect);
					}
				}
				break;
			
			case eState.charaSelect:
				CcrCharaSelect coverCharaSelect = _coverBase[(int)eCover.charaSelect] as CcrCharaSelect;
				CcharaParam tempCp = coverCharaSelect.GetPushCharaCp();
				// A closed cover wins over a pick made in the same frame.
				if (coverCharaSelect.IsEnd()) {
					SetState(eState.start);
				}
				else if (tempCp != null) {
					bool isInDeck = false;
					_coverBase[(int)eCover.charaSelect].Close();
					Cdeck curJ = CdeckStatus.GetDeck(GetConvertDeckIdx(guiDsDspAll.GetSelectIdx()));
					for (m=0; m<3; ++m) {
						_charaArray[m] = curJ.units[m].charaNo;
						_godArray[m] = curJ.units[m].godNo;
					}
					// The picked character swaps in: if it is already in the deck, that slot gets
					// the target's character. Example: [10,20,30], target 0, picked 30 gives
					// [30,20,10]. A uniqueID of 0 sends the deck unchanged.
					if (tempCp.uniqueID != 0) {
						for (m=0; m<3; ++m) {
							if (curJ.units[m].charaNo == tempCp.uniqueID) {
								isInDeck = true;
								_charaArray[m] = _charaArray[CmenuStatus.SelectDeckGodIdx];
							}
						}
						if (CmenuStatus.SelectDeckGodIdx >= 0 && CmenuStatus.SelectDeckGodIdx < curJ.units.Length) {
							if (_charaArray[CmenuStatus.SelectDeckGodIdx] != tempCp.uniqueID) {
								// Icons change only when a character new to the deck comes in.
								if (!isInDeck) {
									CloadDeckIcon.LoadDeckIconChara(tempCp, true);
									CloadDeckIcon.UnloadDeckIconChara(curJ.units[CmenuStatus.SelectDeckGodIdx].cp);
								}
								_charaArray[CmenuStatus.SelectDeckGodIdx] = tempCp.uniqueID;
							}
						}
					}
					Cserver.SendSetDeck(GetConvertDeckIdx(guiDsDspAll.GetSelectIdx()), _charaArray[0], _charaArray[1], _charaArray[2], _godArray[0], _godArray[1], _godArray[2]);

					SetState(eState.serverWait_deckInfo);
				}
				else {
					tempCp = coverCharaSelect.GetPushCharaStatusCp();
					if (tempCp != null && !IsNotStatusTutorial()) {
						_coverBase[(int)eCover.charaSelect].Close();
						CcharaStatus coverCharaStatus = _coverBase[(int)eCover.charaStatus] as CcharaStatus;
						coverCharaStatus.SetCharaUniqueId(tempCp.uniqueID);
						coverCharaStatus.Open();
						SetState(eState.charaSelectStatus);
					}
				}
				break;
			
			case eState.godStatus:
				if (coverGodStatus.IsEnd()) {
					Cdeck curJ = null;
					curJ = CdeckStatus.GetDeck(GetConvertDeckIdx(guiDsDspAll.GetSelectIdx()));
					// Returns to the mini cover for the same slot, with the god now in it.
					CgodParam lastTempGp = curJ.units[_pressNo].gp;
					coverGodStatusMini.SetGodParam(lastTempGp);
					coverGodStatusMini.Open();
					SetState(eState.godStatusMini);
				}
				break;

			case eState.godStatusMini:
				if (coverGodStatusMini != null && coverGodStatusMini.IsEnd()) {
					Cdeck curK = null;
					// Any other pushNum leaves the state as it is.
					switch (coverGodStatusMini.pushNum) {
						//=================
						// 戻る
						//=================
					case 0:
						SetState(eState.start);
						break;
						//=================
						// 交代
						//=================
					case 3:
						curK = CdeckStatus.GetDeck(GetConvertDeckIdx(guiDsDspAll.GetSelectIdx()));
						CmenuStatus.SelectDeckGodIdx = _pressNo;
						_nextFlow = eFlowList.god_box;
						SetState(eState.start);
						break;
						//=================
						// 詳細
						//=================
					case 1:
						curK = CdeckStatus.GetDeck(GetConvertDeckIdx(guiDsDspAll.GetSelectIdx()));
						CgodParam lastTempGp = curK.units[_pressNo].gp;
						coverGodStatus.SetGodUniqueId(lastTempGp.uniqueID);
						coverGodStatus.Open();
						SetState(eState.godStatus);
						break;
						//=================
						// 外す
						//=================
					case 2:
						curK = CdeckStatus.GetDeck(GetConvertDeckIdx(guiDsDspAll.GetSelectIdx()));
						lastTempGp = curK.units[_pressNo].gp;
						// The removed god's ID goes to the menu status, and the flow moves to
						// training_top with the exception flag set.
						CmenuStatus.SelectGodBoxUniqueID = lastTempGp.uniqueID;
						CmenuStatus.NextFlow = eFlowList.non;
						_nextFlow = eFlowList.training_top;
						SetState(eState.start);

						CsaveData.count++;
						SetExceptionFlow(true);
						break;
					}
				}
				break;
				
			case eState.entrustDlgWait:
				CalcEntrust();
				break;
				
			case eState.keyboard:
				if (Ckeyboard.Instance.IsEnd()) {
					int chgDeck = GetConvertDeckIdx(guiDsDspAll.GetSelectIdx());
					// Phase 0 sends the name once; later frames wait for the server, then show the
					// stored name and re-enable input.
					if (_wait == 0) {
						Cdeck curJ = CdeckStatus.GetDeck(chgDeck);
						string usernameText = Ckeyboard.Instance.InputText;
						// Names are cut to 10 characters, so a 12-character entry keeps its first
						// 10. An unchanged name is not sent.
						if (usernameText.Length > 10) {
							usernameText = usernameText.Substring(0, 10);
						}
						if (!curJ.teamName.Equals(usernameText)) {
							Cserver.SendSetDeckName(chgDeck, usernameText);
						}
						++_wait;
					}
					else if (IsEndServer()) {
						Cdeck curJ = CdeckStatus.GetDeck(chgDeck);
						guiDsDspAll.SetSelectDeckName(curJ.teamName);
						SetState(eState.start);
						_input[(int)eInput.input].Enabled = true;
						_input[(int)eInput.scroll].Enabled = true;
					}
				}
				break;
				
			case eState.webview:
				if (_coverBase[(int)eCover.webview].IsEnd()) {
					SetState(eState.start);
				}
				break;

			case eState.end:
				break;
				
			default :
				break;
		}
		
		// _time grows by the elapsed time every frame, or not at all while paused.
		_time += elapsedTime;
	}

	/// <summary>
	/// GUIの計算をいち早くしたい時用
	/// </summary>
	protected override void CalcGui()
	{
	}

	/// <summary>
	/// FLOW終了処理
	/// </summary>
	protected override void EndFlowProc()
	{
		// 編成に戻る考慮を行う
		CguiDsDspAll gui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiDsDspAll;
		if (gui != null) {
			// Saves the real deck number so Setting starts on this deck next time.
			CgameStatus.deckNo = GetConvertDeckIdx(gui.GetSelectIdx());
		}
		// All inputs are disabled as the flow ends.
		for (int i = 0; i < _input.Length; i++) {
			_input[i].Enabled = false;
		}
	}
}
