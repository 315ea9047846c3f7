/*
 * Runs the challenge-confirmation screen as a frame-driven state machine over up to three chosen
 * items and the current deck. LoadFile copies the chosen item ids and loads their icons, and Begin
 * calls Setting, which wires input, fills each item slot with its owned count and mark, and
 * registers the deck in CgameStatus. Run polls the GUI each frame: an item tap toggles its mark, a
 * long press opens its description, and a menu button picks the next flow. Starting the fishery
 * saves the item choice, sends the area-start request, then waits on it and on a stamina request
 * before opening an offline room and ending toward game02. A failed request re-enables input and
 * returns to the start state.
 */
#define TEST_LOG
using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;

/// <summary>
/// 挑戦確認フロー
/// </summary>
public class CikesuConfirm : CflowBase
{
      //! ステート
    enum eState
    {
        /// <summary>
        /// State before Setting runs; Run's switch has no case for it, so frames do nothing until
        /// Begin moves to start.
        /// </summary>
        non      = -1

        , start     // 挑戦確認中
        , waitAreaStart // エリアスタート情報　リクエスト待ち

        , waitStamina // スタミナ情報取得待ち
        , endProc   // 終了処理中
        , end       // 終了後
    }
      //! GUI
    enum eGui
    {
        /// <summary>
        /// Index of the GUI in the main state manager; only all is used, and Setting and Run cast
        /// it to CguiIcDspAll.
        /// </summary>
        all     =    0

        , combo
        , num
    }
    /// <summary>
    /// Index into _input: input is the main event system and scroll drives the scroll pad, so
    /// _input needs at least two entries.
    /// </summary>
    enum eInput
    {
        input       =   0

        , scroll
    }

    /// <summary>
    /// ステートタイプ
    /// </summary> 
    enum eStateType
    {
        main = 0, //!< メイン
    }


    //参加時に使用するアイテム数
    const int    c_useItemNum   = 3;

    /// <summary>
    /// Room name used when waitStamina switches Photon to offline mode and creates a room for
    /// single play.
    /// </summary>
    const string c_offlineRoomName = "offline_room";

    eState      _state  = eState.non;
    float       _time   = 0.0f;
    /// <summary>
    /// Chosen in the start state and consumed by EndProc in endProc; cleared back to non whenever a
    /// request fails.
    /// </summary>
    eFlowList   _nextFlow   = eFlowList.non;

    /// <summary>
    /// While true, Run adds zero to _time for the frame; Init clears it.
    /// </summary>
    bool        _pause  = false;

    // 入力振り分け用情報
    [SerializeField] private prironor.ui.CmtUIEventSystem[]    _input      =   null;

    /// <summary>
    /// Scroll pad bound to the scroll event system; _lrPad must hold at least two pads because
    /// Setting binds indices 0 and 1.
    /// </summary>
    [SerializeField] private CbuttonCtrl _pad = null;
    [SerializeField] private CbuttonCtrl[] _lrPad = null;

    /// <summary>
    /// Sized 4 in Init and filled by deck unit position; units missing either param leave their
    /// slot untouched before CgameStatus.SetDeck receives both arrays.
    /// </summary>
    private CcharaParam[] _deckCharaParam = null;
    private CgodParam[]   _deckGodParam = null;

    /// <summary>
    /// Per-slot state for one usable item, indexed the same as the GUI item slots.
    /// </summary>
    private struct sItemInfo
    {
        /// <summary>
        /// The player's mark for this slot; Setting forces it false for an empty or unowned slot.
        /// </summary>
        public bool use;
        /// <summary>
        /// Icon resource id, loaded in LoadFile; 0 means nothing loaded, and UnloadFile resets it
        /// to 0 after unloading.
        /// </summary>
        public int  res_icon;
        /// <summary>
        /// 0 means the slot has no item.
        /// </summary>
        public int  itemId;
        /// <summary>
        /// Owned count, refreshed from the item box in Setting.
        /// </summary>
        public int  num;
    }
    private sItemInfo[] _itemInfo = null;

