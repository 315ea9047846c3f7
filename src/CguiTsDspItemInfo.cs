/*
 * Shows one item entry: an icon child, text fields for item, name and a day and time pair, and a
 * buy button. The item setters hand their values to the icon child, text goes through SetFontText,
 * and Begin registers the single buy button, sets its sprite and styles all six fonts through
 * FontSetting. The date label and colon get fixed text in FontSetting, so SetPresentStr fills only
 * the other four.
 */
using UnityEngine;

public class CguiTsDspItemInfo : CguiAe
{

    public CguiTsDspItemInfo() : base() { }

    public enum eBtnIdx
    {
        buy,
    };

    private enum eBuyLayer
    {
        btn,

        num,
    };

    private enum eBuySprite
    {
        gett,

        num,
    };

    private enum eFont
    {
        item,
        name,
        date,
        colon,      //     :
        day,
        time,

        num,
    };

    private enum eChild
    {
        item,

        buy,
    };

    public void SetPresentStr(string item, string name, string day, string time)
    {
        // Each text goes to the font object whose index matches its eFont entry.
        SetFontText((int)eFont.item, item);
        SetFontText((int)eFont.name, name);
        SetFontText((int)eFont.day, day);
        SetFontText((int)eFont.time, time);
        return;
    }
    public void SetItemType(CguiCoIcnAll.eIconType type)
    {
        CguiCoIcnAll icon = (_childInfo[(int)eChild.item].gui as CguiCoIcnAll);

        icon.SetIconType(type);
        return;
    }
    public void SetItem(long masterId,Sprite sp)
    {
        CguiCoIcnAll icon = (_childInfo[(int)eChild.item].gui as CguiCoIcnAll);

        icon.SetMainIcon(sp, masterId);
        return;
    }
    public void SetSubIcon(Sprite subSp)
    {
        CguiCoIcnAll icon = (_childInfo[(int)eChild.item].gui as CguiCoIcnAll);

        icon.SetSubIcon(subSp);
    }
    public void SetItemNum(int num)
    {
        CguiCoIcnAll icon = (_childInfo[(int)eChild.item].gui as CguiCoIcnAll);

        icon.SetItemNum(num);
        return;
    }
    public void SetItemStarNum(int num)
    {
        CguiCoIcnAll icon = (_childInfo[(int)eChild.item].gui as CguiCoIcnAll);
        icon.SetItemStarNum(num);
    }

    public void SetItemLv(int lv)
    {
        CguiCoIcnAll icon = (_childInfo[(int)eChild.item].gui as CguiCoIcnAll);

        icon.SetItemLv(lv);
        return;
    }

    //     文字表示
    private void SetFontText(int fontIdx, string str)
    {
        // Indexes outside 0 to 5, the six eFont entries, are ignored.
        if (fontIdx < 0 || fontIdx >= (int)eFont.num)
            return;

        CfontObject fo = _fontCtrl.GetFontObject(fontIdx);
        fo.SetText(str);
        return;
    }

    /// <summary>
    /// Item and name use size 18, the date label and colon 16, day and time 14; all are white and
    /// left-anchored except the centered colon.
    /// </summary>
    protected void FontSetting()
    {
       
        CfontObject fo = _fontCtrl.GetFontObject((int)eFont.item);
        fo.SetFontSize(18f);
        fo.SetColor(Color.white);
        fo.SetAnchor(eFontAnchor.ml);
     
        fo = _fontCtrl.GetFontObject((int)eFont.name);
        fo.SetFontSize(18f);
        fo.SetColor(Color.white);
        fo.SetAnchor(eFontAnchor.ml);
   
        fo = _fontCtrl.GetFontObject((int)eFont.date);
        fo.SetFontSize(16f);
        fo.SetColor(Color.white);
        fo.SetAnchor(eFontAnchor.ml);
        fo.SetText("期限");
    
        fo = _fontCtrl.GetFontObject((int)eFont.colon);
        fo.SetFontSize(16f);
        fo.SetColor(Color.white);
        fo.SetAnchor(eFontAnchor.mc);
        fo.SetText(Cserver.GetMasterTextText(13));
    
        fo = _fontCtrl.GetFontObject((int)eFont.day);
        fo.SetFontSize(14f);
        fo.SetColor(Color.white);
        fo.SetAnchor(eFontAnchor.ml);
   
        fo = _fontCtrl.GetFontObject((int)eFont.time);
        fo.SetFontSize(14f);
        fo.SetColor(Color.white);
        fo.SetAnchor(eFontAnchor.ml);

        return;
    }

    protected override void Begin()
    {
        base.Begin();
        // One button, buy, with id 0.
        _menuCtrl.InitSetBtnNum(1);
        _menuCtrl.SetBtnInfo((int)eBtnIdx.buy, _childInfo[(int)eChild.buy].gui.GetButtonCtrl(), (int)eBtnIdx.buy);

        CguiChangeSprite ccs = (_childInfo[(int)eChild.buy].gui as CguiChangeSprite);
        ccs.SetSprite((int)eBuyLayer.btn, (int)eBuySprite.gett);

        FontSetting();
        return;
    }

}
