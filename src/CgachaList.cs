/*
 * Shows the list of rewards obtainable from one gacha, plus a pickup strip of the entries flagged
 * new. The target gacha, its type and the reset count are passed in beforehand through static
 * setters and survive across flow instances. RequestServer asks for the detail data, LoadFile
 * preloads pickup and kind-icon assets and counts the pickups, and Setting merges duplicate server
 * entries and fills both GUIs. Run is a per-frame state machine that streams list icons from
 * CloadManager, opens the status cover on a press, and drives the box reset dialog and server
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using elrinex.entity;
/// <summary>
/// 入手できる神様一覧
/// </summary>
public class CgachaList : CflowBase
{
	private static long _gachaID = 1L;
	private List<CgachaDetail> _gachaDetail;
	/// <summary>
	/// Current step of Run; SetState changes it and restarts _time from zero.
	/// </summary>
	private eState _state = eState.non;
	private float _time;
	private eFlowList _nextFlow;

	[SerializeField]
	private CbuttonCtrl[] _pad;
	[SerializeField]
	private prironor.ui.CmtUIEventSystem[] _input;

	private enum eGui{
		list,
		pickup,
		num,
	}

	private enum eState{
		non = -1,
		start,
		status,
		reset_dlg, //リセット確認ダイアログ中
		reset_wait, //リセットダイアログ終了待ち
		reset_request_wait, //リセットサーバー通信待ち
		end,
	}

	private enum eStateType{
		main,
	}

	private enum eInput{
		input,
		scroll,
	}

	private void SetState(eState state)
	{
		_state = state;
		_time = 0.0f;
	}

	/// <summary>
	/// Count of newFlag entries found by LoadFile; Setting sizes the pickup GUI with it, so
	/// LoadFile must run first.
	/// </summary>
	private int _pickupNum;
	/// <summary>
	/// Number of merged list entries; Run uses it as the upper bound for icon updates.
	/// </summary>
	private int _dataNum;
	/// <summary>
	/// Resource ids loaded by LoadFile; UnloadFile releases each one and empties the list.
	/// </summary>
	private List<int> _fileID;

	/// <summary>
	/// ガチャの種類
	/// </summary>
	private static CgachaData.eGachaType _gachaType = CgachaData.eGachaType.normal;

	/// <summary>
	/// リセット回数
	/// </summary>
	private static int _resetNum = 0;
	/// <summary>
	/// リセットされたかどうか。
	/// </summary>
	private static bool _reset = false;

	/// <summary>
	/// Reset confirmation buttons; Run treats a result of 1 as cancel and 0 as confirm.
	/// </summary>
	private static readonly CflowBase.sDlgConvBtnInfo[] cDlg = new CflowBase.sDlgConvBtnInfo[]
	{
		new CflowBase.sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true),
		new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
	};

	private void Setting()
	{
		_gachaDetail = new List<CgachaDetail>();

		List<elrinex.entity.GachaDetailData> dd = Cserver.gachaResponse.detailData;
		// Sorts the server's list in place by orderNo, so both the merged list and the pickup loop
		// below follow that order.
		dd.Sort((elrinex.entity.GachaDetailData a, elrinex.entity.GachaDetailData b) => { return a.orderNo - b.orderNo; });
		for(int ii = 0;ii < dd.Count;ii++)
		{
			CgachaDetail gd = null;
			// Entries without a reward id are merged by godId, the others by reward id. For
			// example, three entries sharing one id with rates 5, 0 and 3 become one CgachaDetail
			// with box count 2 and box max 3, keeping the first entry's data.
			if(dd[ii].rewardData.id == 0)
			{
				gd = _gachaDetail.Find(a => a.GetDetailData().rewardData.godId == dd[ii].rewardData.godId);
			}else{
				gd = _gachaDetail.Find(a => a.GetDetailData().rewardData.id == dd[ii].rewardData.id);
			}
			if(gd != null)
			{
				gd.SetDetailData(dd[ii]);
			}else{
				_gachaDetail.Add(new CgachaDetail(dd[ii]));
			}
		}


		// 入力制限をかける
		SetInput(_input[(int)eInput.input]);
		SetScrollInput(_input[(int)eInput.scroll]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.list, _input[(int)eInput.input]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.pickup, _input[(int)eInput.input]);
		_stateMgr[(int)eStateType.main].SetState((int)eState.start, false);

		CguiGlAll gla = (CguiGlAll)_stateMgr[(int)eStateType.main].GetGui((int)eGui.list);

		gla.SetGachaType(_gachaType);
		gla.SetScrollPad(_pad[(int)eGui.list]);
		_pad[(int)eGui.list].SetEventSystem(_input[(int)eInput.scroll]);

		// For box gachas the header shows how many entries still have a positive rate out of all
		// entries merged in.
		if (_gachaType == CgachaData.eGachaType.box)
		{
			int num = 0;
			int total = 0;

			for (int i = 0; i < _gachaDetail.Count; i++)
			{
				num += _gachaDetail[i].GetBoxNum();
				total += _gachaDetail[i].GetBoxMax();
			}

			gla.SetBoxNum(num, total);
		}

		CloadManager.Instance.InitSetLoadNum(25, true);
		// Entry i of the list is registered in CloadManager in the same order, so Run can fetch
		// its icon and element sprites by the same index.
		gla.InitSetObjectNum(_gachaDetail.Count);
		_dataNum = _gachaDetail.Count;

		for (int i = 0; i < _gachaDetail.Count; i++)
		{
			GachaDetailData dat = _gachaDetail[i].GetDetailData();
			bool nonRate = dat.rate <= 0;
			double rate = dat.rate;
			// A box gacha displays a rate of zero, while nonRate still reflects the real rate.
			if (_gachaType == CgachaData.eGachaType.box)
			{
				rate = 0;
			}
			bool bonus = false;

			if (dat.bonusRewardData.Count > 0)
			{
				bonus = true;
			}

			int getNum = _gachaDetail[i].GetBoxNum();
			int maxNum = _gachaDetail[i].GetBoxMax();

			// 神様の場合
			if (dat.rewardData.godId != 0)
			{
				CgodParam gp = Cserver.CreateGodParam(dat.rewardData.godId, -1);
				RarityMasterData rar = Cserver.GetMasterRarity(gp.godRarityID);
				int sta = 0;
				if (rar != null)
				{
					sta = rar.starNum;
				}
				ElementMasterData elm = Cserver.GetMasterElement(gp.elementID);
				// Slot 0 holds the icon and slot 1 the element sprite; Run reads them back in that
				// order.
				CloadManager.Instance.AddFileID(gp.res_icon, (int)elm.resourceId[0]);
				gla.SetGodInfo(i, gp.lv, sta, null, null, gp.godID);
				gla.SetInfo(i, gp.godID, rate, CguiCoIcnAll.eIconType.god, nonRate, gp.ruiList, bonus, getNum, maxNum);
			}else
			if (dat.rewardData.costumeId != 0)
			{
				CostumeMasterData cs = Cserver.GetMasterCostume(dat.rewardData.costumeId);
				int sui = 0;
				// Takes resourceId[3] when the array has more than three ids and resourceId[0]
				// otherwise; an empty array leaves 0. A four-id array uses the fourth id, a two-id
				// array the first.
				if (cs.resourceId.Length > 0)
				{
					sui = (int)cs.resourceId[0];
					if (cs.resourceId.Length > 3)
					{
						sui = (int)cs.resourceId[3];
					}
				}
				CcharaParam cp = Cserver.CreateCharaParam(cs.studentId, 1, 0u);
				ElementMasterData elm = Cserver.GetMasterElement(cp.elementID);
				CloadManager.Instance.AddFileID(sui, (int)elm.resourceId[0]);
				gla.SetGodInfo(i, 0, 0, null, null, (int)cs.id);
				gla.SetInfo(i, (int)cs.id, rate, CguiCoIcnAll.eIconType.costume, nonRate, new long[0], bonus, getNum, maxNum);
			}else
			{
				long icn = CmenuUtility.GetRewardDataIconID(dat.rewardData, true);
				if (icn != 0)
				{
					gla.SetGodInfo(i, 0, 0, null, null, (int)CmenuUtility.GetRewardDataMasterId(dat.rewardData));
				}else
				{
					gla.SetGodInfo(i, 0, 0, CmenuUtility.GetRewardDataIcon(dat.rewardData, true), null, (int)CmenuUtility.GetRewardDataMasterId(dat.rewardData));
				}
				// Items register only one file id, so slot 1 of such an entry is not filled here.
				CloadManager.Instance.AddFileID((int)icn);
				gla.SetInfo(i, (int)CmenuUtility.GetRewardDataMasterId(dat.rewardData), rate, CguiCoIcnAll.eIconType.item, nonRate, new long[0], bonus, getNum, maxNum);
			}
		}

		CguiGlPickup glp = (CguiGlPickup)_stateMgr[(int)eStateType.main].GetGui((int)eGui.pickup);
		glp.SetScrollPad(_pad[(int)eGui.pickup]);
		_pad[(int)eGui.pickup].SetEventSystem(_input[(int)eInput.scroll]);

		int pickIdx = 0;
		// pickIdx must end at _pickupNum: each newFlag entry takes exactly one branch below, as it
		// does in LoadFile.
		glp.InitSetObjectNum(_pickupNum);
		for (int i = 0; i < dd.Count; i++)
		{
			if (!dd[i].newFlag)
			{
				continue;
			}

			// 神様の場合
			if (dd[i].rewardData.godId != 0)
			{
				CgodParam gp = Cserver.CreateGodParam(dd[i].rewardData.godId, -1);
				RarityMasterData rar = Cserver.GetMasterRarity(gp.godRarityID);
				int sta = 0;
				if (rar != null)
				{
					sta = rar.starNum;
				}
				ElementMasterData elm = Cserver.GetMasterElement(gp.elementID);

				long[] rui = gp.ruiList;
				Sprite[] rspr = new Sprite[rui.Length];
				for (int j = 0; j < rui.Length; j++)
				{
					KindMasterData kind = Cserver.GetMasterKind(rui[j]);
					if ((kind != null) && (kind.iconFileId.Length >= 2))
					{
						rspr[j] = CresourceManager.Instance.GetAsset((int)kind.iconFileId[1]) as Sprite;
					}
				}
				// Uses sprites that LoadFile loaded directly through CresourceManager, not the
				// CloadManager slots.
				glp.SetGodInfo(pickIdx, gp.lv, sta, gp.godID, CguiCoIcnAll.eIconType.god, CresourceManager.Instance.GetAsset(gp.res_icon) as Sprite, CresourceManager.Instance.GetAsset((int)elm.resourceId[0]) as Sprite, rspr);
				pickIdx++;
			}else
			if (dd[i].rewardData.itemId != 0)
			{
				ItemMasterData itd = Cserver.GetMasterItem(dd[i].rewardData.itemId);
				Sprite spr = CmenuUtility.GetRewardDataIcon(dd[i].rewardData, true);
				// For items the level argument carries the player's current count of that item.
				glp.SetGodInfo(pickIdx, CitemBox.Instance.GetItemNum((int)itd.id), 0, (int)itd.id, CguiCoIcnAll.eIconType.item, spr, null, new Sprite[0]);
				pickIdx++;
			}else
			if (dd[i].rewardData.costumeId != 0)
			{
				Sprite sco = CmenuUtility.GetRewardDataIcon(dd[i].rewardData, true);
				Sprite sel = CmenuUtility.GetRewardDataElement(dd[i].rewardData);
				glp.SetGodInfo(pickIdx, 0, 0, (int)dd[i].rewardData.costumeId, CguiCoIcnAll.eIconType.costume, sco, sel, new Sprite[0]);
				pickIdx++;
			}else
			{
				glp.SetGodInfo(pickIdx, 0, 0, (int)CmenuUtility.GetRewardDataMasterId(dd[i].rewardData), CguiCoIcnAll.eIconType.item, CmenuUtility.GetRewardDataIcon(dd[i].rewardData, true), null, new Sprite[0]);
				pickIdx++;
			}

		}

		// The reset count comes from the static value set before entry; Run refreshes it after a
		// reset.
		gla.SetResetNum(_resetNum, _reset);

		FadeIn(0.25f);
		SetState(eState.start);
	}

	protected override void Init()
	{
		_flowMgr.AttachFlow(eFlowList.title, this);
		_state = eState.non;
		_time = 0.0f;
		_fileID = new List<int>();
	}

	protected override void Term()
	{
		_flowMgr.DetachFlow(eFlowList.title, false);
	}

	protected override void RequestServer()
	{
		// Fills Cserver.gachaResponse, which LoadFile and Setting both read.
		Cserver.RequestGachaDetail(_gachaID);
	}

	protected override void UnloadFile()
	{
		CloadManager.Instance.Unload();
		for (int i = 0; i < _fileID.Count; i++)
		{
			CresourceManager.Instance.Unload(_fileID[i], true);
		}
		_fileID.Clear();
	}

	protected override void LoadFile()
	{
		// Counts newFlag entries; it feeds _pickupNum.
		int fadd = 0;
		List<elrinex.entity.GachaDetailData> dd = Cserver.gachaResponse.detailData;
		for (int i = 0; i < dd.Count; i++)
		{
			// 神様の場合
			if (dd[i].rewardData.godId != 0)
			{
				CgodParam gp = Cserver.CreateGodParam(dd[i].rewardData.godId, -1);

				long[] rui = gp.ruiList;
				// Kind icons are loaded for every god entry, new or not, because Run draws them on
				// list rows too.
				for (int j = 0; j < rui.Length; j++)
				{
					KindMasterData kind = Cserver.GetMasterKind(rui[j]);
					if ((kind != null) && (kind.iconFileId.Length >= 2))
					{
						CresourceManager.Instance.Load((int)kind.iconFileId[1], true, true, -1);
						_fileID.Add((int)kind.iconFileId[1]);
					}
				}

				// ブーストなしのアイテムは先読みしない
				if (!dd[i].newFlag)
				{
					continue;
				}
				ElementMasterData elm = Cserver.GetMasterElement(gp.elementID);
				CresourceManager.Instance.Load((int)elm.resourceId[0], true, true, -1);
				CresourceManager.Instance.Load(gp.res_icon, true, true, -1);
				_fileID.Add((int)elm.resourceId[0]);
				_fileID.Add(gp.res_icon);
				fadd++;
			}else
			if (dd[i].rewardData.costumeId != 0)
			{
				if (!dd[i].newFlag)
				{
					continue;
				}
				CostumeMasterData cs = Cserver.GetMasterCostume(dd[i].rewardData.costumeId);
				int sui = 0;
				if (cs.resourceId.Length > 0)
				{
					sui = (int)cs.resourceId[0];
					if (cs.resourceId.Length > 3)
					{
						sui = (int)cs.resourceId[3];
					}
				}
				CcharaParam cp = Cserver.CreateCharaParam(cs.studentId, 1, 0u);
				ElementMasterData elm = Cserver.GetMasterElement(cp.elementID);
				if (sui != 0)
				{
					CresourceManager.Instance.Load(sui, true, true, -1);
				}
				CresourceManager.Instance.Load((int)elm.resourceId[0], true, true, -1);
				// The costume id is recorded even when it was 0 and nothing was loaded.
				_fileID.Add(sui);
				_fileID.Add((int)elm.resourceId[0]);
				fadd++;
			}else
			{
				// ブーストなしのアイテムは先読みしない
				if (!dd[i].newFlag)
				{
					continue;
				}
				long iid = CmenuUtility.GetRewardDataIconID(dd[i].rewardData, true);
				if (iid != 0)
				{
					CresourceManager.Instance.Load((int)iid, true, true, -1);
				}
				_fileID.Add((int)iid);
				fadd++;
			}

		}

		_pickupNum = fadd;
	}

	protected override void Begin()
	{
		Setting();
	}

	protected override void Run()
	{
		CguiGlAll gla = (CguiGlAll)_stateMgr[(int)eStateType.main].GetGui((int)eGui.list);
		CguiGlPickup glp = (CguiGlPickup)_stateMgr[(int)eStateType.main].GetGui((int)eGui.pickup);

		float updateTime = Ctime.GetUpdate();

		switch (_state)
		{
			case eState.start:
				// The loop walks from the first displayed row to the end of the list. With
				// _dataNum 10 and curIdx 4 it updates rows 4 to 9 and stops at the break.
				int curIdx = gla.GetDispInfoStartIdx();
				CloadManager.Instance.SetCurrent(curIdx);
				for (int i = 0; i < _dataNum; i++)
				{
					if ((i + curIdx) >= _dataNum)
					{
						break;
					}

					// Rows whose asset has not finished loading yet are filled again on a later
					// frame, since this runs on every frame in start.
					Sprite spIcon = CloadManager.Instance.GetAsset(i + curIdx, 0) as Sprite;
					Sprite spElm = CloadManager.Instance.GetAsset(i + curIdx, 1) as Sprite;
					gla.SetIcon(i + curIdx, spIcon);
					gla.SetElement(i + curIdx, spElm);

					long[] rui = gla.GetRuiId(i + curIdx);
					for (int j = 0; j < rui.Length; j++)
					{
						KindMasterData kind = Cserver.GetMasterKind(rui[j]);
						if ((kind != null) && (kind.iconFileId.Length >= 2))
						{
							gla.SetRuiIcon(i + curIdx, j, CresourceManager.Instance.GetAsset((int)kind.iconFileId[1]) as Sprite);
						}
					}
				}

				// Priority is list press, pickup press, list push, then pickup push; -1 means none
				// of them fired.
				int aid = gla.GetPressGodID();
				if (aid == -1)
				{
					aid = glp.GetPressGodID();
				}
				if (aid == -1)
				{
					aid = gla.GetPushGodID();
				}
				if (aid == -1)
				{
					aid = glp.GetPushGodID();
				}
				if (aid != -1)
				{
					CgodStatus gs = _coverBase[0] as CgodStatus;
					CgodParam gp = Cserver.CreateGodParam(aid, -1);
					gs.SetGodParam(gp);
					gs.Open();
					// Clearing both menus' buttons keeps the same press from firing again once the
					// state returns to start.
					gla.GetMenuCtrl().ClearBtnAll();
					glp.GetMenuCtrl().ClearBtnAll();
					SetState(eState.status);
				}

				// Reset is offered only while resets remain.
				if (_resetNum > 0 && gla.GetPushReset())
				{
					ClearDialogInfo();
					RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(433L), cDlg);
					StartDialog(-900.0f);
					SetState(eState.reset_dlg);
				}
				break;

			case eState.reset_dlg:
				switch (GetDlgPushBtn(0))
				{
					case 1:
						SetState(eState.start);
						break;

					// 選択を終了した
					case 0:
						// The confirm press alone is not enough; the server request waits until
						// the dialog has finished closing.
						if (IsEndDialog())
						{
							Cserver.RequestGachaReset(_gachaID);
							SetState(eState.reset_request_wait);
						}
						break;

					default:
						break;
				}
				break;

			case eState.reset_request_wait:
				if (IsEndServer())
				{
					SetState(eState.start);
					List<GachaRecieveData> gr = Cserver.gachaResponse.data;
					for (int i = 0; i < gr.Count; i++)
					{
						if (gr[i].gachaData.gachaId == _gachaID)
						{
							// Remaining resets are the master round count minus the current round
							// minus one, floored at zero. Master 5 and current 2 give 2; master 3
							// and current 3 give -1, which becomes 0.
							_resetNum = gr[i].gachaMasterData.boxRound - gr[i].gachaData.boxRound - 1;
							if (_resetNum < 0)
							{
								_resetNum = 0;
							}
							gla.SetResetNum(_resetNum, _reset);
							break;
						}
					}
				}
				break;

			case eState.status:
				if (_coverBase[0].IsEnd())
				{
					// Re-enables scrolling once the status cover reports it has ended.
					_input[(int)eInput.scroll].Enabled = true;
					SetState(eState.start);
					glp.SetWaitTime(0.0f);
				}
				break;

			default:
				break;
		}

		// Accumulated after the switch, so a SetState in this frame starts the next frame at zero.
		_time += updateTime;
	}

	protected override void CalcGui()
	{
	}

	protected override void EndFlowProc()
	{
		CloadManager.Instance.Stop();
		// The shared gacha type and id are cleared unless the next flow is the gacha screen, which
		// still needs them.
		if (NextFlowNo != eFlowList.gacha)
		{
			Cgacha.SetGachaType(CgachaData.eGateType.non);
			Cgacha.SetGachaId(0L);
		}
	}

	/// <summary>
	/// 入手神様一覧の「先頭のガチャのID」を受け取るメソッド。
	/// </summary>
	/// <param name="gachaID"></param>
	public static void SetGachaID(long gachaID)
	{
		_gachaID = gachaID;
	}

	/// <summary>
	/// ガチャ一覧を表示するガチャの種類を受け取るメソッド。
	/// </summary>
	/// <param name="gachaType"></param>
	public static void SetGachaType(CgachaData.eGachaType gachaType)
	{
		_gachaType = gachaType;
	}

	/// <summary>
	/// リセットガチャ一覧を表示するリセットデータを受け取る。
	/// </summary>
	/// <param name="num"></param>
	public static void SetResetNum(int num, bool reset = false)
	{
		_resetNum = num;
		_reset = reset;
	}

	/// <summary>
	/// One merged list row. It keeps the first server entry's data and counts every entry folded
	/// into it.
	/// </summary>
	private class CgachaDetail
	{
		private elrinex.entity.GachaDetailData _detailData;
		private int _boxNum;
		private int _boxMax;

		public CgachaDetail(elrinex.entity.GachaDetailData detailData)
		{
			_detailData = detailData;
			_boxNum = 0;
			_boxMax = 0;

			SetDetailData(detailData);
		}

		public elrinex.entity.GachaDetailData GetDetailData()
		{
			return _detailData;
		}

		public int GetBoxNum()
		{
			return _boxNum;
		}

		public int GetBoxMax()
		{
			return _boxMax;
		}

		public void SetDetailData(elrinex.entity.GachaDetailData detailData)
		{
			// Only entries with a positive rate count toward the box number; every entry adds to
			// the max.
			if (detailData.rate > 0)
			{
				_boxNum += 1;
			}

			_boxMax += 1;
		}
	}
}

/// <summary>
/// Holds one reward shown on the gacha result screen, with its bonus flag and god parameters.
/// </summary>
public class CgachaResultRewData
{
	public CgachaRewardData rewData { get; set; }
	public bool bonus { get; set; }

	/// <summary>
	/// 報酬の神パラメータ。
	/// </summary>
	public CgodParam gp { get; set; }

	/// <summary>
	/// ガチャ結果表示で報酬1つを表す情報。
	/// CgachaRewardDataとの違いは神様ステータスを含み、
	/// ボーナスフラグ保持場所を1つに統一したところ。
	/// </summary>
	public CgachaResultRewData() { }
}
