/*
 * Runs the shop screen as a single persistent instance: Open picks one of four store types, and
 * Update then steps a state machine once per frame. For the purchase type it requests the purchase
 * list, sets up in-app purchasing, checks the age-based monthly cap and buys through the purchase
 * manager. The other types keep only the shop master rows of their store type and buy through a
 * server shop request after a yes/no dialog. Setting rebuilds the rows and loads one icon resource
 * per row, recording the ids in _fileID so the end state can unload them. Callers poll IsEnd after
 * Close.
 */
using UnityEngine;
using System.Collections.Generic;

public class CpurchaseView : MonoBehaviour 
{
    /// <summary>
    /// Scroll input kept from SetScrollEventSystem so that Open can re-enable it; Open only logs a
    /// warning when it was never set.
    /// </summary>
    prironor.ui.CmtUIEventSystem _scroll;
    /// <summary>
    /// Master rows for the non-purchase types, in the same order as the GUI rows; SetType appends
    /// to it, Setting filters and sorts it, and the end state clears it.
    /// </summary>
    List<elrinex.entity.ShopMasterData> _shopMaster;
    /// <summary>
    /// Sorted copy of the server purchase list, indexed the same as the GUI rows; Close sets it to
    /// null, which also stops Update's sprite refresh for this type.
    /// </summary>
    List<elrinex.entity.PurchaseMasterData> _purchaseMaster;

    static readonly string cTitle = "購入金額について";
    /// <summary>
    /// Age notice shown on the first visit to the purchase type; its limits match the checks in
    /// IsPurchase.
    /// </summary>
    static readonly string cText = "あなたが指定している生年月日によって\n一か月で使える金額が決まっています。\n\n１６歳未満・・・１カ月5,000円まで\n２０歳未満・・・１カ月20,000円まで\n２０歳以上・・・上限なし\n\n金額の上限について同意しますか？";

    public enum eType : int
    {
        /// <summary>
        /// The non-purchase values 1 to 3 double as the storeType numbers that Setting compares
        /// against when it filters _shopMaster.
        /// </summary>
        purchase = 0,
        fishing,
        branch,
        variety,
        num,
    }

    private enum eGui : int
    {
        /// <summary>
        /// Indexes into _stateMgr's GUI list: the main frame with the rows, the background, the
        /// dialog and the fade.
        /// </summary>
        waku = 0,
        bg,
        dlg,
        /// <summary>
        /// The fade GUI is configured once in Start.
        /// </summary>
        fade,
    }

    private enum eState : int
    {
        non = -1,
        start = 0,
        end,
        confirm_age,
        confirm_buy,
        failed,
        buy,
        request,
        web,
        btn,
        request_list,
        setup,
        purchase,
        purchase_limit,
    }

    private enum eStateGui : int
    {
        /// <summary>
        /// Screen states passed to _stateMgr.SetState. eGui.dlg is also passed there and has the
        /// same value 2 as eStateGui.dlg, so both open the dialog state.
        /// </summary>
        start = 0,
        end,
        dlg,
    }

    [SerializeField]
    CbuttonCtrl _pad;

    [SerializeField]
    CstateManager _stateMgr;

    [SerializeField]
    CwebViewManager _webViewMgr;

    /// <summary>
    /// Current step of the Update state machine. It only changes through SetState, which also
    /// resets _time.
    /// </summary>
    eState _state;
    /// <summary>
    /// Seconds since the last SetState. Update adds Ctime.GetUpdate() after its switch, and the btn
    /// state uses it as a short delay before closing.
    /// </summary>
    float _time;		// タイム

    eType _type;
    /// <summary>
    /// Resource ids loaded for row icons. Each id must be unloaded with CresourceManager.Unload,
    /// which the end state and the purchase branch of Setting do.
    /// </summary>
    List<int> _fileID;

    /// <summary>
    /// Row index chosen in the start state, kept for the confirm_buy and request states that
    /// follow.
    /// </summary>
    int _btn;

    /// <summary>
    /// Upper bound for the plus button; the minus button stops at 1.
    /// </summary>
    const int cMaxMultpl = 9;		// 購入個数の最大値

    List<elrinex.entity.ShopData> _shopData;

    Sprite _defaultIcon;

    /// <summary>
    /// Amount already spent this month, taken from the purchase list response and added to the
    /// price in IsPurchase.
    /// </summary>
    int _monthlyCharge;
    /// <summary>
    /// Whole years of age from the user's birth date, computed in Open for the purchase type only.
    /// </summary>
    int _age;

