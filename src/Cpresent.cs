/*
 * Runs a present-box screen: it fetches the present list or the received history from the server,
 * sorts the entries into three tabs, shows them six to a page, loads their icons, and sends
 * receive requests for one present or for a whole tab. Run moves a state machine once per frame.
 * serverList requests the list, setInfo rebuilds tabs, page text and icon loads, loadWait waits
 * for the resource manager, and start shows sprites and reads input. A receive goes through
 * receiveWait, where DispDialog builds a queue of result dialogs, and receiveDlg shows that queue
 * one dialog at a time before returning to setInfo. Icon IDs of the page being left are recorded
 * first and unloaded only after the next page's loads are requested.
 */
using UnityEngine;
using prironor.ui;
using elrinex.entity;
using System.Collections.Generic;

/// <summary>
/// Screen controller built on CcoverBase hooks. Init allocates buffers, Begin configures GUI and
/// pads, Open starts a session, Run drives it each frame, and IsEnd reports completion once the
/// state is end and the present GUI has stopped drawing.
/// </summary>
public class Cpresent : CcoverBase
{
	//定数
	const int c_bossType = 19010;
	/// <summary>
	/// Used as the count, with offset 0, for both the list request and the receive request.
	/// </summary>
	const int c_maxGetPresent = 1000;
	/// <summary>
	/// Page size. It sizes the per-slot arrays in Init and drives all page arithmetic: 13 entries
	/// give 3 pages, and the last page shows 1 entry.
	/// </summary>
	const int c_onePageItemNum = 6;


	/// <summary>
	/// Flow states. Normal path is serverList, setInfo, loadWait, start; receiving adds receiveWait
	/// and then receiveDlg or notOpenDlg.
	/// </summary>
	private enum eState
	{
		non = -1,
		serverList,
		receiveWait,
		receiveDlg,
		setInfo,
		loadWait,
		notOpenDlg, 
		start,
		end,
	}
	/// <summary>
	/// Starts at end so Run does nothing until Open sets serverList.
	/// </summary>
	private eState _state = eState.end;

	/// <summary>
	/// setInfo reads this to decide whether the tab lists must be rebuilt from the server response.
	/// </summary>
	private eState _prevState = eState.end;
	/// <summary>
	/// Per-state step counter, reset by SetState. serverList and receiveWait use 0 to issue their
	/// work once and a nonzero value to poll afterwards.
	/// </summary>
	private byte _wait = 0;
	/// <summary>
	/// Accumulated frame time in the current state. SetState resets it and _pause stops it from
	/// growing.
	/// </summary>
	private float _time = 0.0f;
	private bool _pause = false;

	private enum eStateType
	{
		main = 0,
	};

	/// <summary>
	/// Indices into the main state manager's GUI list; num is the count.
	/// </summary>
	private enum eGui
	{
		present = 0,
		fade,

		num
	};

	private enum eInput
	{
		input = 0,
		scroll,
	}

	private enum eManagerState
	{
		non = -1,
		idle = 0,
		end,
	};

	/// <summary>
	/// Input pads. Setting disables them, Open enables them, and Close disables them again.
	/// </summary>
	[SerializeField]
	private CbuttonCtrl _touchPad = null;
	[SerializeField]
	private CbuttonCtrl _touchBlockPad = null;
	[SerializeField]
	private CbuttonCtrl _scrollPad = null;

	//ページ
	private int _tabIdx = 0;
	/// <summary>
	/// Counts receive results that produced dialogs. The tutorial filter in OperationItem empties
	/// the list once this is nonzero.
	/// </summary>
	private int _receiveCount = 0;

	/// <summary>
	/// One-based page number within the current tab.
	/// </summary>
	private int _selectPage = 1;

	/// <summary>
	/// Present id shown in each slot of the current page. It is zeroed on every setInfo pass before
	/// being refilled.
	/// </summary>
	private int[] _dispPresentID = null;
	/// <summary>
	/// Icon resource IDs of the page being left, recorded by OperationItem(setUnloadID) and
	/// released by UnloadItem. A value of 0 means nothing is held.
	/// </summary>
	private int[] _unloadResID = null;
	private int[] _unloadResSubID = null;
	/// <summary>
	/// Per slot, the extra icon IDs of a god present, or null when the slot has none.
	/// </summary>
	private int[][] _unloadResRuiID = null;

	/// <summary>
	/// isItemDlg is true for a single receive, which shows an icon dialog, and false for
	/// receive-all, which shows a merged text list.
	/// </summary>
	private sGetDlgInfo _getDlgInfo;

	/// <summary>
	/// Snapshot of the user's currencies and exp, refreshed at every setInfo pass.
	/// </summary>
	private sEffUserInfo _effUserInfo;

	/// <summary>
	/// Presents collected for the pending receive request.
	/// </summary>
	private List<PresentData> _receivePresentList = null;
	/// <summary>
	/// One list per tab index 0..2 as returned by GetPresentType. The history lists use the same
	/// layout.
	/// </summary>
	private List<PresentData>[] _dispPresentList = null;
	private List<PresentData>[] _dispHistoryList = null;

	/// <summary>
	/// Selects both the list set OperationItem reads and the kind of list requested from the
	/// server.
	/// </summary>
	private bool _isHistory = false;

	/// <summary>
	/// -1 until the first non-history rebuild. After that it holds the number of entries in the
	/// response, or 0 when the tutorial filter hides everything.
	/// </summary>
	private int _presentNum = -1;

	/// <summary>
	/// Keyed by display name so that rewards with the same name merge into one line with a summed
	/// count.
	/// </summary>
	private Dictionary<string, CrewardInfo> _rewardDic = null;
	/// <summary>
	/// When true, the next visit to history fetches from the server. A history rebuild clears it
	/// and every receive that shows dialogs sets it again.
	/// </summary>
	private bool _needUpdHistory = true;

	private struct sEffUserInfo
	{
		public int payDia;
		public int freeDia;
		public int bonusDia;
		public uint money;
		public uint exp;
	}

	/// <summary>
	/// One merged reward line. exceptionName puts the count before the name instead of after a
	/// separator text.
	/// </summary>
	private class CrewardInfo
	{
		public long id;
		public bool exceptionName;
		public string name;
		public int num;
	}

	private struct sGetDlgInfo
	{
		public bool isItemDlg;
		public sUpdateItemInfo[] itemInfo;
	}

	private struct sUpdateItemInfo
	{
		public CguiCoIcnAll.eIconType type;

		public string text;
		public Sprite texture;
		public Sprite subTex;
		public int lv;
		public int starNum;

		public int num;
	}

	/// <summary>
	/// One queued result dialog: the dialog slot, its text, and an icon array that stays null for
	/// text-only dialogs.
	/// </summary>
	private struct sPreDlgInfo
	{
		public int dlgIdx;
		public string text;
		public CflowBase.sDlgConvItemInfo[] itemArray;
	}
	/// <summary>
	/// Filled by DispDialog. receiveDlg shows the entries in order, and _preDlgIdx points at the
	/// next one to start.
	/// </summary>
	private List<sPreDlgInfo> _preDlgList = null;
	private int _preDlgIdx = 0;


