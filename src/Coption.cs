/*
 * Runs the options screen as one flow: it loads saved settings into the option GUI, lets the user
 * edit volumes, hit severity, push toggles and a reject-time window, then saves them locally and
 * to the server before the flow ends. SettingServerInfo fills the GUI from CmenuStatus.option and
 * caches the window's hours and minutes, and Begin wires input systems, fade and scroll bar. In
 * the start state Run mirrors the GUI into the local settings every frame and drives the
 * hour/minute picker through ScrCalc. Once EndFlowProc switches to saveWait, Run steps through
 * optional push registration, the server save and a final server wait. The counter _wait is
 * shared: the picker uses it as its sub-step while editing, and the save sequence reuses it after
 * SetState resets it to 0.
 */
using UnityEngine;
using prironor.ui;

/// <summary>
/// オプション画面
/// </summary>
public class Coption : CflowBase
{
    ////現在のステート
    private eState _state;
    ////現在のウエイト値
    private byte _wait;
    ////ステートの経過時間
    private float _time; 
    ////フローの保持
    private eFlowList _nextFlow;
    ////pause
    private bool _pause;
    /// <summary>
    /// Time-setting GUI for the reject-time row, fetched in Setting; LateRun and ScrCalc
    /// dereference it, so Setting must have run first.
    /// </summary>
    private CguiOpPrmTimeSet _menuBirth;

    /// <summary>使用入力切り分け用</summary>
    [SerializeField]
    private CmtUIEventSystem[] _input;
    [SerializeField]
    private CbuttonCtrl _scrollPad;
    [SerializeField]
    private CbuttonCtrl _buttonGuard;
    [SerializeField]
    private CbuttonCtrl _touchStopper;
    ////guiクラス
    private enum eGui
    {
        /// <summary>
        /// Slot indices passed to GetGui/SetGuiInput on the main state manager.
        /// </summary>
        option,             //オプションGUI
        scrollBar,          //スクロールバーGUI
        fade,
        num,
    }

    /// <summary>入力切り分け</summary>
    private enum eInput
    {
        input,      //入力イベント用
        scroll,
    }

    /// <summary>状態</summary>
    private enum eState
    {
        /// <summary>
        /// start is the editing phase, saveWait runs the save sequence, and end only idles until
        /// the flow is torn down.
        /// </summary>
        non = -1,
        start = 0,          //準備
        saveWait,
        end,                //終り
    }

    /// <summary>ステートマネージャのメイン管理ステート</summary>
    private enum eStateType
    {
        main,                  //メイン管理
    }

    /// <summary>
    /// Hour and minute of the reject window start, loaded from rejectStart[0] and [1] and changed
    /// by the picker; sent back as a two-element array in the same order.
    /// </summary>
    private int _startTime;
    private int _startMinute;

    /// <summary>
    /// Hour and minute of the reject window end, handled like the start pair.
    /// </summary>
    private int _endTime;
    private int _endMinute;

    /// <summary>
    /// Created lazily on the first save that needs push registration and kept afterwards, so later
    /// saves reuse the same component.
    /// </summary>
    private CregisterNotification _reg;

    public Coption()
    { }

    /// <summary>
    /// サーバー送信用データの保存
    /// </summary>
    private void SaveOptionInfo()
    {
        // Writes the local volume/severity settings first, then sends the toggles and the reject
        // window to the server; the push-info flag read here may already have been cleared by a
        // failed registration in the saveWait step.
        CguiOpDspOption dspOption = _stateMgr[0].GetGui((int)eGui.option) as CguiOpDspOption;

        SaveLocalInfo();

        bool vib = dspOption.IsVibration();
        bool pushAp = dspOption.IsPushAp();
        bool pushBp = dspOption.IsPushBp();
        bool pushLimit = dspOption.IsPushLimited();
        bool pushScd = dspOption.IsPushSchedule();
        bool pushInfo = dspOption.IsPushInfo();
        bool rejectFg = dspOption.IsReject();

        int[] start = new int[] { _startTime, _startMinute };
        int[] end   = new int[] { _endTime, _endMinute };

        Cserver.RequestSetOption(vib, pushAp, pushBp, pushLimit, pushScd,
            pushInfo, rejectFg, start, end);
    }

