/*
 * Draws a deck name with a favorite button beside it, and keeps the name's own button enabled only
 * while no blocking flag is set. _btnFlg holds two such bits, btnUse and btnEnable. Init sets
 * btnUse, so the button stays disabled until SetBtnUse(true) clears it. Every change reevaluates
 * the enable state and passes the same setting on to the favorite button. The favorite child is
 * hidden when hiding is requested and the deck is not a favorite; SetFavoHideFlow, SetFavo and
 * Open all recheck this.
 */
using UnityEngine;

/// <summary>
/// 船の名前
/// </summary>
public class CguiDsDspDeckName : CguiAe
{
    enum eBtnFlg
    {
        btnUse = (1 << 0),          // ボタン使用可能
        btnEnable = (1 << 1),       // 操作できるかどうか
    }

    enum eChild
    {
        favo,

        num
    };

    /// <summary>
    /// Set bits block input. After Init it is 1; SetBtnUse(true) makes it 0 and enables the button;
    /// SetBtnEnable(false) then makes it 2 and disables it again.
    /// </summary>
    int _btnFlg;

    string _name;

    // フォントの初期化
    bool _fontInit;

    bool _favoHideFlow; // お気に入り表示しないときには非表示にするかどうか
    bool _favorite;     // お気に入りかどうか

    // ボタンの使用
    public void SetBtnUse(bool use)
    {
        if (use)
        {
            _btnFlg &= (~(int)(eBtnFlg.btnUse));
        }
        else
        {
            _btnFlg |= (int)(eBtnFlg.btnUse);
        }

        _buttonCtrl.SetBtnEnable(((eBtnFlg)_btnFlg == 0));

        // お気に入りボタンの設定
        CguiCoBtnFavorite favori = (CguiCoBtnFavorite)(_childInfo[(int)eChild.favo].gui);
        favori.SetBtnUse(use);
    }

    // ボタンの設定
    public void SetBtnEnable(bool enable)
    {
        if (enable)
        {
            _btnFlg &= (~(int)(eBtnFlg.btnEnable));
        }
        else
        {
            _btnFlg |= (int)(eBtnFlg.btnEnable);
        }

        _buttonCtrl.SetBtnEnable(((eBtnFlg)_btnFlg == 0));


        // お気に入りボタンの設定
        CguiCoBtnFavorite favori = (CguiCoBtnFavorite)(_childInfo[(int)eChild.favo].gui);
        favori.SetBtnEnable(enable);
    }

    // 名前設定
    public void SetName(string name)
    {
        _name = name;

        // Font 0 holds the name text; when it is missing the name is only stored, and FontSetting
        // writes it later.
        CfontObject font = _fontCtrl.GetFontObject(0);
        if (font != null)
        {
            FontSetting();

            font.SetText(_name);
        }
    }

    // お気に入りが表示しない場合に隠すかどうかの処理ON/OFF
    public void SetFavoHideFlow(bool hideFlow)
    {
        _favoHideFlow = hideFlow;
        _childInfo[(int)eChild.favo].gui.Hide(_favoHideFlow && !_favorite);
    }

    // お気に入りのON/OFF
    public void SetFavo(bool favo)
    {
        CguiCoBtnFavorite _gui = (CguiCoBtnFavorite)(_childInfo[(int)eChild.favo].gui);
        _gui.SetFavorite(favo);
        _favorite = favo;
        _childInfo[(int)eChild.favo].gui.Hide(_favoHideFlow && !_favorite);
    }


    // フォントの設定
    void FontSetting()
    {
        // The setup runs once per Init; if font 0 is missing, _fontInit stays false and the next
        // call tries again.
        if (!_fontInit)
        {
            CfontObject font = _fontCtrl.GetFontObject(0);
            if (font != null)
            {
                _fontInit = true;

                font.SetText(_name);
                font.SetFontSize(20.0f);
                font.SetColor(Color.white);
                font.SetAnchor(eFontAnchor.mc);
            }
        }
    }

    public override void Open(float time = 0.0f)
    {
        // base.Open receives 0 rather than the given time.
        base.Open(0.0f);

        FontSetting();
        // Reapplies the flag state and the favorite visibility, so changes made while closed take
        // effect on open.
        _buttonCtrl.SetBtnEnable(((eBtnFlg)_btnFlg == 0));

        _childInfo[(int)eChild.favo].gui.Hide(_favoHideFlow && !_favorite);
    }

    // 初期化
    protected override void Init()
    {
        base.Init();

        _fontInit = false;

        _btnFlg |= (int)(eBtnFlg.btnUse);
    }

    // 初期化
    protected override void Begin()
    {
        base.Begin();

        // Slot 0 is the favorite button; CguiDsDspDeck.IsPushFavorite reads this menu.
        _menuCtrl.InitSetBtnNum(1);
        _menuCtrl.SetBtnInfo(0, _childInfo[(int)eChild.favo].gui.GetButtonCtrl(), 0);
    }
}