	//クラス変数
	public Cpresent() { }

	//public 関数
	public int GetPresentNum() { return _presentNum; }

	/// <summary>
	/// A tab index of -1 makes the next setInfo pick the first non-empty tab. serverList then
	/// fetches the present list.
	/// </summary>
	public override void Open()
	{
		_tabIdx = -1;
		_selectPage = 1;

		_scrollPad.SetBtnEnable(true);
		_touchPad.SetBtnEnable(true);
		_touchBlockPad.SetBtnEnable(true);

		_isHistory = false;

		SetState(eState.serverList);
	}
	/// <summary>
	/// Hides the fade overlay along with the pads. IsEnd still waits for the present GUI to finish
	/// drawing.
	/// </summary>
	public override void Close()
	{
		SetState(eState.end);

		_touchPad.SetBtnEnable(false);
		_touchBlockPad.SetBtnEnable(false);
		_scrollPad.SetBtnEnable(false);
		_stateMgr[(int)eStateType.main].SetState((int)eGui.fade, false);

	}

	/// <summary>
	/// True only when both conditions hold, so the screen counts as active while its close
	/// animation runs.
	/// </summary>
	public override bool IsEnd()
	{
		return _state == eState.end && !_stateMgr[(int)eStateType.main].IsDraw((int)eGui.present);
	}

	//private 関数
	private void SetState(eState state)
	{
		// Keeps the old state for setInfo's rebuild test and restarts the per-state counter and
		// timer.
		_prevState = _state;
		_state = state;
		_wait = 0;
		_time = 0.0f;
	}

	/// <summary>
	/// Called from Begin. It selects tab 0, gives the scroll pad to the GUI, disables the pads
	/// until Open, and sets a 0.3-second half-transparent black fade.
	/// </summary>
	private void Setting()
	{
		CguiPrPresent gui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.present) as CguiPrPresent;

		_tabIdx = -1;
		_selectPage = 1;
		gui.SetSelectTab(0);
		gui.SetScrollPad(_scrollPad);
		_touchPad.SetBtnEnable(false);
		_touchBlockPad.SetBtnEnable(false);
		_scrollPad.SetBtnEnable(false);