    /// <summary>
    /// Loads the prefab at path from Resources once, keeps it across scene loads and caches its
    /// component. Later calls ignore path and return the cached instance. If the load yields no
    /// GameObject, the result is null and the next call tries again.
    /// </summary>
    public static CpurchaseView Initialize( string path )
    {
        if( _purchaseView == null )
        {
            GameObject obj = Instantiate( Resources.Load( path ) ) as GameObject;
            if( obj != null )
            {
                obj.name = "purchaseView";
                _purchaseView = obj.GetComponent<CpurchaseView>();
                DontDestroyOnLoad( obj );
            }
        }
        return _purchaseView;
    }

    // インスタンス
    static private CpurchaseView _purchaseView;
    static public CpurchaseView Instance
    { get { return _purchaseView; } }

    public void SetMasterLayer( short masterLayer )
    {
        _stateMgr.SetMasterLayer( masterLayer );
    }

    public short GetMaxLayer()
    {
        return _stateMgr.GetMaxLayer();
    }

    public void SetInputEnabled( bool enabled )
    {
        // The waku GUI is the CguiPcPurchase frame that holds the rows; the cast relies on that
        // slot being that type.
        CguiPcPurchase gui = _stateMgr.GetGui( (int)eGui.waku ) as CguiPcPurchase;
        gui.SetEnabled( enabled );
    }

    public void SetEventSystem(prironor.ui.CmtUIEventSystem input)
    {
        // The same input system drives the frame, the dialog and the web view, so all three
        // respond to the same events.
        _stateMgr.SetGuiInput( (int)eGui.waku, input );
        _stateMgr.SetGuiInput( (int)eGui.dlg, input );
        _webViewMgr.SetGuiInput( input );
    }

    public void SetScrollEventSystem(prironor.ui.CmtUIEventSystem scroll)
    {
        CguiPcPurchase gui = _stateMgr.GetGui( (int)eGui.waku ) as CguiPcPurchase;
        // The pad, the frame's scroll, the web view and the dialog all take the scroll event
        // system.
        gui.SetScrollPad( _pad );
        gui.SetPadEventSystem( scroll );
        _webViewMgr.SetScrollInput( scroll );

        _scroll = scroll;

        CguiCoDlgConv dlg = _stateMgr.GetGui( (int)eGui.dlg ) as CguiCoDlgConv;
        dlg.SetPadEventSystem( scroll );
    }

    public void SetShopData( List<elrinex.entity.ShopData> shopData )
    {
        _shopData = shopData;
    }

    /// <summary>
    /// Sets the start state first, which turns on the pad. For the purchase type the list arrives
    /// later through request_list; the other types look up a master entry for every shop data item
    /// and build the rows right away. _shopMaster is only cleared by the end state, so entries
    /// append to whatever is already there.
    /// </summary>
    public void SetType(CpurchaseView.eType type)
    {
        SetState( eState.start );
        _type = type;
        CguiPcPurchase gui = _stateMgr.GetGui( (int)eGui.waku ) as CguiPcPurchase;
        gui.SetTitle( type );
        gui.SetLaw( type );

        if( type == eType.purchase )
        {
            // The response is read by the request_list state in Update and not here.
            Cserver.RequestPurchaseList();
            SetState( eState.request_list );
        }
        else
        {
            if( _shopData != null )
            {
                for( int i = 0; i < _shopData.Count; i++ )
                {
                    elrinex.entity.ShopMasterData master = 
                        Cserver.GetMasterShop( _shopData[i].shopId );
                    _shopMaster.Add( master );
                }
            }

            Setting();
        }
    }

    public void SetDefaultIcon(Sprite icon)
    {
        _defaultIcon = icon;
    }

