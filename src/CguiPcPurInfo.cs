/*
 * Drives one purchase row of the scrolling shop list: it writes name, price, explanation, item
 * icon and count into font objects and child GUIs found through the eChild and eFont indices, and
 * it runs the add and sub quantity buttons and the limited or remaining-count badge. Begin
 * registers the buy, add and sub buttons with _menuCtrl and styles the fonts, so it has to run
 * before any setter that touches _menuCtrl. SetPlusBtn and SetStamp record visibility in _add,
 * _sub and _stamp, and Open reapplies those flags after base.Open. CguiPcPurchasePt calls these
 * setters each time it rebinds this row to another entry.
 */
using UnityEngine;
using CyneLix;

//--------------------------------------------------------------
//    購入情報[CguiPcPurInfo]
//--------------------------------------------------------------
public class CguiPcPurInfo : CguiAe
{
    // 定数
    private enum eChild
    {
        /// <summary>
        /// These values index _childInfo, so their order has to match the child order of the GUI
        /// asset.
        /// </summary>
        gentei,
        nokori,
        update,
        stamp,
        item,
        btn,
        add,
        sub,
    }

    private enum eFont
    {
        /// <summary>
        /// These values are passed to _fontCtrl.GetFontObject. explain1 and explain2 must stay
        /// adjacent, because SetExplain addresses them as explain1 + 0 and explain1 + 1.
        /// </summary>
        name,
        price,
        money,
        val,
        explain1,
        explain2,
    }

    private enum eLayer
    {
        /// <summary>
        /// Passed through ConvLayerIdx to address layers of _ae. SetBonus uses bonus and Begin uses
        /// nokori.
        /// </summary>
        bonus,
        nokori,
        add,
        sub,
    }


    public enum eBtn
    {
        buy,    //!<購入ボタン
        add,    //!<加算ボタン
        sub,    //!<減算ボタン
        /// <summary>
        /// Count of buttons, given to InitSetBtnNum in Begin. Keep it after the real buttons.
        /// </summary>
        num,    //!<数値
    }
    
    
    /// <summary>
    /// Last value given to SetStamp. Open uses it to show or hide the stamp child again.
    /// </summary>
    private bool _stamp;

    /// <summary>
    /// True while SetPlusBtn has left the add button shown and enabled. Open reapplies this state.
    /// </summary>
    private bool _add;

    /// <summary>
    /// True while SetPlusBtn has left the sub button shown and enabled. Open reapplies this state.
    /// </summary>
    private bool _sub;

    /// <summary>
    /// Horizontal shift of the yen sign for each digit the price is short of four. For a
    /// three-digit price, SetValue places the sign at (4 - 3) * 13.5 = 13.5.
    /// </summary>
    private const float cValOfs = 13.5f;


    // プロパティ
    public float playBackPos
    {
        get { return _ae.PlaybackPos; }
    }

