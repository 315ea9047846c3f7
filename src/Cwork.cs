/*
 * Drives the work and training list screen as a per-frame state machine. Open sends a work-list
 * request, and Run waits for the reply. It then builds the master list, loads icon resources and,
 * in training mode, a per-student list. Setting then fills the GUI rows. After that, Run handles
 * tab switches, single and bulk reward receipt, and picking a new training work through a confirm
 * dialog. Receipts can raise ability-gain and event-reward dialogs. Close releases every resource
 * id recorded in _fileID and the event reward icons. The GUIs are reached through _stateMgr[0] by
 * eGui index.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex;
using elrinex.entity;
using sDlgConvBtnInfo = CflowBase.sDlgConvBtnInfo;
using sDlgConvItemInfo = CflowBase.sDlgConvItemInfo;

/// <summary>
/// The screen works in one of two modes, chosen by SetType before Open. In work mode it shows
/// tabbed work rows. In training mode it shows one row per student, with a sub-list for choosing
/// that student's next work. The mode decides which GUI Setting, Receive and Run use as the main
/// row set.
/// </summary>
public class Cwork : CcoverBase{
    /// <summary>
    /// Indices passed to _stateMgr[0].GetGui and SetGuiInput. Each of work, training and
    /// training_select holds a CguiWoWorkSet as child 0; fade is a CfadeCtrl.
    /// </summary>
    enum eGui{
        work,
        training,
        fade,
        training_select,

        num,
    }

    enum eInput{
        input,
        scroll,
    }
    
    /// <summary>
    /// Values for _state, which selects the Run branch each frame. SetState also resets _time, so
    /// each state measures its own elapsed time.
    /// </summary>
    enum eState{
        non = -1,

        server_wait,
        start,
        training_select,
        wait,
        reload,
        receive,
        btn,
        all_wait,
        all_request,
        dlg_change,
        dlg_change_wait,

        training_set_wait,
        training_set_request_wait,
        load_wait,
        end,
    }

    enum eStateType{
        main,
    }

    /// <summary>
    /// Mode of the screen. Also passed as a state index to _stateMgr[0], and (value + 1) is sent to
    /// the server as the list and receive kind. Work sends 1 and training sends 2.
    /// </summary>
    public enum eType{
        non = -1,

        work,
        training,
        training_select,
        end,
    }

    private eState      _state;
    private eType       _type;
    private float       _time;
    /// <summary>
    /// Currently selected work tab, 0 to 3. WorkSetting is rerun only when the pushed tab differs
    /// from this.
    /// </summary>
    private int         _tab;
    /// <summary>
    /// Row index kept between frames. For a single receive it is the main row being received;
    /// during training selection it is the pushed row of the selection list.
    /// </summary>
    private int         _btn;
    /// <summary>
    /// True when the last SetTabUpdateIcn found at least one work in workState 2.
    /// </summary>
    private bool        _updateIcn;
    /// <summary>
    /// Per-user work rows from the server reply. Receive edits their workState in place.
    /// </summary>
    private List<WorkData>     _workData;
    /// <summary>
    /// Master records resolved from _workData by work id. Ids without a master are dropped, so this
    /// can be shorter than _workData.
    /// </summary>
    private List<WorkMasterData>   _workMaster;
    /// <summary>
    /// Reward data whose icons were loaded for event results. Close unloads and clears it.
    /// </summary>
    private List<RewardData>    _workEventReward;
    private List<EventResultRewardData>     _eventResultRewardData;
    /// <summary>
    /// Training mode only: one entry per owned character, sorted by charaID. In training mode, main
    /// row i is student i.
    /// </summary>
    private List<CstudentInfo>  _chara;
    /// <summary>
    /// Cursor over _chara while training_set_wait auto-starts works. SetTraining resets it to 0.
    /// </summary>
    private int         _setCount;

    /// <summary>
    /// Every resource id loaded by this screen, duplicates included. Close and UnloadFile unload
    /// each one.
    /// </summary>
    private List<int>   _fileID;

    /// <summary>
    /// Counts received works whose master has no ability id. It is only reset through
    /// ResetReceiveCount.
    /// </summary>
    private int         _receiveCount;
    /// <summary>
    /// Work ids gathered for a bulk receive. load_wait tells bulk from single receipt by whether
    /// this is non-empty, so it must be cleared after each bulk run.
    /// </summary>
    private List<long>  _allReceive;

    /// <summary>
    /// Number of ability dialogs queued in dialog slot 0 during the current receipt.
    /// </summary>
    private int         _dlgCount;

    [SerializeField]
    private CbuttonCtrl _scrollPad;

    protected override void LoadFile (){
    }

    public void ResetReceiveCount(){
        _receiveCount = 0;
    }

    public int GetReceiveCount(){
        return _receiveCount;
    }

    public bool IsUpdateIcon (){
        return _updateIcn;
    }

    public void SetType (eType type){
        _type = type;
    }

    /// <summary>
    /// Turns the scroll pad on and asks the server for the list of the current mode. Run picks up
    /// the reply in server_wait.
    /// </summary>
    public override void Open (){
        _scrollPad.SetBtnEnable( true );
        Cserver.RequestWorkList( (int)_type+1 );
        SetState( eState.server_wait );
    }
    
    public override void Close (){
        // Moves the state manager to the end state before the data is dropped.
        _stateMgr[0].SetState( (int)eType.end, false );
        _scrollPad.SetBtnEnable( false );

        _workData = null;
        _workMaster = null;
        _chara = null;

        // Empties the work-mode row set so no stale rows remain when the screen is reopened.
        CguiWoWorkSet work_set1 = ((_stateMgr[0].GetGui( (int)eGui.work ) as CguiParent).GetChild(0) as CguiWoWorkSet);
        work_set1.InitSetObjectNum(0);
        work_set1.UpdateSet();

        // Reward icons are unloaded only inside this branch, so they stay loaded if UnloadFile has
        // already set _fileID to null.
        if( null != _fileID ){
            for(int i=0;i<_fileID.Count;i++){
                if( null != CresourceManager.Instance ){
                    CresourceManager.Instance.Unload( _fileID[i], true );
                }
            }
            _fileID.Clear();

            for(int i=0;i<_workEventReward.Count;i++){
                CmenuUtility.UnloadRewardDataIcon( _workEventReward[i] );
            }
            _workEventReward.Clear();
        }

        SetState( eState.end );
    }

    public override bool IsEnd (){
        if( _state == eState.end ){
            return true;
        }

        return false;
    }

    /// <summary>
    /// Every state change goes through here so that _time restarts at zero. The btn state depends
    /// on that for its 0.3-second wait.
    /// </summary>
    void SetState ( eState state ){
        _state = state;
        _time = 0.0f;
    }

    /// <summary>
    /// Prepares the GUIs after data has arrived: it picks the mode's row set, sets up the
    /// training_select set, fills the rows and sets the fade. It needs _workMaster, _workData and,
    /// in training mode, _chara to be filled first. Any _type other than work or training leaves
    /// parent null.
    /// </summary>
    void Setting (){
        SetState( eState.start );

        CguiParent parent=null;
        switch( _type ){
        case eType.work:
            parent = _stateMgr[0].GetGui( (int)eGui.work ) as CguiParent;
            break;
        case eType.training:
            parent = _stateMgr[0].GetGui( (int)eGui.training ) as CguiParent;
            break;
        }

        CguiWoWorkSet work_set0 = (parent.GetChild(0) as CguiWoWorkSet);
        work_set0.SetType( (int)_type );
        work_set0.SetScrollPad( _scrollPad );

        // The selection list always uses row type 1 and never shows the receive-all control.
        CguiWoWorkSet work_set2 = ((_stateMgr[0].GetGui( (int)eGui.training_select ) as CguiParent).GetChild(0) as CguiWoWorkSet);
        work_set2.SetType( 1 );
        work_set2.SetScrollPad( _scrollPad );
        work_set2.HideReceiveAll();

        switch( _type ){
        case eType.work:
            bool event_flag;
            bool course_flag;
            event_flag = false;
            course_flag = false;
            // A tab is left enabled only if some master has its type. Type 3 controls tab 3 and
            // type 2 controls tab 1, matching the tab-to-type table in WorkSetting.
            for( int i=0; i<_workMaster.Count; i++ ){
                if( _workMaster[i].type == 3 ){
                    event_flag = true;
                }
                if( _workMaster[i].type == 2 ){
                    course_flag = true;
                }
            }
            
            // Work mode always opens on tab 0.
            work_set0.ResetPos();
            if( !event_flag ){
                work_set0.SetDisableIdx( 3 );
            }
            if( !course_flag ){
                work_set0.SetDisableIdx( 1 );
            }
            WorkSetting( 0 );
            SetTabUpdateIcn();
            break;
        case eType.training:
            TrainingSetting ();
            SetTabUpdateIcn();
            break;
        }
        
        // The fade is set to 0.3 seconds at half-transparent black. The btn state waits the same
        // 0.3 seconds before Close.
        CfadeCtrl fade = (_stateMgr[0].GetGui( (int)eGui.fade ) as CfadeCtrl);
        fade.SetMaxTime( 0.3f );
        fade.SetFadeColor( new Color( 0.0f, 0.0f, 0.0f, 0.5f ) );
    }

    public override void SetGuiInput( prironor.ui.CmtUIEventSystem input ){
        _stateMgr[0].SetGuiInput( (int)eGui.work, input );
        _stateMgr[0].SetGuiInput( (int)eGui.training, input );
        _stateMgr[0].SetGuiInput( (int)eGui.training_select, input );
    }

    public override void SetScrollInput (prironor.ui.CmtUIEventSystem input){
        _scrollPad.SetEventSystem( input );
    }

    /// <summary>
    /// Marks which tabs hold works in workState 2 (reward receivable, per the comment in
    /// WorkSetting). It also sets _updateIcn, which callers read through IsUpdateIcon.
    /// </summary>
    void SetTabUpdateIcn (){
        int i;

        CguiParent parent = (_stateMgr[0].GetGui( (int)eGui.work ) as CguiParent);
        CguiWoWorkSet work_set = (parent.GetChild(0) as CguiWoWorkSet);

        // Distinct master types of receivable works. FindIndex keeps each type at most once, for
        // example types 1,1,3 give [1,3].
        List<int> update_tab = new List<int>();
        for( i=0; i<_workData.Count; ++i ){
            if( _workData[i].workState == 2 ){
                WorkMasterData work = Cserver.GetMasterWork( _workData[i].workId );
                if( work != null ){
                    if( -1 == update_tab.FindIndex( (a) => { return a == work.type; } ) ){
                        update_tab.Add( work.type );
                    }
                }
            }
        }

        // All four tab marks are cleared first, so tabs with no receivable work lose an earlier
        // mark.
        for( i=0; i<4; ++i ){
            work_set.SetTabUpdateIcn( i, false );
        }
        // Maps master type to tab, the inverse of the WorkSetting table: 1→0, 2→1, 3→3, 4→2. In
        // training mode no tab is marked, but _updateIcn is still set.
        if( _type == eType.work ){
            for( i=0; i<update_tab.Count; ++i ){
                switch( update_tab[i] ){
                case 1: work_set.SetTabUpdateIcn( 0, true ); break;
                case 2: work_set.SetTabUpdateIcn( 1, true ); break;
                case 3: work_set.SetTabUpdateIcn( 3, true ); break;
                case 4: work_set.SetTabUpdateIcn( 2, true ); break;
                }
            }
        }

        _updateIcn = ( update_tab.Count > 0 );
    }

    /// <summary>
    /// Fills the work-mode rows for one tab. It filters masters by type, moves receivable works to
    /// the top and writes one row per master. A tab outside 0 to 3 leaves work_tab null.
    /// </summary>
    void WorkSetting ( int tab ){
        CguiParent parent = (_stateMgr[0].GetGui( (int)eGui.work ) as CguiParent);
        CguiWoWorkSet work_set = (parent.GetChild(0) as CguiWoWorkSet);
        List<WorkMasterData> work_tab= null;
        // Tab to master type: 0→1, 1→2, 2→4, 3→3.
        switch( tab ){
        case 0: work_tab = _workMaster.FindAll( (elrinex.entity.WorkMasterData a) => { return a.type == 1; } ); break;
        case 1: work_tab = _workMaster.FindAll( (elrinex.entity.WorkMasterData a) => { return a.type == 2; } ); break;
        case 2: work_tab = _workMaster.FindAll( (elrinex.entity.WorkMasterData a) => { return a.type == 4; } ); break;
        case 3: work_tab = _workMaster.FindAll( (elrinex.entity.WorkMasterData a) => { return a.type == 3; } ); break;
        }

        work_set.InitSetObjectNum( work_tab.Count );
        // Each receivable work found is moved to index 0 in _workData order, so the last one ends
        // up first. Example: tab [A,B,C] with A and C receivable gives [A,B,C] after A, then
        // [C,A,B] after C.
        for(int i=0;i<_workData.Count;){
            if( _workData[i].workState == 2 ){
                int idx = work_tab.FindIndex( (elrinex.entity.WorkMasterData a) => { return a.id == _workData[i].workId; } );
                if( idx >= 0 ){
                    WorkMasterData work = work_tab[idx];
                    work_tab.RemoveAt( idx );
                    work_tab.Insert( 0, work );
                }
            }

            ++i;
        }
        for(int i=0;i<work_tab.Count;++i){
            WorkData work_data = _workData.Find( (elrinex.entity.WorkData a) => { return a.workId == work_tab[i].id; } );
            int state=-1;
            int state2=-1;
            bool rtn=true;
            // Row state: receivable gets state 2 with the receive button on. Received also gets
            // state 2, with the button off and state2 0. Any other workState leaves both at -1.
            switch( work_data.workState ){
            case 2: state = 2; break; //1==進行中
            case 3: //2==報酬受け取り可//3==報酬受け取り済み
                state = 2;
                rtn=false;
                state2 = 0;
                break;
            }
            string text = work_tab[i].title;
            // For type 3 (event) works the title is a format string. Its {0} is replaced by the
            // end date, converted by LorvariaHttp.GetJapanDateTime and shown as M/d H:mm, for
            // example 7/5 18:00.
            if( work_tab[i].type == 3 ){
                System.DateTime valtime = LorvariaHttp.GetJapanDateTime( work_tab[i].endDate );
                string str = valtime.ToString( "M/d H:mm" );
                text = string.Format( text, str );
            }
            work_set.SetWorkInfo( 
                i,
                work_data.workId,
                text,
                work_tab[i].rewardName,
                work_tab[i].content,
                work_tab[i].rewardContent,
                work_data.achievementLevel,
                state,
                state2,
                rtn,
                work_tab[i].type
            );
        }
        work_set.UpdateSet();
    }

    /// <summary>
    /// Fills training-mode rows with one row per student in _chara order. Each row starts as a
    /// placeholder with text 445. Works in workState 1, 2 or 4 then overwrite their student's row,
    /// so if a student has several such works, the last one in _workData wins.
    /// </summary>
    void TrainingSetting (){
        CguiParent parent = (_stateMgr[0].GetGui( (int)eGui.training ) as CguiParent);
        CguiWoWorkSet work_set = (parent.GetChild(0) as CguiWoWorkSet);

        int num = _chara.Count;
        work_set.InitSetObjectNum( num );
        for( int i=0; i<num; ++i ){
            work_set.SetWorkInfo(
                i,0,
                string.Empty,
                string.Empty,
                Cserver.GetMasterTextText(445),
                Cserver.GetMasterTextText(445),
                -1,
                -1,
                -1,
                false,
                5
            );
            work_set.SetStudentID( i, _chara[i].GetParam().charaID );
        }

        // Only in-progress (1), receivable (2) and state-4 works are shown. State 0 and received
        // (3) works keep the placeholder row.
        List<WorkData> work_tmp = _workData.FindAll( (elrinex.entity.WorkData a) => {
            return (a.workState == 1 || a.workState == 2 || a.workState == 4);
        } );
        for( int i=0; i<work_tmp.Count; ++i ){
            WorkMasterData work = Cserver.GetMasterWork( work_tmp[i].workId );
            if( work != null ){
                int idx = -1;
                idx = _chara.FindIndex( (CstudentInfo a) => {
                    return ( a.GetParam().charaID == work.studentId );
                } );
                if( idx >= 0 ){
                    // State 2 marks a receivable work; in-progress works show state 0.
                    int state = 0;
                    if( work_tmp[i].workState == 2 ){
                        state = 2;
                    }

                    // This branch writes the character row idx and uses text 444.
                    if( work_tmp[i].workState == 4 ){
                        work_set.SetWorkInfo( 
                            idx,
                            0,
                            string.Empty,
                            string.Empty,
                            Cserver.GetMasterTextText(444),
                            Cserver.GetMasterTextText(444),
                            -1,
                            -1,
                            (int)_type,
                            false,
                            5
                        );
                    }else{
                        work_set.SetWorkInfo( 
                            idx,
                            work.id,
                            work.title,
                            work.rewardName,
                            work.content,
                            work.rewardContent,
                            work_tmp[i].achievementLevel,
                            state,
                            -1,
                            true,
                            5
                        );
                    }
                }
            }
        }

        work_set.UpdateSet();
    }

    /// <summary>
    /// Applies every type 5 work to its student. CstudentInfo keeps the highest workState and the
    /// first workState 0 id for each student. It must run before training_set_wait reads IsEmpty
    /// and GetWorkID.
    /// </summary>
    void SetTraining(){
        for(int i=0;i<_workData.Count;++i){
            WorkMasterData work = Cserver.GetMasterWork( _workData[i].workId );
            if( work != null && work.type == 5 ){
                int idx = _chara.FindIndex( (a)=>{
                    return ( a.GetParam().charaID == work.studentId );
                });
                if( idx >= 0 ){
                    _chara[idx].SetState( _workData[i].workState, _workData[i].workId );
                }
            }
        }

        // Restarts the auto-start scan in training_set_wait from the first student.
        _setCount = 0;
    }

    /// <summary>
    /// Converts a reward type number from CmenuUtility into the dialog icon kind. Types 0 and 3,
    /// and any unlisted number, give item.
    /// </summary>
    CguiCoIcnAll.eIconType GetIconType( int rewardType ){
        CguiCoIcnAll.eIconType type = CguiCoIcnAll.eIconType.item;

        switch( rewardType ){
        case 2: type = CguiCoIcnAll.eIconType.chara; break;
        case 5: type = CguiCoIcnAll.eIconType.charaExp; break;
        case 4: type = CguiCoIcnAll.eIconType.charaTrust; break;
        case 3: type = CguiCoIcnAll.eIconType.item; break;
        case 1: type = CguiCoIcnAll.eIconType.god; break;
        case 0: type = CguiCoIcnAll.eIconType.item; break;
        case 6: type = CguiCoIcnAll.eIconType.gift; break;
        case 7: type = CguiCoIcnAll.eIconType.gem; break;
        case 8: type = CguiCoIcnAll.eIconType.costume; break;
        }

        return type;
    }

    /// <summary>
    /// Applies a finished receipt to main row idx: it runs the row's reward display, returns to
    /// start and marks the matching work data as received (3). If that work's master grants an
    /// ability, it queues an ability dialog in slot 0 and counts it in _dlgCount; otherwise it
    /// counts in _receiveCount. Callers clear slot 0 and reset _dlgCount first.
    /// </summary>
    void Receive ( int idx ){
        CguiParent parent=null;
        switch( _type ){
        case eType.work:
            parent = _stateMgr[0].GetGui( (int)eGui.work ) as CguiParent;
            break;
        case eType.training:
            parent = _stateMgr[0].GetGui( (int)eGui.training ) as CguiParent;
            break;
        }
        CguiWoWorkSet work_set = (parent.GetChild(0) as CguiWoWorkSet);

        // Sets the state back to start here, so every receive path returns to input handling after
        // this call.
        work_set.Reward( idx, (int)_type );
        SetState( eState.start );

        // The work is looked up by the row's work id, not by idx, because rows are ordered
        // differently from _workData.
        WorkData work_data = _workData.Find( ( elrinex.entity.WorkData a ) => { return a.workId == work_set.GetWorkID(idx); } );
        if( work_data != null ){
            work_data.workState = 3;
            SetTabUpdateIcn();
        }

        WorkMasterData work_master = Cserver.GetMasterWork( work_data.workId );
        if( work_master != null ){
            // The new ability's description goes in temp. If the server reply has the student's
            // old abilities, the best lower-level one of the same kind is found, and dialog text
            // 440 shows old and new. Otherwise text 439 shows only the new one.
            if( work_master.abilityId != 0 ){
                string text=string.Empty;
                string temp=string.Empty;

                string ability=string.Empty;
                string ability_prev=string.Empty;
                string chara_name=string.Empty;

                AbilityMasterData master_ability = Cserver.GetMasterAbility( work_master.abilityId );
                if( master_ability != null ){
                    temp = master_ability.description;
                }

                bool prev_flag=false;
                // updateStudentData holds the student data sent in the receive reply. Its
                // abilityId list stands for what the student had before this receipt.
                if( Cserver.workResponse.updateStudentData != null ){
                    StudentData prev = Cserver.workResponse.updateStudentData.Find( (StudentData a) => {
                        return ( a.studentId == work_master.studentId );
                    });
                    if( null != prev ){
                        CcharaParam param = _chara.Find( (CstudentInfo a) => {
                            return ( a.GetParam().charaID == prev.studentId );
                        }).GetParam();
                        chara_name = param.name;

                        if( null != prev.abilityId ){
                            int ability_level=0;
                            long ability_id=0;
                            // Keeps the highest-level old ability that has the same type and a
                            // lower level than the new one. Example: new level 3 and old levels 1
                            // and 2 of that type give ability_level 2, so the level-2 description
                            // is used.
                            for(int j=0;j<prev.abilityId.Length;++j){
                                AbilityMasterData master_prev = Cserver.GetMasterAbility( prev.abilityId[j] );
                                if( null != master_prev && master_ability.type == master_prev.type ){
                                    bool param_check=false;
                                    // Type 14 abilities count as the same only when value2 also
                                    // matches; all other types match on type alone.
                                    switch( master_ability.type ){
                                    case 14://生存コマンド事だけ
                                        if( master_ability.value2 == master_prev.value2 ){
                                            param_check = true;
                                        }
                                        break;
                                    default:
                                        param_check = true;
                                        break;
                                    }

                                    if( param_check ){
                                        if( master_prev.level < master_ability.level ){
                                            if( ability_level < master_prev.level ){
                                                ability_id = master_prev.id;
                                                ability_level = master_prev.level;
                                            }
                                        }
                                    }
                                }
                            }
                            // ability_level stays 0 when no old ability qualifies, and then the
                            // plain 439 text is used.
                            if( ability_level>0 && ability_level<master_ability.level ){
                                AbilityMasterData temp2=Cserver.GetMasterAbility( ability_id );
                                prev_flag = true;
                                ability_prev = temp2.description;
                            }
                        }
                    }
                }

                if( prev_flag ){
                    text = string.Format( Cserver.GetMasterTextText(440), ability_prev, temp, chara_name );
                }else{
                    text = string.Format( Cserver.GetMasterTextText(439), temp, chara_name );
                }

                base.RequestDialog(
                    0,
                    CguiCoDlgConv.eTitle.confirm,
                    text,
                    cDlgEmpty
                );
                // The dialog is only queued here; callers start slot 0 afterwards, and only in
                // training mode.
                _dlgCount++;
            }else{
                // Works without an ability still count as received, through _receiveCount.
                _receiveCount++;
            }
        }
    }

    /// <summary>
    /// Yes/no confirmation buttons: "no" returns 1 and "yes" returns 0. The dlg_change state reads
    /// these values.
    /// </summary>
    private static readonly sDlgConvBtnInfo[] cDlgCfm = new sDlgConvBtnInfo[]{
        new sDlgConvBtnInfo( 1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true ),
        new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true )
    };
    /// <summary>
    /// Single close button returning 0, used for ability-gain dialogs.
    /// </summary>
    private static readonly sDlgConvBtnInfo[] cDlgEmpty = new sDlgConvBtnInfo[]{
        new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ),
    };

    /// <summary>
    /// Shows the event point rewards from the last receipt in dialog slot 1. For each stored result
    /// it builds text 417 from the event title and the point-reward point, name and description,
    /// attaches one reward item and queues the dialog. It starts the slot once at the end. It
    /// returns without action when the reply or _eventResultRewardData has no entries.
    /// </summary>
    void EventDlg (){
        if( Cserver.workResponse.eventResultRewardData != null ){
            List<EventResultRewardData> data = _eventResultRewardData;
            if( _eventResultRewardData == null ){ return; }
            if( data.Count > 0 ){
                int count=0;

                ClearDialogInfo( 1 );
                for(int i=0;i<data.Count;i++){
                    string text = Cserver.GetMasterTextText(417);
                    EventMasterData event_data = Cserver.GetMasterEvent( data[count].eventId );
                    EventPointRewardMasterData event_point = Cserver.GetMasterEventPointReward( data[count].eventPointRewardId );
                    if( event_data != null && event_point != null ){
                        text = string.Format( text, event_data.title, event_point.point, event_point.name, event_point.description );

                        sDlgConvItemInfo[] add_item_info = new sDlgConvItemInfo[1];
                        add_item_info[0] = new CflowBase.sDlgConvItemInfo();    
                        // Yen rewards are shown with count 0.
                        int num = CmenuUtility.GetRewardDataNum( data[count].rewardData );
                        if( data[count].rewardData.yen > 0 ){
                            num = 0;
                        }
                        add_item_info[0].masterId = CmenuUtility.GetRewardDataMasterId( data[count].rewardData );
                        add_item_info[0].type = GetIconType ( CmenuUtility.GetRewardDataType( data[count].rewardData ) );
                        add_item_info[0].itemSpr = CmenuUtility.GetRewardDataIcon( data[count].rewardData, true );
                        // God rewards show their element as the sub-sprite; all other rewards show
                        // the second reward icon.
                        if( add_item_info[0].type == CguiCoIcnAll.eIconType.god ){
                            add_item_info[0].subSpr = CmenuUtility.GetRewardDataElement( data[count].rewardData );
                        }else{
                            add_item_info[0].subSpr = CmenuUtility.GetRewardDataIcon( data[count].rewardData, false );
                        }
                        add_item_info[0].starNum = CmenuUtility.GetRewardDataStarNum( data[count].rewardData );
                        add_item_info[0].lv = CmenuUtility.GetRewardDataLv( data[count].rewardData );
                        add_item_info[0].num = num;
                        add_item_info[0].ruiIcon = CmenuUtility.GetRewardDataRuiIcon( data[count].rewardData );

                        base.RequestDialog(
                            1,
                            CguiCoDlgConv.eTitle.confirm,
                            text,
                            new sDlgConvBtnInfo[]{ new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ) },
                            add_item_info
                        );

                        count++;
                    }
                }

                // The queued dialogs in slot 1 start together, with the same -900 offset used for
                // slot 0.
                StartDialog( 1, -900.0f );
            }
        }
    }

    /// <summary>
    /// Sets work mode as the default and creates the lists that Close and the receive paths add to.
    /// The scroll pad stays off until Open.
    /// </summary>
    protected override void Init (){
        _state = eState.non;
        _time = 0.0f;
        _type = eType.work;
        _scrollPad.SetBtnEnable( false );
        _fileID = new List<int>();
        _allReceive = new List<long>();
        _workEventReward = new List<RewardData>();
    }
    protected override void Term (){
    }
    protected override void Begin (){
    }
    
    /// <summary>
    /// Unloads every recorded resource and sets _fileID to null. Close then skips its own unload
    /// and the reward-icon cleanup.
    /// </summary>
    protected override void UnloadFile (){
        if( null != _fileID ){
            for(int i=0;i<_fileID.Count;i++){
                if( null != CresourceManager.Instance ){
                    CresourceManager.Instance.Unload( _fileID[i], true );
                }
            }
            _fileID = null;
        }
    }
    
    /// <summary>
    /// Called each frame. It takes the mode's main row set and the selection set, advances the
    /// state machine, and then refreshes row icons. Branches that return early skip the icon
    /// refresh and the _time update for that frame.
    /// </summary>
    protected override void Run (){
        CguiParent parent=null;
        switch( _type ){
        case eType.work:
            parent = _stateMgr[0].GetGui( (int)eGui.work ) as CguiParent;
            break;
        case eType.training:
            parent = _stateMgr[0].GetGui( (int)eGui.training ) as CguiParent;
            break;
        }
        CguiWoWorkSet work_set = (parent.GetChild(0) as CguiWoWorkSet);
        
        CguiWoWorkSet training_set = ((_stateMgr[0].GetGui( (int)eGui.training_select ) as CguiParent).GetChild(0) as CguiWoWorkSet);

        // The frame time is added to _time only at the end of Run, so it measures time since the
        // last SetState.
        float update = Ctime.GetUpdate();
        
        switch( _state ){
        case eState.server_wait:
            // A null workData in the reply gives an empty list. _workMaster then keeps only ids
            // that have a master, and each master's icon is loaded and recorded for unloading.
            if( Cserver.IsEnd && Cserver.IsSuccess ){
                if( null == Cserver.workResponse.workData ){
                    _workData = new List<WorkData>();
                }else{
                    _workData = new List<WorkData>( Cserver.workResponse.workData );
                }
                
                _workMaster = new List<WorkMasterData>();
                for(int i=0;i<_workData.Count;i++){
                    WorkMasterData work_tmp = Cserver.GetMasterWork( _workData[i].workId );

                    if( work_tmp != null ){
                        _workMaster.Add( work_tmp );
                        CresourceManager.Instance.Load( (int)work_tmp.iconResourceId,true,true,-1 );
						_fileID.Add( (int)work_tmp.iconResourceId );
                    }
                }

                // Training mode also loads each character's icon and, if the master's resourceId
                // has at least nine entries, the non-zero sprites at positions 7 and 8. The start
                // state reads those two sprites again for the selection title.
                if( _type == eType.training ){
                    int param_count = CcharaBox.Instance.GetParamCount();
                    _chara = new List<CstudentInfo>();
                    for(int i=0;i<param_count;i++){
                        CcharaParam temp = CcharaBox.Instance.GetParam(i);
                        CresourceManager.Instance.Load( temp.res_icon, true, true, -1 );
                        _fileID.Add( temp.res_icon );
                        _chara.Add( new CstudentInfo(temp) );
                        
                        StudentMasterData student = Cserver.GetMasterChara( temp.charaID );
                        if( student != null && student.resourceId.Length >= 9 ){
                            if( student.resourceId[7] != 0 ){
                                CresourceManager.Instance.Load( (int)student.resourceId[7],true,true,-1 );
                                _fileID.Add( (int)student.resourceId[7] );
                            }
                            if( student.resourceId[8] != 0 ){
                                CresourceManager.Instance.Load( (int)student.resourceId[8],true,true,-1 );
                                _fileID.Add( (int)student.resourceId[8] );
                            }
                        }
                    }
                    // Sorting by charaID fixes the row order that TrainingSetting and the icon
                    // refresh depend on.
                    _chara.Sort( (CstudentInfo a,CstudentInfo b )=>{ return a.GetParam().charaID-b.GetParam().charaID; } );

                    // Any student whose type 5 works are all in workState 0 still counts as empty.
                    // If any such student exists, their first works are started on the server
                    // before the rows are built.
                    SetTraining();
                    int n=0;
                    for(int i=0;i<_chara.Count;++i){
                        if( _chara[i].IsEmpty() ){
                            ++n;
                        }
                    }
                    if( n > 0 ){
                        SetState( eState.training_set_wait );
                        return;
                    }
                }

                Setting();
                
                _stateMgr[0].SetState( (int)_type, false );
                work_set.SetType( (int)_type );
                if( _type == eType.work ){
                    _tab = 0;
                    work_set.SetTabSelect( 0 );
                }
            }
            break;
        // Walks _chara with _setCount. Each empty student with a recorded work id gets a start
        // request (second argument 2), and the next student is handled after
        // training_set_request_wait. Others are skipped. When the walk ends, rows are built from
        // Cserver.workResponse.workData.
        case eState.training_set_wait:
            if( _chara.Count>_setCount ){
                if( _chara[_setCount].IsEmpty() ){
                    long work=_chara[_setCount].GetWorkID();
                    if( work!=0 ){
                        Cserver.RequestWorkStart(work, 2 );
                        SetState( eState.training_set_request_wait );
                    }else{
                        _setCount++;
                    }
                }else{
                    _setCount++;
                }
            }else{
                // The latest server reply is used as the work list, since the start requests made
                // above may have changed it.
                _workData = new List<WorkData>( Cserver.workResponse.workData );
                Setting();
                
                _stateMgr[0].SetState( (int)_type, false );
                work_set.SetType( (int)_type );
                if( _type == eType.work ){
                    _tab = 0;
                    work_set.SetTabSelect( 0 );
                }
            }
            break;
        // After each start request finishes, the walk resumes at the next student.
        case eState.training_set_request_wait:
            if( IsEndServer() ){
                SetState( eState.training_set_wait );
                _setCount++;
            }
            break;
        case eState.start:
            int lower = work_set.GetLowerBtn();
            // The back button (lower button 1) or Escape leaves only when dialog slot 3 is
            // finished. The btn state then calls Close after 0.3 seconds.
            if( lower == 1 || Input.GetKeyUp( KeyCode.Escape ) ){
                if( IsEndDialog(3) ){
                    SetState( eState.btn );
                    _scrollPad.SetBtnEnable( false );
                    break;
                }
            }

            // Receive-all (lower button 2) collects every row with button type 2 whose button is
            // enabled, and sends them in one request. The return skips the rest of this frame,
            // even when nothing was collected.
            if( lower == 2 ){
                int num=work_set.GetInfoNum();
                if( num>0 ){
                    for(int i=0;i<num;i++){
                        if( work_set.GetBtnType(i)==2 && work_set.GetBtnEnable(i) ){
                            _allReceive.Add( work_set.GetWorkID(i) );
                        }
                    }
                }
                if( _allReceive.Count>0 ){
                    Cserver.RequestWorkReceive( _allReceive.ToArray(), (int)_type+1 );
                    SetState( eState.all_wait );
                }
                return;
            }

            // Button types: 0 opens the selection list for a training student, 1 does nothing, and
            // 2 receives that row's reward.
            int btn = work_set.GetPushBtn();
            if( btn>=0 ){
                int type = work_set.GetBtnType( btn );
                switch( type ){
                // Builds the selection list of all master works of the pushed student, with the 7
                // and 8 sprites and index number in its title.
                case 0:
                    long id = work_set.GetStudentID( btn );
                    Sprite icon=null;
                    Sprite icon2=null;
                    StudentMasterData data = Cserver.GetMasterChara( id );
                    if( data.resourceId.Length >= 9 ){
                        if( data.resourceId[7] != 0 ){
                            icon = CresourceManager.Instance.GetAsset( (int)data.resourceId[7] ) as Sprite;
                        }
                        if( data.resourceId[8] != 0 ){
                            icon2 = CresourceManager.Instance.GetAsset( (int)data.resourceId[8] ) as Sprite;
                        }
                    }
                    training_set.SetTitle( btn, icon, icon2, data.indexNo );

                    List<WorkMasterData> work = _workMaster.FindAll( (a)=>{
                        return (a.studentId == id);
                    });

                    training_set.InitSetObjectNum( work.Count );
                    for(int i=0;i<work.Count;++i){
                        WorkData data_tmp = _workData.Find( (elrinex.entity.WorkData a)=>{ return a.workId == work[i].id; });
                        // Received works (3) get 1 in the second state slot. The student's current
                        // work and received works get -1 in the first slot and their button turned
                        // off, so only other unreceived works can be chosen.
                        int state = -1;
                        if( data_tmp.workState == 3 ){
                            state = 1;
                        }
                        int state2 = 1;
                        bool state3=true;
                        if( work_set.GetWorkID( btn ) == data_tmp.workId || data_tmp.workState == 3 ){
                            state2 = -1;
                            state3 = false;
                        }
                        training_set.SetWorkInfo(
                            i,
                            data_tmp.workId,
                            work[i].title,
                            work[i].rewardName,
                            work[i].content,
                            work[i].rewardContent,
                            -1,
                            state2,
                            state,
                            state3,
                            work[i].type
                        );
                        training_set.SetStudentID( i, id );
                    }
                    training_set.UpdateSet();

                    _stateMgr[0].SetState( (int)eType.training_select, false );
                    SetState( eState.training_select );

                    break;

                case 1: break;
                // Keeps the row index so that Receive can find the row after the reply.
                case 2:
                    Cserver.RequestWorkReceive( work_set.GetWorkID( btn ), (int)_type+1 );
                    _btn = btn;
                    SetState( eState.receive );
                    break;
                }
            }else{
                // Only work mode has tabs. Pushing the tab already shown still reselects it but
                // does not rebuild the rows.
                switch( _type ){
                case eType.work:
                    int tab = work_set.GetTabBtn();
                    if( tab != -1 ){
                        if( _workMaster != null ){
                            if( _tab != tab ){
                                WorkSetting( tab );
                            }

                            work_set.SetTabSelect( tab );
                            _tab = tab;
                        }
                    }
                    break;
                }
            }
            break;
        // If the reply carries event results, the reward icons are loaded first and load_wait
        // finishes the receipt. Otherwise the receipt is applied now. Ability dialogs are started
        // here only in training mode.
        case eState.receive:
            if( Cserver.IsEnd && Cserver.IsSuccess && Cserver.workResponse != null ){
                // Each event reward is also added to _workEventReward so that Close unloads its
                // icon.
                if( Cserver.workResponse.eventResultRewardData.Count > 0 ){
                    _eventResultRewardData = new List<EventResultRewardData>( Cserver.workResponse.eventResultRewardData );
                    for(int i=0;i<_eventResultRewardData.Count;++i){
                        _workEventReward.Add( _eventResultRewardData[i].rewardData );
                        CmenuUtility.LoadRewardDataIcon( _eventResultRewardData[i].rewardData, true );
                    }
                    SetState( eState.load_wait );
                }else{
                    ClearDialogInfo(0);
                    _dlgCount = 0;
                    Receive( _btn );

                    if( _type == eType.training ){
                        if( _dlgCount > 0 ){
                            StartDialog( 0,-900.0f );
                        }
                    }
                }
            }
            break;
        case eState.all_wait:
            if( IsEndServer() && Cserver.workResponse != null ){
                if( Cserver.workResponse.eventResultRewardData.Count > 0 ){
                    _eventResultRewardData = new List<EventResultRewardData>( Cserver.workResponse.eventResultRewardData );
                    for(int i=0;i<_eventResultRewardData.Count;++i){
                        _workEventReward.Add( _eventResultRewardData[i].rewardData );
                        CmenuUtility.LoadRewardDataIcon( _eventResultRewardData[i].rewardData, true );
                    }
                    SetState( eState.load_wait );
                }else{
                    ClearDialogInfo(0);
                    _dlgCount = 0;
                    // Each collected work id is mapped back to its current row with GetIdx before
                    // Receive.
                    for(int i=0;i<_allReceive.Count;i++){
                        Receive( work_set.GetIdx( _allReceive[i] ) );
                    }

                    if( _type == eType.training ){
                        if( _dlgCount > 0 ){
                            StartDialog( 0,-900.0f );
                        }
                    }

                    _allReceive.Clear();
                    SetState( eState.start );
                }
            }
            break;
        // Runs when the reward icons have finished loading. It applies the receipt (bulk if
        // _allReceive has ids, otherwise the single _btn row), then shows event dialogs and, in
        // training mode, the ability dialogs.
        case eState.load_wait:
            if( CresourceManager.Instance.IsEnd( false ) ){
                ClearDialogInfo( 0 );
                _dlgCount = 0;
                if( _allReceive.Count > 0 ){
                    for(int i=0;i<_allReceive.Count;i++){
                        Receive( work_set.GetIdx( _allReceive[i] ) );
                    }
                }else{
                    Receive( _btn );
                }

                EventDlg ();

                if( _type == eType.training ){
                    if( _dlgCount > 0 ){
                        StartDialog( 0,-900.0f );
                    }
                }

                _allReceive.Clear();
                SetState( eState.start );
            }
            break;
        // Back or Escape returns to the training rows once dialog slot 3 is finished. Pushing a
        // row asks for confirmation with text 438 and keeps the row in _btn.
        case eState.training_select:
            int lower2 = training_set.GetLowerBtn();
            if( lower2 == 1 || Input.GetKeyUp( KeyCode.Escape ) ){
                if( IsEndDialog(3) ){
                    SetState( eState.start );
                    _stateMgr[0].SetState( (int)eType.training, false );
                    break;
                }
            }

            int btn2 = training_set.GetPushBtn();
            if( btn2>=0 ){
                _btn = btn2;
                SetState( eState.dlg_change );
                ClearDialogInfo( 0 );
                base.RequestDialog(
                    0,
                    CguiCoDlgConv.eTitle.confirm,
                    Cserver.GetMasterTextText(438),
                    cDlgCfm
                );
                StartDialog( 0,-900.0f );
            }
            break;
        // Reads the yes/no dialog from cDlgCfm: "no" (1) goes back to the list, and "yes" (0)
        // waits for the dialog to close.
        case eState.dlg_change:
            switch( GetDlgPushBtn( 0 ) ){
            case 1:
                SetState( eState.training_select );
                break;
            case 0:
                SetState( eState.dlg_change_wait );
                break;
            }
            break;
        // After the dialog closes, the chosen work is started with the same second argument (2)
        // used for the automatic starts. A zero work id leaves the state unchanged.
        case eState.dlg_change_wait:
            if( IsEndDialog( 0 ) ){
                long w = training_set.GetWorkID( _btn );
                if( w != 0 ){
                    Cserver.RequestWorkStart( w,2 );
                    SetState( eState.wait );
                }
            }
            break;
        // A failed start returns to the selection list; a successful one reloads the list.
        case eState.wait:
            if( Cserver.IsEnd ){
                if( Cserver.IsSuccess ){
                    SetState( eState.reload );
                }else{
                    SetState( eState.training_select );
                }
            }
            break;
        // The work list and masters are rebuilt from the start reply, and their icons are loaded
        // and recorded again. The training GUI and rows are refreshed whether or not the reply
        // succeeded.
        case eState.reload:
            if( Cserver.IsEnd ){
                if( Cserver.IsSuccess ){
                    _workData = new List<WorkData>( Cserver.workResponse.workData );
                    _workMaster = new List<WorkMasterData>();
                    for(int i=0;i<_workData.Count;i++){
                        WorkMasterData work_tmp = Cserver.GetMasterWork( _workData[i].workId );
                        if( work_tmp != null ){
                            _workMaster.Add( work_tmp );
                            CresourceManager.Instance.Load( (int)work_tmp.iconResourceId,true,true,-1 );
                            _fileID.Add( (int)work_tmp.iconResourceId );
                        }
                    }
                }
                _stateMgr[0].SetState( (int)eType.training, false );
                Setting();
                SetState( eState.start );
            }
            break;
        case eState.end:
            break;
        // Waits out the 0.3-second fade set in Setting before closing.
        case eState.btn:
            if( _time>0.3f ){
                Close();
            }
            break;
        default:
            break;
        }

        // Updates row icons every frame once masters exist. In training mode main row i uses
        // student i's icon. In work mode, rows whose master has student id 0 use the work's own
        // icon resource.
        if( null!=_workMaster ){
            int num=work_set.GetInfoNum();
            for(int i=0;i<num;i++){
                WorkMasterData work = Cserver.GetMasterWork( work_set.GetWorkID(i) );
                if( null!=_chara ){
                    work_set.SetIcon( i, CresourceManager.Instance.GetAsset( _chara[i].GetParam().res_icon ) as Sprite );
                }else{
                    if( work != null ){
                        if( work.studentId != 0 && null != _chara ){
                            int idx2 = _chara.FindIndex( (CstudentInfo a) => { return (a.GetParam().charaID == work.studentId); } );
                            if( idx2 >= 0 ){
                                work_set.SetIcon( i, CresourceManager.Instance.GetAsset( _chara[idx2].GetParam().res_icon ) as Sprite );
                            }
                        }else{
                            work_set.SetIcon( i, CresourceManager.Instance.GetAsset( (int)work.iconResourceId ) as Sprite );
                        }
                    }
                }
            }
        }
        // Selection rows get their work icon only while the selection list is open.
        if( null != _workMaster && eState.training_select == _state ){
            int num = training_set.GetInfoNum();
            for(int i=0;i<num;++i){
                WorkMasterData work = Cserver.GetMasterWork( training_set.GetWorkID(i) );
                if( work != null ){
                    training_set.SetIcon( i, CresourceManager.Instance.GetAsset( (int)work.iconResourceId ) as Sprite );
                }
            }
        }

        _time += update;
    }

    /// <summary>
    /// State of one student while the training rows are built. It holds the character parameters,
    /// the highest workState reported for the student, and the first work id reported in workState
    /// 0.
    /// </summary>
    private class CstudentInfo{
        private int _state;
        private long _initWorkID;
        private CcharaParam _param;

        public CstudentInfo( CcharaParam charaParam ){
            _param = charaParam;
            _state = 0;
            _initWorkID = 0;
        }

        /// <summary>
        /// The stored state only rises: reports of 0, then 2, then 1 leave 2. Only the first
        /// workState 0 id is kept, so reports (0, 10) and then (0, 11) keep 10.
        /// </summary>
        public void SetState( int state, long workID ){
            if( _state < state ){
                _state = state;
            }
            if( state == 0 && _initWorkID == 0 ){
                _initWorkID = workID;
            }
        }

        public void SetWorkID( long id){
            _initWorkID = id;
        }

        public CcharaParam GetParam (){
            return  _param;
        }

        /// <summary>
        /// True when no reported work went above workState 0, which includes a student with no
        /// reported work. In that case GetWorkID is still 0 and the auto-start skips the student.
        /// </summary>
        public bool IsEmpty (){
            return ( _state == 0 );
        }

        public long GetWorkID (){
            return _initWorkID;
        }
    }
}
