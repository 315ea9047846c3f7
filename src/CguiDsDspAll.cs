/*
 * Lays out and drives the ship-selection screen: three deck panels, left and right arrows, ten
 * point buttons and a row of action buttons (switch, fishery, detail, password, edit, entrust).
 * SettingDuplicateChild expands the authored children, listed in eDsOriginChild, into the eDsChild
 * layout that every other method indexes. SettingBtnInfo then registers the point and action
 * buttons as menu slots 0 to 13. Open reads _dspType and _pointHide, set beforehand through
 * SetDspType and SetHidePoint, to decide which of those controls are shown and enabled. Run reacts
 * to a push of slot 10 by playing a sound chosen by the same display type.
 */
using UnityEngine;

// 船選択全体AE
public class CguiDsDspAll : CguiDspDeckAll
{
    /// <summary>
    /// Positions in the rearranged child array. The end values are exclusive: endDeck is 3 and
    /// endPoint is 15, the same numbers as arrowL and btnSwitch. So decks occupy 0 to 2, points
    /// occupy 5 to 14, and there are 21 slots in all.
    /// </summary>
    private enum eDsChild
    {
        beginDeck    = 0,
        endDeck      = beginDeck + deckNum,
        deckNum      = 3, // デッキの数

        arrowL       = 3,
        arrowR       = 4,

        beginPoint   = 5,
        endPoint     = beginPoint + pointNum,  // ポイント表示
        pointNum     = 10, // キャラの数

        btnSwitch    = 15,   // ボタン切り替え
        btnFishery   = 16,   // 漁師派遣
        btnDetail    = 17,   // 詳細
        password     = 18,   // パスワード
        edit         = 19,   // 編集
        entrust      = 20,   // 委託
        num,
    };

    /// <summary>
    /// Menu slot numbers for the action buttons, which follow the ten point slots 0 to 9 that
    /// SettingBtnInfo registers first; num is 14, the slot count passed to InitSetBtnNum.
    /// </summary>
    public enum eDsBtnIdx
    {
        fishery = 10,
        edit,
        password,
        entrust,
        num
    };

    /// <summary>
    /// Order of the children as they arrive before SettingDuplicateChild runs; deck and point each
    /// appear once here and are copied into several eDsChild slots.
    /// </summary>
    private enum eDsOriginChild
    {
        entrust = 0,
        fishery,
        edit,
        password,
        arrowL,
        arrowR,
        deck,
        point,
        switchh,
        detail,

        num,
    }

    // 表示タイプ
    public enum eDspType
    {
        select,
        confirm,
        edit,
        multi
    };

    /// <summary>
    /// Chosen with SetDspType and read by Open and Run; without a call it is select, the enum's
    /// zero value.
    /// </summary>
    eDspType _dspType;

    // ポイント非表示
    bool _pointHide;

    // 詳細ボタンが押されたかのチェック
    public bool IsPushDetailBtn()
    {
        // GetPushBtn reports -1 when nothing is pushed, so any other slot number counts as a push
        // of the detail button.
        return !(_childInfo[(int)eDsChild.btnDetail].gui.GetMenuCtrl().GetPushBtn() == -1);
    }

    public bool IsPushNameBtn()
    {
        // m_startSetBtn picks the child whose own menu is checked; IsPushMain casts that same
        // child to CguiDsDspDeck.
        return !(_childInfo[m_startSetBtn].gui.GetMenuCtrl().GetPushBtn() == -1);
    }

    public bool IsPushMain()
    {
        // Delegates to the deck's IsPushFavorite, which checks the deck name's menu, where slot 0
        // is the favorite button.
        CguiDsDspDeck _gui = (CguiDsDspDeck)(_childInfo[m_startSetBtn].gui);
        return _gui.IsPushFavorite();
    }

    // 表示タイプの設定
    public void SetDspType(eDspType type)
    {
        _dspType = type;
    }

    // パスワード設定
    public void SetPassword( int password )
    {
        CguiCoBtnPassword _gui = (CguiCoBtnPassword)(_childInfo[(int)eDsChild.password].gui);
        _gui.SetPassword(password);
    }

    public void SetEnablePassword( bool enable )
    {
        CguiCoBtnPassword _gui = (CguiCoBtnPassword)(_childInfo[(int)eDsChild.password].gui);
        _gui.SetEnablePassword(enable);
    }

    public bool GetEnablePassword()
    {
        CguiCoBtnPassword _gui = (CguiCoBtnPassword)(_childInfo[(int)eDsChild.password].gui);
        return _gui.GetEnablePassword();
    }
    
