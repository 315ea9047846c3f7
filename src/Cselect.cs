/*
 * Runs the deck selection screen as a flow. Init and Term register and remove it with the flow
 * manager, LoadFile starts deck icon loads, and Begin wires the input systems and configures the
 * deck GUI. Each frame, Run fills in any still-empty icon, element and attack sprites once their
 * resources are ready. It then advances a state machine in which idle reads button presses, and
 * the other states wait for the keyboard, a cover or the server before returning to idle.
 * EndFlowProc writes the chosen deck and password back to shared status and disables input, and
 * UnloadFile clears deck textures and releases icons.
 */
using UnityEngine;
using mt;
using mtUI = prironor.ui;
using elrinex;
using elrinex.entity;

public class Cselect : CflowBase
{
	//ステータスステート
	private enum eState
	{
		/// <summary>
		/// Init sets non, and Setting replaces it with idle, so Run's switch matches no case before
		/// Begin has run.
		/// </summary>
		non = -1,

		idle,
		keyboard,
		webview,
		status,
		serverWait,
		end
	}
	private eState _state;
	/// <summary>
	/// Seconds since the last SetState; Run adds the frame delta, or zero while _pause is set.
	/// </summary>
	private float _time = 0;
	private bool _pause = false;

	//次のフロー
	private eFlowList _nextFlow;

	//カバー
	private	enum eCover
	{
		webview,
		godStatus,
		charaStatus,
	}

	//ステートマシン
	private enum	eStateType
	{
		main,
	}

	//Gui
	private enum eGui
	{
		all,
	}

	// valuables
	//--------------------------------------------
	[SerializeField]
	private mtUI.CmtUIEventSystem[] _input = null;			//入力管理
	/// <summary>
	/// Indexes into _input: input drives the main GUI and the left/right pads, and scroll drives
	/// the scroll pad.
	/// </summary>
	private enum eInput{
		input = 0,
		scroll,	
	};

	[SerializeField]
	private CbuttonCtrl _pad;
	[SerializeField]
	private CbuttonCtrl[] _lrPad;

	/// <summary>
	/// Working copy of the password, kept in 0..9999; it is loaded from CmenuStatus in Setting and
	/// written back only in EndFlowProc.
	/// </summary>
	private int _password = 0;

	//--------------------------------------------
	// functions
	//--------------------------------------------
	private bool IsMultiGuestSelect()
	{
		// When select was entered through an exception flow, the flow that started the exception
		// counts as the previous one instead.
		eFlowList prev = _flowMgr.GetPrev();
		if(IsExceptionFlow(eFlowList.select, prev)){
			prev = _flowMgr.GetStartExceptionPrev();
		}
		return (prev == eFlowList.home || prev == eFlowList.multi_select);
	}

	private void OpenChara(int deckNo, int charaNo)
	{
		// Only 10 decks and 3 units per deck are accepted; an out-of-range index returns without
		// opening anything, while the caller still switches to status.
		if(deckNo < 0 || deckNo >= 10){
			return;
		}
		if(charaNo < 0 || charaNo >= 3){
			return;
		}
		Cdeck deck = CdeckStatus.GetDeck(deckNo);
		// _coverBase is indexed by eCover, so this slot must hold a CcharaStatus.
		CcharaStatus status = _coverBase[(int)eCover.charaStatus] as CcharaStatus;
		status.SetCharaUniqueId(deck.units[charaNo].cp.uniqueID);
		status.Open();
	}

