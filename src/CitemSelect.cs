/*
 * Lets the player choose pre-battle items before fishing. LoadFile builds the candidate list from
 * the server's battle-item response, sorts it and queues icon loads. Setting then drops entries
 * whose item master clears enableFlag. It also builds _use, a per-entry record of selection and
 * order that lines up with _preMaster, so both can be indexed together. Run reacts to the menu
 * buttons: proceed, shop, clear, or toggle a filter showing only owned items. Row presses update
 * the explanation panel and may raise a warning dialog; leaving waits 0.3 seconds before EndProc.
 */
using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;

public class CitemSelect : CflowBase
{
  private CitemSelect.eState _state;
  private float _time;
  private eFlowList _nextFlow;
  /// <summary>
  /// Index 0 holds the owned-items-only filter toggled by menu button 3.
  /// </summary>
  private bool[] _check;
  /// <summary>
  /// Runs parallel to _preMaster: entry i describes _preMaster[i], and the list rows map back
  /// through GetListIdx.
  /// </summary>
  private CitemSelect.sUse[] _use;
  private List<PreBattleItemMasterData> _preMaster;
  /// <summary>
  /// A single close button; the warning state leaves on any button value other than -1.
  /// </summary>
  private readonly CflowBase.sDlgConvBtnInfo[] cDlg1 = new CflowBase.sDlgConvBtnInfo[1]
  {
    new CflowBase.sDlgConvBtnInfo((byte) 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true)
  };
  [SerializeField]
  private prironor.ui.CmtUIEventSystem[] _input;
  [SerializeField]
  private CbuttonCtrl _pad;
  [SerializeField]
  private Sprite _sprite;

  private void SetState(CitemSelect.eState state)
  {
    this._state = state;
    this._time = 0.0f;
  }

  private void Setting()
  {
    // Wires the inputs, disables the explanation panel's buttons until a row is pressed, fades in,
    // and then builds the selection data before the first SetItem.
    CguiIsAll gui = this._stateMgr[0].GetGui(0) as CguiIsAll;
    CguiIsMnItem mnItem = gui.GetMnItem();
    this.SetInput(this._input[0]);
    this.SetScrollInput(this._input[1]);
    this._stateMgr[0].SetGuiInput(0, this._input[0]);
    mnItem.SetScrollPad(this._pad);
    mnItem.SetPadEventSystem(this._input[1]);
    CguiIsExplain explain = gui.GetExplain();
    explain.GetButtonCtrl().SetBtnEnable(false);
    this._stateMgr[0].SetState(0, false);
    this.FadeIn(0.25f);
    this.SetState(CitemSelect.eState.start);
    // Entries are collected and then removed, so the scan indices stay valid; an item with no
    // master data is kept.
    List<PreBattleItemMasterData> battleItemMasterDataList = new List<PreBattleItemMasterData>();
    for (int index = 0; index < this._preMaster.Count; ++index)
    {
      elrinex.entity.ItemMasterData masterItem = Cserver.GetMasterItem(this._preMaster[index].itemId);
      if (masterItem != null && !masterItem.enableFlag)
        battleItemMasterDataList.Add(this._preMaster[index]);
    }
    for (int index = 0; index < battleItemMasterDataList.Count; ++index)
      this._preMaster.Remove(battleItemMasterDataList[index]);
    // Every entry starts unselected with order -1, and is marked used only if the current status
    // already lists its item ID.
    int count = this._preMaster.Count;
    this._use = new CitemSelect.sUse[count];
    int num1 = 0;
    for (int index = 0; index < count; ++index)
    {
      this._use[index].id = (int) this._preMaster[index].itemId;
      this._use[index].quantity = CitemBox.Instance.GetItemNum((int) this._preMaster[index].itemId);
      this._use[index].order = -1;
      // Orders are handed out in list order. If entries 1 and 4 are in useItemID, they get orders
      // 0 and 1 and all others keep -1.
      if (CmenuStatus.item.useItemID != null && CmenuStatus.item.useItemID.Count > 0 && CmenuStatus.item.useItemID.Contains((int) this._preMaster[index].itemId))
      {
        this._use[index].use = true;
        this._use[index].order = num1;
        ++num1;
      }
    }
    this.SetItem(CitemSelect.eSort.all);
    this.SetTelopID(Cserver.eTelopDisplayID.itemSelect);
  }

