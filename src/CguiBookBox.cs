/*
 * Drives a scrolling grid of god or enemy icons over a list of per-entry records held in _info.
 * Callers size the list with InitSetObjectNum and fill entries through the Set methods. Each Run,
 * UpdateMenuIdx maps every display slot to an entry, wrapping modulo ObjNum, and redraws the
 * visible icons. Whether slot buttons respond depends on the btnEnable bit in _updateFlg.
 * Scrolling, EnableBtn, row fading in UpdateChildColor and visibility changes set that bit, and
 * Run clears it once it has recomputed every slot's button.
 */
using UnityEngine;

public class CguiBookBox : CguiScrollBase
{
    protected struct sInfo
    {
        public Sprite tex;
        public Sprite element;
        public int star;
        public int number;
        public long id;
        public bool enable;

        public long[] ruiId;
        public Sprite[] rui;
    };
    /// <summary>
    /// Runtime child layout after ChildSetting: arrowUp 0, arrowLow 1, scrollBar 2, item slots 3 to
    /// 42, and change 43, so num is 44. endItem shares its value with change and is one past the
    /// last item slot.
    /// </summary>
    private enum eChild
    {
        arrowUp = 0,
        arrowLow,
        scrollBar,
        beginItem,
        endItem = beginItem + c_dispItemNum,
        itemNum = c_dispItemNum,
        change = endItem,
        num
    };
    /// <summary>
    /// Child order as authored, before ChildSetting spreads the single item template across all
    /// item slots.
    /// </summary>
    private enum eChildOrigin
    {
        change = 0,
        arrowUp,
        arrowLow,
        item,
        scrollBar,
        num
    }
    private enum eFlg
    {
        btnEnable = 1 << 0,
    }
    /// <summary>
    /// Number of icon slots created (40); the visible grid set in Init is 5 by 5.
    /// </summary>
    private const int c_dispItemNum = 5 * 8;

    //-----------------------------------------------------------------
    
    protected int _dispItemNum;
    protected sInfo[] _info;
    private bool _preIsScroll;
    private bool _enableBtn;
    /// <summary>
    /// Per-slot flag, true while a slot's fade alpha is at least 1; set up in Begin only when
    /// _menuCtrl exists.
    /// </summary>
    private bool[] _alphaEnableBtn;

    private int _updateFlg;

    private int _longPress;
    private CbookBox.eType _type;

    public CguiBookBox() { }

    public void SetType( CbookBox.eType type )
    {
        _type = type;
    }

    public void SetPrevFlow(eFlowList prevFlow)
    {
    }

    public int GetDispInfoStartIdx()
    {
        return GetOfsBtnIdx(Offset);
    }
    public int GetPushBoxIdx()
    {
        // The pressed button is a slot number, so the first visible entry index is added and the
        // sum is wrapped into 0..ObjNum-1; with ObjNum 12 and a sum of -3, ((-3 % 12) + 12) % 12
        // gives 9.
        int idx = _menuCtrl.GetPushBtn();
        if (idx != -1)
        {
            idx += GetOfsBtnIdx(Offset);
            if (ObjNum > 0) idx = ((idx % ObjNum) + ObjNum) % ObjNum;
        }
        return idx;
    }
    public int GetPressBoxIdx()
    {
        int idx = _menuCtrl.GetLongPressBtn();
        // The offset is added as in GetPushBoxIdx, but the sum is returned without wrapping.
        if (idx != -1) idx += GetOfsBtnIdx(Offset);
        return idx;
    }

    public long GetID(int idx)
    {
        long ret = -1;

        // Only an index at or beyond the array length falls back to -1.
        if (_info.Length > idx)
        {
            ret = _info[idx].id;
        }

        return ret;
    }

    public bool GetEnable(int idx)
    {
        bool ret = false;

        if (_info.Length > idx)
        {
            ret = _info[idx].enable;
        }

        return ret;
    }

    public int GetEnableCnt()
    {
        int enable_cnt = 0;

        for (int i = 0; i < _info.Length; i++)
        {
            if (_info[i].enable)
            {
                enable_cnt++;
            }
        }

        return enable_cnt;
    }