	private void OpenGod(int deckNo, int godNo)
	{
		if(deckNo < 0 || deckNo >= 10){
			return;
		}
		if(godNo < 0 || godNo >= 3){
			return;
		}
		Cdeck deck = CdeckStatus.GetDeck(deckNo);
		CgodStatus status = _coverBase[(int)eCover.godStatus] as CgodStatus;
		status.SetGodUniqueId(deck.units[godNo].gp.uniqueID);
		status.Open();
	}
	//--------------------------------------------
	private void SetState(eState state)
	{
		// Every transition restarts the state timer.
		_state = state;
		_time = 0;
	}
	//--------------------------------------------
	//初期設定
	//--------------------------------------------
	private void	Setting()
	{
		//入力有効設定
		_stateMgr[0].SetGuiInput(0, _input[0]);
		// Both input systems must be assigned in the inspector, since indexes 0 and 1 are used
		// directly.
		SetInput(_input[0]);
		SetScrollInput(_input[1]);

		_pad.SetEventSystem(_input[1]);
		_lrPad[0].SetEventSystem(_input[0]);
		_lrPad[1].SetEventSystem(_input[0]);

		//初期ステート設定
		_stateMgr[0].SetState(0, false);

		FadeIn();

		//ステートをセット
		SetState(eState.idle);

		//Gui設定
		CguiDsDspAll gui = _stateMgr[0].GetGui(0) as CguiDsDspAll;

		// Multi layout is used when arriving as a guest from home or multi_select, or when
		// CmenuStatus.multi is set.
		if(IsMultiGuestSelect()
		||	CmenuStatus.multi){
			gui.SetDspType(CguiDsDspAll.eDspType.multi);
			//ヘルプテロップ
			SetTelopID(Cserver.eTelopDisplayID.multiDeckSelect);
		}
		else{
			//ヘルプテロップ
			SetTelopID(Cserver.eTelopDisplayID.deckSelect);

			gui.SetDspType(CguiDsDspAll.eDspType.select);
		}

		// The detail button is hidden when URL master 12 has no path; idle opens the web view with
		// this same id.
		UrlMasterData data = Cserver.GetMasterURL(12L);
		if(data == null || data.path == null || data.path == string.Empty){
			gui.SetHideDetail(true);
		}

		gui.SetScrollPad(_pad);
		gui.SetLRPad(_lrPad);

		// CgameStatus.deckNo is written on exit by EndFlowProc, so the previous selection is
		// restored on return.
		gui.SetStartDeckIdx(CgameStatus.deckNo);

		//デッキアイコンをロード
		CloadDeckIcon.LoadDeckIcon(eFlowList.select, false);
		//デッキ情報を設定
		CloadDeckIcon.SettingAllDeckInfo(eFlowList.select, gui);

		_pad.SetFlickFlg(12);

		_password = CmenuStatus.password;
		gui.SetPassword(CmenuStatus.password);
		gui.SetEnablePassword(CmenuStatus.enablePassword);
	}

	//--------------------------------------------
	//初期化
	//--------------------------------------------
	protected override void Init ()
	{
		// フローマネージャーへ登録
		_flowMgr.AttachFlow(eFlowList.select, this);
		_state = eState.non;
		_time = 0;
		_pause = false;
	}

	//--------------------------------------------
	//終了パラメータセット
	//--------------------------------------------
	protected override void Term()
	{
		// フローマネージャーから削除
		_flowMgr.DetachFlow(eFlowList.select);
	}

	//--------------------------------------------
	// リソースロード開始
	//--------------------------------------------
    protected override void LoadFile()
    {
		//デッキアイコンをロード
		CloadDeckIcon.LoadDeckIcon(eFlowList.select, true);
    }

	//--------------------------------------------
	// リソースアンロード
	//--------------------------------------------
    protected override void UnloadFile()
    {
		CguiDsDspAll gui = _stateMgr[0].GetGui(0) as CguiDsDspAll;

		// Textures are cleared only while the resource manager exists, but the icon release below
		// always runs.
		if(CresourceManager.Instance != null){
			//デッキ情報を削除
			int deckMax = CdeckStatus.GetDeckCount();
			for(int no = 0; no < deckMax; ++no){
				Cdeck deck = CdeckStatus.GetDeck(no);
				for(int i = 0; i < deck.units.Length; ++i){
					gui.SetDeckCharaTex(no, i, null);
					gui.SetDeckGodTex(no, i, null);
				}
			}
		}

		//デッキアイコンをリリース
		CloadDeckIcon.UnloadDeckIcon(eFlowList.select);
	}

	//--------------------------------------------
	// 処理開始
	//--------------------------------------------
	protected override void Begin ()
	{
		Setting();
	}

