/*
 * Runs the virtue training screen for the god in CmenuStatus.SelectGodBoxUniqueID. LoadFile loads
 * the icons for the next virtue step's materials and records their file IDs. Begin wires input,
 * and Setting fills the material list, cost and current and maximum virtue. Run moves from start
 * to confirm, server, effect and load: the center button opens a yes/no dialog, or a close-only
 * notice at maximum virtue, and yes sends the request. On success, the effect plays with the
 * consumed items, then files are unloaded, reloaded for the new level and Setting runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CtrainingVirtue : CflowBase {
	private enum eState {
		non = -1,
		start = 0,
		confirm,	//確認
		server,
		eff_start,
		eff,
		load,
		end,
	}

	private enum eGui {
		virtue = 0,
		under,
		num,
	}

	private enum eInput {
		input = 0,
		scroll,
	}

	private enum eStateType {
		main = 0,
	}

	private eState		_state;

	private float		_time;

	/// <summary>
	/// Set by Setting when virtue has reached the rarity maximum. The center button then shows the
	/// notice instead of the confirmation.
	/// </summary>
	private bool		_impsVirtue;

	/// <summary>
	/// Parallel to _useNum: the item ID and required count of each material with an icon, passed to
	/// the effect. UnloadFile clears both lists.
	/// </summary>
	private List<long>	_useItem;
	private List<int>	_useNum;

	private eFlowList	_nextFlow;
	[SerializeField]
	private CbuttonCtrl	_dummy;
	[SerializeField]
	private prironor.ui.CmtUIEventSystem[]	_input;

	/// <summary>
	/// Icon file IDs loaded by LoadFile, so UnloadFile releases exactly those.
	/// </summary>
	private List<int>	_fileID;

	//------------------------------------------

	private readonly sDlgConvBtnInfo[] cDlg1 = {
		new sDlgConvBtnInfo((int)0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
	};
	/// <summary>
	/// Yes is index 0 and no is index 1, matching the GetDlgPushBtn checks in the confirm state.
	/// </summary>
	private readonly sDlgConvBtnInfo[] cDlg2 = {
		new sDlgConvBtnInfo((int)0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
		new sDlgConvBtnInfo((int)1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true),
	};

	//------------------------------------------

	private void SetState(eState state) {
		_state	= state;
		_time	= 0;
	}

	private void Setting() {
		// virtue + 1 selects the master entry for the next step; for example, virtue 2 reads entry
		// 3. A material without an icon still gets its text row but is not added to _useItem.
		CgodParam godParam = CgodBox.Instance.GetParam(CmenuStatus.SelectGodBoxUniqueID);
		if(godParam != null) {
			CtrCharaGuiManager.Instance.SetGodStatusCover(_coverBase[1]);
			CtrCharaGuiManager.Instance.SetGodID(CmenuStatus.SelectGodBoxUniqueID, true);
			CtrCharaGuiManager.Instance.SetCharaID(godParam.chargeCharaID, true);
		}
		CtrCharaGuiManager.Instance.Open();

		CguiTrEvMnUnder	gui1 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.under) as CguiTrEvMnUnder;
		CguiTrEvMnMat	gui1Mat = gui1.GetMnMat();
		elrinex.entity.GodMasterData godMaster = Cserver.GetMasterGod(godParam.godID);
		elrinex.entity.RarityMasterData rarityMaster = Cserver.GetMasterRarity(godMaster.rarityId);
		if(godMaster != null) {
			elrinex.entity.VirtueMasterData virtueData = Cserver.GetMasterVirtue((int)godParam.virtue + 1);
			CitemBox.Instance.RequestItem(CitemBox.eCategory.mat_virtue);
			if(virtueData != null) {
				//表示のないものも考慮し母数はこれ
				int MatNum = virtueData.materialId.Length;
				// N tracks the GUI row and advances for every material, even when its item data is
				// missing, so rows stay aligned with materialId positions.
				int N = 0;
				//素材の数だけループ
				gui1Mat.SetItemCount(MatNum);
				for(int i = 0; i < virtueData.materialId.Length; i++) {
					elrinex.entity.ItemMasterData itemData = Cserver.GetMasterItem(virtueData.materialId[i]);
					int itemNum = itemData != null ? CitemBox.Instance.GetItemNum((int)itemData.id) : 0;
					if(itemData != null) {
						//名前と個数
						gui1Mat.SetText(N, itemData.name, itemNum, virtueData.materialNum[i]);
					}
					if(itemData != null && itemData.iconFileId != 0) {
						gui1Mat.SetItem(N, CresourceManager.Instance.GetAsset((int)itemData.iconFileId) as Sprite, (int)itemData.id);
						_useItem.Add(itemData.id);
						_useNum.Add(virtueData.materialNum[i]);
					}

					//素材進めて
					N++;
					//強化素材数まわったら終わり
					if(N >= MatNum)break;
				}
			}
		}
		gui1.SetButtonOne();
		gui1.SetButtonType(eFlowList.training_virtue);
		gui1Mat.SetCost(rarityMaster.virtueYen);

		CguiTrViSet gui0 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.virtue) as CguiTrViSet;
		gui0.SetValue(godParam.virtue, rarityMaster.virtueMax);

		SetTelopID(Cserver.eTelopDisplayID.trainingVirtue);

		if(godParam.virtue >= rarityMaster.virtueMax) {
			_impsVirtue = true;
		}
	}

	//--------------------------------------

	protected override void Init() {
		_flowMgr.AttachFlow(eFlowList.training_virtue, this);

		//状態初期化
		_state	= eState.non;
		_time	= 0;

		_fileID	= new List<int>();

		_useItem = new List<long>();
		_useNum = new List<int>();
	}

	protected override void Term() {
		_flowMgr.DetachFlow(eFlowList.training_virtue, false);
	}

	protected override void Begin() {
		SetInput(_input[(int)eInput.input]);
		SetScrollInput(_input[(int)eInput.scroll]);

		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.virtue, _input[(int)eInput.input]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.under, _input[(int)eInput.input]);

		_dummy.SetEventSystem(_input[(int)eInput.input]);

		_stateMgr[(int)eStateType.main].SetState((int)eGui.virtue, false);

		FadeIn(0.25f);
		SetState(eState.start);
		Setting();
	}

	protected override void Run() {
		float anmSpeed = Ctime.GetUpdate();
		CguiTrEvMnUnder	gui1 = _stateMgr[(int)eStateType.main].GetGui((int)eGui.under) as CguiTrEvMnUnder;
		switch(_state) {
		case eState.start:
			int btn = gui1.GetMenuCtrl().GetPushBtn();
			if(btn == (int)CguiTrEvMnUnder.eBtn.center) {
				ClearDialogInfo();
				if(_impsVirtue) {	//インペリアルボソンは配置転換不可
					RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(379), cDlg1);
				}
				else {
					// The two master texts are joined with a newline, and the god's name fills the
					// format placeholder.
					CgodParam godParam = CgodBox.Instance.GetParam(CmenuStatus.SelectGodBoxUniqueID);
					string text = Cserver.GetMasterTextText(120)
						+ "\n" + Cserver.GetMasterTextText(117);
					text = string.Format(text, godParam.name);

					RequestDialog(CguiCoDlgConv.eTitle.confirm, text, cDlg2);
					SetState(eState.confirm);
				}
				StartDialog(-900f);
			}
			break;
		case eState.confirm:
			int dlgBtn = GetDlgPushBtn((int)0);
			// No returns to start at once. Yes waits for the dialog to close, then requests one
			// virtue step.
			if(dlgBtn == 1) {
				SetState(eState.start);
			}
			else if(dlgBtn == 0 && IsEndDialog()) {
				Cserver.RequestGodCompVirtue(CmenuStatus.SelectGodBoxUniqueID, 1);
				SetState(eState.server);
			}
			break;
		case eState.server:
			if(IsEndServer()) {
				// A failed request returns to start without playing the effect.
				if(Cserver.IsSuccess) {
					SetState(eState.eff_start);
				}
				else {
					SetState(eState.start);
				}
			}
			break;
		case eState.eff_start:
			CtrCharaGuiManager.Instance.SetUseItemIcon(_useItem.ToArray(), _useNum.ToArray());
			CtrCharaGuiManager.Instance.StartProduct(0);
			SetState(eState.eff);
			break;
		case eState.eff:
			if(CtrCharaGuiManager.Instance.IsEndProduct()) {
				// The next virtue step needs different materials, so the files are unloaded and
				// reloaded. The load state waits for the resource manager to go idle before
				// Setting refills lists that UnloadFile emptied.
				UnloadFile();
				LoadFile();
				SetState(eState.load);
			}
			break;
		case eState.load:
			if(CresourceManager.Instance.IsEnd(false)) {
				SetState(eState.start);
				Setting();
			}
			break;
		default:
			break;
		}

		_time += anmSpeed;
	}

	protected override void CalcGui() {

	}

	protected override void LoadFile() {
		CgodParam godParam = CgodBox.Instance.GetParam(CmenuStatus.SelectGodBoxUniqueID);
		elrinex.entity.GodMasterData godMaster = Cserver.GetMasterGod(godParam.godID);
		elrinex.entity.VirtueMasterData virtueData = Cserver.GetMasterVirtue((int)godParam.virtue + 1);
		CitemBox.Instance.RequestItem(CitemBox.eCategory.evolve_element);
		if(godMaster != null && virtueData != null) {
			//表示のないものも考慮し母数はこれ
			int MatNum = virtueData.materialId.Length;
			int N = 0;
			//素材の数だけループ
			for(int i = 0; i < virtueData.materialId.Length; i++) {
				elrinex.entity.ItemMasterData itemData = Cserver.GetMasterItem(virtueData.materialId[i]);
				if(itemData != null && itemData.iconFileId != 0) {
					CresourceManager.Instance.Load((int)itemData.iconFileId, true, true, -1);
					_fileID.Add((int)itemData.iconFileId);
				}
				//素材進めて
				N++;
				//強化素材数まわったら終わり
				if(N >= MatNum)break;
			}
		}
	}
	protected override void UnloadFile() {
		// Releases only the icons recorded by LoadFile, then empties the lists so that the next
		// LoadFile and Setting start fresh.
		for(int i = 0; i < _fileID.Count; i++) {
			CresourceManager.Instance.Unload(_fileID[i], true);
		}
		_fileID.Clear();

		_useItem.Clear();
		_useNum.Clear();
	}
}