    public long[] GetRuiId(int idx)
    {
        return _info[idx].ruiId;
    }

    public void EnableBtn(bool enable)
    {
        // The refresh bit is raised only on a real change, but a disable call clears pending
        // pushes every time.
        if (_enableBtn != enable)
        {
            _enableBtn = enable;
            _updateFlg |= (int)eFlg.btnEnable;
        }

        if (!enable)
        {
            //ボタンを無効化した場合プッシュ情報もクリア
            _menuCtrl.ClearBtnAll();
        }
    }



    public int GetSortPush()
    {
        // Push state of the change child's own menu, separate from the item slots' _menuCtrl.
        int push = _childInfo[(int)eChild.change].gui.GetMenuCtrl().GetPushBtn();

        return push;
    }

    public void SetItemIcon(int index, Sprite sp)
    {
        if (index < 0 || index >= ObjNum)
        {
            return;
        }

        _info[index].tex = sp;
    }
    public void SetElementIcon(int index, Sprite sp)
    {
        if (index < 0 || index >= ObjNum)
        {
            return;
        }

        _info[index].element = sp;
    }
    public void SetInfo(int index, int num, long id, int star, long[] ruiId )
    {
        if (index < 0 || index >= ObjNum)
        {
            return;
        }

        _info[index].number = num;
        _info[index].id = id;
        _info[index].star = star;
        _info[index].ruiId = ruiId;
        // A new rui sprite array replaces any earlier one, so SetRuiIcon calls for this entry must
        // come after SetInfo.
        _info[index].rui = new Sprite[ruiId.Length];
    }

    public void SetEnable( int index, bool enable )
    {
        _info[index].enable = enable;
    }

    public void SetRuiIcon( int idx, int ruiIdx, Sprite rui )
    {
        // A null sprite is ignored, leaving whatever the slot already held.
        if ( rui == null )
        {
            return;
        }

        _info[idx].rui[ruiIdx] = rui;
    }