  /// <summary>
  /// Fills the scroll list either with every candidate or only those with a positive count. Each
  /// row keeps its source index into _preMaster and _use, so selections can be copied back later.
  /// </summary>
  private void SetItem(CitemSelect.eSort sort)
  {
    bool flag = sort == CitemSelect.eSort.have;
    CguiIsAll gui = this._stateMgr[0].GetGui(0) as CguiIsAll;
    CguiIsMnItem mnItem = gui.GetMnItem();
    int num1 = 0;
    // The count pass must use the same filter as the fill loop below, or the object count would
    // not match the rows set.
    if (flag)
    {
      for (int index = 0; index < this._preMaster.Count; ++index)
      {
        if (CitemBox.Instance.GetItemNum((int) this._preMaster[index].itemId) > 0)
          ++num1;
      }
    }
    else
      num1 = this._preMaster.Count;
    int num3 = this._preMaster.Count;
    mnItem.InitSetObjectNum(num1);
    int order = 0;
    for (int index = 0; index < num3; ++index)
    {
      // Rows are packed with the order counter while the source index is passed separately. Counts
      // 2, 0, 1, 0, 3 under the have filter give three rows whose list indices are 0, 2 and 4.
      if (!flag || CitemBox.Instance.GetItemNum((int) this._preMaster[index].itemId) != 0)
      {
        mnItem.SetItemInfo(order, (int) this._preMaster[index].itemId, index, (int) this._preMaster[index].groupId);
        mnItem.SetNum(order, CitemBox.Instance.GetItemNum((int) this._preMaster[index].itemId));
        mnItem.SetUse(order, this._use[index].use);
        mnItem.SetOrderCount(order, this._use[index].order);
        ++order;
      }
    }
    mnItem.UpdateItem();
  }

  protected override void Init()
  {
    this._flowMgr.AttachFlow(eFlowList.item_select, (CflowBase) this);
    this._state = CitemSelect.eState.non;
    this._time = 0.0f;
    // Two entries, sized by eCheck.num.
    this._check = new bool[2];
  }

  protected override void Term()
  {
    this._flowMgr.DetachFlow(eFlowList.item_select, false);
    // Releases the icon loads queued in LoadFile.
    CloadManager.Instance.Unload();
  }

  protected override void Begin() => this.Setting();

  protected override void Run()
  {
    CguiIsAll gui = this._stateMgr[0].GetGui(0) as CguiIsAll;
    CguiIsMnItem mnItem = gui.GetMnItem();
    CguiIsExplain explain = gui.GetExplain();
    switch (this._state)
    {
      case CitemSelect.eState.start:
        // Any menu press plays the same sound before the button is handled.
        int num1 = gui.GetMenuCtrl().GetPushBtn();
        if (num1 != -1)
          ((CsoundManager) CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
        switch (num1)
        {
          case 0:
            // Both exits go through the wait state, which delays EndProc by 0.3 seconds; button 1
            // also sets the shop type first.
            this._nextFlow = eFlowList.ikesu_confirm;
            this.SetState(CitemSelect.eState.wait);
            break;
          case 1:
            Cshop.SetType(CpurchaseView.eType.fishing);
            this._nextFlow = eFlowList.shop;
            this.SetState(CitemSelect.eState.wait);
            break;
          case 2:
            // Clears the list's selections and closes the explanation window; _use is not touched
            // here.
            mnItem.SetClear();
            explain.CloseWindow();
            break;
          case 3:
            // Current row selections and orders are written back into _use through each row's list
            // index before SetItem rebuilds the rows. Without this, toggling the filter would lose
            // changes made in the list.
            this._check[0] = !this._check[0];
            gui.SetCheck(0, this._check[0]);
            for (int infoIndex = 0; infoIndex < mnItem.GetInfoCount(); ++infoIndex)
            {
              int listIdx = mnItem.GetListIdx(infoIndex);
              this._use[listIdx].use = mnItem.GetUse(infoIndex);
              this._use[listIdx].order = mnItem.GetOrderCount(infoIndex);
            }
            if (!this._check[0])
            {
              this.SetItem(CitemSelect.eSort.all);
              break;
            }
            this.SetItem(CitemSelect.eSort.have);
            break;
        }
        if (mnItem.GetInfoCount() > 0)
        {
          // Row handling only runs when the list has rows, and it happens in the same frame as any
          // menu button.
          int pushBtn = mnItem.GetMenuCtrl().GetPushBtn();
          if (pushBtn != -1)
          {
            // UpdateButton's result picks a warning: -1 and 1 each open the single-button dialog
            // with a different master text, and other values just update the selection.
            int num2 = mnItem.UpdateButton(pushBtn);
            int itemID = mnItem.GetItemID(pushBtn);
            elrinex.entity.ItemMasterData masterItem = Cserver.GetMasterItem(itemID);
            string str = masterItem.description;
            if (masterItem.startAddDate.Length > 0 && masterItem.endAddDate.Length > 0)
              str = str + "\n" + LorvariaHttp.GetJapanDateTime(masterItem.startAddDate).ToString("M/d H:mm") + "～" + LorvariaHttp.GetJapanDateTime(masterItem.endAddDate).ToString("M/d H:mm");
            // The explanation shows the description and, when both dates exist, the range on a new
            // line. Unlike the item menu, the range has no size tag.
            explain.SetText(str, masterItem.name, CresourceManager.Instance.GetAsset((int) masterItem.iconFileId) as Sprite, masterItem.id);
            explain.OpenWindow();
            explain.GetButtonCtrl().SetBtnEnable(true);
            if (num2 == -1)
            {
              this.ClearDialogInfo();
              this.RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(452L), this.cDlg1);
              this.StartDialog();
              this.SetState(CitemSelect.eState.warning);
            }
            else if (num2 == 1)
            {
              this.ClearDialogInfo();
              this.RequestDialog(CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(449L), this.cDlg1);
              this.StartDialog();
              this.SetState(CitemSelect.eState.warning);
            }
          }
        }
        break;
      case CitemSelect.eState.explain:
        if (Input.touchCount > 0 || Input.GetMouseButtonUp(0))
        {
          explain.Close();
          gui.GetMenuCtrl().SetBtnEnableAll(true);
          this._stateMgr[0].SetState(0, false);
          this.SetState(CitemSelect.eState.start);
          break;
        }
        break;
      case CitemSelect.eState.wait:
        // SetState reset _time to zero, so this waits about 0.3 seconds of frame time after the
        // state is entered.
        if (this._time > 0.3f)
        {
          this.SetState(CitemSelect.eState.end);
          this.EndProc(this._nextFlow, fadeTime: 0.25f);
          break;
        }
        break;
      case CitemSelect.eState.warning:
        // Any dialog button returns to the start state.
        if (this.GetDlgPushBtn((byte) 0) != -1)
        {
          this.SetState(CitemSelect.eState.start);
          break;
        }
        break;
    }
    // Frame time is added after the switch, so a state change this frame starts timing from the
    // next frame.
    this._time += Ctime.GetUpdate();
  }