    /// <summary>
    /// Order matters: the rows are emptied, SetType fills them or requests the list, and only then
    /// is the screen shown. The age dialog below overrides the request_list state that SetType set,
    /// so the list is not handled until the player agrees.
    /// </summary>
    public void Open( eType type = eType.purchase )
    {
        _webViewMgr.Ready();

        CguiPcPurchase bg = _stateMgr.GetGui( (int)eGui.waku ) as CguiPcPurchase;
        // Zero rows clears what the previous open left in the frame before SetType rebuilds it.
        bg.InitSetObjectNum( 0 );

        SetType( type );
        _stateMgr.SetState( (int)eStateGui.start, false );

        _pad.SetBtnEnable( true );

        if( _scroll == null )
        {
            Debug.LogWarning( "スクロール用のイベントシステムが設定されていません" );
        }
        else
        {
            _scroll.Enabled = true;
        }

        // 購入画面に入った初回のみのみ年齢認証を行う
        if( _type == eType.purchase && CsaveData.Shop == false )
        {
            DlgSetting( 2, cTitle, cText );
            SetState( eState.confirm_age );
            // Passing eGui.dlg here works as the dialog screen state because it equals
            // eStateGui.dlg.
            _stateMgr.SetState( (int)eGui.dlg, false );

            // The pad stays off until the age dialog is answered.
            _pad.SetBtnEnable( false );
        }

        if(type == eType.purchase)
        {
            CadjustManager.Instance.ReachPurchasePage();

            CuserData user = CuserStatus.GetUserData();
            if( user != null )
            {
                System.DateTime today = System.DateTime.Today;

                // The year difference is lowered by one while this year's birthday is still ahead.
                // Example: a user born in month 5, day 10, checked in month 3 sixteen years later,
                // gets 16 and then 15.
                _age = today.Year - user.birth.Year;
                if( today.Month < user.birth.Month || 
                    (today.Month == user.birth.Month && today.Day < user.birth.Day) )
                {
                    _age--;
                }
            }
        }

        elrinex.entity.UrlMasterData url = null;
        switch( type )
        {
        case eType.purchase:
            // These are the same URL ids that the start state opens when the detail button is
            // pressed. The detail button is shown only when that URL has a non-empty path.
            url = Cserver.GetMasterURL( 8 );
            break;
        case eType.branch:
            url = Cserver.GetMasterURL( 20 );
            break;
        case eType.fishing:
            url = Cserver.GetMasterURL( 21 );
            break;
        case eType.variety:
            url = Cserver.GetMasterURL( 22 );
            break;
        }
        if( url != null )
        {
            bg.SetDetail( url.path.Length > 0 );
        }
    }

    /// <summary>
    /// Unloading and clearing happen through SetState(end). _purchaseMaster is dropped here so
    /// Update stops setting purchase sprites.
    /// </summary>
    public void Close()
    {
        _pad.SetBtnEnable( false );
        SetState( eState.end );
        _stateMgr.SetState( (int)eStateGui.end, false );
        _purchaseMaster = null;
    }

    public bool IsEnd()
    {
        return _state == eState.end;
    }

