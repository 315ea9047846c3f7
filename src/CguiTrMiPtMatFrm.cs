/*
 * One row of the material list: a plus button, a minus button, an item icon and four text fields
 * for name, current count, separator and maximum. Begin registers the two buttons and styles the
 * text. GetPush reports what was pressed, and a long press takes priority over a plain press.
 * SetNotItem turns the row into an empty placeholder by blanking the text and hiding and disabling
 * the icon and buttons.
 */
using UnityEngine;

public class CguiTrMiPtMatFrm : CguiAe
{
    /// <summary>
    /// Several names share values: btn_plus and btn_start are child 0, btn_minus is child 1, and
    /// icon_item shares 2 with btn_end, so btn_num counts two buttons.
    /// </summary>
    private enum eChild
    {
        btn_start = 0,
        btn_plus = 0,
        btn_minus = 1,
        btn_end = 2,
        icon_item = 2,
        num = 3,
        btn_num = 2,
    }

    public enum eFont
    {
        mat_name = 0,
        mat_now,
        mat_slash,
        mat_max,
        num
    }

    public enum eBtn
    {
        plus = 0,
        minus,
        pressPlus,
        pressMinus,
        num
    }

    public CguiTrMiPtMatFrm() { ; }

    public int GetPush()
    {
        int push = -1;

        // A long press on plus (0) or minus (1) is reported as pressPlus (2) or pressMinus (3), so
        // callers can tell held presses from taps.
        push = _menuCtrl.GetLongPressBtn();
        switch (push)
        {
            case (int)eBtn.plus:
                { push = (int)eBtn.pressPlus; } break;
            case (int)eBtn.minus:
                { push = (int)eBtn.pressMinus; } break;
            default: break;
        }
        // The plain push is checked only when no long press was found, and it returns 0 or 1
        // straight from the button ids set in Begin.
        if (push == -1)
        { push = _menuCtrl.GetPushBtn(); }

        return push;
    }

    public void SetText(eFont font, string text)
    {
        CfontObject frm = _fontCtrl.GetFontObject((int)font);
        frm.SetText(text);
    }

    public void SetIcon( Sprite tex ,int itemId )
    {
        CguiChangeSprite icon = _childInfo[(int)eChild.icon_item].gui as CguiChangeSprite;

        // Layer 0 of the icon child receives the item sprite at scale 1.
        CmenuUtility.SettingTexOffsetItem(icon.GetLayer(0), tex, itemId, 1f, 1f);
    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);
    }
    protected override void Init()
    {
        base.Init();
    }

    public void SetNotItem()
    {
        int dix = 0;

        CguiChangeSprite icon = _childInfo[(int)eChild.icon_item].gui as CguiChangeSprite;
        icon.SetSprite(0, null);

        // Walks all four fields: the name field gets master text 391, and the count and separator
        // fields are emptied.
        for (dix = 0; dix < (int)eFont.num; dix++)
        {
            CfontObject frm = _fontCtrl.GetFontObject(dix);
            
            if(dix != (int)eFont.mat_name)
            {
                frm.SetText(string.Empty);
            }
            else
            {
                frm.SetText(Cserver.GetMasterTextText(391L));
            }
        }

        _childInfo[(int)eChild.icon_item].gui.Hide(true);
        // Both buttons are hidden and also disabled, so an empty row cannot report a push.
        _childInfo[(int)eChild.btn_minus].gui.Hide(true);
        _childInfo[(int)eChild.btn_minus].gui.GetButtonCtrl().SetBtnEnable(false);
        _childInfo[(int)eChild.btn_plus].gui.Hide(true);
        _childInfo[(int)eChild.btn_plus].gui.GetButtonCtrl().SetBtnEnable(false);
    }
        // 開始処理
    protected override void Begin()
    {
        base.Begin();
        _menuCtrl.InitSetBtnNum((int)eChild.btn_num);
        
        for ( int dix = 0 ; dix < (int)eChild.btn_num ; dix++ )
        { _menuCtrl.SetBtnInfo(dix, _childInfo[dix].gui.GetButtonCtrl(), dix); }

        //TEXTデータベースの値を設定
        for (int dix = 0; dix < _fontCtrl.GetFontCount(); dix++)
        {
            CfontObject frm = _fontCtrl.GetFontObject(dix);

            // Every field is size 24 and white; the anchors then set a centered separator, a
            // left-aligned name and right-aligned counts.
            frm.SetFontSize(24);
            frm.SetColor(Color.white);
            if (dix == (int)eFont.mat_slash)
            {
                frm.SetAnchor(eFontAnchor.mc);
                frm.SetText(Cserver.GetMasterTextText(14L));
            }
            else if (dix == (int)eFont.mat_name)
            {
                frm.SetAnchor(eFontAnchor.ml);
            }
            else
            {
                frm.SetAnchor(eFontAnchor.mr);
            }
        }
        // Both buttons, minus (child 1) and plus (child 0), get the same 0.75 barrage interval.
        _childInfo[1].gui.GetButtonCtrl().SetBarrageInterval( 0.75f );
        _childInfo[0].gui.GetButtonCtrl().SetBarrageInterval( 0.75f );
    }


}
