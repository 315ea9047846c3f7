/*
 * Runs the dictionary screen, listing every god or the recorded enemies in a grid chosen by the
 * static _type that SetType sets. LoadFile preloads kind icons through CresourceManager. Begin
 * calls Setting, which wires input, picks the screen texture and telop, and calls SetBox. SetBox
 * sorts the list, enables entries and queues one CloadManager load entry per grid index. Run then
 * draws icons by that same index each frame. It opens a status cover when an enabled entry is
 * tapped, or the sort cover when sort is pushed, and returns to start once that cover reports
 * IsEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.entity;
using prironor.ui;

public class CbookBox : CflowBase
{
    private enum eGui
    {
        box,
        num
    }

    private enum eInput
    {
        input,
        scroll
    }

    enum eState
    {
        non = -1,
        start = 0,	// 初期画面.
        detail,
        btn,
        request,
        sort,
        end,
    }

    private enum eStateType
    {
        main = 0,
    }
	//----------------------------------------------------
	public enum eType
	{
		god = 0,
		enemy,
	}

	/// <summary>
	/// SetState resets _time to 0 and each Run adds the frame time, so _time measures seconds spent
	/// in the current state.
	/// </summary>
	private eState	_state;
	private float	_time;

    /// <summary>
    /// File IDs loaded by LoadFile. UnloadFile unloads once per entry, so an ID recorded twice is
    /// unloaded twice, matching the two loads.
    /// </summary>
    private List<int> _fileID;

    [SerializeField]
    private CmtUIEventSystem[] _input;

    /// <summary> 神数. </summary>
    private int _num;

    [SerializeField]
    private CbuttonCtrl _pad;
	
	
    [SerializeField]
    private Sprite _icon;

	private eFlowList		_nextFlow;

	/// <summary>
	/// Because it is static, the mode chosen by SetType before the flow runs is the one that
	/// Setting, LoadFile, SetBox and Run read.
	/// </summary>
	static private eType	_type;

	//----------------------------------------------------
	//----------------------------------------------------
	public CbookBox():base()
	{
	}


//----------------------------------------------------
// フロー.
//----------------------------------------------------
	/// <summary>
	/// State設定.
	/// </summary>
	/// <param name="state">State.</param>
	void SetState(eState state)
	{
		_state	= state;
		_time	= 0f;
	}

    /// <summary>
    /// Input 0 drives the grid and input 1 the scroll pad. SetBox must run before the sort cover is
    /// configured, because SetHitNum uses the enabled count and _num that SetBox produces. FadeIn
    /// comes last, once the grid is filled.
    /// </summary>
    private void Setting()
    {
        SetInput(_input[0]);

        SetScrollInput(_input[1]);

        _stateMgr[0].SetGuiInput((int)eGui.box, _input[0]);

        _stateMgr[0].SetState((int)eGui.box, false);

        SetState(eState.start);

        CguiBookBox gui = _stateMgr[0].GetGui((int)eGui.box) as CguiBookBox;
        gui.SetScrollPad(_pad);
        _pad.SetEventSystem(_input[1]);
        //ゴッドか敵かセット.
        gui.SetType(_type);
		switch(_type)
		{
			case eType.god:
		        SetContainTexture(CguiCoCont.eTexture.book_god);
		        SetTelopID(Cserver.eTelopDisplayID.dictionaryGod);	
				break;
		
			case eType.enemy:
		        SetContainTexture(CguiCoCont.eTexture.book_boss);
		        SetTelopID(Cserver.eTelopDisplayID.dictionaryFish);
				break;
		}
        	
		// 図鑑一覧作成.
		SetBox();

        Csort sortBase = _coverBase[(int)eCoverBaseType.sort] as Csort;
		switch(_type)
		{
			case eType.god:
				sortBase.SetType(CsortState.eType.god_dictionary);
				break;
		
			case eType.enemy:
				sortBase.SetType(CsortState.eType.enemy_dictionary);
				break;
		}
		sortBase.SetWindowType(Csort.eType.sort_only);
		sortBase.SetHitNum(gui.GetEnableCnt(), _num);
	
		FadeIn();
    }

	/// <summary>
	/// 前世確認をして、有効にする.
	/// </summary>
	/// <returns>The before.</returns>
	/// <param name="godID">God I.</param>
	/// <param name="all">All.</param>
    private int CheckBefore(int godID, List<GodMasterData> all)
    {
		// Follows godID's evolBeforeId chain and enables every earlier form found in the view
		// list, so owning an evolved god also unlocks its predecessors. Example: C evolves from B
		// and B from A. CheckBefore(C) enables B and recurses to B, which enables A. The chain
		// stops at A because A's evolBeforeId is 0.
		int num = 0;
        GodMasterData masterGod = Cserver.GetMasterGod(godID);
        if (masterGod.evolBeforeId != 0)
        {
            int i = all.FindIndex(X => X.id == masterGod.evolBeforeId);
            CguiBookBox gui = _stateMgr[0].GetGui((int)eGui.box) as CguiBookBox;
            gui.SetEnable(i, true);
			num = CheckBefore((int)masterGod.evolBeforeId, all);
        }
		return num;
    }

	//----------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Init()
	{
		// Registers under the item_box entry, and Term detaches that same entry.
		_flowMgr.AttachFlow(eFlowList.item_box, this);
		_state	= eState.non;
		_time	= 0f;

        _fileID = new List<int>();
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	protected override void Term()
	{
		_flowMgr.DetachFlow(eFlowList.item_box, false);
    }

    /// <summary>
    /// サーバーリクエスト.
    /// </summary>
    protected override void RequestServer()
    {
        switch (_type)
        {
            case eType.god:
                {

                }
                break;

            case eType.enemy:
                {
                }
                break;
        }
    }

	/// <summary>
    /// ファイルロード.
    /// </summary>
    protected override void LoadFile()
    {
        // Preloads the small kind icons that Run draws. Every ID is recorded in _fileID so
        // UnloadFile can release it.
        switch (_type)
        {
            case eType.god:
                {
                    // For each god master, a level-1 param gives its kind list. The second icon
                    // file of each kind is loaded so Run can fetch it from CresourceManager by
                    // that ID.
                    List<GodMasterData> godList = Cserver.GetMasterGodAll();

                    for(int i = 0; i < godList.Count; ++i)
                    {
                        CgodParam godParam = Cserver.CreateGodParam(godList[i].id, 1);
                        long[] ruiList = godParam.ruiList;
                        for (int j = 0; j < ruiList.Length; ++j)
                        {
                            KindMasterData kind = Cserver.GetMasterKind(ruiList[j]);
                            // Kinds with fewer than two icon files are skipped both here and in
                            // Run, so the two checks agree on which icons exist.
                            if(kind != null && kind.iconFileId.Length >= 2)
                            {
                                CresourceManager.Instance.Load((int)kind.iconFileId[1], true);
                                _fileID.Add((int)kind.iconFileId[1]);
                            }
                        }
                    }
                }
                break;

            case eType.enemy:
                {
                    List<EnemyMasterData> enemyList = Cserver.GetMasterEnemyAll();
                    for(int i = 0; i < enemyList.Count; ++i)
                    {
                        // An enemy has a single kind, its master type, which SetBox also passes to
                        // the grid as a one-element list.
                        KindMasterData kind            = Cserver.GetMasterKind(enemyList[i].type);
                        if(kind != null && kind.iconFileId.Length >= 2)
                        {
                            CresourceManager.Instance.Load((int)kind.iconFileId[1], true);
                            _fileID.Add((int)kind.iconFileId[1]);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// アンロード.
    /// </summary>
    protected override void UnloadFile()
    {
        //コンフィグ.
        CloadManager.Instance.Unload();
        //データ.
        for (int i = 0; i < _fileID.Count; ++i)
        {
            CresourceManager.Instance.Unload(_fileID[i]);
        }
    }


    //-------------------------------------------------------
    /// <summary>
    /// 外部から呼ばれる場合に初期化データを送る.
    /// </summary>
    protected override void Begin()
    {
        Setting();
    }

    /// <summary>
    /// 処理.
    /// </summary>
    protected override void Run()
    {
        // Run is called every frame, and time holds this frame's elapsed time, which is added to
        // _time after the state handling.
        CguiBookBox gui = _stateMgr[0].GetGui((int)eGui.box) as CguiBookBox;
        float time = Ctime.GetUpdate();
        switch (_state)
        {
            case eState.start:
	            {
	                // In the start state icons are reapplied to every entry on every frame, so
	                // each entry takes whatever GetAsset returns on the current frame.
	                for (int i = 0; i < _num; ++i)
	                {
                        switch (_type)
                        {
                            case eType.god:
                                {
	                                // An owned god reads slot 0 (its iconResourceId file) and slot
	                                // 1 (its element resource) of load entry i, the pair SetBox
	                                // queued for enabled gods. Other entries show the placeholder
	                                // _icon, because their load entry holds only a dummy.
	                                if (gui.GetEnable(i))
	                                {
	                                    gui.SetItemIcon(i, CloadManager.Instance.GetAsset(i, 0) as Sprite);
	                                    gui.SetElementIcon(i, CloadManager.Instance.GetAsset(i, 1) as Sprite);
	                                }
	                                else
	                                {
	                                    gui.SetItemIcon(i, _icon);
	                                }
	                            }
                                break;

                            case eType.enemy:
                                {
	                                // Enemies always take slot 0 of entry i, whether or not the
	                                // entry is enabled.
	                                gui.SetItemIcon(i, CloadManager.Instance.GetAsset(i, 0) as Sprite);
                                }
                                break;
                        }

                        // Kind icons come from the files LoadFile preloaded, looked up by each
                        // kind's second icon file ID.
                        long[] ruiIds = gui.GetRuiId(i);
                        for (int j = 0; j < ruiIds.Length; ++j)
                        {
                            KindMasterData kind = Cserver.GetMasterKind(ruiIds[j]);
                            if(kind != null && kind.iconFileId.Length >= 2)
                            {
                                gui.SetRuiIcon(i, j, CresourceManager.Instance.GetAsset((int)kind.iconFileId[1]) as Sprite);
                            }
                        }
	                }

	                //----------------------------------------------------
					// プッシュされたボタンをチェック.
					//----------------------------------------------------
					// 顔を押された場合.
					int idx = gui.GetPushBoxIdx();
	                // GetPushBoxIdx returns -1 when no entry was tapped. A tapped entry opens
	                // details only if it is enabled.
	                if (idx != -1)
	                {
                        if (gui.GetEnable(idx))
                        {
                            switch (_type)
                            {
                                case eType.god:
                                    {
		                                // 進化ステータス要求.
		                                CgodStatus point = _coverBase[(int)eCoverBaseType.god] as CgodStatus;
		                                point.SetGodIdToMax(gui.GetID(idx));
		                            }
                                    break;

                                case eType.enemy:
                                    {
		                                // ボスステータス要求.
		                                CbossStatus point = _coverBase[(int)eCoverBaseType.boss] as CbossStatus;
		                                CenemyParam param = CenemyBox.Instance.GetParam(gui.GetID(idx));
		                                // Phase 2 asks the boss cover for its fully shown view.
		                                int phase = 2;
		                                point.SetBossID(param.enemyID, phase);
                                    }
                                    break;
                            }

		                    // Detail mode disables the pad and grid buttons and opens the cover at
		                    // index (int)_type, 0 for god and 1 for enemy. The detail state polls
		                    // that same index until it ends, then turns the buttons back on.
		                    SetState(eState.detail);
		                    _pad.SetBtnEnable(false);
		                    gui.EnableBtn(false);
		                    _coverBase[(int)_type].Open();
		                }
	                }

	                //----------------------------------------------------
	                // ソートが押された場合.
	                if (gui.GetSortPush() != -1)
	                {
	                    // The sort cover gets the same input lock as detail, and the sort state
	                    // lifts it when the cover ends.
	                    SetState(eState.sort);
	                    _pad.SetBtnEnable(false);
	                    gui.EnableBtn(false);
	                    _coverBase[(int)eCoverBaseType.sort].Open();
	                }
	                //----------------------------------------------------
		        }
                break;

            case eState.detail:
                if (_coverBase[(int)_type].IsEnd() == true)
                {
                    SetState(eState.start);
                    _pad.SetBtnEnable(true);
	                gui.EnableBtn(true);
                }
                break;

            case eState.btn:
                // After 0.2 seconds in this state, the flow is ended toward training_offering.
                if (_time > 0.2f)
                {
                    EndProc(eFlowList.training_offering, 0f, 0.25f, true);
                }
                break;

            case eState.request:
                if (IsEndServer() == true)
                {
                    EndProc(eFlowList.training_offering, 0f, 0.25f, true);

                    // Moving to end right after EndProc keeps EndProc from being called again on
                    // the next frame.
                    SetState(eState.end);
                }
                break;

            case eState.sort:
                if (_coverBase[(int)eCoverBaseType.sort].IsEnd() == true)
                {
                    Csort sort = _coverBase[(int)eCoverBaseType.sort] as Csort;
                    SetState(eState.start);
                    // Only a changed order rebuilds the grid; the pad and buttons come back either way.
                    if (sort.IsChange())
                    {
						SetBox();
                    }
                    _pad.SetBtnEnable(true);
                    gui.EnableBtn(true);
                }
                break;

            case eState.end:
                break;

            default:
                break;
        }
        // The time is added after the switch, so a SetState made this frame starts the new state's
        // count at this frame's time rather than 0.
        _time += time;
    }


	/// <summary>
	/// 座標計算.
	/// </summary>
    protected override void CalcGui()
    {
    }

    /// <summary>
    /// 各フローで終了処理.
    /// </summary>
    protected override void EndFlowProc()
    {
        // Stops CloadManager loading when the flow ends.
        CloadManager.Instance.Stop();
    }

	/// <summary>
	/// Must be called before the flow's Setting and LoadFile run, because both branch on _type.
	/// </summary>
	public static void SetType(eType type)
	{
		_type = type;
	}

    /// <summary>
    /// Rebuilds the grid from scratch: it sorts the entries, sets their count, marks which are
    /// enabled, and refills CloadManager with one load entry per grid index, in grid order. Setting
    /// calls it once, and the sort state calls it again after a changed sort.
    /// </summary>
    private void SetBox()
    {
        CguiBookBox gui = _stateMgr[0].GetGui((int)eGui.box) as CguiBookBox;

        List<GodMasterData> masterGodViewList = null;
        List<CenemyParam> enemyViewList = null;

        //個体はこの段階で見た目用の並び変えを行っておく.
        CenemyBox.Instance.Sort(0, eSortOrder.ascending);
        switch (_type)
        {
            case eType.god:
                {
                    CgodBox.Instance.GodUpdateSortDic();
                	masterGodViewList = Cserver.GetMasterGodAll();
                    // The view list is cleared and refilled from a second GetMasterGodAll result,
                    // then sorted.
                    GodUpdateSort(ref masterGodViewList, Cserver.GetMasterGodAll());
                    _num = masterGodViewList.Count;
                }
                break;

            case eType.enemy:
                {
                    enemyViewList = new List<CenemyParam>();
                    for (int i = 0; i < CenemyBox.Instance.GetParamCount(); ++i)
                    {
                        var param = CenemyBox.Instance.GetParam(i);
                        var master = Cserver.GetMasterEnemy(param.enemyID);
                        //終盤ボスは無視する.
                        if (master.dictionaryNo != 0)
                        {
                            enemyViewList.Add(param);
                        }
                    }
                    EnemyUpdateSort(ref enemyViewList);
                    _num = enemyViewList.Count;
                }
                break;
        }

        // The grid size must be set before SetEnable and SetInfo address entries by index.
        gui.InitSetObjectNum(_num);

        //ゴッドが居たら名前を変える.
        if(_type == eType.god)
        {
            for (int i = 0; i < CgodBox.Instance.GetParamCount(); ++i)
            {
                var godParam = CgodBox.Instance.GetParam(i);
                // For each owned god, its entry and every earlier evolution form are enabled.
                // Afterwards the god status cover is switched to dictionary mode.
                int index = masterGodViewList.FindIndex(GodMaster => GodMaster.id == godParam.godID);
                gui.SetEnable(index, true);
                CheckBefore(godParam.godID, masterGodViewList);
            }

            CgodStatus cgod = _coverBase[(int)eCoverBaseType.god] as CgodStatus;
            cgod.SetDictionary(true);
        }

        // Clears the previous load queue, so the i-th AddFileID call below lines up with index i
        // in Run's GetAsset(i, slot).
        CloadManager.Instance.Unload();
        for (int i = 0; i < _num; ++i)
        {
            switch (_type)
            {
                case eType.god:
					{
	                    GodMasterData masterGod = masterGodViewList[i];

	                    RarityMasterData masterRarity = Cserver.GetMasterRarity(masterGod.rarityId);
	                    var masterElement = Cserver.GetMasterElement(masterGod.elementId);
	                    CgodParam godParam = Cserver.CreateGodParam(masterGod.id, 1);
	                    // Rarity stars and the kind list from a level-1 param fill the entry, and
	                    // Run later reads the kind list back through GetRuiId.
	                    gui.SetInfo(i, masterGod.dictionaryNo, (int)masterGod.id, masterRarity.starNum, godParam.ruiList);

	                    if (gui.GetEnable(i))
	                    {
	                        // An owned god queues two files in one entry, its icon and then its
	                        // element's first resource, which become slots 0 and 1 in Run.
	                        CloadManager.Instance.AddFileID((int)masterGod.iconResourceId, (int)masterElement.resourceId[0]);
	                    }
						else
						{                    
							// ダミーで.
	                        CloadManager.Instance.AddFileID(0);
						}
	                }
                    break;

                case eType.enemy:
					{
	                    EnemyMasterData masterEnemy = Cserver.GetMasterEnemy(enemyViewList[i].enemyID);

						// Resourceの一枚目はUIサイズ用.
                        gui.SetInfo(i,enemyViewList[i].dictionaryNo, enemyViewList[i].enemyID, 0, new long[]{ masterEnemy.type } );
                        // An enemy entry is enabled only when its downCount is above 0. Its star
                        // count is passed as 0 and its kind list holds just the master type.
                        gui.SetEnable(i, (enemyViewList[i].downCount > 0) ? true : false);
	                    // Enemies with fewer than two resources get a dummy entry, so every later
	                    // index stays aligned with the grid.
	                    if (masterEnemy.resourceId.Length >= 2)
	                    {
	                        CloadManager.Instance.AddFileID((int)masterEnemy.resourceId[1]);
	                    }
						else
						{                    
							// ダミーで.
	                        CloadManager.Instance.AddFileID(0);
						}
	                }
                    break;
            }
        }
        // Loading starts only after every entry has been queued.
        CloadManager.Instance.InitSetLoadNum(25, true);
        CloadManager.Instance.StartLoad();
    }

    //----------------------------------------------------
    // ソート.
    //----------------------------------------------------
    /// <summary>
    /// ソートをかける.
    /// </summary>
    /// <param name="godViewList">God view list.</param>
    /// <param name="godList">God list.</param>
    public void GodUpdateSort(ref List<GodMasterData> godViewList, List<GodMasterData> godList)
    {
        // Orders godViewList by the selected god_dictionary key, sortTable[sortNo], after
        // refilling it from godList. List.Sort is not stable, so compareSort ends every chain with
        // dictionaryNo to give ties a fixed order.
        CsortParam sortData = CsortState.GetParam(CsortState.eType.god_dictionary);

        godViewList.Clear();
        foreach (GodMasterData param in godList)
        {
            godViewList.Add(param);
        }

        godViewList.Sort(
           (param1, param2) =>
           {
               return compareSort(param1, param2, sortData.sortTable[sortData.sortNo]);
           }
        );
    }

    /// <summary>
    /// Returns a negative value when param1 should come first for the given key. Keys 3, 8, 9, 10
    /// and 13 put higher values first by subtracting param1 from param2. Keys 4, 5, 6, 7 and 14 put
    /// lower values first. Any other key, such as 2 or 12, returns 0 and leaves the order to
    /// compareSort's fallbacks.
    /// </summary>
    private int compare(GodMasterData param1, GodMasterData param2, int type)
    {
        int result = 0;
        RarityMasterData masterRarity1 = null;
        RarityMasterData masterRarity2 = null;
        
        switch (type)
        {
            //レア度.
            case 3:
                masterRarity1 = Cserver.GetMasterRarity(param1.rarityId);
                masterRarity2 = Cserver.GetMasterRarity(param2.rarityId);
                // Example: 5 stars against 3 stars gives 3 - 5 = -2, so the 5-star god comes
                // first.
                result = masterRarity2.starNum - masterRarity1.starNum;
                break;

            case 4:
                masterRarity1 = Cserver.GetMasterRarity(param1.rarityId);
                masterRarity2 = Cserver.GetMasterRarity(param2.rarityId);
                result = masterRarity1.starNum - masterRarity2.starNum;
                break;

            case 5:
                result = (int)(param1.elementId - param2.elementId);
                break;

            case 6:
                result = (int)(param1.strId - param2.strId);
                break;

            case 7:
                result = (int)(param1.coopStrId - param2.coopStrId);
                break;

            case 8:
                result = (int)(param2.hpMax - param1.hpMax);
                break;

            case 9:
                result = (int)(param2.defMax - param1.defMax);
                break;

            case 10:
                result = (int)(param2.speedMax - param1.speedMax);
                break;

            case 11:
                // For each god, key 11 picks the lowest-ID ability whose type is 0. Gods that have
                // such an ability come before gods without one. Two gods that both have one are
                // ordered by ascending ability ID, and two without one compare equal.
                AbilityMasterData compare1Ability = null;
                AbilityMasterData compare2Ability = null;
                for(int i=0; i < param1.abilityId.Length; ++i){
                	AbilityMasterData master = Cserver.GetMasterAbility(param1.abilityId[i]);
					if(master != null && (int)master.type == 0)
					{
                    	if(compare1Ability != null)
                    	{
                        	if(compare1Ability.id > master.id)
                        	{
                            	compare1Ability = master;
                        	}
                    	}
                    	else
                    	{
                        	compare1Ability = master;  
						}                  
                    }
                }
                for(int i=0; i < param2.abilityId.Length; ++i){
                	AbilityMasterData master = Cserver.GetMasterAbility(param2.abilityId[i]);
					if(master != null && (int)master.type == 0)
					{
                    	if(compare2Ability != null)
                    	{
                        	if(compare2Ability.id > master.id)
                        	{
                            	compare2Ability = master;
                        	}
                    	}
                    	else
                    	{
                        	compare2Ability = master;  
						}                  
                    }
                }
                if(compare1Ability != null && compare2Ability == null)
                {
                    result = -1;
                }
                else if(compare1Ability == null && compare2Ability != null)
                {
                    result = 1;
                }
                else if(compare1Ability != null && compare2Ability != null)
                {
                    result = (int)(compare1Ability.id - compare2Ability.id);
                }
                break;

            case 13:
                result = param2.moveType - param1.moveType;
                break;

            case 14:
                result = param1.dictionaryNo - param2.dictionaryNo;
                break;
        }

        return result;
    }

    /// <summary>
    /// Applies the key, then up to three tie-breakers. Example for key 8: equal hpMax falls to
    /// element order (5), then to rarity descending (3), then to dictionaryNo (14). Key 5 ties go
    /// to rarity, which the second stage repeats, then to dictionaryNo. Key 14 uses no fallback
    /// beyond itself.
    /// </summary>
    private int compareSort(GodMasterData param1, GodMasterData param2, int type)
    {
        int result = 0;
        result = compare(param1, param2, type);
        if (result == 0)
        {
            switch (type)
            {
                case 3:
                case 4:
                case 8:
                case 9:
                case 10:
                case 12:
                case 13:
                    result = compare(param1, param2, 5);
                    break;

                case 5:
                case 6:
                case 7:
                case 11:
                    result = compare(param1, param2, 3);
                    break;

                case 14:
                    break;
            }
        }

        if (result == 0)
        {
            switch (type)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                    result = compare(param1, param2, 3);
                    break;
            }
        }

        if (result == 0)
        {
            result = compare(param1, param2, 14);
        }
        return result;
    }

    /// <summary>
    /// Sorts the given list in place by the selected enemy_dictionary key. Unlike the god version,
    /// the list is not refilled first.
    /// </summary>
    public void EnemyUpdateSort(ref List<CenemyParam> enemyViewList)
    {
        CsortParam sortData = CsortState.GetParam(CsortState.eType.enemy_dictionary);
        enemyViewList.Sort(
           (param1, param2) =>
           {
               return compareSort(param1, param2, sortData.sortTable[sortData.sortNo]);
           }
        );
    }

    /// <summary>
    /// Key 15 orders by ascending type, keys 8 and 9 put higher hp or def first, and key 14 orders
    /// by dictionaryNo. Any other key returns 0.
    /// </summary>
    private int compare(CenemyParam param1, CenemyParam param2, int type)
    {
        int result = 0;
        switch (type)
        {
            case 15:
                result = param1.type - param2.type;
                break;

            case 8:
                result = (int)(param2.hp - param1.hp);
                break;

            case 9:
                result = (int)(param2.def - param1.def);
                break;

            case 14:
                result = (int)(param1.dictionaryNo - param2.dictionaryNo);
                break;
        }

        return result;
    }

    /// <summary>
    /// Any tie, including one from an unknown key, falls back to dictionaryNo.
    /// </summary>
    private int compareSort(CenemyParam param1, CenemyParam param2, int type)
    {
        int result = 0;
        result = compare(param1, param2, type);
        if (result == 0)
        {
            result = compare(param1, param2, 14);
        }
        return result;
    }
}
