/*
 * Shows a vertically scrolling grid of god icons, keeping one _godInfo entry per data item and
 * drawing them with 40 icon children copied from a single template. Init sets the slot count,
 * expands the template children through ChildSetting and sets the grid geometry. Begin wires each
 * icon slot to the menu controller and the scroll bar. Setters write into _godInfo and push to an
 * icon at once only when that data index is on screen, while UpdateMenuIdx rebinds every visible
 * icon to wrapped data indices. Fades, display changes and scroll changes raise the btnEnable bit
 * in _updateFlg, which Run clears and acts on.
 */
using UnityEngine;

public class CguiGodBox : CguiScrollBase
{
    /// <summary>
    /// Child slot order as authored, before ChildSetting rebuilds the array; it has a single god
    /// template slot.
    /// </summary>
    enum eChildOrigin
    {
        change = 0,
        arrowUp,
        arrowLow,
        god,
        scrollBar,
        num,
    }

    /// <summary>
    /// Slot order after ChildSetting: three fixed children, then c_dispGodNum icon slots at 3 to
    /// 42, then change at 43, so num is 44. Init's m_startScrChildIdx 3 and m_endScrChildIdx 42
    /// match this range. godNum only shares its value with c_dispGodNum and is not a slot.
    /// </summary>
    enum eChild
    {
        arrowUp = 0,
        arrowLow,
        scrollBar,
        beginGod,
        endGod = beginGod + c_dispGodNum,
        godNum = c_dispGodNum,
        change = endGod,
        num,
    }

    private const int c_dispGodNum = 40;

    /// <summary>
    /// Icon slot count bounding every per-slot loop; Init sets it from c_dispGodNum before
    /// ChildSetting reads it.
    /// </summary>
    protected int _dispGodNum;

    protected struct sGodInfo
    {
        public bool use;
        public bool gray;
        public int lv, star, id;
        public int bunbo, bunsi;
        public Sprite tex;
        public Sprite element;
        public Sprite[] rui;
    }
    /// <summary>
    /// One entry per data item, sized by InitSetObjectNum; indexed by data index, not by icon slot.
    /// </summary>
    protected sGodInfo[] _godInfo;
    /// <summary>
    /// Last IsScroll result seen by Run, so the enable pass is scheduled only when scrolling starts
    /// or stops.
    /// </summary>
    private bool _preIsScroll;
    private bool _enableBtn;
    /// <summary>
    /// Per icon slot, true when UpdateChildColor last gave that slot an alpha of 1 or more;
    /// allocated in Begin.
    /// </summary>
    private bool[] _alphaEnableBtn;

    /// <summary>
    /// Bit set of pending refreshes; the btnEnable bit asks Run to recompute every icon's press
    /// state.
    /// </summary>
    private int _updateFlg;
    enum eFlg
    {
        btnEnable = 0x1,
    }

    private int _longPress;

    //起動したフローを記録
    private eFlowList _prevFlow;
    public void SetPrevFlow(eFlowList prevFlow)
    {
        _prevFlow = prevFlow;
    }

    // =============================================
    // get関数
    // =============================================
    public int GetDispInfoStartIdx()
    {
        // Data index shown by icon slot 0 at the current scroll Offset; the push, press and setter
        // methods all add or subtract this same value.
        return GetOfsBtnIdx(Offset);
    }
    public int GetPushSort()
    {
        // Reads the pushed button from the change child's own menu, separate from the icon grid.
        return _childInfo[(int)eChild.change].gui.GetMenuCtrl().GetPushBtn();
    }
    
    public int GetPushBoxIdx()
    {
        // _menuCtrl reports slot numbers; adding the first slot's data index turns them into data
        // indices, e.g. slot 7 with a start of 15 gives 22, while -1 (nothing pushed) is passed
        // through unchanged.
        int pushBtn = _menuCtrl.GetPushBtn();
        if (pushBtn != -1)
        {
            pushBtn += GetOfsBtnIdx(Offset);
        }
        return pushBtn;
    }