    //使用したアイテム設定済フラグ
    bool _settingUseItem = false;
    /// <summary>
    /// 使用アイテムの設定
    /// </summary>
    private void SettingUseItem()
    {
		//セッティングしているかどうか.
        if (_settingUseItem)
        {
			return;
        }
        
        //使用アイテムを空にする
        if (CmenuStatus.item.useItemIndividual != null)
        {
            // Clearing first keeps the list at exactly c_useItemNum entries when the flag was
            // reset by a toggle and the list is rebuilt.
            CmenuStatus.item.useItemIndividual.Clear();
        }

        //使用アイテムリストを作成
        for (int i = 0; i < c_useItemNum; ++i)
        {
            if(CmenuStatus.item.useItemIndividual != null)
            {
                // An empty or unowned slot stores true rather than its forced-off mark; Setting
                // ignores the stored value while the slot stays empty, so it only matters once the
                // slot holds an item again.
                if (_itemInfo[i].itemId == 0 || _itemInfo[i].num == 0)
                {
                    CmenuStatus.item.useItemIndividual.Add(true);
                }
                else
                { 
                    CmenuStatus.item.useItemIndividual.Add(_itemInfo[i].use);
                }
            }
        }


        long[] itemID;
        int[] quantity;

        // The filtered arrays become the game-wide item list that SendAreaStart sends for single
        // play.
        GetItemInfoArray(out itemID, out quantity);

        CgameStatus.itemID = itemID;
        CgameStatus.itemQuantity = quantity;

        // Runs once per flow instance, so the button path and EndFlowProc do not rebuild the list
        // twice. Init or a mark toggle resets the flag.
        _settingUseItem = true;
    }

     /// <summary>
     /// Builds parallel arrays of the items actually used, in two passes: count qualifying slots,
     /// then fill. Example: slot 0 marked with id 10 and num 2, slot 1 unmarked, slot 2 marked with
     /// id 0 gives itemID {10} and quantity {1}. Each used item is sent with quantity 1 whatever
     /// the owned count, and both arrays are empty when nothing qualifies.
     /// </summary>
     void GetItemInfoArray(out long[] itemID , out int[] quantity)
    {
        //リザルト画面に渡すアイテムリストの作成
        int setNum = 0;
        for (int i = 0; i < c_useItemNum; ++i)
        {
            if (_itemInfo[i].use && _itemInfo[i].num > 0 && _itemInfo[i].itemId != 0)
            {
                ++setNum;
            }
        }
        itemID = new long[setNum];
        quantity = new int[setNum];

        int itemInfoIndex = 0;
        //リザルトに送るリストに格納
        for (int i = 0; i < c_useItemNum; ++i)
        {
            if (_itemInfo[i].use && _itemInfo[i].num > 0 && _itemInfo[i].itemId != 0)
            {
                itemID[itemInfoIndex] = _itemInfo[i].itemId;
                quantity[itemInfoIndex] = 1;
                ++itemInfoIndex;
            }
        }
    }

	/*
     * ※　シングルプレイホストも同じ情報をもたせる
     * 敵レベルを取得
     * ・マルチプレイの場合
     * 　　引数が false で、ホストの場合に呼ばれるのを想定
     * 　　且つゲートはマルチIDが渡されているのを想定
     * 　　取得した情報はSendAreaStart内で使用する
     * 　　呼ばれるのはボタンタップから
	 */
    public static void SendAreaStart(bool multi , bool host)
    {

        // Stays 0 for a multiplayer guest, when the gate or wave group is missing, or when no wave
        // has the boss flag.
        int bossLevel = 0;

        GateMasterData gateInfo = Cserver.GetMasterGate(CgameStatus.gateID);

        // A guest's request carries only the room id, so no boss level is rolled.
        if(multi && host == false)
        {
            //敵レベルは呼ばれなくていい
        }
        else if (gateInfo != null)
        { 
            List<WaveMasterData> setting = Cserver.GetMasterWaveGroup(gateInfo.waveGroupId);

            if (setting != null)
            {
                for (int i = 0; i < setting.Count; ++i)
                {
                    if (setting[i].bossFlag)
                    {
                        // rnd in 0..99 is tested against running sums of the part rates. Example:
                        // rates 30, 50, 20, 0, 0 and rnd 45 fails 45 < 30, passes 45 < 80, so part
                        // 2's group is used. If the rates sum below 100 and rnd lands past them,
                        // an error is logged and the level stays 0.
                        int rnd = UnityEngine.Random.Range(0, 100);

                        if (rnd < setting[i].parts1Rate)
                        {
                           bossLevel = GetEnemyLevel(setting[i].parts1GroupId);
                        }
                        else if (rnd < setting[i].parts1Rate + setting[i].parts2Rate )
                        {
                            bossLevel = GetEnemyLevel(setting[i].parts2GroupId);
                        }
                        else if (rnd < setting[i].parts1Rate + setting[i].parts2Rate + setting[i].parts3Rate)
                        {
                            bossLevel = GetEnemyLevel(setting[i].parts3GroupId);
                        }
                        else if (rnd < setting[i].parts1Rate + setting[i].parts2Rate + setting[i].parts3Rate + setting[i].parts4Rate)
                        {
                            bossLevel = GetEnemyLevel(setting[i].parts4GroupId);
                        }
                        else if (rnd < setting[i].parts1Rate + setting[i].parts2Rate + setting[i].parts3Rate + setting[i].parts4Rate + setting[i].parts5Rate)
                        {
                            bossLevel = GetEnemyLevel(setting[i].parts5GroupId);
                        }
                        else
                        {
                            Debug.LogError("パーツが見つからない");
                        }
                        // Only the first wave with the boss flag is rolled.
                        break;
                    }
                }
            }
        }

        // The helper id goes into exactly one of the two fields and the other is zeroed. Each
        // variable is passed to the other kind's field below, so an NPC helper is sent as the NPC
        // id and a player helper as the player id.
        long selectHelperNpc = CmenuStatus.SelectHelperId;
        long selectHelperPlayer = CmenuStatus.SelectHelperId;

        if (CmenuStatus.SelectHelperNpc)
        {
            selectHelperNpc = 0;
        }
        else
        {
            selectHelperPlayer = 0;
        }


        // Host sends ikesu, gate, boss level and room; guest sends only the room; single play
        // sends the deck, helper ids, the item arrays that SettingUseItem stored and the boss
        // level.
        if (multi)
        {
            if (host)
            {
                Cserver.RequestAreaStartMH(CgameStatus.ikesuID , CgameStatus.gateID, bossLevel, CgameStatus.roomID);
            }
            else
            {
                Cserver.RequestAreaStartMG(CgameStatus.roomID);
            }
        }
        else
        {
            Cserver.SendAreaStart(CgameStatus.ikesuID, CgameStatus.gateID , CdeckStatus.GetDeck(CgameStatus.deckNo).uniqueID , selectHelperNpc , selectHelperPlayer , CgameStatus.itemID , CgameStatus.itemQuantity, bossLevel);
        }
        
    }

