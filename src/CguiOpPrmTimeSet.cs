//----------------------------------------------------------.
//  Project : CampaignPretender
//  File    : CguiOpPrmTimeSet.cs
// ■プリミティブダイアログ用のガイ
//----------------------------------------------------------.
using UnityEngine;

/// <summary>
/// プリミティブダイアログ用のガイ
/// </summary>
public class CguiOpPrmTimeSet : CguiAe
{
    //! @enum eChild 子Gui
    private enum eChild
    {
        beginFont = 0,
            endMinuteFont = 0,
            endTimeFont,
            startMinuteFont,
            startTimeFont,
            endFont,
        fontGuiNum = 4,
        partition = fontGuiNum,
            beginBtn,
            endMinuteFrm = beginBtn,
            endTimeFrm,
            startMinuteFrm,
            startTimeFrm,
            endBtn,
        btnNum = partition,

        karaTxt = endBtn,
        title,
        warning,
        num,
    };

    //! @enum eFont フォント
    private enum eFont
    {
        colon01,
        colon02,
        num,
    };

    //! @enum eActiveState  状態
    public enum eState
    {
        non = -1,
            startMinute = 0,
            startTime,
            endMinute,
            endTime,
        num,
    }

    //! @enum eTime 時間
    public enum eTime
    {
        startMinute = 0,
        startTime,
        endMinute,
        endTime,
    }

    public enum eBtnIdx
    {
        endMinute = 0,
        endTime,
        startMinute,
        startTime,
        num,
    }

    //! @def c_frameWidth フレーム横幅
    private const float c_frameWidth = 50.0f;

	//----------. 
	//	変数.
    private eState _state;
    private int _lineNum = 0;
    private int[] _startTime = null;
    private int[] _endTime = null;

	//----------. 
	//	更新、関数群.
    public CguiOpPrmTimeSet()
    {
    }

    //----------.
    //! @brief  GUIの高さを取得する
    //! @param  なし.
    //! @retval なし.
    public float GetGuiHeight()
    {
        // The fixed 255 is the height without a warning; GetWarningHeight adds to it, so two
        // warning lines give 255 + 84 = 339.
        return 255f + GetWarningHeight();
    }

    //----------.
    //! @brief  警告文の高さを取得する
    //! @param  なし.
    //! @retval なし.
    private float GetWarningHeight()
    {
        // With no warning lines the warning block takes no height, and SetWarningStr then leaves
        // the partition at y = 0.
        if ( _lineNum == 0 )
            return 0;

        // Each line counts 24 plus 18, which is 42 per line, so three lines give 126.
        return 24f * _lineNum + 18f * _lineNum;
    }

    //----------.
    //! @brief  GUIのオフセットを取得する
    //! @param  なし.
    //! @retval なし.
    public float GetGuiOffset()
    {
        return 0f;
    }

    //----------.
    //! @brief  プリミティブの位置を設定する
    //! @param pos : プリミティブの位置
    //! @retval なし.
    public void SetPrmPosition( Vector3 pos )
    {
        // The given position is shifted down by 125 before it is applied, and UpdateTransform then
        // refreshes the transform.
        Vector3 settingPos = pos;
        settingPos.y -= 125f;
        SetPosition( settingPos );
        this.UpdateTransform();
    }

    //----------.
    //! @brief  開始時間と終了時間をセットする
    //! @param start : 開始時間
    //! @param end   : 終了時間
    //! @retval なし.
    public void SetTime( int[] start, int[] end )
    {
        // A null argument leaves that stored time as it is.
        if( start != null )
        {
            // Copying is element by element and stops at the shorter array, so extra input
            // elements are ignored; the arrays are created in Init with 2 elements.
            for( int i=0; i<start.Length; ++i )
            {
                // Until Init has created the arrays, _startTime is null and nothing is copied.
                if( _startTime != null && i < _startTime.Length  )
                _startTime[i] = start[i];
            }
        }
        
        if( end != null )
        {
            for( int i=0; i<end.Length; ++i )
            {
                if( _endTime != null && i < _endTime.Length  )
                    _endTime[i] = end[i];
            }
        }
    }

    //----------.
    //! @brief  開始時間の取得
    //! @param  なし.
    //! @retval 開始時間 int[0] 分 int[1] 秒.
    public int[] GetStartTime()
    {
        // This returns the internal array itself, not a copy, so changes a caller makes to it
        // change the stored time.
        return _startTime;
    }

    //----------.
    //! @brief  終了時間の取得
    //! @param  なし.
    //! @retval 終了時間 int[0] 分 int[1] 秒.
    public int[] GetEndTime()
    {
        return _endTime;
    }

