//============================================================
// [ ログインボーナス ]
//============================================================
using System.Collections.Generic;
using System;
using UnityEngine;

using prironor.ui;

public class CloginBonus : CflowBase
{
    // 定数
    private enum eState
    {
        /// <summary>
        /// Run steps through fade, stamp, stamp_end, dlg and check. From check it goes back to
        /// stamp or fade for another bonus, or on to complete, next, done and end. SetState resets
        /// the timer that each step waits on.
        /// </summary>
        non = -1,
        load = 0,
        fade,
        stamp,
        stamp_end,
        dlg,
        check,
        complete,
        next,
        done,
        end,
    };

    // データ構造体
    private class cBonus
    {
        /// <summary>
        /// Login bonus ID the entry belongs to; BonusSetting groups entries by it.
        /// </summary>
        public long                     id;
        /// <summary>
        /// Day number taken from the detail master's count; BonusSetting sorts by it and indexes
        /// the sorted list by day minus 1.
        /// </summary>
        public int                      day;
        /// <summary>
        /// Reward amount, or -1 when the reward carries yen.
        /// </summary>
        public int                      num;
        /// <summary>
        /// get for the day just reached, end for earlier days and non for later ones.
        /// </summary>
        public CguiLbItem.eStamp        stamp;
        public CguiLbItem.eType         type;
        public elrinex.entity.RewardData reward;
    };

    // 定数
    // GUI
    private enum eGui : int
    {
        logbo = 0,  // ログインボーナス
        fade,       // フェード
        num,
    };

    private enum eStateType
    {
        main,
    };

    enum eInput : int
    {
        input = 0,
        scroll,
    };


    enum eType : int
    {
        god = 0,
        item,       // アイテム
        etc,
    };

    // データ
    private eState      _state;
    private float       _time;
    private eFlowList   _nextFlow;
    private bool        _pause;

    [SerializeField]
    private CmtUIEventSystem[]  _input;
    [SerializeField]
    private CbuttonCtrl         _pad;

    List< elrinex.entity.LoginBonusData >    _loginBonusData;    // ホームAPIから取得したデータ
    List< elrinex.entity.LoginBonusData >    _allBonusData;

    List< cBonus >  _bonus;
    List< int >     _fileID;

    /// <summary>
    /// Zero-based position of the current day in the sorted bonus list, that is count minus 1; it
    /// is -1 until BonusSetting first runs.
    /// </summary>
    int     _today;                 // 今の日付
    sDlgConvItemInfo    _itemInfo;  // 獲得アイテム情報
    /// <summary>
    /// Index into _loginBonusData of the entry being shown.
    /// </summary>
    int                 _current;   // 今のボーナス
    /// <summary>
    /// Set by BonusSetting when the reached count equals the bonus's number of days, for example
    /// count 7 of a 7-day bonus; the check state then plays the completion effect.
    /// </summary>
    bool                _complete;  // 入ってるボーナスが最終ボーナスかい

    CloginBonus.eType   _type;      // ログインボーナスの種類(中に入ってるものの)

    //============================================================
    // ステート設定
    //============================================================
    private void SetState( eState state )
    {
        // Every state change restarts the elapsed time that Run's timed states compare against.
        _state  = state;
        _time   = 0.0f;
    }

    //============================================================
    // セッティング
    //============================================================
    private void Setting()
    {
        // 入力設定
        SetInput( _input[ (int)eInput.input ] );
        SetScrollInput( _input[ (int)eInput.scroll ] );
        _stateMgr[ 0 ].SetGuiInput((int)eStateType.main, _input[(int)eInput.input]);
        _pad.SetEventSystem( _input[ (int)eInput.input ] );

        // ボーナス
        _stateMgr[ 0 ].SetState((int)eStateType.main, false);
        
        // Starts directly in the stamp state, so the first bonus skips the fade state's 0.4 second
        // wait.
        FadeIn( 0.25f );
        SetState( eState.stamp );

        _loginBonusData.Sort
        (
            (a, b )=>
            {
                // Orders entries by login bonus ID, then by count, so entries of one bonus are
                // adjacent and IsSameBonus can compare neighbours: (3, count 2), (3, count 5), (4,
                // count 1).
                int value = ( (int)a.loginBonusId - (int)b.loginBonusId );
                return value == 0 ? a.count - b.count : value;
            }
        );

        _current = 0;
        if( _loginBonusData.Count > 0 ) {
            BonusSetting( _current );
        }

        // The fade GUI goes to opaque black over 0.4 seconds, the same time the fade state waits
        // before the next bonus is drawn.
        CfadeCtrl   fade = _stateMgr[ 0 ].GetGui( (int)eGui.fade ) as CfadeCtrl;
        fade.SetFadeColor( new Color( 0.0f, 0.0f, 0.0f, 1.0f ) );
        fade.SetMaxTime( 0.4f );
    }