    /// <summary>
    /// 説明文設定
    /// </summary>
    /// <param name="explain"></param>
    public void SetExplain(string explain)
    {
        //説明文を無効の時、文字を削除
        if (explain == null)
        {
            // A null explanation becomes empty. It splits into one empty line and so clears both
            // explanation fields.
            explain = string.Empty;
        }
        // Only the first two lines are shown. For "A\nB\nC", explain1 gets A, explain2 gets B, and
        // C is dropped. A single line clears explain2.
        string[] ex = explain.Split('\n');
        for (int ii = 0; ii < 2; ii++)
        {
            CfontObject fontObj = _fontCtrl.GetFontObject((int)eFont.explain1 + ii);
            if (fontObj != null)
            {
                if (ii < ex.Length)
                {
                    fontObj.SetText(ex[ii]);
                }
                else
                {
                    fontObj.SetText(string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// 押下設定
    /// </summary>
    /// <param name="enabled"></param>
    public void SetBtnEnabled(bool enabled)
    {
        // Controls only whether the buy button reacts to input. The grey look is set separately by
        // SetEnable.
        _childInfo[(int)eChild.btn].gui.GetButtonCtrl().SetBtnEnable(enabled);
    }

    /// <summary>
    /// アイテム有効設定
    /// </summary>
    /// <param name="enabled"></param>
    public void SetEnable(bool enabled)
    {
        // Only tints the buy button child: white when enabled, half grey otherwise. Input is left
        // to SetBtnEnabled.
        if (enabled)
        {
            _childInfo[(int)eChild.btn].gui.SetMasterColor(Color.white);
        }
        else
        {
            _childInfo[(int)eChild.btn].gui.SetMasterColor(new Color(0.5f, 0.5f, 0.5f));
        }
    }

    /// <summary>
    /// プラスボタン設定
    /// </summary>
    public void SetPlusBtn(bool btn,int multipl, int nokori)
    {
        // The checks run in order, and later ones override earlier ones. btn off hides both
        // buttons, a multiplier of 1 hides sub, a multiplier of 9 or at the stock limit hides add,
        // and zero stock hides both. Example: btn true, multipl 3, nokori 3 shows sub and hides
        // add. With nokori -1 and multipl 5, both stay shown.
        if (!btn)
        {
            _childInfo[(int)eChild.add].gui.Hide(true);
            _childInfo[(int)eChild.sub].gui.Hide(true);
            _menuCtrl.SetBtnEnable((int)eBtn.add, false);
            _menuCtrl.SetBtnEnable((int)eBtn.sub, false);

            _add = false;
            _sub = false;
        }

        if (multipl == 1)
        {
            _menuCtrl.ClearBtnAll();

            _childInfo[(int)eChild.sub].gui.Hide(true);
            _menuCtrl.SetBtnEnable((int)eBtn.sub, false);

            _sub = false;
        }
        else if (btn)
        {
            _childInfo[(int)eChild.sub].gui.Hide(false);
            _childInfo[(int)eChild.sub].gui.Play(0, 0f);
            _menuCtrl.SetBtnEnable((int)eBtn.sub, true);
            _sub = true;
        }

        // 9 is the upper bound for the multiplier here. A positive nokori lowers that bound to the
        // remaining stock.
        if (multipl == 9 || (nokori > 0 && multipl >= nokori))
        {
            _menuCtrl.ClearBtnAll();

            _childInfo[(int)eChild.add].gui.Hide(true);
            _menuCtrl.SetBtnEnable((int)eBtn.add, false);

            _add = false;
        }
        else if (btn)
        {
            _childInfo[(int)eChild.add].gui.Hide(false);
            _childInfo[(int)eChild.add].gui.Play(0, 0f);
            _menuCtrl.SetBtnEnable((int)eBtn.add, true);
            _add = true;
        }

        // Zero stock overrides everything above. A negative nokori skips this block and leaves the
        // buttons as the earlier checks set them.
        if(nokori == 0)
        {
            _childInfo[(int)eChild.add].gui.Hide(true);
            _childInfo[(int)eChild.sub].gui.Hide(true);
            _menuCtrl.SetBtnEnable((int)eBtn.add, false);
            _menuCtrl.SetBtnEnable((int)eBtn.sub, false);

            _add = false;
            _sub = false;

            //ボタン×
            _menuCtrl.ClearBtnAll();
        }

    }

    /// <summary>
    /// 再生位置取得
    /// </summary>
    /// <returns></returns>
    public float GetPlayBackPos(bool limit)
    {
        float ret = 0f;
        // Both children must be CguiChangeSprite. Any other type makes the cast null, and the
        // PlaybackPos read then throws.
        CguiChangeSprite limitNum = (_childInfo[(int)eChild.gentei].gui as CguiChangeSprite);
        CguiChangeSprite nokoriNum = (_childInfo[(int)eChild.nokori].gui as CguiChangeSprite);
        if (limit)
        {
            // Returns the animation position of the limited badge when limit is true, and of the
            // remaining-count badge otherwise. UpdateInfo uses this value to start another row's
            // badge at the same point.
            ret = limitNum.GetAe().PlaybackPos;
        }
        else
        {
            ret = nokoriNum.GetAe().PlaybackPos;
        }
        return ret;
    }

    /// <summary>
    /// 有効切替、再生
    /// </summary>
    /// <param name="limit"></param>
    public void ChangeDisp(bool limit, float playbackpos)
    {
        CguiChangeSprite limitNum = (_childInfo[(int)eChild.gentei].gui as CguiChangeSprite);
        CguiChangeSprite nokoriNum = (_childInfo[(int)eChild.nokori].gui as CguiChangeSprite);
        // Shows exactly one of the two badges: the limited one when limit is true, otherwise the
        // remaining-count one. Only the shown badge is replayed, from playbackpos.
        limitNum.SetLayerActive(0,limit);
        nokoriNum.SetLayerActive(0,!limit);

        if (limit)
        {
            limitNum.Play(0, playbackpos);
        }
        else
        {
            nokoriNum.Play(0, playbackpos);
        }
    }

    /// <summary>
    /// 限定・残り有効
    /// </summary>
    /// <param name="active"></param>
    public void SetActiveLimit(bool active,float playbackpos)
    {
        CguiChangeSprite limitNum = (_childInfo[(int)eChild.gentei].gui as CguiChangeSprite);
        // Toggles only the limited badge layer. The remaining-count badge is switched by
        // SetNokori.
        limitNum.SetLayerActive(0, active);
    }

    /// <summary>
    /// 残り数設定
    /// </summary>
    /// <param name="val"></param>
    public void SetNokori(int val,float playbackpos)
    {
        bool active = true;
        // A negative count hides the remaining-count badge. The number is still written to the
        // widget.
        if (val < 0)
        {
            active = false;
        }

        CguiChangeSprite nokori = (_childInfo[(int)eChild.nokori].gui as CguiChangeSprite);
        nokori.SetLayerActive(0, active);


        // The number widget must sit at child 0 of child 0 of the nokori sprite, or one of the
        // casts yields null.
        CguiNumberBase nokoriNum = (nokori.GetChild(0) as CguiParent).GetChild(0) as CguiNumberBase;
        nokoriNum.SetValue(val, 0f);

    }

    public virtual void SetItem(Sprite sp)
    {
        CguiCoItemSet item = (_childInfo[(int)eChild.item].gui as CguiCoItemSet);

        // The icon is always set at index 0 with the mat category.
        item.SetItem(sp,0, eItemCategory.mat);
    }

    public void SetItemNum(int num)
    {
        CguiCoItemSet item = (_childInfo[(int)eChild.item].gui as CguiCoItemSet);
        item.SetValue(num, false);
    }

    /// <summary>
    /// ボーナス表示
    /// </summary>
    /// <param name="bonus"></param>
    public void SetBonus(bool bonus)
    {
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.bonus), bonus);
    }

    /// <summary>
    /// 表示名
    /// </summary>
    /// <param name="str"></param>
    public void SetName(string str)
    {
        // A null name leaves the current text unchanged.
        if (str != null)
        {
            CfontObject fontObj = _fontCtrl.GetFontObject((int)eFont.name);
            fontObj.SetText(str);
        }
    }

    /// <summary>
    /// 購入金額
    /// </summary>
    /// <param name="value"></param>
    public void SetValue(int value, bool purchase, bool en = false)
    {
        // A zero price returns early, leaving all price fonts unchanged.
        if (value == 0)
        {
            return;
        }

        CfontObject valFont = _fontCtrl.GetFontObject((int)eFont.val);

        if (purchase)
        {
            CfontObject yenFont = _fontCtrl.GetFontObject((int)eFont.money);
            // Moves the yen sign right by cValOfs for each digit the price is short of four. 1200
            // gives 0, 500 gives 13.5, and 80 gives 27.
            float ofs = (4 - value.ToString("D").Length) * cValOfs;
            Vector3 pos = yenFont.transform.localPosition;
            pos.x = ofs;
            yenFont.transform.localPosition = pos;

            yenFont.SetText("￥");

            CfontObject moneyFont = _fontCtrl.GetFontObject((int)eFont.price);
            moneyFont.SetText(Cserver.GetMasterTextText(112));

            valFont.SetText(value.ToString());
        }
        else
        {
            // Non-purchase rows show no yen sign. en selects either the 虹玉 label with a 個 suffix,
            // or no label with an エン suffix.
            CfontObject yenFont = _fontCtrl.GetFontObject((int)eFont.money);
            yenFont.SetText(string.Empty);

            CfontObject moneyFont = _fontCtrl.GetFontObject((int)eFont.price);
            if(!en)
            { 
                moneyFont.SetText("虹玉");
            }
            else
            {
                moneyFont.SetText(string.Empty);
            }
            string str = value.ToString();
            if (!en)
            { 
                str += "個";
            }
            else
            {
                str += "エン";
            }
            valFont.SetText(str);
        }
    }

    /// <summary>
    /// 購入済みポップ再生
    /// </summary>
    public void PlayStamp(float playBackPos)
    {
        _childInfo[(int)eChild.stamp].gui.Play(0, playBackPos);
    }

    /// <summary>
    /// 購入済みポップ再生開始
    /// </summary>
    public void WaitStamp()
    {
    }

    /// <summary>
    /// 購入済：初期設定
    /// </summary>
    public void SetStamp(bool stamp)
    {
        // Setting the stamp shows it and replays it from the start. Either way, the choice is kept
        // in _stamp for Open.
        if (stamp)
        {
            _childInfo[(int)eChild.stamp].gui.Hide(false);
            _childInfo[(int)eChild.stamp].gui.Play(0,0f);
        }
        else
        {
            _childInfo[(int)eChild.stamp].gui.Hide(true);
        }
        _stamp = stamp;
    }

    /// <summary>
    /// 開く
    /// </summary>
    /// <param name="time"></param>
    public override void Open(float time = 0f)
    {
        CguiCoItemSet item = (_childInfo[(int)eChild.item].gui as CguiCoItemSet);
        item.SetNotActive();

        base.Open(time);

        // These run after base.Open, so the stored _stamp, _add and _sub states decide what stays
        // visible. The update child is always hidden on open.
        _childInfo[(int)eChild.stamp].gui.Hide(!_stamp);
        _childInfo[(int)eChild.update].gui.Hide(true);
        _childInfo[(int)eChild.add].gui.Hide(!_add);
        _childInfo[(int)eChild.sub].gui.Hide(!_sub);
        _menuCtrl.SetBtnEnable((int)eBtn.add, _add);
        _menuCtrl.SetBtnEnable((int)eBtn.sub, _sub);
        // The shown buttons replay from position 0, as they do in SetPlusBtn.
        if (_add) { _childInfo[(int)eChild.add].gui.Play(0, 0f); }
        if (_sub) { _childInfo[(int)eChild.sub].gui.Play(0, 0f); }
    }

    /// <summary>
    /// 初期化
    /// </summary>
	protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// 始動
    /// </summary>
	protected override void Begin()
    {
        base.Begin();

        // Button indices follow eBtn, so later _menuCtrl.SetBtnEnable((int)eBtn.add, ...) calls
        // reach the add child.
        _menuCtrl.InitSetBtnNum((int)eBtn.num);
        _menuCtrl.SetBtnInfo((int)eBtn.buy, _childInfo[(int)eChild.btn].gui.GetButtonCtrl(), 0);
        _menuCtrl.SetBtnInfo((int)eBtn.add, _childInfo[(int)eChild.add].gui.GetButtonCtrl(), 1);
        _menuCtrl.SetBtnInfo((int)eBtn.sub, _childInfo[(int)eChild.sub].gui.GetButtonCtrl(), 2);

        CguiChangeSprite addBtn = (_childInfo[(int)eChild.sub].gui as CguiChangeSprite);
        addBtn.SetSprite(0, 1);

        _ae.SetLayerPosition(ConvLayerIdx((int)eLayer.nokori), new Vector3(0f, 0f, -15f));

        // FontSetting is virtual, so a derived row can restyle its fonts after the buttons are
        // registered.
        FontSetting();
    }

    /// <summary>
    /// All six fonts share the same one-pixel outline offset, outline colour and alpha reflection.
    /// They differ in size and anchor: val is anchored middle-right and the rest middle-left.
    /// </summary>
    protected virtual void FontSetting()
    {
        CfontObject nameFont = _fontCtrl.GetFontObject((int)eFont.name);
        nameFont.SetFontSize(16f);
        nameFont.SetAnchor(eFontAnchor.ml);
        nameFont.SetOutline(true);
        nameFont.SetOutlineOffset(new Vector2(1f, 1f));
        nameFont.SetOutlineColor(new Color(0f, 10f.ToFloatColor(), 63f.ToFloatColor()));
        nameFont.SetAlphaReflection(true);

        CfontObject priceFont = _fontCtrl.GetFontObject((int)eFont.price);
        priceFont.SetFontSize(18f);
        priceFont.SetAnchor(eFontAnchor.ml);
        priceFont.SetOutline(true);
        priceFont.SetOutlineOffset(new Vector2(1f, 1f));
        priceFont.SetOutlineColor(new Color(0f, 10f.ToFloatColor(), 63f.ToFloatColor()));//000A3F
        priceFont.SetAlphaReflection(true);
        
        CfontObject moneyFont = _fontCtrl.GetFontObject((int)eFont.money);
        moneyFont.SetFontSize(18f);
        moneyFont.SetAnchor(eFontAnchor.ml);
        moneyFont.SetOutline(true);
        moneyFont.SetOutlineOffset(new Vector2(1f, 1f));
        moneyFont.SetOutlineColor(new Color(0f, 10f.ToFloatColor(), 63f.ToFloatColor()));
        moneyFont.SetAlphaReflection(true);
        
        CfontObject valFont = _fontCtrl.GetFontObject((int)eFont.val);
        valFont.SetFontSize(16f);
        valFont.SetAnchor(eFontAnchor.mr);
        valFont.SetOutline(true);
        valFont.SetOutlineOffset(new Vector2(1f, 1f));
        valFont.SetOutlineColor(new Color(0f, 10f.ToFloatColor(), 63f.ToFloatColor()));
        valFont.SetAlphaReflection(true);

        CfontObject explain1 = _fontCtrl.GetFontObject((int)eFont.explain1);
        explain1.SetFontSize(14f);
        explain1.SetAnchor(eFontAnchor.ml);
        explain1.SetOutline(true);
        explain1.SetOutlineOffset(new Vector2(1f, 1f));
        explain1.SetOutlineColor(new Color(0f, 10f.ToFloatColor(), 63f.ToFloatColor()));
        explain1.SetAlphaReflection(true);

        CfontObject explain2 = _fontCtrl.GetFontObject((int)eFont.explain2);
        explain2.SetFontSize(14f);
        explain2.SetAnchor(eFontAnchor.ml);
        explain2.SetOutline(true);
        explain2.SetOutlineOffset(new Vector2(1f, 1f));
        explain2.SetOutlineColor(new Color(0f, 10f.ToFloatColor(), 63f.ToFloatColor()));
        explain2.SetAlphaReflection(true);
    }
}
