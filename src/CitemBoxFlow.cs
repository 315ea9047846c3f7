/*
 * Runs the item box screen as a state machine that reacts to one state per frame. A static
 * category is set before entry and chooses which items are listed: consumables, training
 * materials, gifts or orbs. Setting builds the item ID list, fills the CguiItemBox slots and
 * queues icon loads, and Begin shows an empty-box dialog when nothing is listed. Run reads box and
 * button presses, opens dialogs and, for orbs, sends sell or slot-set requests to Cserver. Once a
 * request finishes, the flow either returns to the training offering flow or clears the list and
 * rebuilds it through Setting.
 */
using UnityEngine;
using System.Collections.Generic;
using prironor.ui;
using mt.tk;
public class CitemBoxFlow : CflowBase
{
	private enum eGui : int
	{
		box,
		offering,
		num
	}

	/// <summary>
	/// non is only held between Init and Begin, because Setting moves to start; btn_wait holds the
	/// flow long enough for the button set to reopen before _nextState takes over.
	/// </summary>
	private enum eState
	{
		non = -1,
		start,
		detail,
		btn,
		dlg,
		dlg_orb_menu,
		dlg_sell,
		dlg_warning,
		wait_dlg,
		wait_sell,
		request,
		empty,
		empty_end,
		all_select,
		btn_wait,
		end
	}

	private enum eInput
	{
		input,
		scroll
	}
	
	private enum eStateType
	{
		main
	}

	/// <summary>
	/// Seconds spent in the current state: SetState zeroes it and Run adds the frame delta after
	/// the state has been handled.
	/// </summary>
	private eState _state;
	private float _time;
	[SerializeField]
	private prironor.ui.CmtUIEventSystem[] _input;
	[SerializeField]
	private CbuttonCtrl _pad;

	public CitemBoxFlow() { }

	/// <summary>
	/// Every state change goes through here so that the timed states (btn, btn_wait) measure from
	/// the moment they were entered.
	/// </summary>
	private void SetState(eState state)
	{
		this._state = state;
		this._time = 0;
	}

	/// <summary>
	/// Item IDs in slot order. Setting only appends to it, so the list must be cleared before
	/// Setting runs again, as the request state does.
	/// </summary>
	private List<int> _itemID;

