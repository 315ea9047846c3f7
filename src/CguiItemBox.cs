/*
 * Shows a vertically scrolling 5 by 5 grid of item icons backed by an array of per-item records,
 * reusing a pool of 40 icon slots as the list scrolls. Callers size the records with
 * InitSetObjectNum, fill them through SetItemInfo, SetItemIcon and SetTypeIcon, then call
 * UpdateBox. UpdateMenuIdx copies records into slots starting at the scroll offset, wrapping
 * indices past either end of the data. Edge fading, slot visibility and scroll state set bits in
 * _updateFlg, and Run applies them once per frame by turning each slot's button on or off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CguiItemBox : CguiScrollBase
{

    /// <summary>
    /// Final child layout after ChildSetting: three fixed children, 40 item slots at 3 to 42, the
    /// change button at 43, and num equal to 44; endItem is one past the last slot.
    /// </summary>
    private enum eChild
    {
        arrowUp,
        arrowLow,
        scrollBar,

        beginItem,
        endItem = beginItem + c_dispItemNum,
        itemNum = endItem - beginItem,
        change = endItem,
        num,
    }

    /// <summary>
    /// Child order before ChildSetting rearranges it; the single item entry is copied into every
    /// slot.
    /// </summary>
    private enum eChildOrigin
    {
        change,

        arrowUp,
        arrowLow,
        item,
        scrollBar,

        num,
    }

    private enum eIcnChild
    {
        item,
        check,
    }

    /// <summary>
    /// Bits of _updateFlg: btnEnable makes Run recompute which slot buttons are usable, sprite
    /// makes it repaint the slots through UpdateMenuIdx.
    /// </summary>
    private enum eFlg
    {
        btnEnable = 1,
        sprite = 2,
    }

    /// <summary>
    /// One record per data item, indexed by data position rather than by slot; check marks a
    /// selection that GetCheckNum and GetSellYen total.
    /// </summary>
    protected struct sItemInfo
    {
        public Sprite tex;
        public int type;
        public int quantity;
        public string name;
        public string explain;
        public int itemID;
        public int orderNo;
        public long uniqueId;
        public bool check;
        public int sellYen;
        public float rate;
    }

    const int c_dispItemNum = 40;
    protected int _dispItemNum;
    protected sItemInfo[] _godInfo;
    bool _preIsScroll;
    bool _enableBtn;
    /// <summary>
    /// Per-slot usability from alpha, true while the slot's alpha is at least 1; created in Begin
    /// only when a menu control exists.
    /// </summary>
    bool[] _alphaEnableBtn;
    int _updateFlg;
    int _longPress;

    /// <summary>
    /// Chooses the icon layout in UpdateMenuIdx: 2 and 4 pick the gift and gem layouts, any other
    /// value the material one.
    /// </summary>
    int _category;

    public void UpdateBox()
    {
        // Offset is reset before the base refresh and the slot repaint, so the grid starts again
        // at the top.
        Offset = 0;
        UpdateSetInfo();
        UpdateMenuIdx();
    }

    public void SetCategory(int category)
    {
        _category = category;
    }

    public void SetPrevFlow(eFlowList prevFlow)
    {
    }

    public int GetDispInfoStartIdx()
    {
        return GetOfsBtnIdx(Offset);
    }

    public int GetBoxNum()
    {
        int ret = 0;
        if (_godInfo != null) ret = _godInfo.Length;
        return ret;
    }

    public int GetPushBoxIdx()
    {
        int ret = _menuCtrl.GetPushBtn();

        if (ret != -1)
        {
            ret += GetOfsBtnIdx(Offset);
            // Wraps the sum into 0 to ObjNum-1 even when negative: with 12 items, slot 3 and a
            // start index of -5 give -2, and ((-2 % 12) + 12) % 12 is 10.
            if (ObjNum > 0) ret = ((ret % ObjNum) + ObjNum) % ObjNum;
        }

        return ret;
    }

    public int GetPressBoxIdx()
    {
        int ret = _menuCtrl.GetLongPressBtn();

        if (ret != -1)
        {
            ret += GetOfsBtnIdx(Offset);
            if (ObjNum > 0) ret = ((ret % ObjNum) + ObjNum) % ObjNum;
        }

        return ret;
    }

    public string GetName(int idx)
    {
        return _godInfo[idx].name;
    }

    public string GetExplain(int idx)
    {
        return _godInfo[idx].explain;
    }

    public long GetId(int idx)
    {
        return _godInfo[idx].itemID;
    }

    public long GetUniqueId(int idx)
    {
        return _godInfo[idx].uniqueId;
    }

    public bool IsCheck(int idx)
    {
        return _godInfo[idx].check;
    }

    public int GetCheckNum()
    {
        int num = 0;

        for (int i = 0; i < _godInfo.Length; ++i)
        {
            if (_godInfo[i].check)
            {
                ++num;
            }
        }

        return num;
    }

    public int GetSellYen()
    {
        // Only checked records add their price, so with nothing checked the result is 0.
        int sell = 0;

        for (int i = 0; i < _godInfo.Length; ++i)
        {
            if (_godInfo[i].check)
            {
                sell += _godInfo[i].sellYen;
            }
        }

        return sell;
    }

    public void BoxSort(int sort = 0)
    {
        List<sItemInfo> resultList = new List<sItemInfo>();
        resultList.AddRange(_godInfo);

        switch (sort)
        {
            case 0:
                // Ascending orderNo; List.Sort is not stable, so records with equal orderNo may
                // swap places, and any other sort value leaves the order as it was.
                resultList.Sort((a, b) => (a.orderNo - b.orderNo));
                break;
        }

        _godInfo = resultList.ToArray();
    }

    public void EnableBtn(bool enable)
    {
        // Only a real change sets the flag; disabling clears every menu button's state on each
        // call, even when already disabled.
        if (_enableBtn != enable)
        {
            _enableBtn = enable;
            _updateFlg |= (int)eFlg.btnEnable;
        }

        if (enable == false)
        {
            _menuCtrl.ClearBtnAll();
        }
    }

    public void SetItemIcon(int index, Sprite sp)
    {
        if (index < 0 || index >= ObjNum)
        {
            return;
        }

        // A changed sprite only marks the flag; the slot is repainted in the next Run.
        if (_godInfo[index].tex != sp)
        {
            _updateFlg |= (int)eFlg.sprite;
        }

        _godInfo[index].tex = sp;
    }

    public void SetTypeIcon(int index, int type)
    {
        if (index < 0 || index >= ObjNum)
        {
            return;
        }

        _godInfo[index].type = type;
    }

    public void SetItemInfo(int index, int num, string name, string explain, int itemID = 0, int orderNo = 0, long uniqueId = 0, int sellYen = 0, float rate = 0f)
    {
        // Indices outside 0 to ObjNum-1 are ignored without error; tex, type and check are left as
        // they were.
        if (index < 0 || index >= ObjNum)
        {
            return;
        }

        _godInfo[index].quantity = num;
        _godInfo[index].name = name;
        _godInfo[index].explain = explain;
        _godInfo[index].itemID = itemID;
        _godInfo[index].orderNo = orderNo;
        _godInfo[index].uniqueId = uniqueId;
        _godInfo[index].sellYen = sellYen;
        _godInfo[index].rate = rate;
    }

    public void SetCheck(int idx)
    {
        _godInfo[idx].check = !_godInfo[idx].check;

        // Data index to slot: record 12 with a first shown index of 10 is slot 2.
        int btnIdx = idx - GetOfsBtnIdx(Offset);
        var icn = _childInfo[(int)eChild.beginItem + btnIdx].gui as CguiTrCmnItem;
        if (icn != null)
        {
            icn.CheckAnim(_godInfo[idx].check);
        }

        // Only an uncheck repaints all slots; a new check relies on CheckAnim on the one slot.
        if (_godInfo[idx].check == false)
        {
            UpdateMenuIdx();
        }
    }
    
    public void ClearCheck()
    {
        for (int i = 0; i < _godInfo.Length; ++i)
        {
            _godInfo[i].check = false;
        }

        UpdateMenuIdx();
    }

    public override void InitSetObjectNum(int num)
    {
        base.InitSetObjectNum(num);

        // Records are reallocated with default values, dropping earlier data and checks.
        _godInfo = new sItemInfo[num];
    }

    void UpdateArrow()
    {
    }

    /// <summary>
    /// Sets the alpha of the top row and of the rows below the 5 by 5 grid from the scroll position
    /// within one object height; rows in between keep alpha 1.
    /// </summary>
    protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
    {
        //最下段要素開始位置
        float bottomOfs = 75 / m_objSize.y;
        int idx = childIdx - m_startScrChildIdx;

        int dispNum = m_dispObjColumn * m_dispObjRow;
        int oneLineNum = m_dispObjColumn;
        int endChildStart = dispNum;

        // Fraction of a row scrolled; with bottomOfs 0.6 and ofsY 0.2, the top row gets 0.8, slots
        // 25 to 29 get 0.9, slots 30 to 34 get 0.4 and later slots -0.2.
        float ofsY = ofsVec.y / m_objSize.y;

        //最初のビジビリティ
        float alpha = 1f;

        if (idx < oneLineNum)
        {
            //最上段を透明に近づける
            alpha = 1 - ofsY;
            _childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1, 1, 1, alpha));
        }
        else if (endChildStart + oneLineNum + oneLineNum <= idx)
        {
            //最下部を透明に近づける
            alpha = 0.5f * (ofsY - bottomOfs);
            _childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1, 1, 1, alpha));
        }
        else if (endChildStart + oneLineNum <= idx)
        {
            //最下部を表示させる
            alpha = 0.5f * (ofsY + bottomOfs);
            _childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1, 1, 1, alpha));
        }
        else if (endChildStart <= idx)
        {
            //最下部を表示させる
            alpha = 0.5f * (ofsY + bottomOfs) + 0.5f;
            _childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1, 1, 1, alpha));
        }

        //使用可能かどうかは、ビジビリティでみるようにする
        if (_alphaEnableBtn[childIdx - m_startScrChildIdx] != (alpha >= 1))
        {
            // The flag is raised only when usability flips, so the top row at alpha 0.8 loses its
            // buttons until it is back at 1.
            _alphaEnableBtn[childIdx - m_startScrChildIdx] = (alpha >= 1);
            _updateFlg |= (int)eFlg.btnEnable;
        }
    }

    protected override void UpdateChildDisp(int childIdx, bool isDisp)
    {
        base.UpdateChildDisp(childIdx, isDisp);

        // Showing or hiding a slot changes whether its button may be used, so Run recomputes all
        // slots.
        _updateFlg |= (int)eFlg.btnEnable;
    }

    protected override void UpdateMenuIdx()
    {
        if (ObjNum <= 0)
        {
            return;
        }

        int startIdx = GetOfsBtnIdx(Offset);
        var ico = ((_childInfo[(int)eChild.beginItem + m_startSetBtn * m_dispObjColumn + 1]).gui as CguiTrCmnItem).GetChild(0) as CguiCoItemSet;

        //表示位置から実際のアイテム情報を更新する
        for (int i = 0; i < _dispItemNum; ++i)
        {
            // Slot i shows the record at the first shown index plus i, so the slots cover
            // consecutive records and wrap round the data.
            int idx = startIdx + i;

            //範囲外になったら範囲内に戻す
            if (idx < 0)
            {
                // The C# remainder keeps the dividend's sign, so with 12 items -3 becomes -3 and
                // then 9, while -12 becomes 0 and stays 0.
                idx = idx % ObjNum;
                if (idx != 0)
                {
                    idx += ObjNum;
                }
            }
            else if (idx >= ObjNum)
            {
                idx = idx % ObjNum;
            }

            ico = ((_childInfo[(int)eChild.beginItem + i]).gui as CguiTrCmnItem).GetChild(0) as CguiCoItemSet;
            // Hidden slots are skipped and keep what they showed before.
            if (ico != null && ico.GetAe().Visible)
            {
                switch(_category)
                {
                    case 2:
                        ico.SetItem(_godInfo[idx].tex, _godInfo[idx].itemID, eItemCategory.gift);
                        break;
                    case 4:
                        ico.SetItem(_godInfo[idx].tex, _godInfo[idx].itemID, eItemCategory.gem);
                        // A positive rate goes to the float SetValue with 0 to the int one;
                        // otherwise the quantity goes to the int one and 0 to the float one.
                        if(_godInfo[idx].rate > 0)
                        {
                            ico.SetValue(_godInfo[idx].rate);
                            ico.SetValue(0, true);
                        }
                        else
                        {
                            ico.SetValue(_godInfo[idx].quantity, true);
                            ico.SetValue(0f);
                        }
                        // Only the gem layout restores each slot's check mark, so a reused slot
                        // matches its current record.
                        CguiTrCmnItem tmp = _childInfo[(int)eChild.beginItem + i].gui as CguiTrCmnItem;
                        tmp.CheckAnim(_godInfo[idx].check);
                        tmp.SetCheck(_godInfo[idx].check);
                        break;
                    default:
                        ico.SetItem(_godInfo[idx].tex, _godInfo[idx].itemID, eItemCategory.mat);
                        ico.SetValue(_godInfo[idx].quantity);
                        break;
                }
                ico.SetType(_godInfo[idx].type);
            }
        }
    }

    public override void Open(float time = 0)
    {
        base.Open(time);
        // Arrows and the change button are hidden, the change button's inputs turned off, and the
        // flag makes the next Run set slot usability.
        _childInfo[(int)eChild.arrowUp].gui.Hide(true);
        _childInfo[(int)eChild.arrowLow].gui.Hide(true);
        UpdateArrow();
        _updateFlg |= (int)eFlg.btnEnable;

        _childInfo[(int)eChild.change].gui.Hide(true);
        _childInfo[(int)eChild.change].gui.GetMenuCtrl().SetBtnEnableAll(false);
    }

    protected override void Init()
    {
        // The slot count must be set before ChildSetting builds that many slots, and both before
        // base.Init.
        _dispItemNum = c_dispItemNum;
        ChildSetting();

        base.Init();

        m_objScrType = eScrollType.vertical;
        // 25 slots are shown; the other 15 form three rows below the grid that UpdateChildColor
        // fades.
        m_dispObjColumn = 5;
        m_dispObjRow = 5;
        m_scrStartDragOfsX = 4;
        m_scrStartDragOfsY = 4;
        m_objSize = new Vector2(115, 125);
        m_duplicateChild = true;
        m_startScrChildIdx = (int)eChild.beginItem;
        m_endScrChildIdx = (int)eChild.endItem - 1;
        m_ofsScrEnd = 30;
        _enableBtn = true;
    }

    protected virtual void ChildSetting()
    {
        int i;

        //描画順によって設定(最初に描くものを後にし、うしろから描く)
        var tmpInfo = new sChild[(int)eChild.num];
        for (i = 0; i < _dispItemNum; ++i)
        {
            tmpInfo[(int)eChild.beginItem + i] = _childInfo[(int)eChildOrigin.item];
        }
        tmpInfo[(int)eChild.arrowLow] = _childInfo[(int)eChildOrigin.arrowLow];
        tmpInfo[(int)eChild.arrowUp] = _childInfo[(int)eChildOrigin.arrowUp];
        tmpInfo[(int)eChild.change] = _childInfo[(int)eChildOrigin.change];
        tmpInfo[(int)eChild.scrollBar] = _childInfo[(int)eChildOrigin.scrollBar];

        //Zを出すのはこちら
        tmpInfo[(int)eChild.arrowLow].posZ = -470 - tmpInfo[(int)eChild.arrowLow].parent.localPosition.z;
        tmpInfo[(int)eChild.arrowUp].posZ = -470 - tmpInfo[(int)eChild.arrowUp].parent.localPosition.z;

        SetChildInfoArray(tmpInfo);
    }

    protected override void Begin()
    {
        base.Begin();

        //scrollbarの取ってくるGUIは自分で設定する
        var scrollBar = _childInfo[(int)eChild.scrollBar].gui as CguiCoMnScrollbar;
        SetScrollBar(scrollBar.GetScrollBar());
        scrollBar.SetSize(700);

        // Btn setting
        // 実際のボタンの数と、ボタンの数を合わせる処理にしてみる
        if (_menuCtrl != null)
        {
            _alphaEnableBtn = new bool[_dispItemNum];
            // Each slot registers its icon's button under its own slot number, so GetPushBoxIdx
            // and GetPressBoxIdx receive slot numbers.
            _menuCtrl.InitSetBtnNum(_dispItemNum);

            for (int i = 0; i < _dispItemNum; ++i)
            {
                var ico = ((_childInfo[(int)eChild.beginItem + i]).gui as CguiTrCmnItem).GetChild(0) as CguiCoItemSet;

                _alphaEnableBtn[i] = true;
                _menuCtrl.SetBtnInfo(i, ico.GetButtonCtrl(), i);
                ico.SetBtnUse(true);
                // Holding a slot 0.4 seconds counts as a long press.
                ico.GetButtonCtrl().SetTimeToLongPress(0.4f);
                ico.SetNotActive();
            }
        }

        UniqueChildSetting();
    }

    protected virtual void UniqueChildSetting()
    {
        var change = _childInfo[(int)eChild.change].gui as CguiCoBtnChange;
        change.SetType(CguiCoBtnChange.eType.sort);
    }

    protected override void Run()
    {
        base.Run();

        bool isScroll = IsScroll();

        // Reports the first shown data index to the load manager every frame.
        CloadManager.Instance.SetCurrent(GetOfsBtnIdx(Offset));

        UpdateArrow();

        // Starting or stopping a scroll changes usability, since buttons are off while scrolling.
        if (_preIsScroll != isScroll)
        {
            _preIsScroll = isScroll;
            _updateFlg |= (int)eFlg.btnEnable;
        }

        if ((_updateFlg & (int)eFlg.btnEnable) != 0)
        {
            _updateFlg &= ~(int)eFlg.btnEnable;

            for (int i = 0; i < _dispItemNum; ++i)
            {
                var ico = ((_childInfo[(int)eChild.beginItem + i]).gui as CguiTrCmnItem).GetChild(0) as CguiCoItemSet;
                if (ico != null)
                {
                    // A slot is usable only if no scroll runs, the box is enabled, its alpha is at
                    // least 1 and it is visible.
                    ico.SetBtnUse(_preIsScroll == false && _enableBtn && _alphaEnableBtn[i] && ico.GetAe().Visible);
                }
            }
        }


        // Icon changes from SetItemIcon are applied here at most once per frame.
        if ((_updateFlg & (int)eFlg.sprite) != 0)
        {
            _updateFlg &= ~(int)eFlg.sprite;
            UpdateMenuIdx();
        }
    }
}