    //============================================================
    // ファイル読みこみ
    //============================================================
    override protected void LoadFile()
    {
        // 読みこむファイルのIDリスト
        _loginBonusData = CmenuStatus.homeResponse.loginBonusData;
        // _loginBonusData supplies the count reached for each bonus; _allBonusData supplies one
        // reward row per count, which is matched below against detail master rows.
        _allBonusData   = CmenuStatus.homeResponse.allLoginBonusData;

        // ログイン詳細が入ったもの
        List< elrinex.entity.LoginDetailMasterData > detailData = new List< elrinex.entity.LoginDetailMasterData >();

        // マスタデータのサーチ
        long id = -1;
        // Collects the detail master rows of each main master's group; an entry whose main master
        // ID equals the one just handled is skipped, so a group is not added twice in a row.
        for( int i=0; i<_loginBonusData.Count; i++ )
        {
            // Entries without a main master are ignored here and in the loop below.
            elrinex.entity.LoginMainMasterData  main = Cserver.GetMasterLoginMain( _loginBonusData[ i ].loginBonusId );

            if( main != null )
            {
                if( id == main.id ){
                    continue;
                }

                // ログインメインの中に入ってるボーナスを全部入れるでー
                detailData.AddRange( Cserver.GetMasterLoginDetailGroup( main.groupId ) );

                id = main.id;
            }
        }

        // ボーナス確定
        id = -1;
        for( int i=0; i<_loginBonusData.Count; i++ )
        {
            elrinex.entity.LoginMainMasterData   mainMaster = Cserver.GetMasterLoginMain( _loginBonusData[ i ].loginBonusId );
            // Every reward row of this bonus, one per count, taken from the full list.
            List< elrinex.entity.LoginBonusData >    allData = _allBonusData.FindAll( a => a.loginBonusId == _loginBonusData[ i ].loginBonusId );

            if( mainMaster != null )
            {
                // Skips an entry when its main master was just handled or cBonus rows already
                // exist for its ID; continue also skips the resource loading at the end of the
                // loop, so a skipped entry requests no files.
                if( id == mainMaster.id || _bonus.Exists( a => a.id == _loginBonusData[ i ].loginBonusId ) ){
                    continue;
                }
        
                for( int k=0; k<allData.Count; k++ )
                {
                    // A reward row becomes a cBonus only when a detail row with the same group and
                    // count exists.
                    elrinex.entity.LoginDetailMasterData detailMaster = detailData.Find
                    (
                        a=> a.groupId == mainMaster.groupId && a.count == allData[ k ].count
                    );

                    if( detailMaster != null )
                    {
                        cBonus  bonus = new cBonus();

                        bonus.id    = _loginBonusData[ i ].loginBonusId;    // ログイン詳細のIDセット
                        bonus.day   = detailMaster.count;                   // 何日目のID
                        
                        // The stamp comes from comparing the day with the reached count: with
                        // count 3, days 1 and 2 get end, day 3 gets get and days 4 onward get non.
                        if( detailMaster.count == _loginBonusData[ i ].count ){
                            bonus.stamp = CguiLbItem.eStamp.get;
                        }
                        else if( detailMaster.count < _loginBonusData[ i ].count ){
                            bonus.stamp = CguiLbItem.eStamp.end;
                        }
                        else{
                            bonus.stamp = CguiLbItem.eStamp.non;
                        }

                        // The reward row is kept for drawing, and its icon is loaded right after;
                        // Unload releases that icon for every cBonus.
                        bonus.reward = allData[ k ].rewardData; // とりあえず今は報酬データを入れとく
                        
                        // 表示
                        CmenuUtility.LoadRewardDataIcon( allData[ k ].rewardData, true );
                        // Yen rewards store -1 as their amount instead of GetRewardDataNum.
                        if( allData[ k ].rewardData.yen > 0 ){
                            bonus.num = -1;
                        }else{
                            bonus.num = CmenuUtility.GetRewardDataNum( allData[ k ].rewardData );
                        }
                        bonus.type = (CguiLbItem.eType)detailMaster.type;
                        
                        _bonus.Add( bonus );
                    }
                }

                id = mainMaster.id;
            }

            // 読みこむ
            for( int k=0; mainMaster != null && k<mainMaster.resourceId.Length; k++ ){
                // Every resource of the main master is loaded and recorded in _fileID so that
                // Unload can release it; BonusSetting uses the first one as the background sprite
                // and the second as the stamp sprite.
                CresourceManager.Instance.Load( (int)mainMaster.resourceId[ k ] );
                _fileID.Add( (int)mainMaster.resourceId[ k ] );
            }
        }
    }