    //----------.
    //! @brief  タイトルの文字列をセットする
    //! @param  str : タイトルの文字列.
    //! @retval なし.
    public void SetTitleStr( string str )
    {
        // Child 10 is cast to CguiOpDspTitle, so that child must be of that type or the call
        // throws.
        CguiOpDspTitle title =  _childInfo[(int)eChild.title].gui as CguiOpDspTitle;
        title.SetTitleStr( str );
    }

    //----------.
    //! @brief  説明文をセットする
    //! @param  str : 説明文の文字列.
    //! @retval なし.
    public void SetContainStr( string str )
    {
        CguiOpDspTitle title =  _childInfo[(int)eChild.title].gui as CguiOpDspTitle;
        title.SetContainStr( str );
    }

    //----------.
    //! @brief  警告文をセットする
    //! @param  str : 警告文の文字列.
    //! @retval なし.
    public void SetWarningStr( string str )
    {
        string[] dataSplit;
        // The line count comes from splitting on line breaks with empty entries dropped, so blank
        // lines add no height.
        Cstring.SplitCodeNewLine( out dataSplit, str, System.StringSplitOptions.RemoveEmptyEntries );
        _lineNum = dataSplit.Length;
        
        CguiChangeSprite warning =  _childInfo[(int)eChild.warning].gui as CguiChangeSprite;
        warning.SetText( 0, str );
        // Child index 4 is the partition; moving it down by the warning height shifts whatever it
        // holds below the warning text.
        _childInfo[(int)eChild.partition].gui.SetPosition( new Vector3( 0, -GetWarningHeight(), 0 ) );
    }

    //! 初期化
    protected override void Init()
    {
        // base.Init runs first, so _childInfo is ready before FrameSetting reads it.
        base.Init();

        //配列の初期化
        _startTime = new int[2];
        // Both arrays have two slots; SetTime writes into them and GetStartTime and GetEndTime
        // hand them out.
        _endTime = new int[2];

        //警告文の行数
        _lineNum = 0;

        // FrameSetting gives the four frames their closed 50 x 50 size, and _state starts with
        // nothing open.
        FrameSetting();
        _state = eState.non;
    }
    //! 開始処理
    protected override void Begin()
    {
        base.Begin();

        // BtnSetting first makes the four scroll screens single-item views; SettingScrolllPad then
        // attaches each screen's own CbuttonCtrl as its pad.
        BtnSetting();

        SettingScrolllPad();

        // The karaTxt child shows master text 173 in the same 28-size style, colours, outline and
        // shadow as the two colon fonts below.
        CguiChangeSprite title =  _childInfo[(int)eChild.karaTxt].gui as CguiChangeSprite;
        CfontObject font = title.GetFontObject( 0 );
        font.SetFontSize( 28.0f );
        font.SetAnchor( eFontAnchor.mc );
        font.SetColor( new Color( 0.9176f, 0.9764f, 0.98f, 1f ) );
        font.SetOutline( true );
        font.SetOutlineColor( new Color( 0.1215f, 0.3921f, 1f, 1f ) );
        font.SetShadow( true );
        font.SetShadowColor( new Color( 0.2666f, 0.6627f, 1f, 1f ) );
        font.SetText( Cserver.GetMasterTextText( 173 ) );

        // Both colon fonts show master text 13.
        font = _fontCtrl.GetFontObject( (int)eFont.colon01 );
        font.SetFontSize( 28.0f );
        font.SetAnchor( eFontAnchor.mc );
        font.SetColor( new Color( 0.9176f, 0.9764f, 0.98f, 1f ) );
        font.SetOutline( true );
        font.SetOutlineColor( new Color( 0.1215f, 0.3921f, 1f, 1f ) );
        font.SetShadow( true );
        font.SetShadowColor( new Color( 0.2666f, 0.6627f, 1f, 1f ) );
        font.SetText( Cserver.GetMasterTextText( 13 ) );
        font = _fontCtrl.GetFontObject( (int)eFont.colon02 );
        font.SetFontSize( 28.0f );
        font.SetAnchor( eFontAnchor.mc );
        font.SetColor( new Color( 0.9176f, 0.9764f, 0.98f, 1f ) );
        font.SetOutline( true );
        font.SetOutlineColor( new Color( 0.1215f, 0.3921f, 1f, 1f ) );
        font.SetShadow( true );
        font.SetShadowColor( new Color( 0.2666f, 0.6627f, 1f, 1f ) );
        font.SetText( Cserver.GetMasterTextText( 13 ) );

        // The warning text is red, size 24, with 0.75 line spacing and an upper-centre anchor.
        CguiChangeSprite warning =  _childInfo[(int)eChild.warning].gui as CguiChangeSprite;
        font = warning.GetFontObject( 0 );
        font.SetFontSize( 24.0f );
        font.SetLineSpacing( 0.75f );
        font.SetAnchor( eFontAnchor.uc );
        font.SetColor( Color.red );
    }
    //! 実行
    protected override void Run()
    {
        base.Run();
    }

