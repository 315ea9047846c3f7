/*
 * Keeps one persistent menu object that owns the shared GUI state manager, the input system, the
 * touch pad and the common icon sprites. Initialize creates it from a Resources prefab, Awake
 * registers it as the static instance, and OnDestroy clears that field only for the registered
 * object. Other code shows or hides shared GUI pieces through methods that address state manager
 * slots by eGui value or fixed number. Update draws a touch effect on confirmed touches and hides
 * the connection icon a short time after it is switched off.
 */
using UnityEngine;

using prironor.ui;

//********************************************************************
// メインメニュー
//********************************************************************
public class CmainMenu : MonoBehaviour
{
    /// <summary>
    /// Seconds the connection icon stays drawn after SetConnectGui(false).
    /// </summary>
    private const float c_connectDelay = 0.5f;

    //============================================================
    // 初期化
    //============================================================
    public static void Initialize( string path )
    {
        // Only the first call creates an object; the name is set after Awake has already
        // registered it.
        if( _mainMenu == null ){
            GameObject    obj = Instantiate( Resources.Load( path ) ) as GameObject;
            if( obj != null ){
                obj.name = "mainMenu";
                _mainMenu = obj.GetComponent< CmainMenu >();
            }
        }
    }

    //============================================================
    // インスタンスを取得
    //============================================================
    public static CmainMenu Instance{
        get{ return _mainMenu; }
    }

    //============================================================
    // ステートマネージャーを取得
    //============================================================
    public CstateManager GetStateMgr()
    {
        return _stateMgr;
    }

    //============================================================
    // アイコンを取得
    //============================================================
    public enum eCmnIcon
    {
        exp = 0,
        yen,
        gold,
        friendPoint,
        title,
        costume,
        studentExp,
        studentTrust,
    };

    /// <summary>
    /// Indexes the serialized sprite array by enum value, so the array needs at least eight sprites
    /// in eCmnIcon order.
    /// </summary>
    public Sprite   GetCmnIcon( eCmnIcon icon )
    {
        return _cmnIcn[ (int)icon ];
    }

    //============================================================
    // アイコンを取得
    //============================================================
    public enum eCmnSmallIcon
    {
        gold = 0,
        freeGold,
        yen,
    };

    /// <summary>
    /// Same rule for eCmnSmallIcon: three sprites in enum order.
    /// </summary>
    public Sprite   GetCmnSmallIcon( eCmnSmallIcon icon )
    {
        return _cmnSmallIcn[ (int)icon ];
    }

    //============================================================
    // タッチエフェクトフラグ制御
    //============================================================
    public void SetTouchEffect( bool enable )
    {
        _touchEffect = enable;
    }

    //============================================================
    // タッチパッドステートを取得
    //============================================================
    public eButtonState GetTouchPadState()
    {
        return _touchPad.GetButtonState();
    }

    //============================================================
    // ステート変更
    //============================================================
    public bool TouchPadChangeState( eButtonState state )
    {
        return _touchPad.ChangeButtonState( state );
    }

    //============================================================
    // タッチ位置を取得
    //============================================================
    public Vector3 GetTouchPos(){
        return _touchPad.GetTouchPosition();
    }

    //============================================================
    // 黒帯制御 上
    //============================================================
    public void SetTopBlack( bool enable )
    {
        // Slot 10 is frame_top in eGui.
        _stateMgr.SetDraw( 10, enable );
    }

    //============================================================
    // 黒帯制御 両サイド
    //============================================================
    public void SetSideBlack( bool enable )
    {
        // Slot 6 is frame_lr. The top frame in slot 10 is then moved to z -990, or to -2990 when
        // the side frames are on; z is reset on each call, so repeated calls do not push it
        // further.
        _stateMgr.SetDraw( 6, enable );

        // 前へ
        CguiObject  gui = _stateMgr.GetGui( 10 );

        Vector3 pos = gui.GetPosition();
        pos.z = -990.0f;
        if( enable ){
            pos.z -= 2000.0f; // 前へ
        }
        gui.SetPosition( pos );
    }

    //============================================================
    // 弥生君到着！
    //============================================================
    public void SetConnectGui( bool enable )
    {
        // Changing the flag restarts the hide delay timer.
        if( _dispConnect != enable ){
            _timer = 0.0f;
        }

        // Turning the icon on draws it at once; turning it off leaves it drawn until Update has
        // counted past c_connectDelay.
        if( enable == true ){
			_stateMgr.SetDraw( (int)eGui.connectIcon, enable );
        }

        _dispConnect = enable;
    }

    //============================================================
    // 親の背景をセット
    //============================================================
    public void SetParentBg( CguiAe ae )
    {
        // Slot 8 is bg and must hold a CguiBgPlace for the call to reach it.
        CguiBgPlace  gui = _stateMgr.GetGui( 8 ) as CguiBgPlace;

        gui.SetParentBg( ae );
    }

    //============================================================
    // 表示中の背景を取得
    //============================================================
    public CguiAe   GetDispBg()
    {
        CguiBgPlace  gui = _stateMgr.GetGui( 8 ) as CguiBgPlace;

        return  gui.GetDispBg();
    }