    //============================================================
    // ボーナス設定
    //============================================================
    private void BonusSetting( int idx )
    {
        // main
        CguiLbAll   guiMain = _stateMgr[ 0 ].GetGui( (int)eGui.logbo ) as CguiLbAll;

        // マスターデータからログイン詳細データを引っ張る
        elrinex.entity.LoginMainMasterData   main = Cserver.GetMasterLoginMain( _loginBonusData[ idx ].loginBonusId );

        // idが同じだったら一気にやっちゃう
        List< cBonus >  list = _bonus.FindAll( a => a.id == _loginBonusData[ idx ].loginBonusId );

        // Sorting by day makes list[ day - 1 ] the slot for that day when days run 1, 2, 3 without
        // gaps, which the _today indexing below relies on.
        list.Sort( (a, b)=> a.day - b.day );

        // スタンプ描画
        int cnt = list.Count;

        // Prepares one stamp slot per day of this bonus.
        guiMain.InitSetBonus( cnt );


        // _today still holds the previous entry's day index here. When that entry had the same
        // bonus ID, its day, _today + 1, turns from get to end before the new day is drawn. For
        // example, a previous count of 2 gives _today 1, so day 2 becomes end.
        if( _today >= 0 ){
            if( _loginBonusData[ idx ].loginBonusId == _loginBonusData[ idx - 1 ].loginBonusId ){
                // 同じボーナスの前の日
                cBonus  bonus = list.Find
                (
                    a=>( a.day == ( _today + 1 ) && a.id == _loginBonusData[ idx ].loginBonusId )
                );

                if( bonus != null ){
                    bonus.stamp = CguiLbItem.eStamp.end;
                }
            }
        }

        // A count of 3 gives _today 2, the index of day 3 in the sorted list; PlayStamp and the
        // reward dialog use this index.
        _today = _loginBonusData[ idx ].count - 1;

        // One slot per day. God and costume rewards pass their element sprite and star count, with
        // the final flag true only for costume. The other rewards pass their amount and an item
        // category: gift, gem for orbs, and mat otherwise.
        for( int i=0; i<cnt; i++ )
        {

            // とりあえずリザルトのタイプで組んじゃう
            switch( CmenuUtility.GetRewardDataType( list[ i ].reward ) )
            {
                // 神キャラだぁ
                case (int)CmenuUtility.eRewardDlgType.god:
                guiMain.SetBonus
                (
                    i,
                    list[ i ].type, list[ i ].stamp,
                    CmenuUtility.GetRewardDataIcon( list[ i ].reward ),
                    CmenuUtility.GetRewardDataElement( list[ i ].reward ),
                    CmenuUtility.GetRewardDataStarNum( list[ i ].reward ),
                    list[ i ].day,
                    (int)CmenuUtility.GetRewardDataMasterId( list[ i ].reward ),
                    false
                );
                break;

                case (int)CmenuUtility.eRewardDlgType.costume:
                guiMain.SetBonus
                (
                    i,
                    list[ i ].type, list[ i ].stamp,
                    CmenuUtility.GetRewardDataIcon( list[ i ].reward ),
                    CmenuUtility.GetRewardDataElement( list[ i ].reward ),
                    CmenuUtility.GetRewardDataStarNum( list[ i ].reward ),
                    list[ i ].day,
                    (int)CmenuUtility.GetRewardDataMasterId( list[ i ].reward ),
                    true
                );
                break;

                case (int)CmenuUtility.eRewardDlgType.gift:
                guiMain.SetBonus
                (
                    i,
                    list[ i ].type, list[ i ].stamp,
                    CmenuUtility.GetRewardDataIcon( list[ i ].reward ),
                    list[ i ].num,
                    list[ i ].day,
                    (int)CmenuUtility.GetRewardDataMasterId( list[ i ].reward ),
                    eItemCategory.gift
                );
                break;

                case (int)CmenuUtility.eRewardDlgType.orb:
                guiMain.SetBonus
                (
                    i,
                    list[ i ].type, list[ i ].stamp,
                    CmenuUtility.GetRewardDataIcon( list[ i ].reward ),
                    list[ i ].num,
                    list[ i ].day,
                    (int)CmenuUtility.GetRewardDataMasterId( list[ i ].reward ),
                    eItemCategory.gem
                );
                break;

                default:
                guiMain.SetBonus
                (
                    i,
                    list[ i ].type, list[ i ].stamp,
                    CmenuUtility.GetRewardDataIcon( list[ i ].reward ),
                    list[ i ].num,
                    list[ i ].day,
                    (int)CmenuUtility.GetRewardDataMasterId( list[ i ].reward ),
                    eItemCategory.mat
                );
                break;
            }
        }

        // 獲得ボーナス最終確認
        _complete   = ( list.Count == _loginBonusData[ idx ].count );
        
        // ボーナス情報
        _itemInfo           = new sDlgConvItemInfo();
        // Describes today's reward for the acquisition dialog opened in stamp_end; num is -1 for
        // god and costume rewards.
        _itemInfo.itemSpr   = CmenuUtility.GetRewardDataIcon( list[ _today ].reward );
        _itemInfo.masterId  = CmenuUtility.GetRewardDataMasterId( list[ _today ].reward );
        
        switch( CmenuUtility.GetRewardDataType( list[ _today ].reward ) )
        {
            case (int)CmenuUtility.eRewardDlgType.god:
            _itemInfo.subSpr    = CmenuUtility.GetRewardDataElement( list[ _today ].reward );
            _itemInfo.starNum   = CmenuUtility.GetRewardDataStarNum( list[ _today ].reward );
            _itemInfo.num       = -1;
            _itemInfo.type      = CguiCoIcnAll.eIconType.god;
            break;

            case (int)CmenuUtility.eRewardDlgType.gift:
            _itemInfo.num   = list[ _today ].num;
            _itemInfo.type  = CguiCoIcnAll.eIconType.gift;
            break;

            case (int)CmenuUtility.eRewardDlgType.orb:
            _itemInfo.num   = list[ _today ].num;
            _itemInfo.type  = CguiCoIcnAll.eIconType.gem;
            break;

            case (int)CmenuUtility.eRewardDlgType.costume:
            _itemInfo.subSpr    = CmenuUtility.GetRewardDataElement( list[ _today ].reward );
            _itemInfo.num       = -1;
            _itemInfo.type      = CguiCoIcnAll.eIconType.costume;
            break;

            default:
            _itemInfo.num   = list[ _today ].num;
            _itemInfo.type  = CguiCoIcnAll.eIconType.item;
            break;
        }

        // 背景&スタンプセット


        if( main.resourceId.Length > 0 ){
            // Sprites are read directly from CresourceManager, so they must have been loaded by
            // LoadFile; without a second resource, SetStamp is not called.
            guiMain.SetBG( CresourceManager.Instance.GetAsset( (int)main.resourceId[ 0 ] ) as Sprite );
        }

        if( main.resourceId.Length > 1 ){
            guiMain.SetStamp( CresourceManager.Instance.GetAsset( (int)main.resourceId[ 1 ] ) as Sprite );
        }
    }