	public int GetPressBoxIdx()
	{
		// Same slot-to-data conversion as GetPushBoxIdx, applied to a long press.
		int pressIdx = _menuCtrl.GetLongPressBtn();
		if (pressIdx != -1)
		{
			pressIdx += GetOfsBtnIdx(Offset);
		}
		return pressIdx;
	}

    public bool IsLimitInfo(int index)
    {
        // Bounded by _godInfo.Length rather than ObjNum; an out-of-range index reads as not
        // limited.
        if (index < 0 || index >= _godInfo.Length)
        {
            return false;
        }
        return _godInfo[index].gray;
    }

    public void EnableBtn(bool enable)
    {
        // Raises the refresh bit only on an actual change, so repeated calls with the same value
        // trigger no extra enable pass.
        if( _enableBtn != enable )
        {
            _enableBtn = enable;
            _updateFlg |= (int)eFlg.btnEnable;
        }
    }

    // =============================================
    // 情報セット関連
    // =============================================
    public void SetGodIcon( int index, Sprite godTex )
    {
        // The sprite is stored even when its icon is off screen; setIdx decides whether a slot
        // shows it now, e.g. index 12 with a start of 10 updates slot 2, while index 8 updates
        // nothing.
        if( index < 0 || index >= ObjNum )
        {
            return;
        }

        _godInfo[index].tex = godTex;

        int btnIdx = GetOfsBtnIdx(Offset);
        int setIdx = index - btnIdx;
        if (setIdx >= 0 && setIdx < _dispGodNum)
        {
            CguiCoIcnGod icnGod = _childInfo[(int)eChild.beginGod + setIdx].gui as CguiCoIcnGod;
            icnGod.SetGod(_godInfo[index].tex, _godInfo[index].id, false, false);
        }
    }

    public void SetElementSpr(int index, Sprite elementSpr)
    {
        if (index < 0 || index >= ObjNum)
        {
            return;
        }

        // Same store-then-refresh-if-visible pattern as SetGodIcon, for the element sprite.
        _godInfo[index].element = elementSpr;

        int btnIdx = GetOfsBtnIdx(Offset);
        int setIdx = index - btnIdx;
        if (setIdx >= 0 && setIdx < _dispGodNum)
        {
            CguiCoIcnGod icnGod = _childInfo[(int)eChild.beginGod + setIdx].gui as CguiCoIcnGod;
            icnGod.SetElement(_godInfo[index].element);
        }
    }

    public void SetRuiIcon( int index, int ruiIdx, Sprite ruiIcon )
    {
        if( index < 0 || index >= ObjNum )
        {
            return;
        }

        // The three-slot array is created on first use, before ruiIdx is checked, so an
        // out-of-range ruiIdx still leaves an allocated array behind.
        if (_godInfo[index].rui == null)
        {
            _godInfo[index].rui = new Sprite[3];
        }
        if (ruiIdx < 0 || ruiIdx >= 3)
        {
            return;
        }

        // The visible icon is refreshed only when the sprite in that slot actually changes.
        if (_godInfo[index].rui[ruiIdx] != ruiIcon)
        {
            _godInfo[index].rui[ruiIdx] = ruiIcon;

            int btnIdx = GetOfsBtnIdx(Offset);
            int setIdx = index - btnIdx;
            if (setIdx >= 0 && setIdx < _dispGodNum)
            {
                CguiCoIcnGod icnGod = _childInfo[(int)eChild.beginGod + setIdx].gui as CguiCoIcnGod;
                icnGod.SetRuiIcon(_godInfo[index].rui);
            }
        }
    }

    public bool IsEmptyRui(int index, int ruiIdx)
    {
        bool ret = false;
        if (index < 0 || index >= ObjNum)
        {
            return ret;
        }
        if (ruiIdx < 0 || ruiIdx >= 3)
        {
            return ret;
        }
        // An entry with no array yet counts as empty for every slot; out-of-range arguments return
        // false instead.
        if (_godInfo[index].rui == null)
        {
            ret = true;
        }
        else if (_godInfo[index].rui[ruiIdx] == null)
        {
            ret = true;
        }
        return ret;
    }

