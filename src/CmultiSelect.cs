/*
 * Runs the multiplayer room-selection screen as a state machine driven once per frame by Run: it
 * connects through CphotonManager, joins the lobby, fetches the room list, lists up to ten rooms
 * whose password property matches, and joins the room the player picks if they have enough AP.
 * Room display data lives in two banks of sRoomInfo selected by _roomToggle. Each list refresh
 * flips the toggle, fills the new bank (requesting resources), then unloads the old bank.
 * SettingLoadData re-reads those resources into the GUI every frame. The base class calls the
 * hooks in order: Init allocates the banks, Begin calls Setting to choose the first state, Run
 * runs per frame, UnloadFile frees the current bank, and EndFlowProc disables input and
 * disconnects unless the next flow is multi_room.
 */
using System.Runtime;
using UnityEngine;
using mayfes2019.param;
using elrinex.entity;
using prironor.ui;
using mtdev;

/// <summary>
/// マルチ部屋選択 制御.
/// </summary>
public class CmultiSelect : CflowBase
{
	/// <summary>
	/// States handled by Run's switch; non is set only in Init, before Setting picks connect or
	/// joinLobby, and end and errEnd do nothing further once their EndProc has been issued.
	/// </summary>
	private enum eState
	{
		non = -1,
		connect = 0,
		joinLobby,
		loadPlayer,
		enterRoom,
		enterFailure,
		enterSuccess,
		enoughAp,
		start,
		status,

		errEnd,

		end,
	}

	private enum eStateType
	{
		main = 0,
	}

	/// <summary>
	/// Seconds loadPlayer keeps polling while the room count is zero before it gives up and shows
	/// an empty list; compared against _time, which SetState resets.
	/// </summary>
	private	const float		c_nonRoomWaitTime = 3.0f;
	/// <summary>
	/// Seconds between room-list refreshes while no rooms are found, measured with _checkTimer.
	/// </summary>
	private const float		c_intervalSearch = 0.95f;
	/// <summary>
	/// Capacity of _roomIdx and of each room bank; rooms past this many matches are not listed.
	/// </summary>
	private const int		c_dispRoomNum = 10;
	private const int		c_ikesuNo = 1;						// クエストでは１のみ

	/// <summary>
	/// Z position passed to StartDialog for most dialogs here; the AP-shortage dialog uses its own
	/// value.
	/// </summary>
	private const float		c_dialogZpos = -430.0f;

	/// <summary>
	/// _time counts seconds since the last SetState; _wait is the sub-step inside the current
	/// state, starting at 0 on every entry.
	/// </summary>
	private eState			_state;
	private float			_time;
	private int				_wait;
	/// <summary>
	/// When true, Run treats the frame as taking zero time, so _time and _checkTimer stop
	/// advancing.
	/// </summary>
	private bool			_pause;

	// === UI入力 ===
	private enum eInput
	{
		input = 0,
		icon,
		scroll,
	}
	[SerializeField]
	private prironor.ui.CmtUIEventSystem[]	_input;
	[SerializeField]
	private CbuttonCtrl					_scrPad;
	/// <summary>
	/// Display slot of the room being joined; enterRoom reads the bank and _roomIdx with it.
	/// </summary>
	private int							_selectBtnIdx;

	// === Gui ===
	private enum eGui
	{
		all = 0,
		loadIcn,

		num,
	}

	// === Cover ===
	private enum eCover
	{
		charaStatus = 0,
		godStatus,

		num,
	}

	// === 部屋情報 ===
	private struct sRoomInfo
	{
		public CgodParam	gp;
		public CcharaParam	cp;
		public string		userName;
		public long			titleId;

		public int			ikesuId;
		public int			gateId;
	}
	/// <summary>
	/// Maps a display slot to its index in CphotonManager's room list; JoinRoom and GetRoomName go
	/// through this mapping.
	/// </summary>
	private int[]			_roomIdx;
	/// <summary>
	/// Two banks of room data indexed [_roomToggle][slot], so the old list's resources can be
	/// released after the new list is built.
	/// </summary>
	private sRoomInfo[][]	_roomInfo;
	/// <summary>
	/// Either 0 or 1; flipped with 1 - _roomToggle.
	/// </summary>
	private int				_roomToggle;