    private void SaveLocalInfo()
    {
        CguiOpDspOption dspOption = _stateMgr[0].GetGui((int)eGui.option) as CguiOpDspOption;

        // Only volumes and hit severity are stored locally here; the push toggles and reject
        // window travel only through the server request.
        CmenuOption option = CmenuStatus.option;
        option.hitSeverity  = dspOption.GetHitseverity();

        option.gameBgmVolume    = dspOption.GetVolumeGame(CguiEvControlVol.eButton.bgm);
        option.gameSeVolume     = dspOption.GetVolumeGame(CguiEvControlVol.eButton.se);
        option.gameVoiceVolume  = dspOption.GetVolumeGame(CguiEvControlVol.eButton.voice);

        option.menuBgmVolume    = dspOption.GetVolumeMenu(CguiEvControlVol.eButton.bgm);
        option.menuSeVolume     = dspOption.GetVolumeMenu(CguiEvControlVol.eButton.se);
        option.menuVoiceVolume  = dspOption.GetVolumeMenu(CguiEvControlVol.eButton.voice);

        option.eventBgmVolume   = dspOption.GetVolumeEvent(CguiEvControlVol.eButton.bgm);
        option.eventSeVolume    = dspOption.GetVolumeEvent(CguiEvControlVol.eButton.se);
        option.eventVoiceVolume = dspOption.GetVolumeEvent(CguiEvControlVol.eButton.voice);


    }

    /// <summary>
    /// プロセスの状態管理
    /// 　遷移時初期化
    /// </summary>
    /// <param name="state">状態</param>
    private void SetState(eState state)
    {
        //状態遷移
        _state = state;

        //遷移時初期化
        _wait = 0;
        _time = 0.0f;
    }