    //----------.
	//! @brief  Timeから子Guiを取得するよ
	//! @param  time      : 何にアクセスするか.
    //! @param  fontGui   : 時間の描画か
	//! @retval 子Guiのインデックス（無ければ-1）.
    private int GetTimeToChild( eTime time, bool fontGui )
    {
        // Each eTime value maps to the eState of the same name; any other value stays non, and
        // GetStateToChild returns -1 for it.
        eState state = eState.non;
        switch( time )
        {
        case eTime.startTime:
            state = eState.startTime;
            break;
        case eTime.startMinute:
            state = eState.startMinute;
            break;
        case eTime.endTime:
            state = eState.endTime;
            break;
        case eTime.endMinute:
            state = eState.endMinute;
            break;
        }
        return GetStateToChild( state, fontGui );
    }

    //----------.
	//! @brief  Stateから子Guiを取得するよ
	//! @param  state     : 何にアクセスするか.
    //! @param  fontGui   : 時間の描画か
	//! @retval 子Guiのインデックス（無ければ-1）.
    private int GetStateToChild( eState state, bool fontGui )
    {
        // With fontGui true the result is a scroll screen index from 0 to 3; with false it is a
        // frame index from 5 to 8. For example, startTime gives 3 or 8.
        int childGui = -1;
        switch( state )
        {
        case eState.startTime:
            if( fontGui )
                childGui = (int)eChild.startTimeFont;
                else childGui = (int)eChild.startTimeFrm;
            break;

        case eState.startMinute:
            if( fontGui )
                childGui = (int)eChild.startMinuteFont;
                else childGui = (int)eChild.startMinuteFrm;
            break;

        case eState.endTime:
            if( fontGui )
                childGui = (int)eChild.endTimeFont;
                else childGui = (int)eChild.endTimeFrm;
            break;

        case eState.endMinute:
            if( fontGui )
                childGui = (int)eChild.endMinuteFont;
                else childGui = (int)eChild.endMinuteFrm;
            break;
        }

        // For non, and for any state outside the four cases, this stays -1; callers use that value
        // to mean that nothing is open.
        return childGui;
    }

    //----------.
    //! @brief  フレームの設定
    //! @param  なし
    //! @retval なし
    private void FrameSetting()
    {
        // Each cast must succeed, because the frames are used without a null check.
        CguiInpBirthBoard board = _childInfo[(int)eChild.startTimeFrm].gui as CguiInpBirthBoard;
        board.Width = c_frameWidth;
        board.Height = c_frameWidth;
        board = _childInfo[(int)eChild.startMinuteFrm].gui as CguiInpBirthBoard;
        board.Width = c_frameWidth;
        board.Height = c_frameWidth;
        board = _childInfo[(int)eChild.endTimeFrm].gui as CguiInpBirthBoard;
        board.Width = c_frameWidth;
        board.Height = c_frameWidth;
        board = _childInfo[(int)eChild.endMinuteFrm].gui as CguiInpBirthBoard;
        board.Width = c_frameWidth;
        board.Height = c_frameWidth;
    }

    //----------.
    //! @brief  ボタンの設定
    //! @param  なし
    //! @retval なし
    private void BtnSetting()
    {
        // Each of the four screens is set to one item with centred text and then refreshed with
        // UpdateSetInfo, so the closed state shows a single value.
        CguiInpScrManage guiScreen = _childInfo[(int)eChild.startTimeFont].gui as CguiInpScrManage;
        guiScreen.SetScrItemNum( 1 );
        guiScreen.SetTextAnchor( eFontAnchor.mc );
        guiScreen.SetGeometry( false );
        guiScreen.UpdateSetInfo();

        guiScreen = _childInfo[(int)eChild.startMinuteFont].gui as CguiInpScrManage;
        guiScreen.SetScrItemNum( 1 );
        guiScreen.SetTextAnchor( eFontAnchor.mc );
        guiScreen.SetGeometry( false );
        guiScreen.UpdateSetInfo();

        guiScreen = _childInfo[(int)eChild.endTimeFont].gui as CguiInpScrManage;
        guiScreen.SetScrItemNum( 1 );
        guiScreen.SetTextAnchor( eFontAnchor.mc );
        guiScreen.SetGeometry( false );
        guiScreen.UpdateSetInfo();

        guiScreen = _childInfo[(int)eChild.endMinuteFont].gui as CguiInpScrManage;
        guiScreen.SetScrItemNum( 1 );
        guiScreen.SetTextAnchor( eFontAnchor.mc );
        guiScreen.SetGeometry( false );
        guiScreen.UpdateSetInfo();
    }

