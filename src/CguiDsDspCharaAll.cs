/*
 * Holds four character icon panels and routes per-slot data and input checks to them. The
 * index-taking setters return silently when the index is outside 0 to _charaNum - 1; otherwise
 * they cast that child to CguiDsIcnChara and forward. The push and press queries scan the slots in
 * order and return the first whose own menu reports the god button (slot 0) or the character
 * button (slot 1), or -1 when none does. The Clear methods use the same scan to clear that slot's
 * press.
 */
using UnityEngine;

// 船全体AEクラス
public class CguiDsDspCharaAll : CguiAe
{
    enum eChild
    {
        chara01,
        chara02,
        chara03,
        chara04,

        num,
    };

    /// <summary>
    /// Bounds both the loops and the index checks; the children are read at positions 0 to
    /// _charaNum - 1.
    /// </summary>
    protected int _charaNum = 4;

    public void SetInputEnable(bool enable)
    {
        // No index argument here; every slot below _charaNum is switched.
        for (int i = 0; i < _charaNum; i++)
        {
            CguiDsIcnChara _gui = (CguiDsIcnChara)(_childInfo[i].gui);
            _gui.SetInputEnable(enable);
        }
    }

    public void SetCombiEff(int index, bool enable)
    {
        if (index < 0 || index >= _charaNum)
        {
            return;
        }

        CguiDsIcnChara _gui = (CguiDsIcnChara)(_childInfo[index].gui);
        _gui.SetCombiEff(enable);
    }

    public void SetCharaInfo(int index, int id, int lv, Sprite charaTex, Sprite element)
    {
        if(index < 0 || index >= _charaNum)
        {
            return;
        }

        CguiDsIcnChara _gui = (CguiDsIcnChara)(_childInfo[index].gui);
        _gui.SetCharaInfo(id, lv, charaTex, element);
    }

    public void SetGodInfo(int index, int lv, int rare, Sprite godTex, Sprite element, int godId)
    {
        if (index < 0 || index >= _charaNum)
        {
            return;
        }
        CguiDsIcnChara _gui = (CguiDsIcnChara)(_childInfo[index].gui);
        _gui.SetGodInfo(lv, rare, godTex, element, godId);
    }

    public void SetElementSpr(int index, Sprite element)
    {
        if (index < 0 || index >= _charaNum)
        {
            return;
        }
        CguiDsIcnChara _gui = (CguiDsIcnChara)(_childInfo[index].gui);
        _gui.SetElementSpr(element);
    }

    public void SetRuiIcon(int index, params Sprite[] ruiIcon)
    {
        if (index < 0 || index >= _charaNum)
        {
            return;
        }
        CguiDsIcnChara _gui = (CguiDsIcnChara)(_childInfo[index].gui);
        _gui.SetGodRuiIcon(ruiIcon);
    }

    // 押下したキャラクター（神）
    public int GetPushChara()
    {
        int ans = -1;

        for (int i = 0; i < _charaNum; i++)
        {
            // Button 1 is the character icon in CguiDsIcnChara's slot order, and the lowest
            // matching slot wins; if slots 1 and 3 both report it, 1 is returned.
            if(_childInfo[i].gui.GetMenuCtrl().GetPushBtn() == 1)
            {
                ans = i;
                break;
            }
        }

        return ans;
    }

    // 押下したキャラクター（神）
    public int GetPressChara()
    {
        int ans = -1;

        for (int i = 0; i < _charaNum; i++)
        {
            if (_childInfo[i].gui.GetMenuCtrl().GetLongPressBtn() == 1)
            {
                ans = i;
                break;
            }
        }

        return ans;
    }

    public void ClearPressCharaBtn()
    {
        // Only the first long-pressed slot found is cleared; a later slot in the same state keeps
        // it.
        int btnIdx = GetPressChara();
        if (btnIdx != -1)
        {
            _childInfo[btnIdx].gui.GetMenuCtrl().ClearBtn(1);
        }
    }

    // 押下したキャラクター（神）
    public int GetPushGod()
    {
        int ans = -1;

        for (int i = 0; i < _charaNum; i++)
        {
            // Button 0 is the god icon in CguiDsIcnChara's slot order.
            if (_childInfo[i].gui.GetMenuCtrl().GetPushBtn() == 0)
            {
                ans = i;
                break;
            }
        }

        return ans;
    }

    // 押下したキャラクター（神）
    public int GetPressGod()
    {
        int ans = -1;

        for (int i = 0; i < _charaNum; i++)
        {
            if (_childInfo[i].gui.GetMenuCtrl().GetLongPressBtn() == 0)
            {
                ans = i;
                break;
            }
        }

        return ans;
    }

    public void ClearPressGodBtn()
    {
        int btnIdx = GetPressGod();
        if (btnIdx != -1)
        {
            _childInfo[btnIdx].gui.GetMenuCtrl().ClearBtn(0);
        }
    }
}
