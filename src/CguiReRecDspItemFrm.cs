/*
 * Shows one reward item inside a frame, in one of two forms. For the non, gem and gift icon types
 * it shows a number plus a plain item icon; for the other types it shows a shared icon that can
 * display a character, enemy, god, item or costume. SetItemInfo stores the item data and colors,
 * UpdateTex pushes that data to the icons depending on whether the item is open or closed, and
 * Open decides which children start hidden. AnimSkip and PlayGetEff later reveal those children in
 * their final state, and SetItemState plays the reveal when a closed item opens.
 */
using UnityEngine;

public class CguiReRecDspItemFrm : CguiAe
{
    /// <summary>
    /// Dark gray tint for the frame, the multiplier layer and the icons when the item was not
    /// obtained.
    /// </summary>
    private static Color c_noGetItemColor = new Color(0.2941176f, 0.2941176f, 0.2941176f);

    private enum eChild
    {
        itemNum,
        newGetIcn,
        allIcn,
        itemIcn,
        getEff,
        tasseiTxt,

        num
    }

    private enum eLayerIdx
    {
        already,
        mulIcn,
        virtue,
        frame,

        num
    }

    public enum eItemState
    {
        open,
        close
    }

    /// <summary>
    /// Item data kept so UpdateTex can redraw either the real item or its hidden form whenever the
    /// state changes.
    /// </summary>
    private struct sItemTex
    {
        public long masterId;
        public CguiCoIcnAll.eIconType type;
        public Sprite itemTex;
        public Sprite subTex;
        public Sprite hideTex;
        public Sprite elementTex;
        public Sprite[] ruiIcon;
        public int lv;
        public int starNum;
    }

    /// <summary>
    /// True when the new-get badge should show, that is when the get type is anything but non.
    /// </summary>
    private bool _getType;
    private bool _openGetEff;
    private eItemState _itemState;
    private sItemTex _itemTex;
    private bool _tassei;
    private bool _getItem;
    ////////////////////////////
    // public.

	public CguiReRecDspItemFrm()
	{
	}

    /// <summary>スキップ</summary>
    public void AnimSkip()
    {
        for (int i = 0; i < _childInfo.Length; i++)
        {
            bool iconVirtue = false;
            CguiAe ae = _childInfo[i].gui as CguiAe;

            // With no get type the badge is hidden and skipped; otherwise it is the only child
            // played with the second Play argument set to true.
            if (i == (int)eChild.newGetIcn)
            {
                if (_getType == false)
                {
                    ae.Hide(true);
                    continue;
                }
                else
                {
                    iconVirtue = true;
                }
            }

            if (i == (int)eChild.tasseiTxt)
            {
                if (_tassei == false)
                {
                    // Without an achievement the achievement text is left as it is rather than
                    // hidden.
                    continue;
                }
            }

            if (i == (int)eChild.allIcn)
            {
                // The non, gem and gift types use the number and the plain item icon, so the
                // shared icon is hidden for them; every other type does the reverse in the next
                // check.
                if (_itemTex.type == CguiCoIcnAll.eIconType.non ||
                    _itemTex.type == CguiCoIcnAll.eIconType.gem ||
                    _itemTex.type == CguiCoIcnAll.eIconType.gift)
                {
                    ae.Hide(true);
                    continue;
                }
            }

            if (i == (int)eChild.itemIcn || i == (int)eChild.itemNum)
            {
                if (_itemTex.type != CguiCoIcnAll.eIconType.non &&
                    _itemTex.type != CguiCoIcnAll.eIconType.gem &&
                    _itemTex.type != CguiCoIcnAll.eIconType.gift)
                {
                    ae.Hide(true);
                    continue;
                }
            }

            // Each remaining child is opened and then moved to the last frame of its open
            // animation.
            ae.Open(0f);

            //呼び出したい、animユーザーパラメータはないので
            //isSkipは使わない
            ae.Play(ae.GetOpenIndex(), iconVirtue, ae.GetAe().GetAnimFrame(ae.GetOpenIndex()) - 1);
        }
    }

    public void SetTassei(bool tassei)
    {
        _tassei = tassei;
    }

    public void PlayTassei()
    {
        // Playing the achievement also sets the flag, so a later PlayGetEff keeps full color and
        // opens the text again.
        _tassei = true;

        _childInfo[(int)eChild.tasseiTxt].gui.Open(0);
    }

    public void UpdateAnim()
    {
        this.Hide(true);
        this.Hide(false);

        CguiCoIcnAll coIcn = _childInfo[(int)eChild.allIcn].gui as CguiCoIcnAll;

        coIcn.UpdateAnim();
    }