	private void Setting()
	{
		SetInput(_input[0]);
		SetScrollInput(_input[1]);
		
		this._stateMgr[0].SetGuiInput(0, _input[0]);
		this._stateMgr[0].SetGuiInput(1, _input[0]);
		this._stateMgr[0].SetState(0, false);

		CguiTrCmnBtnSet btn = this._stateMgr[0].GetGui(1) as CguiTrCmnBtnSet;

		// The button set is shown when arriving from training offering or for orbs; orbs also
		// switch it to its sell display.
		if(_flowMgr.GetPrev() == eFlowList.training_offering)
		{
			this._stateMgr[0].SetDraw(1, true, 0f, false);
		}
		else if(_category == 4)
		{
			this._stateMgr[0].SetDraw(1, true, 0f, false);
			btn.SetDispType(CguiTrCmnBtnSet.eDispType.sell);
		}
		else
		{
			this._stateMgr[0].SetDraw(1, false, 0f, false);
		}

		this.SetState(eState.start);

		CguiItemBox box = this._stateMgr[0].GetGui(0) as CguiItemBox;

		box.SetScrollPad(_pad);
		_pad.SetEventSystem(_input[1]);

		CguiItemBox gui = this._stateMgr[0].GetGui(0) as CguiItemBox;

		int num = 0;

		bool mat = false;

		// Categories 1 to 3 list only entries with a positive count or quantity, while every orb
		// in the response is listed.
		switch(_category)
		{
		case 1:
			SetContainTexture(CguiCoCont.eTexture.item_help);

			// GetItem(i) is read straight after each RequestItem, using the count that request
			// returned, so each category's loop must follow its own request.
			num = CitemBox.Instance.RequestItem(CitemBox.eCategory.consume_battle);

			for(int i = 0 ; i < num ; i++)
			{
				sItem item = CitemBox.Instance.GetItem(i);

				if(item.count > 0)
				{
					this._itemID.Add(item.itemID);
				}
			}
			break;
		case 3:
			SetContainTexture(CguiCoCont.eTexture.item_mat);
			
			// Enables the per-category type icon mapping in the default branch below.
			mat = true;
			
			num = CitemBox.Instance.RequestItem(CitemBox.eCategory.mat_mix);
			for(int i = 0 ; i < num ; i++)
			{
				sItem item = CitemBox.Instance.GetItem(i);
				
				if(item.count > 0)
				{
					this._itemID.Add(item.itemID);
				}
			}
			
			num = CitemBox.Instance.RequestItem(CitemBox.eCategory.mat_limit);
			for(int i = 0 ; i < num ; i++)
			{
				sItem item = CitemBox.Instance.GetItem(i);
				
				if(item.count > 0)
				{
					this._itemID.Add(item.itemID);
				}
			}
			
			num = CitemBox.Instance.RequestItem(CitemBox.eCategory.mat_virtue);
			for(int i = 0 ; i < num ; i++)
			{
				sItem item = CitemBox.Instance.GetItem(i);
				
				if(item.count > 0)
				{
					this._itemID.Add(item.itemID);
				}
			}
			
			num = CitemBox.Instance.RequestItem(CitemBox.eCategory.mat_release);
			for(int i = 0 ; i < num ; i++)
			{
				sItem item = CitemBox.Instance.GetItem(i);
				
				if(item.count > 0)
				{
					this._itemID.Add(item.itemID);
				}
			}
			
			num = CitemBox.Instance.RequestItem(CitemBox.eCategory.evolve_element);
			for(int i = 0 ; i < num ; i++)
			{
				sItem item = CitemBox.Instance.GetItem(i);
				
				if(item.count > 0)
				{
					this._itemID.Add(item.itemID);
				}
			}
			
			num = CitemBox.Instance.RequestItem(CitemBox.eCategory.evolve_fish);
			for(int i = 0 ; i < num ; i++)
			{
				sItem item = CitemBox.Instance.GetItem(i);

				if(item.count > 0)
				{
					this._itemID.Add(item.itemID);
				}
			}
			
			num = CitemBox.Instance.RequestItem(CitemBox.eCategory.mat_skill);
			for(int i = 0 ; i < num ; i++)
			{
				sItem item = CitemBox.Instance.GetItem(i);
				
				if(item.count > 0)
				{
					this._itemID.Add(item.itemID);
				}
			}
			
			break;
		case 2:
			SetContainTexture(CguiCoCont.eTexture.item_gift);
			
			// Reads the last server response, which RequestServer asks for before this flow
			// begins.
			List<elrinex.entity.GiftData> gift_list = Cserver.studentResponse.giftData;

			if(gift_list != null)
			{
				for(int i = 0 ; i < gift_list.Count ; i++)
				{
					if(gift_list[i].quantity > 0)
					{
						this._itemID.Add((int)gift_list[i].giftId);
					}
				}
			}
			break;
		case 4:
			SetContainTexture(CguiCoCont.eTexture.item_orb);
			
			List<elrinex.entity.OrbData> orb_list = Cserver.godResponse.orbData;

			if(orb_list != null)
			{
				for(int i = 0 ; i < orb_list.Count ; i++)
				{
					this._itemID.Add((int)orb_list[i].orbId);
				}
			}

			CguiTrCmnBtnSet btn2 = this._stateMgr[0].GetGui(1) as CguiTrCmnBtnSet;

			// Shows the orbs held against the user's maximum, using 0 held when no orb list
			// arrived.
			btn2.SetBoxNum(orb_list != null ? orb_list.Count : 0, CuserStatus.GetUserData().maxOrbCount);
			
			break;
		}
		// The slot count is set before SetItemInfo fills each slot by index.
		gui.InitSetObjectNum(this._itemID.Count);

		gui.SetCategory(_category);

		for(int i = 0 ; i < this._itemID.Count ; i++)
		{
			switch(_category)
			{
			case 2: //贈り物
				List<elrinex.entity.GiftData> gift_list = Cserver.studentResponse.giftData;
					
				if(gift_list != null)
				{
					// The icon is queued only when the master lists one.
					elrinex.entity.GiftMasterData giftmaster = Cserver.GetMasterGift(this._itemID[i]);
					elrinex.entity.GiftData gift = gift_list.Find(a => a.giftId == this._itemID[i]);
					gui.SetItemInfo(i, gift.quantity, giftmaster.name, giftmaster.description, (int)giftmaster.id, 0, 0, 0, 0f);
					if(giftmaster.iconFileId.Length > 0)
					{
						CloadManager.Instance.AddFileID((int)giftmaster.iconFileId[0]);
					}
					gui.SetTypeIcon(i, -1);
				}
				break;
			case 4:
				List<elrinex.entity.OrbData> orb_list = Cserver.godResponse.orbData;
						
				if(orb_list != null)
				{
					// A missing orb or ability master leaves this slot unfilled, because break
					// leaves the switch for this index.
					elrinex.entity.OrbMasterData data = Cserver.GetMasterOrb(this._itemID[i]);

					if(data == null)
					{
						break;
					}

					elrinex.entity.AbilityMasterData ability = Cserver.GetMasterAbility(data.abilityId);

					if(ability == null)
					{
						break;
					}
					// For ability type 11 the shown value is integer-divided by 5, so a value1 of
					// 23 shows 4; types 15 and 16 also pass the raw value as the float argument.
					int value = ability.value1;
					float per = 0;

					if(ability.type == 11)
					{
						value = value / 5;
					}
					else if(ability.type == 15 || ability.type == 16)
					{
						per = value;
					}

					// Every orb was appended in response order, so index i into orb_list is the
					// same orb as _itemID[i]; its unique id is what sell and set requests send.
					gui.SetItemInfo(i, value, data.name, ability.description, (int)data.id, data.orderNo, orb_list[i].id, data.sellPrice, per);
					gui.SetTypeIcon(i, -1);
				}
				break;
			default: 
				
				elrinex.entity.ItemMasterData mst = Cserver.GetMasterItem(this._itemID[i]);
				
				if(mst != null)
				{
					string des = mst.description;

					// When both dates are present the availability period is appended, each date
					// converted by GetJapanDateTime and formatted as month/day hour:minute.
					if(mst.startAddDate.Length > 0 && mst.endAddDate.Length > 0)
					{
						des += "\n" + LorvariaHttp.GetJapanDateTime(mst.startAddDate).ToString("M/d H:mm") + "～" + LorvariaHttp.GetJapanDateTime(mst.endAddDate).ToString("M/d H:mm");
					}

					gui.SetItemInfo(i, CitemBox.Instance.GetItemNum(this._itemID[i]), mst.name, des, (int)mst.id, 0, 0, 0, 0f);

					int type = -1;

					// Material categories 13, 14 and 16 map to type icons 1, 2 and 3, categories
					// 18 and 19 map to 0, and anything else keeps -1.
					if(mat)
					{
						switch(mst.category)
						{
						case 13: type = 1; break;
						case 14: type = 2; break;
						case 16: type = 3; break;
						case 18:
						case 19: type = 0; break;
						}
					}
					gui.SetTypeIcon(i, type);

					CloadManager.Instance.AddFileID((int)mst.iconFileId);
				}
				break;
			}
		}
		
		// Orb icons are queued only after BoxSort, reading IDs back with GetId in sorted order,
		// because Run gives loaded asset i to slot i.
		if(_category == 4)
		{
			gui.BoxSort(0);

			for(int j = 0 ; j < this._itemID.Count ; j++)
			{
				elrinex.entity.OrbMasterData orbmaster = Cserver.GetMasterOrb(gui.GetId(j));
				
				if(orbmaster != null && orbmaster.iconFileId.Length > 0)
				{
					CloadManager.Instance.AddFileID((int)orbmaster.iconFileId[0]);
				}
			}
		}

		CloadManager.Instance.InitSetLoadNum(25, true);
		CloadManager.Instance.StartLoad();

		this.FadeIn(0.25f);
		
		gui.UpdateBox();
	}