    //============================================================
    // [ GUI ]
    //============================================================
    public enum eGui
    {
        parameter = 0,  // パラメーター
        menu,           // メニュー
        dlg_btn1,       // ダイアログ：ボタン1
        dlg_btn2,       // ダイアログ：ボタン2
        dlgFade,        // ダイアログ：フェード
        touchEff,       // タッチエフェクト
        frame_lr,       // 枠：左右
        contain,         // コンテナ
        bg,             // 背景
        dlgConv,        // ダイアログ
        frame_top,      // 枠：上
        errDlg,         // エラーダイアログ
        errFade,        // エラーフェード
        itemDlg,        // アイテム獲得用ダイアログ
        /// <summary>
        /// arrow01 shares beginArrow's value 14, arrow02 and arrow03 follow, endArrow is 17, and
        /// arrowNum is 16 - 14 + 1 = 3.
        /// </summary>
        beginArrow,
                        // 始まりの矢印
        arrow01 = beginArrow,
        arrow02,        // 矢印
        arrow03,        // 矢印
        endArrow,       // 終わりの矢印
        arrowNum = arrow03 - beginArrow + 1,
        /// <summary>
        /// Set explicitly to 17, the same value as endArrow; tips, connectIcon and num follow as
        /// 18, 19 and 20.
        /// </summary>
        narumiDlg = 17, // なるみん用ダイアログ
        tips,           // tips表示用
        connectIcon,    // 弥生がやってきてくれるう
        num
    };

    //============================================================
    // 起床時処理
    //============================================================
    private void Awake()
    {
        // A second object returns here without registering itself or being marked to survive scene
        // loads.
        if( _mainMenu != null ){
            Debug.LogWarning( "CmainMenuは複数作成できません" );
            return;
        }

        DontDestroyOnLoad( gameObject );
        _mainMenu   = this;

        _touchEffect = false;
    }

    //============================================================
    // 初期化
    //============================================================
    private void Start()
    {
        // The touch pad and the error dialog slot read input from the same event system.
        _touchPad.SetEventSystem( _input );
        _stateMgr.SetGuiInput( (int)eGui.errDlg, _input );
        _stateMgr.SetDraw( (int)eGui.bg, true );

        // フェードUI
        CfadeCtrl   fade = _stateMgr.GetGui( (int)eGui.dlgFade ) as CfadeCtrl;
        fade.SetMaxTime( 0.25f );

        // エラー用
        fade = _stateMgr.GetGui( (int)eGui.errFade ) as CfadeCtrl;
        fade.SetMaxTime( 0.25f );

        // 弥生
        CguiDlCat connectIcon = _stateMgr.GetGui((int)eGui.connectIcon) as CguiDlCat;
        // The connection icon is scaled only when the connectIcon slot holds a CguiDlCat.
        if ( connectIcon != null )
        {
            connectIcon.SetScale(new Vector3(0.5f, 0.5f, 1.0f));
            connectIcon.SetCatTrs( new Vector3(0.0f, 23.0f, 0.0f), new Vector3(2.0f, 2.0f, 1.0f) );
        }
    }

    //============================================================
    // 動作
    //============================================================
    private void Update()
    {
        // update in GUI
        float   dt = Ctime.GetUpdate();

        // The effect needs the touch pad, the flag set by SetTouchEffect, the test data touch
        // effect flag and a fix state from the touch pad, checked from left to right.
        if( _touchPad != null && _touchEffect == true && Ctest.GetTestData().touchEffect && _touchPad.ChangeButtonState( eButtonState.fix ) == true ){
            _stateMgr.SetDraw( (int)eGui.touchEff, true );

            Vector3   pos = GetTouchPos();
            CguiAe  gui = _stateMgr.GetGui( (int)eGui.touchEff ) as CguiAe;

            // z -990 matches the depth SetSideBlack gives the top frame when the side frames are
            // off.
            pos.z = -990.0f;
            gui.SetPosition( pos );

            gui.Open( 0.0f );
        }

        // While the icon is switched off, the timer grows each frame; once it passes 0.5 seconds,
        // the icon stops being drawn.
        if( !_dispConnect ){
            _timer += dt;
            if ( _timer > c_connectDelay ){
                _stateMgr.SetDraw( (int)eGui.connectIcon, false );
            }
        }
    }

    //============================================================
    // 終了処理
    //============================================================
    private void OnDestroy()
    {
        // Only the registered instance clears the static field, so destroying a rejected duplicate
        // leaves the instance in place.
        if( _mainMenu == this ){
            _mainMenu   = null;
        }
    }

    //============================================================
    // データ
    //============================================================
    // GUI
    [SerializeField]
    private     CstateManager           _stateMgr;

    [SerializeField]
    private     CmtUIEventSystem        _input;
    [SerializeField]
    private     CbuttonCtrl             _touchPad;


    [SerializeField]
    private     Sprite[]                _cmnIcn;
    [SerializeField]
    private     Sprite[]                _cmnSmallIcn;

    private     bool                    _touchEffect;

    private     Sprite[]                _tips;

    private     static CmainMenu        _mainMenu; // メインメニュー

    private bool    _dispConnect;
    private float   _timer;
}
