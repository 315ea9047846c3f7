/*
 * Drives the training hub screen as a per-frame state machine built on CflowBase. LoadFile queues
 * status, element and frame assets for the current deck's three gods, and UnloadFile releases the
 * same set. Begin wires the input systems, fills the deck panel and picks the starting panel. Run
 * polls buttons every frame: the top panel opens a god's status cover or slides to the menu panel,
 * and the menu sets CmenuStatus.NextFlow for the chosen training and leaves through the god box.
 * Panel slides are timed with _time and _wait, and all input is disabled while a slide or exit is
 * in progress.
 */
using UnityEngine;

public class CtrainingTop : CflowBase {
	private enum eState {
		non = -1,
		top = 0,
		menu,
		statusWait,
		status,
		exceptionMenu,
		end,
	}

	private enum eGui {
		top = 0,
		menu,
		num,
	}

	private enum eInput {
		input = 0,
		scroll,
	}

	private enum eCover {
		godStatus = 0,
	}

	private enum eStateType {
		main = 0,
	}

	private eState		_state;


	/// <summary>
	/// Sub-step within a state: 0 accepts button input, 1 waits for a panel slide or cover to
	/// finish. SetState resets it to 0.
	/// </summary>
	private byte		_wait;
	/// <summary>
	/// Grows by Ctime.GetUpdate() at the end of each Run and stays frozen while _pause is set.
	/// SetState resets it, so the 0.4 and 0.5 thresholds count from the last state change or
	/// explicit reset.
	/// </summary>
	private float		_time;

	/// <summary>
	/// Any value other than non at the end of Run triggers EndProc and the end state in that same
	/// frame.
	/// </summary>
	private eFlowList	_nextFlow;
	[SerializeField]
	private CbuttonCtrl	_scrollPad;
	private bool		_pause;
	[SerializeField]
	private prironor.ui.CmtUIEventSystem[]	_input;

	/// <summary>
	/// Deck slot 0 to 2 whose status cover is shown. It is derived from the pressed button index
	/// minus god01.
	/// </summary>
	private int			_dispDeckIdx;

	//-----------------------------------------------

	private bool		_effect;

	/// <summary>
	/// Both menu states use the strong texture and the training-button telop, but only menu locks
	/// the base back button. States without a case (statusWait, status, end) keep the current
	/// texture and telop and clear the lock. _effect is only ever set to true here, and it is
	/// pushed to the background on every call.
	/// </summary>
	private void SetState(eState state) {
		bool lock1 = false;
		switch(state) {
		case eState.menu:
			SetContainTexture(CguiCoCont.eTexture.strong);
			SetTelopID(Cserver.eTelopDisplayID.trainingBtn);
			_effect = true;
			lock1 = true;
			break;
		case eState.exceptionMenu:
			SetContainTexture(CguiCoCont.eTexture.strong);
			SetTelopID(Cserver.eTelopDisplayID.trainingBtn);
			_effect = true;
			break;
		case eState.top:
			SetContainTexture(CguiCoCont.eTexture.kunrenjyo);
			SetTelopID(Cserver.eTelopDisplayID.trainingTop);
			_effect = true;
			break;
		}
		CguiBgTraining bg = _flowMgr.GetDispBgObject() as CguiBgTraining;
		if (bg != null) {
			bg.SetEffect(_effect);
		}
		SetBaseBackLock(lock1);
		_state	= state;
		_wait	= 0;
		_time	= 0;
	}

	//--------------------