    public void SetItemState(eItemState itemState)
    {
        eItemState prv = _itemState;

        _itemState = itemState;

        // Textures are refreshed before the transition check, so the reveal animation already
        // shows the real item.
        UpdateTex();

        // Only a change from close to open plays the reveal; Init starts the state as open, so
        // setting open the first time plays nothing.
        if (prv == eItemState.close && _itemState == eItemState.open)//ｵｰﾌﾟﾝ
        {
            if (_itemTex.type == CguiCoIcnAll.eIconType.non ||
                _itemTex.type == CguiCoIcnAll.eIconType.gem ||
                _itemTex.type == CguiCoIcnAll.eIconType.gift)
            {
                //アイテム
                var itemFrm = _childInfo[(int)eChild.itemIcn].gui as CguiReRecIcnItem;
                itemFrm.SetPlayInAnim(true);
                //こっちのanimだけはopenしないとUpdateさせないといけない。アイテムは絵で表示なので仕方なし。
                itemFrm.Open(0);
            }
            else
            {
                //チャオ等のアイテム
                _childInfo[(int)eChild.allIcn].gui.Open(0);
            }
        }
    }

    public void PlayGetEff()
    {
        Color color = Color.white;
        // The color is gray only when the item was neither obtained nor achieved; otherwise it is
        // white, which also undoes any gray that SetItemInfo applied.
        if(_getItem == false && _tassei == false)
        {
            color = c_noGetItemColor;
        }
        _ae.SetLayerColor(ConvLayerIdx((int)eLayerIdx.frame), color);
        _ae.SetLayerColor(ConvLayerIdx((int)eLayerIdx.mulIcn), color);
        _childInfo[(int)eChild.itemNum].gui.SetMasterColor(color);
        _childInfo[(int)eChild.itemIcn].gui.SetMasterColor(color);
        _childInfo[(int)eChild.allIcn].gui.SetMasterColor(color);
        _childInfo[(int)eChild.getEff].gui.Open(0);

        if(_tassei == true)
        {
            _childInfo[(int)eChild.tasseiTxt].gui.Open(0);
        }
    }

    /// <summary>情報を書き換える</summary>
    public void SetItemInfo(long masterId, Sprite itemTex, Sprite subTex, CguiCoIcnAll.eIconType itemType,
        int value, CguiReRewIcnFirst.eType getType, bool getItem, bool already, bool virtue, bool openGetEff,
        Sprite hideTex, Sprite elementTex, int lv, int starNum, Sprite[] ruiIcon, bool tassei = false)
    {
        CguiNumberBase num = _childInfo[(int)eChild.itemNum].gui as CguiNumberBase;

        num.SetValue(value);

        _ae.SetLayerActive(ConvLayerIdx((int)eLayerIdx.already), already);
        _ae.SetLayerActive(ConvLayerIdx((int)eLayerIdx.virtue), virtue);

        _getItem = getItem;
        // Only the not-obtained case changes colors here; an obtained item keeps whatever colors
        // its children already have.
        if(_getItem == false)
        {
            _ae.SetLayerColor(ConvLayerIdx((int)eLayerIdx.frame), c_noGetItemColor);
            _ae.SetLayerColor(ConvLayerIdx((int)eLayerIdx.mulIcn), c_noGetItemColor);
            _childInfo[(int)eChild.itemNum].gui.SetMasterColor(c_noGetItemColor);
            _childInfo[(int)eChild.allIcn].gui.SetMasterColor(c_noGetItemColor);
            _childInfo[(int)eChild.itemIcn].gui.SetMasterColor(c_noGetItemColor);
        }

        // stoneOfs is true for non, gift and gem, which turns the multiplier and frame layers on;
        // every other type turns both off.
        bool stoneOfs = true;
        if (itemType != CguiCoIcnAll.eIconType.non &&
            itemType != CguiCoIcnAll.eIconType.gift &&
            itemType != CguiCoIcnAll.eIconType.gem)
        {
            stoneOfs = false;
        }
        else
        {
            //アイテムは回数１の余白を作る
            Vector3 numPos = new Vector3((num.DigitCount - 1) * -23f, 0f, 0f);
            _ae.SetLayerPosition(ConvLayerIdx((int)eLayerIdx.mulIcn), numPos);
        }
        _ae.SetLayerActive(ConvLayerIdx((int)eLayerIdx.mulIcn), stoneOfs);
        _ae.SetLayerActive(ConvLayerIdx((int)eLayerIdx.frame), stoneOfs);

        _openGetEff = openGetEff;

        CguiReRewIcnFirst first = _childInfo[(int)eChild.newGetIcn].gui as CguiReRewIcnFirst;
        first.SetTexType(getType);
        // The badge texture is set from the raw get type, while _getType only records whether that
        // type differs from non.
        _getType = getType != CguiReRewIcnFirst.eType.non;

        _itemTex.masterId = masterId;
        _itemTex.type = itemType;
        _itemTex.itemTex = itemTex;
        _itemTex.subTex = subTex;
        _itemTex.hideTex = hideTex;
        _itemTex.elementTex = elementTex;
        _itemTex.lv = lv;
        _itemTex.starNum = starNum;
        _itemTex.ruiIcon = ruiIcon;

        UpdateTex();
    }

