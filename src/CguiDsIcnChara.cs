/*
 * Shows one roster slot with a character icon, a god icon and a two-part combo effect. Begin
 * registers the god button as menu slot 0 and the character button as slot 1. CguiDsDspCharaAll
 * compares against these numbers to tell which icon was pushed or long-pressed. The combo flag is
 * stored and applied through UpdateEffect, both when it changes and again on every Open.
 */
using UnityEngine;

// 船選択キャラ（神）AEクラス
public class CguiDsIcnChara : CguiAe
{
    // 子の識別
    enum eChild
    {
        chara,
        god,
        combiFront,
        combiBack,

        num
    }

    // ボタン番号
    public enum eBtnIdx
    {
        god,
        chara,
        num,
    }

    /// <summary>
    /// Only an actual change triggers UpdateEffect; Open applies the stored value again, so a
    /// setting made while closed still shows.
    /// </summary>
    bool _combiEff;

    public void SetCombiEff( bool enable )
    {
        if (_combiEff != enable)
        {
            _combiEff = enable;
            UpdateEffect();
        }
    }

    // ボタンの使用
    public void SetBtnUse(bool use)
    {
        // Affects the god icon only; SetCharaBtnUse covers the character icon.
        CguiCoIcnGod _gui = (CguiCoIcnGod)(_childInfo[(int)eChild.god].gui);
        _gui.SetBtnUse(use);
    }

    public void SetCharaBtnUse(bool use)
    {
        CguiCoIcnChara _gui = (CguiCoIcnChara)(_childInfo[(int)eChild.chara].gui);
        _gui.SetBtnUse(use);
    }

    public void SetInputEnable(bool enable)
    {
        CguiCoIcnChara _charaIcon = (CguiCoIcnChara)(_childInfo[(int)eChild.chara].gui);
        CguiCoIcnGod _godIcon = (CguiCoIcnGod)(_childInfo[(int)eChild.god].gui);
        _godIcon.SetBtnEnable(enable);
        _charaIcon.SetBtnEnable(enable);
    }

    // キャラクター情報
    public void SetCharaInfo(int id, int lv, Sprite charaTex, Sprite element)
    {
        CguiCoIcnChara _gui = (CguiCoIcnChara)(_childInfo[(int)eChild.chara].gui);
        _gui.SetCharaInfo(id, lv, charaTex);
        _gui.SetElement(element);
    }

    // 神情報
    public void SetGodInfo(int lv, int rare, Sprite godTex, Sprite element, int godId)
    {
        CguiCoIcnGod _gui = (CguiCoIcnGod)(_childInfo[(int)eChild.god].gui);
        _gui.SetLevel(lv);
        _gui.SetRare(rare, true);
        _gui.SetGod(godTex, godId);
        _gui.SetElement(element);
    }

    public void SetElementSpr(Sprite element)
    {
        CguiCoIcnGod _gui = (CguiCoIcnGod)(_childInfo[(int)eChild.god].gui);
        _gui.SetElement(element);
    }

    public void SetGodRuiIcon(params Sprite[] ruiIcon)
    {
        CguiCoIcnGod _gui = (CguiCoIcnGod)(_childInfo[(int)eChild.god].gui);
        _gui.SetRuiIcon(ruiIcon);
    }

    // コンボのアイコンの描画
    void UpdateEffect()
    {
        if( _combiEff )
        {
            // The front and back parts are opened or closed together.
            _childInfo[(int)eChild.combiFront].gui.Open();
            _childInfo[(int)eChild.combiBack].gui.Open();
        }
        else
        {
            _childInfo[(int)eChild.combiFront].gui.Close();
            _childInfo[(int)eChild.combiBack].gui.Close();
        }
    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);
        UpdateEffect();
    }


    // 初期化
    protected override void Begin()
    {
        base.Begin();

        if (_menuCtrl != null)
        {
            // num is 2, with god at 0 and chara at 1; skipped when there is no menu controller.
            _menuCtrl.InitSetBtnNum((int)eBtnIdx.num);
            _menuCtrl.SetBtnInfo((int)eBtnIdx.god, _childInfo[(int)eChild.god].gui.GetButtonCtrl(), (int)eBtnIdx.god);
            _menuCtrl.SetBtnInfo((int)eBtnIdx.chara, _childInfo[(int)eChild.chara].gui.GetButtonCtrl(), (int)eBtnIdx.chara);
        }
    }
}