	protected override void Init()
	{
		_flowMgr.AttachFlow(eFlowList.item_box, this);

		this._state = eState.non;
		this._time = 0;
		this._itemID = new List<int>();
	}

	protected override void Term()
	{
		// Clearing the static category means SetCategory must be called again before the next
		// entry.
		_flowMgr.DetachFlow(eFlowList.item_box, false);

		CitemBoxFlow._category = -1;
	}
	
	/// <summary>
	/// Coming from training offering, the orb data already held in godResponse is reused rather
	/// than requested again.
	/// </summary>
	protected override void RequestServer()
	{
		switch(_category)
		{
		case 2:
			Cserver.RequestGiftList();
			break;
		case 4:
			if(_flowMgr.GetPrev() != eFlowList.training_offering)
			{
				Cserver.RequestGodOrbList();
			}
			break;
		}
	}

	protected override void LoadFile()
	{
	}

	protected override void UnloadFile()
	{
		// Releases the icons queued by Setting.
		CloadManager.Instance.Unload();
	}

	protected override void EndFlowProc()
	{
		CloadManager.Instance.Stop();
	}

	protected override void Begin()
	{
		this.Setting();

		// The category name fills the master text 459 message; a category with no case here
		// formats an empty name.
		if(_itemID.Count == 0)
		{
			string name = string.Empty;
			switch(_category)
			{
			case 1: name = "お助けアイテム"; break;
			case 2: name = "贈り物"; break;
			case 4: name = "宝珠"; break;
			case 3: name = "訓練素材"; break;
			}

			this.ClearDialogInfo();

			this.RequestDialog(CguiCoDlgConv.eTitle.confirm, string.Format(Cserver.GetMasterTextText(459L), name), cDlgEmpty);
			this.StartDialog(-900f);
			this.SetState(eState.empty);
		}
	}

