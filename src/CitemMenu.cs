/*
 * Runs the item menu: a five-entry top menu either ends this flow toward the item box with a
 * chosen category or opens an in-place scrolling dialog listing the player's usable items. The
 * dialog part is a state machine driven once per frame by Run. From the list the player can open a
 * web view or close back to the menu. The player can also pick an item's use button, confirm, and
 * wait for a use request and then a stamina request to the server. Each time the dialog opens and
 * after each use, ItemDlgSetting rebuilds the ID list in _itemID and restarts icon loading through
 * CloadManager; the dialog state keeps re-applying icons as they arrive.
 */
using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;

/// <summary>
/// アイテムメニュー
/// </summary>
public class CitemMenu : CflowBase
{
    // 状態
    private enum eState
    {
        non = -1,   // 無し
        start, // スタート
        dlg, // ダイアログ
        confirm, // 確認
        server, // サーバ
        stamina, // スタミナ
        box, // アイテムボックスへ
        web, // ゲットURLへ
        end, // 終了
    }

    // 状態種別
    private enum eStateType
    {
        main = 0, // メイン
    }

    // GUI
    private enum eGui
    {
        menu = 0, // メニュー
        dlg, // ダイアログ
        fade, // フェード
        // 以下固定
        num, // 総数
    }
    
    // 入力
    private enum eInput
    {
        input = 0, // 入力
        scroll, // スクロール用
    }
    
    // メンバ変数 //
    private eState _state; // 状態
    private float _time; // 時間
    private List<int> _itemID;
    private int _useBtn;
    private eFlowList _nextFlow;
    /// <summary>
    /// Buttons of the use-confirmation dialog; the confirm state in Run treats 1 as the no button
    /// and 0 as the yes button, matching the byte values given here.
    /// </summary>
    private static readonly CflowBase.sDlgConvBtnInfo[] cDlg = new CflowBase.sDlgConvBtnInfo[2]
    {
        new CflowBase.sDlgConvBtnInfo((byte) 1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true),
        new CflowBase.sDlgConvBtnInfo((byte) 0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true)
    };
    
    [SerializeField]
    private prironor.ui.CmtUIEventSystem[] _input; // 入力
    [SerializeField]
    private CbuttonCtrl _pad; // ゲームパッド
    
    // メンバ関数 //
    
    // 状態設定
    private void SetState(eState state)
    {
        _state = state;
        _time = 0.0f;
    }
    
    // セッティング
    private void Setting()
    {
        // The menu and the dialog share the input event system, while the gamepad and scrolling
        // use the scroll one; both entries of _input must be assigned in the inspector, in eInput
        // order.
        this.SetInput(_input[(int) eInput.input]);
        SetScrollInput(_input[(int) eInput.scroll]);

        _stateMgr[(int) eStateType.main].SetGuiInput((byte) eGui.menu, _input[(int) eInput.input]);
        _stateMgr[(int) eStateType.main].SetGuiInput((byte) eGui.dlg, _input[(int) eInput.input]);
        _pad.SetEventSystem(_input[(int) eInput.scroll]);

        // Shows the menu GUI first; the dialog GUI is only switched on when menu button 0 is
        // pressed in Run.
        _stateMgr[(int) eStateType.main].SetState((byte) eGui.menu, false);
        FadeIn(0.25f);
        SetState(eState.start);

        // The menu is given exactly five entries whose labels come from master text by fixed ID;
        // Run reacts to push indices 0 to 4 in this same order.
        CguiHoMnDspAll gui = _stateMgr[(int) eStateType.main].GetGui((byte) eGui.menu) as CguiHoMnDspAll;
        gui.InitSetObjectNum(5);
        gui.SetDispInfo(0, Cserver.GetMasterTextText(454), 0);
        gui.SetDispInfo(1, Cserver.GetMasterTextText(455), 0);
        gui.SetDispInfo(2, Cserver.GetMasterTextText(456), 0);
        gui.SetDispInfo(3, Cserver.GetMasterTextText(457), 0);
        gui.SetDispInfo(4, Cserver.GetMasterTextText(458), 0);
        
        // The fade GUI dims to half-transparent black over 0.3 seconds.
        CfadeCtrl fade = _stateMgr[(int) eStateType.main].GetGui((int) eGui.fade) as CfadeCtrl;
        fade.SetMaxTime(0.3f);
        fade.SetFadeColor(new Color(0.0f, 0.0f, 0.0f, 0.5f));
        
        // ダイアログセット
        CguiParent g = _stateMgr[(int)eStateType.main].GetGui((int) eGui.dlg) as CguiParent;
        CguiImDlg dlg = g.GetChild(0) as CguiImDlg;
        dlg.SetScrollPad(_pad);
        
        // Moves the first cover object, which Run also uses as the web view, to z = -300 so that
        // it sits in front along the z axis.
        Vector3 localPosition1 = this._coverBase[0].transform.localPosition;
        localPosition1.z = -300.0f;
        this._coverBase[0].transform.localPosition = localPosition1;

        SetTelopID(Cserver.eTelopDisplayID.itemBox);
    }