  protected override void LoadFile()
  {
    // Reads the battle-item response filled by RequestServer. If there is no response the list
    // stays empty, and IDs without pre-battle master data are skipped.
    this._preMaster = new List<PreBattleItemMasterData>();
    if (Cserver.itemResponse != null)
    {
      for (int index = 0; index < Cserver.itemResponse.battleItemId.Length; ++index)
      {
        PreBattleItemMasterData masterPreBattleItem = Cserver.GetMasterPreBattleItem(Cserver.itemResponse.battleItemId[index]);
        if (masterPreBattleItem != null)
          this._preMaster.Add(masterPreBattleItem);
      }
    }
    // Sorts ascending by orderNo, so a lower orderNo is listed first.
    this._preMaster.Sort((a, b) => a.orderNo - b.orderNo);
    int count = this._preMaster.Count;
    for (int index = 0; index < count; ++index)
    {
      elrinex.entity.ItemMasterData masterItem = Cserver.GetMasterItem(this._preMaster[index].itemId);
      if (masterItem != null)
        CloadManager.Instance.AddFileID(new int[1] { (int) masterItem.iconFileId });
    }
    // Icon IDs are queued before InitSetLoadNum and StartLoad; icons with no item master are not
    // queued.
    CloadManager.Instance.InitSetLoadNum(12, true);
    CloadManager.Instance.SetCurrent(0);
    CloadManager.Instance.StartLoad();
  }

  protected override void EndFlowProc() => CloadManager.Instance.Stop();

  /// <summary>
  /// Requests the battle-item list that LoadFile then reads from Cserver.itemResponse.
  /// </summary>
  protected override void RequestServer() => Cserver.RequestBattleItemList();

  private enum eState
  {
    non = -1,
    start = 0,
    explain = 1,
    wait = 2,
    warning = 3,
    end = 4,
  }

  private enum eStateType
  {
    main,
  }

  private enum eGui
  {
    item,
    num,
  }

  private enum eInput
  {
    input,
    scroll,
  }

  private enum eSort
  {
    all,
    have,
  }

  private enum eCheck
  {
    have,
    use,
    num,
  }

  /// <summary>
  /// Selection data for one candidate: whether it is used, its item ID, the count at setup time,
  /// and its position in the selection order (-1 if not selected).
  /// </summary>
  private struct sUse
  {
    public bool use;
    public int id;
    public int quantity;
    public int order;
  }
}