	protected override void Run()
	{
		CguiItemBox box = this._stateMgr[0].GetGui(0) as CguiItemBox;

		CguiTrCmnBtnSet btn = this._stateMgr[0].GetGui(1) as CguiTrCmnBtnSet;
		
		float deltaTime = Ctime.GetUpdate();

		int dlg = -1;
		int push_btn = -1;
		int push_box = -1;

		switch(this._state)
		{
		case eState.start:

			// Orbs, and any list opened from training offering, support selling and slot setting,
			// while other categories only show details.
			if(_category == 4 || _flowMgr.GetPrev() == eFlowList.training_offering)
			{
				push_box = box.GetPushBoxIdx();
				push_btn = btn.GetMenuCtrl().GetPushBtn();

				if(push_box != -1)
				{
					List<elrinex.entity.OrbData> orb_list = Cserver.godResponse.orbData;
					
					if(orb_list != null)
					{
						this.ClearDialogInfo();

						elrinex.entity.OrbMasterData data = Cserver.GetMasterOrb(box.GetId(push_box));
						
						// _selectOrb is the owned orb's unique id used in requests; _selectOrbId
						// is its master ID, used for master lookups.
						this._selectOrb = box.GetUniqueId(push_box);
						this._selectOrbId = box.GetId(push_box);

						if(_flowMgr.GetPrev() == eFlowList.training_offering)
						{
							// The price shown is orbYen from the selected god's rarity, or 0 when
							// no rarity master is found.
							CgodParam gp = CgodBox.Instance.GetParam(CmenuStatus.SelectGodBoxUniqueID);
							elrinex.entity.RarityMasterData rarity = Cserver.GetMasterRarity(gp.godRarityID);
							int sell = 0;
							if (null != rarity)
							{
								sell = rarity.orbYen;
							}

							this.RequestDialog(CguiCoDlgConv.eTitle.confirm, string.Format(Cserver.GetMasterTextText(437L), data.name, box.GetExplain(push_box), sell),
						                   cDlgCfm);
							this.SetState(eState.dlg);
						}
						else
						{
							this.RequestDialog(box.GetName(push_box), box.GetExplain(push_box), cDlgOrbMenu);
							this.SetState(eState.dlg_orb_menu);
						}
						this.StartDialog(-900f);

						box.EnableBtn(false);
					}
				}
				else
				{
					// Button 0 enters multi-select after btn_wait; -1 means no button was pushed,
					// so a press on a slot opens its details instead.
					switch(push_btn)
					{
					case 0:
						btn.SetDispType(CguiTrCmnBtnSet.eDispType.select);
		
						this._nextState = eState.all_select;
						this.SetState(eState.btn_wait);
						break;
					case -1:
						push_box = box.GetPressBoxIdx();
						
						if(push_box != -1)
						{
							// detail returns to whichever state opened it through _nextState.
							this._nextState = this._state;
							this.SetState(eState.detail);

							this.ClearDialogInfo();
							
							this.RequestDialog(box.GetName(push_box), box.GetExplain(push_box), cDlg);
							this.StartDialog(-900f);
							
							box.EnableBtn(false);
						}
						break;
					}
				}
			}
			else
			{
				int push = box.GetPushBoxIdx();
				
				if(push != -1)
				{
					this._nextState = this._state;
					this.SetState(eState.detail);

					this.ClearDialogInfo();
					
					this.RequestDialog(box.GetName(push), box.GetExplain(push), cDlg);
					this.StartDialog(-900f);
					
					box.EnableBtn(false);
				}
			}
			break;
		case eState.all_select:
				
			push_box = box.GetPushBoxIdx();
			push_btn = btn.GetMenuCtrl().GetPushBtn();

			if(push_box != -1)
			{
				// SetCheck updates the slot's check, then the button text shows the number checked
				// and their total yen.
				box.SetCheck(push_box);

				btn.SetText(box.GetCheckNum(), box.GetSellYen());
			}
			else
			{
				switch(push_btn)
				{
				// Button 2 asks to sell the checked orbs and does nothing when none are checked;
				// button 1 leaves multi-select and clears all checks.
				case 2:
					int num = box.GetCheckNum();
					
					if(num > 0)
					{
						string strSell = string.Format(Cserver.GetMasterTextText(448L), num, box.GetSellYen());

						this.ClearDialogInfo();

						this.RequestDialog(CguiCoDlgConv.eTitle.confirm, strSell, cDlgCfm);
						this.StartDialog(-900f);
						this.SetState(eState.dlg_sell);
					}
					break;
				case 1:
					btn.SetDispType(CguiTrCmnBtnSet.eDispType.sell);
					box.ClearCheck();

					this._nextState = eState.start;
					this.SetState(eState.btn_wait);
					break;
				case -1:
					push_box = box.GetPressBoxIdx();

					if(push_box != -1)
					{
						this._nextState = this._state;
						this.SetState(eState.detail);
						
						this.ClearDialogInfo();
						
						this.RequestDialog(box.GetName(push_box), box.GetExplain(push_box), cDlg);
						this.StartDialog(-900f);
						
						box.EnableBtn(false);
					}
					break;
				}
			}
			break;
		case eState.detail:

			// Any button closes the detail dialog and re-enables the box before returning.
			if(this.GetDlgPushBtn(0) != -1)
			{
				this.SetState(this._nextState);

				box.EnableBtn(true);
			}
			break;
		case eState.btn:

			if(this._time > 0.2f)
			{
				this.EndProc(eFlowList.training_offering, 0.0f, 0.25f, true);
			}
			break;
		case eState.dlg:
			// The states treat 1 as the no or close button and 0 as yes or sell, matching the
			// first value given to each button in the arrays below.
			dlg = this.GetDlgPushBtn(0);
			switch(dlg)
			{
			case 1:
				this.SetState(eState.start);
				
				box.EnableBtn(true);
				break;
			case 0:
				CgodParam gp = CgodBox.Instance.GetParam(CmenuStatus.SelectGodBoxUniqueID);
				
				// When the chosen slot already holds an orb, a warning compares the old and new
				// ability descriptions; the text stays empty if any lookup fails.
				if(gp.gemID[CmenuStatus.SelectSlotNo] != 0)
				{
					this.ClearDialogInfo();

					string strSell = string.Empty;

					elrinex.entity.OrbMasterData src = Cserver.GetMasterOrb(this._selectOrbId);
					elrinex.entity.OrbMasterData dst = Cserver.GetMasterOrb(gp.gemID[CmenuStatus.SelectSlotNo]);

					if(src != null && dst != null)
					{
						elrinex.entity.AbilityMasterData srcability = Cserver.GetMasterAbility(src.abilityId);
						elrinex.entity.AbilityMasterData dstability = Cserver.GetMasterAbility(dst.abilityId);

						if(srcability != null && dstability != null)
						{
							strSell = string.Format(Cserver.GetMasterTextText(436L), dstability.description, srcability.description);
						}
					}

					this.RequestDialog(CguiCoDlgConv.eTitle.confirm, strSell, cDlgCfm);
					this.StartDialog(-900f);
					this.SetState(eState.dlg_warning);
				}
				else
				{
					this.SetState(eState.wait_dlg);
				}
				break;
			}
			break;
		case eState.dlg_warning:
			dlg = this.GetDlgPushBtn(0);
			switch(dlg)
			{
			case 1:
				this.SetState(eState.start);
				
				box.EnableBtn(true);
				break;
			case 0:
				this.SetState(eState.wait_dlg);
				break;
			}
			break;
		case eState.wait_dlg:

			// The request is sent only once the dialog has finished closing.
			if(this.IsEndDialog() == true)
			{
				// Puts the selected orb into the selected slot of the god chosen in CmenuStatus.
				Cserver.RequestGodSetOrb(CmenuStatus.SelectGodBoxUniqueID, new long[]{_selectOrb}, new int[]{CmenuStatus.SelectSlotNo});
				
				this.SetState(eState.request);
			}
			break;
		case eState.dlg_orb_menu:
			dlg = this.GetDlgPushBtn(0);
			switch(dlg)
			{
			case 1:
				this.SetState(eState.start);

				box.EnableBtn(true);
				break;
			case 0:
				// Selling from the orb menu asks for confirmation showing the orb's name and sell
				// price.
				elrinex.entity.OrbMasterData orbmaster = Cserver.GetMasterOrb(this._selectOrbId);
				string strSell = string.Empty;
				if(orbmaster != null)
				{
					strSell = string.Format(Cserver.GetMasterTextText(435L), orbmaster.name, orbmaster.sellPrice);
				}

				this.ClearDialogInfo();

				this.RequestDialog(CguiCoDlgConv.eTitle.confirm, strSell, cDlgCfm);
				this.StartDialog(-900f);
				this.SetState(eState.dlg_sell);
				break;
			}
			break;
		case eState.dlg_sell:
			dlg = this.GetDlgPushBtn(0);
			switch(dlg)
			{
			case 1:
				// Cancelling returns to multi-select while checks remain, otherwise to start.
				if(box.GetCheckNum() == 0)
				{
					this.SetState(eState.start);
				}
				else
				{
					this.SetState(eState.all_select);
				}

				box.EnableBtn(true);
				break;
			case 0:
				this.SetState(eState.wait_sell);
				break;
			}
			break;
		case eState.wait_sell:

			if(this.IsEndDialog() == true)
			{
				// No checks means the sale came from the single-orb menu, so only _selectOrb is
				// sold.
				if(box.GetCheckNum() == 0)
				{
					Cserver.RequestGodOrbSell(new long[]{_selectOrb});
				}
				else
				{
					List<long> list = new List<long>();

					for(int i = 0 ; i < box.GetBoxNum() ; i++)
					{
						if(box.IsCheck(i) == true)
						{
							list.Add(box.GetUniqueId(i));
						}
					}

					Cserver.RequestGodOrbSell(list.ToArray());
				}
				
				this.SetState(eState.request);
			}
			break;
		case eState.request:

			// Waits for the set or sell response before moving on.
			if(this.IsEndServer() == true)
			{
				if(_flowMgr.GetPrev() == eFlowList.training_offering)
				{
					this.EndProc(eFlowList.training_offering, 0.0f, 0.25f, true);
					this.SetState(eState.end);
				}
				else
				{
					btn.SetDispType(CguiTrCmnBtnSet.eDispType.sell);
					btn.Open(0f);

					// Rebuilding unloads and clears the icon queue and empties _itemID so that
					// Setting can re-read the updated server data without doubling entries.
					CloadManager.Instance.Unload();
					CloadManager.Instance.Clear();

					this._itemID.Clear();
					
					this.Setting();
					this.SetState(eState.start);
					
					box.EnableBtn(true);
				}
			}
			break;
		case eState.empty:
			
			if(this.GetDlgPushBtn(0) != -1)
			{
				this.SetState(eState.empty_end);
			}
			break;
		case eState.empty_end:
			
			// Leaves for whichever flow opened this one.
			if(this.IsEndDialog() == true)
			{
				this.EndProc(_flowMgr.GetPrev(), 0.0f, 0.25f, true);
				this.SetState(eState.end);
			}
			break;
		case eState.btn_wait:

			// SetState zeroes _time and Run adds the delta afterwards, so this switches on the
			// first later frame whose delta exceeds 0.01 seconds.
			if(this._time > 0.01f)
			{
				btn.Open(0f);
				this.SetState(this._nextState);
			}
			break;

		case eState.end:
				break;
		}

		// Slot i always takes loaded asset i, so the order of icon queueing in Setting must match
		// the slot order.
		if(this._itemID != null)
		{
			for(int i = 0 ; i < this._itemID.Count ; i++)
			{
				box.SetItemIcon(i, CloadManager.Instance.GetAsset(i, 0) as Sprite);
			}
		}

		// Added after the state is handled, so a state entered this frame begins its next frame at
		// one delta.
		this._time += deltaTime;
	}