    public override void InitSetObjectNum(int num)
    {
        base.InitSetObjectNum(num);
        // Fresh default entries, so every entry starts disabled with id 0 until SetInfo and
        // SetEnable run.
        _info = new sInfo[num];
    }
    private void UpdateArrow()
    {
    }
    protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
    {
        // With m_objSize.y 125, boxHalf is 0.6 and offset_per is the scroll offset in cell
        // heights. Relative slots 0 to 4 fade as 1 - offset_per. Slots 25 to 29, 30 to 34 and 35
        // onward use the three formulas below. Slots 5 to 24 keep alpha 1 and get no color call.
        float boxHalf = 75.0f / m_objSize.y;
        int idx = childIdx - m_startScrChildIdx;
        int rowlen = m_dispObjColumn * m_dispObjRow;
        int columnlen = m_dispObjColumn;
        int base_index = rowlen;
        float offset_per = ofsVec.y / m_objSize.y;
        float a = 1.0f;
        // For offset_per 0.5: this row gets 0.5, slots 25 to 29 get 1.05, slots 30 to 34 get 0.55,
        // and slots 35 onward get -0.05.
        if (idx < columnlen) //一段目
        {
            a = 1.0f - offset_per;
            _childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1.0f, 1.0f, 1.0f, a));
        }
        else if (base_index + columnlen + columnlen <= idx) //4段目
        {
            a = 0.5f * (offset_per - boxHalf);
            _childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1.0f, 1.0f, 1.0f, a));
        }
        else if (base_index + columnlen <= idx) //3段目
        {
            a = 0.5f * (offset_per + boxHalf);
            _childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1.0f, 1.0f, 1.0f, a));
        }
        else if (base_index <= idx) //2段目
        {
            a = 0.5f * (offset_per + boxHalf) + 0.5f;
            _childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1.0f, 1.0f, 1.0f, a));
        }

        // Only a slot crossing the fully-opaque threshold raises the refresh bit, so Run
        // recomputes button use only then.
        if (_alphaEnableBtn[childIdx - m_startScrChildIdx] != (a >= 1.0f))
        {
            _alphaEnableBtn[childIdx - m_startScrChildIdx] = a >= 1.0f;
            _updateFlg |= (int)eFlg.btnEnable;
        }
    }
    protected override void UpdateChildDisp(int childIdx, bool isDisp)
    {
        base.UpdateChildDisp(childIdx, isDisp);
        _updateFlg |= (int)eFlg.btnEnable;
    }

    protected override void UpdateMenuIdx()
    {
        if (ObjNum <= 0)
        {
            return;
        }

        int i;
        // Index of the entry shown in slot 0; it can be negative or past the end while scrolling.
        int base_i = GetOfsBtnIdx(Offset);
        for (i = 0; i < _dispItemNum; i++)
        {
            int idx = base_i + i;
            // Wraps into 0..ObjNum-1; with ObjNum 12, -3 becomes 9, -12 stays 0, and 14 becomes 2.
            if (idx < 0)
            {
                idx = idx % ObjNum;
                if (idx != 0)
                    idx += ObjNum;
            }
            else if (idx >= ObjNum)
            {
                idx = idx % ObjNum;
            }
            var icon = _childInfo[(int)eChild.beginItem + i].gui as CguiCoIcnAll;
            // Hidden slots are skipped, so their icons keep stale content until shown.
            if ( icon != null && icon.GetAe().Visible )
            {
                if (_info[idx].enable)
                {
                    icon.SetRuiIcon(_info[idx].rui);
                }
                else
                {
                    icon.SetRuiIcon(null);
                }

                switch (_type)
                {
                    case CbookBox.eType.god:
                        {
                            icon.SetIconType(CguiCoIcnAll.eIconType.god);
                            var god = icon.GetIconGod();
                            // Disabled entries get no element sprite and their rarity drawn in the
                            // off state.
                            if (!_info[idx].enable)
                            {
                                god.SetElement(null);
                                god.SetRare(_info[idx].star, false);
                            }
                            else
                            {
                                god.SetElement(_info[idx].element);
                                god.SetRare(_info[idx].star, true);
                            }
                            god.SetNumber(_info[idx].number);
                            god.SetGod(_info[idx].tex, (int)_info[idx].id, !_info[idx].enable, false);
                            god.SetEnableColor(_info[idx].enable);
                        }
                        break;
                    case CbookBox.eType.enemy:
                        {
                            icon.SetIconType(CguiCoIcnAll.eIconType.enemy);
                            var enemy = icon.GetIconEnemy();
                            enemy.SetNo(_info[idx].number);
                            // Types other than god and enemy leave the icon body untouched; only
                            // the rui icons above are set.
                            enemy.SetBossIcon(_info[idx].tex, !_info[idx].enable, _info[idx].id);
                        }
                        break;
                }
            }
        }
    }
    public override void Open(float time = 0.0f)
    {
        base.Open(time);

        _childInfo[(int)eChild.arrowUp].gui.Hide(true);
        _childInfo[(int)eChild.arrowLow].gui.Hide(true);

        UpdateArrow();

        // Forces Run to recompute slot buttons on the first frame after opening.
        _updateFlg |= (int)eFlg.btnEnable;

        _childInfo[(int)eChild.change].gui.Hide(true);
        _childInfo[(int)eChild.change].gui.GetMenuCtrl().SetBtnEnableAll(false);
    }
    protected override void Init()
    {
        // ChildSetting loops over _dispItemNum, so this must be set before it runs.
        _dispItemNum = c_dispItemNum;

        ChildSetting();

        base.Init();

        m_objScrType = eScrollType.vertical;    //スクロールのタイプ
        m_dispObjColumn = 5;                    //横に並べるアイテムの数
        m_dispObjRow = 5;                       //縦に並べるアイテムの数
        m_scrStartDragOfsX = 4;                 //スクロールとドラッグを判定するオフセット
        m_scrStartDragOfsY = 4;                 //スクロールとドラッグを判定するオフセット
        m_objSize = new Vector2(115, 125 );                    //描画するボタンの間隔
        m_duplicateChild = true;                //アイテムが足りないとき，ダブって表示するか否か
        m_startScrChildIdx = (int)eChild.beginItem;        //動かす子供開始
        // Last moving child is 3 + 40 - 1 = 42, the last item slot.
        m_endScrChildIdx = (int)eChild.beginItem + _dispItemNum - 1;          //動かす子供終了
        _enableBtn = true;
    }

    protected virtual void ChildSetting()
    {
        int i;
        CguiObject.sChild[] work = new CguiObject.sChild[(int)eChild.num];
        for ( i = 0; i < _dispItemNum; i++ )
        {
            // Every item slot takes the same authored item entry.
            work[(int)eChild.beginItem + i] = _childInfo[(int)eChildOrigin.item];
        }
        work[(int)eChild.arrowUp] = _childInfo[(int)eChildOrigin.arrowUp];
        work[(int)eChild.arrowLow] = _childInfo[(int)eChildOrigin.arrowLow];
        work[(int)eChild.change] = _childInfo[(int)eChildOrigin.change];
        work[(int)eChild.scrollBar] = _childInfo[(int)eChildOrigin.scrollBar];
        //Z座標を手動で調整
        work[(int)eChild.arrowUp].posZ = -470.0f - work[(int)eChild.arrowUp].parent.localPosition.z;
        // Subtracting the parent's local z makes posZ plus that z equal -470 for both arrows.
        work[(int)eChild.arrowLow].posZ = -470.0f - work[(int)eChild.arrowLow].parent.localPosition.z;

        SetChildInfoArray(work);
    }
    protected override void Begin()
    {
        base.Begin();


        CguiCoMnScrollbar scrbar = _childInfo[(int)eChild.scrollBar].gui as CguiCoMnScrollbar;
        SetScrollBar(scrbar.GetScrollBar());
        scrbar.SetSize( 700 );
        

        if ( _menuCtrl != null )
        {
            _alphaEnableBtn = new bool[_dispItemNum];
            // Slot i is registered under button id i, which is why GetPushBoxIdx and
            // GetPressBoxIdx add the scroll offset.
            _menuCtrl.InitSetBtnNum(_dispItemNum);
            for ( int i=0; i<_dispItemNum; i++ )
            {
                _alphaEnableBtn[i] = true;
                _menuCtrl.SetBtnInfo(i, _childInfo[(int)eChild.beginItem + i].gui.GetButtonCtrl(), i);
                var icon = _childInfo[(int)eChild.beginItem + i].gui as CguiCoIcnAll;
                // Only the outer icon's button is used; each inner icon type has its own button
                // turned off.
                icon.SetBtnUse(true);
                var icon_god = icon.GetIconGod();
                icon_god.SetBtnUse(false);
                var icon_item = icon.GetIconItem();
                icon_item.SetBtnUse(false);
                var icon_enemy = icon.GetIconEnemy();
                icon_enemy.SetBtnEnable(false);
                var icon_character = icon.GetIconChara();
                icon_character.SetBtnUse(false);
            }
		}

        UniqueChildSetting();
    }

    protected virtual void UniqueChildSetting()
    {
        var icon = _childInfo[(int)eChild.change].gui as CguiCoBtnChange;
        icon.SetType(CguiCoBtnChange.eType.sort);
    }

    protected override void Run()
    {
        base.Run();

        bool isScroll = IsScroll();

        // Reports the first visible entry index to the load manager every frame.
        CloadManager.Instance.SetCurrent( GetOfsBtnIdx(Offset) );

        UpdateArrow();

        if ( _preIsScroll != isScroll )
        {
            _preIsScroll = isScroll;
            _updateFlg |= (int)eFlg.btnEnable;
        }

        if((_updateFlg & (int)eFlg.btnEnable) != 0)
        {
            _updateFlg &= ~(int)eFlg.btnEnable;
            for( int i=0; i<_dispItemNum; i++ )
            {
                CguiCoIcnAll icon = _childInfo[(int)eChild.beginItem + i].gui as CguiCoIcnAll;
                if (icon != null)
                {
                    // A slot is pressable only when not scrolling, globally enabled, fully opaque
                    // and visible.
                    icon.SetBtnUse(!_preIsScroll && _enableBtn && _alphaEnableBtn[i] && icon.GetAe().Visible);
                }
            }
        }

        // Runs every frame, regardless of the refresh bit.
        UpdateMenuIdx();
    }
}
