/*
 * Runs the god box screen as a per-frame state machine. Begin calls Setting to open the box GUI.
 * In the start state, Run reads taps, long presses and the sort button and hands off to the
 * status, mini status or sort covers, or to the limit dialog. Each of these returns to start when
 * it closes. CmenuStatus.NextFlow decides what a tap means. When another flow is waiting, the
 * tapped god's ID is passed on and the screen ends toward that flow. Otherwise the god's status
 * opens, in the compact form when the screen was entered from deck editing.
 */
using UnityEngine;
using elrinex.entity;

/*
 * 神箱管理
*/
public class CgodBoxFlow : CflowBase
{
    private enum eState
    {
        non = -1,
        start = 0,

        status,
        limitDlg,
        sort,
        statusMini,

        end,
    }

    private enum eStateType
    {
        main = 0x00,
    }

    private enum eGui
    {
        num = 0x00,
    }

    /// <summary>
    /// Indexes into _input: slot 0 drives the buttons and slot 1 drives scrolling.
    /// </summary>
    private enum eInput
    {
        input = 0,
        scroll,
    }

    /// <summary>
    /// Indexes into _coverBase, so the covers at those positions must be the status, sort window
    /// and mini status in that order.
    /// </summary>
    private enum eCover
    {
        godStatus = 0x00,
        sort,
        godStatusMini,
    }

    #region エディタアサイン
    [SerializeField]
    private CgodBoxGuiManager _godBox;
    [SerializeField]
    private prironor.ui.CmtUIEventSystem[] _input;
    #endregion

    private eState _state;
    /// <summary>
    /// Cleared by SetState. The end state sets it to 1 so EndProc runs only once, and the mini
    /// status state acts only while it is 0.
    /// </summary>
    private byte _wait;
    private float _time;

    private eFlowList _nextFlow;

    /// <summary>
    /// While set, Run advances _time by zero.
    /// </summary>
    private bool _pause;
    /// <summary>
    /// Box index of the god tapped from deck editing, kept so the mini status can reopen for the
    /// same god after the full status closes.
    /// </summary>
    private int _pushNo;
    /// <summary>
    /// NextFlow as it was at setup. EndFlowProc uses it to unload effects even after case 2 of the
    /// mini status has cleared NextFlow.
    /// </summary>
    private eFlowList _menuNextFlow;

    //-----------------------------------------
    // @brief ステート設定
    //-----------------------------------------
    private void SetState(eState state)
    {
        // Resetting _wait and _time on every change lets states such as end act once per entry.
        _state = state;
        _wait = 0;
        _time = 0;
    }