    /// <summary>
    /// ボスの敵レベルを取得する
    /// </summary>
    /// <param name="partsGroupId"></param>
    /// <returns></returns>
    static int GetEnemyLevel(long partsGroupId)
    {
        // Returns 0 with an error log when the parts group is missing or holds no boss entry.
        int result = 0;
        bool find = false;

        List<PartsMasterData> setting = Cserver.GetMasterPartsGroup(partsGroupId);

        if (setting != null)
        {
            for (int i = 0; i < setting.Count; ++i)
            {
                if (setting[i].enemyType == (int)eEnemyType.boss)
                {
                    result = setting[i].enemyLevel;

                    // Random.Range with ints excludes its max, so +1 makes the spread inclusive:
                    // level 20 with range 3 gives 20 to 23.
                    result += UnityEngine.Random.Range(0, setting[i].enemyLevelRange + 1);

                    find = true;
                    break;
                }
            }
        }

        if (find == false)
        {
            Debug.LogError("ボスのレベルが取得できません");
        }

        return result;
    }

    //ステート
    void SetState(eState state) { _state = state; _time = 0.0f; }

    //セッティング.
    void Setting()
    {
        SetTelopID(Cserver.eTelopDisplayID.ikesuConfirm);

        SetInput(_input[(int)eInput.input]);
        SetScrollInput(_input[(int)eInput.scroll]);

        // The GUI must be bound to its input before the state manager switches to it.
        _stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.all, _input[(int)eInput.input]);
        _stateMgr[(int)eStateType.main].SetState((int)eGui.all);

        FadeIn();

        SetState(eState.start);

        _pad.SetEventSystem(_input[(int)eInput.scroll]);

        _lrPad[0].SetEventSystem( _input[(int)eInput.input] );
        _lrPad[1].SetEventSystem( _input[(int)eInput.input] );

        CguiIcDspAll gui    = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiIcDspAll;

        // Fixes the icon list at one column.
        gui.InitSetObjectNum(1);        // 1列固定、
        gui.SetScrollPad(_pad);

        gui.SetLRPad(_lrPad);