	//----------.
	//! @brief  選択フレームをオープン
	//!         隠す処理が来ても見えてしまう仕様になってしまった
	//! @param  birth  : 選択フレームの指定
	//! @param  num    : スクリーンのボタン数
	//! @param  ofsIdx : スクロールのオフセット
	//! @retval 無し
	public void PullOpen( eTime birth, int num, int ofsIdx = 0 )
    {
        // Only one selector can be open at a time; calling this while another one is open does
        // nothing.
        if( _state == eState.non )
        {
            // Both indices come from the same eTime, so the screen and its frame always belong to
            // the same field.
            int childScr = GetTimeToChild( birth, true );
            int childFrm = GetTimeToChild( birth, false );
            CguiInpBirthBoard frame = null;
            CguiInpScrManage screen = null;

            // _state is set before the child check; a value outside the four cases falls to
            // default and leaves _state at non.
            switch( birth )
            {
            case eTime.startTime:
                _state = eState.startTime;
                break;
            case eTime.endTime:
                _state = eState.endTime;
                break;
            case eTime.startMinute:
                _state = eState.startMinute;
                break;
            case eTime.endMinute:
                _state = eState.endMinute;
                break;
            default:
                break;
            }
            
            // If the value had no child, childScr is -1 and nothing else is changed.
            if ( childScr != -1 )
            {
                frame = _childInfo[childFrm].gui as CguiInpBirthBoard;
                screen = _childInfo[childScr].gui as CguiInpScrManage;

                // The buttons are enabled and the menu's buttons are cleared before the list is
                // rebuilt.
                screen.GetButtonCtrl().SetBtnEnable( true );
                screen.GetMenuCtrl().ClearBtnAll();

                // The open list and its frame move to y = 140, and the frame grows to 50 x 234.
                frame.SetPosition( new Vector3( 0, 140, 0 ) );
                screen.SetPosition( new Vector3( 0, 140, 0 ) );

                frame.Width = c_frameWidth;
                frame.Height = c_frameWidth + 184;
                //アニメーションを更新
                frame.SetBoard();
                //スクロールビューの設定をセット→更新
                screen.SetScrItemNum( num );
                // UpdateSetInfo applies the new item count, and only then is the scroll offset
                // set.
                screen.UpdateSetInfo();

                screen.SetScrOfs( ofsIdx );
            }   
        }
    }

    //----------.
    //! @brief  開閉guiが開いているか
    //! @param  なし.
    //! @retval result true : 開いている
    //                 false : 開いていないか動いている
    public bool IsPullOpen()
    {
        // Any state other than non counts as open.
        if( _state != eState.non )
            return true;
        return false;
    }

	//---------
	//! @brief  選択フレームのクローズ
	//! @param  text : 閉じた後に表示するテキスト
	//! @retval 無し
	public void PullClose( string text )
    {
        // The child is found from the current _state, so when nothing is open childScr is -1 and
        // the call does nothing.
        int childScr = GetStateToChild( _state, true );
        int childFrm = GetStateToChild( _state, false );

        // Closing reverses PullOpen: the buttons are disabled and cleared, the screen and frame go
        // back to position zero, and the frame returns to 50 x 50.
        if ( childScr != -1 )
        {
            CguiInpScrManage screen = null;
            CguiInpBirthBoard frame = null;

            frame = _childInfo[childFrm].gui as CguiInpBirthBoard;
            screen = _childInfo[childScr].gui as CguiInpScrManage;
            screen.GetButtonCtrl().SetBtnEnable( false );
            
            screen.GetButtonCtrl().Clear();
            screen.GetMenuCtrl().ClearBtnAll();

            frame.SetPosition( Vector3.zero );
            screen.SetPosition( Vector3.zero );
            frame.Width = c_frameWidth;
            frame.Height = c_frameWidth;
            //アニメーションを更新
            frame.SetBoard();

            // _state is reset to non before the screen is rebuilt, so IsPullOpen returns false
            // from here on.
            _state = eState.non;
            
            //スクロールビューの設定をセット→更新
            screen.SetScrItemNum(1);
            // The screen goes back to a single item at offset 0, and after the refresh that item
            // shows the given text.
            screen.SetScrOfs( 0 );
            screen.UpdateSetInfo();
            screen.SetText( 0, text );
        }
    }