    //-----------------------------------------
    // @brief セットアップ
    //-----------------------------------------
    private void Setting(){
        _menuNextFlow = CmenuStatus.NextFlow;
        SetTelopID(Cserver.eTelopDisplayID.godBox);
        // Cleared on entry so a selection from an earlier visit is not handed to the next flow.
        CmenuStatus.SelectGodBoxUniqueID = 0;
        SetInput(_input[(int)eInput.input]);
        SetScrollInput(_input[(int)eInput.scroll]);

        // Effects for the waiting flow are loaded unless the screen was entered directly from that
        // flow.
        if (_flowMgr.GetPrev() != CmenuStatus.NextFlow
            && CmenuStatus.NextFlow != eFlowList.non)
        {
            CtrCharaGuiManager.LoadEffect(CmenuStatus.NextFlow);
        }

        _godBox.Initialize(CmenuStatus.NextFlow);
        _godBox.SetGuiInput(_input[(int)eInput.input]);
        _godBox.SetScrollInput(_input[(int)eInput.scroll]);

        // The exception previous flow, when set, takes precedence over the plain previous flow for
        // the box GUI.
        eFlowList prev = _flowMgr.GetExceptionPrevFlow();
		if( prev == eFlowList.non ){
			prev = _flowMgr.GetPrev();
		}
		
        _godBox.SetPrevFlow(prev);
        _godBox.BoxOpen();

        if (IsTutorial())
        {
            // Places the tutorial character at a fixed offset from the slot of the rarest god.
            Vector3 pos = _godBox.GetMostRareGodPos();
            pos.x += -236;
            pos.y += 236;
            pos.z = -700;

            SetTutorialCharaPosition(0, pos);
        }

        // ソートの設定
        Csort sort = _coverBase[(int)eCover.sort] as Csort;
        // The sort window edits the god_list state, which is what GodUpdateSort reads when the
        // window closes with changes.
        sort.SetType(CsortState.eType.god_list);
        sort.SetWindowType(Csort.eType.sort);

        FadeIn(0.25f);

        SetState(eState.start);


        // Chooses a header texture for the waiting training flow; other flows set none here.
        if (CmenuStatus.NextFlow != eFlowList.non)
        {
            switch (CmenuStatus.NextFlow)
            {
                case eFlowList.training_strong: // 合成
                case eFlowList.mix:
                    SetContainTexture(CguiCoCont.eTexture.godMix);
                    break;
                case eFlowList.training_skill:
                    SetContainTexture(CguiCoCont.eTexture.skill);
                    break;
                case eFlowList.training_evolve:
                    SetContainTexture(CguiCoCont.eTexture.evolve);
                    break;
                case eFlowList.training_limit:
                    SetContainTexture(CguiCoCont.eTexture.limit);
                    break;
                case eFlowList.training_offering:
                    SetContainTexture(CguiCoCont.eTexture.offering);
                    break;
                case eFlowList.training_virtue:
                    SetContainTexture(CguiCoCont.eTexture.virtue);
                    break;
                default:
                    break;
            }
        }
    }

    //-----------------------------------------
    // @brief 初期化
    //-----------------------------------------
    protected override void Init()
    {
        // Registers this flow under god_box, and Term detaches the same slot.
        _flowMgr.AttachFlow(eFlowList.god_box, this);

        _nextFlow = eFlowList.non;

        _state = eState.non;
        _time = 0;
        _wait = 0;
        _pause = false;
    }

    protected override void UnloadFile()
    {
        _godBox.UnloadFile();
    }

    //-----------------------------------------
    // @brief インスタンス終了
    //-----------------------------------------
    protected override void Term()
    {
        _flowMgr.DetachFlow(eFlowList.god_box);
    }

    //-----------------------------------------
    // @brief 開始
    //-----------------------------------------
    protected override void Begin(){
        Setting();
    }

