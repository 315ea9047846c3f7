/*
 * Runs a screen where the player scrolls a wrapping horizontal row of area buttons, taps one and
 * leaves for the matching play flow. Side covers show a schedule, web pages and boss details.
 * Setting builds the row from the area-top server response, using the icons LoadFile loaded. Run
 * then drives a state machine every frame. Once the server requests finish, Run works out area
 * availability, requests banners and attaches banner art to the row. Every loaded resource id goes
 * into _fileID so that UnloadFile can release it.
 */
using System.Collections.Generic;
using UnityEngine;

using tect;

using mt.net;

using elrinex;
using elrinex.entity;

public class CikesuTop : CflowBase
{
    [SerializeField]
    private prironor.ui.CmtUIEventSystem[] _input;
    [SerializeField]
    private CbuttonCtrl _pad;

    private List<AreaBannerMasterData> _bannerMaster;
    private List<AreaTopData> _areaTopData;
    private int _btnNum;
    /// <summary>
    /// Scroll span of the row, equal to button count times cMoveX. _x is kept wrapped into the
    /// range 0 to _xMax.
    /// </summary>
    private float _xMax;
    private float _x;
    /// <summary>
    /// _touchStart is the pad x where the current drag began, and _touchPos is the last sampled x.
    /// Once they differ by 30 or more, the row buttons are disabled so that a drag is not read as a
    /// tap.
    /// </summary>
    private float _touchPos;
    private float _touchStart;
    private float _move;
    /// <summary>
    /// Ids of every resource this flow loads (area icons and banner images), released together in
    /// UnloadFile.
    /// </summary>
    private List<int> _fileID;
    /// <summary>
    /// Index of the button chosen for the transition. It stays -1 until an unlocked button is
    /// tapped.
    /// </summary>
    private int _btn;
    /// <summary>
    /// True while a drag is in progress, so the first touch sample of a drag sets both touch
    /// fields.
    /// </summary>
    private bool _start;
    private eState _state;
    /// <summary>
    /// Seconds since the last SetState, used to keep schedule_end waiting for at least 0.21 s.
    /// </summary>
    private float _time;
    /// <summary>
    /// Set once the banner request has been sent, which also makes that block run only once.
    /// </summary>
    private bool _endRequestIkesu;
    /// <summary>
    /// True when no GameTime area in the response can be played. It selects the Limit banner for
    /// event entries.
    /// </summary>
    private bool _limitEmpty;
    private bool _hideSchedule;

    /// <summary>
    /// Width of one button step. Positions snap to multiples of this value.
    /// </summary>
    private const float cMoveX = 100f;
    private const float cFlick = 1f;

    public CikesuTop() { }

    private enum eCover
    {
        web,
        schedule,
        boss
    }

    private enum eGui
    {
        top,
        schedule,
        num
    }

    private enum eState
    {
        non = -1,
        select,
        anim,
        web,
        schedule,
        end,
        schedule_end,
        boss
    }

    private enum eStateType
    {
        main,
    }

	/// <summary>
	/// Resets the state timer on every change. In first-gate-only mode it also hides the schedule
	/// GUI again on each change, so the hide holds across states.
	/// </summary>
	private void SetState(eState state)
    {
        _state = state;
        _time = 0f;

        if (_hideSchedule)
        {
            _stateMgr[(int)eStateType.main].SetDraw((int)eGui.schedule, false);
        }
    }