    public void SetGodInfo( int index, int lv, int star, Sprite godTex, Sprite element, int godId )
    {
        if (index < 0 || index >= ObjNum)
        {
            return;
        }
        // These setters only write _godInfo; on-screen icons pick the values up when UpdateMenuIdx
        // next rebinds them.
        _godInfo[index].id = godId;
        _godInfo[index].lv = lv;
        _godInfo[index].star = star;
        _godInfo[index].tex = godTex;
        _godInfo[index].element = element;
    }

    public void SetUseIcon( int index, bool use )
    {
        if (index < 0 || index >= ObjNum)
        {
            return;
        }
        _godInfo[index].use = use;
    }

    public void SetLimit(int index, bool limit)
    {
        if (index < 0 || index >= ObjNum)
        {
            return;
        }
        _godInfo[index].gray = limit;
    }

    public void SetGodRate( int index, int bunbo, int bunsi )
    {
        if (index < 0 || index >= ObjNum)
        {
            return;
        }
        _godInfo[index].bunbo = bunbo;
        _godInfo[index].bunsi = bunsi;
    }

    public override void InitSetObjectNum( int num )
    {
        // Reallocating discards all stored entries, so every Set call must come after this one.
        base.InitSetObjectNum( num );
        _godInfo = new sGodInfo[num];
    }

    // =============================================
    // 派生
    // =============================================

    virtual protected void UpdateArrow()
    {
    }
    
    protected override void UpdateChildColor( int childIdx, Vector3 ofsVec )
    {
        // With the 125-unit cell height from Init, effYposRate is 0.6; yOfsRate is the vertical
        // offset measured in cell heights.
        float effYposRate = 75.0f / m_objSize.y;
        int offsetIdx = childIdx - m_startScrChildIdx;
        int rowMaxNum = m_dispObjColumn * m_dispObjRow;
        int rowNum = m_dispObjColumn;
        int scrSt = rowMaxNum;
        // Data index this slot shows; a limited entry is tinted 0.4 grey instead of white.
        int childRowNum = (GetOfsBtnIdx(Offset) + offsetIdx);
        float yOfsRate = ofsVec.y / m_objSize.y;
        float alpha = 1.0f;
        //テーブルの白黒
        Color grayColor = Color.white;
        if (childRowNum >= 0 && childRowNum < _godInfo.Length && _godInfo[childRowNum].gray)
        {
            grayColor = new Color(0.4f, 0.4f, 0.4f, 1.0f);
        }

        // With 5 columns and 5 rows: slots 0-4 fade by 1 - yOfsRate, slots 25-29 by
        // 0.5*(yOfsRate+0.6)+0.5, slots 30-34 by 0.5*(yOfsRate+0.6), slots 35 and up by
        // 0.5*(yOfsRate-0.6), and the rest stay at 1. Tests run from the highest band down so each
        // slot falls in one band. For yOfsRate 0.4, slot 2 gets 0.6, slot 27 gets 1.0 and slot 32
        // gets 0.5.
        if( offsetIdx < rowNum )
        {
            alpha = 1.0f - yOfsRate;
            grayColor.a = alpha;
        }
        else if( scrSt + rowNum + rowNum <= offsetIdx )
        {
            alpha = 0.5f * (yOfsRate - effYposRate);
            grayColor.a = alpha;
        }
        else if( scrSt + rowNum <= offsetIdx )
        {
            alpha = 0.5f * (yOfsRate + effYposRate);
            grayColor.a = alpha;
        }
        else if( scrSt <= offsetIdx )
        {
            alpha = 0.5f * (yOfsRate + effYposRate) + 0.5f;
            grayColor.a = alpha;
        }

        // Only fully opaque slots count as pressable; a change in that state schedules Run's
        // enable pass.
        if( _alphaEnableBtn[childIdx - m_startScrChildIdx] != ( alpha >= 1.0f ) )
        {
            _alphaEnableBtn[childIdx - m_startScrChildIdx] = ( alpha >= 1.0f );
            // ボタンの有効無効も更新するようにフラグを立てる
            _updateFlg |= (int)eFlg.btnEnable;
        }

        // The index equals childIdx; the colour carries both the grey tint and the fade alpha.
        _childInfo[(offsetIdx) + m_startScrChildIdx].gui.SetMasterColor(grayColor);
    }

