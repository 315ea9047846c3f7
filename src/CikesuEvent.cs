/*
 * Shows the board for the event tied to the current area top and runs its menus as a frame-driven
 * state machine. RequestServer asks for the event list; LoadFile picks the event whose area top id
 * matches CmenuStatus.ikesuTopId, works out a season index from its start and end times, and loads
 * that season's display resources, recording each id for UnloadFile. Setting either shows an error
 * dialog that leads home when no event matched, or fills the GUI for the season and requests the
 * event detail. Run handles buttons, the reward list, the ranking and its player-detail overlays,
 * and once, after the server finishes with _Request still false, applies the points and next
 * reward from the detail.
 */
#define TEST_LOG
using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;


/// <summary>
/// 挑戦会場ボードフロー
/// </summary>
public class CikesuEvent : CflowBase
{

    //! ステート
    enum eState
    {
        /// <summary>
        /// non is the state before Setting; select waits for buttons, the *_wait states wait on a
        /// request or on the ranking closing, the *_back states reopen a cover once overlays close,
        /// and flow ends the screen.
        /// </summary>
        non = -1
        , select
        , reward_wait
        , rank_wait
        , rank_back
        , god_wait
        , chara_wait
        , deck_wait
        , deck
        , deck_back
        , error
        , flow
        , end
    }
    //! GUI
    enum eGui
    {
        /// <summary>
        /// Only top is used; its GUI is cast to CguiIeAll.
        /// </summary>
        top = 0,
        num
    }
    //! カバー
    enum eCover
    {
        /// <summary>
        /// Indexes into _coverBase for the overlay screens this flow opens.
        /// </summary>
        web = 0,
        reward,
        rank,
        god,
        chara,
        deck,
    }

    /// <summary>
    /// ステートタイプ
    /// </summary> 
    enum eStateType
    {
        main = 0                                  //!< メイン

    }

    // 入力振り分け用情報
    [SerializeField]
    private prironor.ui.CmtUIEventSystem[] _input = null;
    /// <summary>
    /// Scroll pad driven by _input[1]; _input[0] is the main menu input, so _input needs at least
    /// two entries.
    /// </summary>
    [SerializeField]
    private CbuttonCtrl _pad = null;

    /// <summary>
    /// Resource ids loaded in LoadFile, each unloaded once in UnloadFile; created anew at each
    /// load.
    /// </summary>
    private List<int> _fileID = null;

    eState _state = eState.non;
    float _time = 0.0f;

    /// <summary>
    /// Stays false until the event detail has been applied once in Run; the error path sets it true
    /// so that block never runs.
    /// </summary>
    bool _Request = false;

    /// <summary>
    /// Season index used to pick resources in LoadFile: 0 before the event, 1 while it runs, 2
    /// after it ends.
    /// </summary>
    int _season = 0;

    /// <summary>
    /// True only when LoadFile found an event matching the current area top; false sends Setting to
    /// the error dialog.
    /// </summary>
    bool _exist = false;

    eFlowList _NextFlow = eFlowList.non;

    EventMasterData _EventMaster = null;
    EventDisplayDetailMasterData _DetailMaster = null;

    /// <summary>
    /// First reward of the next point threshold, taken from the event detail; its icon is loaded in
    /// Run and unloaded in UnloadFile.
    /// </summary>
    RewardData _NextReward = null;
    EventData _EventData = null;

    /// <summary>
    /// Ranking row the player last pressed; the god, chara and deck states read their data from it.
    /// </summary>
    CrankingData _userData = null;

    //ステート
    void SetState(eState state) { _state = state; _time = 0.0f; }

    //セッティング.
    void Setting()
    {
        _stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.top, _input[0]);

        _pad.SetEventSystem(_input[1]);
        // Sets the scroll pad's power length to 600.
        _pad.SetPowerLength(600f);

        SetMainMenuInput(_input[0]);
        SetScrollInput(_input[1]);

        _stateMgr[(int)eStateType.main].SetState((int)eGui.top);

        // With no matching event, only the dialog is set up: the state becomes error and FadeIn,
        // the GUI fill and the detail request are skipped.
        if (_exist == false)
        {
            sDlgConvBtnInfo[] btn = new sDlgConvBtnInfo[] { new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.home, CguiGaBtnDlg.eTexture.yellow) };