    private void Setting()
    {
        _stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.top, _input[0]);
        _stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.schedule, _input[0]);
        _pad.SetEventSystem(_input[1]);

        SetMainMenuInput(_input[0]);
        SetScrollInput(_input[1]);

        _stateMgr[(int)eStateType.main].SetState((int)eGui.top, false);

        // In the first-gate-only case the schedule buttons are also disabled, and the flag keeps
        // the schedule GUI hidden.
        if (IsOnlyFirstGate())
        {
            CguiAe ae = _stateMgr[(int)eStateType.main].GetGui((int)eGui.schedule) as CguiAe;
            ae.GetMenuCtrl().SetBtnEnableAll(false);

            _hideSchedule = true;
        }

        FadeIn();
        SetState(eState.select);

        List<AreaTopData> areaTop = Cserver.areaResponse.areaTopData;
        _areaTopData = new List<AreaTopData>(areaTop);
        _btnNum = areaTop.Count;
        _xMax = _btnNum * cMoveX;

        CguiIkMnTop top = _stateMgr[(int)eStateType.main].GetGui((int)eGui.top) as CguiIkMnTop;
        top.SetBtnNum(_btnNum);

        // selectBtn is the unlocked entry matching the stored ikesuTopId, and firstBtn is the
        // first unlocked entry. Both stay -1 when nothing qualifies.
        int selectBtn = -1;
        int firstBtn = -1;
        for(int i = 0; i < _btnNum; i++)
        {
            AreaTopMasterData master = Cserver.GetMasterAreaTop(areaTop[i].areaTopId);
            if(master != null)
            {
                bool lockFlag = false;
                // In first-gate-only mode, every entry whose master type is not 1 is shown locked
                // and cannot be chosen.
                if(master.type != 1 && IsOnlyFirstGate())
                {
                    lockFlag = true;
                }

                if(areaTop[i].areaTopId == CmenuStatus.ikesuTopId && !lockFlag)
                {
                    selectBtn = i;
                }

                if(!lockFlag && firstBtn < 0)
                {
                    firstBtn = i;
                }

                // The icon sprite comes from the first resource id of the master, the same id
                // LoadFile loaded.
                top.SetIcon(i, CresourceManager.Instance.GetAsset((int)master.resourceId[0]) as Sprite, lockFlag, master.type, CitemBox.Instance.GetPlayRestMinute(master.type), master.id);
            }
        }

        Cserver.ReceiveAreaList(0, 999, 4);

        _x = 0f;

        // With five buttons (_xMax 500) and the stored id at index 2, _x becomes -200 and then
        // wraps to 300. Index 0 leaves _x at 0.
        if(selectBtn >= 0)
        {
            _x = selectBtn * -cMoveX;
        }
        else if(firstBtn >= 0)
        {
            _x = firstBtn * -cMoveX;
        }

        if(_x < 0f)
        {
            _x += _xMax;
        }

        top.SetPositionX(_x);

        CguiCoCont cont = CmainMenu.Instance.GetStateMgr().GetGui((int)CmainMenu.eGui.contain) as CguiCoCont;

        CikesuSchedule schedule = _coverBase[(int)eCover.schedule] as CikesuSchedule;
        schedule.SetCont(cont);
        top.HideBanner(true);
    }

    protected override void Init()
    {
        _flowMgr.AttachFlow(eFlowList.ikesu_top, this);

        _btn = -1;
        _fileID = new List<int>();
        // Two server requests belong to this flow: area top (index 0) and telop list (index 1),
        // see RequestServer.
        _requestServerLoopNum = 2;
    }

    protected override void Term()
    {
        _flowMgr.DetachFlow(eFlowList.ikesu_top);
    }

    protected override void UnloadFile()
    {
        for(int i = 0; i < _fileID.Count; i++)
        {
            CresourceManager.Instance.Unload(_fileID[i]);
        }
    }

    protected override void Begin()
    {
        Setting();

        _start = false;
        // Index 2 is the boss cover (eCover.boss), placed at z -100.
        _coverBase[2].transform.localPosition = new Vector3(0f, 0f, -100f);
    }

    protected override void LoadFile()
    {
        // Loads the first resource of each area-top master and records it for unloading. Entries
        // without a master are skipped here and in Setting alike.
        List<AreaTopData> areaTop = Cserver.areaResponse.areaTopData;
        for(int i = 0; i < areaTop.Count; i++)
        {
            AreaTopMasterData master = Cserver.GetMasterAreaTop(areaTop[i].areaTopId);
            if(master != null)
            {
                CresourceManager.Instance.Load((int)master.resourceId[0]);
                _fileID.Add((int)master.resourceId[0]);
            }
        }
    }

    protected override void Run()
    {
        CguiIkMnTop top = _stateMgr[(int)eStateType.main].GetGui((int)eGui.top) as CguiIkMnTop;
        CguiAe schedule = _stateMgr[(int)eStateType.main].GetGui((int)eGui.schedule) as CguiAe;

        CguiCoCont cont = CmainMenu.Instance.GetStateMgr().GetGui((int)CmainMenu.eGui.contain) as CguiCoCont;

        CikesuSchedule scheduleCover = _coverBase[(int)eCover.schedule] as CikesuSchedule;

        CikesuSchedule scheduleCover2 = _coverBase[(int)eCover.schedule] as CikesuSchedule;

        switch (_state)
        {
            case eState.select:

                _pad.SetBtnEnable(_shopMgr.IsEnd());
                top.SetBtnEnabled(Mathf.Abs(_touchStart - _touchPos) < 30f);

                if (_pad.GetButtonState() == eButtonState.select)
                {
                    // If a new drag starts while the release animation is still running, the
                    // animation is skipped and the drag continues from its end position.
                    if (!top.IsEnd())
                    {
                        top.SkipAnim();
                        _x = top.X;
                    }

                    float t = _pad.GetTouchPosition().x;

                    if (!_start)
                    {
                        _touchStart = t;
                        _touchPos = t;
                        _start = true;
                    }

                    // The row moves at 0.4 of finger travel, so a 50-unit swipe shifts _x by 20.
                    // Wrapping keeps _x in range: with _xMax 500, a value of 510 becomes 10.
                    float move = (t - _touchPos) * 0.4f;
                    _x += move;
                    if (_x > _xMax) _x -= _xMax;
                    else if (_x < 0) _x += _xMax;
                    _touchPos = t;

                    top.SetPositionX(_x);
                }

                // On release, a horizontal direction beyond ±0.1 adds or subtracts GetPow times
                // 80, and _x then snaps to the nearest step. For example, _x 130 with a power of
                // 0.5 to the right becomes 170 and rounds to 200.
                if (_pad.ChangeButtonState(eButtonState.fix) || _pad.ChangeButtonState(eButtonState.wait))
                {
                    float f = _pad.GetPow() * 80f;
                    if (_pad.GetDir().x >= 0.1f)
                    {
                        _x += f;
                    }
                    else if (_pad.GetDir().x <= -0.1f)
                    {
                        _x -= f;
                    }

                    _x = Mathf.Round(_x / cMoveX) * cMoveX;

                    // A pushed button here means a tap. Taps on locked buttons do nothing, and
                    // with no tap the row animates to the snapped _x.
                    int num = top.GetMenuCtrl().GetPushBtn();
                    if (num != -1)
                    {
                        if (!top.GetLock(num))
                        {
                            _state = eState.anim;
                            top.StartAnim(num);
                            _btn = num;
                        }
                    }
                    else
                    {
                        top.StartAnim(_x);
                    }

                    _touchPos = 0f;
                    _touchStart = 0f;
                    _start = false;
                }

                // A banner tap takes priority over a schedule tap in the same frame.
                int bannerNum = top.GetPushBanner();
                int scheduleNum = schedule.GetMenuCtrl().GetPushBtn();
                if(bannerNum != -1)
                {
                    if(_bannerMaster.Count > 0)
                    {
                        top.StartAnim(_x);
                        CwebViewManager web = _coverBase[(int)eCover.web] as CwebViewManager;
                        // The banner shown is the one attached to the currently centred button.
                        // Banner 0 opens urlId1 and banner 1 opens urlId2.
                        AreaBannerMasterData master = Cserver.GetMasterAreaBanner(top.GetBannerID(top.GetBtnIndex()));
                        if(master != null)
                        {
                            switch(bannerNum)
                            {
                                case 0:
                                    web.SetUrlId(master.urlId1);
                                    break;

                                case 1:
                                    web.SetUrlId(master.urlId2);
                                    break;
                            }
                            web.Open();
                            SetState(eState.web);
                        }
                    }
                }
                else if(scheduleNum != -1)
                {
                    _coverBase[(int)eCover.schedule].Open();
                    _stateMgr[(int)eStateType.main].SetState((int)eGui.schedule, false);
                    SetState(eState.schedule);

                    // The container sits at z -700 while the schedule is open and returns to -400
                    // when schedule_end completes.
                    cont.SetPosition(new Vector3(0f, 0, -700f));
                    cont.SetTexture(CguiCoCont.eTexture.schedule);
                }
                break;

            case eState.anim:
                if (top.IsEnd() && _btn != -1)
                {
                    _state = eState.end;
                    _x = top.X;
                    top.SetPositionX(_x);
                    top.PlayFix(_btn);

                    // Waits until the selection animation has finished, then records the chosen
                    // type and plays the confirm effect.
                    CmenuStatus.ikesuType = top.GetType(_btn);

                    AreaTopMasterData master = Cserver.GetMasterAreaTop(top.GetCosmosID(_btn));
                    if (master != null)
                    {
                        // ikesuTopId is stored only for masters with at least two resource ids, so
                        // Setting preselects only those next time.
                        if (master.resourceId.Length >= 2)
                        {
                            CmenuStatus.ikesuTopId = (int)master.id;
                        }

                        int type = master.type;

                        // BossEvent entries lead to the event flow, and every other type leads to
                        // the normal flow.
                        if(type != (int)eAreaTopType.BossEvent)
                        {
                            EndProc(eFlowList.ikesu, 0.0f, 0.25f, true);
                        }
                        else
                        {
                            EndProc(eFlowList.ikesu_event, 0f, 0.25f, true);
                        }
                    }
                }
                break;

            case eState.schedule:
                // Choosing a play from the schedule forces the next flow. Closing the schedule
                // re-enables the top GUI instead.
                if (scheduleCover2.IsIkesu())
                {
                    _forcinFlowNext = true;
                    EndProc(eFlowList.ikesu, 0.25f, 0.25f, true);
                    SetState(eState.schedule_end);
                    cont.SetTexture(CguiCoCont.eTexture.ikesu);
                }
                else if(scheduleCover2.IsPushEnd())
                {
                    _stateMgr[(int)eStateType.main].SetState((int)eGui.top, false);
                    SetState(eState.schedule_end);
                    cont.SetTexture(CguiCoCont.eTexture.ikesu);
                }
                break;

            case eState.schedule_end:
                // Waits for the cover to close and for at least 0.21 s in this state, then goes to
                // end or back to select.
                if (_coverBase[(int)eCover.schedule].IsEnd() && _time > 0.21f)
                {
                    cont.SetPosition(new Vector3(0f, 0, -400f));
                    if (scheduleCover2.IsIkesu())
                    {
                        SetState(eState.end);
                    }
                    else
                    {
                        SetState(eState.select);
                    }
                }
                break;

            case eState.boss:
                if(_coverBase[(int)eCover.boss].IsEnd())
                {
                    SetState(eState.schedule);
                    scheduleCover.EndBossStatus();
                }
                break;

            case eState.web:
                if(_coverBase[(int)eCover.web].IsEnd())
                {
                    SetState(eState.select);
                }
                break;

            case eState.end:
                break;
        }

        // Runs once, after this flow's server requests finish. _limitEmpty ends true when no
        // GameTime area is playable, including when the response holds none. A null data list
        // leaves _limitEmpty unchanged.
        if(!_endRequestIkesu && IsEndServer())
        {
            List<AreaData> data = Cserver.areaResponse.data;
            if (data != null)
            {
                List<AreaMasterData> areaMaster = new List<AreaMasterData>();
                for(int i = 0; i < data.Count; i++)
                {
                    AreaMasterData master = Cserver.GetMasterArea(data[i].areaId);
                    if (master != null && master.type == (int)eAreaType.GameTime)
                    {
                        areaMaster.Add(master);
                    }
                }

                _limitEmpty = true;
                for (int i = 0; i < areaMaster.Count; i++)
                {
                    AreaData d = data.Find(a => a.areaId == areaMaster[i].id);
                    if (d != null && d.playPossibleFlag)
                    {
                        _limitEmpty = false;
                        break;
                    }
                }
            }

            Cserver.RequestAreaBannerList();
            _endRequestIkesu = true;
        }

        // Runs once when the banner response arrives. Filling _bannerMaster stops this block from
        // repeating.
        if(_endRequestIkesu && _bannerMaster == null && IsEndServer() && Cserver.areaResponse.areaBannerData != null)
        {
            _bannerMaster = new List<AreaBannerMasterData>();
            for (int i = 0; i < Cserver.areaResponse.areaBannerData.Count; i++)
            {
                _bannerMaster.Add(Cserver.GetMasterAreaBanner(Cserver.areaResponse.areaBannerData[i].areaBannerId));
            }
            if (_bannerMaster.Count > 0)
            {
                // Sorts by id in ascending order. For example, ids 7, 3 and 5 give 3, 5, 7.
                _bannerMaster.Sort((a, b) => { return (int)a.id - (int)b.id; });
            }

            for(int i = 0; i < _areaTopData.Count; i++)
            {
                AreaTopMasterData topMaster = Cserver.GetMasterAreaTop(_areaTopData[i].areaTopId);
                if(topMaster != null)
                {
                    int typeIdx = (int)eAreaTopBannerIndex.Normal;
                    // The Limit banner slot replaces Normal only for IkesuEvent entries that have
                    // a second banner type, and only when no GameTime area is playable.
                    if(_limitEmpty && topMaster.type == (int)eAreaTopType.IkesuEvent && topMaster.bannerType.Length >= 2)
                    {
                        typeIdx = (int)eAreaTopBannerIndex.Limit;
                    }

                    if (topMaster.bannerType.Length >= 1)
                    {
                        AreaBannerMasterData bannerMaster = _bannerMaster.Find(a => a.bannerType == topMaster.bannerType[typeIdx]);
                        if (bannerMaster != null)
                        {
                            int resID0 = 0;
                            int resID1 = 0;
                            // All resources of the banner are loaded and recorded, but only the
                            // first two ids go to the row. A missing id stays 0.
                            for (int j = 0; j < bannerMaster.resourceId.Length; j++)
                            {
                                CresourceManager.Instance.Load((int)bannerMaster.resourceId[j]);
                                _fileID.Add((int)bannerMaster.resourceId[j]);

                                switch (j)
                                {
                                    case 0:
                                        resID0 = (int)bannerMaster.resourceId[j];
                                        break;

                                    case 1:
                                        resID1 = (int)bannerMaster.resourceId[j];
                                        break;
                                }
                            }

                            top.SetBannerInfo(i, resID0, resID1, bannerMaster.openStartDate, bannerMaster.openEndDate, bannerMaster.id);
                        }
                    }
                }
            }

            top.StartBanner();
        }

        // This check sits outside the state switch, so the boss cover can open from any state
        // except boss. A boss id of 0 is ignored.
        if(scheduleCover.IsBossStatus() && _state != eState.boss)
        {
            CbossStatus bossStatusCover = _coverBase[(int)eCover.boss] as CbossStatus;
            long bossID = scheduleCover.GetBossID();

            if (bossID != 0)
            {
                int openState = 0;
                CenemyParam param = CenemyBox.Instance.GetParam(bossID);
                // A boss with downCount above zero is shown as Limited. Otherwise openState stays
                // 0.
                if (param.downCount > 0)
                {
                    openState = (int)CbossStatus.eOpenState.Limited;
                }

                bossStatusCover.SetBossID((int)bossID, openState);
                bossStatusCover.Open();

                SetState(eState.boss);
            }
        }

        // The timer advances after the state logic, so a state entered this frame already counts
        // this frame's time.
        _time += Ctime.GetUpdate();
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

    protected override bool IsEndFlow()
    {
        // && binds before ||, so the flow can end when the forced flag is set, or when the banner
        // request has been made and the server is idle.
        return _endRequestIkesu && IsEndServer() || _forcinFlowNext ;
    }

    protected override void RequestServer()
    {
        switch (_requestServerIdx)
        {
            case 0:
                Cserver.RequestAreaTop();
                break;

            case 1:
                Cserver.RequestHomeTelopList(3, CmenuStatus.telopVersion);
                break;

        }
    }

    protected override void SettingServerInfo()
    {
        // Only the telop request (index 1) needs follow-up here. The area-top response is read
        // later from Cserver.areaResponse.
        switch (_requestServerIdx)
        {
            case 1:
                SetTelopID(Cserver.eTelopDisplayID.ikesuTop);
                break;
        }
    }



}