    //-----------------------------------------
    // @brief 更新
    //-----------------------------------------
    protected override void Run()
    {
        float deltaTime = Ctime.GetUpdate();

        // ポーズ状態ならば
        if (_pause)
        {
            // Pausing freezes only the timer; the state handling below still runs.
            deltaTime = 0.0f;
        }

        // These as-casts yield null if the cover at an index has a different type.
        CgodStatus status = _coverBase[(int)eCover.godStatus] as CgodStatus;
        CgodStatusMini statusMini = _coverBase[(int)eCover.godStatusMini] as CgodStatusMini;
        Csort sort = _coverBase[(int)eCover.sort] as Csort;

        switch (_state)
        {
            case eState.start:
                // Each getter returns -1 when nothing was pressed this frame.
                int boxBtnPush = _godBox.GetPushBoxIdx();
                int sortBtnPush = _godBox.GetPushSort();
                int pressBtn = _godBox.GetPressBoxIdx();

                // 長押しの機能が使われた場合
                if( pressBtn != -1 ){
                    // A long press is checked before a tap and is ignored when arriving from deck
                    // editing.
                    if( _flowMgr.GetPrev() != eFlowList.deck_edit ){
                        _godBox.EnableBtn( false );
                        CgodParam param = CgodBox.Instance.GetParam(pressBtn);

                        status.SetUniqueData( param.uniqueID, param.favo );
                        status.SetGodUniqueId( param.uniqueID );
                        status.Open();
                        SetState(eState.status);
                    }
                }
                // ボタンが押された場合
                else if (boxBtnPush != -1)
                {
                    CgodParam param = CgodBox.Instance.GetParam(boxBtnPush);

                    if (CmenuStatus.NextFlow != eFlowList.non)
                    {
                        // リミットブレイク場合の特別処理になっている箇所について
                        // 下部ボタンを使用する理由：他に表示させるボタンがないから
                        // 下部ボタンを使用させない理由：下部ボタンを仕様させると呼び出し先のイベントを
                        // 呼んでしまっているので、次回の選択が二重に選ばれてしまっているから。
                        if (_godBox.IsLimitInfo(boxBtnPush))
                        {
                            // A god flagged by IsLimitInfo cannot be chosen, so a confirm dialog
                            // with a close button is shown instead.
                            ClearDialogInfo();
                            string text = string.Empty;
                            // The dialog text is picked from master text by waiting flow.
                            // training_skill, training_offering and any other flow leave it empty.
                            switch (CmenuStatus.NextFlow)
                            {
                                case eFlowList.training_strong: // 合成
                                case eFlowList.mix: // 合成
                                    text = Cserver.GetMasterTextText(376);
                                    break;
                                case eFlowList.training_evolve:
                                    text = Cserver.GetMasterTextText(377);
                                    break;
                                case eFlowList.training_limit:
                                    text = Cserver.GetMasterTextText(378);
                                    break;
                                case eFlowList.training_virtue:
                                    text = Cserver.GetMasterTextText(379);
                                    break;
                            }

                            RequestDialog( CguiCoDlgConv.eTitle.confirm, text, new CflowBase.sDlgConvBtnInfo[] { 
                                new CflowBase.sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true)
                                } );
                            StartDialog( -900.0f );

                            SetState(eState.limitDlg);
                        }
                        else
                        {
                            // The chosen ID reaches the waiting flow through CmenuStatus. The
                            // _nextFlow check at the end of this state moves to end in the same
                            // frame.
                            CmenuStatus.SelectGodBoxUniqueID = param.uniqueID;
                            _nextFlow = CmenuStatus.NextFlow;
                        }
                    }
                    else
                    {
                        // Buttons stay disabled until the opened cover closes and the state
                        // returns to start.
                        _godBox.EnableBtn( false );

                        // デッキ編集からならば
                        if (_flowMgr.GetPrev() == eFlowList.deck_edit || _flowMgr.GetExceptionPrevFlow() == eFlowList.deck_edit)
                        {
                            // Deck editing gets the compact status, and the tapped index is
                            // remembered for later reopening.
                            _pushNo = boxBtnPush;
                            statusMini.SetGodParam(param);
                            statusMini.Open();
                            if (IsNotStatusTutorial())
                            {
                                statusMini.SetBtnTutorial();
                            }
                            SetState(eState.statusMini);
                            SetTutorialCommand(CtutorialCtrl.eCommand.push_god);
                        }
                        else
                        {
                            param = CgodBox.Instance.GetParam(boxBtnPush);

                            status.SetUniqueData(param.uniqueID, param.favo);
                            status.SetGodUniqueId( param.uniqueID );
                            status.Open();
                            SetState(eState.status);
                        }
                    }
                }

                // ソートボタンが押された場合
                if (sortBtnPush != -1)
                {
                    sort.Open();
                    // Shows how many gods the current filter keeps against the total before
                    // anything is applied.
                    sort.SetHitNum(CgodBox.Instance.UpdateFilterNum(sort.eleFlags, sort.abiFlags), CgodBox.Instance.GetParamCount());
                    _godBox.EnableBtn( false );
                    SetState(eState.sort);
                }

                // Only the selection branch above sets _nextFlow while in this state.
                if( _nextFlow != eFlowList.non ){
                    SetState(eState.end);
                }
                break;
            case eState.limitDlg:
                // Returns to start as soon as the dialog closes; the box buttons were not disabled
                // for it.
                if (IsEndDialog())
                {
                    SetState(eState.start);
                }
                break;
            case eState.status:
                if (status.IsEnd())
                {
                    // デッキ編集からならば
                    if (_flowMgr.GetPrev() == eFlowList.deck_edit)
                    {
                        // Closing the full status from deck editing goes back to the compact
                        // status for the same god.
                        CgodParam param = CgodBox.Instance.GetParam(_pushNo);
                        statusMini.SetGodParam(param);
                        statusMini.Open();
                        SetState(eState.statusMini);
                    }
                    else
                    {
                        _godBox.EnableBtn( true );
                        SetState(eState.start);
                    }
                }
                break;
            case eState.sort:
                // Refreshes the hit count whenever the filter changes while the window is open.
                if (sort.GetFilterUpdate())
                {
                    sort.SetHitNum(CgodBox.Instance.UpdateFilterNum(sort.eleFlags, sort.abiFlags), CgodBox.Instance.GetParamCount());
				}

                if (sort.IsEnd())
                {
                    // Only a changed setting re-sorts the box and rebuilds the GUI for the current
                    // NextFlow.
                    if (sort.IsChange())
                    {
                        CgodBox.Instance.GodUpdateSort();
                        _godBox.ReSetting(CmenuStatus.NextFlow);
                    }
                    _godBox.EnableBtn( true );
                    SetState(eState.start);
                }
                break;
            case eState.statusMini:
                if (_wait == 0)
                {
                    if (statusMini.IsEnd())
                    {
                        // Mini status results: 0 closes it, 1 opens the full status, 2 leaves for
                        // training_top with NextFlow cleared and bumps CsaveData.count, and 3
                        // returns to deck editing with the god selected.
                        switch (statusMini.pushNum)
                        {
                            case 0:
                                _godBox.EnableBtn( true );
                                SetState(eState.start);
                                break;
                            case 3:
                                SetTutorialCommand(CtutorialCtrl.eCommand.play_other);
                                CgodParam param2 = CgodBox.Instance.GetParam(_pushNo);
                                CmenuStatus.SelectGodBoxUniqueID = param2.uniqueID;
                                _nextFlow = eFlowList.deck_edit;
                                SetState(eState.end);
                                break;
                            case 1:
                                CgodParam param = CgodBox.Instance.GetParam(_pushNo);
                                status.SetGodUniqueId( param.uniqueID );
                                status.Open();
                                SetState(eState.status);
                                break;
                            case 2:
                                param = CgodBox.Instance.GetParam(_pushNo);
                                CmenuStatus.SelectGodBoxUniqueID = param.uniqueID;
                                CmenuStatus.NextFlow = eFlowList.non;
                                _nextFlow = eFlowList.training_top;
                                SetState(eState.end);
                                CsaveData.count++;
                                break;
                            default:
                                break;
                        }
                    }
                }
                break;
            case eState.end:
                if (_wait == 0)
                {
                    // Hands over to _nextFlow; setting _wait keeps later frames from repeating the
                    // call.
                    EndProc(_nextFlow);
                    _wait = 1;
                }
                break;
            default:
                break;
        }

        _time += deltaTime;
    }

    //-----------------------------------------
    // @brief 描画後更新
    //-----------------------------------------
    protected override void CalcGui()
    {
    }

    //-----------------------------------------
    // @brief フロー終了遷移処理
    //-----------------------------------------
    protected override void EndFlowProc(){
        // Turns off every input object before the box GUI runs its end processing.
        for (int i = 0; i < _input.Length; ++i)
        {
            _input[i].Enabled = false;
        }

        _godBox.BoxEndProc();

        // Unloads the effects loaded for the waiting flow unless that flow is the next one, which
        // still needs them.
        if( _menuNextFlow != NextFlowNo
         && _menuNextFlow != eFlowList.non ){
            CtrCharaGuiManager.UnloadEffect( _menuNextFlow );
        }
    }

    protected override bool IsEndFlow()
    {
        bool ret = true;
        // When moving to the waiting flow, the end is held until its effects have loaded; other
        // destinations end at once.
        if( NextFlowNo == CmenuStatus.NextFlow ){
            ret = CtrCharaGuiManager.IsEndLoadEffect( CmenuStatus.NextFlow );
        }
        return ret;
    }
}