    /// <summary>ステート開始時の設定関数.</summary>
    private void Setting()
    {
        SetTelopID(Cserver.eTelopDisplayID.option);
        // Two event systems are split so scroll gestures on the picker and pad do not trigger
        // buttons.
        SetInput(_input[(int)eInput.input]);
        SetScrollInput(_input[(int)eInput.scroll]);

        _stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.option, _input[(int)eInput.input]);
        _stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.scrollBar, _input[(int)eInput.input]);
        _buttonGuard.SetEventSystem(_input[(int)eInput.input]);

        _scrollPad.SetEventSystem(_input[(int)eInput.scroll]);


        //ステート切り替え
        _stateMgr[(int)eStateType.main].SetState(0, false);


        //フェードインの色合わせ
        CfadeCtrl fade = _stateMgr[(int)eStateType.main].GetGui((int)eGui.fade) as CfadeCtrl;
        // Alpha is zero, so the colour starts fully transparent.
        fade.SetFadeColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));           //黒くする
        fade.SetMaxTime(0.1f);

        CguiScrollBarBase scrollBar = _stateMgr[(int)eStateType.main].GetGui((int)eGui.scrollBar) as CguiScrollBarBase;
        scrollBar.SetScrollType(false);
        scrollBar.SetScrollBarSize(750);


        CguiOpDspOption dspOption = _stateMgr[(int)eStateType.main].GetGui((int)eGui.option) as CguiOpDspOption;
        dspOption.SetScrollBar(scrollBar);

        //スクロールバーのパッド部分
        dspOption.SetScrollPad(_scrollPad);
        dspOption.SetStopper(_touchStopper);
        _touchStopper.SetEventSystem(_input[(int)eInput.input]);

        // The picker object is taken from the option GUI here and also given the scroll event
        // system.
        _menuBirth = dspOption.GetTimeGui(CguiOpDspOption.eDispOrder.rejectTime);
        _menuBirth.SetScrollEvent(_input[(int)eInput.scroll]);

        // These three rows are hidden; their values are still read and sent on save.
        dspOption.SetHideOption(CguiOpDspOption.eDispOrder.pushBp, true);
        dspOption.SetHideOption(CguiOpDspOption.eDispOrder.pushInfo, true);
        dspOption.SetHideOption(CguiOpDspOption.eDispOrder.vibration, true);

        //フェードイン
        FadeIn(0.25f);

        // Resetting to start zeroes _wait, which makes the first ScrCalc call fill in the picker
        // texts.
        SetState(eState.start);
    }

    protected override void Init()
    {
        _flowMgr.AttachFlow(eFlowList.option, this);

        _state = eState.non;
        _time = 0.0f;
        _wait = 0;
        _pause = false;
    }

    protected override void Term()
    {
        //インスタンス削除
        _flowMgr.DetachFlow(eFlowList.option, false);
    }

    protected override void RequestServer()
    {
        Cserver.RequestOptionInfo();
    }

    protected override void SettingServerInfo()
    {
        CguiOpDspOption dspOption = _stateMgr[(int)eStateType.main].GetGui((int)eGui.option) as CguiOpDspOption;
        CmenuOption option = CmenuStatus.option;

        dspOption.SetVolumeGame(option.gameBgmVolume, option.gameSeVolume, option.gameVoiceVolume);
        dspOption.SetVolumeMenu(option.menuBgmVolume, option.menuSeVolume, option.menuVoiceVolume);
        dspOption.SetVolumeEvent(option.eventBgmVolume, option.eventSeVolume, option.eventVoiceVolume);

        dspOption.SetHitSeverity(option.hitSeverity);

        dspOption.SetVibration(option.vibration);
        dspOption.SetPushInfo(option.pushAp, option.pushBp, option.pushLimited, option.pushSchedule, option.pushInfo);
        dspOption.SetReject(option.rejectTimeEnable);

        dspOption.SetPushRejectInfo(option.rejectStart, option.rejectEnd);

        // Both arrays are read as [hour, minute]; an array shorter than two elements would throw
        // here.
        _startTime = option.rejectStart[0];
        _startMinute = option.rejectStart[1];

        _endTime = option.rejectEnd[0];
        _endMinute = option.rejectEnd[1];

    }


    protected override void LoadFile()
    { }

    protected override void UnloadFile()
    { }

    protected override void Begin()
    {
        Setting();
    }

    protected override void Run()
    {
        //時間取得
        float dt = Ctime.GetUpdate();

        // Pausing freezes only the elapsed-time counter; the state steps below still run.
        if (_pause) { dt = 0.0f; }

        CguiOpDspOption dspOption = _stateMgr[(int)eStateType.main].GetGui((int)eGui.option) as CguiOpDspOption;

        int button = -1;
        switch (_state)
        {
            case eState.start:
                {
                    // Called every frame so CmenuStatus.option tracks slider changes while the
                    // screen is open.
                    SaveLocalInfo();
                    
                    ScrCalc();

                    button = dspOption.GetPushTimeBtn();
                    switch (button)
                    {

                        case (int)CguiOpPrmTimeSet.eBtnIdx.startTime:
                            UnityEngine.Debug.Log("startTime");
                            break;
                        case (int)CguiOpPrmTimeSet.eBtnIdx.endTime:
                            UnityEngine.Debug.Log("endTime");
                            break;
                    }

                    _nextFlow = eFlowList.non;
                    //無効値かどうかの判別
                    if (_nextFlow != eFlowList.non)
                    {
                        EndProc(_nextFlow, 0.0f, 0.25f, true);
                        for (int i = 0; i < _input.Length; ++i)
                        { _input[i].Enabled = false; }
                        SetState(eState.saveWait);
                    }

                    break;
                }
            case eState.saveWait:
                {
                    //各ステート毎の処理
                    if (_wait == 0)
                    {
                        if( dspOption.IsPushInfo() )
                        {
                            if (_reg == null) {
                                GameObject obj = new GameObject("awsObj");
                                GameObject.Instantiate(obj);
                                _reg = obj.AddComponent<CregisterNotification>();
                                _reg.Initialize();
                            }
                            _reg.RegisterDevice();
                        }
                        _wait = 1;

                    }
                    else if(_wait == 1)
                    {
                        // Step 1 waits until registration has ended or was never started; with
                        // _reg null it passes at once.
                        if( ( _reg == null ) || ( ( _reg != null ) && ( _reg.end ) ) )
                        {
                            if( _reg != null )
                            {
                                if( _reg.error )
                                {
                                    // On registration error push info is switched off in the GUI,
                                    // so the save that follows sends false for it.
                                    dspOption.SetPushInfo( dspOption.IsPushAp(), dspOption.IsPushBp(), dspOption.IsPushLimited(), dspOption.IsPushSchedule(), false );
                                }
                                else
                                {
                                    Cserver.RequestSnsRegister( _reg.endpointAr );
                                }
                            }

                            _wait = 2;
                        }
                    }
                    else if (_wait == 2)
                    {
                        // Step 2 waits for any pending server request (such as the endpoint
                        // registration) before sending the option save.
                        if (IsEndServer())
                        {
                            SaveOptionInfo();
                            _wait = 3;
                        }
                    }
                    else
                    {
                        // Step 3 waits for the save request to finish before entering end.
                        if (IsEndServer())
                        {
                            SetState(eState.end);
                        }
                    }

                    break;
                }
            case eState.end:
                {
                    break;
                }
        }

        //時間更新
        _time += dt;
    }

    protected override void LateRun()
    {
        // When the open picker has been scrolled, redraws its eight visible rows from the new top
        // index.
        if (_menuBirth.GetScrUpdate()) { UpDateScrText(_menuBirth.GetOpenState(), _menuBirth.GetScrIdx()); }
    }



    protected override void CalcGui()
    { }

    protected override void EndFlowProc()
    {
        SetState(eState.saveWait);
    }

    protected override bool IsEndFlow()
    {
        // True whenever the state is not saveWait; inside saveWait it holds the flow until step
        // 3's server request is done and any registration has ended, unless forced.
        return ((_state != eState.saveWait) || 
            ((_wait == 3) && IsEndServer() && ((_reg == null) || _reg.end) ) || _forcinFlowNext);
    }

    /// <summary>
    /// 時間スクロールバー計算処理
    /// </summary>
    private void ScrCalc()
    {
        int push = -1;
        CguiOpDspOption dspOption = _stateMgr[(int)eStateType.main].GetGui((int)eGui.option) as CguiOpDspOption;
        // Sub-step 0 runs once per start state: writes the current values into row 0 of each
        // picker, with minutes zero-padded, then enables the buttons.
        if (_wait == 0)
        {
            //表示数字の初期化
            _menuBirth.SetBirthPullText(CguiOpPrmTimeSet.eTime.startTime, 0, _startTime.ToString());
            _menuBirth.SetBirthPullText(CguiOpPrmTimeSet.eTime.startMinute, 0, _startMinute.ToString("D2"));

            _menuBirth.SetBirthPullText(CguiOpPrmTimeSet.eTime.endTime, 0, _endTime.ToString());
            _menuBirth.SetBirthPullText(CguiOpPrmTimeSet.eTime.endMinute, 0, _endMinute.ToString("D2"));

            _wait = 1;
            _menuBirth.GetMenuCtrl().SetBtnEnableAll(true);

            return;
        }
        else if (_wait == 1)
        {
            push = _menuBirth.GetPushScrBtn();
            //スクロールバー押したか判別
            if ((push != -1) && (!(_menuBirth.IsPullOpen())))
            {
                //開いた処理
                int idx = -1;

                //どっちのスクロールバーが押されたか判断
                if (push == (int)CguiOpPrmTimeSet.eBtnIdx.startTime)
                {
                    //起動設定
                    idx = GetIdx(CguiOpPrmTimeSet.eTime.startTime, _startTime);
                    // GetIdx puts the current value four rows down: hour 10 gives top index 6, so
                    // the visible rows are 6 to 13.
                    _menuBirth.PullOpen(CguiOpPrmTimeSet.eTime.startTime, 24, idx);
                }
                else if (push == (int)CguiOpPrmTimeSet.eBtnIdx.startMinute)
                {
                    //起動分設定
                    idx = GetIdx(CguiOpPrmTimeSet.eTime.startMinute, _startMinute);
                    _menuBirth.PullOpen(CguiOpPrmTimeSet.eTime.startMinute, 60, idx);
                }
                else if (push == (int)CguiOpPrmTimeSet.eBtnIdx.endTime)
                {
                    //終了設定
                    idx = GetIdx(CguiOpPrmTimeSet.eTime.endTime, _endTime);
                    _menuBirth.PullOpen(CguiOpPrmTimeSet.eTime.endTime, 24, idx);
                }
                else if (push == (int)CguiOpPrmTimeSet.eBtnIdx.endMinute)
                {
                    //終了分設定
                    idx = GetIdx(CguiOpPrmTimeSet.eTime.endMinute, _endMinute);
                    _menuBirth.PullOpen(CguiOpPrmTimeSet.eTime.endMinute, 60, idx);
                }

                UpDateScrText(_menuBirth.GetOpenState(), _menuBirth.GetScrIdx());
                _wait = 2;
                // The touch stopper is shown while a list is open and hidden again when a value is
                // picked.
                _touchStopper.gameObject.SetActive(true);
                dspOption.SetTimeScr( true );
            }

        }
        else if (_wait == 2)
        {
            push = _menuBirth.GetPushScrBtn();
            //スクロールバー上の各数字押されたか判別
            if (push != -1)
            {
                int val = 0;
                //押された時その数値を使用出来るように取得
                val = push + _menuBirth.GetScrIdx();

                string formatStr = string.Empty;

                switch (_menuBirth.GetOpenState())
                {
                    case CguiOpPrmTimeSet.eState.startTime:
                        {
                            _startTime = val;
                            break;
                        }
                    case CguiOpPrmTimeSet.eState.startMinute:
                        {
                            _startMinute = val;
                            formatStr = "D2";
                            break;
                        }
                    case CguiOpPrmTimeSet.eState.endTime:
                        {
                            _endTime = val;
                            break;
                        }
                    case CguiOpPrmTimeSet.eState.endMinute:
                        {
                            _endMinute = val;
                            formatStr = "D2";
                            break;
                        }
                    default:
                        break;
                }
                //開閉で画面を作り直しているので数字だけ直す出来ないようになった
                //開いた時に裏で画像のローディングが途切れ途切れかかったりで強制で作りなおし
                _menuBirth.PullClose(val.ToString(formatStr));
                _wait = 1;

                _touchStopper.gameObject.SetActive(false);
                dspOption.SetTimeScr( false );
            }
        }
    }

    /// <summary>
    /// 表示テキストの更新
    /// </summary>
    /// <param name="birth">更新するタイプ</param>
    /// <param name="idx">どの番号から表示か</param>
    private void UpDateScrText(CguiOpPrmTimeSet.eState birth, int idx)
    {
        int i = 0;
        int val = 0;

        CguiOpPrmTimeSet.eTime enumIdx = CguiOpPrmTimeSet.eTime.startTime;
        string formatStr = string.Empty;

        // Eight rows are filled; row i shows idx + i.
        for (i = 0; i < 8; ++i)
        {
            val = idx + i;

            switch (birth)
            {
                case CguiOpPrmTimeSet.eState.startTime:
                    enumIdx = CguiOpPrmTimeSet.eTime.startTime;
                    break;
                case CguiOpPrmTimeSet.eState.startMinute:
                    // Minutes use two-digit padding and hours none; formatStr is only ever set, so
                    // it keeps "D2" for the rest of the loop.
                    formatStr = "D2";
                    enumIdx = CguiOpPrmTimeSet.eTime.startMinute;
                    break;
                case CguiOpPrmTimeSet.eState.endTime:
                    enumIdx = CguiOpPrmTimeSet.eTime.endTime;
                    break;
                case CguiOpPrmTimeSet.eState.endMinute:
                    formatStr = "D2";
                    enumIdx = CguiOpPrmTimeSet.eTime.endMinute;
                    break;
            }

            _menuBirth.SetBirthPullText(enumIdx, i, val.ToString(formatStr));
        }
    }

    private int GetIdx(CguiOpPrmTimeSet.eTime birth, int val)
    {
        // For every eTime value handled here the result is val - 4; other values come back
        // unchanged.
        int rtn = val;

        switch (birth)
        {
            case CguiOpPrmTimeSet.eTime.startMinute:
            case CguiOpPrmTimeSet.eTime.startTime:
            case CguiOpPrmTimeSet.eTime.endMinute:
            case CguiOpPrmTimeSet.eTime.endTime:
                rtn -= 4;
                break;
        }

        return rtn;
    }

}
