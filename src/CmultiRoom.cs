/*
 * Runs the multiplayer room screen as a state machine advanced once per Run call: the host first
 * creates a server room and a networked room, while a joining client starts directly in the lobby
 * state. Each frame the roster is compared with the network, and `_updateFlg` sequences a server
 * roster request (`requestDeck`) and then a rebuild of the four display slots (`setDeck`), with
 * the host broadcasting "updateDeck" so guests follow. Slot data lives in two buffers switched by
 * `_infoToggle`, so the new roster's resources are loaded before the old roster's are unloaded. A
 * start message moves both sides through area start, stamina and sync before the game flow begins,
 * and fixed chat phrases travel as per-player numeric values.
 */
using UnityEngine;
using System.Collections.Generic;
using prironor.ui;

/// <summary>
/// Overrides the flow hooks: Init allocates the slot arrays, Begin calls Setting, Run advances the
/// state machine each frame, UnloadFile releases the current buffer's resources, and EndFlowProc
/// either leaves the network room or hands the slot mapping to the game.
/// </summary>
public class CmultiRoom : CflowBase
{
	/// <summary>
	/// The host begins at connect and passes through createRoom. A guest begins at start. From
	/// start, a start message leads the host to waitStartAreaStart and a guest to waitHostStart
	/// first. `errEnd` is entered from connection failure or a master-client switch.
	/// </summary>
	private enum eState
	{
		non = -1,

		connect,
		createRoom,
		start,
		waitHostStart,
		waitStartAreaStart,
		waitAreaStart,
		waitStamina,
		readyEnd,
		status,
		end,
		errEnd,
	};
	private enum eStateType
	{
		main,
	};
	private enum eCover
	{
		charaStatus,
		godStatus,

		num,
	};
	/// <summary>
	/// Values are GUI indices in `_stateMgr[0]`; `small` (2) is the small room view and `chat` (3)
	/// is also drawn by the literal 3 in the start state.
	/// </summary>
	private enum eGui
	{
		all,
		loadIcn,
		small,
        chat,
		chatBtn,
		num,
	};
	/// <summary>
	/// Indices into `_input`; `scroll` (1) feeds both SetScrollInput and `_scrollPad`.
	/// </summary>
	private enum eInput
	{
		input,
        scroll,
	};
	/// <summary>
	/// Bits of `_updateFlg`: `requestDeck` means the roster must be re-requested from the server,
	/// and `setDeck` means a reply is pending to be applied by SettingPlayer.
	/// </summary>
	private enum eUpdateFlg
	{
		requestDeck = 0x00000001,
		setDeck		= 0x00000002,
	};
	/// <summary>
	/// Per-slot record of what SetPlayer loaded; UnloadPlayerInfo reads `cp`, `gp` and `titleID` to
	/// know which resources to release, and `sub` marks a slot that repeats an earlier player.
	/// </summary>
	private struct sPlayerInfo
	{
		public long			userID;
		public long			titleID;
		public CgodParam	gp;
		public CcharaParam	cp;
		public bool			sub;
	};
	/// <summary>
	/// Parallel arrays: `playerId` holds network player IDs (-1 for empty) and `playerIdx` the
	/// matching index for CphotonManager lookups; RequestMultiPlayer sorts them together so they
	/// stay paired.
	/// </summary>
	private struct sPlayerDispInfo
	{
		public int[]		playerId;
		public int[]		playerIdx;
	};

	[SerializeField]
	private CmtUIEventSystem[]	_input = null;
	
	private CmultiRoom.eState	_state;
	private float				_time;
	private int					_wait;
	private eFlowList			_nextFlow;
	private bool				_pause;
	private bool				_initRoomGetFlg;
	private int					_updateFlg;

	/// <summary>
	/// Selects which half (0 or 1) of `_playerInfo` is current; SettingPlayer flips it before
	/// refilling.
	/// </summary>
	private int					_infoToggle;
	private sPlayerInfo[][]		_playerInfo;
	private sPlayerDispInfo		_playerDispInfo;

	/// <summary>
	/// Filled from the current buffer in readyEnd and passed to CgameStatus.SetDeck.
	/// </summary>
	private CcharaParam[]	_deckCharaParam;
	private CgodParam[]		_deckGodParam;

	[SerializeField]
	private CbuttonCtrl _scrollPad;
    [SerializeField]
    private CbuttonCtrl _chatClosePad;
    [SerializeField]
    private CbuttonCtrl _chatBlockPad;

	/// <summary>
	/// Fixed chat phrases; a phrase's list index plus one is what is sent as a chat value.
	/// </summary>
	private List<string>	_chatStrList;

	public const string c_roomName = "test0001";

	/// <summary>
	/// Message strings exchanged through CphotonManager.Message and GetMessage to coordinate host
	/// and guests.
	/// </summary>
	private const string c_updateDeckStr = "updateDeck";
	private const string c_gameStartStr = "sendAreaStart";
	private const string c_hostRequestEnd = "requestEnd";

	private const int	c_playerMax = 4;

	private const float	c_dialogZpos = -915.0f;

	/// <summary>
	/// Resetting `_wait` restarts the sub-step counter that several states use to sequence their
	/// own steps.
	/// </summary>
	private void SetState(CmultiRoom.eState state)
	{
		_state = state;
		_time = 0.0f;
		_wait = 0;
	}