    private void UpdateTex()
    {
        // A closed item is drawn with hideTex as a plain item with master id 0 and no sub, element
        // or rui icons; lv and starNum pass through in either state but only the god case reads
        // them.
        long masterId = _itemState == eItemState.open ? _itemTex.masterId : 0L;
        Sprite itemTex = _itemState == eItemState.open ? _itemTex.itemTex : _itemTex.hideTex;
        Sprite subTex = _itemState == eItemState.open ? _itemTex.subTex : null;
        Sprite elementTex = _itemState == eItemState.open ? _itemTex.elementTex : null;
        Sprite[] ruiIcon = _itemState == eItemState.open ? _itemTex.ruiIcon : null;
        int lv = _itemTex.lv;
        int starNum = _itemTex.starNum;
        CguiCoIcnAll.eIconType icnType = _itemState == eItemState.open ? _itemTex.type : CguiCoIcnAll.eIconType.item;

        CguiReRecIcnItem itemFrame = _childInfo[(int)eChild.itemIcn].gui as CguiReRecIcnItem;
        itemFrame.SetItemTex(itemTex, masterId, icnType);

        CguiCoIcnAll allIcnAll = _childInfo[(int)eChild.allIcn].gui as CguiCoIcnAll;
        CguiCoItemSet itemLabel = null;
        // The shared icon is filled according to type: item, gift and gem share the item label
        // with different categories, and a type with no case here only gets SetIconType.
        switch (icnType)
		{
		case CguiCoIcnAll.eIconType.chara:
        case CguiCoIcnAll.eIconType.charaTrust:
        case CguiCoIcnAll.eIconType.charaExp:
			{
                CguiCoIcnChara chara = allIcnAll.GetIconChara();

                chara.SetElement(elementTex);
				chara.SetMainIcon((int)masterId, itemTex);
				chara.SetSubIcon(subTex);
            }
			break;

		case CguiCoIcnAll.eIconType.enemy:
			{
                CguiCoIcnEnemy enemy = allIcnAll.GetIconEnemy();

				enemy.SetBossIcon(itemTex, false, 0);
				enemy.SetItemIcon(subTex);
			}
			break;

		case CguiCoIcnAll.eIconType.god:
			{
                CguiCoIcnGod god = allIcnAll.GetIconGod();

				god.SetGod(itemTex, (int)masterId, false, false);
                god.SetElement(elementTex);
                god.SetLevel(lv);
                god.SetRare(starNum);
                god.SetRuiIcon(ruiIcon);
            }
			break;

		case CguiCoIcnAll.eIconType.item:
			{
                itemLabel = allIcnAll.GetIconItem();
				itemLabel.SetItem(itemTex, (int)masterId, eItemCategory.mat);
			}
			break;

		case CguiCoIcnAll.eIconType.gift:
			{
                itemLabel = allIcnAll.GetIconItem();
				itemLabel.SetItem(itemTex, (int)masterId, eItemCategory.gift);
			}
			break;

		case CguiCoIcnAll.eIconType.gem:
			{
                itemLabel = allIcnAll.GetIconItem();
				itemLabel.SetItem(itemTex, (int)masterId, eItemCategory.gem);
			}
			break;
		case CguiCoIcnAll.eIconType.costume:
			{
				CguiCoIcnGod god = allIcnAll.GetIconGod();

				god.SetGod(itemTex, (int)masterId, false, true);
                god.SetElement(elementTex);
				// A costume reuses the god icon with the fourth SetGod argument true, and resets
				// rui icon, level and rarity to null and zero.
				god.SetRuiIcon(null);
                god.SetLevel(0);
                god.SetRare(0);
			}
			break;
		}

		allIcnAll.SetIconType(icnType);
    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);
        // Visibility here depends on SetItemInfo having run first: the badge and the get effect
        // show only if their flags are set, and the achievement text always starts hidden.
        _childInfo[(int)eChild.newGetIcn].gui.Hide(!_getType);
        _childInfo[(int)eChild.getEff].gui.Hide(!_openGetEff);

        if (_itemTex.type == CguiCoIcnAll.eIconType.non ||
            _itemTex.type == CguiCoIcnAll.eIconType.gem ||
            _itemTex.type == CguiCoIcnAll.eIconType.gift)
        {
            _childInfo[(int)eChild.allIcn].gui.Hide(true);
        }
        else
        {
            _childInfo[(int)eChild.itemIcn].gui.Hide(true);
            _childInfo[(int)eChild.itemNum].gui.Hide(true);
        }
        _childInfo[(int)eChild.tasseiTxt].gui.Hide(true);
    }

    ////////////////////////////
    // private.

    ////////////////////////////
    // virtual.

    protected override void Init()
    {
        base.Init();

        // Items start open with empty data; the number is right-anchored with 23 spacing, which
        // matches the offset used in SetItemInfo.
        _itemState = eItemState.open;
        _itemTex = new sItemTex();

        CguiNumberBase num = _childInfo[(int)eChild.itemNum].gui as CguiNumberBase;
        if (num != null)
        {
            num.InitSetAnchor(CguiNumberBase.eAnchor.right);
            num.InitSetNumberOfs(23.0f);
        }
    }
}