    /// <summary>
    /// Rebuilds _itemID and the item dialog from the item box, keeping only entries with a positive
    /// count and whose master data does not clear listupFlag. It then fills one dialog row per kept
    /// ID with text, quantity and icon. It is called on opening the dialog and again after each
    /// successful use, so used-up items drop out.
    /// </summary>
    private void ItemDlgSetting()
    {
        CguiParent g = _stateMgr[(int)eStateType.main].GetGui((int) eGui.dlg) as CguiParent;
        CguiImDlg dlg = g.GetChild(0) as CguiImDlg;
        
        // Clearing first keeps a rebuild from appending duplicates of the previous list.
        _itemID.Clear();
        
        int num;
        int i;
        // 抽選券
        num = CitemBox.Instance.RequestItem(CitemBox.eCategory.ticket_god);
        for (i = 0; i < num; ++i)
        {
            sItem item = CitemBox.Instance.GetItem(i);
            if (item.count > 0)
            {
                _itemID.Add(item.itemID);
            }
        }
        num = CitemBox.Instance.RequestItem(CitemBox.eCategory.ticket_cos);
        for (i = 0; i < num; ++i)
        {
            sItem item = CitemBox.Instance.GetItem(i);
            if (item.count > 0)
            {
                _itemID.Add(item.itemID);
            }
        }
        
        // 遊び
        num = CitemBox.Instance.RequestItem(CitemBox.eCategory.play_ikesu);
        for (i = 0; i < num; ++i)
        {
            sItem item = CitemBox.Instance.GetItem(i);
            if (item.count > 0)
            {
                _itemID.Add(item.itemID);
            }
        }

        // APアップ
        num = CitemBox.Instance.RequestItem(CitemBox.eCategory.ap);
        for (i = 0; i < num; ++i)
        {
            sItem item = CitemBox.Instance.GetItem(i);
            if (item.count > 0)
            {
                _itemID.Add(item.itemID);
            }
        }

        // BPアップ
        num = CitemBox.Instance.RequestItem(CitemBox.eCategory.bp);
        for (i = 0; i < num; ++i)
        {
            sItem item = CitemBox.Instance.GetItem(i);
            if (item.count > 0)
            {
                _itemID.Add(item.itemID);
            }
        }

        // NPCレベルアップ
        num = CitemBox.Instance.RequestItem(CitemBox.eCategory.npc);
        for (i = 0; i < num; ++i)
        {
            sItem item = CitemBox.Instance.GetItem(i);
            if (item.count > 0)
            {
                _itemID.Add(item.itemID);
            }
        }
        
        // ポイント
        num = CitemBox.Instance.RequestItem(CitemBox.eCategory.point);
        for (i = 0; i < num; ++i)
        {
            sItem item = CitemBox.Instance.GetItem(i);
            if (item.count > 0)
            {
                _itemID.Add(item.itemID);
            }
        }
        
        // ソナー
        num = CitemBox.Instance.RequestItem(CitemBox.eCategory.sonar);
        for (i = 0; i < num; ++i)
        {
            sItem item = CitemBox.Instance.GetItem(i);
            if (item.count > 0)
            {
                _itemID.Add(item.itemID);
            }
        }

        // IDs to drop are collected first and removed afterwards, so indices stay valid during the
        // scan; an ID with no master data is kept.
        List<int> delitem = new List<int>();
        for (int d = 0; d < _itemID.Count; d++)
        {
            ItemMasterData item = Cserver.GetMasterItem(_itemID[d]);
            if (item != null && !item.listupFlag)
            {
                delitem.Add(_itemID[d]);
            }
        }
        for (int p = 0; p < delitem.Count; p++)
        {
            _itemID.Remove(delitem[p]);
        }

        // Only up to 10 row objects are created, while SetInfoNum receives the full count. With 14
        // items there are 10 objects and 14 info entries.
        int dlgmax = _itemID.Count > 10 ? 10 : _itemID.Count;
        dlg.InitSetObjectNum(dlgmax);
        dlg.SetInfoNum(_itemID.Count);
        
        // Loading restarts for every rebuild; one icon file is queued per row in the loop below,
        // so asset index i lines up with the i-th queued file.
        CloadManager.Instance.InitSetLoadNum(10, true);
        CloadManager.Instance.StartLoad();

        for (i = 0; i < _itemID.Count; ++i)
        {
            ItemMasterData item = Cserver.GetMasterItem(_itemID[i]);
            if (item != null)
            {
                bool prebattle = true;
                string detail = item.description;

                // When both start and end strings are present, the range is appended on a new line
                // in size-12 rich text, formatted as M/d H:mm each.
                if (item.startAddDate.Length > 0 && item.endAddDate.Length > 0)
                {
                    detail += "\n<size=12>" + LorvariaHttp.GetJapanDateTime(item.startAddDate).ToString("M/d H:mm") +
                              "～" + LorvariaHttp.GetJapanDateTime(item.endAddDate).ToString("M/d H:mm") + "</size>";
                }
                
                // prebattle is true for every row built here, and allowUseFlag from master data is
                // passed on for each row.
                dlg.SetInfo(i, _itemID[i], -1, item.name, detail, item.allowUseFlag, prebattle);
                dlg.SetQuantity(i, CitemBox.Instance.GetItemNum(_itemID[i]));
                CloadManager.Instance.AddFileID(new int[1]
                {
                  (int) item.iconFileId
                });
                // The icon may still be loading and come back null here; the dialog state in Run
                // sets every sprite again each frame until they arrive.
                dlg.SetSprite(i, CloadManager.Instance.GetAsset(i, 0) as Sprite);
            }
        }
        
        // Reload is called after all rows are set, so the dialog shows the new list and counts.
        dlg.Reload();
    }
    