    /// <summary>
    /// Every transition goes through here so that _time restarts at zero. web disables the pad
    /// while the web view is up, start re-enables it, and end releases the master list and every
    /// loaded icon resource.
    /// </summary>
    void SetState( eState state )
    {
        _state = state;
        _time = 0.0f;

        switch( state )
        {
        case eState.web:
            _pad.SetBtnEnable( false );
            break;
        case eState.start:
            _pad.SetBtnEnable( true );
            break;
        case eState.end:
            if( _shopMaster != null )
            {
                _shopMaster.Clear();
            }
            if( _fileID != null )
            {
                for( int i = 0; i < _fileID.Count; i++ )
                {
                    CresourceManager.Instance.Unload( _fileID[i], true );
                }
                _fileID.Clear();
            }
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Rebuilds every row for the current _type. It is called after SetType, after purchase setup
    /// succeeds and after a successful shop buy. Row i always matches index i of _purchaseMaster or
    /// _shopMaster, which Update relies on when it maps pressed rows and sprites.
    /// </summary>
    void Setting()
    {
        CguiPcPurchase gui = _stateMgr.GetGui( (int)eGui.waku ) as CguiPcPurchase;

        switch( _type )
        {
        case eType.purchase:

            // For the purchase type, icons from the previous build are unloaded before new ones
            // are loaded. This type can be rebuilt after each completed purchase.
            if( _fileID != null )
            {
                for( int i = 0; i < _fileID.Count; i++ )
                {
                    CresourceManager.Instance.Unload( _fileID[i], true );
                }
                _fileID.Clear();
            }

            if( Cserver.purchaseResponse != null )
            {
                _purchaseMaster = new List<elrinex.entity.PurchaseMasterData>( Cserver.purchaseResponse.purchaseData );
                // Ascending by orderNo. Example: orderNo 3, 1 and 2 give rows in the order 1, 2,
                // 3.
                _purchaseMaster.Sort( (a,b) =>
                    {
                        return a.orderNo - b.orderNo;
                    } );
            }
            gui.InitSetObjectNum( _purchaseMaster.Count );
            for( int i = 0; i < _purchaseMaster.Count; i++ )
            {
                gui.SetPurInfo( i, _purchaseMaster[i].name, (int)_purchaseMaster[i].price, false,
                    0, 0, 0 );
                // -1 is the remaining-count argument here, the same value the shop types pass when
                // an item has no times limit.
                gui.SetPurInfo2( i,
                    _purchaseMaster[i].endDate.Length > 0,
                    -1 );
                gui.SetEnable( i, true );
                gui.SetExplain( i, _purchaseMaster[i].description );
                if( _purchaseMaster[i].resourceId2.Length > 0 )
                {
                    // Only the first entry of resourceId2 is loaded; Update later reads the same
                    // id to set the row's sprite.
                    CresourceManager.Instance.Load( (int)_purchaseMaster[i].resourceId2[0], true, true );
                    _fileID.Add( (int)_purchaseMaster[i].resourceId2[0] );
                }
            }
            break;
        case eType.fishing:
            // Keeps only the masters whose storeType equals the eType value, so the row count
            // matches this store.
            _shopMaster.RemoveAll( a =>
                {
                    return a.storeType != (int)eType.fishing;
                } );
            _shopMaster.Sort( (a,b) =>
                {
                    return a.orderNo - b.orderNo;
                } );

            gui.InitSetObjectNum( _shopMaster.Count );
            for( int i = 0; i < _shopMaster.Count; i++ )
            {
                // A master without matching shop data keeps its row slot, because InitSetObjectNum
                // used the full count, but nothing is filled in for it.
                elrinex.entity.ShopData data = _shopData.Find( a =>
                    {
                        return a.shopId == _shopMaster[i].id;
                    } );

                if( data != null )
                {
                    gui.SetPurInfo( i, _shopMaster[i].name, _shopMaster[i].price, false,
                        (int)_shopMaster[i].value2, (int)_shopMaster[i].id, 0 );
                    // Fishing is the only type that gets the quantity plus button and passes the
                    // master id to SetPurInfo.
                    gui.SetPlusBtn( i, true );
                    int reset = -1;
                    if( _shopMaster[i].times > 0 )
                    {
                        // Remaining purchases are times minus the count already bought, clamped at
                        // zero. Example: times 3 and count 1 give 2, while count 5 gives -2,
                        // clamped to 0. When times is 0 or less, -1 is passed.
                        reset = _shopMaster[i].times - data.count;
                        if( reset < 0 )
                        {
                            reset = 0;
                        }
                    }
                    gui.SetPurInfo2( i,
                        _shopMaster[i].endDate.Length > 0,
                        reset );
                    // buyState 2 shows a stamp on the row; only buyState 1 leaves the row
                    // selectable.
                    gui.SetStamp( i, data.buyState == 2 );
                    gui.SetEnable( i, data.buyState == 1 );
                    if( _shopMaster[i].resourceId.Length > 0 )
                    {
                        CresourceManager.Instance.Load( (int)_shopMaster[i].resourceId[0], true, true );
                        _fileID.Add( (int)_shopMaster[i].resourceId[0] );
                    }
                    gui.SetExplain( i, _shopMaster[i].discription );
                    if( _defaultIcon != null )
                    {
                        // The default icon stands in until Update finds the loaded sprite for this
                        // row.
                        gui.SetSprite( i, _defaultIcon );
                    }
                }
            }
            break;
        case eType.branch:
            _shopMaster.RemoveAll( a =>
                {
                    return a.storeType != (int)eType.branch;
                } );
            _shopMaster.Sort( (a,b) =>
                {
                    return a.orderNo - b.orderNo;
                } );

            gui.InitSetObjectNum( _shopMaster.Count );
            for( int i = 0; i < _shopMaster.Count; i++ )
            {
                elrinex.entity.ShopData data = _shopData.Find( a =>
                    {
                        return a.shopId == _shopMaster[i].id;
                    } );

                if( data != null )
                {
                    gui.SetPurInfo( i, _shopMaster[i].name, _shopMaster[i].price, false,
                        (int)_shopMaster[i].value2, 0, 0 );
                    int reset = -1;
                    if( _shopMaster[i].times > 0 )
                    {
                        reset = _shopMaster[i].times - data.count;
                        if( reset < 0 )
                        {
                            reset = 0;
                        }
                    }
                    gui.SetPurInfo2( i,
                        _shopMaster[i].endDate.Length > 0,
                        reset );
                    gui.SetStamp( i, data.buyState == 2 );
                    gui.SetEnable( i, data.buyState == 1 );
                    if( _shopMaster[i].resourceId.Length > 0 )
                    {
                        CresourceManager.Instance.Load( (int)_shopMaster[i].resourceId[0], true, true );
                        _fileID.Add( (int)_shopMaster[i].resourceId[0] );
                    }
                    gui.SetExplain( i, _shopMaster[i].discription );
                    if( _defaultIcon != null )
                    {
                        gui.SetSprite( i, _defaultIcon );
                    }
                }
            }
            break;
        case eType.variety:
            _shopMaster.RemoveAll( a =>
                {
                    return a.storeType != (int)eType.variety;
                } );
            _shopMaster.Sort( (a,b) =>
                {
                    return a.orderNo - b.orderNo;
                } );
            
            gui.InitSetObjectNum( _shopMaster.Count );
            for( int i = 0; i < _shopMaster.Count; i++ )
            {
                elrinex.entity.ShopData data = _shopData.Find( a =>
                    {
                        return a.shopId == _shopMaster[i].id;
                    } );
                
                if( data != null )
                {
                    int price = _shopMaster[i].price;
                    // A positive yen value replaces price and marks the row as yen, so the confirm
                    // text in Update uses yen and text 408 in place of text 407.
                    if( _shopMaster[i].yen > 0 )
                    {
                        price = _shopMaster[i].yen;
                        gui.SetYen( i, true );
                    }

                    gui.SetPurInfo( i, _shopMaster[i].name, price, false,
                        (int)_shopMaster[i].value2, 0, 0 );
                    int reset = -1;
                    if( _shopMaster[i].times > 0 )
                    {
                        reset = _shopMaster[i].times - data.count;
                        if( reset < 0 )
                        {
                            reset = 0;
                        }
                    }
                    gui.SetPurInfo2( i,
                        _shopMaster[i].endDate.Length > 0,
                        reset );
                    gui.SetStamp( i, data.buyState == 2 );
                    gui.SetEnable( i, data.buyState == 1 );
                    if( _shopMaster[i].resourceId.Length > 0 )
                    {
                        CresourceManager.Instance.Load( (int)_shopMaster[i].resourceId[0], true, true );
                        _fileID.Add( (int)_shopMaster[i].resourceId[0] );
                    }
                    gui.SetExplain( i, _shopMaster[i].discription );
                    if( _defaultIcon != null )
                    {
                        gui.SetSprite( i, _defaultIcon );
                    }
                }
            }
            break;
        }
        gui.UpdatePur();
    }
    /// <summary>
    /// Builds the dialog with a literal title. One button is blue "close"; two buttons are blue
    /// "yes" and pink "no". The sound effects are set for both button slots either way.
    /// </summary>
    void DlgSetting( int btnNum, string title, string text )
    {
        CguiCoDlgConv dlg = _stateMgr.GetGui( (int)eGui.dlg ) as CguiCoDlgConv;
        dlg.SetButtonNum( btnNum );
        dlg.SetTitle( title );
        dlg.SetText( text );
        switch( btnNum )
        {
        case 1:
            dlg.ButtonSetting( 0, CguiGaBtnDlg.eTexture.blue, CguiGaBtnDlg.eTexture.close,
                true );
            break;
        case 2:
            dlg.ButtonSetting( 0, CguiGaBtnDlg.eTexture.blue, CguiGaBtnDlg.eTexture.yes, 
                true );
            dlg.ButtonSetting( 1, CguiGaBtnDlg.eTexture.pink, CguiGaBtnDlg.eTexture.no, 
                true );
            break;
        }

        dlg.SetSE( 0, 97 );
        dlg.SetSE( 1, 98 );
    }

    /// <summary>
    /// Same as the string-title version but with a preset title; here the single button is pink and
    /// two buttons use red for "no". Sound effects are set only for the buttons that exist.
    /// </summary>
    void DlgSetting( int btnNum, CguiCoDlgConv.eTitle title, string text )
    {
        CguiCoDlgConv dlg = _stateMgr.GetGui( (int)eGui.dlg ) as CguiCoDlgConv;
        dlg.SetButtonNum( btnNum );
        dlg.SetTitle( title );
        dlg.SetText( text );
        switch( btnNum )
        {
        case 1:
            dlg.ButtonSetting( 0, CguiGaBtnDlg.eTexture.pink, CguiGaBtnDlg.eTexture.close,
                true );
            dlg.SetSE( 0, 98 );
            break;
        case 2:
            dlg.ButtonSetting( 0, CguiGaBtnDlg.eTexture.blue, CguiGaBtnDlg.eTexture.yes, 
                true );
            dlg.ButtonSetting( 1, CguiGaBtnDlg.eTexture.red, CguiGaBtnDlg.eTexture.no, 
                true );

            dlg.SetSE( 0, 97 );
            dlg.SetSE( 1, 98 );
            break;
        }
    }

    /// <summary>
    /// Age limits, as the notice (cText) tells the player: 20 and over has no cap; 16 to 19 allows a
    /// monthly total up to 20000; under 16 up to 5000.
    /// Example: age 15, _monthlyCharge 4000, price 1000 gives sum 5000, which is allowed.
    /// </summary>
    bool IsPurchase( int price )
    {
        bool ret = false;

        int sum = _monthlyCharge + price;
        if( _age >= 20 )
        {
            ret = true;
        }
        else if( _age >= 16 && sum <= 20000 )
        {
            ret = true;
        }
        else if( sum <= 5000 )
        {
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// The lists are created here because SetType and Setting append to them. Starting in the end
    /// state makes IsEnd true before the first Open.
    /// </summary>
    void Awake()
    {
        _pad.SetBtnEnable( false );
        _pad.SetPowerLength( 600.0f );
        _shopMaster = new List<elrinex.entity.ShopMasterData>();
        _fileID = new List<int>();
        SetState( eState.end );
    }

    void Start()
    {
        _type = eType.purchase;

        CfadeCtrl fade = _stateMgr.GetGui( (int)eGui.fade ) as CfadeCtrl;
        fade.SetMaxTime( 0.2f );
        fade.SetFadeColor( new Color( 0, 0, 0, 0.7f ) );
    }

    void Update()
    {
        CguiPcPurchase gui = _stateMgr.GetGui( (int)eGui.waku ) as CguiPcPurchase;

        switch( _state )
        {
        case eState.start:

            // Lower-bar results: 1 is back, 2 and 3 open fixed web pages, 0 opens the detail page
            // for the current type, and -1 means none was pressed, so the row buttons are checked.
            int purchase = gui.GetLowerBtn();
            if( ( purchase == 1 || Input.GetKeyUp( KeyCode.Escape ) ) && gui.GetBtnEnable() )
            {
                // Escape counts as back only while the frame's buttons are enabled. Closing waits
                // in the btn state for 0.3 seconds.
                SetState( eState.btn );
            }
            else if( purchase == 2 )
            {
                _webViewMgr.SetUrlId( 6 );
                _webViewMgr.Open();
                SetState( eState.web );
            }
            else if( purchase == 3 )
            {
                _webViewMgr.SetUrlId( 5 );
                _webViewMgr.Open();
                SetState( eState.web );
            }
            else if( purchase == 0 )
            {
                switch(_type)
                {
                case eType.purchase:
                    _webViewMgr.SetUrlId( 8 );
                    break;
                case eType.branch:
                    _webViewMgr.SetUrlId( 20 );
                    break;
                case eType.fishing:
                    _webViewMgr.SetUrlId( 21 );
                    break;
                case eType.variety:
                    _webViewMgr.SetUrlId( 22 );
                    break;
                }
                _webViewMgr.Open();
                SetState( eState.web );
            }
            else if( purchase == -1 )
            {
                int pushButton = -1;
                // Returns the pressed row index, or -1 when none was pressed. pushButton tells
                // which control was pressed: 0 is buy, 1 is plus and 2 is minus.
                purchase = gui.GetPushBtn( ref pushButton );
                if( purchase != -1 )
                {
                    switch( pushButton )
                    {
                    case 0:

                        switch( _type )
                        {
                        case eType.purchase:
                            // The amount checked comes from the GUI row. When it would pass the
                            // age cap, text 406 is shown and no purchase is started.
                            if( IsPurchase( gui.GetPayGem( purchase ) ) )
                            {
                                CiapManager.Instance.Buy( _purchaseMaster[purchase].productId );
                                SetState( eState.purchase );
                            }
                            else
                            {
                                DlgSetting( 1, CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText( 406 ) );
                                SetState( eState.purchase_limit );
                                _stateMgr.SetState( (int)eGui.dlg, false );
                            }
                            break;
                        default:
                            // Only rows whose data has buyState 1 were enabled in Setting, so
                            // stamped or unavailable rows open no dialog.
                            if( gui.GetEnable( purchase ) )
                            {
                                string exp = string.Empty;
                                if( gui.GetYen( purchase ) )
                                {
                                    if( gui.GetMultipl( purchase ) > 0 )
                                    {
                                        // The multiplier scales the shown total only when it is
                                        // above 0. Example: yen 300 with multiplier 3 gives 900 in
                                        // the text.
                                        exp = string.Format( Cserver.GetMasterTextText( 408 ), 
                                                             _shopMaster[purchase].name, _shopMaster[purchase].yen * gui.GetMultipl( purchase ) );
                                    }
                                    else
                                    {
                                        exp = string.Format( Cserver.GetMasterTextText( 408 ), 
                                                             _shopMaster[purchase].name, _shopMaster[purchase].yen );
                                    }
                                }
                                else
                                {
                                    if( gui.GetMultipl( purchase ) > 0 )
                                    {
                                        exp = string.Format( Cserver.GetMasterTextText( 407 ), 
                                                             _shopMaster[purchase].name, _shopMaster[purchase].price * gui.GetMultipl( purchase ) );
                                    }
                                    else
                                    {
                                        exp = string.Format( Cserver.GetMasterTextText( 407 ), 
                                                             _shopMaster[purchase].name, _shopMaster[purchase].price );
                                    }
                                }

                                DlgSetting( 2, "確認", exp );
                                SetState( eState.confirm_buy );
                                _stateMgr.SetState( (int)eGui.dlg, false );
                            }
                            break;
                        }
                        // Stored even when no dialog opened; confirm_buy and request read it to
                        // find the shop master.
                        _btn = purchase;
                        break;
                    case 1:
                        // The count stays within 1 to cMaxMultpl; a press that would leave that
                        // range is ignored.
                        int multi = gui.GetMultipl( purchase ) + 1;
                        if( multi <= cMaxMultpl )
                        {
                            gui.SetNum( purchase, multi );
                        }
                        break;
                    case 2:
                        multi = gui.GetMultipl( purchase ) - 1;
                        if( multi >= 1 )
                        {
                            gui.SetNum( purchase, multi );
                        }
                        break;
                    }
                }
            }
            break;
        case eState.end:
            break;
        case eState.confirm_age:
            CguiCoDlgConv dlg = _stateMgr.GetGui( (int)eGui.dlg ) as CguiCoDlgConv;
            switch( dlg.GetPushBtn() )
            {
            // Yes saves the agreement and moves to request_list, which uses the list that SetType
            // already requested in Open. No or Escape closes the screen.
            case 0:
                _stateMgr.SetState( (int)eStateGui.start, false );
                SetState( eState.request_list );
                _pad.SetBtnEnable( true );
                CsaveData.Shop = true;
                break;
            case 1:
                _stateMgr.SetState( (int)eStateGui.end, false );
                SetState( eState.end );
                break;
            case -1:
                if( Input.GetKeyUp( KeyCode.Escape ) )
                {
                    _stateMgr.SetState( (int)eStateGui.end, false );
                    SetState( eState.end );
                }
                break;
            }
            break;
        case eState.confirm_buy:
            dlg = _stateMgr.GetGui( (int)eGui.dlg ) as CguiCoDlgConv;
            switch( dlg.GetPushBtn()  )
            {
            case 0:
                // The server buy count is the multiplier, or 1 when none was set.
                if( gui.GetMultipl( _btn ) > 0 )
                {
                    Cserver.RequestShopBuy( _shopMaster[_btn].id, gui.GetMultipl( _btn ) );
                }
                else
                {
                    Cserver.RequestShopBuy( _shopMaster[_btn].id, 1 );
                }
                _stateMgr.SetState( (int)eStateGui.start, false );
                SetState( eState.request );
                break;
            case 1:
                _stateMgr.SetState( (int)eStateGui.start, false );
                SetState( eState.start );
                break;
            case -1:
                if( Input.GetKeyUp( KeyCode.Escape ) )
                {
                    _stateMgr.SetState( (int)eStateGui.start, false );
                    SetState( eState.start );
                }
                break;
            }
            break;
        case eState.purchase_limit:
            dlg = _stateMgr.GetGui( (int)eGui.dlg ) as CguiCoDlgConv;
            int push = dlg.GetPushBtn();
            if( push != -1 )
            {
                _stateMgr.SetState( (int)eStateGui.start, false );
                SetState( eState.start );
            }
            else if( Input.GetKeyUp( KeyCode.Escape ) )
            {
                _stateMgr.SetState( (int)eStateGui.start, false );
                SetState( eState.start );
            }
            break;
        case eState.failed:
            break;
        case eState.request:
            // Waits for the server. On success the shop data is replaced with the response and the
            // rows are rebuilt before the result dialog is shown, so stamps and remaining counts
            // reflect the buy. _btn still points to the same master, because Setting filters and
            // sorts _shopMaster the same way each time.
            if( Cserver.IsEnd == true )
            {
                if( Cserver.IsSuccess == true )
                {
                    _shopData = new List<elrinex.entity.ShopData>( Cserver.shopResponse.shopData );
                    SetState( eState.buy );
                    Setting();

                    string exp = string.Empty;
                    switch( _type )
                    {
                    case eType.branch:
                        // Branch items get a different sentence ending in the result dialog from
                        // every other type.
                        exp = "\nを行いました";
                        break;
                    default:
                        exp = "\nを購入しました";
                        break;
                    }

                    DlgSetting( 1, CguiCoDlgConv.eTitle.confirm, _shopMaster[_btn].name + exp );
                    _stateMgr.SetState( (int)eGui.dlg, false );
                }
                else
                {
                    SetState( eState.start );
                    _stateMgr.SetState( (int)eStateGui.start, false );
                }
            }
            break;
        case eState.buy:
            dlg = _stateMgr.GetGui( (int)eGui.dlg ) as CguiCoDlgConv;
            push = dlg.GetPushBtn();
            if( push != -1 )
            {
                SetState( eState.start );
                _stateMgr.SetState( (int)eStateGui.start, false );
            }
            break;
        case eState.btn:
            // Delay before closing so the back press is seen before the end state.
            if( _time > 0.3f )
            {
                Close();
            }
            break;
        case eState.web:
            if( _webViewMgr.IsEnd() )
            {
                SetState( eState.start );
            }
            break;
        case eState.request_list:
            // Needs both a finished request and a purchase response. The IAP setup gets the whole
            // response, and the monthly charge is refreshed for the next IsPurchase check.
            if( Cserver.IsEnd == true && Cserver.purchaseResponse != null )
            {
                CiapManager.Instance.Setup( Cserver.purchaseResponse );
                SetState( eState.setup );

                _monthlyCharge = Cserver.purchaseResponse.monthlyCharge;
            }
            break;
        case eState.setup:
            if( CiapManager.Instance.IsEndSetup() )
            {
                if( CiapManager.Instance.IsSuccessSetup() )
                {
                    Setting();
                    SetState( eState.start );
                }
                else
                {
                    // If setup fails, the screen closes instead of showing rows.
                    _stateMgr.SetState( (int)eStateGui.end, false );
                    SetState( eState.end );
                }
            }
            break;
        case eState.purchase:
            if( CiapManager.Instance.IsEndBuy() )
            {
                if( CiapManager.Instance.IsSuccessBuy() )
                {
                    // After a successful store purchase the list is requested again, which
                    // refreshes the rows and the monthly charge through request_list and setup.
                    Cserver.RequestPurchaseList();
                    SetState( eState.request_list );
                }
                else
                {
                    SetState( eState.start );
                }
            }
            break;
        }

        // Added after the switch, so a state entered this frame starts counting from the next
        // frame's value.
        _time += Ctime.GetUpdate();

        // Every frame, each row's sprite is set again from the loaded asset of its first resource
        // id, which puts icons in place once loading finishes. Shop types skip this once the state
        // is end or non.
        if( _type != eType.purchase )
        {
            if( _state != eState.non && _state != eState.end )
            {
                for( int i = 0; i < _shopMaster.Count; i++ )
                {
                    if( _shopMaster[i].resourceId.Length > 0 )
                    {
                        gui.SetSprite( i, CresourceManager.Instance.GetAsset( (int)_shopMaster[i].resourceId[0] ) as Sprite );
                    }
                }
            }
        }
        else
        {
            if( _purchaseMaster != null )
            {
                for( int i = 0; i < _purchaseMaster.Count; i++ )
                {
                    if( _purchaseMaster[i].resourceId2.Length > 0 )
                    {
                        gui.SetSprite( i, CresourceManager.Instance.GetAsset( (int)_purchaseMaster[i].resourceId2[0] ) as Sprite );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps returning the last opened type even after Close.
    /// </summary>
    public eType GetRecentType()
    {
        return _type;
    }
}
