/*
 * Drives a menu flow in which the player picks an ikesu from a paged list, then one of its gates,
 * then solo or multi, and then hands control to the next flow. Begin calls Setting once. Setting
 * reads Cserver.areaResponse, sorts it by areaId, queues icon loads and fills the first page
 * through IkesuSetting, and it can also open the gate list directly or start an unlock effect. Run
 * is then called each frame and switches on _state, while SetState resets _wait and _time so each
 * state times itself from entry. Shared fields such as _areaData, _areaIdx, _ikesuNumber and
 * _unloadID carry the player's choices from one state to the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using prironor.ui;

using elrinex.entity;

/// <summary>
/// Overrides the CflowBase hooks: Init, Term, Begin, Run, CalcGui, EndFlowProc, LoadFile,
/// UnloadFile and RequestServer. Init resets the fields below, and Setting and the Run states fill
/// them.
/// </summary>
public class Cgate : CflowBase
{
	/// <summary>
	/// Indices into the GUI list of the main state manager, _stateMgr[eStateType.main].
	/// </summary>
	private enum eGui
	{
		ikesu,
		gate,
		change,
		bar1,
		bar2,
		schedule,
		bg,
		number,
		sms,
		team,

		num,
	}
	/// <summary>
	/// Indices into _input, and also used as indices into _pad.
	/// </summary>
	private enum eInput
	{
		main,
		scroll,
	}
	/// <summary>
	/// Indices into _coverBase: the schedule cover and the boss status cover.
	/// </summary>
	private enum eCover
	{
		schedule,
		boss,
	}
	/// <summary>
	/// Indices into the GUI list of the effect state manager, _stateMgr[eStateType.eff].
	/// </summary>
	private enum eEffGui
	{
		chain,
		text,
		camera,
	}
	/// <summary>
	/// Values held in _state. non is -1, so ikesu is 0. The ordinals of gate, boss, boss2 and sms
	/// are also cast to int and passed to the main state manager's SetState, so reordering these
	/// members changes which GUI state is shown.
	/// </summary>
	private enum eState
	{
		non	= -1,

		ikesu,
		boss,
		gate,
		boss2,
		sms,
		schedule,
		schedule_end,
		button,
		eff_set,		// エフェクト準備
		eff_time,		// エフェクトまでの待ち
		eff,			// エフェクト開始
		eff_end,		// エフェクト終了
		empty,			// イケスが無いとき
		ap_add,			// イケスの営業時間のメッセージ
		use_item,		// イケス営業時間のアイテム購入
		stamina,		// APアイテム購入リクエスト
		use_wait,		// APアイテム購入待ち
		schedule_boss,
		start,			// 終了までの待ち
		end,
	}
	/// <summary>
	/// Indices into _stateMgr: main is 0 and eff is 1. EndFlowProc uses the literal 1 for the eff
	/// manager.
	/// </summary>
	private enum eStateType
	{
		main,
		eff,
	}

	// Member
	private CguiHoPrmStatus.sNoticeStrInfo[]		c_strInfo;
	/// <summary>
	/// Index into _areaData of the first entry on the current page. Setting derives it as a
	/// multiple of cDispNum, and paging moves it in steps of cDispNum.
	/// </summary>
	private int										_ikesuNumber;
	/// <summary>
	/// Last valid index of _areaData, so Count - 1. Paging wraps against it.
	/// </summary>
	private int										_ikesuMax;
	private eState									_state;
	/// <summary>
	/// Used by the start state so that EndProc runs one frame after that state is entered.
	/// </summary>
	private byte									_wait;
	/// <summary>
	/// Seconds since the last SetState. Run adds dt to it at its end.
	/// </summary>
	private float									_time;
	/// <summary>
	/// While true, Run uses a dt of 0, which freezes _time and every timed state.
	/// </summary>
	private bool									_pause;
	/// <summary>
	/// Set when the list has at most one entry or the first short name is empty. SetState then
	/// keeps the number GUI hidden on every change.
	/// </summary>
	private bool									_hideNumber;
	/// <summary>
	/// Set by Setting when IsOnlyFirstGate is true. SetState then hides the schedule GUI on every
	/// change.
	/// </summary>
	private bool									_hideSchedule;
	/// <summary>
	/// Page slot whose new mark was cleared when its gates were opened. It is -1 when SetIkesuNew
	/// returned false, and then nothing is restored on return.
	/// </summary>
	private int										_selectIkesu;
	private	List<AreaData>							_areaData;		// イケス、ゲート、難易度、ミッション情報
	private long[]									_enableCampaign;// 期間限定キャンペーン適用ID
	/// <summary>
	/// Index into _areaData of the ikesu whose gates are listed. The gate state reads gate data and
	/// the area id through it.
	/// </summary>
	private int										_areaIdx;
	/// <summary>
	/// Index into _areaData of the first area with both animePlayFlag and initPlayPossibleFlag set.
	/// This is the target of the unlock effect.
	/// </summary>
	private int										_animIdx;
	/// <summary>
	/// Page slot of the effect target, clamped to at most 3. It is -1 when no effect keyframe is
	/// running or once a press has stopped it.
	/// </summary>
	private int										_animPos;
	/// <summary>
	/// Flow handed to EndProc by the start state.
	/// </summary>
	private eFlowList								_nextFlow;
	/// <summary>
	/// State entered by the button state after its 0.3 second delay.
	/// </summary>
	private eState									_nextState;
	private CguiCoCont.eTexture						_contTex;
	private Cserver.eTelopDisplayID					_telop;
	/// <summary>
	/// Index in the sorted _areaData of CmenuStatus.selectIkesuId. Init sets it to -1, and it stays
	/// -1 when no area matches.
	/// </summary>
	private int										_ikesuIdx;
	/// <summary>
	/// Board resource id set by LoadFile. 0 means nothing was loaded, and then Setting finds no
	/// asset and keeps the default sprites.
	/// </summary>
	private long									_fileID;
	/// <summary>
	/// Item icon resources loaded each time a gate list is opened from Run. They are unloaded when
	/// the player goes back to the ikesu list and again in UnloadFile.
	/// </summary>
	private List<int>								_unloadID;
	/// <summary>
	/// Item id and count picked by the AP shortfall search. The use_item and use_wait states read
	/// it.
	/// </summary>
	private sItem									_useItem;

	[SerializeField] private prironor.ui.CmtUIEventSystem[]	_input	= null;
	/// <summary>
	/// Pad 2 is enabled in sms and disabled in ikesu, and its fix state acts as a back button in
	/// sms.
	/// </summary>
	[SerializeField] private CbuttonCtrl[]				_pad	= null;

	private CmodelCtrl	_bossModel;
	private int			_bossModelID;

	// Const
	private const int	cDispNum	= 10;	// 表示数

	/*
	===========================================================================
	 Public Method
	===========================================================================
	*/
	// コンストラクタ
	public Cgate()
	{
	}

	// ステート変更
	private void SetState(eState state)
	{
		_state = state;
		// Resetting _wait and _time here means that every timed state, and the one-frame delay in
		// the start state, counts from its own entry.
		_wait = 0;
		_time = 0.0f;
		
		CguiIkMnIkesu	gui0 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.ikesu) as CguiIkMnIkesu;
		CguiIkMnGate	gui1 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.gate) as CguiIkMnGate;

		switch (state) {
			case eState.ikesu:
				SetBaseBackLock(false);
				// Only one list scrolls at a time: the ikesu list here and the gate list in the
				// gate state.
				gui0.SetScrollEnabled(true);
				gui1.SetScrollEnabled(false);
				_pad[2].SetBtnEnable(false);
				// _telop must be set before this runs, which is why Setting picks it before
				// calling SetState(ikesu).
				SetTelopID(_telop);
				break;

			case eState.gate:
				SetBaseBackLock(true);
				gui0.SetScrollEnabled(false);
				gui1.SetScrollEnabled(true);
				SetTelopID(Cserver.eTelopDisplayID.ikesuGateSelect);
				break;

			case eState.boss:
				SetBaseBackLock(true);
				break;

			case eState.boss2:
				SetBaseBackLock(true);
				break;

			case eState.sms:
				SetBaseBackLock(true);
				gui1.SetScrollEnabled(false);
				_pad[2].SetBtnEnable(true);
				SetTelopID(Cserver.eTelopDisplayID.ikesuSoloMulti);
				break;
		}

		// Reapplied on every state change so that a number GUI hidden by IkesuSetting stays hidden
		// after GUI state switches.
		_stateMgr[(int)eStateType.main].SetDraw((int)eGui.number, !_hideNumber, 0.0f, false);
		if (_hideSchedule) {
			_stateMgr[(int)eStateType.main].SetDraw((int)eGui.schedule, false, 0.0f, false);
		}
	}

	// セッティング
	private void Setting()
	{
		CikesuSchedule	schedule = _coverBase[(int)eCover.schedule] as CikesuSchedule;

		// ステートGUIに入力インスタンスを設定
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.ikesu, _input[(int)eInput.main]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.gate, _input[(int)eInput.main]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.change, _input[(int)eInput.main]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.schedule, _input[(int)eInput.main]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.bar1, _input[(int)eInput.main]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.bar2, _input[(int)eInput.main]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.number, _input[(int)eInput.main]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.sms, _input[(int)eInput.main]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.team, _input[(int)eInput.main]);
		SetMainMenuInput(_input[(int)eInput.main]);
		SetScrollInput(_input[(int)eInput.scroll]);
		_pad[2].SetEventSystem(_input[(int)eInput.main]);

		_stateMgr[(int)eStateType.main].SetState((int)eGui.ikesu, false);
		// With IsOnlyFirstGate true, the schedule menu buttons are disabled and _hideSchedule
		// keeps the schedule GUI hidden.
		if (IsOnlyFirstGate()) {
			CguiAe	ae = _stateMgr[(int)eStateType.main].GetGui((int)eGui.schedule) as CguiAe;
			ae.GetMenuCtrl().SetBtnEnableAll(false);

			_hideSchedule = true;
		}

		// Moves the boss cover to z -100.
		_coverBase[(int)eCover.boss].transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
		FadeIn(0.25f);

		CguiIkMnIkesu	gui0 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.ikesu) as CguiIkMnIkesu;
		gui0.SetScrollPad(_pad[(int)eInput.main]);
		gui0.SetPadEventSystem(_input[(int)eInput.scroll]);
		CguiIkMnGate	gui1 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.gate) as CguiIkMnGate;
		gui1.SetScrollPad(_pad[(int)eInput.scroll]);
		gui1.SetPadEventSystem(_input[(int)eInput.scroll]);

		CguiCoMnScrollbar gui3 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.bar1) as CguiCoMnScrollbar;
		// bar1 is 700 wide and drives the ikesu list, and bar2 is 450 wide and drives the gate
		// list.
		gui3.SetSize(700);
		gui0.SetScrollBar(gui3.GetScrollBar());

		CguiCoMnScrollbar gui4 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.bar2) as CguiCoMnScrollbar;
		gui4.SetSize(450);
		gui1.SetScrollBar(gui4.GetScrollBar());

		bool			animFlag = false;
		long			animID = 0;
		List<AreaData>	dataList = Cserver.areaResponse.data;
		// _areaData refers to the server response list itself, so the sort below reorders that
		// list in place, and every index stored later refers to the sorted order.
		_areaData = dataList;
		_enableCampaign = Cserver.areaResponse.areaCampaignId;

		// Ascending by areaId. For example, ids 30 and 12 give 30 - 12 = 18 > 0, so 12 comes
		// first.
		dataList.Sort(
			delegate(AreaData a, AreaData b) {
				return (int)a.areaId - (int)b.areaId;	// 引数が大きい場合0以上を返す
			}
		);

		// For each area this queues the enemy ikesu icon, the kind icon and one element icon per
		// true weakPoint. Areas missing from the master data are skipped, but n still counts them.
		for (int n = 0; n < dataList.Count; n++) {
			AreaMasterData	area = Cserver.GetMasterArea(dataList[n].areaId);
			if (area == null) {
				continue;
			}

			EnemyMasterData	enemy = Cserver.GetMasterEnemy(area.enemyId);
			List<int>	file = new List<int>();

			CenemyParam			param = Cserver.CreateEnemyParam(area.enemyId, 1);
			file.Add((int)param.res_ikesu_icon);

			KindMasterData		kind = Cserver.GetMasterKind(param.type);
			if (kind != null) {
				file.Add((int)kind.iconFileId[0]);
			}

			if (enemy != null) {
				// 弱点をアイコンロード
				for (int k = 0; k < enemy.weakPoint.Length; k++) {
					if (enemy.weakPoint[k] == true) {
						ElementMasterData	elmInfo = Cserver.GetMasterElement(Cserver.GetMasterElementID(k));
						file.Add((int)elmInfo.resourceId[0]);
					}
				}
			}
			CloadManager.Instance.AddFileID(file.ToArray());

			// 停滞報告解放
			if (area.animePlayFlag == true && dataList[n].initPlayPossibleFlag == true && animFlag == false) {
				_animIdx = n;
				animFlag = true;
				animID = area.id;
			}

			// Remembers where the previously selected ikesu lands in the sorted list, so the page
			// and slot can be restored.
			if (CmenuStatus.selectIkesuId == area.id) {
				_ikesuIdx = n;
			}
		}

		CloadManager.Instance.InitSetLoadNum(5, true);

		// フェード
		CfadeCtrl	fade = _stateMgr[(int)eStateType.main].GetGui((int)eGui.bg) as CfadeCtrl;
		// Background fade is black at 0.4 alpha over 0.3 seconds.
		fade.SetFadeColor(new Color(0.0f, 0.0f, 0.0f, 0.4f));
		fade.SetMaxTime(0.3f);

		// Types 1, 3, 5 and 4 pick the container texture and telop, and type 4 also hides the
		// schedule button. Any other value leaves _contTex and _telop at their defaults.
		switch (CmenuStatus.ikesuType) {
			case 1:
				_contTex = CguiCoCont.eTexture.ikesu_normal;
				_telop = Cserver.eTelopDisplayID.ikesuNormal;
				break;
			case 3:
				_contTex = CguiCoCont.eTexture.ikesu_day;
				_telop = Cserver.eTelopDisplayID.ikesuWeek;
				break;
			case 5:
				_contTex = CguiCoCont.eTexture.ikesu_eve;
				_telop = Cserver.eTelopDisplayID.ikesuEvent;
				break;
			case 4:
				_contTex = CguiCoCont.eTexture.ikesu_gentei;
				_telop = Cserver.eTelopDisplayID.ikesuLimit;
				schedule.SetBtnHide(true);
				break;
		}

		SetState(eState.ikesu);
		CguiCoCont	cont = CmainMenu.Instance.GetStateMgr().GetGui((int)CmainMenu.eGui.contain) as CguiCoCont;
		schedule.SetCont(cont);
		SetContainTexture(_contTex);

		CguiIkMnNumber	gui5 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.number) as CguiIkMnNumber;

		// 背景切替
		GameObject	boardFile = CresourceManager.Instance.GetAsset((int)_fileID) as GameObject;
		if (boardFile != null) {
			CareaBoardRes	board = boardFile.GetComponent<CareaBoardRes>();
			gui0.SetBoardSprite(board.sp[0], board.sp[1]);
			gui1.SetBoardSprite(board.sp[2], board.sp[3], board.sp[4], board.sp[17]);
			gui1.SetNumSprite(board.sp[5], board.GetNum());
			gui5.SetSprite(0, board.sp[16]);
		}

		int			number = 0;
		_ikesuNumber = 0;
		eFlowList	pre = _flowMgr.GetPrev();
		bool	posSetting = false;
		// Returning from helper_select or shop reopens the gate list of CmenuStatus.selectIkesuId,
		// so the player lands back where they were.
		if (pre == eFlowList.helper_select) {		// 出撃選択に戻ってきたときのみ補正入れてみる
			posSetting = true;
		} else if (pre == eFlowList.shop) {	// ショップからの復帰時
			posSetting = true;
		}

		_animPos = -1;
		// Jumps to the page holding the effect target. For example, _animIdx 17 gives number 7,
		// _ikesuNumber 10 and _animPos 7, which is then clamped to 3. The area id is also sent
		// with RequestAreaPossible.
		if (animFlag == true) {
			SetState(eState.eff_set);

			number = _animIdx % cDispNum;
			_ikesuNumber = _animIdx - number;
			Cserver.RequestAreaPossible(new long[] { animID });
			_animPos = number;
			if (_animPos > 3) {	// 停滞報告のみ補正
				_animPos = 3;
			}

			CmenuStatus.selectIkesuId = (int)animID;
		} else {
			// Otherwise shows the page holding the last selection. For example, _ikesuIdx 24 gives
			// slot 4 on page 20. When posSetting is set, the gate list is also filled the same way
			// the ikesu state does it.
			if (_ikesuIdx >= 0) {
				number = _ikesuIdx % cDispNum;
				_ikesuNumber = _ikesuIdx - number;
				if (posSetting == true) {
					gui5.HideBtn(true);

					AreaMasterData	ikesuList = Cserver.GetMasterArea(CmenuStatus.selectIkesuId);
					if (ikesuList != null) {
						int		gateCount = 0;
						// Only non-zero gateId entries count, and that count sizes the gate GUI.
						for (int i = 0; i < ikesuList.gateId.Length; i++) {
							if (ikesuList.gateId[i] != 0) {	// ゲート情報
								gateCount++;
							}
						}
						gui1.InitSetObjectNum(gateCount);
						int				index		= _areaData.FindIndex(a => a.areaId == ikesuList.id);
						AreaData		ikesuData	= _areaData[index];
						if (ikesuData != null) {
							for (int i = 0; i < ikesuData.gateData.Count; i++) {
								GateMasterData	gate = Cserver.GetMasterGate(ikesuData.gateData[i].gateId);

								bool[]	clear = ikesuData.gateData[i].missionFlag;
								string[]	missionText = new string[] {
									CmissionManager.GetMissionText((int)gate.missonId[0]),
									CmissionManager.GetMissionText((int)gate.missonId[1]),
									CmissionManager.GetMissionText((int)gate.missonId[2]),
								};
								int[]		iconID = new int[4];
								string		ap = CmenuUtility.GetGateDifficultText(gate);
								// 0 means new, 1 not cleared, 2 cleared, and 3 cleared with every
								// mission flag true. For example, clear {true, true, false} stays
								// at 2.
								int			impressionState = -1;
								if (ikesuData.gateData[i].newFlag == true) {	// ゲートのnew情報
									impressionState = 0;
								} else if (ikesuData.gateData[i].initFlag == false) {	// 未クリア
									impressionState = 1;
								} else if (ikesuData.gateData[i].initFlag == true) {
									impressionState = 2;
									bool	impressionFlag = true;
									for (int k = 0; k < clear.Length; k++) {
										impressionFlag &= clear[k];
									}

									if (impressionFlag == true) {
										impressionState = 3;
									}
								}

								// Up to four display items. A slot stays 0 when its item is
								// missing, and an icon file is loaded only when iconFileId is not
								// 0.
								ItemMasterData	item = Cserver.GetMasterItem(gate.dispItemId1);
								if (item != null) {
									iconID[0] = (int)item.id;

									if (item.iconFileId != 0) {
										CresourceManager.Instance.Load((int)item.iconFileId, true, true);
									}
								}
								item = Cserver.GetMasterItem(gate.dispItemId2);
								if (item != null) {
									iconID[1] = (int)item.id;

									if (item.iconFileId != 0) {
										CresourceManager.Instance.Load((int)item.iconFileId, true, true);
									}
								}
								item = Cserver.GetMasterItem(gate.dispItemId3);
								if (item != null) {
									iconID[2] = (int)item.id;

									if (item.iconFileId != 0) {
										CresourceManager.Instance.Load((int)item.iconFileId, true, true);
									}
								}
								item = Cserver.GetMasterItem(gate.dispItemId4);
								if (item != null) {
									iconID[3] = (int)item.id;

									if (item.iconFileId != 0) {
										CresourceManager.Instance.Load((int)item.iconFileId, true, true);
									}
								}
								bool	openFlag = true;
								string	openText = string.Empty;
								string	openLockText = string.Empty;
								// openType 0 sets openFlag to false, and so does openType 1 once
								// the requirement is met. For example, openValue1 20 and
								// openValue2 2 with unit levels 25, 18 and 30 give num 2, so
								// openFlag becomes false. Any other openType keeps it true.
								switch(gate.openType) {
									case 0:
										openFlag = false;
										break;

									case 1:
										Cdeck		deck = CdeckStatus.GetDeck(CgameStatus.deckNo);
										int			num = 0;
										for (int j = 0; j < 3; j++) {
											CgodParam	god = deck.units[j].gp;
											if (god != null) {
												if (gate.openValue1 <= god.lv) {
													num++;
												}
											}
										}

										if (num >= gate.openValue2) {
											openFlag = false;
										}

										if (openFlag == true) {
											openText = string.Format(Cserver.GetMasterTextText(431), gate.openValue1, gate.openValue2);
										}
										break;
								}
								gui1.SetGateInfo1(i, (int)gate.id, i + 1, clear, impressionState, gate.difficulty);
								gui1.SetGateInfo2(i, ap, missionText, iconID, openFlag, openText, openLockText);
								gui1.SetGrade(i, gate.difficultyType);
								gui1.SetAP(i, gate.apCost);
								// Remembers which _areaData entry the gate list belongs to, for
								// the gate state.
								_areaIdx = index;
							}
						}
					}
				}
			}
		}
		// number is passed as the scroll offset, so the list scrolls toward the restored or
		// animated slot.
		IkesuSetting(_ikesuNumber, number);

		// Skipped while the unlock effect runs. The selection goes straight to the gate state with
		// the same setup as a slot press in Run.
		if (_ikesuIdx >= 0 && posSetting == true && animFlag == false) {	// 自動スクロールの時はしない
			_selectIkesu = _ikesuIdx % cDispNum;
			bool	result = gui0.SetIkesuNew(_selectIkesu, false);
			if (result == false) {
				_selectIkesu = -1;
			}
			gui0.StartGateOffset(_ikesuIdx % cDispNum);
			gui0.SetBossInfo(true);
			CgameStatus.ikesuID = gui0.GetIkesuID(_ikesuIdx % cDispNum);
			gui0.SetGateButton(_ikesuIdx % cDispNum, gui1.gameObject);
			_stateMgr[(int)eStateType.main].SetState((int)eState.gate, false);
			SetState(eState.gate);
		}
		// Cleared on every entry. Only the sms state sets multi to true.
		CmenuStatus.multi = false;
		return;
	}

	// セットアップ
	private void IkesuSetting(int number, int ofs = 0)
	{
		CguiIkMnIkesu gui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.ikesu) as CguiIkMnIkesu;
		gui.SetIkesuNumOfs(number);
		List<AreaData> dataList = _areaData;

		CguiIkMnNumber			gui2		= _stateMgr[(int)eStateType.main].GetGui((int)eGui.number) as CguiIkMnNumber;
		if (dataList.Count == 0) {
			_stateMgr[(int)eStateType.main].SetDraw((int)eGui.number, false, 0.0f, false);
			RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(460), cDlgEmpty);
			StartDialog(-900.0f);
			SetState(eState.empty);
			return;
		} else if (dataList.Count <= 1) {	// 自動スクロールのため1個の時に非表示にする
			_stateMgr[(int)eStateType.main].SetDraw((int)eGui.number, false, 0.0f, false);
			_hideNumber = true;
		}

		if (dataList.Count <= cDispNum) {
			gui2.HideBtn(true);
		}

		_ikesuMax = dataList.Count - 1;

		int dispNum = cDispNum;
		// The last page may be short. For example, Count 23 and number 20 give dispNum 3.
		if (dataList.Count < number + cDispNum) {
			dispNum = dataList.Count - number;
		}
		gui.InitSetObjectNum(dispNum);

		// 表示数字変更
		string		numberText = string.Empty;
		// Builds "first ～ last" from the short names of the first and last entries on the page,
		// here indices 20 and 22. An empty first short name hides the number GUI.
		AreaMasterData		area1 = Cserver.GetMasterArea(dataList[number].areaId);
		if (area1 != null) {
			numberText += area1.shortName + " ～ ";
			if (area1.shortName.Length == 0) {
				_stateMgr[(int)eStateType.main].SetDraw((int)eGui.number, false, 0.0f, false);
				_hideNumber = true;
			}
		}
		AreaMasterData		area2 = Cserver.GetMasterArea(dataList[(number + dispNum)-1].areaId);
		if (area2 != null) {
			numberText += area2.shortName;
		}
		gui2.SetText(numberText);

		int		dispCount = 0;
		// Covers at most cDispNum entries from number. dispCount advances only for areas found in
		// the master data, so missing areas leave no gap in the slots.
		for (int i = number; i < dataList.Count; i++) {
			if (i > number + cDispNum - 1) {
				break;
			}

			AreaMasterData	area = Cserver.GetMasterArea(dataList[i].areaId);
			if (area == null) {
				continue;
			}
			EnemyMasterData	enemy = Cserver.GetMasterEnemy((int)area.enemyId);

			// One text per openClearAreaId up to the first 0. Entries for missing areas stay null.
			string[]	clearText = new string[area.openClearAreaId.Length];
			bool		openFlag = true;
			for (int j = 0; j < area.openClearAreaId.Length; j++) {
				if (area.openClearAreaId[j] == 0) {
					break;
				}

				AreaMasterData	clearArea = Cserver.GetMasterArea((int)area.openClearAreaId[j]);
				if (clearArea == null) {
					continue;
				}
				clearText[j] = "「";
				clearText[j] += clearArea.name;
				clearText[j] += "」クリア";
			}
			// The server's playPossibleFlag replaces the initial true. Its negation is passed to
			// SetIkesuInfo1.
			openFlag = dataList[i].playPossibleFlag;

			sbyte	playUnlockFlag = -1;
			int		playClear = 0;

			int gateCount = dataList[i].gateData.Count;

			bool	newFlag = false;
			for (int j = 0; j < gateCount; j++) {
				if (dataList[i].gateData[j].initFlag == true) {
					playClear++;
				}
			}

			// newFlag is true when the server's newFlag is false, and SetIkesuInfo1 receives its
			// negation.
			if (dataList[i].newFlag == false) {
				newFlag = true;
			}

			// -1：すべて不可　0：未クリア or new　1：出撃可能　2：一部クリア
			if (playClear == gateCount) {
				playUnlockFlag = 1;
			} else if (playClear > 0) {
				playUnlockFlag = 2;
			} else if (newFlag == true) {// クリアしていないが、ゲートのNEW表示がある場合 0
				playUnlockFlag = 0;
			}

			// モードが入っていて、停滞報告所以外
			int		iconNo = -1;
			// Starts at -1, becomes 2 for a dated or weekday area, and playStyleType 1 or 2 adds 1
			// or 2. For example, dated with style 2 gives 4, and undated with style 1 gives 0.
			if (area.startDate.Length > 0 || area.startDayOfWeek.Length > 0) {
				iconNo = 2;
			}
			switch (area.playStyleType) {
				case 0:	// 通常
					break;

				case 1:	// 1コインモード
					iconNo += 1;
					break;

				case 2:	// MOVIEモード
					iconNo += 2;
					break;
			}

			// 1-based indices of the true weakPoints, packed from the left into six slots, with -1
			// for unused slots.
			int[]		weak = { -1, -1, -1, -1, -1, -1 };
			if (enemy != null) {
				int		find = 0;
				for (int j = 0; j < enemy.weakPoint.Length; j++) {
					if (enemy.weakPoint[j] == true) {
						weak[find] = j + 1;
						find++;
					}
				}
			}

			gui.SetIkesuInfo1(dispCount, (int)area.id, !newFlag, false, !openFlag, dataList[i].silhouetteState);
			gui.SetIkesuInfo2(dispCount, area.title, weak, playUnlockFlag, area.name);
			gui.SetIkesuMode(dispCount, iconNo);

			List<AreaConditionMasterData>	conditionList =
				Cserver.GetMasterAreaConditionGroup(area.openTermsGroupId);
			string[]		condition = new string[2];
			int				conditionCount = 0;
			if (clearText.Length > 0) {
				condition[conditionCount] = clearText[0];
				conditionCount++;
			}
			if (conditionList.Count > 0) {
				condition[conditionCount] = conditionList[0].description;
			}
			gui.SetTerms(dispCount, condition);

			dispCount++;
		}
		// Scrolls so the target slot shows near the fourth position. For example, ofs 7 gives 4 *
		// 175 + 30 = 730, and ofs 3 or less gives 0.
		ofs -= 3;
		float znums = 0.0f;
		if (ofs > 0) {
			znums = 175 * ofs + 30;
		}
		gui.UpdateIkesu(znums);
	}

	// ボス情報セットアップ
	private void BossSetting(int ikesuID, int silhouette)
	{
		AreaMasterData area = Cserver.GetMasterArea(ikesuID);

		// ボスステートを表示状態にする
		CbossStatus	boss = _coverBase[(int)eCover.boss] as CbossStatus;
		boss.SetBossID((int)area.enemyId, silhouette);
		boss.Open();
	}

	private void BossTerm()
	{
	}

	// 初期化
	protected override void Init()
	{
		_flowMgr.AttachFlow(eFlowList.ikesu, this);
		_state = eState.non;
		_time = 0.0f;
		_wait = 0;
		_pause = false;
		_ikesuIdx = -1;
		_unloadID = new List<int>();
	}

	// 終了
	protected override void Term()
	{
		// Detaches this object from the ikesu flow slot.
		_flowMgr.DetachFlow(eFlowList.ikesu, false);
		return;
	}

	// 開始
	protected override void Begin()
	{
		// Setting runs here because it reads the area list requested in RequestServer.
		Setting();
	}

	// 動作
	protected override void Run()
	{
		float	dt = Ctime.GetUpdate();
		if (_pause == true) {
			dt = 0.0f;
		}
		CguiIkMnIkesu	gui0 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.ikesu) as CguiIkMnIkesu;
		CguiIkMnGate	gui1 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.gate) as CguiIkMnGate;
		CguiCoMnButton	gui2 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.change) as CguiCoMnButton;
		CguiAe			gui3 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.schedule) as CguiAe;
		CguiIkMnNumber	gui4 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.number) as CguiIkMnNumber;
		CguiCoCont		cont = CmainMenu.Instance.GetStateMgr().GetGui((int)CmainMenu.eGui.contain) as CguiCoCont;
		CguiAe			ae = _stateMgr[(int)eStateType.main].GetGui((int)eGui.team) as CguiAe;
		CikesuSchedule	schedule = _coverBase[(int)eCover.schedule] as CikesuSchedule;

		switch (_state) {
			// イケス
			case eState.ikesu:
				// Slot pressed for the gate list and slot pressed for boss info. Both are -1 when
				// nothing was pressed.
				int	button0 = gui0.GetPushBtn();
				int	button1 = gui0.GetInfoBtn();
				if (gui0.IsIkesu() == true) {
					// Page change comes from the number buttons or the main pad. When the pad is
					// fixed with power above 0.2, an x above 0.8 maps to 1 and an x below -0.8
					// maps to 0. A number press made while the list is scrolling is dropped.
					int		button = gui4.GetMenuCtrl().GetPushBtn();
					if (button == -1) {	// 数字の方が押されていないとき
						if (_pad[(int)eInput.main].GetButtonState() == eButtonState.fix) {
							if (_pad[(int)eInput.main].GetPow() > 0.2f) {
								if (_pad[(int)eInput.main].GetDir().x > 0.8f) {
									button = 1;
								} else if (_pad[(int)eInput.main].GetDir().x < -0.8f) {
									button = 0;
								}
							}
						}
					} else if (gui0.IsScroll() == true) {
						button = -1;
					}
					// Presses are handled in this order: slot, info, schedule, page, team. Only
					// the first one present acts in a frame.
					if (button0 != -1) {	// ゲート移動
						// Returns without advancing _time when the slot fails LengthCheck.
						if (!gui0.LengthCheck(button0)) {
							return;
						}

						// Locked slots ignore the press.
						if (gui0.IsLock(button0) == false) {
							gui4.HideBtn(true);
							((CsoundManager)CsoundManagerCri.Instance).Play((int)eSoundSeList.ok1, false);

							AreaMasterData	ikesuList = Cserver.GetMasterArea(gui0.GetIkesuID(button0));
							if (ikesuList == null) {
								return;
							}
							int	gateCount = 0;
							for (int i = 0; i < ikesuList.gateId.Length; i++) {
								if (ikesuList.gateId[i] != 0) {	// ゲート情報
									gateCount++;
								}
							}
							gui1.InitSetObjectNum(gateCount);
							int				index		= _areaData.FindIndex(a => a.areaId == ikesuList.id);
							AreaData		ikesuData	= _areaData[index];

							// Stored so that coming back from helper_select or shop reopens this
							// ikesu's gates in Setting.
							CmenuStatus.selectIkesuId = (int)ikesuData.areaId;

							if (ikesuData != null) {

								for (int i = 0; i < ikesuData.gateData.Count; i++) {
									GateMasterData	gate = Cserver.GetMasterGate(ikesuData.gateData[i].gateId);

									bool[]		clear = ikesuData.gateData[i].missionFlag;
									string[]	missionText = new string[] {
										CmissionManager.GetMissionText((int)gate.missonId[0]),
										CmissionManager.GetMissionText((int)gate.missonId[1]),
										CmissionManager.GetMissionText((int)gate.missonId[2]),
									};
									int[]		iconID = new int[4];
									string		ap = CmenuUtility.GetGateDifficultText(gate);
									int			impressionState = -1;
									if (ikesuData.gateData[i].newFlag == true) {	// ゲートのnew情報
										impressionState = 0;
									} else if (ikesuData.gateData[i].initFlag == false) {	// 未クリア
										impressionState = 1;
									} else if (ikesuData.gateData[i].initFlag == true) {
										impressionState = 2;
										bool	impressionFlag = true;
										for (int k = 0; k < clear.Length; k++) {
											impressionFlag &= clear[k];
										}

										if (impressionFlag == true) {
											impressionState = 3;
										}
									}
									// A positive continueNum shows limit type 1 with that number,
									// and 0 shows type 0.
									int nContinueNum = gate.continueNum;
									int nContinueType = 0;
									if (nContinueNum > 0)
									{
										nContinueType = 1;
									}
									gui1.SetLimit(i, nContinueType, nContinueNum);	// 周回数番号
									ItemMasterData	item = Cserver.GetMasterItem(gate.dispItemId1);
									if (item != null) {
										iconID[0] = (int)item.id;

										if (item.iconFileId != 0) {
											CresourceManager.Instance.Load((int)item.iconFileId, true, true);
											// Recorded so that these icons are unloaded when the
											// player goes back to the ikesu list or when the flow
											// unloads.
											_unloadID.Add((int)item.iconFileId);
										}
									}
									item = Cserver.GetMasterItem(gate.dispItemId2);
									if (item != null) {
										iconID[1] = (int)item.id;

										if (item.iconFileId != 0) {
											CresourceManager.Instance.Load((int)item.iconFileId, true, true);
											_unloadID.Add((int)item.iconFileId);
										}
									}
									item = Cserver.GetMasterItem(gate.dispItemId3);
									if (item != null) {
										iconID[2] = (int)item.id;

										if (item.iconFileId != 0) {
											CresourceManager.Instance.Load((int)item.iconFileId, true, true);
											_unloadID.Add((int)item.iconFileId);
										}
									}
									item = Cserver.GetMasterItem(gate.dispItemId4);
									if (item != null) {
										iconID[3] = (int)item.id;

										if (item.iconFileId != 0) {
											CresourceManager.Instance.Load((int)item.iconFileId, true, true);
											_unloadID.Add((int)item.iconFileId);
										}
									}
									bool	openFlag = true;
									string	openText = string.Empty;
									string	openLockText = string.Empty;
									switch(gate.openType) {
										case 0:
											openFlag = false;
											break;

										case 1:
											Cdeck		deck = CdeckStatus.GetDeck(CgameStatus.deckNo);
											int			num = 0;
											for (int j = 0; j < 3; j++) {
												CgodParam	god = deck.units[j].gp;
												if (god != null) {
													if (gate.openValue1 <= god.lv) {
														num++;
													}
												}
											}

											if (num >= gate.openValue2) {
												openFlag = false;
											}

											if (openFlag == true) {
												openText = string.Format(Cserver.GetMasterTextText(431), gate.openValue1, gate.openValue2);
											}
											break;
									}
									gui1.SetGateInfo1(i, (int)gate.id, i + 1, clear, impressionState, gate.difficulty);
									gui1.SetGateInfo2(i, ap, missionText, iconID, openFlag, openText, openLockText);
									gui1.SetGrade(i, gate.difficultyType);
									gui1.SetAP(i, gate.apCost);
									_areaIdx = index;
								}
							}
							// The slot's new mark is cleared now and restored on return if the
							// call reported success.
							_selectIkesu = button0;
							bool	result = gui0.SetIkesuNew(_selectIkesu, false);
							if (result == false) {
								_selectIkesu = -1;
							}
							gui0.StartGateOffset(button0);
							gui0.SetBossInfo(true);
							CgameStatus.ikesuID = gui0.GetIkesuID(button0);
							gui0.SetGateButton(button0, gui1.gameObject);

							_stateMgr[(int)eStateType.main].SetState((int)eState.gate, false);
							SetState(eState.gate);
						}
					}
					else
					if (button1 != -1) {
						((CsoundManager)CsoundManagerCri.Instance).Play((int)eSoundSeList.ok1, false);
						// Opening boss info from the list goes through boss2, which returns to the
						// ikesu state afterwards.
						BossSetting(gui0.GetIkesuID(button1), gui0.GetSilhouette(button1));
						_stateMgr[(int)eStateType.main].SetState((int)eState.boss2, false);
						SetState(eState.boss2);
					}
					else
					if(gui3.GetMenuCtrl().GetPushBtn() != -1) {
						// Opens the schedule cover and moves the container forward with the
						// schedule texture. The schedule state restores _contTex.
						_coverBase[(int)eCover.schedule].Open();
						_stateMgr[(int)eStateType.main].SetState((int)eState.schedule, false);
						SetState(eState.schedule);
						cont.SetPosition(new Vector3(0.0f, 0.0f, -700.0f));
						cont.SetTexture(CguiCoCont.eTexture.schedule);
					}
					else
					if (button != -1) {
						int beforeIkesuNumber = _ikesuNumber;
						// Button 1 steps back a page and wraps to the last one: _ikesuMax 23 gives
						// floor(2.3) * 10 = 20. Button 0 steps forward and wraps to 0 past
						// _ikesuMax: 20 + 10 = 30 > 23 gives 0.
						if (button == 1) {		// 左
							_ikesuNumber -= cDispNum;
							if (_ikesuNumber < 0) {
								float	ceil = Mathf.Floor(_ikesuMax / 10.0f);
								_ikesuNumber = (int)ceil * cDispNum;
							}
						} else if (button == 0) {			// 右
							_ikesuNumber += cDispNum;
							if (_ikesuNumber > _ikesuMax) {
								_ikesuNumber = 0;
							}
						}

						// A single page wraps to itself, so nothing is rebuilt.
						if (beforeIkesuNumber != _ikesuNumber) {
							IkesuSetting(_ikesuNumber);
						}
					}
					else
					if (ae.GetMenuCtrl().GetPushBtn() >= 0) {
						_nextFlow = eFlowList.deck_edit;
						SetState(eState.start);
					}

					// Any press stops the unlock keyframe on the eff manager and clears _animPos.
					if (_animPos >= 0) {	// キーフレームを止める
						if (button0 >= 0 || button1 >= 0 || button >= 0 || ae.GetMenuCtrl().GetPushBtn() >= 0 || gui3.GetMenuCtrl().GetPushBtn() >= 0) {
							_stateMgr[(int)eStateType.eff].SetState(0, false);
							_animPos = -1;
						}
					}
				}
				break;

				// ゲート選択
			case eState.gate:
				// The gate state handles a gate press (start or AP handling), back, info switch,
				// boss info and team, in that order.
				int	buttonGate = gui1.GetPushBtn();
				if (buttonGate != -1 && gui1.CheckGateLength(buttonGate)) {
					((CsoundManager)CsoundManagerCri.Instance).Play((int)eSoundSeList.ok1, false);
					CgameStatus.gateID = gui1.GetGateIdx(buttonGate);

					// Copies the gate's clear flags into CgameStatus for the next flow.
					GateData	data = _areaData[_areaIdx].gateData.Find(a => a.gateId == CgameStatus.gateID);
					if (data != null) {
						CgameStatus.gateInitFlag = data.initFlag;
						CgameStatus.gateMissionFlag = data.missionFlag;
					}

					// AP cost after any active campaigns.
					int			ap = CmenuUtility.CalcAP(_enableCampaign, _areaData[_areaIdx].id, data.gateId);
					// There is enough stamina, so go straight on; only the first gate goes to
					// helper select as solo, otherwise solo/multi is chosen.
					if (ap <= CuserStatus.Ap) {
						if (IsOnlyFirstGate() == true) {
							CmenuStatus.multi = false;
							_nextFlow = eFlowList.helper_select;
							SetState(eState.start);
						} else {
							_stateMgr[(int)eStateType.main].SetState((int)eState.sms, false);
							SetState(eState.sms);
						}

					} else if (ap > CuserStatus.GetUserData().maxAp) {	// ゲームスタート直後に飛べない

						ClearDialogInfo();
						RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(414), cDlgEmpty);
						StartDialog(-900.0f);

					} else {
						// 所持APを使って消化出来るか
						ClearDialogInfo();
						// Collects the AP category items with a count above 0.
						int		getValueNum = CitemBox.Instance.RequestItem(CitemBox.eCategory.ap);
						List<sItem> resultList = new List<sItem>();
						for (int i = 0; i < getValueNum; i++)
						{
							sItem rotData = CitemBox.Instance.GetItem(i);
							if (rotData.count > 0)
							{
								resultList.Add(rotData);
							}
						}


						bool	possible = false;
						int findInx1 = -1, findInx2 = -1;
						int amount1 = -1, amount2 = -1;
						int needed1 = -1 , needed2 = -1;
						for (int i = 0; i < resultList.Count; i++) {
							ItemMasterData	item = Cserver.GetMasterItem(resultList[i].itemID);
							if (item == null) {
								continue;
							}

							// An item qualifies when value1 * count covers the shortfall, and
							// consume = ceil(shortfall / value1). For example, a shortfall of 25
							// with value1 10 gives 3 items and 30 AP. Items with endAddDate
							// compete in the second pair, the others in the first, each keeping
							// the smallest consume and on a tie the smaller total.
							if (ap - CuserStatus.Ap <= item.value1 * resultList[i].count) {
								int	consume = Mathf.CeilToInt((float)(ap - CuserStatus.Ap) / (float)item.value1);
								if (item.endAddDate.Length > 0) {
									if(amount2 < 0 || consume <= amount2) {
										if(consume == amount2) {
											if(consume * item.value1 < needed2) {
												findInx2 = i;
												amount2 = consume;
												needed2 = consume * (int)item.value1;
											}
										}
										else {
											findInx2 = i;
											amount2 = consume;
											needed2 = consume * (int)item.value1;
										}
									}

								}
								else if(consume ==  amount1) {
									if(consume * item.value1 < needed1) {
										findInx1 = i;
										amount1 = consume;
										needed1 = consume * (int)item.value1;
									}
								}
								else if(amount1 < 0 || consume < amount1) {
									findInx1 = i;
									amount1 = consume;
									needed1 = consume * (int)item.value1;
								}
								possible = true;
							}
						}
						// A qualifying item from the endAddDate group replaces the first-group
						// choice.
						if(amount2 > 0) {
							amount1 = amount2;
							findInx1 = findInx2;
						}
						// Offers the chosen item with text 427 (name, count and total AP). Without
						// any qualifying item it asks with text 413 and goes to ap_add.
						if (possible == true) {
							ItemMasterData	item = Cserver.GetMasterItem(resultList[findInx1].itemID);
							string			text = string.Format(Cserver.GetMasterTextText(427), item.name, amount1, item.value1 * amount1);
							RequestDialog(CguiCoDlgConv.eTitle.confirm, text, cDlgYN);
							SetState(eState.use_item);
							_useItem = new sItem();
							_useItem.count = amount1;
							_useItem.itemID = resultList[findInx1].itemID;
						} else {
							RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(413), cDlgYN);
							SetState(eState.ap_add);
						}

						StartDialog(-900.0f);
					}
				}
				else if (gui0.GetPushBtn() != -1 || GetPushBackBtn() != -1) {
					// The page buttons return only when there is more than one page.
					if (_areaData.Count > cDispNum) {
						gui4.HideBtn(false);
					}

					// ケス選択に戻る
					if (gui0.GetPushBtn() != -1) {
						((CsoundManager)CsoundManagerCri.Instance).Play((int)eSoundSeList.cancel1, false);
					}
					if (_selectIkesu != -1) {
						gui0.SetIkesuNew(_selectIkesu, true, -1, true);
					}
					gui0.SetBossInfo(false);
					gui0.EndGateOffset();

					// The ikesu GUI state is switched back and this ikesu's item icons are
					// released before the ikesu state resumes.
					_stateMgr[(int)eStateType.main].SetState((int)eGui.ikesu, false);

					for (int i = 0; i < _unloadID.Count; i++) {
						CresourceManager.Instance.Unload(_unloadID[i]);
					}
					_unloadID.Clear();

					SetState(eState.ikesu);
				}
				else if (gui2.GetMenuCtrl().GetPushBtn() != -1) {
					// ゲート切り替え
					gui1.NextInfo();
				}
				else if (gui0.GetInfoBtn() != -1) {
					((CsoundManager)CsoundManagerCri.Instance).Play((int)eSoundSeList.ok1, false);
					// Boss info opened here uses the boss state, which returns to gate.
					BossSetting(CgameStatus.ikesuID, gui0.GetSilhouette(gui0.GetInfoBtn()));
					_stateMgr[(int)eStateType.main].SetState((int)eState.boss, false);
					SetState(eState.boss);
				}
				else if (ae.GetMenuCtrl().GetPushBtn() >= 0) {
					_nextFlow = eFlowList.deck_edit;
					SetState(eState.start);
				}
				break;

			// Waits for the boss cover to close, then returns through the 0.3 second button delay
			// to gate for boss or to ikesu for boss2.
			case eState.boss:
			case eState.boss2:
				if (_coverBase[(int)eCover.boss].IsEnd() == true) {
					if (_state == eState.boss) {
						_nextState = eState.gate;
					} else {
						_nextState = eState.ikesu;
					}
					SetState(eState.button);
				}
				break;

			// Returns to the schedule once its boss cover has closed.
			case eState.schedule_boss:
				if (_coverBase[(int)eCover.boss].IsEnd() == true) {
					SetState(eState.schedule);
					schedule.EndBossStatus();
				}
				break;

			case eState.sms:
				CguiIkMnSolo	solo = _stateMgr[(int)eStateType.main].GetGui((int)eGui.sms) as CguiIkMnSolo;
				// Button 0 goes solo to helper_select and button 1 goes multi to select. Back or a
				// fixed pad 2 returns to gate through the button delay.
				switch (solo.GetMenuCtrl().GetPushBtn()) {
					case 0:
						CmenuStatus.multi = false;
						_nextFlow = eFlowList.helper_select;
						SetState(eState.start);
						break;

					case 1:
						CmenuStatus.multi = true;
						_nextFlow = eFlowList.select;
						SetState(eState.start);
						break;
				}

				if (GetPushBackBtn() != -1 || _pad[2].ChangeButtonState(eButtonState.fix)) {
					_nextState = eState.gate;
					_stateMgr[(int)eStateType.main].SetState((int)eState.gate, false);
					SetState(eState.button);
				}
				break;

			case eState.button:
				// 0.3 seconds in the button state before _nextState is entered.
				if (_time > 0.3f) {
					BossTerm();
					_stateMgr[(int)eStateType.main].SetState((int)_nextState, false);
					SetState(_nextState);
				}
				break;

			// Sets up the unlock effect for one frame: the area number, the chain position (lower
			// for slots 4 to 9, x = 2 - _animPos, so 3 gives -1), and the locked slot with the
			// main pad disabled.
			case eState.eff_set:
				AreaMasterData		effArea = Cserver.GetMasterArea(_areaData[_animIdx].areaId);
				CguiIkEffText		effText = _stateMgr[(int)eStateType.eff].GetGui((int)eEffGui.text) as CguiIkEffText;
				effText.SetNumber(effArea.orderNo);
				CguiIkChainBreak	chain = _stateMgr[(int)eStateType.eff].GetGui((int)eEffGui.chain) as CguiIkChainBreak;
				bool				lower = _animIdx % cDispNum >= 4;
				chain.SetPos(-_animPos + 2, lower);
				gui0.SetLock(true, _animIdx % cDispNum);
				SetState(eState.eff_time);
				_pad[(int)eInput.main].SetBtnEnable(false);
				break;

			case eState.eff_time:
				// The effect starts 0.5 seconds after setup, the slot unlocks 0.5 seconds later,
				// and input returns 0.9 seconds after that.
				if (_time > 0.5f) {
					_stateMgr[(int)eStateType.eff].SetState(1, false);
					SetState(eState.eff);
					((CsoundManager)CsoundManagerCri.Instance).Play(1044, false, 0.15f);
				}
				break;

			case eState.eff:
				if (_time > 0.5f) {
					gui0.SetLock(false, _animIdx % cDispNum);
					SetState(eState.eff_end);
				}
				break;

			case eState.eff_end:
				if (_time > 0.9f) {
					_pad[(int)eInput.main].SetBtnEnable(true);
					SetState(eState.ikesu);
					((CsoundManager)CsoundManagerCri.Instance).Play(1045, false);
				}
				break;

			// IsIkesu restarts the ikesu flow through EndProc, and push end returns to the list.
			// Both restore _contTex. Boss status shows the enemy with silhouette 2 when downCount
			// > 0, otherwise 0.
			case eState.schedule:
				if (schedule.IsIkesu() == true) {
					_forcinFlowNext = true;
					EndProc(eFlowList.ikesu, 0.25f, 0.25f);
					SetState(eState.schedule_end);
					cont.SetTexture(_contTex);
				} else if (schedule.IsPushEnd() == true) {
					_stateMgr[(int)eStateType.main].SetState((int)eGui.ikesu, false);
					SetState(eState.schedule_end);
					cont.SetTexture(_contTex);
				} else if (schedule.IsBossStatus() == true) {
					CbossStatus	boss = _coverBase[(int)eCover.boss] as CbossStatus;
					long		enemyID = schedule.GetBossID();
					if (enemyID != 0) {
						int	getSilhouette = 0;
						CenemyParam enemy = CenemyBox.Instance.GetParam(enemyID);
						if (enemy.downCount > 0) {
							getSilhouette = 2;
						}

						boss.SetBossID((int)enemyID, getSilhouette);
						boss.Open();
						SetState(eState.schedule_boss);
					}
				}
				break;

			case eState.schedule_end:
				// Waits for the schedule cover to close and at least 0.21 seconds, then puts the
				// container back at z -400.
				if (_coverBase[(int)eCover.schedule].IsEnd()==true && _time > 0.21f) {
					cont.SetPosition(new Vector3(0.0f, 0.0f, -400.0f));

					if (schedule.IsIkesu() == true) {
						SetState(eState.end);
					} else {
						SetState(eState.ikesu);
					}
				}
				break;

			case eState.empty:
				// With no ikesu, closing the dialog leads to ikesu_top.
				if (IsEndDialog() == true) {
					_nextFlow = eFlowList.ikesu_top;
					SetState(eState.start);
				}
				break;

			case eState.ap_add:
				// Dialog button 0 opens the shop in branch mode, and button 1 returns to gate.
				switch (GetDlgPushBtn(0)) {
					case 0:
						Cshop.SetType(CpurchaseView.eType.branch);
						_nextFlow = eFlowList.shop;
						SetState(eState.start);
						break;

					case 1:
						SetState(eState.gate);
						break;
				}
				break;

			case eState.use_item:
				switch (GetDlgPushBtn(0)) {
					case 0:
						// Yes sends the use request for _useItem. The stamina state waits for it,
						// and an item id of 0 keeps this state.
						if (_useItem.itemID != 0) {
							Cserver.SendUseItem(_useItem.itemID, _useItem.count);
							SetState(eState.stamina);
						}
						break;

					case 1:
						SetState(eState.gate);
						break;
				}
				break;

			case eState.stamina:
				// After the item use completes, stamina is requested again. use_wait then shows
				// text 428 and returns to gate.
				if (IsEndServer() == true) {
					Cserver.RequestGetPlayerStamina();
					SetState(eState.use_wait);
				}
				break;

			case eState.use_wait:
				if (IsEndServer() == true) {
					ItemMasterData		usedItem = Cserver.GetMasterItem(_useItem.itemID);
					if (usedItem != null) {
						string		usedText = string.Format(Cserver.GetMasterTextText(428), usedItem.name, _useItem.count, usedItem.value1 * _useItem.count);
						ClearDialogInfo();
						RequestDialog(CguiCoDlgConv.eTitle.confirm, usedText, cDlgEmpty);
						StartDialog(-900.0f);

						SetState(eState.gate);
					}
				}
				break;

			case eState.start:
				// The first frame only sets _wait, and EndProc runs on the next frame with a 0.25
				// second fade. The end state then does nothing.
				if (_wait == 0) {
					_wait = 1;
					_time = 0.0f;
				} else {
					EndProc(_nextFlow, 0.0f, 0.25f);

					SetState(eState.end);
				}
				break;

			case eState.end:
				break;
		}
		// States that return early skip this, so their _time does not advance that frame.
		_time += dt;

		return;
	}

	// ロード最終段階でのGUI計算
	protected override void CalcGui()
	{
		return;
	}

	// 終了要求
	protected override void EndFlowProc()
	{
		// Stops queued loads and resets the eff manager to state 0 when the flow is asked to end.
		CloadManager.Instance.Stop();
		_stateMgr[1].SetState(0, false);
	}

	// ファイルロード
	protected override void LoadFile()
	{
		// エリアBGロード
		AreaTopMasterData	ikesu_top = Cserver.GetMasterAreaTop(CmenuStatus.ikesuTopId);
		if (ikesu_top != null) {
			if (ikesu_top.resourceId.Length >= 2) {
				_fileID = ikesu_top.resourceId[1];
			}
		}

		if (_fileID != 0) {
			CresourceManager.Instance.Load((int)_fileID, true, true);
		}
	}

	// ファイルアンロード
	protected override void UnloadFile()
	{
		// Releases the board, the icons queued through CloadManager and every icon still recorded
		// in _unloadID.
		if (_fileID != 0) {
			CresourceManager.Instance.Unload((int)_fileID);
		}

		CloadManager.Instance.Unload();

		for (int i = 0; i < _unloadID.Count; i++) {
			CresourceManager.Instance.Unload(_unloadID[i]);
		}
	}

	// サーバリクエスト
	protected override void RequestServer()
	{
		// Requests the area list for CmenuStatus.ikesuType. Setting reads the result from
		// Cserver.areaResponse.
		Cserver.ReceiveAreaList(0, 999, CmenuStatus.ikesuType);
	}
	/// <summary>
	/// Single close button with id 0, used for notices.
	/// </summary>
	static private readonly sDlgConvBtnInfo[] cDlgEmpty =
	{
		new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close,	CguiGaBtnDlg.eTexture.pink, true),
	};

	/// <summary>
	/// Yes is id 0 and no is id 1, which matches the GetDlgPushBtn cases in ap_add and use_item.
	/// </summary>
	static private readonly sDlgConvBtnInfo[] cDlgYN =
	{
		new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes,	CguiGaBtnDlg.eTexture.blue, true),
		new sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no,	CguiGaBtnDlg.eTexture.pink, true),
	};
}