    // 初期化
    protected override void Init()
    {
        // Registers this flow with the flow manager before any other setup; Term detaches the same
        // entry.
        _flowMgr.AttachFlow(eFlowList.item_menu, this);
        _state = eState.non;
        _time = 0.0f;
        _itemID = new List<int>();
        // Two server requests, matching the two indices RequestServer handles: the item list
        // first, then the get-URL data.
        _requestServerLoopNum = 2;
        return;
    }

    // 終了
    protected override void Term()
    {
        _flowMgr.DetachFlow(eFlowList.item_menu, false);
        return;
    }
    
    // 入力リクエストサーバ
    protected override void RequestServer()
    {
        // Dispatches on the index of the current server request; an index other than 0 or 1 sends
        // nothing.
        switch (_requestServerIdx)
        {
            case 0:
                Cserver.ReceiveItemList();
                break;
            
            case 1:
                Cserver.ReceiveGetUrl();
                break;
        }
    }

    protected override void LoadFile()
    {
    }

    protected override void UnloadFile()
    {
    }

    protected override void Begin()
    {
        Setting();
    }
    
    /// <summary>
    /// Advances the state machine once per frame. The menu and dialog GUIs are fetched fresh each
    /// frame, and _time grows by the frame delta after the switch.
    /// </summary>
    protected override void Run()
    {
        CguiHoMnDspAll menu = _stateMgr[(int) eStateType.main].GetGui((int) eGui.menu) as CguiHoMnDspAll;
        CguiParent d = _stateMgr[(int) eStateType.main].GetGui((int) eGui.dlg) as CguiParent;;
        CguiImDlg dlg = d.GetChild(0) as CguiImDlg;
        float time = Ctime.GetUpdate();
        switch (_state)
        {
            case eState.start: // スタート
                // A push index of -1 means nothing was pressed this frame, and the start state
                // simply waits.
                int gui = menu.GetPushBtn();
                switch (gui)
                {
                    // Locks the base back action while the dialog is open, shows the dialog GUI
                    // and builds its list; closing the dialog undoes the lock.
                    case 0: // お知らせ
                        SetState(eState.dlg);
                        SetBaseBackLock(true);
                        _stateMgr[(int) eStateType.main].SetState((int) eGui.dlg, false);
                        ItemDlgSetting();
                        break;
                    // Buttons 1 to 4 pass their own push index to CitemBoxFlow as the category.
                    // The box state ends the flow on the next frame.
                    case 1: // 抽選券
                        SetState(eState.box);
                        CitemBoxFlow.SetCategory(gui);
                        break;
                    case 3: // 装飾品
                        SetState(eState.box);
                        CitemBoxFlow.SetCategory(gui);
                        break;
                    case 2: // 遊び
                        SetState(eState.box);
                        CitemBoxFlow.SetCategory(gui);
                        break;
                    case 4: // その他
                        SetState(eState.box);
                        CitemBoxFlow.SetCategory(gui);
                        break;
                    case -1: // ボタンを押していない時
                        break;
                }
                break;
            
            case eState.dlg: // ダイアログ
                // アイコンのリソースを持ってきたらセットするのが間に合わなかった時を再度セット
                for (int i = 0; i < _itemID.Count; ++i)
                {
                    dlg.SetSprite(i, CloadManager.Instance.GetAsset(i, 0) as Sprite);
                }
                
                // Push index 2 opens the web view and 3 closes the dialog; other values fall
                // through to the escape-key and use-button checks below.
                int pushBtn = dlg.GetImUnder().GetMenuCtrl().GetPushBtn();
                switch (pushBtn)
                {
                    // The first cover is cast to the web view and given URL ID 23; the web state
                    // returns to the dialog once that cover reports it is finished.
                    case 2:
                        CwebViewManager web = _coverBase[0] as CwebViewManager;
                        web.SetUrlId(23);
                        web.Open();
                        SetState(eState.web);
                        break;
            
                    // Closing returns to the menu, releases the back lock, and stops and unloads
                    // the icon loads started by ItemDlgSetting.
                    case 3:
                        SetState(eState.start);
                        SetBaseBackLock(false);
                        _stateMgr[(int) eStateType.main].SetState((int) eGui.menu, false);
                        CloadManager.Instance.Stop();
                        CloadManager.Instance.Unload();
                        break;
                    case -1: // ボタンを押していない時
                        break;
                }

                // The Escape key is only honored when no dialog button was pressed this frame, and
                // it closes the dialog the same way as button 3.
                if (pushBtn == -1)
                {
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        SetState(eState.start);
                        SetBaseBackLock(false);
                        _stateMgr[(int) eStateType.main].SetState((int) eGui.menu, false);
                        CloadManager.Instance.Stop();
                        CloadManager.Instance.Unload();
                    }
                }
                
                // _useBtn holds the row index of the pressed use button; it is kept across states
                // so the confirm state can read that row's item ID.
                if (pushBtn == -1)
                {
                    _useBtn = dlg.GetPushUseBtn();
                    if (_useBtn != -1)
                    {
                        ClearDialogInfo();
                        RequestDialog(CguiCoDlgConv.eTitle.confirm, dlg.GetName(_useBtn) + "\n" + Cserver.GetMasterTextText(453), cDlg);
                        this.StartDialog();
                        SetState(eState.confirm);
                    }
                }
                
                break;
            
            case eState.confirm: // 確認
                // A no answer returns straight to the list, while a yes answer must wait until the
                // dialog has finished closing.
                switch (this.GetDlgPushBtn((byte) 0))
                {
                    case 1: // いいえ
                        SetState(eState.dlg);
                        break;
            
                    case 0: // はい
                        // The use request is sent only once IsEndDialog reports true; until then
                        // the state stays in confirm and checks again next frame.
                        if (IsEndDialog())
                        {
                            Cserver.SendUseItem(dlg.GetItemID(_useBtn));
                            SetState(eState.server);
                        }

                        break;
                }
            
                break;
            
            case eState.server: // サーバ
                // After the use request finishes, quantities are refreshed and the list is
                // rebuilt, so an item whose count dropped to zero leaves the dialog.
                if (IsEndServer())
                {
                    for (int i = 0; i < _itemID.Count; ++i)
                    {
                        dlg.SetQuantity(i, CitemBox.Instance.GetItemNum(_itemID[i]));
                    }
                    ItemDlgSetting();
                    
                    // ClearDialogInfo runs before the stamina request, and the stamina state
                    // returns to the dialog only after that request also ends.
                    SetState(eState.stamina);
                    ClearDialogInfo();
                    Cserver.RequestGetPlayerStamina();
                }

                break;

            case eState.stamina:
                if (IsEndServer())
                {
                    SetState(eState.dlg);
                }
                break;

            case eState.box: // アイテムボックスへ
                // Ends this flow toward the item box, using the two timing arguments given here.
                // The end state then does nothing, so EndProc is called only once.
                EndProc(eFlowList.item_box, 0.3f, 0.25f);
                SetState(eState.end);
                break;
            
            case eState.web: // ゲットURLへ
                // Stays in the web state until the cover reports it has ended, then resumes the
                // dialog without rebuilding it.
                if (_coverBase[0].IsEnd())
                {
                    SetState(eState.dlg);
                }
                
                break;
            
            case eState.end: // 終了
                break;
        }

        // _time is not read anywhere in this class. The master layer is set from the main state
        // manager every frame, whatever the state.
        _time += time;
        SetMasterLayer(_stateMgr[(int) eStateType.main].GetMaxLayer());
    }

    protected override void CalcGui()
    {
    }
}