	protected override void CalcGui()
	{
	}

	/// <summary>
	/// The single-button sets return 0 for their close button.
	/// </summary>
	private static readonly CflowBase.sDlgConvBtnInfo[] cDlg = new CflowBase.sDlgConvBtnInfo[]
	{ 
		new CflowBase.sDlgConvBtnInfo(0,CguiGaBtnDlg.eTexture.close,CguiGaBtnDlg.eTexture.pink,true)
	};
	
	private static readonly CflowBase.sDlgConvBtnInfo[] cDlgCfm = new CflowBase.sDlgConvBtnInfo[]
	{ 
		new CflowBase.sDlgConvBtnInfo(1,CguiGaBtnDlg.eTexture.no,CguiGaBtnDlg.eTexture.pink,true),
		new CflowBase.sDlgConvBtnInfo(0,CguiGaBtnDlg.eTexture.yes,CguiGaBtnDlg.eTexture.blue,true)
	};
	
	private static readonly CflowBase.sDlgConvBtnInfo[] cDlgEmpty = new CflowBase.sDlgConvBtnInfo[]
	{ 
		new CflowBase.sDlgConvBtnInfo(0,CguiGaBtnDlg.eTexture.close,CguiGaBtnDlg.eTexture.pink,true)
	};
	
	private static readonly CflowBase.sDlgConvBtnInfo[] cDlgOrbMenu = new CflowBase.sDlgConvBtnInfo[]
	{ 
		new CflowBase.sDlgConvBtnInfo(1,CguiGaBtnDlg.eTexture.close,CguiGaBtnDlg.eTexture.pink,true),
		new CflowBase.sDlgConvBtnInfo(0,CguiGaBtnDlg.eTexture.sell,CguiGaBtnDlg.eTexture.yellow,true)
	};

	/// <summary>
	/// Set when an orb slot is pushed and read by the later dialog and request states.
	/// </summary>
	private long _selectOrb;
	private long _selectOrbId;

	private eFlowList _nextFlow;
	private eState _nextState;

	/// <summary>
	/// Must be called before the flow starts; Setting, Begin, RequestServer and Run all branch on
	/// this value.
	/// </summary>
	public static void SetCategory(int category)
	{
		CitemBoxFlow._category = category;
	}

	private static int _category;
}