	//--------------------------------------------
	// 処理中
	//--------------------------------------------
	protected override	void	Run()
	{
		// Pausing zeroes only the delta added to _time; the GUI filling and the state handling
		// below still run.
		float delta = Ctime.GetUpdate();
		if(_pause){
			delta = 0;
		}

		CguiDsDspAll gui = _stateMgr[0].GetGui(0) as CguiDsDspAll;

		//デッキ情報を随時反映
		int deckMax = CdeckStatus.GetDeckCount();
		// Each slot is filled at most once: the IsEmpty checks skip filled slots, and icons wait
		// until their resource reports IsEnd. Units missing gp or cp are skipped.
		for(int no = 0; no < deckMax; ++no){
			Cdeck deck = CdeckStatus.GetDeck(no);
			for(int i = 0; i < deck.units.Length; ++i){
				Cunit	unit = deck.units[i];
				if(unit == null || unit.gp == null || unit.cp == null){
					continue;
				}
				// The true flag pairs with the chara setters and false with the god setters.
				if(gui.IsEmptyIcon(no, i, true)
				&&	CresourceManager.Instance.IsEnd(unit.cp.res_icon)){
					gui.SetDeckCharaTex(no, i, CresourceManager.Instance.GetAsset(unit.cp.res_icon) as Sprite);
				}

				if(gui.IsEmptyIcon(no, i, false)
				&&	CresourceManager.Instance.IsEnd(unit.gp.res_icon)){
					gui.SetDeckGodTex(no, i, CresourceManager.Instance.GetAsset(unit.gp.res_icon) as Sprite);
				}

				if(gui.IsEmptyElement(no, i, true)){
					ElementMasterData element = Cserver.GetMasterElement(unit.cp.elementID);
					if(element != null && element.resourceId != null){
						// Only the first entry of the element's resourceId list is used as the
						// sprite.
						gui.SetCharaElementSpr(no, i, CresourceManager.Instance.GetAsset((int)element.resourceId[0]) as Sprite);
					}
				}

				if(gui.IsEmptyElement(no, i, false)){
					ElementMasterData element = Cserver.GetMasterElement(unit.gp.elementID);
					if(element != null && element.resourceId != null){
						gui.SetGodElementSpr(no, i, CresourceManager.Instance.GetAsset((int)element.resourceId[0]) as Sprite);
					}
				}

				// The main attack icon comes from gp.strID and the sub icon from gp.coopStrID; a
				// gameResourceId of 0 leaves the slot empty.
				if(gui.IsEmptyMainAtk(no, i)){
					AttackMasterData attack = Cserver.GetMasterAttack(unit.gp.strID);
					if(attack != null && attack.gameResourceId != 0){
						gui.SetAtkMainIcon(no, i, CresourceManager.Instance.GetAsset((int)attack.gameResourceId) as Sprite);
					}
				}

				if(gui.IsEmptySubAtk(no, i)){
					AttackMasterData attack = Cserver.GetMasterAttack(unit.gp.coopStrID);
					if(attack != null && attack.gameResourceId != 0){
						gui.SetAtkSubIcon(no, i, CresourceManager.Instance.GetAsset((int)attack.gameResourceId) as Sprite);
					}
				}
			}
		}

		switch(_state){
		case eState.idle:
			//終了
			if(gui != null){
				// The checks run in priority order, so at most one action is handled per frame:
				// cancel, return, set main, key, detail, god push/press, then chara push/press.
				int btn = gui.GetMenuCtrl().GetPushBtn();
				if(btn == (int)CguiMenuCtrl.eMenu.cancel){
					// Cancel goes back to multi_select for a guest, to multi_room in multi mode,
					// and otherwise on to helper_select.
					if(IsMultiGuestSelect()){
						EndProc(eFlowList.multi_select);
						SetState(eState.end);
					}
					else{
						if(CmenuStatus.multi){
							EndProc(eFlowList.multi_room);
							SetState(eState.end);
						}
						else{
							// アシスト選択へ遷移
							EndProc(eFlowList.helper_select);
							SetState(eState.end);
						}
					}
				}
				else if(btn == (int)CguiMenuCtrl.eMenu.returnBtn){
					EndProc(eFlowList.deck_edit);
					SetState(eState.end);
				}
				else if(gui.IsPushMain()){
					//メインに設定
					int idx = gui.GetSelectIdx();
					// A request is sent only when the selected deck differs from the current main
					// deck; otherwise the state stays idle.
					if(idx != CuserStatus.GetUserData().mainDeck){
						Cserver.SendSetDeckMain(idx);
						SetState(eState.serverWait);
					}
				}
				else if(btn == (int)CguiMenuCtrl.eMenu.key){
					// The keyboard is prefilled with four zero-padded digits (42 becomes "0042"),
					// and both input systems are disabled until it closes.
					Ckeyboard.Instance.Open(_password.ToString("D4"), "", TouchScreenKeyboardType.NumberPad, false);
					_input[(int)eInput.input].Enabled = false;
					_input[(int)eInput.scroll].Enabled = false;
					SetState(eState.keyboard);
				}
				else if(gui.IsPushDetailBtn()){
					//デッキブログ
					CwebViewManager webView = _coverBase[(int)eCover.webview] as CwebViewManager;
					webView.SetUrlId(12L);
					webView.Open();
					SetState(eState.webview);
				}
				else if(gui.GetPushGod() != -1){
					OpenGod(gui.GetSelectIdx(), gui.GetPushGod());
					SetState(eState.status);
				}
				else if(gui.GetPressGod() != -1){
					OpenGod(gui.GetSelectIdx(), gui.GetPressGod());
					// The press variants clear the stored press after use; the push variants do
					// not.
					gui.ClearPressGodBtn();
					SetState(eState.status);
				}
				else if(gui.GetPushChara() != -1){
					OpenChara(gui.GetSelectIdx(), gui.GetPushChara());
					SetState(eState.status);
				}
				else if(gui.GetPressChara() != -1){
					OpenChara(gui.GetSelectIdx(), gui.GetPressChara());
					gui.ClearPressCharaBtn();
					SetState(eState.status);
				}
			}
			break;

		case eState.keyboard:
			if(Ckeyboard.Instance.IsEnd()){
				int num = -1;
				// Only integers in 0..9999 are accepted; for example "0042" becomes 42, while
				// "12345" or non-numeric text leaves the password unchanged. Either way, input is
				// re-enabled.
				if(int.TryParse(Ckeyboard.Instance.InputText, out num)
				&&	num >= 0 && num < 10000){
					_password = num;
					gui.SetPassword(_password);
				}
				_input[(int)eInput.input].Enabled = true;
				_input[(int)eInput.scroll].Enabled = true;
				SetState(eState.idle);
			}
			break;

		case eState.serverWait:
			if(IsEndServer()){
				// The main deck mark is refreshed from the user data after the reply, not from the
				// index that was sent.
				gui.SetDeckMain(CuserStatus.GetUserData().mainDeck);
				SetState(eState.idle);
			}
			break;

		case eState.webview:
			if(_coverBase[(int)eCover.webview].IsEnd()){
				SetState(eState.idle);
			}
			break;

		case eState.status:
			// Both status covers must report ended before idle resumes, whichever one was opened.
			if(_coverBase[(int)eCover.godStatus].IsEnd()
			&&	_coverBase[(int)eCover.charaStatus].IsEnd()){
				SetState(eState.idle);
			}
			break;

		// EndProc was already called when this state was set, so nothing more is needed.
		case eState.end:
			// nonothig
			break;
		}
		_time += delta;
	}

	//--------------------------------------------
	// gui計算
	//--------------------------------------------
	protected override	void	CalcGui()
	{
	}

	//--------------------------------------------
	// 終了処理
	//--------------------------------------------
	protected override void	EndFlowProc ()
	{
		// The selection and password are saved only if the GUI exists, but input is disabled in
		// every case.
		CguiDsDspAll gui = _stateMgr[0].GetGui(0) as CguiDsDspAll;
		if(gui != null){
			CgameStatus.deckNo = gui.GetSelectIdx();
			CmenuStatus.password = _password;
			CmenuStatus.enablePassword = gui.GetEnablePassword();
		}

		//入力無効設定
		for(int i = 0; i < _input.Length; ++i){
			_input[i].Enabled = false;
		}
	}
}