	private void LoadDeckGod(int deckNo) {
		Cdeck deck = CdeckStatus.GetDeck(deckNo);
		for (int i = 0; i < 3; i++) {
			CresourceManager.Instance.Load(deck.units[i].gp.res_status, true, true, -1);
			elrinex.entity.ElementMasterData elementData = Cserver.GetMasterElement(deck.units[i].gp.elementID);
			if(elementData != null && elementData.resourceId != null) {
				if(elementData.resourceId.Length > 0) {
					CresourceManager.Instance.Load((int)elementData.resourceId[0], true, true, -1);
				}
				if(elementData.resourceId.Length > 5) {
					elrinex.entity.RarityMasterData rarityData = Cserver.GetMasterRarity(deck.units[i].gp.godRarityID);
					if(rarityData != null) {
						if(rarityData.starNum > 3)	CresourceManager.Instance.Load((int)elementData.resourceId[4], true, true, -1);
						else						CresourceManager.Instance.Load((int)elementData.resourceId[5], true, true, -1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills each slot's god ID, star count, name and kana. The star count is 0 when no rarity
	/// entry exists. Sprites are set to null so that Run assigns them once their assets finish
	/// loading.
	/// </summary>
	private void SettingDeckInfo(int deckNo, bool async) {
		CguiTrToDspTop	gui = _stateMgr[0].GetGui((int)eGui.top) as CguiTrToDspTop;
		Cdeck deck = CdeckStatus.GetDeck(deckNo);
		for(int i = 0; i < 3; ++i) {
			elrinex.entity.RarityMasterData rarityData = Cserver.GetMasterRarity(deck.units[i].gp.godRarityID);
			int	starNum = 0;
			if(rarityData != null) {
				starNum = rarityData.starNum;
			}
			gui.SetGodInfo(i, deck.units[i].gp.godID, starNum, deck.units[i].gp.name, deck.units[i].gp.kana, null, null);
			gui.SetGodSprite(i, null);
		}
	}

	/// <summary>
	/// Returns early when no resource manager instance exists. Otherwise it clears each slot's
	/// sprite before unloading the same assets LoadDeckGod loaded.
	/// </summary>
	private void UnloadDeckInfo(int deckNo) {
		if(CresourceManager.Instance == null)	return;
		CguiTrToDspTop	gui = _stateMgr[0].GetGui((int)eGui.top) as CguiTrToDspTop;
		Cdeck deck = CdeckStatus.GetDeck(deckNo);
		for(int i = 0; i < 3; ++i) {
			gui.SetGodSprite(i, null);
			CresourceManager.Instance.Unload(deck.units[i].gp.res_status, true);
			elrinex.entity.ElementMasterData elementData = Cserver.GetMasterElement(deck.units[i].gp.elementID);
			if(elementData != null && elementData.resourceId != null) {
				if(elementData.resourceId.Length > 0) {
					CresourceManager.Instance.Unload((int)elementData.resourceId[0], true);
				}
				if(elementData.resourceId.Length > 5) {
					elrinex.entity.RarityMasterData rarityData = Cserver.GetMasterRarity(deck.units[i].gp.godRarityID);
					if(rarityData != null) {
						if(rarityData.starNum > 3)	CresourceManager.Instance.Unload((int)elementData.resourceId[4], true);
						else						CresourceManager.Instance.Unload((int)elementData.resourceId[5], true);
					}
				}
			}
		}
	}

	//--------------------

	private bool	NotEnterCalc(long godUniq, eFlowList nextFlow) {
		bool	noFlag = false;

		if(godUniq != 0) {	//NULL防止
			int	changeNo = 0;
			CgodParam	godParam = CgodBox.Instance.GetParam(godUniq);
			elrinex.entity.GodMasterData godMast = godParam.masterData;
			int	nextGodID = 0;
			if(godMast != null)
				nextGodID = (int)godMast.evolAfterId;
			elrinex.entity.RarityMasterData rarityMast = Cserver.GetMasterRarity(godParam.godRarityID);
			int limitMax	= 0;
			int	overMax		= 0;
			int	virtueMax	= 0;
			if(rarityMast != null) {
				// The level cap depends on the current over count. For example, with levelMax of
				// length 4, overMax becomes 3, and a god at over 3 is blocked from training_limit.
				limitMax = rarityMast.levelMax[godParam.over];
				overMax = rarityMast.levelMax.Length-1;
				virtueMax = rarityMast.virtueMax;
			}

			switch(nextFlow) {
			case eFlowList.training_strong:
			case eFlowList.mix:
				if(godParam.lv >= limitMax) {
					changeNo = 376;	//強化
					noFlag = true;
				}
				break;
			case eFlowList.training_evolve:
				if(nextGodID == 0) {
					changeNo = 377;	//進化
					noFlag = true;
				}
				break;
			case eFlowList.training_limit:
				if(godParam.over >= overMax) {
					changeNo = 378;	//限界突破
					noFlag = true;
				}
				break;
			case eFlowList.training_virtue:
				if(godParam.virtue >= virtueMax) {
					changeNo = 379;	//守護神配置転換
					noFlag = true;
				}
				break;
			default:
				break;
			}

			//強化・変更できない時はダイアログ出す
			if(noFlag) {
				ClearDialogInfo();
				RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(changeNo), new sDlgConvBtnInfo[] {
					new sDlgConvBtnInfo((int)0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
				});
				StartDialog(-900f);
			}
		}
		return noFlag;
	}

	//--------------------

	private void Setting() {
		SetInput(_input[(int)eInput.input]);
		SetScrollInput(_input[(int)eInput.scroll]);

		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.top, _input[(int)eInput.input]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.menu, _input[(int)eInput.input]);

		_scrollPad.SetEventSystem(_input[(int)eInput.scroll]);

		CguiTrToDspTop	guiTop = _stateMgr[(int)eStateType.main].GetGui((int)eGui.top) as CguiTrToDspTop;
		CguiTrToDspMenu	guiMenu = _stateMgr[(int)eStateType.main].GetGui((int)eGui.menu) as CguiTrToDspMenu;

		guiTop.SetScrollPad(_scrollPad);
		// Campaign markers are set only when the home response, its main data and its campaign
		// type array all exist. A non-empty array turns on the top update icon.
		if(CmenuStatus.homeResponse != null && CmenuStatus.homeResponse.mainData != null && CmenuStatus.homeResponse.mainData.campaignType != null) {
			guiTop.SetUpdateIcon((CmenuStatus.homeResponse.mainData.campaignType.Length > 0));

			guiMenu.SetCampainFlag((int)CguiTrToDspMenu.eBtnIdx.strong,			CmenuUtility.GetCampainFlag(CmenuStatus.homeResponse, CmenuUtility.eCampainPlace.strong));
			guiMenu.SetCampainFlag((int)CguiTrToDspMenu.eBtnIdx.evolve,			CmenuUtility.GetCampainFlag(CmenuStatus.homeResponse, CmenuUtility.eCampainPlace.evolve));
			guiMenu.SetCampainFlag((int)CguiTrToDspMenu.eBtnIdx.limit,	CmenuUtility.GetCampainFlag(CmenuStatus.homeResponse, CmenuUtility.eCampainPlace.limit));
			guiMenu.SetCampainFlag((int)CguiTrToDspMenu.eBtnIdx.skill,		CmenuUtility.GetCampainFlag(CmenuStatus.homeResponse, CmenuUtility.eCampainPlace.skill));
			guiMenu.SetCampainFlag((int)CguiTrToDspMenu.eBtnIdx.virtue,			CmenuUtility.GetCampainFlag(CmenuStatus.homeResponse, CmenuUtility.eCampainPlace.virtue));
			guiMenu.SetCampainFlag((int)CguiTrToDspMenu.eBtnIdx.offering,			CmenuUtility.GetCampainFlag(CmenuStatus.homeResponse, CmenuUtility.eCampainPlace.offering));
		}

		SettingDeckInfo(CgameStatus.deckNo, false);

		FadeIn(0.25f);
		if(_flowMgr.GetPrev() == eFlowList.god_box && CmenuStatus.NextFlow != eFlowList.non) {
			_stateMgr[(int)eStateType.main].SetState((int)eGui.menu, false);
			SetState(eState.menu);
		}
		else if(_flowMgr.GetExceptionPrevFlow() != eFlowList.non) {
			_stateMgr[(int)eStateType.main].SetState((int)eGui.menu, false);
			SetState(eState.exceptionMenu);
		}
		else {
			_stateMgr[(int)eStateType.main].SetState((int)eGui.top, false);
			SetState(eState.top);
		}
		// NextFlow is consumed here, after it has chosen the panel, so it cannot steer a later
		// entry.
		CmenuStatus.NextFlow = eFlowList.non;

		//例外発生以外はクリア
		if(_flowMgr.GetExceptionPrevFlow() == eFlowList.non) {
			// On the exception path the selected god is kept, because exceptionMenu passes it to
			// NotEnterCalc.
			CmenuStatus.SelectGodBoxUniqueID = 0;
		}
	}

	//--------------------------------------

	protected override void Init() {
		_flowMgr.AttachFlow(eFlowList.training_top, this);

		//状態初期化
		_state	= eState.non;
		_time	= 0;
		_wait	= 0;
		_nextFlow	= eFlowList.non;

		_pause		= false;
	}

	protected override void UnloadFile() {
		UnloadDeckInfo(CgameStatus.deckNo);
	}

	protected override void Term() {
		// The background effect is turned off only when no follow-on flow is pending, so leaving
		// for the god box on the way to a training keeps it running.
		if(CmenuStatus.NextFlow == eFlowList.non) {
			CguiBgTraining bg = _flowMgr.GetDispBgObject() as CguiBgTraining;
			if(bg != null) {
				bg.SetEffect(false);
			}
		}

		_flowMgr.DetachFlow(eFlowList.training_top, false);
	}

	//--------------------------------------

	protected override void RequestServer() {
		Cserver.RequestGodCompTop();
	}

	protected override void SettingServerInfo() {
		// Stores the comp-top data from the RequestServer call in CmenuStatus for later screens.
		CmenuStatus.compTopData = Cserver.godResponse.compTopData;
	}

	protected override void LoadFile() {
		LoadDeckGod(CgameStatus.deckNo);
	}

	protected override void Begin() {
		Setting();
	}

	protected override void Run() {
		// Frame delta used to advance _time. Pausing sets it to 0, which freezes every timed
		// transition.
		float anmSpeed = Ctime.GetUpdate();
		if(_pause)	anmSpeed = 0;

		CguiTrToDspTop	gui0 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.top) as CguiTrToDspTop;
		CguiTrToDspMenu	gui1 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.menu) as CguiTrToDspMenu;

		int btn = -1;
		int i;

		//デッキを見ながら状態が変わったとき用
		Cdeck deck = CdeckStatus.GetDeck(CgameStatus.deckNo);
		// Every frame, each slot whose sprite is still empty gets it once its asset reports
		// loaded. Element and frame sprites are set again while either one is empty, using the
		// same resourceId indices as LoadDeckGod.
		for(i = 0; i < 3; i++) {
			if(gui0.IsEmptySpr(i) && CresourceManager.Instance.IsEnd(deck.units[i].gp.res_status, false)) {
				gui0.SetGodSprite(i, CresourceManager.Instance.GetAsset(deck.units[i].gp.res_status) as Sprite);
			}
			if(gui0.IsEmptyElement(i) || gui0.IsEmptyFrame(i)) {
				elrinex.entity.ElementMasterData elementData = Cserver.GetMasterElement(deck.units[i].gp.elementID);
				if(elementData != null && elementData.resourceId != null) {
					if(elementData.resourceId.Length > 0) {
						gui0.SetElementSpr(i, CresourceManager.Instance.GetAsset((int)elementData.resourceId[0]) as Sprite);
					}
					if(elementData.resourceId.Length > 5) {
						elrinex.entity.RarityMasterData rarityData = Cserver.GetMasterRarity(deck.units[i].gp.godRarityID);
						if(rarityData != null) {
							if(rarityData.starNum > 3)
								gui0.SetFrameSpr(i, CresourceManager.Instance.GetAsset((int)elementData.resourceId[4]) as Sprite);
							else
								gui0.SetFrameSpr(i, CresourceManager.Instance.GetAsset((int)elementData.resourceId[5]) as Sprite);
						}
					}
				}
			}
		}

		switch(_state) {
		case eState.top:
			if(_wait == 0) {
				// godBox and deckEdit set _nextFlow directly, so the flow ends at the bottom of
				// this Run call.
				btn = gui0.GetMenuCtrl().GetPushBtn();
				switch(btn) {
				case (int)CguiTrToDspTop.eBtnIdx.godBox:		_nextFlow = eFlowList.god_box; break;
				case (int)CguiTrToDspTop.eBtnIdx.deckEdit:	_nextFlow = eFlowList.deck_edit; break;
				case (int)CguiTrToDspTop.eBtnIdx.menu:
					// Starts the slide to the menu panel with every input disabled. After 0.5 of
					// _time in _wait 1, the state becomes menu and input is enabled again.
					_wait = 1;
					_time = 0;
					_stateMgr[(int)eStateType.main].SetState((int)eGui.menu, false);
					for(i = 0; i < _input.Length; i++) {
						_input[i].Enabled = false;
					}
					break;
				case (int)CguiTrToDspTop.eBtnIdx.god01:
				case (int)CguiTrToDspTop.eBtnIdx.god02:
				case (int)CguiTrToDspTop.eBtnIdx.god03:
					// god01 to god03 are consecutive, so the subtraction gives 0 to 2; for
					// example, god02 gives 1. If the info panel shows a different slot, statusWait
					// delays the cover by 0.4 while the switch plays.
					_dispDeckIdx = btn - (int)CguiTrToDspTop.eBtnIdx.god01;
					if(gui0.GetInfoIdx() != _dispDeckIdx) {
						//切り替えた時はすぐに表示せず、切り替え演出終わってから
						SetState(eState.statusWait);
					}
					else {
						SetState(eState.status);
					}
					break;
				default:
					break;
				}
				//押下なしで長押しありの場合も情報ポップアップを出す
				if(btn == -1) {
					// A long press is checked only when nothing was pushed this frame. ClearBtn
					// stops the same long press from being reported again.
					btn = gui0.GetMenuCtrl().GetLongPressBtn();
					switch(btn) {
					case (int)CguiTrToDspTop.eBtnIdx.god01:
					case (int)CguiTrToDspTop.eBtnIdx.god02:
					case (int)CguiTrToDspTop.eBtnIdx.god03:
						gui0.GetMenuCtrl().ClearBtn(btn);
						_dispDeckIdx = btn - (int)CguiTrToDspTop.eBtnIdx.god01;
						SetState(eState.status);
						break;
					}
				}
			}
			else if(_wait == 1) {
				if(_time > 0.5f) {
					SetState(eState.menu);
					for(i = 0; i < _input.Length; i++) {
						_input[i].Enabled = true;
					}
				}
			}
			break;
		case eState.statusWait:
			if(_time > 0.4f) {
				SetState(eState.status);
			}
			break;
		case eState.status:
			if(_wait == 0) {
				// The range check protects the deck.units index. The cover is opened once while
				// _wait is 0, and the state returns to top when the cover reports it has ended.
				if(_dispDeckIdx >= 0 && _dispDeckIdx < 3) {
					CgodStatus	gui = _coverBase[(int)eCover.godStatus] as CgodStatus;
					gui.SetGodParam(deck.units[_dispDeckIdx].gp);
					gui.Open();
				}
				_wait = 1;
			}
			else if(_coverBase[(int)eCover.godStatus].IsEnd()) {
				SetState(eState.top);
			}
			break;
		case eState.menu:
		case eState.exceptionMenu:
			if(_wait == 0) {
				btn = gui1.GetMenuCtrl().GetPushBtn();
				switch(btn) {
				// Each training button stores its destination in NextFlow and leaves through
				// god_box to pick a god; strong maps to mix. The skill button sets neither value,
				// so pressing it causes no transition.
				case (int)CguiTrToDspMenu.eBtnIdx.strong:				//強化
					CmenuStatus.NextFlow = eFlowList.mix;
					_nextFlow = eFlowList.god_box;
					break;
				case (int)CguiTrToDspMenu.eBtnIdx.evolve:				//進化
					CmenuStatus.NextFlow = eFlowList.training_evolve;
					_nextFlow = eFlowList.god_box;
					break;
				case (int)CguiTrToDspMenu.eBtnIdx.limit:	//限界突破
					CmenuStatus.NextFlow = eFlowList.training_limit;
					_nextFlow = eFlowList.god_box;
					break;
				case (int)CguiTrToDspMenu.eBtnIdx.skill:			//アクティブスキル
					break;
				case (int)CguiTrToDspMenu.eBtnIdx.virtue:				//守護神配置転換
					CmenuStatus.NextFlow = eFlowList.training_virtue;
					_nextFlow = eFlowList.god_box;
					break;
				case (int)CguiTrToDspMenu.eBtnIdx.offering:			//神への供物
					CmenuStatus.NextFlow = eFlowList.training_offering;
					_nextFlow = eFlowList.god_box;
					break;
				}

				// The back button is read only in the normal menu, so exceptionMenu has no back
				// route here. Going back uses the same 0.5 slide with input disabled.
				if(_nextFlow == eFlowList.non && _state == eState.menu) {
					//戻る
					if(GetPushBackBtn() != -1) {
						_wait = 1;
						_time = 0;
						_stateMgr[(int)eStateType.main].SetState((int)eGui.top, false);
						for(i = 0; i < _input.Length; i++) {
							_input[i].Enabled = false;
						}
					}
				}
				//強化・変更できない時はダイアログ出す
				else if(_nextFlow != eFlowList.non && _state == eState.exceptionMenu) {
					// In exceptionMenu, the chosen training is checked against the god already
					// selected. If it is blocked, both flows are cleared so that only the dialog
					// appears.
					if(NotEnterCalc(CmenuStatus.SelectGodBoxUniqueID, CmenuStatus.NextFlow)) {
						_nextFlow = eFlowList.non;
						CmenuStatus.NextFlow = eFlowList.non;
					}
				}
			}
			else if(_wait == 1) {
				if(_time > 0.5f) {
					SetState(eState.top);
					for(i = 0; i < _input.Length; i++) {
						_input[i].Enabled = true;
					}
				}
			}
			break;
		default:
			break;
		}

		if(_nextFlow != eFlowList.non) {
			//例外flowから遷移するとき
			if(_state == eState.exceptionMenu) {
				// From exceptionMenu the god is already selected, so the flow goes straight to the
				// training in NextFlow instead of god_box.
				_nextFlow = CmenuStatus.NextFlow;
			}

			EndProc(_nextFlow, 0.3f, 0.25f, true);
			_nextFlow = eFlowList.non;
			// Input is disabled and the state becomes end, which no case handles, so no further
			// buttons are processed while EndProc runs.
			for(i = 0; i < _input.Length; i++) {
				_input[i].Enabled = false;
			}
			SetState(eState.end);
		}
		// Added after the state handling, so a state entered this frame starts the next frame with
		// one delta already counted.
		_time += anmSpeed;
	}

	protected override void CalcGui() {

	}
}