    // 連続したイベント→ログインと進むか判定
    private bool IsSameBonus()
    {
        // Tells whether the next entry continues the same bonus, which after sorting means the
        // same ID at the next position; the last entry has no next entry, so the result is false.
        bool    isSame = false;
        
        // Listの終端
        if( _current + 1 >= _loginBonusData.Count ){
            return false;
        }

        if( _loginBonusData[ _current ].loginBonusId == _loginBonusData[ _current + 1 ].loginBonusId ){
            isSame = true;
        }

        return  isSame;
    }

    //============================================================
    // ファイルをアンロード
    //============================================================
    private void Unload()
    {
        for( int i=0; i<_fileID.Count; i++ ){
            // ID 0 is never passed to Unload.
            if( _fileID[ i ] != 0 ){
                CresourceManager.Instance.Unload( _fileID[ i ] );
            }
        }
        _fileID.Clear();

        // ギフト削除

        for( int i=0; i<_bonus.Count; i++ )
        {
            // Releases the reward icons loaded for each cBonus in LoadFile.
            CmenuUtility.UnloadRewardDataIcon( _bonus[ i ].reward );
        }
    }

    //============================================================
    // 初期化
    //============================================================
    override protected void Init()
    {
        // フロー設定
        _flowMgr.AttachFlow( eFlowList.title, this );

        // [ START ] 
        _state  = eState.non;
        _time   = 0.0f;

        // LoadFile adds to these lists, so they must exist before it runs.
        _fileID = new List< int >();
        _bonus  = new List< cBonus >();
        // -1 marks that no bonus has been shown yet, so the first BonusSetting call does not look
        // at a previous entry.
        _today  = -1;
    }