        // For each slot: refresh the owned count for non-empty slots, take the stored mark if the
        // saved list reaches this index (else default true), then force it off for an empty or
        // unowned slot.
        for (int i = 0; i < c_useItemNum; ++i)
        {

            bool use = true;
            //アイテム
            if (_itemInfo[i].itemId != 0)
            {
                _itemInfo[i].num = CitemBox.Instance.GetItemNum(_itemInfo[i].itemId);
            }

            if (CmenuStatus.item.useItemIndividual != null && i < CmenuStatus.item.useItemIndividual.Count)
            {
                use = CmenuStatus.item.useItemIndividual[i];
            }

            if(_itemInfo[i].itemId == 0 || _itemInfo[i].num == 0)
            {
                use = false;
            }

            _itemInfo[i].use = use;

            gui.SetItemNum(i, _itemInfo[i].num);
            gui.SetMark(i  , _itemInfo[i].use);

            if (_itemInfo[i].res_icon != 0)
            {
                gui.SetItem(i, CresourceManager.Instance.GetAsset(_itemInfo[i].res_icon) as Sprite ,  _itemInfo[i].itemId);
            }

        }
        long[] itemID;
        int[] quantity;

        // Computed from the marks just set so the deck info shown matches the initial item choice.
        GetItemInfoArray(out itemID, out quantity);


        //  デッキ
        Cdeck   sdeck   = CdeckStatus.GetDeck( CgameStatus.deckNo );

        CloadDeckIcon.SettingAllDeckInfo(eFlowList.ikesu_confirm,gui, itemID, quantity);

        for (int i = 0; i < sdeck.units.Length; ++i)
        {
            Cunit   unit = sdeck.units[i];

            // Units lacking either param are skipped, leaving that slot of the arrays as it was.
            if (unit == null || unit.gp == null || unit.cp == null)   continue; 

            _deckCharaParam[i] =    unit.cp;
            _deckGodParam  [i] =    unit.gp;
        }