	/// <summary>
	/// Room count seen by the last refresh in loadPlayer; zero keeps the retry loop going.
	/// </summary>
	private int				_checkRoomCount;
	/// <summary>
	/// Time accumulated toward the next refresh; reset to 0 when loading finishes.
	/// </summary>
	private float			_checkTimer;

	// === サーバから取得 ===
	private long[]			_ikesuCampaign = null;

	// === 基底から継承 ===
	/// <summary>
	/// 状態遷移
	/// </summary>
	private void SetState(eState state)
	{
		// Resetting _time and _wait here makes every state begin at sub-step 0 with a fresh timer,
		// which the one-shot _wait == 0 branches in Run depend on.
		_state = state;
		_time = 0.0f;
		_wait = 0;
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	private void Setting()
	{
		SetTelopID(Cserver.eTelopDisplayID.multiRoomSelect);

		// The scroll pad and the scroll setter receive the same scroll input system.
		_scrPad.SetEventSystem(_input[(int)eInput.scroll]);

		_stateMgr[0].SetGuiInput((int)eGui.all, _input[(int)eInput.input]);

		SetInput(_input[(int)eInput.input]);
		SetScrollInput(_input[(int)eInput.scroll]);

		CguiMsMultiSelect gui = _stateMgr[0].GetGui((int)eGui.all) as CguiMsMultiSelect;
		gui.SetPassword(CmenuStatus.password);
		gui.SetEnablePassword(CmenuStatus.enablePassword);
		gui.SetScrollPad(_scrPad);
		gui.SetIconInput(_input[(int)eInput.icon]);

		// Stops at the GUI's base state until SettingPlayer calls Open.
		_stateMgr[0].SetState((int)eGui.all, false);

		FadeIn();

		// サーバから情報を取得してから開始...request
		if(_flowMgr.GetPrev() == eFlowList.multi_room && CphotonManager.Instance.connect) {
			SetState(eState.joinLobby);
		}
		else {
			SetState(eState.connect);
		}
	}

	/// <summary>
	/// プレイヤー情報開始時
	/// </summary>
	private void SettingPlayer()
	{
		// === GUI設定 ===
		CguiMsMultiSelect gui = _stateMgr[0].GetGui((int)eGui.all) as CguiMsMultiSelect;
		int i;
		// Scans every room in the list, not just the first ten.
		int count = CphotonManager.Instance.GetRoomCount();
		int roomCount = 0;
		int password = CmenuStatus.password;
		// Rooms are kept only when their password property equals this value; with passwords
		// disabled only rooms whose property is -1 match, e.g. an enabled password 1234 lists only
		// rooms carrying 1234.
		if(CmenuStatus.enablePassword == false) { password = -1; }
		for(i=0; i!=count; ++i) {
			if(CphotonManager.Instance.GetRoomCustomPropertyPassword(i) == password) {
				_roomIdx[roomCount] = i;
				++roomCount;
			}

			// Stops scanning once ten matches are collected, so later matching rooms are dropped.
			if(roomCount >= c_dispRoomNum) {
				roomCount = c_dispRoomNum;
				break;
			}
		}
		count = roomCount;
		if(count > c_dispRoomNum) { count = c_dispRoomNum; }

		// The GUI is told how many slots to show before each slot is filled.
		gui.InitSetObjectNum(count);
		for(i=0; i!=count; ++i) {
			// Slot i of the active bank describes room _roomIdx[i]; ikesu and gate ids are stored
			// even when the gp and cp below cannot be built.
			_roomInfo[_roomToggle][i].ikesuId = CphotonManager.Instance.GetRoomCustomPropertyIkesuID(_roomIdx[i]);
			_roomInfo[_roomToggle][i].gateId = CphotonManager.Instance.GetRoomCustomPropertyGateID(_roomIdx[i]);

			AreaMasterData ikesuMd = Cserver.GetMasterArea(_roomInfo[_roomToggle][i].ikesuId);
			GateMasterData gateMd = Cserver.GetMasterGate(_roomInfo[_roomToggle][i].gateId);
			// Area text is set only when both the area and gate master entries exist.
			if(ikesuMd != null && gateMd != null) {
				gui.SetIkesuInfo(i, ikesuMd.name, CmenuUtility.GetGateDifficultText(gateMd), ikesuMd.title);
			}

			// カスタムプロパティからセットアップ
			CgodParam gp = Cserver.CreateGodParam(CphotonManager.Instance.GetRoomCustomPropertyGodID(_roomIdx[i]), CphotonManager.Instance.GetRoomCustomPropertyGodLv(_roomIdx[i]));
			CcharaParam cp = Cserver.CreateCharaParam(CphotonManager.Instance.GetRoomCustomPropertyCharaID(_roomIdx[i]), CphotonManager.Instance.GetRoomCustomPropertyCharaLv(_roomIdx[i]), 0);
			long titleId = CphotonManager.Instance.GetRoomCustomPropertyTitleID(_roomIdx[i]);
			int userLv = CphotonManager.Instance.GetRoomCustomPropertyUserLv(_roomIdx[i]);
			string userName = CphotonManager.Instance.GetRoomCustomPropertyUserName(_roomIdx[i]);
			string message = CphotonManager.Instance.GetRoomCustomPropertyUserMessage(_roomIdx[i]);

			_roomInfo[_roomToggle][i].titleId = titleId;

			// Stats, resource loads, user name and slot text are set only when both god and
			// character params were created.
			if(gp != null && cp != null) {
				_roomInfo[_roomToggle][i].gp = gp;
				_roomInfo[_roomToggle][i].cp = cp;

				int hp = CdeckStatus.GetDeckHp(gp, cp, gp.abilityID, cp.abilityID);
				// Shot strength is the god's first str value plus its ability bonus for str_shot;
				// str2 does the same with str[1] and str_support.
				int str = gp.str[0] + CabilityManager.GetTypeValue(CabilityManager.eType.str_shot, gp.abilityID);
				int str2 = gp.str[1] + CabilityManager.GetTypeValue(CabilityManager.eType.str_support, gp.abilityID);
				ElementMasterData elementMd = Cserver.GetMasterElement(gp.elementID);
				ElementMasterData elementCharaMd = Cserver.GetMasterElement(cp.elementID);
				RarityMasterData rarityMd = Cserver.GetMasterRarity(gp.godRarityID);
				SkillMasterData skillMd = Cserver.GetMasterSkill(gp.skillID);
				TitleMasterData titleMd = Cserver.GetMasterTitle(titleId);
				AttackMasterData strMd = Cserver.GetMasterAttack(gp.strID);
				AttackMasterData coopStrMd = Cserver.GetMasterAttack(gp.coopStrID);
				string skillName = "";
				int chargeTurn = 0;
				int strHitNum = 0;
				int coopStrHitNum = 0;
				int rarityNum = 0;
				string titleText = "";

				if(rarityMd != null) { rarityNum = rarityMd.starNum; }
				// Every resource requested with Load in this block is read back by SettingLoadData
				// through GetAsset and released by UnloadPlayer.
				if(elementMd != null && elementMd.resourceId != null && elementMd.resourceId.Length > 0) { CresourceManager.Instance.Load((int)elementMd.resourceId[0], true); }
				if(elementCharaMd != null && elementCharaMd.resourceId.Length > 0) { CresourceManager.Instance.Load((int)elementCharaMd.resourceId[0], true); }
				if(strMd != null) {
					strHitNum = strMd.hitNum;
					// Shown shot strength is per hit at 20%: str 500 with hitNum 4 gives 500*0.2/4
					// = 25, truncated by the int cast.
					str = (int)((float)str * 0.2f / (float)strHitNum);
					CresourceManager.Instance.Load((int)strMd.gameResourceId, true);
				}
				if(coopStrMd != null) {
					coopStrHitNum = coopStrMd.hitNum;
					// Support strength is divided evenly per hit: str2 90 with hitNum 4 gives
					// 22.5, truncated to 22.
					str2 = (int)((float)str2 * 1 / (float)coopStrHitNum);
					CresourceManager.Instance.Load((int)coopStrMd.gameResourceId, true);
				}
				if(skillMd != null) {
					skillName = skillMd.name;
					chargeTurn = skillMd.turnNum;
				}
				if(titleMd != null) {
					titleText = titleMd.name;
					CresourceManager.Instance.Load((int)titleMd.frameResourceId, true);
					CresourceManager.Instance.Load((int)titleMd.flagResourceId, true);
				}
				CresourceManager.Instance.Load(cp.res_icon, true);
				CresourceManager.Instance.Load(gp.res_icon, true);

				_roomInfo[_roomToggle][i].userName = userName;
				gui.SetCommonInfo(i, userLv, userName, gp.virtue, message, false);
				gui.SetCharaInfo(i, cp.charaID, cp.lv);
				gui.SetGodInfo(i, gp.godID, gp.lv, rarityNum);
				gui.SetAttackInfo(i, str, strHitNum, str2, coopStrHitNum, skillName, chargeTurn);
				gui.SetParamInfo(i, hp, gp.throwSpeed, gp.def, gp.reflect);
				gui.SetTitleInfo(i, titleText);
			}
		}

		// Opens the list only after every slot has been filled.
		gui.Open();
	}

	/// <summary>
	/// プレイヤー情報開始時
	/// </summary>
	private void SettingLoadData()
	{
		CguiMsMultiSelect gui = _stateMgr[0].GetGui((int)eGui.all) as CguiMsMultiSelect;
		// Called every frame from Run over all ten slots; slots with null gp or cp or a zero
		// titleId get null sprites, which clears their icons.
		for(int i=0; i!=c_dispRoomNum; ++i) {
			Sprite godIcon = null;
			Sprite godElementIcon = null;
			Sprite charaIcon = null;
			Sprite charaElementIcon = null;
			Sprite atkIcon = null;
			Sprite atk2Icon = null;
			Sprite titleImg = null;
			Sprite titleImg2 = null;
			ElementMasterData elementMd = null;
			if(_roomInfo[_roomToggle][i].cp != null) {
				charaIcon = CresourceManager.Instance.GetAsset(_roomInfo[_roomToggle][i].cp.res_icon) as Sprite;
				elementMd = Cserver.GetMasterElement(_roomInfo[_roomToggle][i].cp.elementID);
				if(elementMd != null && elementMd.resourceId.Length > 0) { charaElementIcon = CresourceManager.Instance.GetAsset((int)elementMd.resourceId[0]) as Sprite; }
			}
			if(_roomInfo[_roomToggle][i].gp != null) {
				godIcon = CresourceManager.Instance.GetAsset(_roomInfo[_roomToggle][i].gp.res_icon) as Sprite;
				AttackMasterData strMd = Cserver.GetMasterAttack(_roomInfo[_roomToggle][i].gp.strID);
				if(strMd != null) { atkIcon = CresourceManager.Instance.GetAsset((int)strMd.gameResourceId) as Sprite; }
				AttackMasterData coopMd = Cserver.GetMasterAttack(_roomInfo[_roomToggle][i].gp.coopStrID);
				if(coopMd != null) { atk2Icon = CresourceManager.Instance.GetAsset((int)coopMd.gameResourceId) as Sprite; }
				elementMd = Cserver.GetMasterElement(_roomInfo[_roomToggle][i].gp.elementID);
				if(elementMd != null && elementMd.resourceId != null && elementMd.resourceId.Length > 0) { godElementIcon = CresourceManager.Instance.GetAsset((int)elementMd.resourceId[0]) as Sprite; }
			}
			if(_roomInfo[_roomToggle][i].titleId != 0) {
				TitleMasterData titleMd = Cserver.GetMasterTitle(_roomInfo[_roomToggle][i].titleId);
				if(titleMd != null) {
					titleImg = CresourceManager.Instance.GetAsset((int)titleMd.frameResourceId) as Sprite;
					titleImg2 = CresourceManager.Instance.GetAsset((int)titleMd.flagResourceId) as Sprite;
				}
			}

			gui.SetGodIcon(i, godIcon);
			gui.SetGodElement(i, godElementIcon);
			gui.SetCharaIcon(i, charaIcon);
			gui.SetCharaElement(i, charaElementIcon);
			gui.SetAttackIcon(i, atkIcon, atk2Icon);
			gui.SetTitleIcon(i, titleImg, titleImg2);
		}
	}

	/// <summary>
	/// プレイヤー情報終了時
	/// </summary>
	private void UnloadPlayer(int toggle)
	{
		// Releases the resources of one bank and clears gp, cp and titleId, so a second call on
		// the same bank releases nothing.
		for(int i=0; i!=c_dispRoomNum; ++i) {
			if(_roomInfo[toggle][i].gp != null) {
				AttackMasterData strMd = Cserver.GetMasterAttack(_roomInfo[toggle][i].gp.strID);
				AttackMasterData coopStrMd = Cserver.GetMasterAttack(_roomInfo[toggle][i].gp.coopStrID);
				ElementMasterData elementMd = Cserver.GetMasterElement(_roomInfo[toggle][i].gp.elementID);
				CresourceManager.Instance.Unload(_roomInfo[toggle][i].gp.res_icon, true);
				if(elementMd != null && elementMd.resourceId != null && elementMd.resourceId.Length > 0) { CresourceManager.Instance.Unload((int)elementMd.resourceId[0], true); }
				if(strMd != null) { CresourceManager.Instance.Unload((int)strMd.gameResourceId, true); }
				if(coopStrMd != null) { CresourceManager.Instance.Unload((int)coopStrMd.gameResourceId, true); }
				_roomInfo[toggle][i].gp = null;
			}
			if(_roomInfo[toggle][i].cp != null) {
				CresourceManager.Instance.Unload(_roomInfo[toggle][i].cp.res_icon, true);
				ElementMasterData elementMd = Cserver.GetMasterElement(_roomInfo[toggle][i].cp.elementID);
				if(elementMd != null && elementMd.resourceId.Length > 0) { CresourceManager.Instance.Unload((int)elementMd.resourceId[0], true); }
				_roomInfo[toggle][i].cp = null;
			}
			if(_roomInfo[toggle][i].titleId != 0) {
				TitleMasterData titleMd = Cserver.GetMasterTitle(_roomInfo[toggle][i].titleId);
				if(titleMd != null) {
					CresourceManager.Instance.Unload((int)titleMd.frameResourceId, true);
					CresourceManager.Instance.Unload((int)titleMd.flagResourceId, true);
				}
				_roomInfo[toggle][i].titleId = 0;
			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{
		// Registers this flow under multi_select; Term detaches it.
		_flowMgr.AttachFlow(eFlowList.multi_select, this);

		_state = eState.non;
		_time = 0.0f;
		_pause = false;

		_roomIdx = new int[c_dispRoomNum];
		// Two banks of c_dispRoomNum entries each, matching _roomToggle's two values.
		_roomInfo = new sRoomInfo[2][];
		for(int i=0; i!=_roomInfo.Length; ++i) {
			_roomInfo[i] = new sRoomInfo[c_dispRoomNum];
			for(int j=0; j!=_roomInfo[i].Length; ++j) {
				_roomInfo[i][j] = new sRoomInfo();
			}
		}
	}

	/// <summary>
	/// 解放
	/// </summary>
	protected override void Term()
	{
		_flowMgr.DetachFlow(eFlowList.multi_select);
	}

	/// <summary>
	/// サーバへのリクエスト設定
	/// </summary>
	protected override void RequestServer()
	{
		// Requests area data for the range c_ikesuNo to c_ikesuNo + 1.
		Cserver.ReceiveAreaList(0, c_ikesuNo, c_ikesuNo + 1);
	}

	/// <summary>
	/// サーバ情報の設定
	/// </summary>
	protected override void SettingServerInfo()
	{
		_ikesuCampaign = Cserver.areaResponse.areaCampaignId;
	}

	/// <summary>
	/// ファイル読み込み
	/// </summary>
	protected override void LoadFile()
	{
	}

	/// <summary>
	/// ファイル解放
	/// </summary>
	protected override void UnloadFile()
	{
		// Only the active bank is released here; the other bank was already released when the
		// toggle last flipped.
		UnloadPlayer(_roomToggle);
	}


	/// <summary>
	/// 初期設定(基底から呼ばれる)
	/// </summary>
	protected override void Begin()
	{
		Setting();
	}


	/// <summary>
	/// 制御(基底から呼ばれる)
	/// </summary>
	protected override void Run()
	{
		float	deltaTime = Ctime.GetUpdate();
		if(_pause) { deltaTime = 0.0f; }

		// Runs before the state switch each frame, so GUI icons follow whatever the active bank
		// holds.
		SettingLoadData();

		CguiMsMultiSelect baseGui = _stateMgr[0].GetGui((int)eGui.all) as CguiMsMultiSelect;

		// 状態制御
		switch(_state) {
		case eState.connect:
			// Connect is issued once; later frames poll for success or a nonzero errorCode, and an
			// error shows a dialog and moves to errEnd.
			if(_wait == 0) {
				CphotonManager.Instance.Connect();
				_wait = 1;
			}
			else if(CphotonManager.Instance.connect) {
				// Player name and custom properties are set after connecting and before joining
				// the lobby.
				CphotonManager.Instance.SetPlayerName(CuserStatus.GetUserData().name);
				CphotonManager.Instance.SetPlayerCustomProperty(CuserStatus.GetUserData(), CgameStatus.deckNo);
				SetState(eState.joinLobby);
			}
			else if(CphotonManager.Instance.errorCode != 0) {
				ClearDialogInfo();
				RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(337), new sDlgConvBtnInfo[1]{ new sDlgConvBtnInfo((int)CguiCoDlgConv.eSelect.ok, CguiGaBtnDlg.eTexture.close) });
				StartDialog(c_dialogZpos);

				SetState(eState.errEnd);
			}
			break;
		case eState.joinLobby:
			// Same issue-once-then-poll pattern as connect, for the lobby.
			if(_wait == 0) {
				CphotonManager.Instance.JoinLobby();
				_wait = 1;
			}
			else if(CphotonManager.Instance.joinLobby) {
				SetState(eState.loadPlayer);
			}
			else if(CphotonManager.Instance.errorCode != 0) {
				ClearDialogInfo();
				RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(337), new sDlgConvBtnInfo[1]{ new sDlgConvBtnInfo((int)CguiCoDlgConv.eSelect.ok, CguiGaBtnDlg.eTexture.close) });
				StartDialog(c_dialogZpos);

				SetState(eState.errEnd);
			}
			break;
		case eState.loadPlayer:
			// Sub-step 0 refreshes the list and shows the loading dialog; 1 waits for rooms or the
			// timeout; 2 waits for the dialog to close, then rebuilds the list.
			if(_wait == 0) {
				CphotonManager.Instance.UpdateRoomList();

				_checkRoomCount = CphotonManager.Instance.GetRoomCount();

				ClearDialogInfo();
				RequestDialog(Cserver.GetMasterTextText(340), Cserver.GetMasterTextText(341), null);
				StartDialog(c_dialogZpos);
				_stateMgr[0].SetDraw((int)eGui.loadIcn, true);
				_wait = 1;
			}
			else if(_wait == 1) {
				bool end = true;

				// A nonzero count ends at once; with zero, the list is refreshed whenever
				// _checkTimer passes 0.95 s, e.g. near 0.96, 1.92 and 2.88 s, and loading ends
				// once _time exceeds 3.0 s.
				if(_checkRoomCount == 0) {
					end = false;
					if(_checkTimer > c_intervalSearch) {
						_checkTimer -= c_intervalSearch;
						CphotonManager.Instance.UpdateRoomList();
						_checkRoomCount = CphotonManager.Instance.GetRoomCount();
					}
					if(_time > c_nonRoomWaitTime) {
						end = true;
					}
				}

				_checkTimer += deltaTime;
				if(end == true) {
					_stateMgr[0].SetDraw((int)eGui.loadIcn, false);
					NextDialog(-1);
					_wait = 2;
					_checkTimer = 0;
				}
			}
			else if(IsEndDialog()) {
				// Flips first so SettingPlayer fills the other bank, then releases the previous
				// bank after the new loads were requested.
				_roomToggle = 1 - _roomToggle;
				SettingPlayer();
				UnloadPlayer(1 - _roomToggle);
				SetState(eState.start);
			}
			break;
		case eState.start:
			int btnIdx = baseGui.GetPushBtn();
			// The research button takes priority over a pushed room button.
			if(baseGui.IsPushResearch()) {
				SetState(eState.loadPlayer);

			}
			else if(btnIdx != -1) {
				// AP確認
				int ap = CmenuUtility.CalcAP(_ikesuCampaign, _roomInfo[_roomToggle][btnIdx].ikesuId, _roomInfo[_roomToggle][btnIdx].gateId);
				if(CuserStatus.Ap < ap) {
					ClearDialogInfo();
					RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(342), new sDlgConvBtnInfo[1]{ new sDlgConvBtnInfo((int)CguiCoDlgConv.eSelect.ok, CguiGaBtnDlg.eTexture.close) });
					StartDialog(-900.0f);

					SetState(eState.enoughAp);

				}
				else {
					_selectBtnIdx = btnIdx;

					// Join uses the room name found through _roomIdx, so the slot must still map
					// to the same list index as when the list was built.
					CphotonManager.Instance.JoinRoom(CphotonManager.Instance.GetRoomName(_roomIdx[_selectBtnIdx]));
					SetState(eState.enterRoom);
				}
			}
			else {
				CcharaStatus cst = _coverBase[(int)eCover.charaStatus] as CcharaStatus;
				CgodStatus gst = _coverBase[(int)eCover.godStatus] as CgodStatus;
				bool isChara = false;

				// A god press is checked before a character press; btnIdx is reused so the check
				// below opens whichever status cover was found.
				btnIdx = baseGui.GetPressGodIdx();
				if(btnIdx != -1) {
					gst.SetGodId(_roomInfo[_roomToggle][btnIdx].gp.godID, _roomInfo[_roomToggle][btnIdx].gp.lv, 0, null);
				}
				else {
					btnIdx = baseGui.GetPressCharaIdx();
					if(btnIdx != -1) {
						isChara = true;
						cst.SetCharaId(_roomInfo[_roomToggle][btnIdx].cp.charaID, _roomInfo[_roomToggle][btnIdx].cp.lv, 0);
					}
				}

				if(btnIdx != -1) {
					baseGui.SetBtnEnable(false);
					if(isChara) { cst.Open(); }
					else { gst.Open(); }

					SetState(eState.status);
				}
			}
			break;
		case eState.status:
			// Buttons stay disabled until both status covers report ended.
			if(_coverBase[(int)eCover.godStatus].IsEnd() && _coverBase[(int)eCover.charaStatus].IsEnd()) {
				baseGui.SetBtnEnable(true);
				SetState(eState.start);
			}
			break;
		case eState.enterRoom:
			// While no dialog is active, shows the joining dialog; text 343 is formatted with
			// owner name, area name, gate difficulty and area title, in that order.
			if(IsEndDialog()) {
				// 読み込み開始と同期
				string text = Cserver.GetMasterTextText(343);
				string ikesuName = null;
				string gateName = null;
				int gateLv = 0;
				AreaMasterData areaMd = Cserver.GetMasterArea(_roomInfo[_roomToggle][_selectBtnIdx].ikesuId);
				GateMasterData gateMd = Cserver.GetMasterGate(_roomInfo[_roomToggle][_selectBtnIdx].gateId);
				if(areaMd != null) {
					ikesuName = areaMd.name;
					gateName = areaMd.title;
				}
				if(gateMd != null) {
					gateLv = gateMd.difficulty;
				}
				text = string.Format(text, _roomInfo[_roomToggle][_selectBtnIdx].userName, ikesuName, gateLv, gateName);
				ClearDialogInfo();
				RequestDialog(Cserver.GetMasterTextText(344), text, null);
				StartDialog(c_dialogZpos);
				_stateMgr[0].SetDraw((int)eGui.loadIcn, true);
			}
			// On a successful join, the area, gate and room id are copied into CgameStatus for the
			// next flow.
			if(CphotonManager.Instance.joinRoom) {
				_stateMgr[0].SetDraw((int)eGui.loadIcn, false);
				NextDialog(-1);

				// データ転送
				CgameStatus.ikesuID = _roomInfo[_roomToggle][_selectBtnIdx].ikesuId;
				CgameStatus.gateID = _roomInfo[_roomToggle][_selectBtnIdx].gateId;

				string roomName = CphotonManager.Instance.GetRoomName(_roomIdx[_selectBtnIdx]);
				long roomID = 0;
				// The room name is parsed as a number to form roomID; a null name leaves 0.
				if(roomName != null) { roomID = long.Parse(roomName); }
				CgameStatus.roomID = roomID;

				// マスタクライアントが移動しているリセット
				CphotonManager.Instance.masterClientSwitched = false;

				SetState(eState.enterSuccess);
			}
			else if(CphotonManager.Instance.errorCode != 0) {
				string err = string.Empty;
				switch(CphotonManager.Instance.errorCode) {
				case 32758:			err = Cserver.GetMasterTextText(345);		break;	// 部屋が閉じています
				case 32765:			err = Cserver.GetMasterTextText(346);		break;	// 部屋が満員です
				case 32764:			err = Cserver.GetMasterTextText(347);		break;	// パスワードが違います
				default:			err = Cserver.GetMasterTextText(348);		break;	// ルーム参加に失敗しました
				}
				// The loading icon is hidden and NextDialog brings in the error dialog; after it
				// closes, enterFailure goes back to loadPlayer.
				_stateMgr[0].SetDraw((int)eGui.loadIcn, false);
				RequestDialog(CguiCoDlgConv.eTitle.confirm, err, new sDlgConvBtnInfo[1]{ new sDlgConvBtnInfo((int)CguiCoDlgConv.eSelect.ok, CguiGaBtnDlg.eTexture.close) });
				NextDialog(-1);
				SetState(eState.enterFailure);
			}
			break;
		case eState.enterFailure:
			if(IsEndDialog()) {
				SetState(eState.loadPlayer);
			}
			break;
		case eState.enterSuccess:
			if(IsEndDialog()) {
				// Moves to the multi_room flow, which keeps the connection open because of
				// EndFlowProc.
				EndProc(eFlowList.multi_room);
				SetState(eState.end);
			}
			break;
		case eState.enoughAp:
			if(IsEndDialog()) {
				SetState(eState.loadPlayer);
			}
			break;
		case eState.end:
			break;
		case eState.errEnd:
			// _wait guards EndProc so the return to the previous flow is requested only once.
			if(_wait == 0 && IsEndDialog()) {
				// 遷移していない時は戻る
				EndProc(_flowMgr.GetPrev());
				_wait = 1;
			}
			break;
		}


		// Added after the switch, so a state entered this frame already has one frame's deltaTime
		// on _time.
		_time += deltaTime;
	}

	/// <summary>
	/// カバー計算(基底からカバーの後に呼ばれる)
	/// </summary>
	protected override void CalcGui()
	{
	}

	/// <summary>
	/// 入力無効のコールバック
	/// </summary>
	protected override void EndFlowProc()
	{
		// ロビー以外に遷移したら切断する
		for(int i=0; i!=_input.Length; ++i) {
			_input[i].Enabled = false;
		}
		// Disconnecting only when not entering multi_room pairs with Setting, which skips connect
		// on return from multi_room.
		if(NextFlowNo != eFlowList.multi_room) { CphotonManager.Instance.Disconnect(); }
	}

	/// <summary>
	/// 状態遷移終了チェック
	/// </summary>
	protected override bool IsEndFlow()
	{
		// Returning true ends the flow with no extra wait on leaving.
		return true;
	}
}