	/// <summary>
	/// Must run before Run: it selects host or guest, fills the slots once and loads the chat
	/// phrase list that CalcChat indexes.
	/// </summary>
	private void Setting()
	{
		SetTelopID(Cserver.eTelopDisplayID.multiRoom);

        _chatClosePad.SetEventSystem(_input[0]);
        _chatBlockPad.SetEventSystem(_input[0]);

        _stateMgr[0].SetGuiInput((int)eGui.all, _input[0]);
		_stateMgr[0].SetGuiInput((int)eGui.chat, _input[0]);
        _stateMgr[0].SetGuiInput((int)eGui.chatBtn, _input[0]);

		this.SetInput(_input[0]);
        this.SetScrollInput(_input[(int)eInput.scroll]);

		_stateMgr[0].SetState(0, false);
		this.FadeIn(0.25f);

		CguiMrMultiRoom multiRoom = (_stateMgr[0].GetGui(0) as CguiMrMultiRoom);
        multiRoom.SetPassword(CmenuStatus.password);
        multiRoom.SetEnablePassword(CmenuStatus.enablePassword);
		
		// Any previous flow other than multi_select makes this client the host, and the host then
		// starts at connect to create the room.
		CmenuStatus.host = (_flowMgr.GetPrev() != eFlowList.multi_select)? true: false;
		CmenuStatus.multi = true;
		multiRoom.SetHost(CmenuStatus.host);

		SettingPlayer();

		if (CmenuStatus.host != false) {
			SetState(CmultiRoom.eState.connect);
		} else {
			SetState(CmultiRoom.eState.start);
		}

        CguiParent guiParent = (_stateMgr[0].GetGui((int)eGui.chat) as CguiParent);
        CguiGaChatAll chatGui = (guiParent.GetChild(0) as CguiGaChatAll);
		
		// Loaded before InitSetObject so the chat panel's buttons and CalcChat's lookups use the
		// same list order.
		_chatStrList = Cserver.GetMasterFixedChatContent((int)CserverCom.CHAT_TYPE.MULTIROOM);
        _scrollPad.SetEventSystem(_input[1]);

		chatGui.InitSetObject(_chatStrList.ToArray(), Cserver.GetMasterFixedChatPageNo((int)CserverCom.CHAT_TYPE.MULTIROOM).ToArray());
	}
	/// <summary>
	/// Writes one slot into the current buffer and issues resource loads; the sprites are read
	/// later by SettingLoadData. If either `gp` or `cp` is null, the slot's display is cleared on
	/// both room views, but `userID` and `titleID` are still stored.
	/// </summary>
	private void SetPlayer(int index, long userID, int userLv, string userName, long titleID, string comment, CgodParam gp, CcharaParam cp, bool sub)
	{
		CguiMrMultiRoom multiRoom = (_stateMgr[0].GetGui(0) as CguiMrMultiRoom);
		CguiMrSmallRoom smallRoom = (_stateMgr[0].GetGui(2) as CguiMrSmallRoom);

		_playerInfo[_infoToggle][index].userID = userID;
		_playerInfo[_infoToggle][index].titleID = titleID;

		if (gp != null && cp != null) {
			_playerInfo[_infoToggle][index].cp = cp;
			_playerInfo[_infoToggle][index].gp = gp;
			_playerInfo[_infoToggle][index].sub = sub;

			elrinex.entity.SkillMasterData		skillMaster = Cserver.GetMasterSkill(gp.skillID);
			elrinex.entity.ElementMasterData		godElementMaster = Cserver.GetMasterElement(gp.elementID);
			elrinex.entity.ElementMasterData		charaElementMaster = Cserver.GetMasterElement(cp.elementID);
			elrinex.entity.RarityMasterData		rarityMaster = Cserver.GetMasterRarity(gp.godRarityID);
			elrinex.entity.TitleMasterData		titleMaster = Cserver.GetMasterTitle(_playerInfo[_infoToggle][index].titleID);

			// Stays 0 when no rarity entry exists for the god.
			int star = 0;
			
			if (rarityMaster != null) {
				star = rarityMaster.starNum;
			}

			CresourceManager.Instance.Load(cp.res_icon, true, true, -1);
			CresourceManager.Instance.Load(gp.res_icon, true, true, -1);
			
			if (godElementMaster != null && godElementMaster.resourceId.Length > 0) {
				CresourceManager.Instance.Load((int)godElementMaster.resourceId[0], true, true, -1);
			}
			if (charaElementMaster != null && charaElementMaster.resourceId.Length > 0) {
				CresourceManager.Instance.Load((int)charaElementMaster.resourceId[0], true, true, -1);
			}

			int atkStr = gp.str[0] + CabilityManager.GetTypeValue(CabilityManager.eType.str_shot, gp.abilityID);
			int supStr = gp.str[1] + CabilityManager.GetTypeValue(CabilityManager.eType.str_support, gp.abilityID);
			int hp = CdeckStatus.GetDeckHp(gp, cp, gp.abilityID, cp.abilityID);
			float physical = gp.throwSpeed;
			int defense = gp.def;
			bool reflect = gp.reflect;
			string skillName = string.Empty;
			int turn = 0;
			string titleName = string.Empty;
			
			elrinex.entity.AttackMasterData atkMaster = Cserver.GetMasterAttack(gp.strID);
			elrinex.entity.AttackMasterData supMaster = Cserver.GetMasterAttack(gp.coopStrID);
			int atkNum = 1;
			int supNum = 1;
			
			if (atkMaster != null) {
				atkNum = atkMaster.hitNum;
                atkStr = (int)(atkStr * 0.2f / atkNum);
				CresourceManager.Instance.Load((int)atkMaster.gameResourceId, true, true, -1);
			}
			if (supMaster != null) {
				supNum = supMaster.hitNum;
                supStr = (int)(supStr * 1.0f / supNum);
				CresourceManager.Instance.Load((int)supMaster.gameResourceId, true, true, -1);
			}
			if (skillMaster != null) {
				skillName = skillMaster.name;
				turn = skillMaster.turnNum;
			}
			if (titleMaster != null) {
				titleName = titleMaster.name;
				CresourceManager.Instance.Load((int)titleMaster.frameResourceId, true, true, -1);
				CresourceManager.Instance.Load((int)titleMaster.flagResourceId, true, true, -1);
			}

			multiRoom.SetCommonInfo(index, userLv, userName, gp.virtue, comment, sub);
			multiRoom.SetCharaInfo(index, cp.charaID, cp.lv);
			multiRoom.SetGodInfo(index, gp.godID, gp.lv, star);
			multiRoom.SetAttackInfo(index, atkStr, atkNum, supStr, supNum, skillName, turn);
			multiRoom.SetParamInfo(index, hp, physical, defense, reflect);
			multiRoom.SetTitleInfo(index, titleName);

		} else {
			// An empty slot clears both the large and the small room view.
			multiRoom.ClearInfo(index);
			smallRoom.ClearInfo(index);
		}
	}
	/// <summary>
	/// Releases the resources SetPlayer loaded for one buffer and nulls or zeroes each field, so a
	/// second call on the same buffer releases nothing again.
	/// </summary>
	private void UnloadPlayerInfo(int toggle)
	{
		for (int i = 0; i < c_playerMax; i++) {
			if (_playerInfo[toggle][i].cp != null) {
				CresourceManager.Instance.Unload(_playerInfo[toggle][i].cp.res_icon, true);
				elrinex.entity.ElementMasterData elementMaster = Cserver.GetMasterElement(_playerInfo[toggle][i].cp.elementID);
				if (elementMaster != null && elementMaster.resourceId.Length > 0) {
					CresourceManager.Instance.Unload((int)elementMaster.resourceId[0], true);
				}
				_playerInfo[toggle][i].cp = null;
			}
			if (_playerInfo[toggle][i].gp != null) {
				elrinex.entity.ElementMasterData elementMaster = Cserver.GetMasterElement(_playerInfo[toggle][i].gp.elementID);
				CresourceManager.Instance.Unload(_playerInfo[toggle][i].gp.res_icon, true);
				elrinex.entity.AttackMasterData atkMaster = Cserver.GetMasterAttack(_playerInfo[toggle][i].gp.strID);
				elrinex.entity.AttackMasterData supMaster = Cserver.GetMasterAttack(_playerInfo[toggle][i].gp.coopStrID);
				if (elementMaster != null && elementMaster.resourceId.Length > 0) {
					CresourceManager.Instance.Unload((int)elementMaster.resourceId[0], true);
				}
				if (atkMaster != null) {
					CresourceManager.Instance.Unload((int)atkMaster.gameResourceId, true);
				}
				if (supMaster != null) {
					CresourceManager.Instance.Unload((int)supMaster.gameResourceId, true);
				}
				_playerInfo[toggle][i].gp = null;
			}
			if (_playerInfo[toggle][i].titleID != 0) {
				elrinex.entity.TitleMasterData titleMaster = Cserver.GetMasterTitle(_playerInfo[toggle][i].titleID);
				if (titleMaster != null) {
					CresourceManager.Instance.Unload((int)titleMaster.frameResourceId, true);
					CresourceManager.Instance.Unload((int)titleMaster.flagResourceId, true);
				}
				_playerInfo[toggle][i].titleID = 0;
			}
		}
	}
	/// <summary>
	/// Rebuilds all four slots into the other buffer, then unloads the previous buffer, so new
	/// loads are issued before old unloads.
	/// </summary>
	private void SettingPlayer()
	{
		_infoToggle = 1 - _infoToggle;

		int entryCnt = CphotonManager.Instance.GetLocalRoomPlayerCount();
		for (int i = 0; i < c_playerMax; i++) {
			int j = i;
			int idx = -1;
			bool isSub = false;
			// Slots past the player count wrap to earlier players as subs; with 3 players, slot 3
			// shows player 0. With 0 or 1 player, the extra slots get j = -1 and are cleared.
			if (j >= entryCnt) {
				if (entryCnt <= 1) {
					j = -1;
				} else {
					j %= entryCnt;
					isSub = true;
				}
			}

			CgodParam		gp = null;
			CcharaParam		cp = null;
			long			userID = 0;
			int				userLv = -1;
			string			userName = null;
			long			titleID = 0;
			string			comment = null;

			// Slots are filled from the order sorted by RequestMultiPlayer, so slot positions
			// follow ascending player ID.
			if (j != -1 && _playerDispInfo.playerId[j] != -1) {
				idx = _playerDispInfo.playerIdx[j];
				userID = CphotonManager.Instance.GetPlayerCustomPropertyUserID(idx);
				userLv = CphotonManager.Instance.GetPlayerCustomPropertyUserLv(idx);
				userName = CphotonManager.Instance.GetPlayerCustomPropertyUserName(idx);
				titleID = CphotonManager.Instance.GetPlayerCustomPropertyTitleID(idx);
				comment = CphotonManager.Instance.GetPlayerCustomPropertyUserMessage(idx);

				// With a single player only slot 0 reaches here, so the local deck's first unit is
				// used instead of server data.
				if (i == 0 && entryCnt == 1) {
					if (isSub == false) {
						gp = CdeckStatus.GetDeck(CgameStatus.deckNo).units[0].gp;
						cp = CdeckStatus.GetDeck(CgameStatus.deckNo).units[0].cp;
					} else {
						gp = CdeckStatus.GetDeck(CgameStatus.deckNo).units[1].gp;
						cp = CdeckStatus.GetDeck(CgameStatus.deckNo).units[1].cp;
					}
				} else {
					// The server deck list is indexed by slot position i, not by the wrapped j,
					// and is used only when it has an entry for that slot.
					if (Cserver.roomResponse != null && Cserver.roomResponse.roomDeckData != null && Cserver.roomResponse.roomDeckData.Count > i) {
						gp = Cserver.CreateGodParam(Cserver.roomResponse.roomDeckData[i].godData.godId, Cserver.roomResponse.roomDeckData[i].godData.level, Cserver.roomResponse.roomDeckData[i].godData.over, Cserver.roomResponse.roomDeckData[i].godData.abilityFlag, null);
						cp = Cserver.CreateCharaParam(Cserver.roomResponse.roomDeckData[i].studentData.studentId, Cserver.roomResponse.roomDeckData[i].studentData.level, (uint)Cserver.roomResponse.roomDeckData[i].studentData.exp, Cserver.roomResponse.roomDeckData[i].studentData.costumeId, null, 0, 0);
					}
				}
			}
			
			SetPlayer(i, userID, userLv, userName, titleID, comment, gp, cp, isSub);
		}
		// The previous buffer is released only after every slot of the new one has been set.
		UnloadPlayerInfo(1 - _infoToggle);
	}
	/// <summary>
	/// Called every frame from Run: fetches sprites for the current buffer's loaded resources and
	/// pushes them to both room views. Any part with no data is set to null, which blanks that
	/// icon.
	/// </summary>
	private void SettingLoadData()
	{
        CguiMrMultiRoom multiRoom = (_stateMgr[0].GetGui(0) as CguiMrMultiRoom);
		CguiMrSmallRoom smallRoom = (_stateMgr[0].GetGui(2) as CguiMrSmallRoom);

		for (int i = 0; i < c_playerMax; i++) {
			Sprite			godIcon = null;
			Sprite			godElement = null;
			Sprite			charaIcon = null;
			Sprite			charaElement = null;
			Sprite			atkIcon = null;
			Sprite			supIcon = null;
			Sprite			titleFrame = null;
			Sprite			titleIcon = null;

			if (_playerInfo[_infoToggle][i].cp != null) {
				elrinex.entity.ElementMasterData elementMaster = Cserver.GetMasterElement(_playerInfo[_infoToggle][i].cp.elementID);
				if (elementMaster != null && elementMaster.resourceId.Length > 0) {
					charaElement = CresourceManager.Instance.GetAsset((int)elementMaster.resourceId[0]) as Sprite;
				}
				charaIcon = CresourceManager.Instance.GetAsset(_playerInfo[_infoToggle][i].cp.res_icon) as Sprite;
			}
			if (_playerInfo[_infoToggle][i].gp != null) {
				godIcon = CresourceManager.Instance.GetAsset(_playerInfo[_infoToggle][i].gp.res_icon) as Sprite;
				elrinex.entity.AttackMasterData atkMaster = Cserver.GetMasterAttack(_playerInfo[_infoToggle][i].gp.strID);
				if (atkMaster != null) {
					atkIcon = CresourceManager.Instance.GetAsset((int)atkMaster.gameResourceId) as Sprite;
				}
				elrinex.entity.AttackMasterData supMaster = Cserver.GetMasterAttack(_playerInfo[_infoToggle][i].gp.coopStrID);
				if (supMaster != null) {
					supIcon = CresourceManager.Instance.GetAsset((int)supMaster.gameResourceId) as Sprite;
				}
				{
					elrinex.entity.ElementMasterData elementMaster = Cserver.GetMasterElement(_playerInfo[_infoToggle][i].gp.elementID);
					if (elementMaster != null && elementMaster.resourceId.Length > 0) {
						godElement = CresourceManager.Instance.GetAsset((int)elementMaster.resourceId[0]) as Sprite;
					}
				}
			}
			if (_playerInfo[_infoToggle][i].titleID != 0) {
				elrinex.entity.TitleMasterData titleMaster = Cserver.GetMasterTitle(_playerInfo[_infoToggle][i].titleID);
				if (titleMaster != null) {
					titleFrame = CresourceManager.Instance.GetAsset((int)titleMaster.frameResourceId) as Sprite;
					titleIcon = CresourceManager.Instance.GetAsset((int)titleMaster.flagResourceId) as Sprite;
				}
			}

			multiRoom.SetGodIcon(i, godIcon);
			multiRoom.SetGodElement(i, godElement);
			multiRoom.SetCharaIcon(i, charaIcon);
			multiRoom.SetCharaElement(i, charaElement);
			multiRoom.SetAttackIcon(i, atkIcon, supIcon);
			multiRoom.SetTitleIcon(i, titleFrame, titleIcon);

			smallRoom.SetGodIcon(i, godIcon);
			smallRoom.SetGodElement(i, godElement);
			smallRoom.SetCharaIcon(i, charaIcon);
			smallRoom.SetCharaElement(i, charaElement);
		}
	}
	/// <summary>
	/// True as soon as any slot's stored ID differs from the network ID at its `playerIdx`; Run
	/// uses it to schedule a new roster request.
	/// </summary>
	private bool IsDifferentRoomInfo()
	{
		bool result = false;
		for (int i = 0; i < c_playerMax; i++) {
			if (_playerDispInfo.playerId[i] != CphotonManager.Instance.GetPlayerID(_playerDispInfo.playerIdx[i])) {
				result = true;
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// Refreshes the IDs and bubble-sorts them ascending with empty (-1) entries moved last,
	/// swapping `playerIdx` alongside. Example: [7,-1,3,5] becomes [3,5,7,-1]. With two or more
	/// players it then contacts the server, so callers wait on IsEndServer before applying the
	/// result.
	/// </summary>
	private void RequestMultiPlayer()
	{
		int entryCnt = CphotonManager.Instance.GetLocalRoomPlayerCount();

		for (int i = 0; i < c_playerMax; i++) {
			_playerDispInfo.playerId[i] = CphotonManager.Instance.GetPlayerID(_playerDispInfo.playerIdx[i]);
		}

		for (int i = 0; i < c_playerMax - 1; i++) {
			for (int j = c_playerMax - 1; j > i; j--) {
				if (_playerDispInfo.playerId[j] != -1) {
					if (_playerDispInfo.playerId[j - 1] == -1 || _playerDispInfo.playerId[j] < _playerDispInfo.playerId[j - 1]) {
						int swap = _playerDispInfo.playerId[j];
						_playerDispInfo.playerId[j] = _playerDispInfo.playerId[j - 1];
						_playerDispInfo.playerId[j - 1] = swap;

						swap = _playerDispInfo.playerIdx[j];
						_playerDispInfo.playerIdx[j] = _playerDispInfo.playerIdx[j - 1];
						_playerDispInfo.playerIdx[j - 1] = swap;
					}
				}
			}
		}

		// A lone player only gets the sort and makes no server request.
		if (entryCnt < 2) {
			return;
		}

		// The host registers every player's user ID and deck number in sorted order, and unused
		// entries stay 0. Guests only ask for the room's deck data.
		if (CmenuStatus.host != false) {
			long[] userID = new long[c_playerMax];
			int[] deckNo = new int[c_playerMax];

			for (int i = 0; i < c_playerMax; i++) {
				userID[i] = 0;
				if (i < entryCnt) {
					userID[i] = CphotonManager.Instance.GetPlayerCustomPropertyUserID(_playerDispInfo.playerIdx[i]);
					deckNo[i] = CphotonManager.Instance.GetPlayerCustomPropertyDeckNo(_playerDispInfo.playerIdx[i]);
				}
			}
			Cserver.RequestRoomJoin(CgameStatus.roomID, userID, deckNo);
		} else {
			Cserver.RequestRoomDeck(CgameStatus.roomID);
		}
	}

	protected override void Init()
	{
		_flowMgr.AttachFlow(eFlowList.multi_room, this);

		_state = CmultiRoom.eState.non;
		_time = 0.0f;
		_pause = false;
		_initRoomGetFlg = false;

		// `playerIdx` starts as 0..3 and IDs as -1, so the first IsDifferentRoomInfo compares each
		// slot with network index i.
		_playerDispInfo.playerId = new int[c_playerMax];
		_playerDispInfo.playerIdx = new int[c_playerMax];
		for (int i = 0; i < c_playerMax; i++) {
			_playerDispInfo.playerId[i] = -1;
			_playerDispInfo.playerIdx[i] = i;
		}

		// Two buffers let SettingPlayer fill one while the other still holds the resources to
		// unload.
		_playerInfo = new sPlayerInfo[2][]{new sPlayerInfo[c_playerMax], new sPlayerInfo[c_playerMax]};
		for (int j = 0; j < 2; j++) {
			for (int i = 0; i < c_playerMax; i++) {
				_playerInfo[j][i] = new sPlayerInfo();
			}
		}

		_deckCharaParam = new CcharaParam[c_playerMax];
		_deckGodParam = new CgodParam[c_playerMax];
	}

	protected override void Term()
	{
		_flowMgr.DetachFlow(eFlowList.multi_room);
	}

	protected override void LoadFile()
	{
	}

	/// <summary>
	/// Only the current buffer needs release; SettingPlayer has already released the other one.
	/// </summary>
	protected override void UnloadFile()
	{
		UnloadPlayerInfo(_infoToggle);
	}

	protected override void Begin()
	{
		this.Setting();
	}

	protected override void Run()
	{
		// The delta is used only to advance `_time`, and it is frozen while paused or ended.
		float l_detaTime = Ctime.GetUpdate();
		if (_pause != false || _state == CmultiRoom.eState.end) {
			l_detaTime = 0.0f;
		}

		this.SettingLoadData();

		CguiMrMultiRoom multiRoom = (_stateMgr[0].GetGui(0) as CguiMrMultiRoom);

		// The first frame always schedules a roster request. Later requests are scheduled only
		// when the roster changed and no update is in progress (`_updateFlg` is 0).
		if (_initRoomGetFlg == false || (IsDifferentRoomInfo() != false && _updateFlg == 0)) {
			_initRoomGetFlg = true;
			_updateFlg |= (int)eUpdateFlg.requestDeck;
		}

		// A master-client switch in the lobby or while waiting for the host ends the room. If a
		// dialog is still running it is first advanced, and on a later frame, once it has ended,
		// the error dialog is shown and the state becomes errEnd.
		if (CphotonManager.Instance.masterClientSwitched != false) {
			if (_state == eState.start || _state == eState.status || _state == eState.waitHostStart) {
				if (IsEndDialog() == false) {
					if (this.GetDialogGuiState() == eGuiState.idle) {
						this.NextDialog();
						_stateMgr[0].SetDraw((int)CmultiRoom.eGui.loadIcn, false);
					}
				} else {
					this.ClearDialogInfo();
					this.RequestDialog(CguiCoDlgConv.eTitle.confirm,
									   Cserver.GetMasterTextText(336),
									   new CflowBase.sDlgConvBtnInfo[] { new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true) });
					this.StartDialog(c_dialogZpos);
					this.SetState(CmultiRoom.eState.errEnd);
				}
			}
		}

		switch (_state) {
			case CmultiRoom.eState.connect:
				// Sub-steps in `_wait`: 0 requests room creation, 1 waits for it and sets room
				// state 0, 2 waits and connects, and 3 or more waits for the connection.
				if (_wait == 0) {
					Cserver.RequestRoomCreate(CgameStatus.ikesuID, CgameStatus.gateID);
					_wait += 1;
				} else if (_wait == 1) {
					if (IsEndServer()) {
						Cserver.RequestRoomChangeState(Cserver.roomResponse.roomData.id, 0);
						_wait = 2;
					}
				} else if (_wait == 2) {
					if (IsEndServer()) {
						CphotonManager.Instance.Connect();
						_wait += 1;
					}
				} else {
					if (CphotonManager.Instance.connect != false) {
						CphotonManager.Instance.SetPlayerName(CuserStatus.GetUserData().name);
						CphotonManager.Instance.SetPlayerCustomProperty(CuserStatus.GetUserData(), CgameStatus.deckNo);

						// The networked room is named after the server room ID, so the host and
						// server share one identifier.
						long roomID = Cserver.roomResponse.roomData.id;
						int password = CmenuStatus.password;
						if (CmenuStatus.enablePassword == false) {
							// -1 is passed as the password when the password is disabled.
							password = -1;
						}
						CphotonManager.Instance.CreateRoom(roomID.ToString(), roomID, c_playerMax, CuserStatus.GetUserData(),
														   CgameStatus.ikesuID, CgameStatus.gateID,
														   CdeckStatus.GetDeck(CgameStatus.deckNo).units[0].cp,
														   CdeckStatus.GetDeck(CgameStatus.deckNo).units[0].gp,
														   password, 0);
						CgameStatus.roomID = roomID;
						// Cleared here so a flag set before room creation does not trigger the
						// master-switch error above.
						CphotonManager.Instance.masterClientSwitched = false;
						this.SetState(CmultiRoom.eState.createRoom);
					} else {
						// While not connected, a nonzero error code runs the same two-phase dialog
						// sequence, ending in errEnd.
						if (CphotonManager.Instance.errorCode != 0) {
							if (IsEndDialog() == false) {
								if (this.GetDialogGuiState() == eGuiState.idle) {
									this.NextDialog();
									_stateMgr[0].SetDraw((int)CmultiRoom.eGui.loadIcn, false);
								}
							} else {
								this.ClearDialogInfo();
								this.RequestDialog(CguiCoDlgConv.eTitle.confirm,
												   Cserver.GetMasterTextText(337),
												   new CflowBase.sDlgConvBtnInfo[] { new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true) });
								this.StartDialog(c_dialogZpos);
								this.SetState(CmultiRoom.eState.errEnd);
							}
						}
					}
				}
				break;

			case CmultiRoom.eState.createRoom:
				this.SetState(CmultiRoom.eState.start);
				break;

			case CmultiRoom.eState.start:
				_nextFlow = eFlowList.non;

				int l_pushId;
				l_pushId = multiRoom.GetMenuCtrl().GetPushBtn();
				// Pushing start disables input and closes the room to new entrants. The state
				// changes later, when the start message is seen at the bottom of Run.
				if (l_pushId == 1) {
					// 出撃
					_input[0].Enabled = false;
					CphotonManager.Instance.Message(c_gameStartStr);
					CphotonManager.Instance.SetLocalRoomOpen(false);
					CphotonManager.Instance.SetLocalRoomVisible(false);
				} else if (l_pushId == 0) {
					// 戻る
					if (_input[0].Enabled != false) {
						_nextFlow = this._flowMgr.GetPrev();
					}
				} else {
					bool bCharaFlag = false;
					CcharaStatus charaStatus = (_coverBase[0] as CcharaStatus);
					CgodStatus godStatus = (_coverBase[1] as CgodStatus);
					// A pressed god icon is checked before a chara icon. Either one opens its
					// status cover with that slot's data, disables the room buttons and moves to
					// status.
					l_pushId = multiRoom.GetPressGodIdx();
					if (l_pushId != -1) {
						godStatus.SetGodParam(_playerInfo[_infoToggle][l_pushId].gp);
					} else {
						l_pushId = multiRoom.GetPressCharaIdx();
						if (l_pushId != -1) {
							bCharaFlag = true;
							charaStatus.SetCharaParam(_playerInfo[_infoToggle][l_pushId].cp);
						}
					}
					if (l_pushId != -1) {
						multiRoom.SetBtnEnable(false);
						if (bCharaFlag != false) {
							charaStatus.Open();
						} else {
							godStatus.Open();
						}
						this.SetState(CmultiRoom.eState.status);
					} else {
						// The chat button opens the chat panel (GUI 3) and enables its close and
						// block pads; a fixed close pad hides the panel again.
						l_pushId = _stateMgr[0].GetGui((int)eGui.chatBtn).GetMenuCtrl().GetPushBtn();
						if (l_pushId != -1) {
							_stateMgr[0].SetDraw(3, true);
                            _chatClosePad.SetBtnEnable(true);
                            _chatBlockPad.SetBtnEnable(true);
						} else {
							if (_chatClosePad.ChangeButtonState(eButtonState.fix))
                            {
								_chatClosePad.Clear();
                                _chatClosePad.SetBtnEnable(false);
                                _chatBlockPad.SetBtnEnable(false);
								_stateMgr[0].SetDraw((int)CmultiRoom.eGui.chat, false);
							}
						}
					}
				}
				// Leaving through EndProc moves to end, where the switch does nothing further.
				if (_nextFlow != eFlowList.non) {
					this.EndProc(_nextFlow, 0.5f);
					this.SetState(CmultiRoom.eState.end);
				}
				break;
				
			case CmultiRoom.eState.status:
				// Returns to the lobby once both status covers report they have ended.
				if (_coverBase[1].IsEnd() != false && _coverBase[0].IsEnd() != false) {
					multiRoom.SetBtnEnable(true);
					this.SetState(CmultiRoom.eState.start);
				}
				break;

			// Waits for any server call. Sets placeholder helper data from slot 3, then with
			// `_wait` 0 runs one step per finished server call: a pending roster request goes
			// first, the next pass rebuilds the slots and requests the START room state, and the
			// pass after that sends the area start.
			case CmultiRoom.eState.waitStartAreaStart:
				if (IsEndServer()) {
					// ヘルパーが必要ないので、ゲームには渡さないが、ダミーを入れておく
					CmenuStatus.SelectHelperId = 1L;
					CmenuStatus.SelectHelperName = "dummy";
					CmenuStatus.SelectHelperRank = 1;
					CmenuStatus.SelectHelperCp = _playerInfo[_infoToggle][3].cp;
					CmenuStatus.SelectHelperGp = _playerInfo[_infoToggle][3].gp;
					CmenuStatus.SelectHelperFriend = true;
					CmenuStatus.SelectHelperNpc = true;

					if (_wait == 0) {
						// Set on each pass with `_wait` 0, so once `requestDeck` is cleared the
						// next pass takes the rebuild branch.
						_updateFlg |= (int)eUpdateFlg.setDeck;
						if ((_updateFlg & (int)eUpdateFlg.requestDeck) != 0) {
							_updateFlg &= ~(int)eUpdateFlg.requestDeck;
							this.RequestMultiPlayer();
						} else if ((_updateFlg & (int)eUpdateFlg.setDeck) != 0) {
							_updateFlg &= ~(int)eUpdateFlg.setDeck;
							this.SettingPlayer();
							_wait = 1;
							Cserver.RequestRoomChangeState(CgameStatus.roomID, (int)elrinex.constant.ROOMSTATUS.START);
						}
					} else {
						CikesuConfirm.SendAreaStart(CmenuStatus.multi, CmenuStatus.host);
						this.SetState(CmultiRoom.eState.waitAreaStart);
					}
				}
				break;

			// On success the save flag is cleared and stamina is requested; on failure the room
			// returns to the previous flow.
			case CmultiRoom.eState.waitAreaStart:
				if (IsEndServer()) {
					if (Cserver.IsSuccess != false) {
						CgameSaveData.data.main.start = false;
						CgameSaveData.Save(CgameStatus.response);

						Cserver.RequestGetPlayerStamina();
						this.SetState(CmultiRoom.eState.waitStamina);
					} else {
						_stateMgr[0].SetDraw((int)CmultiRoom.eGui.loadIcn, false);
						this.NextDialog();
						this.EndProc(_flowMgr.GetPrev(), 0.5f);
						this.SetState(CmultiRoom.eState.end);
					}
				}
				break;

			// The host broadcasts requestEnd so waiting guests run the same start sequence, then
			// every client requests a sync.
			case CmultiRoom.eState.waitStamina:
				if (IsEndServer()) {
					if (CmenuStatus.host != false) {
						CphotonManager.Instance.Message(c_hostRequestEnd);
					}
					CphotonManager.Instance.Sync();
					this.SetState(CmultiRoom.eState.readyEnd);
				}
				break;

			// A guest waits here for the host's requestEnd before doing its own area start.
			case CmultiRoom.eState.waitHostStart:
				if (c_hostRequestEnd.Equals(CphotonManager.Instance.GetMessage()) != false) {
					this.SetState(CmultiRoom.eState.waitStartAreaStart);
				}
				break;

			case CmultiRoom.eState.readyEnd:
				// After sync, the message and sync state are cleared and the wait dialog is
				// advanced; once it ends, the current buffer becomes the game deck.
				if (_wait == 0 && CphotonManager.Instance.IsSync()) {
					CphotonManager.Instance.ClearSync();
					CphotonManager.Instance.ClearMessage();
					_stateMgr[0].SetDraw((int)CmultiRoom.eGui.loadIcn, false);
					this.NextDialog();
					_wait = 1;
				} else {
					if (IsEndDialog() != false) {
						for (int i = 0; i < c_playerMax; i++) {
							_deckCharaParam[i] = _playerInfo[_infoToggle][i].cp;
							_deckGodParam[i] = _playerInfo[_infoToggle][i].gp;
						}
						CgameStatus.SetDeck(_deckCharaParam, _deckGodParam);

						this.EndProc(eFlowList.game02, 0.5f);
						this.SetState(CmultiRoom.eState.end);
					}
				}
				break;

			case CmultiRoom.eState.end:
				break;
			case CmultiRoom.eState.errEnd:
				// Input is re-enabled, and `_wait` 1 stops EndProc from being called again on
				// later frames.
				if (_wait == 0) {
					_input[0].Enabled = true;
					if (IsEndDialog() != false) {
                        this.EndProc(this._flowMgr.GetPrev(), 0.0f);
						this._wait = 1;
					}
				}
				break;
		}

		// Roster updates run only in the lobby or while a status cover is open. The host requests
		// at once, while guests wait for the host's updateDeck message and for any server call to
		// finish.
		if (_state == CmultiRoom.eState.start || _state == CmultiRoom.eState.status) {
			if ((_updateFlg & (int)eUpdateFlg.requestDeck) != 0) {
				if (CmenuStatus.host != false || c_updateDeckStr.Equals(CphotonManager.Instance.GetMessage()) != false) {
					if (this.IsEndServer()) {
						RequestMultiPlayer();
						_updateFlg |= (int)eUpdateFlg.setDeck;
						_updateFlg &= ~(int)eUpdateFlg.requestDeck;
					}
				}
			} else if ((_updateFlg & (int)eUpdateFlg.setDeck) != 0) {
				if (this.IsEndServer()) {
					if (CmenuStatus.host != false) {
						// The host does not broadcast updateDeck while a start or requestEnd
						// message is current, so that message is not replaced.
						if (c_gameStartStr.Equals(CphotonManager.Instance.GetMessage()) == false && c_hostRequestEnd.Equals(CphotonManager.Instance.GetMessage()) == false) {
							CphotonManager.Instance.Message(c_updateDeckStr);
						}
					}
					_updateFlg &= ~(int)eUpdateFlg.setDeck;
					this.SettingPlayer();
				}
			}

			// Either start message locks input, shows the wait dialog and load icon, and sends the
			// host to waitStartAreaStart and a guest to waitHostStart.
			if (c_gameStartStr.Equals(CphotonManager.Instance.GetMessage()) || c_hostRequestEnd.Equals(CphotonManager.Instance.GetMessage())) {
				_input[0].Enabled = false;

				this.ClearDialogInfo();
				this.RequestDialog(Cserver.GetMasterTextText(338),
								   Cserver.GetMasterTextText(339),
								   null);
				this.StartDialog(-900.0f);
				_stateMgr[0].SetDraw((int)CmultiRoom.eGui.loadIcn, true);

				if (CmenuStatus.host != false) {
					this.SetState(CmultiRoom.eState.waitStartAreaStart);
				} else {
					this.SetState(CmultiRoom.eState.waitHostStart);
				}
			}
		}

		this.CalcChat();

		_time += l_detaTime;
	}
	/// <summary>
	/// Each player's chat value holds a phrase index plus one, and -1 means nothing new. Example: a
	/// value of 3 shows `_chatStrList[2]` in that player's slot, then clears the value so it is
	/// shown once; out-of-range indices are dropped. A pushed phrase button n is sent as n + 1 and
	/// closes the panel.
	/// </summary>
	private void CalcChat()
	{
		for (int i = 0; i < c_playerMax; i++) {
			if (_playerDispInfo.playerId[i] != -1) {
				int chatValue = CphotonManager.Instance.GetValue(_playerDispInfo.playerId[i]);
				if (chatValue != -1) {
					chatValue -= 1;
					CphotonManager.Instance.ClearValue(_playerDispInfo.playerId[i]);
					if (chatValue >= 0 && chatValue < _chatStrList.Count) {
						CguiMrMultiRoom multiRoom = (_stateMgr[0].GetGui(0) as CguiMrMultiRoom);
						multiRoom.SetChatStr(i, _chatStrList[chatValue]);
					}
				}
			}
		}

		CguiParent guiParent = (_stateMgr[0].GetGui((int)eGui.chat) as CguiParent);
		CguiGaChatAll chatGui = (guiParent.GetChild(0) as CguiGaChatAll);

		if (chatGui.GetPushBtn() != -1) {
			CphotonManager.Instance.Value(chatGui.GetPushBtn() + 1);
			_chatClosePad.SetBtnEnable(false);
            _chatBlockPad.SetBtnEnable(false);
			_stateMgr[0].SetDraw((int)CmultiRoom.eGui.chat, false);
		}
	}
	
	protected override void CalcGui()
	{
	}

	/// <summary>
	/// Disables all inputs. Any target other than game02 leaves the room, and any target other than
	/// multi_select also disconnects. For game02 the four game slots are mapped with the same wrap
	/// as SettingPlayer: with 3 players, slot 3 gets player 0's user ID, owner ID and player
	/// number.
	/// </summary>
	protected override void EndFlowProc()
	{
		this.SetState(eState.end);
		for (int i = 0; i < this._input.Length; i++) {
			this._input[i].Enabled = false;
		}

		if (NextFlowNo != eFlowList.game02) {
			CphotonManager.Instance.LeaveRoom();
			if (NextFlowNo != eFlowList.multi_select) {
				CphotonManager.Instance.Disconnect();
			}
		} else {
			int entryCnt = CphotonManager.Instance.GetLocalRoomPlayerCount();
			for (int i = 0; i < c_playerMax; i++) {
				int j = i;
				if (j >= entryCnt) {
					j %= entryCnt;
				}
				CgameStatus.SetUserID(i, _playerInfo[_infoToggle][j].userID);
				CgameStatus.SetOwnerID(i, _playerDispInfo.playerId[j]);
				CgameStatus.SetPlayerNo(i, j);
			}
		}
	}
	/// <summary>
	/// Nothing is pending at the end, so the flow can finish immediately.
	/// </summary>
	protected override bool IsEndFlow()
	{
		return true;
	}
}
