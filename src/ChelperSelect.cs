/*
 * Runs the helper-selection screen. RequestServer asks the server for the area help list of the
 * current deck. LoadFile turns the NPC and user entries it returns into sHelperData records.
 * SetViewList filters those records with the shared sort settings, orders them with compareHelper
 * and queues their sprites so that each loader slot matches a view index. After Setting wires the
 * menu and inputs, LateRun steps through start, main and end each frame, using _wait as a
 * sub-state. Picking a row writes that helper into the deck and CmenuStatus, then ends the flow
 * toward ikesu_confirm.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using prironor.ui;
using elrinex.entity;

public class ChelperSelect : CflowBase{
	private ChelperSelect.eState _state;
	/// <summary>
	/// Sub-step whose meaning depends on _state. In main, 0 accepts buttons, 1 waits on the god
	/// status cover, 2 on the chara status cover and 3 on the sort cover. In end, 0, 1 and 2 step
	/// through input shutdown and the exit call.
	/// </summary>
	private byte _wait;
	/// <summary>
	/// Seconds summed from Ctime.GetUpdate at the end of LateRun, adding zero while _pause is set;
	/// end waits for it to pass 0.3.
	/// </summary>
	private float _time;
	/// <summary>
	/// Reset to non on every main frame, so only a selection made in that frame moves the flow to
	/// end.
	/// </summary>
	private eFlowList _nextFlow;
	private CguiHeSelect _menu;
	/// <summary>
	/// Display page toggled by button 1; LateRun wraps it back to 0 at 2, and 0 shows status_a
	/// while 1 shows status_b.
	/// </summary>
	private int _page;
	private const int cMAX_PAGE = 2;
	/// <summary>
	/// Count of entries in _helperViewList, set by SetViewList; rows whose index reaches it are
	/// left unfilled.
	/// </summary>
	private int _helperNum;
	private int[] _helperIdxTable;
	private bool _pause;
	[SerializeField]
	private CmtUIEventSystem[] _inputTable;
	[SerializeField]
	private CbuttonCtrl _scrPad;
	[SerializeField]
	private CbuttonCtrl _scrStop;
	[SerializeField]
	private CmtUIEventSystem _iconInput;
	[SerializeField]
	private CbuttonCtrl[] _iconStopper;
	/// <summary>
	/// Every helper from the server response: NPC entries first, then user entries, each group in
	/// response order.
	/// </summary>
	private List<ChelperSelect.sHelperData> _helperList;
	/// <summary>
	/// Filtered and sorted subset of _helperList; scroll indices, row buttons and CloadManager slot
	/// numbers all index into this list.
	/// </summary>
	private List<ChelperSelect.sHelperData> _helperViewList;
	/// <summary>
	/// Resource ids of rui icons loaded through CresourceManager, kept so each one is loaded once
	/// and released in UnloadFile.
	/// </summary>
	private List<int> _loadList;
	private Csort _sort;

	private enum eState{
		non = -1,
		start,
		main,
		end
	}

	/// <summary>
	/// Order matches the six file ids that SetViewList queues per helper and the asset slots that
	/// GetAsset reads back.
	/// </summary>
	private enum eSprite{
		charaIcon,
		godIcon,
		elementIconC,
		elementIconG,
		mshot,
		cshot
	}

	private enum eInput{
		main,
		scroll
	}

	/// <summary>
	/// Indices into _coverBase: 0 holds CcharaStatus, 1 holds CgodStatus and 2 holds Csort.
	/// </summary>
	private enum eCover{
		chara_status,
		god_status,
		sort
	}

	private enum eDlgID{
		lotCheck,
		notDia,
		end
	}

	private enum eGui{
		main,
		num
	}

	private enum eStateType{
		main
	}

	/// <summary>
	/// Value type, so the list holds copies; rui is taken from gp.ruiList when the entry is built.
	/// </summary>
	private struct sHelperData{
		public long id;
		public string name;
		public int rank;
		public long titleID;
		public bool friend;
		public bool npc;
		public long[] rui;
		public DateTime lastLogin;
		public DateTime registDate;
		public CcharaParam cp;
		public CgodParam gp;
	}

	/// <summary>
	/// Clearing _wait and _time here makes each state start at sub-step 0 with a fresh timer.
	/// </summary>
	private void SetState(ChelperSelect.eState state){
		this._state = state;
		this._wait = 0;
		this._time = 0f;
	}

	/// <summary>
	/// Fetches the menu and the sort cover first, because the input wiring below uses them. The
	/// item count comes from _helperNum, which SetViewList set from the loaded list.
	/// </summary>
	private void Setting(){
		this._menu = (this._stateMgr[0].GetGui(0) as CguiHeSelect);
		this._sort = (this._coverBase[2] as Csort);
		this._sort.SetType(CsortState.eType.helper_select);
		this._stateMgr[0].SetGuiInput(0, this._inputTable[0]);
		base.SetMainMenuInput(this._inputTable[0]);
		this._scrPad.SetEventSystem(this._inputTable[1]);
		this._scrPad.SetHoldOutSide(true);
		this._menu.SetPad(this._scrPad);
		this._scrStop.SetEventSystem(this._inputTable[0]);
		this.SetScrollInput(this._inputTable[1]);
		this._menu.SetIconEventSystem(this._iconInput);
		for (int i = 0; i < this._iconStopper.Length; i++){
			this._iconStopper[i].SetEventSystem(this._iconInput);
		}
		this._page = 0;
		base.SetTelopID(Cserver.eTelopDisplayID.helperSelect);
		this._stateMgr[0].SetState(0, false);
		CloadManager.Instance.InitSetLoadNum(this._menu.GetViewMax(), true);
		this._menu.SetItemNum(this._helperNum);
		this.FadeIn(0.25f);
		this.SetState(ChelperSelect.eState.start);
	}

	protected override void Init(){
		// Leaving _state at non keeps LateRun idle, since its switch has no case for non, until
		// Setting switches to start.
		this._flowMgr.AttachFlow(eFlowList.helper_select, this);
		this._state = ChelperSelect.eState.non;
		this._time = 0f;
		this._wait = 0;
		this._pause = false;
		this._loadList = new List<int>();
	}

	protected override void Term(){
		this._flowMgr.DetachFlow(eFlowList.helper_select, false);
	}

	protected override void RequestServer(){
		// The help list is requested for the unique id of the deck selected in CgameStatus;
		// LoadFile reads the answer from Cserver.areaResponse.
		Cdeck deck = CdeckStatus.GetDeck(CgameStatus.deckNo);
		Cserver.ReceiveAreaHelpList((int)deck.uniqueID);
	}

	protected override void LoadFile(){
		this._helperList = new List<ChelperSelect.sHelperData>();
		// NPC entries are marked npc and never friend, and their god parameters take orbId as the
		// last argument.
		for (int i = 0; i < Cserver.areaResponse.helpNpcData.Count; i++)
		{
			ChelperSelect.sHelperData item = default(ChelperSelect.sHelperData);
			item.id = Cserver.areaResponse.helpNpcData[i].id;
			item.name = Cserver.areaResponse.helpNpcData[i].name;
			item.rank = Cserver.areaResponse.helpNpcData[i].rank;
			item.titleID = Cserver.areaResponse.helpNpcData[i].titleId;
			item.friend = false;
			item.npc = true;
			item.cp = Cserver.CreateCharaParam(Cserver.areaResponse.helpNpcData[i].studentId, Cserver.areaResponse.helpNpcData[i].studentLevel, 0u, Cserver.areaResponse.helpNpcData[i].costumeId, Cserver.areaResponse.helpNpcData[i].abilityId, Cserver.areaResponse.helpNpcData[i].motivation, Cserver.areaResponse.helpNpcData[i].trust);
			item.gp = Cserver.CreateGodParam(Cserver.areaResponse.helpNpcData[i].godId, Cserver.areaResponse.helpNpcData[i].godLevel, Cserver.areaResponse.helpNpcData[i].getOver, Cserver.areaResponse.helpNpcData[i].abilityFlag, Cserver.areaResponse.helpNpcData[i].orbId);
			item.rui = item.gp.ruiList;
			this._helperList.Add(item);
		}
		// User entries take friendFlag from the response and slotId in place of orbId.
		for (int i = 0; i < Cserver.areaResponse.helpUserData.Count; i++)
		{
			ChelperSelect.sHelperData item = default(ChelperSelect.sHelperData);
			item.id = Cserver.areaResponse.helpUserData[i].id;
			item.name = Cserver.areaResponse.helpUserData[i].name;
			item.rank = Cserver.areaResponse.helpUserData[i].rank;
			item.titleID = Cserver.areaResponse.helpUserData[i].titleId;
			item.friend = Cserver.areaResponse.helpUserData[i].friendFlag;
			item.npc = false;
			item.cp = Cserver.CreateCharaParam(Cserver.areaResponse.helpUserData[i].studentId, Cserver.areaResponse.helpUserData[i].studentLevel, 0u, Cserver.areaResponse.helpUserData[i].costumeId, Cserver.areaResponse.helpUserData[i].abilityId, Cserver.areaResponse.helpUserData[i].motivation, Cserver.areaResponse.helpUserData[i].trust);
			item.gp = Cserver.CreateGodParam(Cserver.areaResponse.helpUserData[i].godId, Cserver.areaResponse.helpUserData[i].godLevel, Cserver.areaResponse.helpUserData[i].getOver, Cserver.areaResponse.helpUserData[i].abilityFlag, Cserver.areaResponse.helpUserData[i].slotId);
			item.rui = item.gp.ruiList;
			this._helperList.Add(item);
		}
		this.SetViewList();
	}

	protected override void UnloadFile(){
		// Releases the per-helper sprites, then every rui icon recorded in _loadList.
		CloadManager.Instance.Unload();
		for (int i = 0; i < this._loadList.Count; i++)
		{
			CresourceManager.Instance.Unload(this._loadList[i], true);
		}
	}

	protected override void Begin(){
		this.Setting();
	}

	protected override void Run(){
	}

	protected override void LateRun(){
		float update = Ctime.GetUpdate();
		if (this._pause){
			update = 0f;
		}
		switch (this._state){
		// Lasts one frame: it moves to main and fills the visible rows at the current scroll
		// index.
		case ChelperSelect.eState.start:
			this.SetState(ChelperSelect.eState.main);
			this.SetHelperData(this._menu.GetScrIdx());
			break;
		case ChelperSelect.eState.main:
			this._nextFlow = eFlowList.non;
			// Tells the loader where the list is scrolled, every frame.
			CloadManager.Instance.SetCurrent(this._menu.GetScrIdx());
			// Full row data is rebuilt only when the menu reports a change, while icons below are
			// re-read from the loaders every frame.
			if (this._menu.GetUpdataFlag()){
				this.SetHelperData(this._menu.GetScrIdx());
			}
			this.UpdateIcon(this._menu.GetScrIdx());
			if (this._wait == 0){
				int pushBtn = this._menu.GetPushBtn();
				// Button codes: -1 none, 0 sort, 1 page, 2 to 7 pick a row, 8 to 13 god status, 14
				// and up chara status. Each group is offset from the scroll index.
				switch(pushBtn){
				case -1:
					break;
				case 0:{
					this._sort.Open();
					this.UpdateFilterNum(true);
					// Sub-step 3 stays until the sort cover reports IsEnd.
					this._wait = 3;
					break;
				}
				case 1:
					this._page++;
					if (this._page >= 2){
						this._page = 0;
					}
					this.DataChange();
					break;
				default:{
					// Row pick: pushBtn 4 at scroll index 10 selects view entry 12. All three
					// input groups are disabled, so no second press is taken before the flow ends.
					if (pushBtn < 8){
						int num = pushBtn - 2 + this._menu.GetScrIdx();
						this._nextFlow = eFlowList.ikesu_confirm;
						this.SetDeck(num);
						this._scrPad.SetBtnEnable(false);
						this._menu.SetIconEnable(false);
						this._menu.GetMenuCtrl().SetBtnEnableAll(false);
					}
					else if (!base.IsNotStatusTutorial()){
						int num2 = -1;
						if (pushBtn < 14){
							// For example, pushBtn 9 at scroll index 10 shows the god of view
							// entry 11.
							num2 = pushBtn - 8 + this._menu.GetScrIdx();
							CgodStatus cgodStatus = this._coverBase[1] as CgodStatus;
							cgodStatus.SetGodParam(this._helperViewList[num2].gp);
							cgodStatus.Open();
							this._wait = 1;
							this._scrPad.SetBtnEnable(false);
							this._menu.SetIconEnable(false);
							this._menu.GetMenuCtrl().SetBtnEnableAll(false);
							this._menu.BoardBtnClera();
						}
						else{
							num2 = pushBtn - 14 + this._menu.GetScrIdx();
							CcharaStatus ccharaStatus = this._coverBase[0] as CcharaStatus;
							ccharaStatus.ChangeBtnEnable(false);
							ccharaStatus.SetCharaParam(this._helperViewList[num2].cp);
							ccharaStatus.Open();
							this._wait = 2;
							this._scrPad.SetBtnEnable(false);
							this._menu.SetIconEnable(false);
							this._menu.GetMenuCtrl().SetBtnEnableAll(false);
							this._menu.BoardBtnClera();
						}
					}
					break;
				}
				}
			}
			else if (this._wait == 1){
				CgodStatus cgodStatus2 = this._coverBase[1] as CgodStatus;
				if (cgodStatus2.IsEnd()){
					this._wait = 0;
					this._scrPad.SetBtnEnable(true);
					this._menu.SetIconEnable(true);
					this._menu.GetMenuCtrl().SetBtnEnableAll(true);
				}
			}
			else if (this._wait == 2){
				CcharaStatus ccharaStatus2 = this._coverBase[0] as CcharaStatus;
				if (ccharaStatus2.IsEnd()){
					this._wait = 0;
					this._scrPad.SetBtnEnable(true);
					this._menu.SetIconEnable(true);
					this._menu.GetMenuCtrl().SetBtnEnableAll(true);
				}
			}
			else if (this._wait == 3){
				// While the sort cover is open, the match count is refreshed whenever its filter
				// changes.
				this.UpdateFilterNum(this._sort.GetFilterUpdate());
				if (this._sort.IsEnd()){
					this._wait = 0;
					// Only a changed sort rebuilds the view list. The loader position, row data
					// and icons are then refreshed at once, because indices now point at different
					// entries.
					if (this._sort.IsChange()){
						this.SetViewList();
						CloadManager.Instance.SetCurrent(this._menu.GetScrIdx());
						this.SetHelperData(this._menu.GetScrIdx());
						this.UpdateIcon(this._menu.GetScrIdx());
					}
				}
			}
			if (this._nextFlow != eFlowList.non){
				this.SetState(ChelperSelect.eState.end);
			}
			break;
		case ChelperSelect.eState.end:
			// First end frame: disable every input system and restart the timer.
			if (this._wait == 0){
				this._wait = 1;
				this._time = 0f;
				for (int i = 0; i < this._inputTable.Length; i++){
					this._inputTable[i].Enabled = false;
				}
			}
			// After more than 0.3 s, EndProc is called once with the chosen flow. Sub-step 2 then
			// leaves nothing more to do here.
			if (this._wait == 1 && this._time > 0.3f){
				base.EndProc(this._nextFlow, 0f, 0.25f, true);
				this._wait = 2;
				this._time = 0f;
			}
			break;
		}
		// _time is advanced after the switch, so the end check sees time accumulated over earlier
		// frames.
		this._time += update;
	}

	protected override void CalcGui(){
	}

	protected override void EndFlowProc(){
	}

	/// <summary>
	/// Fills each visible row i with view entry scrPoint + i, skipping rows past _helperNum. It
	/// sets friend points, sprites, stats and the page type.
	/// </summary>
	private void SetHelperData(int scrPoint = 0)
	{
		int max = this._menu.GetViewMax();
		int num = -1;
		for (int i = 0; i < max; i++)
		{
			num = scrPoint + i;
			if (num < this._helperNum)
			{
				ChelperSelect.sHelperData sHelperData = this._helperViewList[num];
				AttackMasterData masterAttack = Cserver.GetMasterAttack(sHelperData.gp.strID);
				AttackMasterData masterAttack2 = Cserver.GetMasterAttack(sHelperData.gp.coopStrID);
				int point = 0;
				// Users give the friend or normal point amount. NPCs give npcFriendPt when
				// CheckChara returns nonzero for their chara, else itemNpcFriendPt.
				if (!sHelperData.npc)
				{
					if (sHelperData.friend)
					{
						point = CmenuStatus.friendFriendPt;
					}
					else
					{
						point = CmenuStatus.normalFriendPt;
					}
				}
				else if (CcharaBox.Instance.CheckChara(sHelperData.cp.charaID) != 0L)
				{
					point = CmenuStatus.npcFriendPt;
				}
				else
				{
					point = CmenuStatus.itemNpcFriendPt;
				}
				this._menu.SetUserDataInit(i);
				this._menu.SetChara(i, sHelperData.cp.charaID, CloadManager.Instance.GetAsset(num, 0) as Sprite, sHelperData.cp.lv, CloadManager.Instance.GetAsset(num, 2) as Sprite);
				RarityMasterData masterRarity = Cserver.GetMasterRarity(sHelperData.gp.godRarityID);
				this._menu.SetGod(i, CloadManager.Instance.GetAsset(num, 1) as Sprite, sHelperData.gp.lv, masterRarity.starNum, CloadManager.Instance.GetAsset(num, 3) as Sprite, sHelperData.gp.godID);
				int frameType = 0;
				if (!sHelperData.gp.reflect)
				{
					frameType = 0;
				}
				else
				{
					frameType = 1;
				}
				CguiHePram.eState userType = CguiHePram.eState.other;
				if (sHelperData.friend)
				{
					userType = CguiHePram.eState.friend;
				}
				// Integer division: godStr 100, charaStr 50 and strHitNum 3 give 100 + 16 = 116.
				// HP and defence are plain sums, and speed is the god's alone.
				int godStr = sHelperData.gp.godStr + sHelperData.cp.charaStr / sHelperData.gp.strHitNum;
				int godCoopStr = sHelperData.gp.godCoopStr + sHelperData.cp.charaCoopStr / sHelperData.gp.coopStrHitNum;
				int godHp = sHelperData.gp.godHp + sHelperData.cp.charaHp;
				int godDef = sHelperData.gp.godDef + sHelperData.cp.charaDef;
				float godSpeed = sHelperData.gp.godSpeed;
				SkillMasterData masterSkill = Cserver.GetMasterSkill(sHelperData.gp.skillID);
				this._menu.SetData(i, sHelperData.rank, sHelperData.name, godHp, godSpeed, godDef, point, frameType, godStr, masterAttack.hitNum, godCoopStr, masterAttack2.hitNum, masterSkill.name, masterSkill.turnNum, userType);
				switch (this._page)
				{
				case 0:
					this._menu.SetType(CguiHePram.eType.status_a);
					break;
				case 1:
					this._menu.SetType(CguiHePram.eType.status_b);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Switches only the display type; the row data set by SetHelperData is left as it is.
	/// </summary>
	private void DataChange()
	{
		switch (this._page)
		{
		case 0:
			this._menu.SetType(CguiHePram.eType.status_a);
			break;
		case 1:
			this._menu.SetType(CguiHePram.eType.status_b);
			break;
		}
	}

	private void UpdateIcon(int scrPoint = 0)
	{
		int max = this._menu.GetViewMax();
		int num = -1;
		for (int i = 0; i < max; i++)
		{
			num = scrPoint + i;
			if (num < this._helperNum)
			{
				ChelperSelect.sHelperData sHelperData = this._helperViewList[num];
				RarityMasterData masterRarity = Cserver.GetMasterRarity(sHelperData.gp.godRarityID);
				this._menu.SetChara(i, sHelperData.cp.charaID, CloadManager.Instance.GetAsset(num, 0) as Sprite, sHelperData.cp.lv, CloadManager.Instance.GetAsset(num, 2) as Sprite);
				this._menu.SetGod(i, CloadManager.Instance.GetAsset(num, 1) as Sprite, sHelperData.gp.lv, masterRarity.starNum, CloadManager.Instance.GetAsset(num, 3) as Sprite, sHelperData.gp.godID);
				this._menu.SetShotIcon(i, CloadManager.Instance.GetAsset(num, 4) as Sprite, CloadManager.Instance.GetAsset(num, 5) as Sprite);
				// The array has one slot per rui id. Ids without master data, or with fewer than
				// two icon file ids, leave their slot null; the rest use the second id, which
				// SetViewList loaded.
				Sprite[] array = new Sprite[sHelperData.rui.Length];
				for (int j = 0; j < sHelperData.rui.Length; j++)
				{
					KindMasterData masterKind = Cserver.GetMasterKind(sHelperData.rui[j]);
					if (masterKind != null && masterKind.iconFileId.Length >= 2)
					{
						array[j] = (CresourceManager.Instance.GetAsset((int)masterKind.iconFileId[1]) as Sprite);
					}
				}
				this._menu.SetRuiIcon(i, array);
			}
		}
	}

	/// <summary>
	/// Puts the helper into the last unit of the current deck and into CgameStatus slot 3, and
	/// records its identity and parameters in CmenuStatus.
	/// </summary>
	private void SetDeck(int idx){
		Cdeck deck = CdeckStatus.GetDeck(CgameStatus.deckNo);
		CcharaParam cp = this._helperViewList[idx].cp;
		CgodParam gp = this._helperViewList[idx].gp;
		deck.units[deck.units.Length - 1].cp = cp;
		deck.units[deck.units.Length - 1].gp = gp;
		CgameStatus.SetDeck(3, this._helperViewList[idx].cp, this._helperViewList[idx].gp);
		CmenuStatus.SelectHelperId = this._helperViewList[idx].id;
		CmenuStatus.SelectHelperName = this._helperViewList[idx].name;
		CmenuStatus.SelectHelperRank = this._helperViewList[idx].rank;
		CmenuStatus.SelectHelperCp = this._helperViewList[idx].cp;
		CmenuStatus.SelectHelperGp = this._helperViewList[idx].gp;
		CmenuStatus.SelectHelperFriend = this._helperViewList[idx].friend;
		CmenuStatus.SelectHelperNpc = this._helperViewList[idx].npc;
	}

	private void SetViewList()
	{
		this._helperViewList = new List<ChelperSelect.sHelperData>();
		CsortParam param = CsortState.GetParam(CsortState.eType.helper_select);
		for (int i = 0; i < this._helperList.Count; i++)
		{
			bool b = false;
			bool b2 = false;
			// A set flag 0 in the element table lets every element through; the ability filter is
			// always applied.
			if (param.filterEleTable[0])
			{
				b = true;
			}
			else
			{
				b = CsortState.ElementCheck(this._helperList[i].gp.elementID, param.filterEleTable);
			}
			b2 = CsortState.AbilityCheck(this._helperList[i].gp.abilityID, param.filterAbiTable);
			if (b && b2)
			{
				this._helperViewList.Add(this._helperList[i]);
			}
		}
		// The sort runs before queuing, so loader slot i holds the sprites of view entry i.
		this._helperViewList.Sort((ChelperSelect.sHelperData a, ChelperSelect.sHelperData b) => this.compareHelper(a, b, param));
		// The loader is emptied and one group of six file ids is queued per entry, in eSprite
		// order.
		CloadManager.Instance.Unload();
		for (int i = 0; i < this._helperViewList.Count; i++)
		{
			ElementMasterData masterElement = Cserver.GetMasterElement(this._helperViewList[i].cp.elementID);
			ElementMasterData masterElement2 = Cserver.GetMasterElement(this._helperViewList[i].gp.elementID);
			AttackMasterData masterAttack = Cserver.GetMasterAttack(this._helperViewList[i].gp.strID);
			AttackMasterData masterAttack2 = Cserver.GetMasterAttack(this._helperViewList[i].gp.coopStrID);
			CloadManager.Instance.AddFileID(new int[]
			{
				this._helperViewList[i].cp.res_icon,
				this._helperViewList[i].gp.res_icon,
				(int)masterElement.resourceId[0],
				(int)masterElement2.resourceId[0],
				(int)masterAttack.gameResourceId,
				(int)masterAttack2.gameResourceId
			});
			for (int j = 0; j < this._helperViewList[i].rui.Length; j++)
			{
				KindMasterData masterKind = Cserver.GetMasterKind(this._helperViewList[i].rui[j]);
				// _loadList is never cleared here, so each rui icon is loaded at most once across
				// rebuilds.
				if (masterKind != null && masterKind.iconFileId.Length >= 2 && !this._loadList.Contains((int)masterKind.iconFileId[1])){
					this._loadList.Add((int)masterKind.iconFileId[1]);
					CresourceManager.Instance.Load((int)masterKind.iconFileId[1], true, true, -1);
				}
			}
		}
		this._helperNum = this._helperViewList.Count;
		CloadManager.Instance.StartLoad();
		// The null check lets this run before Setting has assigned _menu.
		if (this._menu != null){
			this._menu.SetItemNum(this._helperNum);
		}
	}

	/// <summary>
	/// Order: helpers whose chara CheckChara reports as zero come first, then friends, then
	/// non-NPCs, then the chosen key. Ties go to a key-dependent second and third key, then to god
	/// orderNo. For example, key 8 ties fall to element, then rarity, then orderNo.
	/// </summary>
	private int compareHelper(ChelperSelect.sHelperData a, ChelperSelect.sHelperData b, CsortParam param)
	{
		int num = 0;
		long num2 = CcharaBox.Instance.CheckChara(a.cp.charaID);
		long num3 = CcharaBox.Instance.CheckChara(b.cp.charaID);
		if (num2 == 0L && num3 != 0L) {
			num = -1;
		}
		else if (num2 != 0L && num3 == 0L) {
			num = 1;
		}
		if (num != 0) {
			return num;
		}
		if (a.friend && !b.friend) {
			num = -1;
		}
		else if (!a.friend && b.friend) {
			num = 1;
		}
		if (num != 0){
			return num;
		}
		if (!a.npc && b.npc) {
			num = -1;
		}
		else if (a.npc && !b.npc) {
			num = 1;
		}
		if (num != 0){
			return num;
		}
		num = this.compare(a, b, param.sortTable[param.sortNo]);
		if (num != 0){
			return num;
		}
		// Keys missing from both switches leave num at zero here, so ties go straight to orderNo.
		switch (param.sortTable[param.sortNo]){
		case 3:
		case 4:
		case 8:
		case 9:
		case 10:
		case 12:
		case 13:
			num = this.compare(a, b, 5);
			break;
		case 5:
		case 6:
		case 7:
		case 11:
			num = this.compare(a, b, 3);
			break;
		}
		if (num != 0){
			return num;
		}
		switch (param.sortTable[param.sortNo]){
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 11:
			num = this.compare(a, b, 12);
			break;
		case 8:
		case 9:
		case 10:
		case 12:
		case 13:
			num = this.compare(a, b, 3);
			break;
		}
		if (num != 0){
			return num;
		}
		num = this.compare(a, b, 14);
		return num;
	}

	/// <summary>
	/// A negative result puts a first. Types 3, 6 to 10, 12 and 13 sort high values first, while 4,
	/// 5 and 14 sort low first. Any other type gives 0.
	/// </summary>
	private int compare(ChelperSelect.sHelperData a, ChelperSelect.sHelperData b, int type)
	{
		int result = 0;
		switch (type)
		{
		case 3:
		{
			RarityMasterData masterRarity = Cserver.GetMasterRarity(a.gp.godRarityID);
			RarityMasterData masterRarity2 = Cserver.GetMasterRarity(b.gp.godRarityID);
			result = (int)(masterRarity2.starNum - masterRarity.starNum);
			break;
		}
		case 4:
		{
			RarityMasterData masterRarity3 = Cserver.GetMasterRarity(a.gp.godRarityID);
			RarityMasterData masterRarity4 = Cserver.GetMasterRarity(b.gp.godRarityID);
			result = (int)(masterRarity3.starNum - masterRarity4.starNum);
			break;
		}
		case 5:
			result = (int)(a.gp.elementID - b.gp.elementID);
			break;
		case 6:
			// Sort strength multiplies instead of dividing: godStr 100, strHitNum 3 and charaStr
			// 50 give 350.
			result = b.gp.godStr * b.gp.strHitNum + b.cp.charaStr - (a.gp.godStr * a.gp.strHitNum + a.cp.charaStr);
			break;
		case 7:
			result = b.gp.godCoopStr * b.gp.coopStrHitNum + b.cp.charaCoopStr - (a.gp.godCoopStr * a.gp.coopStrHitNum + a.cp.charaCoopStr);
			break;
		case 8:
			result = b.gp.godHp + b.cp.charaHp - (a.gp.godHp + a.cp.charaHp);
			break;
		case 9:
			result = b.gp.godDef + b.cp.charaDef - (a.gp.godDef + a.cp.charaDef);
			break;
		case 10:
			// The float difference is cast after subtracting, so speeds less than 1 apart compare
			// as equal.
			result = (int)(b.gp.godSpeed - a.gp.godSpeed);
			break;
		case 11:
		{
			AbilityMasterData abilityMasterData = null;
			AbilityMasterData abilityMasterData2 = null;
			// Each side keeps its type-0 ability with the smallest id. One that has such an
			// ability comes first, two are ordered by id ascending, and two without compare equal.
			for (int i = 0; i < a.gp.abilityID.Length; i++)
			{
				AbilityMasterData masterAbility = Cserver.GetMasterAbility(a.gp.abilityID[i]);
				if (masterAbility != null && masterAbility.type == 0)
				{
					if (abilityMasterData != null)
					{
						if (abilityMasterData.id > masterAbility.id)
						{
							abilityMasterData = masterAbility;
						}
					}
					else
					{
						abilityMasterData = masterAbility;
					}
				}
			}
			for (int j = 0; j < b.gp.abilityID.Length; j++)
			{
				AbilityMasterData masterAbility2 = Cserver.GetMasterAbility(b.gp.abilityID[j]);
				if (masterAbility2 != null && masterAbility2.type == 0)
				{
					if (abilityMasterData2 != null)
					{
						if (abilityMasterData2.id > masterAbility2.id)
						{
							abilityMasterData2 = masterAbility2;
						}
					}
					else
					{
						abilityMasterData2 = masterAbility2;
					}
				}
			}
			if (abilityMasterData != null && abilityMasterData2 == null)
			{
				result = -1;
			}
			else if (abilityMasterData == null && abilityMasterData2 != null)
			{
				result = 1;
			}
			else if (abilityMasterData != null && abilityMasterData2 != null)
			{
				result = (int)(abilityMasterData.id - abilityMasterData2.id);
			}
			break;
		}
		case 12:
			result = b.gp.lv - a.gp.lv;
			break;
		case 13:
		{
			GodMasterData masterGod = Cserver.GetMasterGod(a.gp.godID);
			GodMasterData masterGod2 = Cserver.GetMasterGod(b.gp.godID);
			result = (int)(masterGod2.moveType - masterGod.moveType);
			break;
		}
		case 14:
		{
			GodMasterData masterGod3 = Cserver.GetMasterGod(a.gp.godID);
			GodMasterData masterGod4 = Cserver.GetMasterGod(b.gp.godID);
			result = (int)(masterGod3.orderNo - masterGod4.orderNo);
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Counts matches using the sort cover's current flags rather than the saved ones, and reports
	/// that count with the total.
	/// </summary>
	private void UpdateFilterNum(bool update)
	{
		if (update)
		{
			int num = 0;
			for (int i = 0; i < this._helperList.Count; i++)
			{
				bool b = false;
				bool b2 = false;
				if (this._sort.eleFlags[0])
				{
					b = true;
				}
				else
				{
					b = CsortState.ElementCheck(this._helperList[i].gp.elementID, this._sort.eleFlags);
				}
				b2 = CsortState.AbilityCheck(this._helperList[i].gp.abilityID, this._sort.abiFlags);
				if (b && b2)
				{
					num++;
				}
			}
			this._sort.SetHitNum(num, this._helperList.Count);
		}
	}
}