    //============================================================
    // 終了
    //============================================================
    override protected void Term()
    {
        // Detaches the same title entry that Init attached.
        _flowMgr.DetachFlow( eFlowList.title );
        
        _loginBonusData = null;

    }

    //============================================================
    // ファイルをアンロード
    //============================================================
    override protected void UnloadFile()
    {
        Unload();
    }

    //============================================================
    // 開始
    //============================================================
    override protected void Begin()
    {
        Setting();
    }

    //============================================================
    // シーン動作
    //============================================================
    override protected void Run()
    {
        // GUIステート
        CguiLbAll   guiMain = _stateMgr[ 0 ].GetGui( (int)eGui.logbo ) as CguiLbAll;

        // Added to _time at the end of Run, after any SetState reset, so timed states measure from
        // the frame they were entered.
        float   dt = Ctime.GetUpdate();

        switch( _state )
        {
            // フェード再生
            case eState.fade:
            // After the 0.4 second fade, the next entry is drawn and the stamp cycle restarts.
            if( _time > 0.4f ){
                _stateMgr[ 0 ].SetState((int)eStateType.main, false);
                SetState( eState.stamp );
                BonusSetting( _current );
                guiMain.EndNext();
            }
            break;

            // スタンプ再生
            case eState.stamp:
            if( _time > 1.5f ){
                SetState( eState.stamp_end );
                // The stamp animation plays on today's slot 1.5 seconds after the bonus appears.
                guiMain.PlayStamp( _today );
            }
            break;

            case eState.stamp_end:
            // Another 1.5 seconds later, the acquisition dialog in slot 1 opens with today's
            // reward and one close button.
            if( _time > 1.5f ){
                // ダイアログ
                SetState( eState.dlg );

                ClearDialogInfo( 1 );
                RequestDialog( 1, CguiCoDlgConv.eTitle.confirm, "を獲得しました！", cDlgEmpty, new sDlgConvItemInfo[] { _itemInfo } );
                StartDialog( 1 );
            }
            break;

            // ダイアログ待ち
            case eState.dlg:
            if( IsEndDialog( 1 ) == true ){
                SetState( eState.check );
            }
            break;

            // 最終ボーナスかチェックだす
            case eState.check:

            // 最終ボーナスだったら全部開いた時の処理にいく
            if( _complete ){
                // Order matters: a completed bonus wins over a following entry with the same ID. A
                // same-ID entry reuses the screen without a fade, and anything else waits on the
                // next animation.
                SetState( eState.complete );
            }
            // ボーナスが連続してたら、もう一回ログインボーナス
            else if( IsSameBonus() )
            {
                _current++; // カレントを更新
                BonusSetting( _current );
                SetState( eState.stamp );
            }
            // ログインボーナスに遷移する演出
            else
            {
                    SetState( eState.next );
                    guiMain.PlayNext();
            }
            break;

            // 全部開いたげどー！
            case eState.complete:
            // The completion and next animations start in the same frame.
            guiMain.PlayComplete();
            SetState( eState.next );
            guiMain.PlayNext();
            break;

            // ボタン押すの待ちー
            case eState.next:
            // Waits for the pad to report a fix; remaining entries go through the fade state,
            // otherwise the flow moves to done.
            if( _pad.ChangeButtonState( eButtonState.fix ) ){
                // ログインボーナスが複数あれば、次もやったる
                if( _loginBonusData.Count - 1 > _current ){
                    _current++;
                    SetState( eState.fade );
                    _stateMgr[ 0 ].SetState( 1, false );
                }else{
                    SetState( eState.done );
                }
            }
            break;

            // [ キターー!! ]
            case eState.done:
            // Half a second after the last confirmation, the flow ends towards home.
            if( _time > 0.5f ){
                EndProc( eFlowList.home, 0.0f, 0.25f, true );
                SetState( eState.end );
            }
            break;

            // 終わり
            case eState.end:
            // Idle; EndProc has already been called once.
            break;
        }

        _time += dt;
    }
    
    //============================================================
    // [ CALC ]
    //============================================================
    override protected void CalcGui()
    {
    }

    //============================================================
    // ダイアログ用ボタンデータ
    //============================================================
    static readonly CflowBase.sDlgConvBtnInfo[] cDlgEmpty =
    {
        new CflowBase.sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ),
    };
}