    // 詳細ボタンの非表示
    public override void SetHideDetail(bool hide)
    {
        // _detailHide is inherited state; the detail child is also hidden or shown at once.
        _detailHide = hide;
        _childInfo[(int)eDsChild.btnDetail].gui.Hide(hide);
    }

    // ポイント切り替えボタン非表示設定
    public void SetHidePoint(bool hide)
    {
        // Stored because Open starts hideFishery from it and reapplies it to the point buttons on
        // every open.
        _pointHide = hide;

        for(int i = 0; i < (int)eDsChild.pointNum; i++ )
        {
            _childInfo[(int)eDsChild.beginPoint + i].gui.Hide(hide);
        }
    }

    // 子の複数使用を設定する
    protected override void SettingDuplicateChild()
    {
        // Builds the 21-slot layout from the authored children: the single deck entry fills slots
        // 0 to 2, the single point entry fills slots 5 to 14, and the other entries map one to
        // one. The rest of the class indexes _childInfo by these eDsChild positions.
        sChild[] _protChild = new sChild[((int)eDsChild.num)];

        for (int i = 0; i < (int)eDsChild.deckNum; i++)
        {
            _protChild[(int)eDsChild.beginDeck + i] = _childInfo[(int)eDsOriginChild.deck];
        }

        for (int i = 0; i < (int)eDsChild.pointNum; i++)
        {
            _protChild[(int)eDsChild.beginPoint + i] = _childInfo[(int)eDsOriginChild.point];
        }


        _protChild[(int)eDsChild.arrowL] = _childInfo[(int)eDsOriginChild.arrowL];
        _protChild[(int)eDsChild.arrowR] = _childInfo[(int)eDsOriginChild.arrowR];

        _protChild[(int)eDsChild.btnFishery] = _childInfo[(int)eDsOriginChild.fishery];

        _protChild[(int)eDsChild.btnSwitch] = _childInfo[(int)eDsOriginChild.switchh];

        _protChild[(int)eDsChild.btnDetail] = _childInfo[(int)eDsOriginChild.detail];
        _protChild[(int)eDsChild.password] = _childInfo[(int)eDsOriginChild.password];
        _protChild[(int)eDsChild.edit] = _childInfo[(int)eDsOriginChild.edit];
        _protChild[(int)eDsChild.entrust] = _childInfo[(int)eDsOriginChild.entrust];

        SetChildInfoArray(_protChild);
    }

    // ボタン情報の生成
    protected override void SettingBtnInfo()
    {
        // Without a menu controller no slots are registered at all.
        if (_menuCtrl != null)
        {
            // 14 slots: points at 0 to 9, then fishery 10, edit 11, password 12 and entrust 13,
            // matching eDsBtnIdx.
            _menuCtrl.InitSetBtnNum(14);

            // ポイント
            for (int i = 0; i < (int)eDsChild.pointNum; ++i)
            {
                _menuCtrl.SetBtnInfo(i, _childInfo[(int)eDsChild.beginPoint + i].gui.GetButtonCtrl(), i);
            }

            // 漁師
            _menuCtrl.SetBtnInfo(0 + (int)eDsChild.pointNum, _childInfo[(int)eDsChild.btnFishery].gui.GetButtonCtrl(), 0 + (int)eDsChild.pointNum);
            _menuCtrl.SetBtnInfo(1 + (int)eDsChild.pointNum, _childInfo[(int)eDsChild.edit].gui.GetButtonCtrl(), 1 + (int)eDsChild.pointNum);
            _menuCtrl.SetBtnInfo(2 + (int)eDsChild.pointNum, _childInfo[(int)eDsChild.password].gui.GetButtonCtrl(), 2 + (int)eDsChild.pointNum);
            _menuCtrl.SetBtnInfo(3 + (int)eDsChild.pointNum, _childInfo[(int)eDsChild.entrust].gui.GetButtonCtrl(), 3 + (int)eDsChild.pointNum);
        }
    }

