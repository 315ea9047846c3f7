/*
 * Shows one deck as a name row, a character panel and a status panel, forwarding each setter to
 * the matching child cast as CguiDsDspDeckName, CguiDsDspCharaAll or CguiDsPrmStatus. Slot bounds
 * for the character setters are checked inside CguiDsDspCharaAll, which ignores indexes outside 0
 * to 3. Begin registers a single menu slot bound to the name row's button, and that is what a
 * parent reads when it checks this deck's own menu. The favorite check instead reads the name
 * row's menu, where the row registers its favorite button.
 */
using UnityEngine;

// 船AEクラス
public class CguiDsDspDeck : CguiAe
{
    /// <summary>
    /// Order of the three children; each cast below relies on its position holding that type.
    /// </summary>
    enum eChild
    {
        name,       // 名前
        charaAll,   // キャラクター全体
        status,     // ステータス表示
    };

    public enum eBtnIdx
    {
        name,
        num,
    };


    /// <summary>
    /// Turns input on or off for the name row and for all character icons together.
    /// </summary>
    public virtual void SetInputEnable(bool enable)
    {
        CguiDsDspCharaAll _charaAll = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
        CguiDsDspDeckName _deckName = (CguiDsDspDeckName)(_childInfo[(int)eChild.name].gui);
        _deckName.SetBtnEnable(enable);
        _charaAll.SetInputEnable(enable);
    }

    public void SetFavoHideFlow(bool hideFlow)
    {
        CguiDsDspDeckName _gui = (CguiDsDspDeckName)(_childInfo[(int)eChild.name].gui);
        _gui.SetFavoHideFlow(hideFlow);
    }

    // 押したかの判定
    public bool IsPushFavorite()
    {
        bool ans = false;

        // The name row registers its favorite button as slot 0, so any value other than -1 means
        // the favorite was pushed; a missing menu counts as not pushed.
        CmenuCtrl menuCtrl = _childInfo[(int)eChild.name].gui.GetMenuCtrl();
        if (menuCtrl != null)
        {
            if (menuCtrl.GetPushBtn() != -1)
            {
                ans = true;
            }
        }

        return ans;
    }

    public void InitSetConfirm(bool confirm)
    {
        CguiDsPrmStatus _gui = (CguiDsPrmStatus)(_childInfo[(int)eChild.status].gui);
        _gui.InitUseConfirm(confirm);
    }

    // 名前を設定
    public void SetDeckName(string name)
    {
        CguiDsDspDeckName _gui = (CguiDsDspDeckName)(_childInfo[(int)eChild.name].gui);
        _gui.SetName(name);
    }

    // メイン船に設定
    public void SetDeckMain(bool main)
    {
        CguiDsDspDeckName _gui = (CguiDsDspDeckName)(_childInfo[(int)eChild.name].gui);
        _gui.SetFavo(main);
    }

    public void SetCombiEff(int index, bool enable)
    {
        CguiDsDspCharaAll _gui = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
        _gui.SetCombiEff(index, enable);
    }
    public void SetCharaInfo(int index, int id, int lv, Sprite charaTex, Sprite element)
    {
        // キャラクター
        {
            CguiDsDspCharaAll _gui = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
            _gui.SetCharaInfo(index, id, lv, charaTex, element);
        }
    }

    public void SetGodInfo(int index, int lv, int rare, Sprite godTex, Sprite element, int godId)
    {
        // キャラクター
        {
            CguiDsDspCharaAll _gui = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
            _gui.SetGodInfo(index, lv, rare, godTex, element, godId);
        }
    }

    public void SetSumStatusInfo(int hp, int defence, int luck)
    {
        CguiDsPrmStatus _gui = (CguiDsPrmStatus)(_childInfo[(int)eChild.status].gui);
        _gui.SetSumStatusInfo(hp, defence, luck);
    }

    public void SetAtkStatusInfo(int index, int shotAtk, int shotElem, int rotAtk, int rotElem, int throwAtk, int throwElem, Sprite element)
    {
        {
            CguiDsPrmStatus _gui = (CguiDsPrmStatus)(_childInfo[(int)eChild.status].gui);
            _gui.SetAtkStatusInfo(index, shotAtk, shotElem, rotAtk, rotElem, throwAtk, throwElem, element);
        }
    }

    /// <summary>
    /// Hands out the status panel itself so callers can reach methods this class does not forward.
    /// </summary>
    public CguiDsPrmStatus GetAtkClass()
    {
        CguiDsPrmStatus _gui = (CguiDsPrmStatus)(_childInfo[(int)eChild.status].gui);
        return _gui;
    }

    public void SetStatusDspIdx(int dspIdx)
    {
        CguiDsPrmStatus _gui = (CguiDsPrmStatus)(_childInfo[(int)eChild.status].gui);
        _gui.SetDspIdx(dspIdx);
    }

    /// <summary>
    /// The same element sprite goes to both the character slot and the status panel for this index.
    /// </summary>
    public void SetElementSpr(int index, Sprite spr)
    {
        {
            CguiDsDspCharaAll _gui = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
            _gui.SetElementSpr(index, spr);
        }

        {
            CguiDsPrmStatus _gui = (CguiDsPrmStatus)(_childInfo[(int)eChild.status].gui);
            _gui.SetElementSpr(index, spr);
        }
    }

    public void SetRuiIcon(int index, params Sprite[] ruiIcon)
    {
        CguiDsDspCharaAll _gui = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
        _gui.SetRuiIcon(index, ruiIcon);
    }

    // 押下したキャラクター（神）
    public int GetPushChara()
    {
        CguiDsDspCharaAll _gui = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
        return _gui.GetPushChara();
    }

    // 押下したキャラクター（神）
    public int GetPressChara()
    {
        CguiDsDspCharaAll _gui = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
        return _gui.GetPressChara();
    }

    public void ClearPressCharaBtn()
    {
        CguiDsDspCharaAll _gui = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
        _gui.ClearPressCharaBtn();
    }

    // 押下したキャラクター（神）
    public int GetPushGod()
    {
        CguiDsDspCharaAll _gui = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
        return _gui.GetPushGod();
    }

    // 押下したキャラクター（神）
    public int GetPressGod()
    {
        CguiDsDspCharaAll _gui = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
        return _gui.GetPressGod();
    }

    public void ClearPressGodBtn()
    {
        CguiDsDspCharaAll _gui = (CguiDsDspCharaAll)(_childInfo[(int)eChild.charaAll].gui);
        _gui.ClearPressGodBtn();
    }

    /// <summary>
    /// Forwards to the name row's SetBtnUse, which clears or sets its btnUse blocking flag.
    /// </summary>
    public void SetNameBtnUse( bool use)
    {
        CguiDsDspDeckName _gui = (CguiDsDspDeckName)(_childInfo[(int)eChild.name].gui);
        _gui.SetBtnUse(use);
    }

    // 初期化
    protected override void Begin()
    {
        base.Begin();

        // One slot, 0, for the name button; CguiDsDspAll.IsPushNameBtn reads this menu when the
        // child it checks is a deck.
        _menuCtrl.InitSetBtnNum(1);
        _menuCtrl.SetBtnInfo(0, _childInfo[(int)eChild.name].gui.GetButtonCtrl(), 0);
    }
}