	//---------
	//! @brief  選択フレームのテキストをセットする
	//! @param  birth  : どの時間か
	//! @param  idx    : ボタンのインデックス
	//! @param  txt    : 表示するテキスト
	//! @retval 無し
	public void SetBirthPullText( eTime birth, int idx, string txt )
    {
        // idx is the item index inside the scroll screen for that field; a field with no child is
        // ignored.
        CguiInpScrManage screen = null;
        int childScr = GetTimeToChild( birth, true );
        if ( childScr != -1 )
        {
            screen = _childInfo[childScr].gui as CguiInpScrManage;
            if( screen != null )
                screen.SetText(idx, txt);
        }
    }

	//---------
	//! @brief  中のボタンを押したかどうか取得.
	//! @param  なし.
	//! @retval 0以上 : 中の選択フレームのボタンが押されたか
	public int GetPushScrBtn()
    {
        // The return value means different things. While a list is open it is that screen's pushed
        // item index, or -1.
        CguiInpScrManage screen = null;
        int childScr = GetStateToChild( _state, true );
        int retNum = -1;
        if ( childScr != -1 )
        {
            screen = _childInfo[childScr].gui as CguiInpScrManage;
            if( screen != null )
                retNum = screen.GetPushBtn();
        }
        else
        {
            // While nothing is open, the four closed screens (children 0 to 3) are checked
            // instead, and the result is the child index, which follows the eBtnIdx order. If more
            // than one was pushed, the highest index wins.
            for( int i=0; i < (int)eBtnIdx.num; ++i )
            {
                screen = _childInfo[i].gui as CguiInpScrManage;
                if( screen != null )
                    if( screen.GetPushBtn() != -1 )
                        retNum = i;
            }
        }
        return retNum;
    }

    /// <summary>
    /// This returns the open screen's scroll index, or -1 when nothing is open.
    /// </summary>
    public int GetScrIdx()
    {
        CguiInpScrManage screen = null;
        int retNum = -1;
        int childScr = GetStateToChild( _state, true );
        if ( childScr != -1 )
        {
            screen = _childInfo[childScr].gui as CguiInpScrManage;
            if( screen != null )
                retNum = screen.GetScrIdx();
        }
        return retNum;
    }

    /// <summary>
    /// Children 0 to 3 are the scroll screens. Each one takes a CbuttonCtrl from its own GameObject
    /// as its pad, with hold-outside turned on.
    /// </summary>
    public void SettingScrolllPad()
    {
        for( int i=0; i<(int)eChild.btnNum; ++i )
        {
            CguiInpScrManage screen = _childInfo[i].gui as CguiInpScrManage;
            // GetComponent returns null if that GameObject has no CbuttonCtrl, and the next two
            // calls would then throw.
            CbuttonCtrl pad = screen.GetComponent<CbuttonCtrl>();
            screen.SetPad( pad );
            pad.SetHoldOutSide( true );
        }
    }

    /// <summary>
    /// The event system is given to the button control of each scroll screen.
    /// </summary>
    public void SetScrollEvent( prironor.ui.CmtUIEventSystem eventSystem )
    {
        for( int i=0; i<(int)eChild.btnNum; ++i )
        {
            CguiInpScrManage screen = _childInfo[i].gui as CguiInpScrManage;
            screen.GetButtonCtrl().SetEventSystem( eventSystem );
        }
    }

    /// <summary>
    /// Here the same event system is given to the four screen guis themselves, not to their button
    /// controls.
    /// </summary>
    public void SetPullEventSystem( prironor.ui.CmtUIEventSystem eventSystem )
    {
        for( int i=0; i<(int)eChild.btnNum; ++i )
            _childInfo[i].gui.SetEventSystem( eventSystem );
    }

    /// <summary>
    /// This returns eState.non when no list is open.
    /// </summary>
    public eState GetOpenState()
    {
        return _state;
    }

    /// <summary>
    /// This returns the open screen's update flag; while nothing is open it returns false.
    /// </summary>
    public bool GetScrUpdate()
    {
        bool update = false;
        int childScr = GetStateToChild( _state, true );
        if ( childScr != -1 )
        {
            CguiInpScrManage screen = _childInfo[childScr].gui as CguiInpScrManage;
            if( screen != null )
                update = screen.GetUpdataFlag();
        }

        return update;
    }
}
