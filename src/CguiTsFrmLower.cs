/*
 * Runs the lower frame of a paged list. SetPageIdx writes the page as now, master text 14 and max
 * in its one font, stores both numbers and updates the arrow buttons. Arrows are enabled or hidden
 * from the stored page position, which Open also reapplies, and Open always hides and disables the
 * bulk button. Begin gives the bulk and end children their own sprites on the same button layer
 * and styles the page font.
 */
using UnityEngine;

public class CguiTsFrmLower:CguiMenuBase
{
    int _now;
    int _max;

	public CguiTsFrmLower():base(){}

    public enum eBtnIdx
    {
        arrow_r,
        arrow_l,
        bulk,
        end,

        num,
    };

    private enum eFont
    {
        page,

        num,
    }

    private enum eChild
    {
        arrow_r,
        arrow_l,
        bulk,
        end,

        num,
    };
    private enum eEndBtnLayer
    {
        btn,
        num,
    };
    private enum eEndBtnSprite
    {
        end,
        bulk,
        num,
    };

    public void SetPageIdx(int now,int max)
    {
        string str = now.ToString() + Cserver.GetMasterTextText(14) + max.ToString();

        SetFontText(0, str);

        _now = now;
        _max = max;
        UpdateArrow();
        return;
    }

    //     矢印ボタン調整
    private void UpdateArrow()
    {
        // Page 1 of 3 disables left only, 3 of 3 disables right only, 2 of 3 enables both, and 1
        // of 1 disables and hides both. Before any SetPageIdx both values are 0, so right is
        // disabled and left enabled.
        bool r_on = true;
        bool l_on = true;
        bool hide = false;
        if (_now == 1 && _max == 1)
        {
            hide = true;
            r_on = false;
            l_on = false;
        }
        if (_now == 1)
        {
            l_on = false;
        }
        if (_now == _max)
        {
            r_on = false;
        }
        // A child without a button controller is skipped here but is still hidden or shown below.
        CbuttonCtrl bc = _childInfo[(int)eChild.arrow_l].gui.GetButtonCtrl();
        if (bc != null)
        {
            bc.SetBtnEnable(l_on);
        }

        bc = _childInfo[(int)eChild.arrow_r].gui.GetButtonCtrl();
        if (bc != null)
        {
            bc.SetBtnEnable(r_on);
        }
        _childInfo[(int)eChild.arrow_l].gui.Hide(hide);
        _childInfo[(int)eChild.arrow_r].gui.Hide(hide);
    }

    private void SetFontText(int idx, string str)
    {
        CfontObject fo = _fontCtrl.GetFontObject(idx);
        fo.SetText(str);
        return;
    }

    public override void Open(float time = 0)
    {
        base.Open(time);
        UpdateArrow();
        _childInfo[(int)eChild.bulk].gui.Hide(true);
        _childInfo[(int)eChild.bulk].gui.GetButtonCtrl().SetBtnEnable(false);
        return;
    }

    protected override void Begin()
    {
        base.Begin();
        CguiChangeSprite ccsObj = (_childInfo[(int)eChild.bulk].gui as CguiChangeSprite);
        ccsObj.SetSprite((int)eEndBtnLayer.btn, (int)eEndBtnSprite.bulk);
        ccsObj = (_childInfo[(int)eChild.end].gui as CguiChangeSprite);
        ccsObj.SetSprite((int)eEndBtnLayer.btn, (int)eEndBtnSprite.end);

        // Font
        CfontObject fo = _fontCtrl.GetFontObject((int)eFont.page);
        fo.SetFontSize(16);
        fo.SetColor(Color.white);
        fo.SetAnchor(eFontAnchor.mc);

        return;
    }


}