        CgameStatus.SetDeck( _deckCharaParam , _deckGodParam );

    }

    //初期化
    protected override void Init()
    {
        // Registers this instance under ikesu_confirm; Term detaches the same key.
        _flowMgr.AttachFlow(eFlowList.ikesu_confirm, this);

        _state      =   eState.non;
        _time       =   0;
        _pause      = false;

        _deckCharaParam = new CcharaParam[4];
        _deckGodParam = new CgodParam[4];

        _itemInfo = new sItemInfo[c_useItemNum];

        for (int i = 0; i < c_useItemNum; ++i)
        {
            _itemInfo[i] = new sItemInfo();
        }

        // A new flow instance must rebuild the saved item list at least once.
        _settingUseItem = false;
    }

    //解放
    protected override void Term()
    {
        _flowMgr.DetachFlow(eFlowList.ikesu_confirm);
    }

    //開始前サーバー通信
    protected override void RequestServer()
    {
    }

    //ファイル読み込み
    protected override void LoadFile()
    {
        // Deck icons loaded here are released by UnloadDeckIcon in UnloadFile.
        CloadDeckIcon.LoadDeckIcon(_flowMgr.GetFlow());

        if (CmenuStatus.item.useItemID != null && CmenuStatus.item.useItemID.Count > 0)
        {
            for (int i = 0; i < CmenuStatus.item.useItemID.Count; ++i)
            {
                // Saved ids beyond the three slots are ignored.
                if (i >= c_useItemNum)
                {
                    break;
                }

                _itemInfo[i].itemId = CmenuStatus.item.useItemID[i];

                if (_itemInfo[i].itemId != 0)
                {
                    ItemMasterData item = Cserver.GetMasterItem(_itemInfo[i].itemId);

                    if (item != null)
                    {
                        // Only an item with a master record gets an icon; res_icon stays 0
                        // otherwise, so Setting skips SetItem for it.
                        _itemInfo[i].res_icon = (int)item.iconFileId;

                        if (_itemInfo[i].res_icon != 0)
                        {
                            CresourceManager.Instance.Load(_itemInfo[i].res_icon, true);
                        }
                    }
                }
            }
        }
    }

    //ファイル解放
    protected override void UnloadFile()
    {
        CloadDeckIcon.UnloadDeckIcon(eFlowList.ikesu_confirm);

        for (int i = 0; i < c_useItemNum; ++i)
        {
            if (_itemInfo[i].res_icon != 0)
            {
                CresourceManager.Instance.Unload(_itemInfo[i].res_icon);
                // Zeroing stops a later unload from releasing the same resource twice.
                _itemInfo[i].res_icon = 0;
            }
        }
    }

    //開始
    protected override void Begin()
    {
        Setting();
    }

    //実行
    protected override void Run()
    {
        // Frame delta, added to _time at the end; a pause zeroes it.
        float   update  = Ctime.GetUpdate();
        if (_pause) update = 0.0f;

        switch (_state)
        {
            case eState.start:
                {
                    CguiIcDspAll gui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiIcDspAll;

                    // Reset every frame so only a button pressed this frame leads to a transition.
                    _nextFlow       =   eFlowList.non;

                    
                    int pushBtn = -1;

                    if (gui != null)
                    {
                        pushBtn = gui.GetMenuCtrl().GetPushBtn();
                        if (pushBtn == (int)CguiIcDspAll.eIcBtnIdx.fishery)
                        {
                            _nextFlow   =   eFlowList.game02;
                        }else if(pushBtn == (int)CguiIcDspAll.eIcBtnIdx.dlgBtn)
                        {
                            _nextFlow = eFlowList.item_select;
                        }

                        //アイテムのマーク
                        if (pushBtn == -1)
                        {
                            pushBtn = gui.GetPushItem();

                            if (pushBtn != -1)
                            {
                                _itemInfo[pushBtn].use = !_itemInfo[pushBtn].use;
                                // Clearing the flag makes the next SettingUseItem rebuild the
                                // saved list with the new mark.
                                _settingUseItem = false;

                                gui.SetMark(pushBtn, _itemInfo[pushBtn].use);

                                long[] itemID;
                                int[] quantity;

                                GetItemInfoArray( out itemID, out quantity);

                                // Refreshes the deck info so it reflects the toggled item.
                                CloadDeckIcon.SettingAllDeckInfo(eFlowList.ikesu_confirm,  gui, itemID, quantity);
                            }
                        }


                        //アイテムの長押し(デスクリプションを見る)
                        if (pushBtn == -1)
                        {
                            pushBtn = gui.GetLongPressItem();

                            if (pushBtn != -1)
                            {

                                ItemMasterData item = Cserver.GetMasterItem(_itemInfo[pushBtn].itemId);
                                if (item != null)
                                {
                                    ClearDialogInfo();
                                    RequestDialog(item.name, item.description , new sDlgConvBtnInfo[] { new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink) });
                                    StartDialog(-900f);

                                    // Clears the item button state so the same press is not
                                    // handled again next frame.
                                    gui.ClearItemBtn();
                                }
                            }
                        }
                    }


                    if (_nextFlow != eFlowList.non)
                    {
                        //使用アイテム設定
                        SettingUseItem();

                        // Input stays off while requests run and the flow ends; only a failed
                        // request turns it back on.
                        for (int i = 0; i < _input.Length; ++i)
                        {
                            _input[i].Enabled = false;
                        }

                        if (_nextFlow == eFlowList.game02)
                        {

                            // This screen always starts single play as host, so the boss level is
                            // rolled and the single-play request is sent.
                            SendAreaStart(false , true);

                            SetState(eState.waitAreaStart);
                        }
                        else
                        {
                            SetState(eState.endProc);
                        }
                    }
                }
                break;
            case eState.waitAreaStart:
                // Waits for the area-start request; success moves on to the stamina request,
                // failure returns to start with input re-enabled.
                if (IsEndServer())
                {
                    if (Cserver.IsSuccess)
                    {
                        //  セーブスタート消し.
                        CgameSaveData.data.main.start   =   false;
                        // The cleared start flag is written together with the area-start response.
                        CgameSaveData.Save(CgameStatus.response);

                        Cserver.RequestGetPlayerStamina();
                        SetState(eState.waitStamina);
                    }
                    else
                    {
                        for (int i = 0; i < _input.Length; ++i)
                        {
                            _input[i].Enabled = true;
                        }

                        _nextFlow       =   eFlowList.non;
                        SetState(eState.start);
                    }
                }
                break;

            case eState.waitStamina:
                if (IsEndServer())
                {
                    if (Cserver.IsSuccess)
                    {
                        // Photon is put into offline mode and a named room created before ending
                        // toward game02.
                        CphotonManager.Instance.offline = true;
                        CphotonManager.Instance.CreateRoom(c_offlineRoomName);
                        SetState(eState.endProc);
                    }
                    else
                    {
                        for (int i = 0; i < _input.Length; ++i)
                        {
                            _input[i].Enabled = true;
                        }

                        _nextFlow = eFlowList.non;
                        SetState(eState.start);
                    }
                }
                break;  
            case eState.endProc:
                // Starts the transition to the chosen flow with a 0.5 fade, then parks in end so
                // it is called once.
                EndProc(_nextFlow, 0.5f);

                SetState(eState.end);
                break;

            case eState.end:
                break;
        }

        _time += update;
    }

    //計算
    protected override void CalcGui()
    {
    }

    //終了時
    protected override void EndFlowProc()
    {
        //使用アイテム設定
        SettingUseItem();

        // Input is switched off whichever way the flow ends.
        for (int i = 0; i < _input.Length; ++i)
        {
            _input[i].Enabled = false;
        }
    }
}