            SetState(eState.error);
            ClearDialogInfo((int)eDlgIdx.normal);
            RequestDialog((int)eDlgIdx.normal, CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(425L), btn);
            StartDialog((int)eDlgIdx.normal, -900f);
            _Request = true;

            return;
        }

        FadeIn();

        SetState(eState.select);


        if (Cserver.eventResponse != null)
        {
            EventDisplayDetailMasterData disp = _DetailMaster;

            // Default when the event data is missing; otherwise chosen from the start and end
            // times below.
            CguiIeAll.eSeason season = CguiIeAll.eSeason.now;
            
            if (disp != null)
            {
                CguiIeAll gui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.top) as CguiIeAll;
                CguiIeBtnSet btn = gui.GetBtnSet();

                if (_EventMaster != null)
                {
                    // Types other than point and ranking leave the GUI type unchanged.
                    switch (disp.type)
                    {

                        case elrinex.entity.eEventDisplayType.point:
                            gui.SetType(CguiIeAll.eType.point);
                            break;

                        case elrinex.entity.eEventDisplayType.ranking:
                            gui.SetType(CguiIeAll.eType.ranking);
                            break;
                    }

                    string endText = string.Empty;

                    if (_EventData != null)
                    {
                        // A positive startTime means the event has not begun; a non-positive
                        // endTime means it has ended; otherwise endTime is treated as seconds
                        // left.
                        if (_EventData.startTime > 0)
                        {
                            season = CguiIeAll.eSeason.before;
                            endText = LorvariaHttp.GetJapanDateTime(_EventMaster.startDate).ToString("yyyy/M/d  H:mm");
                        }
                        else if(_EventData.endTime <= 0)
                        {
                            season = CguiIeAll.eSeason.after;
                            endText = string.Empty;
                        }
                        else
                        {
                            // Integer division truncates. Example: endTime 1800 gives hour 0, so
                            // 30 minutes is shown; 5400 gives hour 1; 180000 gives hour 50, shown
                            // as 2 days.
                            long hour = _EventData.endTime / 60 / 60;

                            endText = Cserver.GetMasterTextText(461);
                            
                            if(hour <= 0)
                            {
                                endText = endText + (_EventData.endTime / 60).ToString() + Cserver.GetMasterTextText(297);
                            }
                            else if(hour < 24)
                            {
                                endText = endText + hour + Cserver.GetMasterTextText(298);
                            }
                            else
                            {
                                hour = hour / 24;

                                endText = endText + hour + Cserver.GetMasterTextText(299);
                            }

                        }
                    }

                    gui.SetTime(endText, season);

                    // The telop list is used only when it has an entry per season.
                    if (disp.telopId.Length >= 3)
                    {
                        SetTelopID((int)disp.telopId[(int)season]);
                    }
                }


                if (disp.eventTitleResourceId.Length > 0)
                {
                    // Sprite slot 0 is the title and slot 2 the detail, each picked by the current
                    // season.
                    gui.SetSprite(0, CresourceManager.Instance.GetAsset((int)disp.eventTitleResourceId[(int)season]) as Sprite);
                }

                if (disp.eventDetailResourceId.Length > 0)
                {
                    gui.SetSprite(2, CresourceManager.Instance.GetAsset((int)disp.eventDetailResourceId[(int)season]) as Sprite);
                }

                GameObject bg = null;

                if (disp.eventBgResourceId.Length > 0)
                {
                    bg = CresourceManager.Instance.GetAsset((int)disp.eventBgResourceId[(int)season]) as GameObject;
                }

                if (bg != null)
                {
                    // A copy of the loaded prefab is used as the background, drawn at 0.6 alpha.
                    bg = UnityEngine.Object.Instantiate(bg) as GameObject;

                    CguiAe ae = bg.GetComponent<CguiAe>();

                    ae.SetMasterColor(new Color(1, 1, 1, 0.6f));

                    _flowMgr.SetBgObject(ae);
                }

                if (disp.areaIconResourceId.Length > 0)
                {
                    // The second argument is true whenever the event is not currently running.
                    btn.SetIkesuIcon(CresourceManager.Instance.GetAsset((int)disp.areaIconResourceId[(int)season]) as Sprite, 
                                    (season != CguiIeAll.eSeason.now) );
                }


                if (disp.gachaIconResourceId.Length > 0)
                {
                    btn.SetGachaIcon(CresourceManager.Instance.GetAsset((int)disp.gachaIconResourceId[(int)season]) as Sprite , false);
                }
                else
                {
                    btn.SetGachaIcon(null, false);
                }

                // Two ticket slots. A slot past the end of itemId is cleared with a null icon, id
                // 0 and count -1; a slot whose id is 0 or has no master record is left as it was.
                for (int i = 0; i < 2; ++i)
                {
                    if (disp.itemId.Length > i)
                    {
                        if (disp.itemId[i] != 0)
                        {
                            ItemMasterData item = Cserver.GetMasterItem(disp.itemId[i]);

                            if (item != null)
                            {
                                 int num = CitemBox.Instance.GetItemNum((int)disp.itemId[i]);

                                btn.SetTicket(i, CresourceManager.Instance.GetAsset((int)item.iconFileId) as Sprite, disp.itemId[i] , num);
                            }
                        }
                    }
                    else
                    {
                        btn.SetTicket(i, null, 0 , -1);
                    }
                }

                btn.SetDuration(_DetailMaster.endGachaIcon);
                btn.SetCampaign(null);

                // An id of 0 means no rule page, so the rule button is hidden.
                if (_DetailMaster.ruleUrlId == 0)
                {
                    gui.HideRuleBtn();
                }
            }
        }

        // The detail response is handled in Run's block guarded by _Request.
        Cserver.RequestEventDetail(_EventMaster.id);

    }

    //初期化
    protected override void Init()
    {
        // Registers this instance under ikesu_top; Term detaches the same key.
        _flowMgr.AttachFlow(eFlowList.ikesu_top, this);
    }

    //解放
    protected override void Term()
    {
        _flowMgr.DetachFlow(eFlowList.ikesu_top);
    }

    //開始
    protected override void Begin()
    {
        Setting();

    }
    
    //実行
    protected override void Run()
    {
        // The GUI and covers are looked up again every frame.
        CguiIeAll gui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.top) as CguiIeAll;
        CguiIeBtnSet btn = gui.GetBtnSet();
        CguiIeNext next = gui.GetNextSet();

        CeventReward    reward   =   _coverBase[(int)eCover.reward] as CeventReward;
        CeventRanking   ranking  =   _coverBase[(int)eCover.rank] as CeventRanking; 

        CrankingDeck dlgDeck = _coverBase[(int)eCover.deck] as CrankingDeck;
        CgodStatus god = null;
        CcharaStatus chara = null;

        CgodParam g = null;
        CcharaParam c = null;

        switch (_state)
        {
            case eState.select:
                int pushBtn = gui.GetPushBtn();

                switch (pushBtn)
                {
                    case (int)CguiIeAll.eBtn.rank:

                        // Rank and reward buttons are ignored while a server request is still
                        // running.
                        if (IsEndServer())
                        {
                            ranking.Open();
                            SetState(eState.rank_wait);
                        }
                        break;

                    case (int)CguiIeAll.eBtn.reward:
                        if (IsEndServer())
                        {
                            // Tabs are the point reward types plus the ranking reward groups, e.g.
                            // 2 types and 1 group give 3 tabs.
                            int tabNum = _EventMaster.rewardType.Length;

                            tabNum += _EventMaster.rankingRewardGroupId.Length;

                            reward.SetEventMasterData(_EventMaster);
                            reward.SetTabNum(tabNum);

                            int her = reward.GetTab();

                            // Requests the list for the current tab; reward_wait opens the cover
                            // once it arrives.
                            Cserver.RequestEventRewardList(_EventMaster.id, reward.GetGroupType(), her);

                            SetState(eState.reward_wait);
                        }
                        break;
                    case (int)CguiIeAll.eBtn.team:
                        _NextFlow = eFlowList.deck_edit;
                        SetState(eState.flow);
                        break;
                    case (int)CguiIeAll.eBtn.ikesu:
                        // The ikesu flow reads the event id and the first area type from
                        // CmenuStatus.
                        CmenuStatus.eventId = (int)_EventMaster.id;
                        CmenuStatus.ikesuType = (int)_EventMaster.areaTypeId[0];
                        _NextFlow = eFlowList.ikesu;
                        SetState(eState.flow);
                        btn.PlayIkBtn();
                        break;
                    case (int)CguiIeAll.eBtn.gacha:
                        Cgacha.SetGachaId(_DetailMaster.gachaId);
                        _NextFlow = eFlowList.gacha;
                        SetState(eState.flow);
                        break;
                    case (int)CguiIeAll.eBtn.rule:

                        // Opens the rule page in the web view cover without leaving the select
                        // state.
                        CwebViewManager web = _coverBase[(int)eCover.web] as CwebViewManager;

                        web.SetUrlId(_DetailMaster.ruleUrlId);
                        web.Open();
                        break;
                }
                break;


            case eState.reward_wait:

                if (IsEndServer())
                {
                    reward = _coverBase[(int)eCover.reward] as CeventReward;
                    reward.Open();
                    SetState(eState.select);
                }
                break;

            case eState.rank_wait:

                // Waits for the ranking cover to close; a pushIdx below 0 means it closed without
                // a row button.
                if (ranking.IsEnd())
                {
                    int pushIdx = ranking.pushIdx;

                    if (pushIdx >= 0)
                    {
                        _userData = ranking.GetUserData(pushIdx);

                        switch (ranking.pushType)
                        {
                            case (int)CguiIEWplayerData.eBtn.board:
                                // The board button fetches that player's deck from the server
                                // before showing it.
                                Cserver.RequestEventUserDetail(_EventMaster.id, _userData.id);

                                SetState(eState.deck_wait);
                                break;

                            case (int)CguiIEWplayerData.eBtn.icon_god:
                                SetState(eState.god_wait);
                                break;

                            case (int)CguiIEWplayerData.eBtn.icon_chara:
                                SetState(eState.chara_wait);
                                break;
                        }

                        // Keeps the ranking's contents so rank_back can reopen it as it was.
                        ranking.SetKeep(true);
                    }
                    else
                    {
                        SetState(eState.select);
                    }
                }

                break;

            case eState.deck_wait:
                if (IsEndServer())
                {
                    // If the response lacks user detail data, the state stays deck_wait.
                    if (Cserver.eventResponse != null && Cserver.eventResponse.eventUserDetailData != null)
                    {
                        dlgDeck.SetDeckInfo(_userData.id, _userData.name, Cserver.eventResponse.eventUserDetailData.godData, Cserver.eventResponse.eventUserDetailData.studentData);

                        dlgDeck.Open();
                        SetState(eState.deck);
                    }
                }
                break;

            case eState.deck:
                if (dlgDeck.IsEnd())
                {
                    SetState(eState.rank_back);
                }
                else
                {
                    god = _coverBase[(int)eCover.god] as CgodStatus;

                    // Picking a god or character in the deck dialog closes the deck and opens that
                    // status cover; deck_back reopens the deck afterwards.
                    g = dlgDeck.GetDispGodStatus();

                    if (g != null)
                    {
                        dlgDeck.Close();
                        god.SetGodParam(g);
                        god.Open();

                        SetState(eState.deck_back);
                    }

                    chara = _coverBase[(int)eCover.chara] as CcharaStatus;

                    c = dlgDeck.GetDispCharaStatus();

                    if (c != null)
                    {
                        dlgDeck.Close();
                        chara.SetCharaParam(c);
                        chara.Open();

                        SetState(eState.deck_back);
                    }

                }

                break;

            case eState.deck_back:

                // The deck dialog returns only after both status covers have closed.
                if (_coverBase[(int)eCover.god].IsEnd() && _coverBase[(int)eCover.chara].IsEnd())
                {
                    dlgDeck.Open();
                    SetState(eState.deck);
                }

                break;

            case eState.god_wait:

                god = _coverBase[(int)eCover.god] as CgodStatus;

                // Icon taps on a ranking row open the status cover straight from that row's data,
                // without a request.
                g = _userData.gp;
                god.SetGodParam(g);
                god.Open();
                SetState(eState.rank_back);

                break;

            case eState.chara_wait:
                chara = _coverBase[(int)eCover.chara] as CcharaStatus;

                c = _userData.cp;
                chara.SetCharaParam(c);
                chara.Open();
                SetState(eState.rank_back);

                break;

            case eState.rank_back:

                // Reopens the ranking only once the deck, god and chara covers are all closed.
                if (dlgDeck.IsEnd() && _coverBase[(int)eCover.god].IsEnd() && _coverBase[(int)eCover.chara].IsEnd())
                {
                    ranking.Open();
                    SetState(eState.rank_wait);
                }

                break;


            case eState.error:

                // Closing the no-event dialog sends the player home.
                if (IsEndErrorDialog())
                {
                    
                    _NextFlow = eFlowList.home;
                    SetState(eState.flow);
                }

                break;

            case eState.flow:

                // Starts the transition with a 0.3 fade, then parks in end so it is called once.
                EndProc(_NextFlow, 0.3f);
                SetState(eState.end);

                break;

            case eState.end:
                break;
        }

        // Runs on the first frame a request has finished while _Request is false, normally the
        // event detail asked for in Setting.
        if (IsEndServer() && _Request == false)
        {

            if (Cserver.eventResponse != null)
            {
                EventDetailData det = Cserver.eventResponse.eventDetailData;
                
                if (det != null)
                {
                    int pointNum = 0;
                    if(det.nextPointRewardData.Count > 0)
                    {
                        EventPointRewardMasterData point = Cserver.GetMasterEventPointReward(det.nextPointRewardData[0].eventRewardId);

                        if (point != null)
                        {
                            // Points still needed for the next reward, e.g. a 500-point reward
                            // with 320 points held gives 180; stays 0 if the reward master is
                            // missing.
                            pointNum = point.point - det.point;
                        }

                        if (det.nextPointRewardData[0].rewardData.Count > 0)
                        {
                            _NextReward = det.nextPointRewardData[0].rewardData[0];

                            CmenuUtility.LoadRewardDataIcon(_NextReward);
                        }
                    }

                    gui.SetParam(det.point, pointNum, det.ranking);
                    reward.SetCount(det.point, det.ranking);
                    ranking.SetEvent( _EventMaster.id ,(int)det.ranking);

                    // With no points left to earn, the next-reward display is set with no item.
                    if(pointNum == 0)
                    {
                        next.SetItem();
                    }
                }
            }

            // Set even when no response arrived, so this block runs once per flow.
            _Request = true;
        }


        // Until the next-reward sprite has finished, its icon is rebuilt every frame from the
        // reward data.
        if (_NextReward != null)
        {
            if (next.EndSprite() == false)
            {
                CguiCoIcnAll.eIconType type = CguiCoIcnAll.eIconType.non;
                int rewardType = CmenuUtility.GetRewardDataType(_NextReward);
                int start = 0;
                // Orb rewards show the gem icon and gift rewards the gift icon; any other reward
                // type is cast directly to an icon type.
                switch (rewardType)
                {
                    case (int)CmenuUtility.eRewardDlgType.orb:
                        type = CguiCoIcnAll.eIconType.gem;
                        break;

                    case (int)CmenuUtility.eRewardDlgType.gift:
                        type = CguiCoIcnAll.eIconType.gift;
                        break;

                    default:
                        type = (CguiCoIcnAll.eIconType)rewardType;
                        break;
                }

                if (type == CguiCoIcnAll.eIconType.god)
                {
                    // Only god rewards carry a star count.
                    start = CmenuUtility.GetRewardDataStarNum(_NextReward);
                }

                int num = CmenuUtility.GetRewardDataNum(_NextReward);

                // A reward of type non is shown with a count of 0.
                if (CmenuUtility.GetRewardDataType(_NextReward) == (int)CmenuUtility.eRewardDlgType.non)
                {
                    num = 0;
                }

                next.SetItem(CmenuUtility.GetRewardDataIcon(_NextReward), (int)CmenuUtility.GetRewardDataMasterId(_NextReward), num, type, start);
            }

            next.SetElement(CmenuUtility.GetRewardDataElement(_NextReward));
        }


        _time += Ctime.GetUpdate();
    }

    //ファイル読み込み
    protected override void LoadFile()
    {
        // A new list on each load, so UnloadFile releases only what this load added.
        _fileID = new List<int>();

        if (Cserver.eventResponse != null)
        {
            _exist = false;

            // Takes the first event whose master exists and whose area top id matches; a
            // non-matching master may remain in _EventMaster, but _exist stays false and the
            // method returns.
            for(int i = 0; i <Cserver.eventResponse.eventData.Count; ++i)
            {
                long id = Cserver.eventResponse.eventData[i].eventId;
                _EventMaster = Cserver.GetMasterEvent(id);

                if (_EventMaster == null)
                {
                    continue;
                }

                if (CmenuStatus.ikesuTopId == _EventMaster.areaTopId)
                {
                    _EventData = Cserver.eventResponse.eventData[i];

                    _exist = true;
                    break;
                }
            }

            if (_exist == false)
            {
                return;
            }
        }

        if (_EventMaster != null)
        {
            // Same season rule as Setting: a positive startTime is before, a non-positive endTime
            // is after, otherwise running.
            _season = 1;

            if (_EventData.startTime > 0)
            {
                _season = 0;
            }
            else if (_EventData.endTime <= 0)
            {
                _season = 2;
            }

            EventDisplayDetailMasterData detailMaster = Cserver.GetMasterEventDisplayDetail(_EventMaster.eventDetailId);

            if (detailMaster != null)
            {



                // Each display resource is loaded for the current season only and recorded for
                // unloading.
                if (detailMaster.eventTitleResourceId.Length > 0)
                {
                    CresourceManager.Instance.Load((int)detailMaster.eventTitleResourceId[_season], true);
                    _fileID.Add((int)detailMaster.eventTitleResourceId[_season]);
                }

                if (detailMaster.eventDetailResourceId.Length > 0)
                {
                    CresourceManager.Instance.Load((int)detailMaster.eventDetailResourceId[_season], true);
                    _fileID.Add((int)detailMaster.eventDetailResourceId[_season]);
                }

                if (detailMaster.areaIconResourceId.Length > 0)
                {
                    CresourceManager.Instance.Load((int)detailMaster.areaIconResourceId[_season], true);
                    _fileID.Add((int)detailMaster.areaIconResourceId[_season]);
                }

                if (detailMaster.gachaIconResourceId.Length > 0)
                {
                    CresourceManager.Instance.Load((int)detailMaster.gachaIconResourceId[_season], true);
                    _fileID.Add((int)detailMaster.gachaIconResourceId[_season]);
                }

                if (detailMaster.eventBgResourceId.Length > 0)
                {
                    CresourceManager.Instance.Load((int)detailMaster.eventBgResourceId[_season], true);
                    _fileID.Add((int)detailMaster.eventBgResourceId[_season]);
                }

                // Loads the icon of every non-zero ticket item with a master record.
                for (int i = 0; i < detailMaster.itemId.Length; ++i)
                {
                    if (detailMaster.itemId[i] != 0)
                    {
                        ItemMasterData item = Cserver.GetMasterItem(detailMaster.itemId[i]);

                        if (item != null)
                        {
                            CresourceManager.Instance.Load((int)item.iconFileId, true);
                            _fileID.Add((int)item.iconFileId);
                        }
                    }
                }

                // Left null when no display detail exists, in which case Setting skips the GUI
                // fill.
                _DetailMaster = detailMaster;
            }
        }
    }

    //ファイル解放
    protected override void UnloadFile()
    {

        // Releases exactly the ids recorded by LoadFile.
        for (int i = 0; i < _fileID.Count; ++i)
        {
            CresourceManager.Instance.Unload(_fileID[i]);
        }

        if (_NextReward != null)
        {
            // Releases the next-reward icon loaded in Run.
            CmenuUtility.UnloadRewardDataIcon(_NextReward);
        }
    }

    protected override void LateRun()
    {
    }
    protected override void CalcGui()
    {
    }

    protected override void EndFlowProc()
    {

    }

    /// <summary>
    /// Reports the flow as ready to end with no extra wait.
    /// </summary>
    protected override bool IsEndFlow()
    {
        return true;

    }

    protected override void RequestServer()
    {
        // LoadFile scans the event list in Cserver.eventResponse.eventData for the matching area.
        Cserver.RequestEventList();
    }

    protected override void SettingServerInfo()
    {
    }
}