		CfadeCtrl fade = _stateMgr[(int)eStateType.main].GetGui((int)eGui.fade) as CfadeCtrl;
		fade.SetMaxTime(0.3f);
		fade.SetFadeColor(new Color(0, 0, 0, 0.5f));
	}

	/// <summary>
	/// Routes UI input to the present GUI and both touch pads. Scroll input arrives separately
	/// through SetScrollInput.
	/// </summary>
	public override void SetGuiInput( CmtUIEventSystem input )
	{
		_stateMgr[(int)eStateType.main].SetGuiInput( (int)eGui.present, input );
		_touchBlockPad.SetEventSystem(input);
		_touchPad.SetEventSystem(input);
	}

	public override void SetScrollInput(CmtUIEventSystem input)
	{
		_scrollPad.SetEventSystem(input);
	}

	/// <summary>
	/// Records the current page's icon IDs before the request so that the setInfo pass after the
	/// dialogs releases them. It then waits in receiveWait.
	/// </summary>
	private void ReceivePresentReceive(long[] itemId)
	{
		OperationItem(eOpeType.setUnloadID, false);
		Cserver.ReceivePresentReceive(itemId, 0, c_maxGetPresent,false);
		SetState(eState.receiveWait);
	}
	/// <summary>
	/// Modes of OperationItem. Each mode walks the current page's entries and does something
	/// different per slot.
	/// </summary>
	private enum eOpeType
	{
		setUnloadID = 0,
		unload,
		setIcon,
		setInfoAndLoadIcn,
	}
	/// <summary>
	/// Works on the list set chosen by _isHistory and the page _selectPage of tab _tabIdx.
	/// setInfoAndLoadIcn can rebuild the tab lists from the latest response, fixes tab and page
	/// bounds, writes the text of each slot and requests icon loads. setIcon assigns sprites that
	/// are already loaded. setUnloadID records the resource IDs so UnloadItem can free them later.
	/// </summary>
	private void OperationItem(eOpeType type, bool updateList = false)
	{
		CguiPrPresent gui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.present) as CguiPrPresent;
		int itemIdx = 0;
		// Counts the latest server response, not the tab lists. It is read only when the lists are
		// rebuilt.
		int itemNum = Cserver.presentResponse.data.Count;
		int maxPage = 0;
		List<PresentData>[] targetList = null;
		if (_isHistory == true)
		{
			targetList = _dispHistoryList;
		}
		else
		{
			targetList = _dispPresentList;
		}

		// Clears every slot first, so slots past the end of a short last page stay 0 or null.
		if (type == eOpeType.setUnloadID)
		{
			for (int i = 0; i < c_onePageItemNum; i++)
			{
				_unloadResID[i] = 0;
				_unloadResSubID[i] = 0;
				_unloadResRuiID[i] = null;
			}
		}

		if (type == eOpeType.setInfoAndLoadIcn)
		{
			// A rebuild happens only when the caller asks for it. Otherwise the cached lists are
			// reused and only page data is refreshed.
			if (updateList == true)
			{
				// A history rebuild marks the history as fresh. A present rebuild records how many
				// entries the server returned.
				if( _isHistory ) {
					_needUpdHistory = false;
				}
				else {
					_presentNum = itemNum;
				}

				for (int i = 0; i < targetList.Length; i++)
				{
					targetList[i].Clear();
				}
				for (int i = 0; i < itemNum; i++)
				{
					int pastType = GetPresentType(Cserver.presentResponse.data[i]);
					// While the gacha1Step tutorial flag is missing or false, nothing is shown
					// after any receive. Before any receive, the loop keeps only the first
					// currency present whose freeGold equals 250 and then stops; all other entries
					// are skipped through continue.
					if (_tutorialFlg)
					{
						if (CuserStatus.GetUserData().tutorialFinishFlag == null ||
							CuserStatus.GetUserData().tutorialFinishFlag.Length == 0 ||
							CuserStatus.GetUserData().tutorialFinishFlag[(int)CuserData.eFinishTutorial.gacha1Step] == false)
						{
							if (_receiveCount == 0)
							{
								if (pastType == 0)
								{
									if (Cserver.presentResponse.data[i].freeGold == 250)
									{
										targetList[pastType].Add(Cserver.presentResponse.data[i]);
										break;
									}
								}
							}
							else
							{
								_presentNum = 0;
								break;
							}
							continue;
						}
					}

					// Type -1, from null data, matches no case and is dropped.
					switch (pastType)
					{
						case 0:
						case 1:
						case 2:
							targetList[pastType].Add(Cserver.presentResponse.data[i]);
							break;
					}
				}
			}
			// Picks the first non-empty tab, or tab 0 when all three are empty.
			if (_tabIdx == -1)
			{
				_tabIdx = 0;
				for (int i = 0; i < targetList.Length; i++)
				{
					if (targetList[i].Count > 0)
					{
						_tabIdx = i;
						break;
					}
				}
			}

			// Tab badges appear only in the present view and only for non-empty tabs.
			gui.SetUpdateIcon(0, _isHistory == false && targetList[0].Count != 0);
			gui.SetUpdateIcon(1, _isHistory == false && targetList[1].Count != 0);
			gui.SetUpdateIcon(2, _isHistory == false && targetList[2].Count != 0);

			// Ceiling division with a minimum of one page. 13 entries give 13/6=2, plus 1 for the
			// remainder, so 3 pages; 0 entries give 1 page.
			maxPage = targetList[_tabIdx].Count / c_onePageItemNum;
			if (targetList[_tabIdx].Count % c_onePageItemNum != 0) maxPage += 1;
			if (maxPage == 0) maxPage = 1;

			// Clamps the page after the list shrinks. Sitting on page 3 when only 12 entries
			// remain moves you to page 2.
			if (_selectPage > maxPage) _selectPage = maxPage;
			gui.SetPageIdx(_selectPage, maxPage);

			gui.SetSelectTab(_tabIdx);

			// Item count of the last page: 13 entries give 1, 12 give 6 because remainder 0 with
			// items means a full page, and 0 entries give 0.
			if (_selectPage == maxPage)
			{
				int num = targetList[_tabIdx].Count % c_onePageItemNum;
				if (num == 0 && targetList[_tabIdx].Count > 0) num = c_onePageItemNum;

				gui.InitSetItemNum(num);
			}
			else
				gui.InitSetItemNum(c_onePageItemNum);

			for (int i = 0; i < c_onePageItemNum; i++) _dispPresentID[i] = 0;

			gui.SetHistory(_isHistory);

		}

		// First absolute index of the page; page 2 covers indices 6..11. The loop stops early at
		// the end of the list.
		itemIdx = (_selectPage - 1) * c_onePageItemNum;
		for (int i = itemIdx; i < itemIdx + c_onePageItemNum; i++)
		{
			if (i >= targetList[_tabIdx].Count)
			{
				break;
			}

			int index = i - itemIdx;
			int resId = GetIconResID(targetList[_tabIdx][i], true);
			int subResId = GetIconResID(targetList[_tabIdx][i], false);
			int[] resRuiIds = GetIconRuiResID(targetList[_tabIdx][i]);

			// Fills text and requests loads, but sets the sprites to null. Real sprites are set by
			// setIcon each frame in the start state, after loadWait sees all loads finish.
			if (type == eOpeType.setInfoAndLoadIcn)
			{
				int num = 0;
				string str;
				string str2;
				System.DateTime dt = new System.DateTime();
				str = null;
				str2 = null;

				// History rows show the open date and present rows show the limit date. If parsing
				// fails, a single fallback text is used and the time part stays null.
				if (_isHistory == true)
				{
					if (System.DateTime.TryParse(targetList[_tabIdx][i].openDate, out dt))
					{
						str = dt.Year.ToString() + Cserver.GetMasterTextText(14) + dt.Month.ToString() + Cserver.GetMasterTextText(14) + dt.Day.ToString();
						str2 = dt.Hour.ToString("D2") + Cserver.GetMasterTextText(13) + dt.Minute.ToString("D2");
					}
					else
					{
						str = Cserver.GetMasterTextText(179);
					}
				}
				else
				{
					if (System.DateTime.TryParse(targetList[_tabIdx][i].limitDate, out dt))
					{
						str = dt.Year.ToString() + Cserver.GetMasterTextText(14) + dt.Month.ToString() + Cserver.GetMasterTextText(14) + dt.Day.ToString();
						str2 = dt.Hour.ToString("D2") + Cserver.GetMasterTextText(13) + dt.Minute.ToString("D2");
					}
					else
					{
						str = Cserver.GetMasterTextText(179);
					}
				}
				num = GetItemNum(targetList[_tabIdx][i]);

				string iconName = GetItemName(targetList[_tabIdx][i]);
				// Yen rewards put the count in front of the name and pass 0 as the count.
				if (targetList[_tabIdx][i].yen > 0)
				{
					iconName = num.ToString() + iconName;
					num = 0;
				}
				gui.SetItemInfo(index, GetItemType(targetList[_tabIdx][i]), num, GetItemLv(targetList[_tabIdx][i]), GetItemStarNum(targetList[_tabIdx][i]), targetList[_tabIdx][i].title, iconName, str, str2);

				gui.SetItemSprite(index, 0, null);
				gui.SetItemSubSprite(index, null);
				gui.SetItemRuiIcon(index, null);

				if (resId != 0)
					CresourceManager.Instance.Load(resId, true);
				if (subResId != 0)
					CresourceManager.Instance.Load(subResId, true);
				if (resRuiIds != null)
				{
					for (int j = 0; j < resRuiIds.Length; j++)
					{
						CresourceManager.Instance.Load(resRuiIds[j], true);
					}
				}
				// The long present id is cast to int for the slot table.
				_dispPresentID[index] = (int)targetList[_tabIdx][i].id;
			}
			else if (type == eOpeType.setIcon)
			{
				// Called every frame from the start state, so sprites follow whatever the resource
				// manager returns.
				gui.SetItemSprite(index, GetIconMasterID(targetList[_tabIdx][i]), GetItemSprite(targetList[_tabIdx][i], true));
				gui.SetItemSubSprite(index, GetItemSprite(targetList[_tabIdx][i], false));
				gui.SetItemRuiIcon(index, GetItemRui(targetList[_tabIdx][i]));
			}
			else if (type == eOpeType.setUnloadID)
			{
				// Stores the IDs that were loaded for this slot, so the same set can be released
				// later.
				_unloadResID[index] = resId;
				_unloadResSubID[index] = subResId;
				_unloadResRuiID[index] = resRuiIds;
			}
		}
	}

	/// <summary>
	/// Releases every recorded icon and zeroes the slot. It does nothing when no resource manager
	/// instance exists, and 0 entries inside extra-icon arrays are skipped.
	/// </summary>
	private void UnloadItem()
	{
		if (CresourceManager.Instance != null)
		{
			for (int i = 0; i < c_onePageItemNum; i++)
			{
				if (_unloadResID[i] != 0)
				{
					CresourceManager.Instance.Unload(_unloadResID[i], true);
					_unloadResID[i] = 0;
				}
				if (_unloadResSubID[i] != 0)
				{
					CresourceManager.Instance.Unload(_unloadResSubID[i], true);
					_unloadResSubID[i] = 0;
				}
				if (_unloadResRuiID[i] != null)
				{
					for (int j = 0; j < _unloadResRuiID[i].Length; j++)
					{
						if (_unloadResRuiID[i][j] != 0)
						{
							CresourceManager.Instance.Unload(_unloadResRuiID[i][j], true);
						}
					}
					_unloadResRuiID[i] = null;
				}
			}
		}
	}
	/// <summary>
	/// Rebuilds _preDlgList from a receive result. The queue holds, in order, the reward dialog, a
	/// crystal-item dialog when itemData has entries, and a notice when notOpenFlg is set. It
	/// returns false with an empty queue when data is empty; Run then handles the notice itself.
	/// </summary>
	private bool DispDialog(List<RewardData> data, bool itemDlg, bool notOpenFlg, long [] itemData)
	{
		bool ret = true;

		SetTutorialCommand(CtutorialCtrl.eCommand.present_receive, true, 0.0f);
		StartTutorialSave(true);

		sPreDlgInfo getDlgInfo = new sPreDlgInfo();
		sPreDlgInfo notOpenDlgInfo = new sPreDlgInfo();
		sPreDlgInfo itemDlgInfo = new sPreDlgInfo();


		_preDlgList.Clear();

		if (data.Count > 0)
		{
			SetTutorialCommand(CtutorialCtrl.eCommand.present_receive, true, 0.0f);
			StartTutorialSave(true);

			string closeText = null;
			int setDlgIdx = 0;
			CflowBase.sDlgConvItemInfo[] setItemInfo = null;
			// For a single receive, one icon entry per reward goes into dialog slot 1. God and
			// costume rewards use their element sprite as the sub icon, and yen rewards show count
			// 0.
			if (itemDlg)
			{
				setItemInfo = new CflowBase.sDlgConvItemInfo[data.Count];
				for (int i = 0; i < setItemInfo.Length; i++)
				{
					int itemNum = CmenuUtility.GetRewardDataNum(data[i]);
					if (data[i].yen > 0)
					{
						itemNum = 0;
					}

					setItemInfo[i].masterId = CmenuUtility.GetRewardDataMasterId(data[i]);
					setItemInfo[i].type = GetIconType(CmenuUtility.GetRewardDataType(data[i]));
					setItemInfo[i].itemSpr = CmenuUtility.GetRewardDataIcon(data[i], true);
					if (setItemInfo[i].type == CguiCoIcnAll.eIconType.god || setItemInfo[i].type == CguiCoIcnAll.eIconType.costume)
					{
						setItemInfo[i].subSpr = CmenuUtility.GetRewardDataElement(data[i]);
					}
					else
					{
						setItemInfo[i].subSpr = CmenuUtility.GetRewardDataIcon(data[i], false);
					}
					setItemInfo[i].starNum = CmenuUtility.GetRewardDataStarNum(data[i]);
					setItemInfo[i].lv = CmenuUtility.GetRewardDataLv(data[i]);
					setItemInfo[i].num = itemNum;
					setItemInfo[i].ruiIcon = CmenuUtility.GetRewardDataRuiIcon(data[i]);
				}
				setDlgIdx = 1;
				closeText = Cserver.GetMasterTextText(178);
			}
			else
			{

				// For receive-all, names are merged. Rewards "X"×3 and "X"×2 become one line "X" +
				// separator + "5". Yen rewards print the count before the name.
				_rewardDic.Clear();
				for (int i = 0; i < data.Count; i++)
				{
					string name = CmenuUtility.GetRewardDataName(data[i]);
					int num = CmenuUtility.GetRewardDataNum(data[i]);
					if (_rewardDic.ContainsKey(name) == true)
					{
						CrewardInfo info = _rewardDic[name];
						info.num += num;
					}
					else
					{
						CrewardInfo info = new CrewardInfo();
						info.name = name;
						info.num = num;
						info.exceptionName = false;
						if (data[i].yen > 0)
						{
							info.exceptionName = true;
						}
						_rewardDic.Add(name, info);
					}
				}

				string numText = Cserver.GetMasterTextText(177);

				foreach (CrewardInfo value in _rewardDic.Values)
				{
					if (value.exceptionName == true)
					{
						closeText = closeText + value.num.ToString() + value.name + "\n";
					}
					else
					{
						closeText = closeText + value.name + numText + value.num.ToString() + "\n";
					}
				}

				closeText = closeText + Cserver.GetMasterTextText(178);
			}

			getDlgInfo.dlgIdx = setDlgIdx;
			getDlgInfo.itemArray = setItemInfo;
			getDlgInfo.text = closeText;

			_preDlgList.Add(getDlgInfo);
			//	クリスタルアイテムの表示
			if (itemData != null && itemData.Length > 0)
			{
				// Each crystal item id counts as 1 and is merged by name. Ids without master data
				// are skipped.
				int itemDlgIdx = 0;
				int itemIdx = 0;
				_rewardDic.Clear();
				setItemInfo = null;

				for (int i = 0; i < itemData.Length; i++)
				{
					ItemMasterData itemInfo = Cserver.GetMasterItem(itemData[i]);

					if (itemInfo == null)
					{
						continue;
					}

					string name = itemInfo.name;
					int num = 1;

					if (_rewardDic.ContainsKey(name) == true)
					{
						CrewardInfo info = _rewardDic[name];
						info.num += num;
					}
					else
					{
						CrewardInfo info = new CrewardInfo();
						info.id = itemData[i];
						info.name = name;
						info.num = num;
						info.exceptionName = false;
						_rewardDic.Add(name, info);
					}
				}
				closeText = Cserver.GetMasterTextText(396);
				// More than three distinct names produce a text list, for example 4 names; three
				// or fewer produce an icon dialog in slot 1. The icons come from assets loaded
				// earlier by LoadCrystalItem in receiveWait.
				if (_rewardDic.Count > 3)
				{
					closeText += "\n";
					string numText = Cserver.GetMasterTextText(177);

					foreach (CrewardInfo value in _rewardDic.Values)
					{
						closeText = closeText + value.name + numText + value.num.ToString();
						//続く場合に改行追加
						itemIdx++;
						// Adds a line break only between lines, so the text does not end with one.
						if (itemIdx < _rewardDic.Count)
						{
							closeText += "\n";
						}
					}
				}
				else
				{
					itemDlgIdx = 1;
					setItemInfo = new CflowBase.sDlgConvItemInfo[_rewardDic.Count];
					itemIdx = 0;
					foreach (CrewardInfo value in _rewardDic.Values)
					{
						ItemMasterData itemInfo = Cserver.GetMasterItem(value.id);
						// If the master lookup fails, that icon entry keeps its default values.
						if (itemInfo != null)
						{
							setItemInfo[itemIdx].masterId = value.id;
							setItemInfo[itemIdx].type = CguiCoIcnAll.eIconType.item;
							setItemInfo[itemIdx].itemSpr = CresourceManager.Instance.GetAsset((int)itemInfo.iconFileId) as Sprite;
							setItemInfo[itemIdx].num = value.num;
						}
						itemIdx++;

					}
				}

				itemDlgInfo.dlgIdx = itemDlgIdx;
				itemDlgInfo.itemArray = setItemInfo;
				itemDlgInfo.text = closeText;

				_preDlgList.Add(itemDlgInfo);
			}




			// The not-opened notice goes last, in dialog slot 0. Text 374 is used for a single
			// receive and 373 for receive-all.
			if (notOpenFlg)
			{
				string notOpenText = null;
				if (itemDlg == true || data.Count == 0)
				{
					notOpenText = Cserver.GetMasterTextText(374);
				}
				else
				{
					notOpenText = Cserver.GetMasterTextText(373);
				}
				notOpenDlgInfo.dlgIdx = 0;
				notOpenDlgInfo.text = notOpenText;

				_preDlgList.Add(notOpenDlgInfo);
			}


		}
		else
		{
			ret = false;
		}

		return ret;
	}

	/// <summary>
	/// Converts a reward type to an icon type. Types not listed fall back to item.
	/// </summary>
	private CguiCoIcnAll.eIconType GetIconType(int rewardType)
	{
		CguiCoIcnAll.eIconType icon = CguiCoIcnAll.eIconType.item;
		switch ((CresOpeBase.eRewardType)rewardType)
		{
			case CresOpeBase.eRewardType.Student: icon = CguiCoIcnAll.eIconType.chara; break;
			case CresOpeBase.eRewardType.StudentExp: icon = CguiCoIcnAll.eIconType.charaExp; break;
			case CresOpeBase.eRewardType.StudentTrust: icon = CguiCoIcnAll.eIconType.charaTrust; break;
			case CresOpeBase.eRewardType.Orb: icon = CguiCoIcnAll.eIconType.item; break; //orb usually same than item
			case CresOpeBase.eRewardType.God: icon = CguiCoIcnAll.eIconType.god; break;
			case CresOpeBase.eRewardType.Item: icon = CguiCoIcnAll.eIconType.item; break;
			case CresOpeBase.eRewardType.Gift: icon = CguiCoIcnAll.eIconType.gift; break;
			case CresOpeBase.eRewardType.Dia: icon = CguiCoIcnAll.eIconType.gem; break;
			case CresOpeBase.eRewardType.Costume: icon = CguiCoIcnAll.eIconType.costume; break;
		}
		return icon;
	}

	/// <summary>
	/// Chooses the tab index. A nonzero itemId gives tab 1 even if currency is also set, any
	/// currency gives 0, and everything else gives 2. Null gives -1.
	/// </summary>
	private int GetPresentType(PresentData data)
	{
		int ret = -1;
		if (data == null)
		{
			return -1;
		}

		if (data.itemId != 0)
		{
			ret = 1;
		}
		else if (data.yen > 0 || data.gold > 0 || data.freeGold > 0)
		{
			ret = 0;
		}
		else
		{
			ret = 2;
		}

		return ret;
	}

	/// <summary>
	/// Copies the current user values so later display code can compare against them.
	/// </summary>
	private void UpdateEffUserData()
	{
		_effUserInfo.exp = CuserStatus.GetUserData().exp;
		_effUserInfo.payDia = CuserStatus.GetUserData().payDia;
		_effUserInfo.money = CuserStatus.GetUserData().money;
		_effUserInfo.freeDia = CuserStatus.GetUserData().freeDia;
		_effUserInfo.bonusDia = CuserStatus.GetUserData().bonusDia;
	}

	/// <summary>
	/// Requests the icon of each crystal item in a receive response. Ids without master data are
	/// skipped. IsEndLoadCrystalItem and UnloadCrystalItem walk the same ids.
	/// </summary>
	private void LoadCrystalItem(long[] itemId)
	{
		if (itemId == null || itemId.Length == 0)
		{
			return;
		}

		//進化素材アイテム取得
		for (int i = 0; i < itemId.Length; i++)
		{
			ItemMasterData itemInfo = Cserver.GetMasterItem(itemId[i]);
			if (itemInfo == null)
			{
				continue;
			}
			CresourceManager.Instance.Load((int)itemInfo.iconFileId, true);
		}
	}
	/// <summary>
	/// Returns false at the first icon still loading. Null or empty input counts as done.
	/// </summary>
	private bool IsEndLoadCrystalItem(long[] itemId)
	{
		if (itemId == null || itemId.Length == 0)
		{
			return true;
		}

		bool ret = true;
		//進化素材アイテム取得
		for (int i = 0; i < itemId.Length; i++)
		{
			ItemMasterData itemInfo = Cserver.GetMasterItem(itemId[i]);
			if (itemInfo == null)
			{
				continue;
			}
			ret = CresourceManager.Instance.IsEnd((int)itemInfo.iconFileId, false);
			if (ret == false)
			{
				break;
			}
		}

		return ret;
	}
	/// <summary>
	/// Called from receiveDlg once every queued dialog has closed.
	/// </summary>
	private void UnloadCrystalItem(long[] itemId)
	{
		if (itemId == null || itemId.Length == 0)
		{
			return;
		}

		//進化素材アイテム取得
		for (int i = 0; i < itemId.Length; i++)
		{
			ItemMasterData itemInfo = Cserver.GetMasterItem(itemId[i]);
			if (itemInfo == null)
			{
				continue;
			}
			CresourceManager.Instance.Unload((int)itemInfo.iconFileId, true);
		}
	}
	/// <summary>
	/// Allocates the per-slot arrays and three lists per view, and leaves the state at end so Run
	/// stays idle until Open.
	/// </summary>
	protected override void Init()
	{
		_state = eState.end;
		_time = 0.0f;

		_tabIdx = 0;
		_selectPage = 1;

		_pause = false;

		_dispPresentID = new int[c_onePageItemNum];
		_unloadResID = new int[c_onePageItemNum];
		_unloadResSubID = new int[c_onePageItemNum];
		_unloadResRuiID = new int[c_onePageItemNum][];

		_receivePresentList = new List< PresentData >();
		_dispPresentList = new List<PresentData>[3];
		_dispHistoryList = new List<PresentData>[3];
		for (int i = 0; i < 3; i++)
		{
			_dispPresentList[i] = new List<PresentData>();
			_dispHistoryList[i] = new List<PresentData>();
		}

		_presentNum = -1;

		_rewardDic = new Dictionary<string, CrewardInfo>();
		_needUpdHistory = true;
		_preDlgList = new List<sPreDlgInfo>();
		_preDlgIdx = 0;
	}

	/// <summary>
	/// Releases whatever page icons are still recorded.
	/// </summary>
	protected override void UnloadFile()
	{
		UnloadItem();
	}

	protected override void Term()
	{
	}

	/// <summary>
	/// Prepares GUI and pads before Open is called.
	/// </summary>
	protected override void Begin()
	{
		Setting();
	}

	/// <summary>
	/// Per-frame state machine. It reads the present GUI once and branches on _state.
	/// </summary>
	protected override void Run()
	{
		//状態に応じて設定.
		float time = Ctime.GetUpdate();
		// Pausing freezes only the state timer; the state logic still runs.
		if (_pause)
		{
			time = 0.0f;
		}

		CguiPrPresent gui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.present) as CguiPrPresent;

		switch (_state)
		{
			case eState.serverList:
				// The list request is sent once. The state advances only after the request ends
				// with success, and stays here otherwise.
				if (_wait == 0)
				{
					Cserver.ReceivePresentList(0, c_maxGetPresent, _isHistory);
					_wait++;
				}
				else if (Cserver.IsEnd == true && Cserver.IsSuccess == true)
				{
					SetState(eState.setInfo);
				}
				break;
			case eState.receiveWait:
				// Waits for the receive to succeed. It then loads crystal item icons once and
				// waits for them before building the dialogs.
				if (Cserver.IsEnd == true && Cserver.IsSuccess == true)
				{
					if (_wait == 0)
					{
						LoadCrystalItem(Cserver.presentResponse.itemId);
						_wait++;
					}
					else if (IsEndLoadCrystalItem(Cserver.presentResponse.itemId) == true)
					{
						// A result with rewards counts as a receive, marks history stale and
						// starts the dialog queue from index 0.
						if (DispDialog(Cserver.presentResponse.rewardData, _getDlgInfo.isItemDlg, Cserver.presentResponse.notOpenFlag, Cserver.presentResponse.itemId) == true)
						{
							_receiveCount++;
							_needUpdHistory = true;
							_preDlgIdx = 0;
							SetState(eState.receiveDlg);
						}
						else
						{
							// With no rewards, only a notice dialog is shown when notOpenFlag is
							// set. Otherwise the state returns to start without rebuilding the
							// lists.
							if (Cserver.presentResponse.notOpenFlag == true)
							{
								ClearDialogInfo(0);

								string notOpenText = null;
								notOpenText = Cserver.GetMasterTextText(374);

								RequestDialog(0, CguiCoDlgConv.eTitle.confirm, notOpenText, new CflowBase.sDlgConvBtnInfo[] { new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink) }, null);
								StartDialog(0);
								SetState(eState.notOpenDlg);
							}
							else
							{
								SetState(eState.start);
							}
						}
					}
				}
				break;
			case eState.receiveDlg:
				// Each queued dialog starts after the previous one's slot reports finished. After
				// the last one, or with an empty queue, setInfo rebuilds the lists because
				// prevState is receiveDlg, and the crystal icons are released.
				if (_preDlgList.Count == 0)
				{
					SetTutorialCommand(CtutorialCtrl.eCommand.play_other, true, 0.0f);
					SetState(eState.setInfo);
					UnloadCrystalItem(Cserver.presentResponse.itemId);
				}
				else if (_preDlgIdx == 0 || IsEndDialog(_preDlgList[_preDlgIdx-1].dlgIdx) == true)
				{
					if (_preDlgIdx >= _preDlgList.Count)
					{
						SetTutorialCommand(CtutorialCtrl.eCommand.play_other, true, 0.0f);
						SetState(eState.setInfo);
						UnloadCrystalItem(Cserver.presentResponse.itemId);
					}
					else
					{
						ClearDialogInfo(_preDlgList[_preDlgIdx].dlgIdx);
						RequestDialog(_preDlgList[_preDlgIdx].dlgIdx, CguiCoDlgConv.eTitle.confirm, _preDlgList[_preDlgIdx].text, new CflowBase.sDlgConvBtnInfo[] { new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink) }, _preDlgList[_preDlgIdx].itemArray);
						StartDialog(_preDlgList[_preDlgIdx].dlgIdx);
						_preDlgIdx++;
					}
				}

				break;
			case eState.setInfo:
				UpdateEffUserData();
				// Lists are rebuilt after a list fetch, after receive dialogs, or when history is
				// stale. UnloadItem runs after the new loads are requested, so icons of the old
				// page are freed only then.
				OperationItem(eOpeType.setInfoAndLoadIcn, _prevState == eState.serverList || _prevState == eState.receiveDlg || (_isHistory == true && _needUpdHistory == true));
				UnloadItem();
				SetState(eState.loadWait);

				break;
			case eState.loadWait:
				// Waits for every pending load, then shows the present GUI.
				if( CresourceManager.Instance.IsEnd( false ) == true )
				{
					SetState(eState.start);
					_stateMgr[(int)eStateType.main].SetState((int)eGui.present, false);
				}
				break;
			case eState.notOpenDlg:
				if (IsEndDialog(0) == true)
				{
					SetState(eState.start);
				}
				break;
			case eState.start:
				// Input is handled in priority order: tabs, lower buttons, item slots, then the
				// touch pad. Each stage runs only if nothing earlier was pressed.
				OperationItem(eOpeType.setIcon);
				//タブ選択
				int pushIdx = -1;
				{
					// Pressing the active tab does nothing. A new tab resets to page 1 and records
					// the old icons; setInfo then does not rebuild, because prevState is start.
					pushIdx = gui.GetTabPushIdx();
					if (pushIdx != -1)
					{
						if (_tabIdx != pushIdx)
						{
							_selectPage = 1;

							OperationItem(eOpeType.setUnloadID);
							_tabIdx = pushIdx;
							SetState(eState.setInfo);
						}
					}
				}
				//下段選択
				if (pushIdx == -1)
				{
					// Buttons: 0 next page, 1 previous page, 2 receive all, 3 back, 4 history.
					// Escape acts as back outside the tutorial, or once gacha1Step is finished,
					// and only when dialog slot 3 has ended.
					pushIdx = gui.GetLowerPushIdx();
					if (pushIdx == -1)
					{
						if (_tutorialFlg == false || (CuserStatus.GetUserData().tutorialFinishFlag != null && CuserStatus.GetUserData().tutorialFinishFlag.Length > 0 && CuserStatus.GetUserData().tutorialFinishFlag[(int)CuserData.eFinishTutorial.gacha1Step] == true))
						{
							if (Input.GetKeyDown(KeyCode.Escape) == true && IsEndDialog(3))
							{
								pushIdx = 3;
							}
						}
					}

					switch (pushIdx)
					{
						case 1://前のページ
							// Records the old page's icons before changing page, so setInfo can
							// release them after loading the new page.
							OperationItem(eOpeType.setUnloadID);
							_selectPage--;
							SetState(eState.setInfo);
							break;
						case 0://次のページ
							OperationItem(eOpeType.setUnloadID);
							_selectPage++;
							SetState(eState.setInfo);
							break;
						case 2://全て受取
							// Collects every non-null entry of the current tab from the present
							// lists for a single request.
							_receivePresentList.Clear();
							for (int i = 0; i < _dispPresentList[_tabIdx].Count; i++)
							{
								PresentData data = _dispPresentList[_tabIdx][i];
								if (data != null)
									_receivePresentList.Add(data);
							}
							long[] id = new long[_receivePresentList.Count];
							for (int i = 0; i < _receivePresentList.Count; i++)
							{
								id[i] = _receivePresentList[i].id;
							}
							if (id != null && id.Length > 0)
							{
								ReceivePresentReceive(id);
								// Receive-all results are shown as a merged text list.
								_getDlgInfo.isItemDlg = false;
							}
							break;
						case 3://戻る
							// Back from history returns to the present view and picks the first
							// non-empty tab from the cached lists; back from the present view
							// closes the screen.
							if (_isHistory == true)
							{
								_isHistory = false;
								_tabIdx = -1;
								SetState(eState.setInfo);
							}
							else
								Close();
							break;
						case 4://履歴
							// Fetches history only when it is stale; otherwise it shows the cached
							// history lists.
							_isHistory = true;
							if (_isHistory == true && _needUpdHistory == true)
							{
								SetState(eState.serverList);
							}
							else
								SetState(eState.setInfo);
							break;

					}
				}
				//アイテム受取
				if (pushIdx == -1)
				{
					// A slot press maps to an entry of the present lists and receives it alone,
					// with an icon result dialog.
					pushIdx = gui.GetItemPushIdx();
					if (pushIdx != -1)
					{
						_receivePresentList.Clear();
						PresentData data = GetDispPresentData(pushIdx);
						if (data != null)
						{
							_receivePresentList.Add(data);
							long[] id = new long[1];
							id[0] = data.id;
							ReceivePresentReceive(id);
							_getDlgInfo.isItemDlg = true;
						}
					}
				}
				// A tap on the background pad closes the screen only if no other control fired
				// this frame.
				if (pushIdx == -1 && _touchPad != null && _touchPad.ChangeButtonState(eButtonState.fix) == true)
				{
					Close();
				}
				break;
			case eState.end:
				break;
			default:
				break;
		}
		// The increment is 0 while paused.
		_time += time;
	}

	protected override void CalcGui()
	{
	}
	/// <summary>
	/// The absolute index is (page-1)*6 + slot; page 2, slot 3 gives 9. It returns null when the
	/// index is past the end of the current tab.
	/// </summary>
	private PresentData GetDispPresentData(int pushIdx)
	{
		PresentData ret = null;
		if (_dispPresentList[_tabIdx].Count > (_selectPage - 1) * c_onePageItemNum + pushIdx)
		{
			ret = _dispPresentList[_tabIdx][(_selectPage - 1) * c_onePageItemNum + pushIdx];
		}

		return ret;
	}
	/// <summary>
	/// Returns the id stored for a slot, or 0 when the slot index is out of range.
	/// </summary>
	private long GetGetPresentID(int pushIdx)
	{
		long ret = 0;
		if (pushIdx >= 0 && pushIdx < _dispPresentID.Length)
		{
			ret = _dispPresentID[pushIdx];
		}
		return ret;
	}
	/// <summary>
	/// The first positive field in a fixed order decides the icon type. Orbs show as gem, and
	/// currency and exp fall back to item.
	/// </summary>
	private CguiCoIcnAll.eIconType GetItemType(PresentData data)
	{
		CguiCoIcnAll.eIconType type = CguiCoIcnAll.eIconType.item;
		if (data.itemQuantity > 0)
		{
			type = CguiCoIcnAll.eIconType.item;
		}
		else if (data.costumeQuantity > 0)
		{
			type = CguiCoIcnAll.eIconType.costume;
		}
		else if (data.giftQuantity > 0)
		{
			type = CguiCoIcnAll.eIconType.gift;
		}
		else if (data.orbQuantity > 0)
		{
			type = CguiCoIcnAll.eIconType.gem;
		}
		else if (data.exp > 0)
		{
			type = CguiCoIcnAll.eIconType.item;
		}
		else if (data.yen > 0)
		{
			type = CguiCoIcnAll.eIconType.item;
		}
		else if (data.gold > 0 || data.freeGold > 0)
		{
			type = CguiCoIcnAll.eIconType.item;
		}
		else if (data.friendPoint > 0)
		{
			type = CguiCoIcnAll.eIconType.item;
		}
		else if (data.studentExp > 0)
		{
			type = CguiCoIcnAll.eIconType.charaExp;
		}
		else if (data.studentTrustValue > 0)
		{
			type = CguiCoIcnAll.eIconType.charaTrust;
		}
		else if (data.godId != 0)
		{
			type = CguiCoIcnAll.eIconType.god;
		}

		return type;
	}
	/// <summary>
	/// Checks the fields in nearly the same order and returns the first positive quantity, or 1
	/// when none is set. With gold 0 and freeGold 250 it returns 250.
	/// </summary>
	private int GetItemNum(PresentData data)
	{
		int ret = 1;
		if (data.itemQuantity > 0)
		{
			ret = data.itemQuantity;
		}
		else if (data.costumeQuantity > 0)
		{
			ret = data.costumeQuantity;
		}
		else if (data.giftQuantity > 0)
		{
			ret = data.giftQuantity;
		}
		else if (data.orbQuantity > 0)
		{
			ret = data.orbQuantity;
		}
		else if (data.exp > 0)
		{
			ret = data.exp;
		}
		else if (data.yen > 0)
		{
			ret = data.yen;
		}
		else if (data.gold > 0)
		{
			ret = data.gold;
		}
		else if (data.freeGold > 0)
		{
			ret = data.freeGold;
		}
		else if (data.friendPoint > 0)
		{
			ret = data.friendPoint;
		}
		else if (data.studentExp > 0)
		{
			ret = data.studentExp;
		}
		else if (data.studentTrustValue > 0)
		{
			ret = data.studentTrustValue;
		}
		return ret;
	}

	/// <summary>
	/// Currency, exp and title branches end the chain with 0. A present with gold and a godId
	/// therefore gets master id 0. studentId is checked after every other field.
	/// </summary>
	private long GetIconMasterID(PresentData data)
	{
		long ret = 0;
		if (data.itemId != 0)
		{
			ret = data.itemId;
		}
		else if (data.costumeId != 0)
		{
			ret = data.costumeId;
		}
		else if (data.exp > 0)
		{
		}
		else if (data.yen > 0)
		{
		}
		else if (data.gold > 0)
		{
		}
		else if (data.freeGold > 0)
		{
		}
		else if (data.friendPoint > 0)
		{
		}
		else if (data.titleId != 0)
		{
		}
		else if (data.godId != 0)
		{
			ret = data.godId;
		}
		else if (data.orbId != 0)
		{
			ret = data.orbId;
		}
		else if (data.giftId != 0)
		{
			ret = data.giftId;
		}
		else if (data.studentId != 0)// 最後にしてください。
		{
			ret = data.studentId;
		}
		return ret;
	}

	/// <summary>
	/// Only god presents have extra icons: one slot per entry in the god's list, taking the second
	/// icon file id. Kinds that are missing or have too few icon ids leave 0 in that slot.
	/// </summary>
	private int[] GetIconRuiResID(PresentData data)
	{
		if (data == null)
		{
			return null;
		}

		int[] ret = null;
		if( data.godId != 0 ) {
			CgodParam param = Cserver.CreateGodParam(data.godId, 1);
			if (param != null)
			{
				long[] rz = param.ruiList;
				ret = new int[rz.Length];
				for (int j = 0; j < rz.Length; j++)
				{
					KindMasterData rit = Cserver.GetMasterKind(rz[j]);
					if (rit != null && rit.iconFileId.Length >= 2)
					{
						ret[j] = (int)rit.iconFileId[1];
					}
				}
			}
		}

		return ret;
	}
	/// <summary>
	/// main selects the main icon and otherwise the sub icon. A costume's main icon uses
	/// resourceId[3] when the array is longer than 3 and resourceId[0] otherwise; its sub icon is
	/// the element of the costume's student. Gods use their own icon and element. Orbs, gifts and
	/// students have only a main icon. A result of 0 makes GetItemSprite use a common icon.
	/// </summary>
	private int GetIconResID(PresentData data, bool main)
	{
		int ret = 0;
		if (data.itemId != 0)
		{
			ItemMasterData item = Cserver.GetMasterItem(data.itemId);
			if (item != null && main == true)
			{
				ret = (int)item.iconFileId;
			}
		}
		else if (data.costumeId != 0)
		{
			CostumeMasterData costume = Cserver.GetMasterCostume(data.costumeId);
			if (costume != null)
			{
				if (main == true)
				{
					if (costume.resourceId.Length > 0)
					{
						ret = (int)costume.resourceId[0];
						if (costume.resourceId.Length > 3)//VSMaster=3 , StudMaster=4
						{
							ret = (int)costume.resourceId[3];
						}
					}
				}
				else
				{
					CcharaParam param = Cserver.CreateCharaParam(costume.studentId, 1, 0);
					ElementMasterData curElement = Cserver.GetMasterElement(param.elementID);
					if (curElement != null)
					{
						ret = (int)curElement.resourceId[0];
					}
				}
			}
		}
		else if (data.exp > 0)
		{
		}
		else if (data.yen > 0)
		{
		}
		else if (data.gold > 0)
		{
		}
		else if (data.freeGold > 0)
		{
		}
		else if (data.friendPoint > 0)
		{
		}
		else if (data.titleId != 0)
		{
		}
		else if (data.godId != 0)
		{
			CgodParam param = Cserver.CreateGodParam(data.godId, 1);
			if (main == true)
			{
				ret = param.res_icon;
			}
			else
			{
				ElementMasterData el = Cserver.GetMasterElement(param.elementID);
				if (el != null)
				{
					ret = (int)el.resourceId[0];
				}
			}
		}
		else if (data.orbId != 0)
		{
			if (main == true)
			{
				OrbMasterData orb = Cserver.GetMasterOrb(data.orbId);
				if (orb != null)
				{
					ret = (int)orb.iconFileId[0];
				}
			}
		}
		else if (data.giftId != 0)
		{
			if (main == true)
			{
				GiftMasterData gift = Cserver.GetMasterGift(data.giftId);
				if (gift != null)
				{
					ret = (int)gift.iconFileId[0];
				}
			}
		}
		else if (data.studentId != 0 && main == true)// 最後にしてください。
		{
			CcharaParam param = Cserver.CreateCharaParam(data.studentId, 1, 0);
			ret = param.res_icon;
		}
		return ret;
	}
	/// <summary>
	/// Uses the loaded asset when a resource ID exists, and otherwise a common menu icon chosen by
	/// currency or title. Costume, student-exp and trust presents without an ID return null.
	/// </summary>
	private Sprite GetItemSprite(PresentData data, bool main)
	{
		Sprite sprite = null;
		int resId = GetIconResID(data, main);
		if (resId != 0)
		{
			sprite = CresourceManager.Instance.GetAsset(resId) as Sprite;
		}
		else
		{
			if (data.costumeId != 0)
			{
			}
			else if (data.gold > 0 || data.freeGold > 0)
			{
				sprite = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.gold);
			}
			else if (data.yen > 0)
			{
				sprite = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.yen);
			}
			else if (data.exp > 0)
			{
				sprite = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.exp);
			}
			else if (data.friendPoint > 0)
			{
				sprite = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.friendPoint);
			}
			else if (data.titleId != 0)
			{
				sprite = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.title);
			}
			else if (data.studentExp > 0)
			{
			}
			else if (data.studentTrustValue > 0)
			{
			}
		}
		return sprite;
	}
	/// <summary>
	/// Sprite version of GetIconRuiResID with the same indexing. It reads assets requested in
	/// setInfo.
	/// </summary>
	private Sprite[] GetItemRui(PresentData data)
	{
		if (data == null)
		{
			return null;
		}

		Sprite[] ret = null;
		if (data.godId != 0)
		{
			CgodParam param = Cserver.CreateGodParam(data.godId, 1);
			if (param != null)
			{
				long[] rz = param.ruiList;
				ret = new Sprite[rz.Length];
				for (int j = 0; j < rz.Length; j++)
				{
					KindMasterData rit = Cserver.GetMasterKind(rz[j]);
					if (rit != null && rit.iconFileId.Length >= 2)
					{
						ret[j] = CresourceManager.Instance.GetAsset((int)rit.iconFileId[1]) as Sprite;
					}
				}
			}
		}

		return ret;
	}
	/// <summary>
	/// Star count from the god's rarity. Every other present, and a failed lookup, gives 0.
	/// </summary>
	private int GetItemStarNum(PresentData data)
	{
		if (data == null)
		{
			return 0;
		}

		int ret = 0;
		if (data.godId != 0)
		{
			CgodParam param = Cserver.CreateGodParam(data.godId, 1);
			if (param != null)
			{
				RarityMasterData rare = Cserver.GetMasterRarity(param.godRarityID);
				if (rare != null)
				{
					ret = rare.starNum;
				}
			}
		}

		return ret;
	}
	private int GetItemLv(PresentData data)
	{
		if (data == null)
		{
			return 0;
		}
		return data.level;
	}
	/// <summary>
	/// Quantity fields are checked first, then title before the currencies. Student exp and trust
	/// append a suffix text to the student's name, or use generic text when studentId is 0. It
	/// returns null when nothing matches or a lookup fails.
	/// </summary>
	private string GetItemName(PresentData data)
	{
		string ret = null;
		if (data == null)
		{
			return null;
		}

		if (data.itemQuantity > 0)
		{
			ItemMasterData item = Cserver.GetMasterItem(data.itemId);
			if (item != null)
			{
				ret = item.name;
			}
		}
		else if (data.costumeQuantity > 0)
		{
			CostumeMasterData costume = Cserver.GetMasterCostume(data.costumeId);
			if (costume != null)
			{
				ret = costume.name;
			}
		}
		else if (data.giftQuantity > 0)
		{
			GiftMasterData gift = Cserver.GetMasterGift(data.giftId);
			if (gift != null)
			{
				ret = gift.name;
			}
		}
		else if (data.orbQuantity > 0)
		{
			OrbMasterData orb = Cserver.GetMasterOrb(data.orbId);
			if (orb != null)
			{
				ret = orb.name;
			}
		}
		else if (data.titleId != 0)
		{
			TitleMasterData title = Cserver.GetMasterTitle(data.titleId);
			if (title != null)
			{
				ret = title.name;
			}
		}
		else if (data.exp > 0)
		{
			ret = Cserver.GetMasterTextText(180);
		}
		else if (data.yen > 0)
		{
			ret = Cserver.GetMasterTextText(175);
		}
		else if (data.gold > 0)
		{
			ret = Cserver.GetMasterTextText(323);
		}
		else if (data.freeGold > 0)
		{
			ret = Cserver.GetMasterTextText(323);
		}
		else if (data.friendPoint > 0)
		{
			ret = Cserver.GetMasterTextText(176);
		}
		else if (data.studentExp > 0)
		{
			if (data.studentId != 0)
			{
				StudentMasterData stu = Cserver.GetMasterChara(data.studentId);
				if (stu != null)
				{
					ret = stu.name + Cserver.GetMasterTextText(333);
				}
			}
			else
			{
				ret = Cserver.GetMasterTextText(181);
			}
		}
		else if (data.studentTrustValue > 0)
		{
			if (data.studentId != 0)
			{
				StudentMasterData stu = Cserver.GetMasterChara(data.studentId);
				if (stu != null)
				{
					ret = stu.name + Cserver.GetMasterTextText(334);
				}
			}
			else
			{
				ret = Cserver.GetMasterTextText(182);
			}
		}
		else if (data.godId != 0)
		{
			CgodParam param = Cserver.CreateGodParam(data.godId, 1);
			if (param != null)
			{
				ret = param.name;
			}
		}

		return ret;
	}
}