    // 表示開始
    public override void Open(float time = 0.0f)
    {
        base.Open(time);

        // ボタン群
        bool hidePoint = false;
        bool hideStart = false;
        bool hideFavo = false;
        // Points start from SetHidePoint's value; only confirm forces them hidden regardless.
        bool hideFishery = _pointHide;
        bool hideEdit = false;

        // Stays teamFix unless the type is confirm, which switches the fishery button to start.
        CguiDsBtnFishery.eBtnType btnFisType = CguiDsBtnFishery.eBtnType.teamFix;

		
        // Each type turns on a set of hide flags. For example, multi hides the start and point
        // groups but keeps password visible. Edit is the only type that leaves hidePoint false and
        // the only one that sets hideEdit.
        switch (_dspType)
        {
            case eDspType.confirm:
                hideFavo = true;
                hideFishery = true;
                hidePoint = true;
                btnFisType = CguiDsBtnFishery.eBtnType.start;
                break;
            case eDspType.select:
                hideStart = true;
                hideFavo = true;
                hidePoint = true;
                break;
            case eDspType.multi:
                hideStart = true;
                hidePoint = true;
                break;
            case eDspType.edit:
                hideStart = true;
                hideFavo = true;
                hideEdit = true;
                break;
        }


        // hideEdit, true only in edit, hides the fishery and edit buttons together.
        _childInfo[(int)eDsChild.btnFishery].gui.Hide(hideEdit);
        _childInfo[(int)eDsChild.edit].gui.Hide(hideEdit);
        // Hidden and disabled together. Password follows hideFavo, so it is available only in
        // multi; entrust follows hidePoint, so it is available only in edit.
        _childInfo[(int)eDsChild.password].gui.Hide(hideFavo);
        _childInfo[(int)eDsChild.password].gui.GetButtonCtrl().SetBtnEnable(!hideFavo);
        _childInfo[(int)eDsChild.entrust].gui.Hide(hidePoint);
        _childInfo[(int)eDsChild.entrust].gui.GetButtonCtrl().SetBtnEnable(!hidePoint);

        // デッキ表示
        for (int i = 0; i < (int)eDsChild.deckNum; i++)
        {
            CguiDsDspDeck _gui = (CguiDsDspDeck)(_childInfo[(int)eDsChild.beginDeck + i].gui);
            // The flag is passed as the use value, so the name buttons are usable in select, multi
            // and edit, and not in confirm, where hideStart stays false.
            _gui.SetNameBtnUse(hideStart);
        }
        // ポイント表示
        for (int i = 0; i < (int)eDsChild.pointNum; i++)
        {
            // Each point button is hidden and disabled together; hideFishery equals _pointHide in
            // every type except confirm.
            _childInfo[(int)eDsChild.beginPoint + i].gui.Hide(hideFishery);
            _childInfo[(int)eDsChild.beginPoint + i].gui.GetButtonCtrl().SetBtnEnable(!hideFishery);

            // Both flags stay false only in edit with points not hidden; the points are then moved
            // to y = 6 while keeping x and z.
            if (!hidePoint && !hideFishery)
            {
                Vector3 pos = _childInfo[(int)eDsChild.beginPoint + i].gui.GetPosition();
                pos.y = 6.0f;
                _childInfo[(int)eDsChild.beginPoint + i].gui.SetPosition(pos);
            }
        }

        // このタイミングが一番好都合
        CguiDsBtnFishery _gFisheryBtn = (CguiDsBtnFishery)(_childInfo[(int)eDsChild.btnFishery].gui);
        _gFisheryBtn.SetBtnType(btnFisType);
    }

    /// <summary>
    /// Sets the edit button's yellow texture and text and the detail button's help type once at
    /// begin; Open does not touch these.
    /// </summary>
    protected override void Begin()
    {
        base.Begin();

        // 編集ボタン
        CguiGaBtnDlg edit = (CguiGaBtnDlg)(_childInfo[(int)eDsChild.edit].gui);
        edit.SetTextureButton(CguiGaBtnDlg.eTexture.yellow);
        edit.SetTextureMoji(CguiGaBtnDlg.eTexture.edit);

        // ヘルプボタンの設定
        CguiCoBtnDetail detail = (CguiCoBtnDetail)(_childInfo[(int)eDsChild.btnDetail].gui);
        detail.SetType(CguiCoBtnDetail.eType.help_l);
    }

    protected override void Run()
    {
        base.Run();

        int detailPush = -1;
        CmenuCtrl dMCtrl = _childInfo[(int)eDsChild.btnDetail].gui.GetMenuCtrl();
        if (dMCtrl != null)
        {
            detailPush = dMCtrl.GetPushBtn();
            if (detailPush != -1)
            {

            }
        }

        // ボタンを押したら
        if (_menuCtrl.GetPushBtn() == 10)
        {
            // Slot 10 is the fishery button registered by SettingBtnInfo. Confirm plays sound 100,
            // select and multi play 97, and edit plays none.
            switch (_dspType)
            {
                case eDspType.confirm:
                    CsoundManagerCri.Instance.Play(100, false);
                    break;
                case eDspType.select:
                case eDspType.multi:
                    CsoundManagerCri.Instance.Play(97, false);
                    break;
            }
        }
    }
}