    protected override void UpdateChildDisp( int childIdx, bool isDisp )
    {
        // Visibility feeds the enable test in Run, so any display change schedules that pass.
        base.UpdateChildDisp( childIdx, isDisp );

        // ボタンの有効無効も更新するようにフラグを立てる
        _updateFlg |= (int)eFlg.btnEnable;
    }

    protected override void UpdateMenuIdx()
    {
        int btnTopIdx = (int)GetOfsBtnIdx( Offset );

        // 使用中アイコンの移動アニメは、どのアイコンでも同じタイミングで動き、
        // 動きのタイミングがランダムになるようにする仕様なので、
        // 個々のアイコンの動きはわからないが、どれでも動きは同じとみなして最初に見つけたアイコンを代表として、
        // 使用中アイコンの動きタイミングを揃えるように
        // 使用中アイコンの移動中のタイミングを取ってくる
        float usePivotPos = 0f;
        {
            CguiCoIcnGod tmp_icnGod = _childInfo[(int)eChild.beginGod + m_startSetBtn * m_dispObjColumn + 1].gui as CguiCoIcnGod;
            if (tmp_icnGod != null)
            {
                usePivotPos = tmp_icnGod.GetUseIconPlayPos();
            }
        }

        for (int i = 0; i < _dispGodNum; i++)
        {
            int dataIdx = btnTopIdx + i;
            // Data indices wrap around ObjNum in both directions: with ObjNum 12, -3 % 12 is -3
            // and becomes 9, -12 gives 0 and needs no shift, and 14 becomes 2.
            if( dataIdx < 0 )
            {
                dataIdx %= ObjNum;
                if(dataIdx != 0)
                {
                    dataIdx += ObjNum;
                }
            }
            else if( ObjNum <= dataIdx )
            {
                dataIdx %= ObjNum;
            }
            

            CguiCoIcnGod icnGod = _childInfo[(int)eChild.beginGod + i].gui as CguiCoIcnGod;
            // 表示アイコン数は可変
            if( icnGod != null && icnGod.GetAe().Visible )
            {
                icnGod.SetLevel( _godInfo[dataIdx].lv );
                icnGod.SetRare( _godInfo[dataIdx].star, true );
                icnGod.SetGod(_godInfo[dataIdx].tex, _godInfo[dataIdx].id, false, false);
                icnGod.SetElement( _godInfo[dataIdx].element );
                icnGod.SetRuiIcon( _godInfo[dataIdx].rui );
                // The in-use mark shows only when the flow recorded by SetPrevFlow is deck_edit,
                // and every mark is given the same usePivotPos.
                icnGod.SetUse( _godInfo[dataIdx].use && _prevFlow == eFlowList.deck_edit, usePivotPos);
                icnGod.SetRate( _godInfo[dataIdx].bunbo, _godInfo[dataIdx].bunsi);
            }
        }
    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);

        // 矢印は非表示にする
        _childInfo[(int)eChild.arrowUp].gui.Hide(true);
        _childInfo[(int)eChild.arrowLow].gui.Hide(true);

        // 矢印の状態をすぐ更新する
        UpdateArrow();

