/*
 * Shows the rewards of a finished gacha draw, walks the player through notices about them, and
 * lets them draw again from the same gacha. RequestServer builds the reward, converted-item and
 * bonus lists once from Cserver.gachaResponse. LoadFile then picks the gacha matching the static
 * ids given to SetGachaId and queues icon loads, and Begin builds the GUI through Setting. Run
 * advances a state machine each frame: crystal, bonus and xBonus notices first, then idle input in
 * start, a buy request in connect, and a hand-off to the next flow in end. Within each state,
 * _state and the substep counter _wait are shared. UnloadFile and Term release what the load and
 * setup steps acquired.
 */
using prironor.ui;
using elrinex.entity;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CgachaResult : CflowBase
{
	/// <summary>
	/// Run visits crystal, bonus, xBonus and start in that order, skipping any notice whose list is
	/// empty. Start moves to connect once a draw is confirmed, and connect returns to start on
	/// failure or moves to end on success. The value non is held only from Init until Setting.
	/// </summary>
	private enum eState
	{
		non = -1,
		crystal,
		bonus,
		xBonus,
		start,
		connect,
		end
	}

	private enum eDlgID
	{
		lotCheck,
		god_crystal,
		bonus,
		xbonus,
		rewData,
		end
	}

	private enum eStateType
	{
		main
	}

	private enum eGui
	{
		main,
		num
	}

	private enum eCover
	{
		godStatus
	}

	private enum eInput
	{
		main,
		scroll
	}

	/// <summary>
	/// One bonus reward line for the bonus or xBonus dialog. Entries whose type resolves to -1 are
	/// never added, and the dialogs read only name and count.
	/// </summary>
	private struct sRew
	{
		public int type;

		public string name;

		public long masterId;

		public int count;
	}

	/// <summary>
	/// A converted item tallied across all drawn results, with exactly one entry per distinct
	/// itemId.
	/// </summary>
	private struct sOverItem
	{
		public long itemId;

		public int count;
	}

	private CgachaResult.eState _state;

	/// <summary>
	/// Substep inside the current state, reset to 0 by SetState. In start, 1 means a purchase
	/// confirm dialog is open, 2 waits for dialogs to close before connecting, 6 means the god
	/// status cover is open, and 7 means an orb detail dialog is open.
	/// </summary>
	private byte _wait;

	/// <summary>
	/// Accumulates frame time since the last SetState and stops growing while _pause is set.
	/// </summary>
	private float _time;

	/// <summary>
	/// Flow passed to EndProc. Start clears it to non on each idle frame, so a value left over from
	/// a failed connect does not trigger end.
	/// </summary>
	private eFlowList _nextFlow;

	private bool _pause;

	[SerializeField]
	private CmtUIEventSystem[] _inputTable;

	[SerializeField]
	private Cresources _effectRes;

	/// <summary>
	/// One entry per drawn result, in server order. Index i is also the CloadManager file group
	/// index read in UpdateIcon, because SetIconLoad adds exactly one group per entry.
	/// </summary>
	private List<CgachaResultRewData> _getItemList;

	private List<CgachaResult.sOverItem> _godOverItem;

	private List<CgachaResult.sRew> _bonusList;

	private List<CgachaResult.sRew> _XbonusList;

	/// <summary>
	/// Candidate gacha ids, checked in array order against each server list entry in LoadFile. They
	/// must be set through SetGachaId before LoadFile runs.
	/// </summary>
	private static long[] _gachaId;

	private CguiGacrAll _guiAll;

	private CguiGacList _guiList;

	private CgachaData _gacha;

	/// <summary>
	/// Effect handles started for rare icons, killed in Term.
	/// </summary>
	private List<int> _effetcId;

	/// <summary>
	/// Resource ids loaded directly for kind icons, kept free of duplicates so each is loaded and
	/// unloaded once.
	/// </summary>
	private List<int> _loadList;

	/// <summary>
	/// _payType, _price, _useItemID, _buyCnt, _lotCnt and _xFlag are copied from the pressed draw
	/// button in start and consumed by connect. _useItemID is only overwritten for item payment, so
	/// otherwise it keeps its earlier value.
	/// </summary>
	private Cgacha.ePayType _payType;

	private long _price;

	private long _useItemID;

	private int _buyCnt;

	private int _lotCnt;

	private bool _xFlag;

	private bool _playCheck;

	/// <summary>
	/// Guards CreateRewList so the reward lists are built only on the first RequestServer call.
	/// </summary>
	private bool _create;

	private int _connectCnt;

	/// <summary>
	/// Snapshot of the diamond total. When it changes, start rebuilds the draw buttons.
	/// </summary>
	private int _prevDia;

	/// <summary>
	/// Raw server record of the selected gacha, kept so ReloadData can rebuild the button data
	/// later.
	/// </summary>
	private GachaRecieveData _baseGacha;

	/// <summary>
	/// Every state change goes through here, so each state starts at substep 0 with a zeroed timer.
	/// </summary>
	private void SetState(CgachaResult.eState state)
	{
		this._state = state;
		this._wait = 0;
		this._time = 0f;
	}

	/// <summary>
	/// Runs from Begin, after RequestServer and LoadFile, because it needs _getItemList for the
	/// icon count and _gacha for the window and buttons. _effetcId is created before SetIconData so
	/// effect handles can be recorded.
	/// </summary>
	private void Setting()
	{
		this._effetcId = new List<int>();
		CeffectManager.Instance.AddResources(this._effectRes);
		CloadManager.Instance.InitSetLoadNum(15, true);
		this._guiAll = base._stateMgr[0].GetGui(0) as CguiGacrAll;
		this._guiList = this._guiAll.GetListClass();
		this._guiAll.SetIconNum(this._getItemList.Count);
		this._prevDia = CuserStatus.GetUserData().allDia;
		base._stateMgr[0].SetGuiInput(0, this._inputTable[0]);
		base.SetMainMenuInput(this._inputTable[0]);
		base.SetScrollInput(this._inputTable[1]);
		this._guiAll.SetEventSystem(this._inputTable[0]);
		this.SetIconData();
		base._stateMgr[0].SetState(0, false);
		Cgacha.SetGachaWin(this._guiList, this._gacha);
		this._guiList.SetType(CgachaData.eGachaType.normal);
		this._guiList.SetBoxData(false, 0, 0);
		this.SetGachaBtn(this._gacha);
		this.UpdateMark();
		base.FadeIn(0.25f);
		this.SetState(CgachaResult.eState.crystal);
	}

	protected override void Init()
	{
		// _loadList is created here rather than in Setting because UnloadFile iterates it without
		// a null check.
		base._flowMgr.AttachFlow(eFlowList.gacha_result, this);
		this._state = CgachaResult.eState.non;
		this._time = 0f;
		this._wait = 0;
		this._loadList = new List<int>();
		this._pause = false;
	}

	protected override void Term()
	{
		base._flowMgr.DetachFlow(eFlowList.gacha_result, false);
		// _effetcId stays null if Setting never ran, and the manager may already be gone during
		// teardown.
		if (CeffectManager.Instance != null && this._effetcId != null)
		{
			for (int i = 0; i < this._effetcId.Count; i++)
			{
				CeffectManager.Instance.Kill(this._effetcId[i]);
			}
			CeffectManager.Instance.RemoveResources(this._effectRes);
		}
	}

	/// <summary>
	/// Releases the queued file groups, then undoes each direct load made by LoadFile and
	/// SetIconLoad: gacha item icons, converted item icons and kind icons.
	/// </summary>
	protected override void UnloadFile()
	{
		CloadManager.Instance.Unload();
		if (this._gacha != null && this._gacha.itemID != null && this._gacha.itemID.Length > 0)
		{
			for (int i = 0; i < this._gacha.itemID.Length; i++)
			{
				ItemMasterData masterItem = Cserver.GetMasterItem(this._gacha.itemID[i]);
				CresourceManager.Instance.Unload((int)masterItem.iconFileId, true);
			}
		}
		if (this._godOverItem != null)
		{
			for (int j = 0; j < this._godOverItem.Count; j++)
			{
				ItemMasterData masterItem2 = Cserver.GetMasterItem(this._godOverItem[j].itemId);
				CresourceManager.Instance.Unload((int)masterItem2.iconFileId, true);
			}
		}
		for (int k = 0; k < this._loadList.Count; k++)
		{
			CresourceManager.Instance.Unload(this._loadList[k], true);
		}
	}

	/// <summary>
	/// Rebuilds costs and availability from the stored raw record. Start calls this when the
	/// diamond total has changed.
	/// </summary>
	public void ReloadData()
	{
		this._gacha.btnData = CgachaBtn.CreateGachaBtnData(this._baseGacha);
		this._gacha.btnNum = this._gacha.btnData.Length;
	}

	protected override void RequestServer()
	{
		// The lists are built from whatever response Cserver holds before the gacha list request
		// is issued.
		if (!this._create)
		{
			this._create = true;
			this.CreateRewList();
		}
		Cserver.RequestGachaList(false);
	}

	/// <summary>
	/// Takes the first server entry whose id is in _gachaId and passes CheckView. A matching id
	/// that fails the view check ends the inner scan for that entry only. For example, with ids {A,
	/// B} and a list [B hidden, A viewable], B is skipped and A is selected.
	/// </summary>
	protected override void LoadFile()
	{
		List<GachaRecieveData> list = Cserver.gachaResponse.data;
		for (int i = 0; i < list.Count; i++)
		{
			for (int j = 0; j < CgachaResult._gachaId.Length; j++)
			{
				if (list[i].gachaMasterData.id == CgachaResult._gachaId[j])
				{
					if (CgachaData.CheckView(list[i]))
					{
						this._gacha = new CgachaData();
						this._gacha.CreateGachaData(list[i]);
						this._baseGacha = list[i];
					}
					break;
				}
			}
			if (this._gacha != null)
			{
				break;
			}
		}
		if (this._gacha != null && this._gacha.itemID != null && this._gacha.itemID.Length > 0)
		{
			for (int k = 0; k < this._gacha.itemID.Length; k++)
			{
				ItemMasterData masterItem = Cserver.GetMasterItem(this._gacha.itemID[k]);
				CresourceManager.Instance.Load((int)masterItem.iconFileId, true, true, -1);
			}
		}
		if (this._godOverItem != null)
		{
			for (int l = 0; l < this._godOverItem.Count; l++)
			{
				ItemMasterData masterItem2 = Cserver.GetMasterItem(this._godOverItem[l].itemId);
				CresourceManager.Instance.Load((int)masterItem2.iconFileId, true, true, -1);
			}
		}
		// Reward icons are queued through CloadManager, while the gacha and converted item icons
		// above are loaded directly.
		this.SetIconLoad();
	}

	protected override void Begin()
	{
		this.Setting();
	}

	protected override void Run()
	{
		// Pausing freezes the timer only; the state machine still advances.
		float update = Ctime.GetUpdate();
		if (this._pause)
		{
			update = 0f;
		}
		// Called every frame, so icons fill in as their file groups finish loading.
		this.UpdateIcon();
		switch (this._state)
		{
		case CgachaResult.eState.crystal:
			if (this._wait == 0)
			{
				// More than 3 converted items are shown as a text list in the default dialog slot.
				// Up to 3 are shown as item icons in dialog slot 1, so the wait below must check
				// the same slot.
				if (this._godOverItem != null && this._godOverItem.Count > 0)
				{
					this.DialogSetting(CgachaResult.eDlgID.god_crystal, string.Empty, string.Empty);
					if (this._godOverItem.Count > 3)
					{
						base.StartDialog(-900f);
					}
					else
					{
						base.StartDialog(1, -900f);
					}
					this._wait = 1;
				}
				else
				{
					this.SetState(CgachaResult.eState.bonus);
				}
			}
			else if (this._wait == 1)
			{
				if (this._godOverItem.Count > 3)
				{
					if (base.IsEndDialog())
					{
						this._wait = 2;
						this.SetState(CgachaResult.eState.bonus);
					}
				}
				else if (base.IsEndDialog(1))
				{
					this._wait = 2;
					this.SetState(CgachaResult.eState.bonus);
				}
			}
			break;
		case CgachaResult.eState.bonus:
			if (this._wait == 0)
			{
				if (this._bonusList != null && this._bonusList.Count > 0)
				{
					this.DialogSetting(CgachaResult.eDlgID.bonus, string.Empty, string.Empty);
					base.StartDialog(-900f);
					this._wait = 1;
				}
				else
				{
					this.SetState(CgachaResult.eState.xBonus);
				}
			}
			else if (this._wait == 1 && base.IsEndDialog())
			{
				this._wait = 2;
				this.SetState(CgachaResult.eState.xBonus);
			}
			break;
		case CgachaResult.eState.xBonus:
			if (this._wait == 0)
			{
				if (this._XbonusList != null && this._XbonusList.Count > 0)
				{
					this.DialogSetting(CgachaResult.eDlgID.xbonus, string.Empty, string.Empty);
					base.StartDialog(-900f);
					this._wait = 1;
				}
				else
				{
					this.SetState(CgachaResult.eState.start);
				}
			}
			else if (this._wait == 1 && base.IsEndDialog())
			{
				this._wait = 2;
				this.SetState(CgachaResult.eState.start);
			}
			break;
		case CgachaResult.eState.start:
			if (this._wait == 0)
			{
				this._nextFlow = eFlowList.non;
				// A changed diamond total, for example after the purchase view, rebuilds the
				// buttons so costs and sold-out state are current.
				if (this._prevDia != CuserStatus.GetUserData().allDia)
				{
					this._prevDia = CuserStatus.GetUserData().allDia;
					if (this._gacha != null)
					{
						this.ReloadData();
						Cgacha.SetGachaWin(this._guiList, this._gacha);
						this.SetGachaBtn(this._gacha);
					}
				}
				int pushNo = this._guiAll.GetPushNo();
				// A tapped god icon opens the status cover and a tapped orb icon opens a name and
				// description dialog. Other reward types do nothing on tap.
				if (pushNo != -1)
				{
					if (this._getItemList[pushNo].rewData.type == CgachaRewardData.eRewType.god)
					{
						CgodStatus cgodStatus = base._coverBase[0] as CgodStatus;
						cgodStatus.SetGodParam(this._getItemList[pushNo].gp);
						cgodStatus.Open();
						this._wait = 6;
						((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0f, 8, 0, 5);
					}
					else if (this._getItemList[pushNo].rewData.type == CgachaRewardData.eRewType.orb)
					{
						OrbMasterData masterOrb = Cserver.GetMasterOrb(this._getItemList[pushNo].rewData.rewID);
						if (masterOrb != null)
						{
							this.DialogSetting(CgachaResult.eDlgID.rewData, masterOrb.name, masterOrb.description);
							base.StartDialog(-900f);
							this._wait = 7;
						}
					}
				}
				if (pushNo == -1)
				{
					pushNo = this._guiAll.GetPushPlayBtn();
					// Buttons 0 and 2 read btnData[0], and button 1 reads btnData[1]. A free draw
					// skips the confirm dialog and goes straight to substep 2.
					switch (pushNo)
					{
					case 0:
						this._buyCnt = this._gacha.btnData[0].buyCnt;
						this._lotCnt = this._gacha.btnData[0].lotCnt;
						this._price = this._gacha.btnData[0].cost;
						this._payType = this._gacha.btnData[0].type;
						if (this._payType == Cgacha.ePayType.item)
						{
							this._useItemID = this._gacha.btnData[0].itemID;
						}
						this._xFlag = this._gacha.btnData[0].Xflag;
						if (this._payType != Cgacha.ePayType.free)
						{
							this.DialogSetting(CgachaResult.eDlgID.lotCheck, string.Empty, string.Empty);
							base.StartDialog(-900f);
							this._wait = 1;
						}
						else
						{
							this._wait = 2;
						}
						break;
					case 1:
						this._buyCnt = this._gacha.btnData[1].buyCnt;
						this._lotCnt = this._gacha.btnData[1].lotCnt;
						this._price = this._gacha.btnData[1].cost;
						this._payType = this._gacha.btnData[1].type;
						if (this._payType == Cgacha.ePayType.item)
						{
							this._useItemID = this._gacha.btnData[1].itemID;
						}
						this._xFlag = this._gacha.btnData[1].Xflag;
						if (this._payType != Cgacha.ePayType.free)
						{
							this.DialogSetting(CgachaResult.eDlgID.lotCheck, string.Empty, string.Empty);
							base.StartDialog(-900f);
							this._wait = 1;
						}
						else
						{
							this._wait = 2;
						}
						break;
					case 2:
						this._buyCnt = this._gacha.btnData[0].buyCnt;
						this._lotCnt = this._gacha.btnData[0].lotCnt;
						this._price = this._gacha.btnData[0].cost;
						this._payType = this._gacha.btnData[0].type;
						if (this._payType == Cgacha.ePayType.item)
						{
							this._useItemID = this._gacha.btnData[0].itemID;
						}
						this._xFlag = this._gacha.btnData[0].Xflag;
						if (this._payType != Cgacha.ePayType.free)
						{
							this.DialogSetting(CgachaResult.eDlgID.lotCheck, string.Empty, string.Empty);
							base.StartDialog(-900f);
							this._wait = 1;
						}
						else
						{
							this._wait = 2;
						}
						break;
					}
				}
				if (pushNo == -1)
				{
					pushNo = this._guiAll.GetPushNo();
				}
			}
			else if (this._wait == 1)
			{
				// Button 0 of the confirm dialog is yes and moves to substep 2. Any other button
				// returns to idle.
				int pushDlgBtn = base.GetDlgPushBtn(base.GetDispDialogIdx());
				if (pushDlgBtn != -1)
				{
					this._wait = 0;
					if (pushDlgBtn == 0)
					{
						this._wait = 2;
					}
				}
			}
			else if (this._wait == 2)
			{
				if (base.IsEndDialog())
				{
					this.SetState(CgachaResult.eState.connect);
				}
			}
			else if (this._wait != 3)
			{
				// Substep 4 reads a dialog button. With diamond payment, button 0 moves to 5,
				// which opens the purchase view once the dialog closes.
				if (this._wait == 4)
				{
					int pushDlgBtn2 = base.GetDlgPushBtn(base.GetDispDialogIdx());
					if (pushDlgBtn2 != -1)
					{
						this._wait = 0;
						if (this._payType == Cgacha.ePayType.dia)
						{
							if (pushDlgBtn2 == 0)
							{
								this._wait = 5;
							}
						}
					}
				}
				else if (this._wait == 5)
				{
					if (base.IsEndDialog())
					{
						this._wait = 0;
						if (this._shopMgr != null)
						{
							this._shopMgr.Open(CpurchaseView.eType.purchase);
						}
					}
				}
				else if (this._wait == 6)
				{
					CgodStatus cgodStatus2 = base._coverBase[0] as CgodStatus;
					if (cgodStatus2.IsEnd())
					{
						this._wait = 0;
					}
				}
				else if (this._wait == 7)
				{
					if (base.IsEndDialog())
					{
						this._wait = 0;
					}
				}
			}
			if (this._nextFlow != eFlowList.non)
			{
				this.SetState(CgachaResult.eState.end);
			}
			break;
		case CgachaResult.eState.connect:
			if (this._wait == 0)
			{
				// Maps the payment to the request type. A price of 0 gives 0 whatever the pay
				// type, dia, free and freedia give 1, money gives 2, helpPoint gives 3, item gives
				// 4, and anything else stays -1. For example, item payment costing 5 gives 4.
				int type = -1;
				if (this._price == 0L)
				{
					type = 0;
				}
				else if (this._payType == Cgacha.ePayType.dia || this._payType == Cgacha.ePayType.free || this._payType == Cgacha.ePayType.freedia)
				{
					type = 1;
				}
				else if (this._payType == Cgacha.ePayType.money)
				{
					type = 2;
				}
				else if (this._payType == Cgacha.ePayType.helpPoint)
				{
					type = 3;
				}
				else if (this._payType == Cgacha.ePayType.item)
				{
					type = 4;
				}
				this._nextFlow = eFlowList.gacha_anim;
				CgachaAnim.SetAnimResourceId(this._gacha.animRes);
				Cserver.RequestGachaBuy(this._gacha.id, this._useItemID, this._buyCnt, type, this._xFlag);
				this._wait = 1;
			}
			// A not-enough error or a failed request returns to start, where _nextFlow is cleared.
			// Only a clean success moves on to the animation flow.
			if (this._wait == 1 && this.IsEndServer())
			{
				if (Cserver.IsSuccess)
				{
					if (this.IsNotEnoughError())
					{
						this.SetState(CgachaResult.eState.start);
					}
					else
					{
						this._nextFlow = eFlowList.gacha_anim;
						this.SetState(CgachaResult.eState.end);
					}
				}
				else
				{
					this.SetState(CgachaResult.eState.start);
				}
			}
			break;
		case CgachaResult.eState.end:
			if (this._wait == 0)
			{
				// Substep 1 makes this branch run once. Inputs are disabled so nothing reacts
				// during the fade-out.
				this._wait = 1;
				this._time = 0f;
				for (int i = 0; i < this._inputTable.Length; i++)
				{
					this._inputTable[i].Enabled = false;
				}
				base.EndProc(this._nextFlow, 0.3f, 0.25f, true);
			}
			break;
		}
		this._time += update;
	}

	protected override void LateRun()
	{
	}

	protected override void CalcGui()
	{
	}

	/// <summary>
	/// A missing gacha or id 0 shows no buttons. Otherwise the first button goes left when there
	/// are several and centre when it is alone, and every later one goes right. For example, btnNum
	/// 2 gives left and right, and btnNum 3 gives left, right, right.
	/// </summary>
	private void SetGachaBtn(CgachaData gacha)
	{
		if (gacha != null && gacha.id != 0L)
		{
			this._guiAll.SetupBtnNum(gacha.btnNum);
			Sprite sprite = null;
			for (int i = 0; i < gacha.btnNum; i++)
			{
				// The icon follows the pay type. Item payment uses the paying item's icon, which
				// LoadFile loaded directly.
				switch (gacha.btnData[i].type)
				{
				case Cgacha.ePayType.dia:
					sprite = CmainMenu.Instance.GetCmnSmallIcon(CmainMenu.eCmnSmallIcon.gold);
					break;
				case Cgacha.ePayType.money:
					sprite = CmainMenu.Instance.GetCmnSmallIcon(CmainMenu.eCmnSmallIcon.yen);
					break;
				case Cgacha.ePayType.helpPoint:
					sprite = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.friendPoint);
					break;
				case Cgacha.ePayType.freedia:
					sprite = CmainMenu.Instance.GetCmnSmallIcon(CmainMenu.eCmnSmallIcon.gold);
					break;
				case Cgacha.ePayType.item:
				{
					ItemMasterData masterItem = Cserver.GetMasterItem(gacha.btnData[i].itemID);
					sprite = (CresourceManager.Instance.GetAsset((int)masterItem.iconFileId) as Sprite);
					break;
				}
				}
				if (i == 0)
				{
					if (gacha.btnNum > 1)
					{
						this._guiAll.SetupBtnView(CguiGacBtnList.eBtn.btnLeft, gacha.btnData[i].lotCnt, gacha.btnData[i].type, gacha.btnData[i].itemID, sprite, gacha.btnData[i].cost, gacha.btnData[i].publicity, gacha.btnData[i].soldOut);
					}
					else
					{
						this._guiAll.SetupBtnView(CguiGacBtnList.eBtn.btnCenter, gacha.btnData[i].lotCnt, gacha.btnData[i].type, gacha.btnData[i].itemID, sprite, gacha.btnData[i].cost, gacha.btnData[i].publicity, gacha.btnData[i].soldOut);
					}
				}
				else
				{
					this._guiAll.SetupBtnView(CguiGacBtnList.eBtn.btnRight, gacha.btnData[i].lotCnt, gacha.btnData[i].type, gacha.btnData[i].itemID, sprite, gacha.btnData[i].cost, gacha.btnData[i].publicity, gacha.btnData[i].soldOut);
				}
			}
		}
		else
		{
			this._guiAll.SetupBtnNum(0);
		}
	}

	/// <summary>
	/// Adds one file group per reward, in list order, so group index equals list index. God groups
	/// are the god icon then the element resource, and costume groups are the costume resource then
	/// the element resource. Other types use a single file.
	/// </summary>
	private void SetIconLoad()
	{
		for (int i = 0; i < this._getItemList.Count; i++)
		{
			if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.god)
			{
				CgodParam gp = this._getItemList[i].gp;
				ElementMasterData masterElement = Cserver.GetMasterElement(gp.elementID);
				CloadManager.Instance.AddFileID(new int[]
				{
					gp.res_icon,
					(int)masterElement.resourceId[0]
				});
				// Kind icons are loaded directly, not through the group. The list check keeps a
				// kind shared by several gods from being loaded twice.
				for (int j = 0; j < this._getItemList[i].gp.ruiList.Length; j++)
				{
					KindMasterData masterKind = Cserver.GetMasterKind(this._getItemList[i].gp.ruiList[j]);
					if (masterKind != null && masterKind.iconFileId.Length >= 2 && !this._loadList.Contains((int)masterKind.iconFileId[1]))
					{
						CresourceManager.Instance.Load((int)masterKind.iconFileId[1], true, true, -1);
						this._loadList.Add((int)masterKind.iconFileId[1]);
					}
				}
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.item)
			{
				ItemMasterData masterItem = Cserver.GetMasterItem(this._getItemList[i].rewData.rewID);
				CloadManager.Instance.AddFileID(new int[]
				{
					(int)masterItem.iconFileId
				});
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.gift)
			{
				GiftMasterData masterGift = Cserver.GetMasterGift(this._getItemList[i].rewData.rewID);
				CloadManager.Instance.AddFileID(new int[]
				{
					(int)masterGift.iconFileId[0]
				});
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.cos)
			{
				CostumeMasterData masterCostume = Cserver.GetMasterCostume(this._getItemList[i].rewData.rewID);
				// A costume with more than 3 resource ids uses index 3, otherwise index 0. For
				// example, four ids give resourceId[3].
				int num = (int)masterCostume.resourceId[0];
				if (masterCostume.resourceId.Length > 3)
				{
					num = (int)masterCostume.resourceId[3];
				}
				// A character parameter is built only to find the costume owner's element for the
				// second file.
				CcharaParam ccharaParam = Cserver.CreateCharaParam(masterCostume.studentId, 1, 0u);
				ElementMasterData masterElement2 = Cserver.GetMasterElement(ccharaParam.elementID);
				CloadManager.Instance.AddFileID(new int[]
				{
					num,
					(int)masterElement2.resourceId[0]
				});
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.orb)
			{
				OrbMasterData masterOrb = Cserver.GetMasterOrb(this._getItemList[i].rewData.rewID);
				CloadManager.Instance.AddFileID(new int[]
				{
					(int)masterOrb.iconFileId[0]
				});
			}
			else
			{
				CloadManager.Instance.AddFileID(0);	// file id 0 loads nothing; an empty list would break CloadManager, which reads fileID[0]
			}
		}
	}

	/// <summary>
	/// Sets each icon's bonus marker, image type and label. For gods the label order is new, then
	/// over, then crystal, and the first flag that is set wins. Rarity 5 also plays an effect
	/// attached to the icon.
	/// </summary>
	private void SetIconData()
	{
		for (int i = 0; i < this._getItemList.Count; i++)
		{
			CguiReRewIcnFirst.eType tp = CguiReRewIcnFirst.eType.non;
			this._guiAll.SetIconPresent(i, this._getItemList[i].bonus);
			this._guiAll.SetIconBoxNum(i, -1, -1);
			if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.god)
			{
				CgodParam gp = this._getItemList[i].gp;
				RarityMasterData masterRarity = Cserver.GetMasterRarity(gp.godRarityID);
				this._guiAll.SetGodIconData(i, CguiCoIcnAll.eIconType.god, gp.lv, masterRarity.starNum);
				if (this._getItemList[i].rewData.newFlg)
				{
					tp = CguiReRewIcnFirst.eType.newGod;
				}
				else if (this._getItemList[i].rewData.overFlg)
				{
					tp = CguiReRewIcnFirst.eType.overGod;
				}
				else if (this._getItemList[i].rewData.crystal)
				{
					tp = CguiReRewIcnFirst.eType.crystal;
				}
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.item)
			{
				this._guiAll.SetGodIconData(i, CguiCoIcnAll.eIconType.item, 0, 0);
				if (this._getItemList[i].rewData.newFlg)
				{
					tp = CguiReRewIcnFirst.eType.newItem;
				}
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.orb)
			{
				this._guiAll.SetGodIconData(i, CguiCoIcnAll.eIconType.gem, 0, 0);
				if (this._getItemList[i].rewData.newFlg)
				{
					tp = CguiReRewIcnFirst.eType.newItem;
				}
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.gift)
			{
				this._guiAll.SetGodIconData(i, CguiCoIcnAll.eIconType.gift, 0, 0);
				if (this._getItemList[i].rewData.newFlg)
				{
					tp = CguiReRewIcnFirst.eType.newItem;
				}
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.cos)
			{
				this._guiAll.SetGodIconData(i, CguiCoIcnAll.eIconType.item, 0, 0);
				if (this._getItemList[i].rewData.newFlg)
				{
					tp = CguiReRewIcnFirst.eType.newItem;
				}
			}
			if (this._getItemList[i].rewData.rare == 5)
			{
				this._guiAll.SetRareEff(i, true);
				int num = CeffectManager.Instance.Play(this._effectRes.GetResources()[0], 1f, 2, 0);
				if (!this._effetcId.Contains(num))
				{
					this._effetcId.Add(num);
				}
				// The effect follows the icon position and sits 50 units in front of it on z.
				CeffectManager.Instance.SetParent(num, this._guiAll.GetIconPos(i));
				CeffectManager.Instance.SetPosition(num, new Vector3(0f, 0f, -50f));
			}
			else
			{
				this._guiAll.SetRareEff(i, false);
			}
			this._guiAll.SetIconState(i, tp);
		}
	}

	/// <summary>
	/// Reads file group i, asset 0 as the main sprite and asset 1 as the second sprite for gods and
	/// costumes. Money uses the common yen icon and other uses the reward's own localSpr. Kind
	/// icons left unresolved stay null in the array.
	/// </summary>
	private void UpdateIcon()
	{
		for (int i = 0; i < this._getItemList.Count; i++)
		{
			if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.god)
			{
				Sprite sprite = CloadManager.Instance.GetAsset(i, 0) as Sprite;
				Sprite sprite2 = CloadManager.Instance.GetAsset(i, 1) as Sprite;
				this._guiAll.SetIconSprite(i, CguiCoIcnAll.eIconType.god, (int)this._getItemList[i].rewData.rewID, sprite, sprite2, this._getItemList[i].rewData.quantity);
				Sprite[] array = new Sprite[this._getItemList[i].gp.ruiList.Length];
				for (int j = 0; j < this._getItemList[i].gp.ruiList.Length; j++)
				{
					KindMasterData masterKind = Cserver.GetMasterKind(this._getItemList[i].gp.ruiList[j]);
					if (masterKind != null && masterKind.iconFileId.Length >= 2)
					{
						array[j] = (CresourceManager.Instance.GetAsset((int)masterKind.iconFileId[1]) as Sprite);
					}
				}
				this._guiAll.SetIconRui(i, array);
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.item)
			{
				Sprite sprite3 = CloadManager.Instance.GetAsset(i, 0) as Sprite;
				this._guiAll.SetIconSprite(i, CguiCoIcnAll.eIconType.item, (int)this._getItemList[i].rewData.rewID, sprite3, null, this._getItemList[i].rewData.quantity);
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.orb)
			{
				Sprite sprite4 = CloadManager.Instance.GetAsset(i, 0) as Sprite;
				this._guiAll.SetIconSprite(i, CguiCoIcnAll.eIconType.gem, (int)this._getItemList[i].rewData.rewID, sprite4, null, this._getItemList[i].rewData.quantity);
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.gift)
			{
				Sprite sprite5 = CloadManager.Instance.GetAsset(i, 0) as Sprite;
				this._guiAll.SetIconSprite(i, CguiCoIcnAll.eIconType.gift, (int)this._getItemList[i].rewData.rewID, sprite5, null, this._getItemList[i].rewData.quantity);
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.cos)
			{
				Sprite sprite6 = CloadManager.Instance.GetAsset(i, 0) as Sprite;
				Sprite sprite7 = CloadManager.Instance.GetAsset(i, 1) as Sprite;
				this._guiAll.SetIconSprite(i, CguiCoIcnAll.eIconType.costume, (int)this._getItemList[i].rewData.rewID, sprite6, sprite7, this._getItemList[i].rewData.quantity);
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.money)
			{
				this._guiAll.SetIconSprite(i, CguiCoIcnAll.eIconType.non, (int)this._getItemList[i].rewData.rewID, CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.yen), null, this._getItemList[i].rewData.quantity);
			}
			else if (this._getItemList[i].rewData.type == CgachaRewardData.eRewType.other)
			{
				this._guiAll.SetIconSprite(i, CguiCoIcnAll.eIconType.non, (int)this._getItemList[i].rewData.rewID, this._getItemList[i].rewData.localSpr, null, this._getItemList[i].rewData.quantity);
			}
		}
	}

	/// <summary>
	/// Must be called before this flow loads, since LoadFile matches against this array.
	/// </summary>
	public static void SetGachaId(long[] gachaId)
	{
		CgachaResult._gachaId = gachaId;
	}

	/// <summary>
	/// Builds the dialog for the given id. title and text are used only by rewData; the other
	/// dialogs compose their own text.
	/// </summary>
	private void DialogSetting(CgachaResult.eDlgID state, string title = "", string text = "")
	{
		string text2 = string.Empty;
		switch (state)
		{
		case CgachaResult.eDlgID.lotCheck:
		{
			this.ClearDialogInfo(0);
			string text3 = string.Empty;
			switch (this._payType)
			{
			case Cgacha.ePayType.dia:
				text3 = Cserver.GetMasterTextText(323L);
				break;
			case Cgacha.ePayType.money:
				text3 = Cserver.GetMasterTextText(324L);
				break;
			case Cgacha.ePayType.item:
				text3 = Cserver.GetMasterTextText(317L);
				break;
			case Cgacha.ePayType.helpPoint:
				text3 = Cserver.GetMasterTextText(325L);
				break;
			}
			// Master text 41 is formatted with the pay label, the price and the lot count. Button
			// 0 is yes and button 1 is no, matching Run's check for 0.
			text2 = Cserver.GetMasterTextText(41L);
			text2 = string.Format(text2, text3, this._price, this._lotCnt);
			this.RequestDialog(CguiCoDlgConv.eTitle.confirm, text2, new CflowBase.sDlgConvBtnInfo[]
			{
				new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
				new CflowBase.sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true)
			});
			break;
		}
		case CgachaResult.eDlgID.god_crystal:
			// Builds one header line and then one line per item, made of name, a separator text
			// and the count. Lines are joined by newlines with none after the last. For example,
			// two items give header, newline, item 1, newline, item 2.
			if (this._godOverItem.Count > 3)
			{
				this.ClearDialogInfo(0);
				string text4 = text2;
				text2 = string.Concat(new object[]
				{
					text4,
					Cserver.GetMasterTextText(396L),
					"\n"
				});
				for (int i = 0; i < this._godOverItem.Count; i++)
				{
					ItemMasterData masterItem = Cserver.GetMasterItem(this._godOverItem[i].itemId);
					string text5 = text2;
					text2 = string.Concat(new object[]
					{
						text5,
						masterItem.name,
						Cserver.GetMasterTextText(177L),
						this._godOverItem[i].count
					});
					if (i != this._godOverItem.Count - 1)
					{
						text2 += "\n";
					}
				}
				this.RequestDialog(CguiCoDlgConv.eTitle.confirm, text2, new CflowBase.sDlgConvBtnInfo[]
				{
					new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true)
				});
			}
			else
			{
				// Dialog slot 1 takes icon entries instead of text, and Run waits on the same slot
				// when there are 3 items or fewer.
				this.ClearDialogInfo(1);
				CflowBase.sDlgConvItemInfo[] array = new CflowBase.sDlgConvItemInfo[this._godOverItem.Count];
				for (int j = 0; j < this._godOverItem.Count; j++)
				{
					ItemMasterData masterItem2 = Cserver.GetMasterItem(this._godOverItem[j].itemId);
					Sprite asset = CresourceManager.Instance.GetAsset((int)masterItem2.iconFileId) as Sprite;
					array[j] = new CflowBase.sDlgConvItemInfo(CguiCoIcnAll.eIconType.item, asset, this._godOverItem[j].count, this._godOverItem[j].itemId);
				}
				text2 = Cserver.GetMasterTextText(396L);
				this.RequestDialog(1, CguiCoDlgConv.eTitle.confirm, text2, new CflowBase.sDlgConvBtnInfo[]
				{
					new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true)
				}, array);
			}
			break;
		case CgachaResult.eDlgID.bonus:
		{
			this.ClearDialogInfo(0);
			string text6 = text2;
			text2 = string.Concat(new object[]
			{
				text6,
				Cserver.GetMasterTextText(432L),
				"\n"
			});
			for (int k = 0; k < this._bonusList.Count; k++)
			{
				string text7 = text2;
				text2 = string.Concat(new object[]
				{
					text7,
					this._bonusList[k].name,
					Cserver.GetMasterTextText(177L),
					this._bonusList[k].count
				});
				if (k != this._bonusList.Count - 1)
				{
					text2 += "\n";
				}
			}
			this.RequestDialog(CguiCoDlgConv.eTitle.confirm, text2, new CflowBase.sDlgConvBtnInfo[]
			{
				new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true)
			});
			break;
		}
		case CgachaResult.eDlgID.xbonus:
		{
			this.ClearDialogInfo(0);
			string text8 = text2;
			text2 = string.Concat(new object[]
			{
				text8,
				Cserver.GetMasterTextText(446L),
				"\n"
			});
			for (int l = 0; l < this._XbonusList.Count; l++)
			{
				string text9 = text2;
				text2 = string.Concat(new object[]
				{
					text9,
					this._XbonusList[l].name,
					Cserver.GetMasterTextText(177L),
					this._XbonusList[l].count
				});
				if (l != this._XbonusList.Count - 1)
				{
					text2 += "\n";
				}
			}
			this.RequestDialog(CguiCoDlgConv.eTitle.confirm, text2, new CflowBase.sDlgConvBtnInfo[]
			{
				new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true)
			});
			break;
		}
		case CgachaResult.eDlgID.rewData:
			this.ClearDialogInfo(0);
			this.RequestDialog(title, text, new CflowBase.sDlgConvBtnInfo[]
			{
				new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true)
			});
			break;
		}
	}

	/// <summary>
	/// Creates fresh lists first, so a null response leaves them empty and every later loop over
	/// them runs zero times. The X bonus list is filled only when gachaAppearData is present.
	/// </summary>
	private void CreateRewList()
	{
		this._getItemList = new List<CgachaResultRewData>();
		this._godOverItem = new List<CgachaResult.sOverItem>();
		this._bonusList = new List<CgachaResult.sRew>();
		this._XbonusList = new List<CgachaResult.sRew>();
		if (Cserver.gachaResponse == null)
		{
			return;
		}
		if (Cserver.gachaResponse.gachaAppearData != null)
		{
			for (int i = 0; i < Cserver.gachaResponse.gachaAppearData.Count; i++)
			{
				CgachaResultRewData cgachaResultRewData = new CgachaResultRewData();
				cgachaResultRewData.rewData = new CgachaRewardData();
				cgachaResultRewData.rewData.Convert(Cserver.gachaResponse.gachaAppearData[i]);
				if (Cserver.gachaResponse.gachaAppearData[i].itemId != null)
				{
					for (int j = 0; j < Cserver.gachaResponse.gachaAppearData[i].itemId.Length; j++)
					{
						// Tallies converted item ids across all results. For example, id arrays
						// [10,10] and [10,20] give 10 with count 3 and 20 with count 1.
						int num = this._godOverItem.FindIndex(delegate(CgachaResult.sOverItem item)
						{
							return item.itemId == Cserver.gachaResponse.gachaAppearData[i].itemId[j];
						});
						if (num != -1)
						{
							// List indexing returns a copy of the struct, so the incremented copy
							// must be written back.
							CgachaResult.sOverItem sOverItem = this._godOverItem[num];
							sOverItem.count++;
							this._godOverItem[num] = sOverItem;
						}
						else
						{
							CgachaResult.sOverItem sOverItem2 = default(CgachaResult.sOverItem);
							sOverItem2.itemId = Cserver.gachaResponse.gachaAppearData[i].itemId[j];
							sOverItem2.count = 1;
							this._godOverItem.Add(sOverItem2);
						}
					}
				}
				// Only results with a nonzero god id get god parameters, which the god branches of
				// the icon methods read.
				if (Cserver.gachaResponse.gachaAppearData[i].rewardData.godId != 0L)
				{
					cgachaResultRewData.gp = Cserver.CreateGodParam((int)Cserver.gachaResponse.gachaAppearData[i].rewardData.godId, Cserver.gachaResponse.gachaAppearData[i].rewardData.level, Cserver.gachaResponse.gachaAppearData[i].rewardData.getOver, Cserver.gachaResponse.gachaAppearData[i].rewardData.abilityFlag, null);
				}
				cgachaResultRewData.bonus = false;
				if (Cserver.gachaResponse.gachaAppearData[i].bonusRewardData != null && Cserver.gachaResponse.gachaAppearData[i].bonusRewardData.Count > 0)
				{
					cgachaResultRewData.bonus = true;
				}
				this._getItemList.Add(cgachaResultRewData);
			}
			// Flattens every per-result bonus into one list for the bonus dialog, dropping rewards
			// whose type resolves to -1.
			for (int k = 0; k < Cserver.gachaResponse.gachaAppearData.Count; k++)
			{
				if (Cserver.gachaResponse.gachaAppearData[k].bonusRewardData != null)
				{
					for (int l = 0; l < Cserver.gachaResponse.gachaAppearData[k].bonusRewardData.Count; l++)
					{
						CgachaResult.sRew sRew = default(CgachaResult.sRew);
						sRew.type = CmenuUtility.GetRewardDataType(Cserver.gachaResponse.gachaAppearData[k].bonusRewardData[l]);
						if (sRew.type != -1)
						{
							sRew.masterId = CmenuUtility.GetRewardDataMasterId(Cserver.gachaResponse.gachaAppearData[k].bonusRewardData[l]);
							sRew.count = CmenuUtility.GetRewardDataNum(Cserver.gachaResponse.gachaAppearData[k].bonusRewardData[l]);
							sRew.name = CmenuUtility.GetRewardDataName(Cserver.gachaResponse.gachaAppearData[k].bonusRewardData[l]);
							this._bonusList.Add(sRew);
						}
					}
				}
			}
			// Response-level bonuses feed the separate X bonus dialog.
			if (Cserver.gachaResponse.bonusSereralRewardData != null)
			{
				for (int m = 0; m < Cserver.gachaResponse.bonusSereralRewardData.Count; m++)
				{
					CgachaResult.sRew sRew2 = default(CgachaResult.sRew);
					sRew2.type = CmenuUtility.GetRewardDataType(Cserver.gachaResponse.bonusSereralRewardData[m]);
					if (sRew2.type != -1)
					{
						sRew2.masterId = CmenuUtility.GetRewardDataMasterId(Cserver.gachaResponse.bonusSereralRewardData[m]);
						sRew2.count = CmenuUtility.GetRewardDataNum(Cserver.gachaResponse.bonusSereralRewardData[m]);
						sRew2.name = CmenuUtility.GetRewardDataName(Cserver.gachaResponse.bonusSereralRewardData[m]);
						this._XbonusList.Add(sRew2);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the gacha menu marker if any gacha in the server list needs one, stopping at the first
	/// that does.
	/// </summary>
	private void UpdateMark()
	{
		bool flag = false;
		for (int i = 0; i < Cserver.gachaResponse.data.Count; i++)
		{
			CgachaData cgachaData = new CgachaData();
			cgachaData.CreateGachaData(Cserver.gachaResponse.data[i]);
			if (cgachaData != null)
			{
				flag = CgachaData.CheckMenuMark(cgachaData);
				if (flag)
				{
					flag = true;
					break;
				}
				cgachaData = null;
			}
		}
		base.SetMenuBtnUpdate(CguiHoDspMenuBtn.eBtnIdx.gacha, flag);
	}

	/// <summary>
	/// Moving to the gacha screen or the draw animation keeps the current gacha selection. Any
	/// other destination clears it.
	/// </summary>
	protected override void EndFlowProc()
	{
		if (this.NextFlowNo != eFlowList.gacha && this.NextFlowNo != eFlowList.gacha_anim)
		{
			Cgacha.SetGachaType(CgachaData.eGateType.non);
			Cgacha.SetGachaId(0L);
		}
	}
}