        //見た目の状態をリセット
        _updateFlg |= (int)eFlg.btnEnable;
    }

    override protected void Init()
    {
        // Must come before ChildSetting, whose loop copies _dispGodNum template slots; the
        // expanded array is then in place before base.Init runs.
        _dispGodNum = c_dispGodNum;

        ChildSetting();
        base.Init();

        m_objScrType = eScrollType.vertical;
        m_dispObjColumn = 5;
        m_dispObjRow = 5;
        m_scrStartDragOfsX = 4;
        m_scrStartDragOfsY = 4;
        m_objSize = new Vector2(115, 125);
        m_duplicateChild = true;

        // Scroll children are slots 3 to 42, exactly the god icon slots in eChild order.
        m_startScrChildIdx = 3;
        m_endScrChildIdx = 42;
        m_onePowerOfs = 500 / 10;
        _enableBtn = true;
    }

    virtual protected void ChildSetting()
    {
        // Each icon slot receives the single god template entry from the authored order, and the
        // fixed children are remapped to their new positions.
        CguiObject.sChild[] childInfo = new CguiObject.sChild[(int)eChild.num];

        for (int i = 0; i < _dispGodNum; i++)
        {
            childInfo[(int)eChild.beginGod + i] = _childInfo[(int)eChildOrigin.god];
        }
        childInfo[(int)eChild.arrowLow] = _childInfo[(int)eChildOrigin.arrowLow];
        childInfo[(int)eChild.arrowUp] = _childInfo[(int)eChildOrigin.arrowUp];
        childInfo[(int)eChild.change] = _childInfo[(int)eChildOrigin.change];
        childInfo[(int)eChild.scrollBar] = _childInfo[(int)eChildOrigin.scrollBar];


        // posZ is set to -470 minus the parent's local z, so parent z plus posZ comes to -470.
        childInfo[(int)eChild.arrowLow].posZ = -470 - childInfo[(int)eChild.arrowLow].parent.localPosition.z;
        childInfo[(int)eChild.arrowUp].posZ = -470 - childInfo[(int)eChild.arrowUp].parent.localPosition.z;

        SetChildInfoArray(childInfo);
    }

    override protected void Begin()
    {
        base.Begin();

        // Hands the child's inner scroll bar to the base scroller and sizes it to 700.
        CguiCoMnScrollbar scrollBar = _childInfo[(int)eChild.scrollBar].gui as CguiCoMnScrollbar;
		SetScrollBar(scrollBar.GetScrollBar());
		scrollBar.SetSize( 700 );

        if ( _menuCtrl != null )
        {
            // _alphaEnableBtn is allocated only here, when a menu controller exists, and
            // UpdateChildColor and Run index it per slot. Slot i becomes menu button i, the
            // numbering GetPushBoxIdx converts.
            _alphaEnableBtn = new bool[_dispGodNum];
            _menuCtrl.InitSetBtnNum(_dispGodNum);
            for (int i = 0; i < _dispGodNum; i++)
            {
                _alphaEnableBtn[i] = true;
                CguiCoIcnGod icnGod = _childInfo[(int)eChild.beginGod + i].gui as CguiCoIcnGod;
                _menuCtrl.SetBtnInfo( i, _childInfo[(int)eChild.beginGod + i].gui.GetButtonCtrl(), i);

				if (icnGod != null)
				{
	                 icnGod.SetBtnUse(true);
				}

            }

        }
        UniqueChildSetting();
    }

    virtual protected void UniqueChildSetting()
    {
        // Puts the change child into sort mode; GetPushSort reads pushes on it.
        CguiCoBtnChange btnChange = _childInfo[(int)eChild.change].gui as CguiCoBtnChange;
        btnChange.SetType(CguiCoBtnChange.eType.sort);
    }


    protected override void Run()
    {
        base.Run();

        // Arrows are refreshed on every call, while the enable pass runs only when scrolling
        // starts or stops or another step raised the bit.
        bool isScroll = IsScroll();
        UpdateArrow();
        if( _preIsScroll != isScroll )
        {
            _preIsScroll = isScroll;
            // ボタンの有効無効も更新するようにフラグを立てる
            _updateFlg |= (int)eFlg.btnEnable;
        }

        if( (_updateFlg & (int)eFlg.btnEnable) != 0 )
        {
            // The bit is cleared first; an icon then accepts presses only when the list is not
            // scrolling, EnableBtn allowed it, its slot is fully opaque and it is visible.
            _updateFlg &= ~((int)eFlg.btnEnable);
            for( int i=0; i<_dispGodNum; i++ )
            {
                CguiCoIcnGod icnGod = _childInfo[ (int)eChild.beginGod + i ].gui as CguiCoIcnGod;
                if( icnGod != null )
                {
                    icnGod.SetBtnEnable(!_preIsScroll && _enableBtn && _alphaEnableBtn[i] && icnGod.GetAe().Visible);
                }
            }
        }

    }

}
